/*
 * Drives the draggable necklace and reports its progress to listeners by message. The first drag
 * sends OnNecklacePicked once. From then on, each frame checks whether the necklace is near the
 * target; when it is, dragging stops and OnNecklaceOnDraggerToTarget is sent. MoveTo and
 * ScaleToNormal then animate the necklace home, and the end of the move sends
 * OnNecklessTweenComplete.
 */
using UnityEngine;

public class Neckless : DispatchingMonoBehaviour {

	public AudioSource dragSound;
	public AudioSource placeSound;
	private AudioSource necklaceArrivedSound;

	private Drag dragger;


	private Vector3 target;
	private float maxDistance = 0.55f;

	private bool dragging;

	private bool isInPandaHand = true;

	

	// Use this for initialization
	void Start () {
		dragger = GetComponent<Drag>();

		necklaceArrivedSound = GameObject.Find("NecklaceArrivedSound").audio;

		// The public sound fields are replaced here by scene objects found by name.
		dragSound = GameObject.Find("GrabSound").audio;
		placeSound = GameObject.Find("PlaceNecklaceSound").audio;

		placeSound.loop = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (dragging) {

			if (IsInTargetRange()) {
				dragger.StopDragging();
				DispatchMessage("OnNecklaceOnDraggerToTarget", null);
			}

		}
	}

	private bool IsInTargetRange() {

		bool inRange = false;

		// Only x and y count. With the necklace at (0.3, 0.4) and the target at (0, 0), the
		// distance is 0.5, which is under 0.55, so it is in range.
		Vector3 checkPosition = target;
		checkPosition.z = transform.position.z;

		Vector3 deltaVector = transform.position - checkPosition;

		if (deltaVector.magnitude < maxDistance) {
			inRange = true;
		}

		return inRange;

	}

	public void SetTarget(Vector3 _target) {
		target = _target;
	}

	private void OnDragStart() {
		dragSound.Play();

		if (isInPandaHand) {
			DispatchMessage("OnNecklacePicked", null);
			isInPandaHand = false;
		}

		dragging = true;
	}

	#region TWEEN

	public void MoveTo(Vector3 tweenToPos) {

		iTweenParams moveParams = new iTweenParams();
		moveParams.position = tweenToPos;
		moveParams.time = 0.9f;
		moveParams.isLocal = true;
		moveParams.easeType = iTween.EaseType.easeInOutQuad;
		moveParams.onCompleteTarget = gameObject;
		moveParams.onComplete = "TweenToComplete";
		
		iTween.MoveTo(gameObject, moveParams.ToHash());
	}

	public void ScaleToNormal() {

		if (!placeSound.isPlaying) {
			placeSound.Play();
		}

		iTweenParams scaleParams = new iTweenParams();
		scaleParams.scale = Vector3.one;
		scaleParams.time = 0.9f;
		scaleParams.easeType = iTween.EaseType.easeInQuint;
		
		iTween.ScaleTo(gameObject, scaleParams.ToHash());
	}

	private void TweenToComplete() {
		DispatchMessage("OnNecklessTweenComplete", null);
	}
	#endregion
}
