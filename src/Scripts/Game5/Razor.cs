/*
 * Lets the player drag a razor that erases foam. While touched, it is in the Painting state and
 * draws a line at paintPoint each frame, dispatching OnPaintingFinished once under 5% of the foam
 * remains. Face collider contact while touched dispatches OnRazorHitFace. Each touch dispatches
 * OnPandaHandItemPicked, and release stops painting. InitPainting must run before the first touch,
 * since PrepareForPainting uses the painting it sets.
 */
using UnityEngine;
using System.Collections.Generic;

public class Razor : DispatchingMonoBehaviour {

	private State state;

	private bool isTouched;
	private bool isPickedUp;

	private Drag dragger;
	private Vector3 initialPosition;
	private Painting painting;
	private PaintingCutOutCounter paintCounter;

	private Transform paintPoint;

	private List<Collider> faceColliders;

	private GameObject cutCollider;

	private float lastShavingPercentage;

	public AudioSource shaveSound;
	public AudioSource pickupSound;

	private float previousRemainingPercentage;

	private AnimalHead head;
	private RotateToTarget targetRotater;

	// Use this for initialization
	void Start () {
		
		dragger = GetComponent<Drag>();
		dragger.AddEventListener(gameObject);

		initialPosition = transform.position;

		cutCollider = transform.Find("cutCollider").gameObject;
		cutCollider.GetComponent<ColliderEventListener>().AddEventListener(gameObject);

		paintPoint = transform.Find("paintPoint");

		state = State.NotPainting;

		targetRotater = GetComponent<RotateToTarget>();
		targetRotater.enabled = false;

		head = UnityObjectHelper.FindObjectByType<AnimalHead>();
	}

	public void InitPainting () {
		head = UnityObjectHelper.FindObjectByType<AnimalHead>();
		painting = head.GetBeardObjects().foam.GetComponent<Painting>();
		paintCounter = painting.GetComponent<PaintingCutOutCounter>();
	}

	public void SetFaceColliders (List<Collider> colliders) {
		faceColliders = colliders;
	}
	
	// Update is called once per frame
	void Update () {
		if(state == State.Painting) {
			painting.LineTo(paintPoint.position);

			// This keeps dispatching every frame below 5%, so the listener has to ignore repeats.
			if(paintCounter.GetRemainingPercentage() < 0.05f) {
				DispatchMessage("OnPaintingFinished");
			}

			// The shave sound starts only when the remaining share fell by more than 0.01 since
			// the last frame, for example from 0.50 to 0.48, so a resting razor stays silent.
			if(!shaveSound.isPlaying && paintCounter.GetRemainingPercentage() + 0.01f < previousRemainingPercentage) {
				shaveSound.Play();
				shaveSound.loop = false;
			}

			previousRemainingPercentage = paintCounter.GetRemainingPercentage();
		}
	}

	void OnTriggerStay (Collider other) {
		if(!isTouched) return;

		// Find returns the matching collider or null, and null converts to false.
		if(faceColliders.Find((i) => i == other)) {
			DispatchMessage("OnRazorHitFace");
		}
	}

	private void OnDragStart () {

	}

	private void OnTouch (UnityInputDetectorTouch touch) {
		if(!isPickedUp) {
			pickupSound.Play();
			head.curiousSound.Play();
			isPickedUp = true;
		}

		isTouched = true;
		targetRotater.enabled = true;
		DispatchMessage("OnPandaHandItemPicked");

		if(state != State.Painting){
			PrepareForPainting();
		}
	}

	private void OnTouchReleaseAnywhere (UnityInputDetectorTouch touch) {
		// Leaving Painting halts line drawing in Update; the next touch calls PrepareForPainting
		// again.
		state = State.NotPainting;
		shaveSound.Stop();
		
		isTouched = false;
	}
	
	private void PrepareForPainting () {
		transform.parent = null;
		painting.MoveTo(paintPoint.position);
		
		state = State.Painting;
	}

	public void MoveAway () {
		dragger.StopDragging();
		// Disabling the collider and the drag ends interaction before the razor tweens back over
		// one second to where Start found it.
		collider.enabled = false;
		targetRotater.enabled = false;
		state = State.NotPainting;

		iTweenParams p = new iTweenParams();
		p.position = initialPosition;
		p.time = 1.0f;
		p.easeType = iTween.EaseType.easeInOutQuart;

		iTween.MoveTo(gameObject, p.ToHash());
	}

	enum State {
		NotPainting = 0,
		Painting
	}
}
