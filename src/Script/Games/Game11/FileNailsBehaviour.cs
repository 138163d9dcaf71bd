/*
 * Drives the nail file. The first touch plays the panda hint's take animation and sound.
 * IsHitNailDirty fades the dirt sprite under the file according to finger speed and emits
 * particles while it does. Releasing the touch stops the particles.
 */
using UnityEngine;
using System.Collections.Generic;

public class FileNailsBehaviour : MonoBehaviour {

	private PhysicDrag drag;
	private ParticleEmitter emitter;
	public PandaHand pandaHand;
	private bool dragging;
	private AudioSource takeHandSound;

	float speed = 0.02f;
	private List<FootTrigger> footTriggers = new List<FootTrigger>();

	// Use this for initialization
	void Start () {
		drag = GetComponent<PhysicDrag>();
		emitter = GetComponentInChildren<ParticleEmitter>();
		emitter.emit = false;
		
		takeHandSound = transform.Find("TakeHandSound").GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnTouch(UnityInputDetectorTouch touch) {
		if(pandaHand) {
			takeHandSound.Play();
			pandaHand.Take();
			// Clearing the reference means the hint plays only on the first touch.
			pandaHand = null;
		}
		dragging = true;
	}

	public void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch) {
		if ( dragging ) {
			dragging = false;
			emitter.emit = false;
		}
	}
	
	
	string touchText = string.Empty;
	void IsHitNailDirty() {

		// The ray goes from the camera through the file's own screen position, so the dirt checked
		// is the dirt under the file, not under the finger.
		Ray ray = Camera.mainCamera.ScreenPointToRay(Camera.mainCamera.WorldToScreenPoint(transform.position)); 
		List<RaycastHit> hitList = new List<RaycastHit>(Physics.RaycastAll(ray));
		Transform trans;
		
		if (AssertHitDirty(hitList, out trans))
		{
			FootTrigger ft = trans.GetComponent<FootTrigger>();
			if(!ft.GetDisabled()) {
				float alpha = 0f;
				// Only mobile players read touch speed, and elsewhere alpha stays 0. Speed is
				// |dx|+|dy| of the first touch. For a delta of (12, 9) at 0.016 s per frame, 21
				// exceeds 15, giving an alpha of 21 × 0.02 × 0.016 ≈ 0.0067.
				if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
					Vector2 touchDeltaPosition = Input.touches[0].deltaPosition;
					float x = touchDeltaPosition.x;
					float y = touchDeltaPosition.y;
					float moveSpeed =  Mathf.Abs(x) + Mathf.Abs(y);
					if(moveSpeed <= 15f) {
						emitter.emit = false;
					} else {
						emitter.emit = true;
						alpha = moveSpeed * speed * Time.deltaTime;
						
					}
				} 
				touchText = alpha.ToString();
				ft.ChangeSpriteAlpha (alpha);
			} else {
				emitter.emit = false;
			}
			
			
		}
		
	}
	
	bool AssertHitDirty(List<RaycastHit> hitList, out Transform slide)
	{
		bool isHit = false;
		slide = null;
		
		// Find returns a default RaycastHit when nothing matches, and its transform is null, hence
		// the check below.
		RaycastHit slideHit = hitList.Find(delegate(RaycastHit hit)
		                                   {
			return hit.transform.GetComponent<FootTrigger>() != null;
		});
		
		if (slideHit.transform != null)
		{
			slide = slideHit.transform;
			isHit = true;
		}
		
		return isHit;
	}
}
