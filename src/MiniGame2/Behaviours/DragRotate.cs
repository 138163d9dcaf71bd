/*
 * Turns the object about the z axis while the pointer drags it, and eases it back to a rest angle
 * when it is not being dragged. OnTouch starts a drag from the object's current z rotation and the
 * pointer's viewport position. Each Update then adds the signed angle the pointer swept around the
 * object since the last frame, clamped to minAngle..maxAngle. OnTouchReleaseAnywhere ends the
 * drag.
 */
using System;
using UnityEngine;

[RequireComponent (typeof (UnityInputDetectorBehaviour))]
public class DragRotate : MonoBehaviour {
	public float maxAngle = 90;
	public float minAngle;
	private float currentAngle;
	private bool dragging;
	private Vector3 lastDragScreenPoint;
	public bool rollOnIdle = true;
	public float idleRollToAngle;
	public float rollBackSpeed = 3;

	// Use this for initialization
	void Start () {
	
	}

	public float GetPercentageRotated(){
		// Maps the angle onto 0..1 across the range; for example, min 0, max 90 and current 45
		// give 0.5.
		return (currentAngle - minAngle) / (maxAngle - minAngle);
	}
	
	// Update is called once per frame
	void Update () {
		if(dragging){
			Vector3 screenPosition = Camera.mainCamera.WorldToViewportPoint(transform.position);
			Vector3 vectorFrom = lastDragScreenPoint - screenPosition;
			
			Vector3 mouseScreenPosition = Camera.mainCamera.ScreenToViewportPoint(Input.mousePosition);
			lastDragScreenPoint = mouseScreenPosition;
			Vector3 vectorTo = mouseScreenPosition - screenPosition;
			vectorFrom.Normalize();
			vectorTo.Normalize();
			
			float angle = Vector3.Angle(vectorFrom, vectorTo);
			// A positive z on the cross product means the pointer swung counterclockwise, which
			// raises the angle.
			bool counterClockwise =  Vector3.Cross(vectorFrom, vectorTo).z > 0;
			angle = counterClockwise  ? angle : -angle;
			currentAngle += angle;
			currentAngle = Mathf.Min(currentAngle, maxAngle);
			currentAngle = Mathf.Max(currentAngle, minAngle);
			transform.rotation = Quaternion.Euler(0, 0, currentAngle);
        }else if(rollOnIdle){
			// Moves by at most rollBackSpeed degrees per second, so a speed of 3 takes 10 seconds
			// to cover 30 degrees.
			currentAngle = Mathf.MoveTowards(currentAngle, idleRollToAngle, Time.deltaTime*rollBackSpeed);
			transform.rotation = Quaternion.Euler(0, 0, currentAngle);
		}
	}
	
	private void OnTouch(UnityInputDetectorTouch touch){
		currentAngle = transform.rotation.eulerAngles.z;
		lastDragScreenPoint = Camera.mainCamera.ScreenToViewportPoint(Input.mousePosition);
		dragging = true;
	}
	
	private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch){
		dragging = false;
	}
}
