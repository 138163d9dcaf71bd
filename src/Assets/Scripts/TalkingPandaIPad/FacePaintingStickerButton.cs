/*
 * Makes a draggable sticker button. On drag end it stamps a random texture from stamps onto the
 * current head's painting, returns to its original local position and dispatches OnStickerPlaced.
 * The static selectedButton remembers the last dropped button, so a release anywhere stamps again
 * at the pointer. A new drag or a color swatch pickup clears it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacePaintingStickerButton : DispatchingMonoBehaviour {

	//
	// Fields
	//
	public List<Texture2D> stamps;
	
	bool dragging = false;
	
	Vector3 origLocalPosition;
	
	SwipeContainer swipeContainer;
	
	Painting painting;
	
	/// <summary>
	/// Shared across all instances, so only one button can be armed for release-anywhere stamping;
	/// Awake clears it because statics outlive a scene.
	/// </summary>
	static FacePaintingStickerButton selectedButton;
	
	bool locked = false;
	
	//
	// Methods
	//
	void Awake() {
		
		selectedButton = null;
	}
	
	void Start () {
		swipeContainer = UnityObjectHelper.FindObjectByType<SwipeContainer>();
		// Kinematic keeps physics from moving the button while still allowing trigger callbacks
		// such as OnTriggerExit.
		rigidbody.isKinematic = true;
		
		List<ColorSwatch> swatches = UnityObjectHelper.FindObjectsByTypeAsList<ColorSwatch>();
		swatches.ForEach(delegate(ColorSwatch s) {
			s.AddEventListener(gameObject);
		});
	}
	
	void OnColorSwatchPickup(bool isEraser) {
		selectedButton = null;
	}
	
	void OnDragStart() {
		dragging = true;
		selectedButton = null;
		origLocalPosition = transform.localPosition;
		DispatchMessage("OnStickerButton",this);
	}
	
	void OnDrag() {
		
		Collider c = AnimalHead.GetCurrentHead().GetHeadCollider();
		// Casts along +z from the button against the head collider only; while it hits, the button
		// shrinks to 0.3 scale.
		Ray _ray = new Ray(transform.position,new Vector3(0f,0f,1f));
		Debug.DrawLine(_ray.origin,_ray.origin + (_ray.direction * 25f));
		RaycastHit hit;
		if(c.Raycast(_ray,out hit,float.MaxValue)) {
			Debug.DrawLine(hit.point,hit.point + Vector3.one);
			transform.localScale = new Vector3(.3f,.3f,.3f);
		} else {
			transform.localScale = Vector3.one;
		}
	}
	
	void OnTriggerExit(Collider c) {
		// Leaving a solid, non-trigger collider mid-drag stops the swipe container.
		if(dragging && !c.isTrigger) {
			swipeContainer.StopSwiping(false);
		}
	}
	
	void OnDragEnd() {
		PlaceStickerAt(transform.position);

		transform.localScale = Vector3.one;
		transform.localPosition = origLocalPosition;
		dragging = false;
		selectedButton = this;
		DispatchMessage("OnStickerPlaced",this);
	}
	
	void Update () {
	}
	
	void PlaceStickerAt(Vector3 drawPoint) {
		if(locked == false) {
			painting = AnimalHead.GetCurrentHead().GetFacePaintingObjects().mask.GetComponent<Painting>();
			
			Texture2D stamp = stamps[Mathf2.BetterRandomInt(0,stamps.Count- 1)];
		
			float pixelSize = painting.GetPixelSize();
			
			// Shifts the point left and down by half the stamp in world units, e.g. a
			// 64-pixel-wide stamp at pixel size 0.01 moves 0.32 left; odd sizes round down through
			// integer division.
			drawPoint -= new Vector3((stamp.width/2)*pixelSize,(stamp.height/2)*pixelSize,0f);
			
			painting.ImageAt(stamp,drawPoint);
		}
	}
	
	void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch) {
		if(selectedButton == this) {
			Vector3 drawPoint = UnityEngine.Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			PlaceStickerAt(drawPoint);
		}
	}
	
	public void Lock() {
		locked = true;
	}
	
	public void Unlock() {
		locked = false;
	}
}
