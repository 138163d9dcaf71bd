using UnityEngine;

public class BeautySalonGameStepListener : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnStepsCompleted () {
		
		BeautySalonLoader.LoadSalon();
		
	}
}
