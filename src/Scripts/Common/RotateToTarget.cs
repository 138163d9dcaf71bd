/*
 * Each frame sets this object's z rotation from its own position and the target's, with the target
 * moved to this object's depth.
 */
using UnityEngine;

public class RotateToTarget : MonoBehaviour {

	public Transform target;
	
	private Vector3 direction;
	private float c;
	
	public float rotationForce = 4;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		Vector3 targetPos = target.position;
		targetPos.z = transform.position.z;

		// This is the angle between the two position vectors measured from the world origin:
		// (1,0,0) and (0,1,0) give 90, which times 4 is 360, and a positive cross z then makes it
		// -360.
		float angle = Vector3.Angle(transform.position, targetPos) * rotationForce;
		bool left = Vector3.Cross(transform.position, targetPos).z > 0;

		angle = left ? -angle : angle;

		transform.rotation = Quaternion.Euler(0, 0, angle);

	}

	public void ClearRotation () {
		transform.rotation = Quaternion.identity;
	}
}
