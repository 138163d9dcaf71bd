/*
 * Pulls a rigidbody toward the pointer during the physics step and reports drag start, move and
 * end to registered listener objects and to its own object. StartDragging stores the gap between
 * object and pointer so the grab point stays under the pointer. FixedUpdate moves the body toward
 * the pointer plus that gap in the z = 0 plane. A release or StopDragging ends the drag. With
 * lockOnRelease set, the body is kinematic except while it is dragged.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[RequireComponent (typeof (UnityInputDetectorBehaviour))]
public class PhysicDrag : MonoBehaviour {
	public bool useOffset = true;
	private Vector3 offset;
	private List<GameObject> listeners;
	public float maxPower = 3;
	private bool dragging;
	public bool lockOnRelease;
	
	void Awake(){
		listeners = new List<GameObject>();
	}
	
	void Start () {
	}
	
	void FixedUpdate () {
		if(dragging){
			Vector3 screenPosition = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition) + offset;
			screenPosition.z = 0;
			Vector3 dPos = transform.position;
			dPos.z =0;
			Vector3 newForce = screenPosition - dPos;
			newForce *= (1f/Time.fixedDeltaTime);
			float magnitude = newForce.magnitude;
			newForce.Normalize();
			// Caps the speed at maxPower units per second. With a maxPower of 3, a step of 0.02 s
			// and a target 1 unit away, the wanted speed is 50, so the body moves 0.06 that step.
			newForce *= Mathf.Min(magnitude, maxPower);
			rigidbody.MovePosition(rigidbody.position+(newForce*Time.fixedDeltaTime));
			Dispatch("OnDrag");

		}
	}

	void OnEnable () {
		dragging = false;
	}
	
	private void OnTouch(UnityInputDetectorTouch touch){
		if(enabled){
			StartDragging();
		}
	}
	
	private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch){
		if(dragging)
			Dispatch("OnDragEnd");
		dragging = false;
		if(lockOnRelease){
			rigidbody.isKinematic = true;
		}
	}

	public void StartDragging(){		
			Vector3 screenPosition = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			screenPosition.z = transform.position.z;
			offset = transform.position - screenPosition;
			dragging = true;
			if(lockOnRelease){
				rigidbody.isKinematic = false;
			}
			Dispatch("OnDragStart");
	}
	public void StopDragging(){
		if(dragging){
			if(lockOnRelease){
				rigidbody.isKinematic = true;
			}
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
		// Walks backwards so destroyed listeners can be removed during the loop.
		for(int i = listeners.Count-1; i >= 0; i--)
		{
	        GameObject l = listeners[i];
			if(l){
				l.SendMessage(message,this,SendMessageOptions.DontRequireReceiver);
			}else{
				listeners.RemoveAt(i);
			}
		}
		gameObject.SendMessage(message,this,SendMessageOptions.DontRequireReceiver);
	}
}
