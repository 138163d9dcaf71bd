/*
 * Makes its object a trigger and adds a kinematic, gravity-free Rigidbody when none exists, so
 * overlaps raise trigger events. While a swipeContainer is assigned, entering dispatches
 * OnSwipeContainerTriggerEnter. Leaving stops the container's swiping before dispatching
 * OnSwipeContainerTriggerExit.
 */
using UnityEngine;

public class SwipeObjectRelease : DispatchingMonoBehaviour {

	private bool isTouched;
	
	public SwipeContainer swipeContainer;
	
	// Use this for initialization
	void Start () {
		
		Rigidbody hasRigid = gameObject.GetComponent<Rigidbody>();
		
		if (hasRigid == null)
		{
			gameObject.AddComponent<Rigidbody>();
			rigidbody.useGravity=false;
			rigidbody.isKinematic=true;
		}
		
		collider.isTrigger = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other){
		if (swipeContainer  == null) return;
		DispatchMessage("OnSwipeContainerTriggerEnter", other);
	}
	
	void OnTriggerExit(Collider other){
		if (swipeContainer  == null) return;
		
		swipeContainer.StopSwiping(false);
		
		DispatchMessage("OnSwipeContainerTriggerExit", other);
	}
}
