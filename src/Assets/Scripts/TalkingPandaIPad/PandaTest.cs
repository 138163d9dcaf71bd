/*
 * Wires every PandaButton found in the scene to this object and turns the PandaStates each one
 * dispatches into the matching pose call on the single Panda it looks up.
 */
using UnityEngine;
using System.Collections.Generic;

public class PandaTest : MonoBehaviour
{
    private Panda panda;
    private List<PandaButton> pandabuttons;
    public float actionTimeoutTime = 5f;    

    // Use this for initialization
    void Start()
    {
		pandabuttons = new List<PandaButton>(UnityObjectHelper.FindObjectsByType<PandaButton>());
				
		pandabuttons.ForEach(delegate(PandaButton button) {
			button.AddEventListener(gameObject);
		});
		
        panda = UnityObjectHelper.FindObjectByType<Panda>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void StartRandomStuff()
    {
        //create random behaviour of the panda.
        
        int randomstate = Mathf2.BetterRandomInt(1,5);
        
        // No case handles 3 and case 5 is empty, so those values leave the panda unchanged.
        switch (randomstate)
        {
            case 1:
                panda.ShowIdle();
                break;
            case 2:
                panda.ShowIdle2();
                break;
            case 4:
                panda.ShowOpenArms();
                break;
            case 5:
                break;
        }
    }



    void PandaTestButtonPressed(PandaStates state)
    {
        
        Debug.Log("state:"+state);
        
        switch(state)
        {
            case PandaStates.Idle:
                panda.ShowIdle();
                break;
            case PandaStates.Idle2:
                panda.ShowIdle2();
                break;
            case PandaStates.ArmsOpen:
                panda.ShowOpenArms();
                break;
            // ArmsFolded has no action here; the folded pose is reached through Idle or
            // ArmsFoldedAndWink.
            case PandaStates.ArmsFolded:
                break;
            case PandaStates.ArmsFoldedAndWink:
                panda.ShowFoldedArmsWink();
                break;
        }
        
    }
    
}
