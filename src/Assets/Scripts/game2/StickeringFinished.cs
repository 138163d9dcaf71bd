using UnityEngine;

public class StickeringFinished : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTouch(){
		AnimationHelper.SetPlaySpeed(animation, 1);		
	}

	void buttonIn(){
		AnimationHelper.SetPlaySpeed(animation, 0);
	}
}
