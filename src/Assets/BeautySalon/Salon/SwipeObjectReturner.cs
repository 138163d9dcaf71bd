/*
 * Moves an object back to the local position it had at Start, using an iTween tween that lasts
 * returnSpeed seconds with an ease-out. When the tween finishes, it sends a "ReturnComplete"
 * message through DispatchMessage.
 */
using UnityEngine;
using System.Collections;

public class SwipeObjectReturner : DispatchingMonoBehaviour {
	
	private Color originalColor;
	
	
	private Vector3 initialScale;
	
	private Vector3 initialPosition;
	
	public float returnSpeed = 2f;
	
	private bool returning;
	
	float miniSize = 0.7f;
	
	// Use this for initialization
	void Start () {
		
		initialPosition = transform.localPosition;
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ReturnObject(){
		
		MoveTo(transform.TransformPoint(initialPosition), returnSpeed);
		
	}
	
	private void MoveTo(Vector3 moveto, float _speed){
		
		// The tween targets the stored local position with "islocal" true. "time" is the duration,
		// so a larger returnSpeed gives a slower return.
		Hashtable args = iTween.Hash(
			"position", initialPosition,
			"islocal", true,
			"time", _speed, 
	        "easeType", iTween.EaseType.easeOutQuad, 
			"oncompletetarget", gameObject, 
			"oncomplete", "ReturnComplited");
   
    	iTween.MoveTo(gameObject, args);
		
	}
	
	private void ReturnComplited(){
		DispatchMessage("ReturnComplete", null);
	}
	
}
