using UnityEngine;

public class PandaButton : DispatchingMonoBehaviour {

	public PandaStates pandaState;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	void OnTouchAndRelease(UnityInputDetectorTouch touch) {
		
		Debug.Log("Actionstart");
		
		// The message name must match the method PandaTestButtonPressed on listening objects,
		// which receives pandaState.
		DispatchMessage("PandaTestButtonPressed",pandaState);
		
	}
	
}
