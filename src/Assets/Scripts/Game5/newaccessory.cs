/*
 * Handles a draggable accessory that can be worn on the AnimalHead. A touch plays the select sound
 * and looks up the "gameobjects/partylook/<name>Position" placement, scaling toward it when it
 * exists. A drag lifts the item 1.2 along -z, and the drop undoes that before deciding where the
 * item goes. Dropped off the desk with a placement, it replaces any same-named copy on the head,
 * tweens into place, shows the Game5Step3 button and may start an animal reaction. Otherwise it
 * returns to its start position.
 */
using UnityEngine;

public class newaccessory : MonoBehaviour {
	
	
	private Transform placePoint;
	
	private Vector3 startposition;
	
	private iTweenParams itp;

	private GameObject animalhead;
	
	private GameObject contentcontainer;
	
	private SwipeContainer swipecontainer;

	private bool onDesk;

	private Vector3 originalscale;

	//Play Once Animal Coummnitcation
	private static bool playedCuriousSound = false;
	/// <summary>
	/// These static flags are shared by all instances and keep each reaction to a single play until
	/// they are reset.
	/// </summary>
	private static bool playedAmazedSound = false;
	private static bool playedembarassedSound = false;
	// Use this for initialization
	void Start () {

		//Play Once Animal Coummnitcation
		playedCuriousSound = false;
		// Every instance's Start resets the shared flags, so they clear whenever any accessory
		// starts.
		playedAmazedSound = false;
		playedembarassedSound = false;

		startposition = gameObject.transform.localPosition;
		itp = new iTweenParams();
		placePoint = null;
		onDesk = true;
		swipecontainer = UnityObjectHelper.FindObjectByType<SwipeContainer>();
		contentcontainer = UnityObjectHelper.FindObjectByType<SwipeContainer>().transform.FindChild("contentcontainer").gameObject;

		originalscale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
	
	private void OnDragStart(){

		Vector3 tempPos = transform.position;
		tempPos.z-=1.2f;
		transform.position = tempPos;
		
	}
	
	private void OnDragEnd(){
		Vector3 tempPos = transform.position;
		// Undoing the lift by exactly the same amount keeps the item's resting depth unchanged
		// between drags.
		tempPos.z+=1.2f;
		transform.position = tempPos;
		Debug.Log ("OnDragEnd");
		if (!onDesk) {
			if(gameObject.transform.parent != animalhead.transform){

				newaccessory[] Accessories = UnityObjectHelper.FindObjectsByType<newaccessory> ();
				foreach (newaccessory accessory in Accessories) {
					// Only a copy with the same name on the head is displaced; its running tween
					// is stopped, and its scale and position are restored instantly rather than
					// tweened.
					if (accessory.gameObject.name == gameObject.name && accessory.gameObject.transform.parent == animalhead.transform) {
						iTween.Stop(accessory.gameObject);
						accessory.gameObject.transform.parent = contentcontainer.transform;
						accessory.gameObject.transform.localScale = accessory.getOriginalScale();
						accessory.gameObject.transform.localPosition = accessory.getStartPosition();
					}
				}
			}
			// placePoint is null when the head has no matching placement, and the item then just
			// tweens back without being reparented or rescaled.
			if(placePoint != null){
				gameObject.transform.parent = animalhead.transform;
				MoveToRightArea(gameObject);
				UnityObjectHelper.FindObjectByType<Game5Step3>().showButton();
				//Animal comuniation
				if(!playedAmazedSound){
					// Random.Range with ints excludes the upper bound, giving 0..100; the values
					// 0..20 are 21 of 101, about 21%.
					int value = Random.Range(0, 101);
					if(value <= 20){
						UnityObjectHelper.FindObjectByType<AnimalHead>().PlayAmazedAnimation();
						playedAmazedSound = true;
					}
				}
				// The count includes this item, which is now parented to the head, so more than 2
				// means three or more worn pieces.
				if(!playedCuriousSound && animalhead.GetComponentsInChildren<newaccessory>().Length + animalhead.GetComponentsInChildren<newearringscontrol>().Length > 2){
					UnityObjectHelper.FindObjectByType<AnimalHead>().PlayCuriousAnimation();
					playedCuriousSound = true;
				}
				if(!playedembarassedSound && animalhead.GetComponentsInChildren<newaccessory>().Length + animalhead.GetComponentsInChildren<newearringscontrol>().Length > 4){
					int value = Random.Range(0, 101);
					// 51 of the 101 possible values pass, about 50%, once five or more pieces are
					// worn.
					if(value <= 50){
						UnityObjectHelper.FindObjectByType<AnimalHead>().PlayEmbarassedAnimation();
						playedembarassedSound = true;
					}
				}
			}else{
				MoveBackToDesk();
			}
		} else {
			gameObject.transform.parent = contentcontainer.transform;
			iTween.ScaleTo(gameObject, originalscale, 0.5f);
			MoveBackToDesk();
		}
	}
	
	private void OnTouch(){
		Debug.Log ("OnTouch");
		UnityObjectHelper.FindObjectByType<SelectJewelrySound>().PlaySelectItemSound();
		animalhead = UnityObjectHelper.FindObjectByType<AnimalHead>().gameObject;
		placePoint = animalhead.transform.FindChild ("gameobjects").FindChild("partylook").FindChild (gameObject.name + "Position");
		if(placePoint != null){
			iTween.ScaleTo(gameObject, placePoint.transform.localScale, 0.5f);
		}
	
	}
	
	void OnTriggerEnter(Collider collider) {
		
		if (collider.gameObject.name == "contentcontainer") {
			onDesk = true;
		}
	}
	
	void OnTriggerStay(Collider collider) {
	}
	
	void OnTriggerExit(Collider collider) {
		if (collider.gameObject.name == "contentcontainer") {
			onDesk = false;
			swipecontainer.StopSwiping(false);
		}
	}
	
	private void MoveToRightArea(GameObject gObject){
		Debug.Log ("MoveToRightArea");
		itp.position = placePoint.position;
		itp.time = 0.3f;
		itp.isLocal = false;
		iTween.MoveTo (gObject, itp.ToHash ());
	}
	
	private void MoveBackToDesk(){
		Debug.Log ("MoveBackToDesk");
		itp.position = startposition;
		itp.time = 0.3f;
		itp.isLocal = true;
		iTween.MoveTo(gameObject,itp.ToHash());
		onDesk = true;
	}
	
	
	
	public Vector3 getStartPosition(){
		return startposition;
	}
	
	public Vector3 getOriginalScale(){
		return originalscale;
	}
}
