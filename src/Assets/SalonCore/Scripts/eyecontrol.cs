/*
 * ShowNormal resets the eye's scale to one and moves ball to ballNormal's local position.
 * ShowInPain and LookAtMiddle have empty bodies, and StopShowInPain only clears showinpain.
 */
using UnityEngine;

public class eyecontrol : MonoBehaviour {

	enum EyeState {
		Normal, InPain, Hurt, LookAtMiddle, LookDown, Happy
	};

	bool showinpain;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowNormal() {
		transform.localScale = Vector3.one;
	ball.transform.localPosition = ballNormal.transform.localPosition;
	}
	
	public void ShowInPain() {
	}

	public void StopShowInPain(){
		showinpain = false;
	}

	public void LookAtMiddle() {
	}

	GameObject ball;
	GameObject ballSprite;
	GameObject ballNormal;
	GameObject ballMiddle;
	GameObject ballDown;
	GameObject eye;
}
