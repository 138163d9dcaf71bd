/*
 * Pickable paint swatch on the face-painting console, run as a small state machine. A touch starts
 * MovingOut, where Update lets the finger pull the swatch up its local y axis. Past
 * PullOutDistance it tilts and follows the finger, painting on the current head's mask through its
 * paint point. Releasing early pops it out in place so the finger paints directly; releasing while
 * it is carried tweens it home and then pops it out. Swatches listen to each other and to sticker
 * buttons, so a pickup elsewhere drops this swatch's selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorSwatch : DispatchingMonoBehaviour {

	/// <summary>
	/// Distance along the swatch's local y the finger must drag before the swatch leaves its slot;
	/// also how far toward the camera (smaller z) it is carried.
	/// </summary>
	public const float PullOutDistance = 0.1f; // meters
	State state;
	public Texture2D stamp;
	Drag drag;
	Vector3 origParentedPosition;
	Vector3 origEuler;
	Vector3 localOffset;
	Vector3 worldOffset;
	Transform handlePoint;
	Vector3 handlePointWorldOffset;
	bool locked;
	Transform paintPoint;
	Painting painting;
	public bool isEraser;
	float draggingZ;
	List<ColorSwatch> colorSwatches;
	List<FacePaintingStickerButton> stickers;
	float origSpriteY;
	tk2dSprite sprite;
	
	Vector3 startPosition = Vector3.zero;
	
	void Start () {
		state = State.WaitingForPickup;
		drag = GetComponent<Drag>();
		origParentedPosition = transform.localPosition;
		origEuler = transform.rotation.eulerAngles;
		handlePoint = transform.Find("handleposition");
		paintPoint = transform.Find("paintpoint");
		// While carried, the swatch is held this far in front of its resting z.
		draggingZ = transform.position.z - PullOutDistance;
		sprite = transform.FindChild("Sprite").GetComponent<tk2dSprite>();
		origSpriteY = sprite.transform.localPosition.y;
		colorSwatches = UnityObjectHelper.FindObjectsByTypeAsList<ColorSwatch>();
		colorSwatches.ForEach ((s) => s.AddEventListener(gameObject));
		// Must come after the loop above, because colorSwatches includes this swatch and the loop
		// registered it as a listener of itself.
		RemoveEventListener(gameObject); // you don't need to listen to your own events
		stickers = UnityObjectHelper.FindObjectsByTypeAsList<FacePaintingStickerButton>();
		stickers.ForEach ((s) => s.AddEventListener(gameObject));
	}
	
	void OnStickerButton(FacePaintingStickerButton sticker) {
		if (state == State.PoppedOut) {
			PopBack();
			state = State.WaitingForPickup;
		}
	}
	
	void OnTouch(UnityInputDetectorTouch touch) {
		if (locked) return;
		switch(state) {
		case State.PoppedOut:
			PopBack();
			MoveOut();
			break;
		case State.WaitingForPickup:
			MoveOut();
			break;
		}
	}
	
	void MoveOut() {
		state = State.MovingOut;
		// The stamp is set on each pickup so the mask paints with this swatch's texture.
		painting.stamp = stamp;
		var touchPoint = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		// Remembers where on the swatch the finger landed, so the MovingOut drag moves relative to
		// that grab point instead of snapping.
		localOffset = transform.InverseTransformPoint(touchPoint);
		DispatchMessage("OnColorSwatchPickup", isEraser);
	}
	
	void OnColorSwatchPickup(bool isEraser) { // from another color swatch
		switch(state) {
		case State.PoppedOut:
			PopBack();
			break;
		// Another swatch was picked up while this one is still tweening home; MovingBack makes
		// OnMovedBack return to WaitingForPickup instead of popping out.
		case State.MovingBackAndSelect:
			state = State.MovingBack;
			break;
		}
	}
	
	void PopOut() {
		var pos = sprite.transform.localPosition;
		// Popped out is shown only by raising the sprite 0.04 local units; PopBack restores
		// origSpriteY.
		pos.y = origSpriteY + 0.04F;
		sprite.transform.localPosition = pos;
		state = State.PoppedOut;
	}
	
	void Update () {
		// The painting target is fetched again each frame from the current head; with no head,
		// nothing moves or paints.
		var head = AnimalHead.GetCurrentHead();
		if (head != null) {
			var facePaintingObjects = head.GetFacePaintingObjects();
			painting = facePaintingObjects.mask.GetComponent<Painting>();
		} else {
			return;
		}
		var touchPoint = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		var localTouchPoint = transform.InverseTransformPoint(touchPoint);
		var anchorLocalPoint = transform.InverseTransformPoint(transform.parent.position + origParentedPosition);
		var paintPointInSwatch = paintPoint.position;
		
		switch(state) {
		case State.MovingOut:
			// pull out the swatch by dragging up
			var localPos = localTouchPoint - localOffset;
			localPos.x = 0;
			localPos.z = 0;
			// Clamping to the anchor's y keeps the swatch from being pushed below its slot.
			// Example: anchor y -0.03 and finger offset y 0.08 give a distance of 0.11, which
			// passes PullOutDistance.
			localPos.y = Mathf.Max(anchorLocalPoint.y, localPos.y);
			transform.Translate(localPos, transform);
			if (Mathf.Abs(localPos.y - anchorLocalPoint.y) >= PullOutDistance) {
				state = State.MovingToFinger;
				var args = new iTweenParams();
				args.rotation = new Vector3(0, 0, 45);
				args.time = 0.8f;
				args.easeType = iTween.EaseType.easeOutCubic;
				iTween.RotateTo(gameObject, args.ToHash());
				Debug.Log("MoveTo");
				// Places the pen at the paint point before MovingToFinger starts drawing lines
				// from it.
				painting.MoveTo(paintPointInSwatch);
			}
			break;
		case State.MovingToFinger:
			// remove influence of where the touch point is clicked on swatch
			handlePointWorldOffset = handlePoint.position - transform.position;
			// worldOffset slides toward the handle's offset at 15 units per second, so the swatch
			// glides until its handle sits under the finger instead of jumping there.
			worldOffset = Vector3.MoveTowards(worldOffset, handlePointWorldOffset, 
			                                   Time.deltaTime * 15f);
			transform.position = Vector3Helper.ModifyZ(touchPoint - worldOffset, draggingZ);
			DoPaintAt(paintPointInSwatch);
			break;
		case State.PoppedOut:
			var touchWorldPoint = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			// In PoppedOut the finger paints directly: a press moves the pen, and holding draws.
			if (Input.GetMouseButtonDown(0)) {
				painting.MoveTo(touchWorldPoint);
			} else if (Input.GetMouseButton(0)) {
				DoPaintAt(touchWorldPoint);
			}
			break;
		}
	}
	
	void DoPaintAt(Vector3 drawPoint) {
		if (!locked) {
			if (isEraser) {
				// Eraser swatches restore the mask along the line instead of painting on it.
				painting.RestoreLineTo(drawPoint);
			} else {
				painting.LineTo(drawPoint);
			}
			DispatchMessage("OnPainted", this);
		}
	}
	
	void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch) {
		switch(state) {
		case State.MovingOut:
			// Released before being pulled out far enough: snap back into the slot and pop out,
			// which selects this color for finger painting.
			transform.localPosition = origParentedPosition;
			PopOut();
			break;
		case State.MovingToFinger:
			// PopBack resets the sprite and state; the state is then overwritten so OnMovedBack
			// knows to pop out.
			PopBack();
			state = State.MovingBackAndSelect;
			var args = new iTweenParams();
			args.rotation = origEuler;
			args.time = 0.8f;
			args.easeType = iTween.EaseType.easeOutCubic;
			iTween.RotateTo(gameObject, args.ToHash());
			args = new iTweenParams();
			args.position = origParentedPosition;
			args.time = 0.8f;
			args.easeType = iTween.EaseType.easeOutCubic;
			args.isLocal = true;
			args.onCompleteTarget = gameObject;
			// iTween calls OnMovedBack on this object when the 0.8 s local move finishes.
			args.onComplete = "OnMovedBack";
			iTween.MoveTo(gameObject, args.ToHash());
			DispatchMessage("OnColorSwatchMoveBack", null);
			break;
		}
	}
	
	void OnMovedBack() {
		if (state == State.MovingBackAndSelect) {
			PopOut();
		} else {
			state = State.WaitingForPickup;
		}
	}
	
	enum State {
		WaitingForPickup,
		MovingOut,
		MovingToFinger,
		MovingBackAndSelect,
		MovingBack,
		PoppedOut
	}
	
	/// <summary>
	/// Locked swatches ignore touches and do not paint, but Update still moves them.
	/// </summary>
	public void Lock() {
		locked = true;
	}
	
	public void Unlock() {
		locked = false;
	}
	
	void PopBack() {
		var pos = sprite.transform.localPosition;
		pos.y = origSpriteY;
		sprite.transform.localPosition = pos;
		state = State.WaitingForPickup;
	}
}
