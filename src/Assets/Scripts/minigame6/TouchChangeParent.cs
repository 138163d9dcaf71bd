/*
 * Makes this collider a trigger, adding a kinematic Rigidbody without gravity if none exists. When
 * any collider leaves the trigger, it tells the assigned SwipeContainer to stop swiping.
 */
using UnityEngine;

public class TouchChangeParent : MonoBehaviour {

	private bool isTouched;
	public SwipeContainer swipeContainer;

	// Use this for initialization
	void Start () {

		Rigidbody rigi = gameObject.GetComponent<Rigidbody>();
		if (rigi == null) {
			gameObject.AddComponent<Rigidbody>();
			rigidbody.useGravity = false;
            rigidbody.isKinematic = true;
		}
		
		collider.isTrigger = true;
	}

	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerExit(Collider other) {
		if (swipeContainer == null) {
			return;
		}
		swipeContainer.StopSwiping(false);
	}
}
