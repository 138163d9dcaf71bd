/*
 * Handles a draggable piece that snaps onto one of a set of allowed colliders. Entering an allowed
 * trigger stops the drag, disables both colliders, stores a target and sends OnCucumberPlaced.
 * PlayMoveToAnimation and PlayShrinkenAnimation animate the piece onto that target, and the end of
 * the move sends OnCucumberTweenToCompeleted.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cucumber : DispatchingMonoBehaviour {

	private List<Collider> allowedColliders;
	private bool isPlaced;
	private Vector3 tweenTarget;
	private bool isTouchedFirstTime;

	public AudioSource grabSound;
	public AudioSource placeSound;

	// Use this for initialization
	void Start () {
	}

	public void SetAllowedColliders(List<Collider> cols) {
		allowedColliders = cols;
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

	private void OnTouch(UnityInputDetectorTouch touch) {
		if (!isTouchedFirstTime) {
			grabSound.Play();
			isTouchedFirstTime = true;
		}

		// The grab sound plays only on the first touch. Every touch before placement sends
		// PandaHandAway.
		if (isPlaced) {
			return;
		}

		DispatchMessage("PandaHandAway", null);
	}

	void OnTriggerEnter(Collider collider) {

		if (isPlaced) {
			return;
		}

		if ((allowedColliders == null) || (collider == null))
		{
			return;
		}

		foreach (Collider c in allowedColliders) {
			if (collider == c) {
				CucumberPlaceTo(collider);
			}
		}
	}

	private void CucumberPlaceTo(Collider colliderObject) {
		GetComponent<Drag>().StopDragging();

		collider.enabled = false;
		colliderObject.collider.enabled = false;
		isPlaced = true;

		Vector3 targetPos = colliderObject.transform.position;
		// The target keeps the slot's x and y but takes this piece's own depth plus 0.02.
		targetPos.z = transform.position.z;
		targetPos.z += 0.02f;

		tweenTarget = targetPos;

		DispatchMessage("OnCucumberPlaced", this);
	}

	public void PlayMoveToAnimation(float zIncrease) {
		// Depth jumps straight to the target so the tween moves only in x and y. Starting at z 1,
		// the target is 1.02, and a zIncrease of 0.01 puts the piece at 1.03.
		tweenTarget.z += zIncrease;

		Vector3 pos = transform.position;
		pos.z = tweenTarget.z;
		transform.position = pos;
		
		iTweenParams moveParams = new iTweenParams();
		moveParams.position = tweenTarget;
		moveParams.time = 0.5f;
		moveParams.easeType = iTween.EaseType.easeOutCubic;
		moveParams.onCompleteTarget = gameObject;
		moveParams.onComplete = "TweenToCompeleted";
		
		iTween.MoveTo(gameObject, moveParams.ToHash());
	}

	public void PlayShrinkenAnimation(Vector3 newscale) {
		if (!placeSound.isPlaying) {
			placeSound.Play();
		}

		iTweenParams scaleParams = new iTweenParams();
		scaleParams.scale = newscale;
		scaleParams.time = 0.5f;
		scaleParams.easeType = iTween.EaseType.easeOutCubic;
		
		iTween.ScaleTo(gameObject, scaleParams.ToHash());
	}

	private void TweenToCompeleted() {
		DispatchMessage("OnCucumberTweenToCompeleted", this);
	}
}
