/*
 * Reacts to FootTrigger colliders touching this point. The static fields are shared by every
 * instance and reset in Start. In painting mode each point counts once toward getColorNum; the
 * third point reached plays a satisfied sound. The first contact lets the next mouse release
 * dispatch PlayOkButtonAnimation once, and each contact has a chance to play an amazed sound until
 * one plays. In clean mode, entering and leaving dispatch CanPlaySound and CantPlaySound.
 */
using UnityEngine;

public class TopPointTrigger : DispatchingMonoBehaviour {
	static bool firstShowButton = true;
	static bool canShowNextButton = false;
	
	static int getColorNum = 0;
	static bool playedSatisifiedSound = false;
		
	bool getColor = false;
	
	public bool isClean = false;
	
	static bool playedAmazedSound = false;
	

	// Use this for initialization
	void Start () {
		playedAmazedSound = false;
		playedSatisifiedSound = false;
		getColorNum = 0;
		firstShowButton = true;
		canShowNextButton = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!isClean)
		{
			if(Input.GetMouseButtonUp(0) && canShowNextButton && firstShowButton)
			{
				// The static flag stops other instances' Update from dispatching the button
				// animation again.
				firstShowButton = false;
				DispatchMessage("PlayOkButtonAnimation",null);
			}
		}

	}
	void OnTriggerEnter(Collider c){
		
		Debug.Log(c.name + "," + name);

		if(!isClean)
		{
			FootTrigger footTrigger = c.GetComponent<FootTrigger>();
			if(footTrigger)
			{
				if(!getColor)
				{
					getColorNum ++;
					getColor = true;
				}
				
				// More than 2 means the third distinct point touched.
				if(getColorNum > 2 && !playedSatisifiedSound)
				{
					UnityObjectHelper.FindObjectByType<AnimalFoot>().PlaySatisfiedSounds();
					playedSatisifiedSound = true;
				}
			
			
				if(!canShowNextButton)
				{
					canShowNextButton = true;
				}
			
				if(!playedAmazedSound)
				{
					// Random.Range with integer bounds excludes 101, so ran is 0 to 100 and 31 of
					// those 101 values pass, about a 31% chance per contact.
					int ran = Random.Range(0,101);
					if(ran <= 30)
					{
						UnityObjectHelper.FindObjectByType<AnimalFoot>().PlayAmazedSounds();
						playedAmazedSound = true;
					}
				}
			}
		}
		else
		{
			FootTrigger footTrigger = c.GetComponent<FootTrigger>();
			if(footTrigger)
			{
				playedSatisifiedSound = true;
				DispatchMessage("CanPlaySound", null);
			}
		}
	}
	
	void OnTriggerExit(Collider c)
	{
		FootTrigger footTrigger = c.GetComponent<FootTrigger>();
		if(footTrigger)
		{
			// Fires in both modes, whenever a foot leaves.
			DispatchMessage("CantPlaySound",null);
		}
	}

}
