/*
 * While an object carrying FileNailsTouch overlaps this trigger and the mouse button is held, each
 * LateUpdate measures how far the pointer moved in world space since the previous frame and fades
 * the child sprite by that distance. Movement plays the registered nail emitters and the filing
 * sound, and a still pointer stops them. Once alpha drops to 0.3 or below, the object disables
 * itself, hides its sprite, sparkles, plays a sound and dispatches "DestroyDirty". The emitter
 * list and filing sound are static, so every instance shares them.
 */
using UnityEngine;
using System.Collections.Generic;

public class FootTrigger : DispatchingMonoBehaviour {

	private tk2dSprite animateSprite;
	private bool disabled;
	private SmallSparkle sparkle;

	private bool touchFileNails;
	float speed = 3f;
	
	private Vector3 movePos = new Vector3(999f, 999f, 999f);
	
	private AudioSource sparkleSound;
	static AudioSource nailFileSound;

	// Use this for initialization
	void Start () {

		// The list is static, so this also drops emitters registered by any instance before this
		// Start ran.
		nailsEmitterBehaviour.Clear();
		animateSprite = GetComponentInChildren<tk2dSprite>();
		sparkle = GetComponentInChildren<SmallSparkle>();
		sparkleSound = transform.Find("SparkleSound").GetComponent<AudioSource>();
		
		nailFileSound = GameObject.Find("NailFileSound").GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!disabled && touchFileNails) {
			if(Input.GetMouseButton(0)) {
				// The far-off vector marks "no position recorded", so only the first frame of a
				// press records the press point; Update runs before LateUpdate, so the first
				// distance is measured from there.
				if(movePos == new Vector3(999f, 999f, 999f)) {
					movePos = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
				} 

			} else if(Input.GetMouseButtonUp(0)) {
				// On release the position resets to the marker, and all emitters are stopped and
				// forgotten; AddEmitter must register them again.
				movePos = new Vector3(999f, 999f, 999f);
				for(int i = 0;i < nailsEmitterBehaviour.Count;i++) {
					nailsEmitterBehaviour[i].DisableEmitter();

				}
				nailsEmitterBehaviour.Clear();
			}
		}
	}

	private Vector3 newMovePos;
	void LateUpdate() {
		if(!disabled && touchFileNails && Input.GetMouseButton(0)) {
			newMovePos = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			
			float movedDistance = Mathf.Abs(Vector3.Distance(newMovePos, movePos));
			
			movePos = newMovePos;
			
			if(movedDistance <= 0.01f) {
				DisableEmitter();
				return;
					
			} else {
				PlayEmitter();
				
				// Fade scales with distance and frame time: moving 0.5 units with speed 3 at a
				// deltaTime of 0.02 removes 0.03 alpha.
				float addAlpha = movedDistance * speed * Time.deltaTime;
				ChangeSpriteAlpha (addAlpha);
			}
		}
		
	}
	
	
	public void ChangeSpriteAlpha(float a) {
		Color c = animateSprite.color;
		c.a -= a;
		
		if(c.a <= 0.3f && !disabled) {
			DisableEmitter();
			disabled = true;
			DispatchMessage("DestroyDirty", null);
			animateSprite.renderer.enabled = false;
			sparkle.Sparkle();
			sparkleSound.Play();
		} else {
			animateSprite.color = c;
		}
		
	}
	
	public bool GetDisabled() {
		return disabled;
	}
	
	void OnTriggerEnter(Collider other) {
		FileNailsTouch fi = other.GetComponent<FileNailsTouch>();
		if(fi) {
			touchFileNails = true;
			Debug.Log (touchFileNails);
		}
	}
	
	void OnTriggerExit(Collider other) {
		FileNailsTouch fi = other.GetComponent<FileNailsTouch>();
		if(fi) {
			DisableEmitter();
			touchFileNails = false;
			Debug.Log (touchFileNails);
		}
	}
	
	void PlayEmitter () {
		nailsEmitterBehaviour.ForEach(delegate(NailsEmitterBehaviour n){
			n.PlayEmitter();
		});
		if(!nailFileSound.isPlaying) {
			nailFileSound.Play();
		}
		
	}
	void DisableEmitter () {
		nailFileSound.Stop();
		nailsEmitterBehaviour.ForEach(delegate(NailsEmitterBehaviour n){
			n.DisableEmitter();
		});
	}

	static List<NailsEmitterBehaviour> nailsEmitterBehaviour = new List<NailsEmitterBehaviour>();
	/// <summary>
	/// Calls are ignored once this object is disabled, and an emitter already in the shared list is
	/// not added twice.
	/// </summary>
	public void AddEmitter(NailsEmitterBehaviour neb) {
		if(!disabled) {
			if(nailsEmitterBehaviour.Count <= 0) {
				nailsEmitterBehaviour.Add(neb);
			} else {
				for(int i = 0; i < nailsEmitterBehaviour.Count ;i++) {
					if(neb == nailsEmitterBehaviour[i]) {
						return;
					}
				}
				nailsEmitterBehaviour.Add(neb);
			}
		}
	}
	
	public void DeleteEmitter(NailsEmitterBehaviour neb) {
		foreach(NailsEmitterBehaviour n in nailsEmitterBehaviour) {
			if(n == neb) {
				n.DisableEmitter();
				nailsEmitterBehaviour.Remove(n);
				return;
			}
		}
	}
		
}
