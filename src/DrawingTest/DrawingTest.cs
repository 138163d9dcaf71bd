using UnityEngine;

public class DrawingTest : MonoBehaviour {
	
	Painting painting;

	// Use this for initialization
	void Start () {
		painting = GetComponentInChildren<Painting>();
	}
	
	// Update is called once per frame
	void Update () {
		// Draws to the mouse's world point every frame, pressed or not.
		var worldPoint = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		painting.LineTo(worldPoint);
	}
}
