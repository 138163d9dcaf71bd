/*
 * Drives a nail clipper that steps through the scene's Nail objects in ID order and cuts each one.
 * The first touch moves the clipper onto the first uncut nail. Later touches play the cut
 * animation if the current nail is still uncut, or advance to the next nail once it is cut. While
 * the clipper moves or cuts, its collider and every nail's collider are switched off, and the end
 * of the move tween switches them back on.
 */
using UnityEngine;

public class NailCutter : MonoBehaviour {
	
	/// <summary>
	/// Set in Start but never read afterwards.
	/// </summary>
	bool handinscreen;
	Nail[] nails;
	Nail cutNail;
	bool inPosition;
	/// <summary>
	/// ID of the nail being looked for, which advances only past nails that are already cut.
	/// </summary>
	int nailNumber;

	AudioSource cutNailSound, takeHandSound;
	
	// Use this for initialization
	void Start () {
		handinscreen = true;
		inPosition = false;
		cutNail = null;
		nailNumber = 0;	

		cutNailSound = transform.Find("cutNailSound").GetComponent<AudioSource>();
		takeHandSound = transform.Find("takeHandSound").GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	}
		
	void OnTouch(){

		// put panda hand in
		UnityObjectHelper.FindObjectByType<PandaHand>().Take();
		// The first touch positions the clipper, and later touches act on cutNail.
		if (!inPosition){
			MoveToNext();
			inPosition = true;
			takeHandSound.Play();
		}
		else
		{
			if (!cutNail.GetIsCutted()){
				PlayCutAnimation();
			}
			else{
				MoveToNext();
			}
		}
	}	

	void OnDragStart(){
		
	}

	// jump to the next nail
	public void MoveToNext(){		
		Debug.Log ("MoveToNext");
		DisableColliders();
		nails = UnityObjectHelper.FindObjectsByType<Nail>();
		// With nails 0, 1 and 2 and nail 0 already cut, nailNumber becomes 1 and the recursive
		// call selects nail 1.
		foreach (Nail n in nails){
			if (n.ID == nailNumber){
				if (!n.GetIsCutted()){
					cutNail = n;				
				}else
				{
					nailNumber ++;
					MoveToNext();					
				}
			}
		}
		iTweenParams param = new iTweenParams();
		if (cutNail != null)
		{
			param.position = cutNail.transform.FindChild("cutPosition").position;
			param.time = 0.2f;		
			// Colliders come back on only when this move finishes, so touches are ignored while
			// the clipper travels.
			param.onComplete = "EnableColliders";
			param.onCompleteTarget = gameObject;
			iTween.MoveTo(gameObject, param.ToHash());	
			iTween.RotateTo(gameObject, cutNail.transform.FindChild("cutPosition").transform.eulerAngles, 0.2f);
		}
	}

	public void MoveToPosition(Nail nail){
		cutNail = nail;
		iTweenParams param = new iTweenParams();
			param.position = cutNail.transform.FindChild("cutPosition").position;
			param.time = 0.2f;
			iTween.MoveTo(gameObject, param.ToHash());	
			iTween.RotateTo(gameObject, cutNail.transform.FindChild("cutPosition").transform.eulerAngles, 0.2f);
		
	}
	
	// Test of drag aciton
	void MoveTo(Vector3 position){
		
	}

	// Play animation of cutting
	public void PlayCutAnimation(){
		// Touches stay blocked while the cut animation plays.
		DisableColliders();
		animation.Play();
		cutNailSound.Play();
	}
	
	// Cut the nail
	void CutNail(){
		cutNail.CutTheNail();
		// Clearing cutNail tells MoveToNext to pick a new target.
		cutNail = null;
	}

	public bool getInPosition()
	{
		return inPosition;
	}

	void ColliderControler(bool isEnable){
		collider.enabled = isEnable;
		nails = UnityObjectHelper.FindObjectsByType<Nail>();
		foreach (Nail n in nails){
			n.collider.enabled = isEnable;
		}

	}

	public void EnableColliders(){
		
		ColliderControler(true);
	}

	public void DisableColliders(){
		
		ColliderControler(false);
	}
}
