/*
 * Moves a pair of earrings between the desk and the AnimalHead's
 * "gameobjects/partylook/<name>Position" placement. A touch looks up that placement, moves the
 * LEarring and REarring children to its LEarringPosition and REarringPosition offsets, and tweens
 * the scale to match. Trigger events with "contentcontainer" keep onDesk current. A drag ending
 * off the desk parents the pair to the head and tweens it into place, after first sending back any
 * earrings already on the head, so only one pair is worn at a time. setBackToDesk undoes the
 * parent, scale and child offsets and tweens back to the start.
 */
using UnityEngine;

public class earringscontrol : MonoBehaviour {
	
	private GameObject placePosition;
	
	private Vector3 startposition;
	
	
	private iTweenParams itp;
	
	private AnimalHead animalhead;
	
	private GameObject contentcontainer;
	
	private SwipeContainer swipecontainer;
	private Vector3 originalE;
	private GameObject LEarring;
	private Vector3 originalLE;
	private GameObject REarring;
	private Vector3 originalRE;
	
	private bool onDesk;
	
	// Use this for initialization
	void Start () {
		
		
		startposition = gameObject.transform.localPosition;
		itp = new iTweenParams();
		placePosition = null;
		onDesk = true;
		swipecontainer = UnityObjectHelper.FindObjectByType<SwipeContainer>();
		contentcontainer = UnityObjectHelper.FindObjectByType<SwipeContainer>().transform.FindChild("contentcontainer").gameObject;
		
		originalE = transform.localScale;
		LEarring = transform.FindChild ("LEarring").gameObject;
		originalLE = LEarring.transform.localPosition;
		
		REarring = transform.FindChild ("REarring").gameObject;
		originalRE = REarring.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
	
	private void OnTouch(){

		animalhead = UnityObjectHelper.FindObjectByType<AnimalHead>();
		placePosition = animalhead.transform.FindChild ("gameobjects").FindChild("partylook").FindChild (gameObject.name + "Position").gameObject;
		
		LEarring.transform.localPosition = placePosition.transform.FindChild("LEarringPosition").localPosition;
		REarring.transform.localPosition = placePosition.transform.FindChild ("REarringPosition").localPosition;
		iTween.ScaleTo(gameObject, placePosition.transform.localScale, 0.5f);
	}
	
	private void OnDragStart(){}
	
	private void OnDragEnd(){
		// animalhead is assigned only in OnTouch, so this path relies on a touch having come
		// before the drag ends.
		if (!onDesk) {
			// This is skipped when the pair is already on the head, which keeps the loop from
			// sending this pair itself back on a re-drop.
			if(gameObject.transform.parent != animalhead.transform){
				earringscontrol [] Earrings = UnityObjectHelper.FindObjectsByType<earringscontrol> ();
				foreach (earringscontrol earring in Earrings) {
					if (earring.gameObject.transform.parent == animalhead.transform) {
						earring.setBackToDesk();
					}
				}
			}
			gameObject.transform.parent = animalhead.transform;
			placePosition = animalhead.transform.FindChild("gameobjects").FindChild("partylook").FindChild (gameObject.name + "Position").gameObject;
			MoveToRightArea (gameObject);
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
			// Leaving the desk trigger stops the swipe container while the pair is dragged away.
			swipecontainer.StopSwiping(false);
		}
	}
	
	private void MoveToRightArea(GameObject gObject){
		itp.position = placePosition.transform.position;
		itp.time = 0.3f;
		itp.isLocal = false;
		iTween.MoveTo (gObject, itp.ToHash ());
	}
	
	private void MoveBackToDesk(){
		itp.position = startposition;
		itp.time = 0.3f;
		itp.isLocal = true;
		iTween.MoveTo(gameObject,itp.ToHash());
		// onDesk turns true at once, before the 0.3 s tween finishes or the desk trigger fires
		// again.
		onDesk = true;
	}
	
	
	
	public Vector3 getStartPosition(){
		return startposition;
	}
	
	public Vector3 getoriginalE(){
		return originalE;
	}
	
	public void setBackToDesk(){
		
		gameObject.transform.parent = contentcontainer.transform;
		iTween.ScaleTo(gameObject, originalE, 0.5f);
		LEarring.transform.localPosition = originalLE;
		REarring.transform.localPosition = originalRE;
		
		MoveBackToDesk ();
	}
}
