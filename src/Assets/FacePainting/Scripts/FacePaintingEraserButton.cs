/*
 * A touch sets the current head's mask painting stamp to this button's texture, then dispatches
 * OnEraserButton.
 */
using UnityEngine;

public class FacePaintingEraserButton : DispatchingMonoBehaviour {

	public Texture2D stamp;
	
	void Start () {
	
	}

	void OnTouch(UnityInputDetectorTouch touch) {
		var painting = AnimalHead.GetCurrentHead().GetFacePaintingObjects().mask.GetComponent<Painting>();
		painting.stamp = stamp;
		DispatchMessage("OnEraserButton", null);
	}
}
