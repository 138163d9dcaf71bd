/*
 * Lets the player pull a polish brush out of its bottle and paint with it. Touching a bottle makes
 * it the single active one and sends any previously active bottle back. It also moves the shared
 * Painting to the brush tip and dispatches the tip, the clean-mode flag and the texture to
 * listeners. A quick tap, or a drag past the limit, pops the brush out and switches from Drag to
 * PhysicDrag, and releasing it inside the bottle's collider puts it back.
 */
using UnityEngine;

public class NailsBottleSelect : DispatchingMonoBehaviour {

	public Texture2D tex;
	
	private Vector3 startPosition;
	private float maxDragDistance = 0.18f;
	private static NailsBottleSelect bottle;
	private bool OutOfBottle;
	
	private Transform brushTop;
	
	private bool isDragging;
	
	private static Painting paint;
	
	public bool isCleanMode;
	
	/// <summary>
	/// This is static, so it holds the active bottle across every instance, and each instance's
	/// Start resets it to null.
	/// </summary>
	private static NailsBottleSelect nail;
	
	AudioSource topOutSound;
	
	public Collider bottleCollider;
	bool canBacktoOld;
	
	float touchTimer = 0f;
	
	public Transform topOutPoint;
	private PhysicDrag physicDrag;
	private Drag drag;
	// Use this for initialization
	void Start () {
		nail = null;
		physicDrag = GetComponent<PhysicDrag>();
		physicDrag.enabled = false;
		drag = GetComponent<Drag>();
		
		startPosition = transform.localPosition;		
		brushTop = transform.Find("TopPoint");
		

		
		paint = UnityObjectHelper.FindObjectByType<Painting>();
		
		topOutSound = transform.Find("TopOutSound").GetComponent<AudioSource>();

	}

	
	// Update is called once per frame
	void Update () {
		if(isDragging) {
			touchTimer += Time.deltaTime;
		}
		
	}
	
	void OnTouch(UnityInputDetectorTouch touch) {
		if(nail != null && nail != this){
			nail.ReturnToStart ();
			nail.ReSetPos(0f);
		
		}
		nail = this;
		isDragging = true;

		bottle = this;
		
		paint.MoveTo(brushTop.position);
		
		DispatchMessage("SetPaintPoint", brushTop);
		DispatchMessage("ActiveCleanMode", isCleanMode);
		
		DispatchMessage("NailsBottomSelected", tex);
	}
	
	void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch) {
		
		if(isDragging) {
			// A touch shorter than 0.1 seconds counts as a tap and pops the brush out to
			// topOutPoint.
			if(touchTimer < 0.1f && !OutOfBottle) {
				OutOfBottle = true;
				transform.position = topOutPoint.position;
				drag.enabled = false;
				physicDrag.enabled = true;
				physicDrag.StartDragging();
				topOutSound.Play();
				
			} else if(canBacktoOld) {
				ReturnToStart();
			}
			isDragging = false;

			touchTimer = 0f;
		}
	}
	
	void OnTriggerEnter(Collider c)
	{
		if(bottleCollider == c) {
			canBacktoOld = true;		
		}
	}
	
	void OnTriggerExit(Collider c)
	{
		if(bottleCollider == c) {
			canBacktoOld = false;
		}
	}
	
	void OnDrag() {
		if(!OutOfBottle) {
			// While the brush is in the bottle, movement is limited to positive x and free z.
			// Starting at the origin, a local position of (0.1, 0.05, 0.15) becomes (0.1, 0,
			// 0.15), with a magnitude of about 0.180. That reaches the 0.18 limit and pops the
			// brush out with z set to -1.
			Vector3 displace = transform.localPosition - startPosition;
			displace.y = 0f;
			displace.x = Mathf.Max(0, displace.x);


			transform.localPosition = startPosition + displace;
			
			
			
			if(displace.magnitude >= maxDragDistance){
				topOutSound.Play();
				ReSetPos(-1f);
				OutOfBottle = true;
				drag.enabled = false;
				physicDrag.enabled = true;
				physicDrag.StartDragging();
			}
		}
	}
	
	void ReSetPos(float z) {
		Vector3 p = transform.localPosition;
		p.z = z;
		transform.localPosition = p;
	}
	
	public void ReturnToStart( ) {
		// Restores the full local position, including the z that ReSetPos changed.
		transform.localPosition = startPosition;
		OutOfBottle = false;
		drag.enabled = true;
		physicDrag.enabled = false;
	}

	public void SetPaint(Painting p) {
		if(p != null) {
			// The Painting is static, so this replaces it for all bottles.
			p.modifyAlpha = false;
		}
		paint = p;		
	}
	
}
