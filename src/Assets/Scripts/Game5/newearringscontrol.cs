/*
 * Moves an earring set between the desk and the AnimalHead's
 * "gameobjects/partylook/<name>Position" placement. A touch plays the select sound, moves the
 * LPoint and RPoint children to that placement's LEarringPosition and REarringPosition offsets,
 * and tweens to its scale. A drag lifts the set 0.4 along -z, and the drop undoes that. A drop off
 * the desk sends other sets on the head back, parents this one to the head, tweens it into place
 * and shows the Game5Step3 button. A drop on the desk calls setBackToDesk, which restores the
 * parent, scale and child offsets before tweening home.
 */
using UnityEngine;

public class newearringscontrol : MonoBehaviour {
	
	private GameObject placePosition;
	
	private Vector3 startposition;
	
	
	private iTweenParams itp;
	
	private AnimalHead animalhead;
	
	private GameObject contentcontainer;
	
	private SwipeContainer swipecontainer;
	
	private Vector3 originalE;
	private GameObject LPoint;
	private Vector3 originalLE;
	private GameObject RPoint;
	private Vector3 originalRE;
	
	private bool onDesk;
	
	// Use this for initialization
	void Start () {

		Debug.Log ("Start");
		
		startposition = gameObject.transform.localPosition;
		itp = new iTweenParams();
		placePosition = null;
		onDesk = true;
		swipecontainer = UnityObjectHelper.FindObjectByType<SwipeContainer>();
		contentcontainer = UnityObjectHelper.FindObjectByType<SwipeContainer>().transform.FindChild("contentcontainer").gameObject;
		
		// The scale and child offsets captured here are what setBackToDesk restores.
		originalE = transform.localScale;
		LPoint = transform.FindChild ("LPoint").gameObject;
		originalLE = LPoint.transform.localPosition;
		
		RPoint = transform.FindChild ("RPoint").gameObject;
		originalRE = RPoint.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
	
	private void OnTouch(){
		
		UnityObjectHelper.FindObjectByType<SelectJewelrySound>().PlaySelectItemSound();
		
		Debug.Log ("OnTouch");
		
		animalhead = UnityObjectHelper.FindObjectByType<AnimalHead>();
		placePosition = animalhead.transform.FindChild ("gameobjects").FindChild("partylook").FindChild (gameObject.name + "Position").gameObject;
		
		LPoint.transform.localPosition = placePosition.transform.FindChild("LEarringPosition").localPosition;
		RPoint.transform.localPosition = placePosition.transform.FindChild ("REarringPosition").localPosition;
		iTween.ScaleTo(gameObject, placePosition.transform.localScale, 0.5f);
	}
	
	private void OnDragStart(){
		Vector3 tempPos = transform.position;
		tempPos.z-=0.4f;
		transform.position = tempPos;
	}
	
	private void OnDragEnd(){
		
		Debug.Log("OnDesk" + onDesk);
		
		Vector3 tempPos = transform.position;
		tempPos.z+=0.4f;
		transform.position = tempPos;
		
		// onDesk comes from trigger events with "contentcontainer"; animalhead is set in OnTouch,
		// so a touch must come before this branch.
		if (!onDesk) {
			// An earring already on the head is placed again without sending itself back through
			// the loop below.
			if(gameObject.transform.parent != animalhead.transform){
				newearringscontrol [] Earrings = UnityObjectHelper.FindObjectsByType<newearringscontrol> ();
				foreach (newearringscontrol earring in Earrings) {
					if (earring.gameObject.transform.parent == animalhead.transform) {
						earring.setBackToDesk();
					}
				}
			}
			gameObject.transform.parent = animalhead.transform;
			placePosition = animalhead.transform.FindChild("gameobjects").FindChild("partylook").FindChild (gameObject.name + "Position").gameObject;
			MoveToRightArea (gameObject);
			UnityObjectHelper.FindObjectByType<Game5Step3>().showButton();
		} else {
			Debug.Log("SetBackToDesk");
			setBackToDesk();
		}
	}
	
	void OnTriggerEnter(Collider collider) {
		
		if (collider.gameObject.name == "contentcontainer") {
			onDesk = true;
			Debug.Log("TouchDesk");
		}
		
		
	}
	
	void OnTriggerStay(Collider collider) {
	}
	
	void OnTriggerExit(Collider collider) {
		if (collider.gameObject.name == "contentcontainer") {
			onDesk = false;
			// Leaving the desk trigger stops the swipe container during the drag.
			swipecontainer.StopSwiping(false);
		}
	}
	
	private void MoveToRightArea(GameObject gObject){
		itp.position = placePosition.transform.position;
		itp.time = 0.3f;
		itp.isLocal = false;
		iTween.MoveTo (gObject, itp.ToHash ());

		Debug.Log ("MoveToRightArea");
	}
	
	private void MoveBackToDesk(){
		Debug.Log ("MoveBackToDesk");
		itp.position = startposition;
		itp.time = 0.3f;
		itp.isLocal = true;
		iTween.MoveTo(gameObject,itp.ToHash());
		// onDesk is set at once, before the tween ends.
		onDesk = true;
	}
	
	
	
	public Vector3 getStartPosition(){
		return startposition;
	}
	
	public Vector3 getoriginalE(){
		return originalE;
	}
	
	public void setBackToDesk(){
		
		Debug.Log ("setBackToDesk");
		
		gameObject.transform.parent = contentcontainer.transform;
		// The scale tweens over 0.5 s while MoveBackToDesk moves over 0.3 s.
		iTween.ScaleTo(gameObject, originalE, 0.5f);
		LPoint.transform.localPosition = originalLE;
		RPoint.transform.localPosition = originalRE;
		
		MoveBackToDesk ();
	}
}
