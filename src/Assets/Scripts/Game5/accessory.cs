/*
 * Lets a draggable item either snap onto a slot on the AnimalHead or fall back to its desk spot
 * when a drag ends. Trigger enter and exit events with a collider named after the item plus
 * "Collider" toggle isInCollider and record that slot's position. OnDragEnd reads these to pick a
 * target. A same-named item entering the trigger is remembered, so dropping onto an occupied slot
 * tells the other item to go back to the desk. A collider named "Detector" halts the swipe
 * container.
 */
using UnityEngine;

public class accessory : MonoBehaviour {
	private int isInCollider;
	private Vector3 colliderPosition;
	private Vector3 startposition;
	private iTweenParams itp;
	private bool isTriggedBySame;
	private Collider sameTypeCollider;
	private GameObject animalhead;
	private GameObject contentcontainer;
	private SwipeContainer swipecontainer;


	// Use this for initialization
	void Start () {
		startposition = gameObject.transform.localPosition;
		itp = new iTweenParams();
		isInCollider = 0;
		colliderPosition = Vector3.zero;
		isTriggedBySame = false;
		swipecontainer = UnityObjectHelper.FindObjectByType<SwipeContainer>();
		contentcontainer = UnityObjectHelper.FindObjectByType<SwipeContainer>().transform.FindChild("contentcontainer").gameObject;
	}
	
	// Update is called once per frame
	void Update () {

	
	}

	private void OnDragStart(){
	}

	private void OnDragEnd(){
		Debug.Log("IsSwaping" + swipecontainer.IsSwiping());
		if(isInCollider == 1){
			if(isTriggedBySame){
				sameTypeCollider.gameObject.GetComponent<accessory>().HitByAnother();
			}
			animalhead = UnityObjectHelper.FindObjectByType<AnimalHead>().gameObject;
			gameObject.transform.parent = animalhead.transform;
			MoveToRightArea();
		}else{
			gameObject.transform.parent = contentcontainer.transform;
			MoveBackToDesk();
		}
	}

	private void OnTouch(){
	}

	void OnTriggerEnter(Collider collider) {
		if (gameObject.name == collider.gameObject.name) {
			isTriggedBySame = true;
			sameTypeCollider = collider;
		}

		if (collider.gameObject.name == "Detector") {
			swipecontainer.StopSwiping(false);
			Debug.Log("IsSwaping" + swipecontainer.IsSwiping());
		}
		ChangeStatus (collider);
		
	}

	void OnTriggerStay(Collider collider) {
	}

	void OnTriggerExit(Collider collider) {
		if (gameObject.name == collider.gameObject.name) {
			isTriggedBySame = false;
		}
		ChangeStatus (collider);
	}

	private void MoveToRightArea(){
		itp.position = colliderPosition;
		itp.time = 0.1f;
		itp.isLocal = false;
		iTween.MoveTo (gameObject, itp.ToHash ());
	}

	private void MoveBackToDesk(){
		itp.position = startposition;
		itp.time = 0.5f;
		itp.isLocal = true;
		iTween.MoveTo(gameObject,itp.ToHash());
	}

	private void ChangeStatus(Collider collider){
		if (collider.name == gameObject.name + "Collider") {
			// An enter and its matching exit flip the value between 0 and 1: an enter from 0 gives
			// 1, and the exit gives 0 again.
			isInCollider = (isInCollider + 1) % 2;
			colliderPosition = collider.transform.position;
			// The target sits 0.1 further along -z than the slot itself.
			colliderPosition.z -= 0.1f;
		}
	}

	public void HitByAnother(){
		// Only an item resting at its slot gets sent back; Unity's Vector3 == tolerates tiny float
		// differences, and an item still tweening toward the slot stays put.
		if (isInCollider == 1 && isTriggedBySame && gameObject.transform.position == colliderPosition) {
			gameObject.transform.parent = contentcontainer.transform;
			MoveBackToDesk ();
		}
	}

	private void SwipStarted(SwipeContainer swipecontainer){
		Debug.Log ("SwipStarted!!!!!!!!!!!!");
	}
}
