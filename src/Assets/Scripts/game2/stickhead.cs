/*
 * Sends setPainted and CanPlayCleanSound messages to its listeners when the stick touches or
 * leaves the nails collider; polishbottle defines both and subscribes to this stick in its Start.
 * The static fields are shared by all sticks and are reset by each stick's Start.
 */
using UnityEngine;

public class stickhead : DispatchingMonoBehaviour {
    static int getColorNum = 0;
    static bool playedSatisifiedSound;

    bool getColor;
    static bool playedAmazedSound;

	void Start () {
	    getColorNum = 0;
        playedSatisifiedSound = false;
        playedAmazedSound = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider col)
	{
        if (col.name == "nailscollider")
		{
		    DispatchMessage("setPainted");
			DispatchMessage("CanPlayCleanSound", true);
		    if (transform.parent.name != "clear")
		    {
		        if (!getColor)
		        {
		            // Each non-clear stick counts once through its own getColor flag, so the third
		            // distinct stick brings getColorNum to 3 and plays the satisfied sound.
		            getColorNum++;
		            getColor = true;
		        }
		        if (getColorNum > 2 && !playedSatisifiedSound)
		        {
                    UnityObjectHelper.FindObjectByType<AnimalClaw>().PlaySatisfiedSounds();
		            playedSatisifiedSound = true;
		        }
                if (!playedAmazedSound)
		        {
		            int i = UnityEngine.Random.Range(0,101);
                    if (i <= 30)
                    {
                        UnityObjectHelper.FindObjectByType<AnimalClaw>().PlayAmazedSounds();
                        playedAmazedSound = true;
                    }
		        }
            }else
            {
                playedSatisifiedSound = true;
            }
        }
	}

    void OnTriggerExit(Collider col)
    {
        if (col.name == "nailscollider")
        {
            DispatchMessage("CanPlayCleanSound", false);
        }
    }
}
