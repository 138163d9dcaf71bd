/*
 * Drives an AnimalHead from on-screen test buttons. Start finds the head and every
 * AnimalTestButton and registers this object as their listener. The first Update aligns the head
 * to animalPlace once. Each button press then arrives as an AnimalTestButtonPressed message, and
 * its TestStates value selects one expression, animation or look-at call on the head.
 */
using UnityEngine;

public class HeadTest : MonoBehaviour {
	AnimalTestButton[] buttons;
	AnimalHead head;
	public Transform animalPlace;
	public bool alignBottom;
	bool isAligned = false;


	// Use this for initialization
	void Start () {
		head = UnityObjectHelper.FindObjectByType<AnimalHead>();
		buttons = UnityObjectHelper.FindObjectsByType<AnimalTestButton>();
		Debug.Log("buttons " + buttons.Length);

		foreach ( AnimalTestButton button in buttons ) {
			button.AddEventListener(this.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Alignment runs in the first Update instead of Start, and the flag limits it to a single
		// call.
		if ( !isAligned ) {
			head.AlignToPosition(animalPlace.position, alignBottom);
			isAligned = true;
		}
	}

	void AnimalTestButtonPressed( TestStates test ) {
		Debug.Log(test.ToString());
		switch ( test ) {
			case TestStates.Normal :
				head.NormalExpression();
				break;
			case TestStates.Happy :
				head.PlayHappyAnimation(true, 0.8f);
				break;
			case TestStates.Blink :
				head.PlayBlinkAnimation();
				break;
			case TestStates.Wink :
				head.PlayWinkAnimation();
				break;
			case TestStates.Sniff :
				head.PlaySniffAnimation();
				break;
			case TestStates.Sneeze :
				head.PlaySneezeAnimation();
				break;
			case TestStates.Curious :
				head.PlayCuriousAnimation();
				break;
			case TestStates.HoldFace :
				head.PlayHoldFaceAnimation();
				break;
			case TestStates.HurtLeft :
				head.PlayHurtFaceLeftAnimation();
				break;
			case TestStates.HurtRight :
				head.PlayHurtFaceRightAnimation();
				break;
			case TestStates.SetLookAt :
				// The mouse position is in screen pixels and is passed on unconverted.
				head.SetLookAtPosition(Input.mousePosition);
				break;
			case TestStates.ClearLookAt :
				head.ClearLookAtPosition();
				break;
		}
	}
}
