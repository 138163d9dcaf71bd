/*
 * Makes the object follow the pointer while it is dragged. Touch events from the required input
 * detector start and stop a drag. Update then moves the object each frame, keeping its z and
 * optionally its grab offset and a clamp to the viewport. Start, move and end are sent as messages
 * to registered listeners and to the object itself.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof (UnityInputDetectorBehaviour))]
public class Drag : MonoBehaviour {
	public bool useOffset = true;
	public bool offscreenPrevention = true;
	private Vector3 offset;
	private List<GameObject> listeners;

	private bool dragging;
	
	void Awake(){
		listeners = new List<GameObject>();
	}
	
	void Start () {
	}
	
	void Update () {
		if(dragging){
			Vector3 screenPosition = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			screenPosition.z = 0;
			
			Vector3 dPos = transform.position;
			dPos.x = screenPosition.x;
			dPos.y = screenPosition.y;
			if(useOffset)dPos += offset;
			if(offscreenPrevention){
				// Viewport coordinates run from 0 to 1 across the view, so clamping keeps the
				// pivot on screen.
				Vector3 vpPos = Camera.mainCamera.WorldToViewportPoint(dPos);
				vpPos.x = Mathf.Clamp(vpPos.x, 0, 1);
				vpPos.y = Mathf.Clamp(vpPos.y, 0, 1);
				dPos = Camera.mainCamera.ViewportToWorldPoint(vpPos);
			}
			dPos.z = transform.position.z;
			transform.position = dPos;
			Dispatch("OnDrag");
		}
	}

	void OnEnable () {
		// OnDragEnd is sent only if a drag was still flagged.
		StopDragging ();
	}
	
	private void OnTouch(UnityInputDetectorTouch touch){
		if(enabled){
			StartDragging();
		}
	}
	
	private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch){
		StopDragging();
	}

	public void StartDragging(){
		Vector3 screenPosition = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		screenPosition.z = transform.position.z;
		// Example: an object at (2,1) with the pointer at (1.5,1) gives an offset of (0.5,0), so
		// the object keeps its place relative to the pointer.
		offset = transform.position - screenPosition;
		dragging = true;
		Dispatch("OnDragStart");
	}
	public void StopDragging(){
		if(dragging){
			dragging = false;
			Dispatch("OnDragEnd");
		}
	}
	public void AddEventListener(GameObject go){
		listeners.Add(go);
	}
	public void RemoveEventListener(GameObject go){
		listeners.Remove(go);
	}
	
	private void Dispatch(string message){
		//In reverse order because we might remove from the list
		for(int i = listeners.Count-1; i >= 0; i--)
		{
	        GameObject l = listeners[i];
			// A destroyed GameObject tests false here.
			if(l){
				l.SendMessage(message,this,SendMessageOptions.DontRequireReceiver);
			}else{
				//Remove dead listener
				listeners.RemoveAt(i);
			}
		}
		// The object itself gets the message after all listeners.
		gameObject.SendMessage(message,this,SendMessageOptions.DontRequireReceiver);
	}
}
