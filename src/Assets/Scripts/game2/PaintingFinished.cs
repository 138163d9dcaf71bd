using UnityEngine;

public class PaintingFinished : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTouch(){
		
	}

	void buttonIn(){
		AnimationHelper.SetPlaySpeed(animation, 0);
	}
}
