/*
 * A nose hair the player pulls downward until it comes out. Touch plays one hurt sound per side,
 * guarded by static flags shared by all hairs. Dragging accepts only limited downward motion;
 * after MaxDragDistance the hair is out, its face animation and sounds play, and releasing makes
 * it fall under gravity. playOut wiggles the hair down and back with its collider off.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UnityInputDetectorBehaviour))]
public class NoseHair : MonoBehaviour {

	/// <summary>
	/// Total displacement from the start that counts as pulled out, and the cap on downward speed
	/// per second.
	/// </summary>
	const float MaxDragDistance = 0.1f;
	
	Vector3 startPosition;
	Vector3 lastPosition;
	bool translate;
	bool playdrag;
	bool playdragout;
	bool playsmile;
	tk2dAnimatedSprite noseSprite;
	bool dragout;
	animationcontrol animc;

	/// <summary>
	/// Static, so they are shared by every hair; each Start resets them.
	/// </summary>
	static bool canPlayDragOutSound= false;
	static bool canPlayLeftSound = true;
	static bool canPlayRightSound = true;



	public bool isLeft;

	void Start () {
		canPlayDragOutSound= false;
		canPlayLeftSound = true;
		canPlayRightSound = true;
		startPosition = transform.localPosition;
		lastPosition = transform.localPosition;
		playdrag = false;
		playdragout = false;
		playsmile = false;
		dragout = false;
		noseSprite = UnityObjectHelper.FindObjectByType<AnimalNose>().GetComponentInChildren<tk2dAnimatedSprite>();
		animc = UnityObjectHelper.FindObjectByType<animationcontrol>();




	}
		

	static Dictionary<string,int> dm;


	

	void Update () {
	}


	void OnTouch(UnityInputDetectorTouch touch) {
		// The side is read from the parent object's name, and hairs under any other parent play
		// nothing.
		switch(transform.parent.name){
		case "LeftNoseHairs":
			if(canPlayLeftSound){
				// Arms the one-time get-hurt sound that plays on the next pull-out.
				canPlayDragOutSound = true;
				canPlayLeftSound = false;
				UnityObjectHelper.FindObjectByType<AnimalNose>().PlayGetHurtFromNoseHairSound();
				Debug.Log ("LeftNoseHairs");
			}
			break;
		case "RightNoseHairs":
			if(canPlayRightSound){
				canPlayDragOutSound = true;
				canPlayRightSound = false;
				UnityObjectHelper.FindObjectByType<AnimalNose>().PlayGetHurtFromNoseHairSound();
				Debug.Log ("RightNoseHairs");

			}
			break;
		default:
			break;
		}
	}

	void OnDragStart() {
		animc.setIsLeft (isLeft);
		animc.setDrag (true);
		animc.ShowInPain ();

	}

	void OnDrag() {
		if (!playdrag) {
			if(noseSprite != null) noseSprite.Play ("drag");
			playdrag = true;
		}
			
		if (!dragout) {
			Vector3 delta = transform.localPosition - lastPosition;
			delta.x = 0;
			// Only downward motion is kept. Dividing by deltaTime gives a speed, which is capped
			// at -MaxDragDistance per second and turned back into a step. Example: deltaTime 0.02
			// and raw delta -0.01 give -0.5, clamped to -0.1, so the step is -0.002.
			delta.y = Mathf.Min (0, delta.y);
			delta.y /= Time.deltaTime;
			delta.y = Mathf.Max (delta.y, -MaxDragDistance) * Time.deltaTime;

			// Overwrites whatever moved the hair since the last call with the accepted step, and
			// lastPosition tracks that accepted position.
			transform.localPosition = lastPosition + delta;
			lastPosition = lastPosition + delta;
		

		if ((transform.localPosition - startPosition).magnitude >= MaxDragDistance) {
			dragout = true;
			var pos = transform.localPosition;
			// Moves the pulled hair toward the camera by MaxDragDistance.
			pos.z -= MaxDragDistance;
			transform.localPosition = pos;
			animc.setDrag (false);
			animc.ShowDragOut ();
			UnityObjectHelper.FindObjectByType<DragOutHairSound>().PlayDragOutHairSound();
				if(canPlayDragOutSound){
					canPlayDragOutSound = false;
					UnityObjectHelper.FindObjectByType<AnimalNose>().PlayGetHurtSounds();
				}
				if(noseSprite != null) noseSprite.Play ("dragout");
		}
		}
	}
	
	void OnDragEnd() {
		animc.setDrag (false);
		if(!dragout) {
			// Cleared so the next drag plays the "drag" animation again.
			playdrag = false;
			if(noseSprite != null) noseSprite.Play("dragendnotout");
		}
		else{
			// A pulled-out hair falls under gravity and stops following the finger.
			rigidbody.useGravity = true;
			
			GetComponent<Drag>().StopDragging();

		}
	}

	void EnableHairCollider(){
		this.gameObject.collider.enabled = true;
	}
	void moveback(){
		// Animate back
		iTweenParams moveBackAnim = new iTweenParams();
		moveBackAnim.isLocal = true;
		moveBackAnim.position = startPosition;
		moveBackAnim.time = 1f;
		moveBackAnim.easeType = iTween.EaseType.easeOutElastic;
		moveBackAnim.onComplete = "EnableHairCollider";
		moveBackAnim.onCompleteTarget = base.gameObject;
		iTween.MoveTo(gameObject, moveBackAnim.ToHash());
	}
	public void playOut() {
		startPosition = transform.localPosition;
		// The collider stays off while the hair wiggles, and EnableHairCollider turns it back on
		// after moveback ends.
		this.gameObject.collider.enabled = false;
		iTweenParams moveOutAnim = new iTweenParams();
		moveOutAnim.isLocal = true;
		var pos = startPosition;
		// Drops 0.05 local units, then the moveback tween returns the hair to startPosition.
		pos.y -= 0.05f;
		moveOutAnim.position = pos;
		moveOutAnim.time = 1f;
		moveOutAnim.easeType = iTween.EaseType.easeOutElastic;
		moveOutAnim.onComplete = "moveback";
		moveOutAnim.onCompleteTarget = base.gameObject;
		iTween.MoveTo(gameObject, moveOutAnim.ToHash());
	}
}
