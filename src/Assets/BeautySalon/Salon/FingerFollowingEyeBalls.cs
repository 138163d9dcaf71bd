/*
 * Moves an eye within maxMove of its starting local position toward the held mouse or finger, then
 * eases back to center one second after release. Update sets a target in the parent's local space
 * while following is on, and every frame eases the transform toward that target. SetLookAtPosition
 * pauses following and aims at a given world point. ClearLookAtPosition restores the following
 * state that was active before.
 */
using UnityEngine;

public class FingerFollowingEyeBalls : MonoBehaviour {
	
	private Vector3 idlePosition;
	private Vector3 lookAtPosition;
	private bool following = true;
	
	public float maxMove = 0.1f;
	
	private bool resumeFollowingOnLookAtClear;
	
	// Use this for initialization
	void Start () {
		idlePosition = transform.localPosition;
		LookCenter ();
	}
	
	void Update () {
		
		if (following){
			if (Input.GetMouseButtonUp(0)){
				Invoke("LookCenter", 1);
			}

			if (Input.GetMouseButton(0)){
				
				var mousePoint = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
				SetWorldLookAt(mousePoint);

			}
		}
		
		Vector3 diff = lookAtPosition - transform.localPosition;
		// Each step is about 9.9 times the remaining distance per second, so the motion slows near
		// the target; 0.1 away at 60 fps moves about 0.0165 this frame.
		var speed = diff.magnitude * Time.deltaTime * 0.99f * 10f;
		var moveTowards = Vector3.MoveTowards(transform.localPosition, lookAtPosition, speed);
		transform.localPosition = moveTowards;
		
	}
	
	/// SetWorldLookAt
	/// Expects a mouse position as Vector3
	/// Calculates the amount of movement needed to get from idle to the expected "mousefVector3"
	private void SetWorldLookAt(Vector3 mouseWorld) {
		
		Vector3 idleBonesPosition = transform.parent.TransformPoint(idlePosition); // The position of the eyes
		Vector3 movement = new Vector3();
		
		// Puts the target at the eyes' depth, so only the x/y offset counts against maxMove.
		mouseWorld.z = idleBonesPosition.z;
		movement = (mouseWorld - idleBonesPosition); // add the direction
		
		// Shortens the offset to maxMove while keeping its direction; an offset of 0.3 with
		// maxMove 0.1 is scaled by one third.
		if (movement.magnitude > maxMove){
			movement *= (maxMove / movement.magnitude);
		}

		lookAtPosition = idleBonesPosition + movement;
		lookAtPosition = transform.parent.InverseTransformPoint(lookAtPosition);
	}
	
	private void LookCenter() {
		lookAtPosition = idlePosition;
		CancelInvoke();
	}
	
	public void LookCenter(bool immediately){
		
		LookCenter();
		if (immediately){
			transform.localPosition = idlePosition;
		}
	}
	
	/***
	 * Toggle following of the mouse
	 */
	public void ToggleFollowing (bool doFollow)
	{
		print("ToggleFollowing " + doFollow);
		following = doFollow;
		
		CancelInvoke();
	}
	
	public void SetLookAtPosition(Vector3 position){
		
		resumeFollowingOnLookAtClear = following;
		ToggleFollowing(false);
		SetWorldLookAt(position);
	}
	
	public void ClearLookAtPosition(){
		
		// The current target stays in place until following sets a new one.
		following = resumeFollowingOnLookAtClear;
		
	}
}
