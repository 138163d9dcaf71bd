/*
 * Starts with its animation at the first frame and listens to touches on its Sprite1 child. Show
 * plays the appearing animation. The first touch plays a sound, plays the click animation and
 * dispatches OnNextButtonPressed; later touches are ignored.
 */
using UnityEngine;

public class NextButton : DispatchingMonoBehaviour {
	
	private bool isTouched;
	
	public AudioSource buttonSound;
	
	private bool isShown;
	
	// Use this for initialization
	void Start () {
		AnimationHelper.SetToPercentage(animation, 0);
		transform.Find("Sprite1").GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
		
		
	}
	
	public void Show(){
		
		isShown = true;
		animation.Play("nextbuttonanimation");
		
	}
	
	private void OnTouch(UnityInputDetectorTouch touch){
		if (!isTouched){
			
			buttonSound.Play();
			
	    	animation.Play("nextbuttonclickanimation");
			DispatchMessage("OnNextButtonPressed", null);
	 		isTouched = true;
		}
	}
	
	public bool IsShown(){
		return isShown;
	}
}
