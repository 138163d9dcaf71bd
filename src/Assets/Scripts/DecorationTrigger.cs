/*
 * Keeps track of one foot trigger touching this collider. While it is inside, the parent stick is
 * flagged and scaled to normal size; when it leaves, the stick is scaled back up to 1.3.
 */
using UnityEngine;

public class DecorationTrigger : MonoBehaviour {
	FootTrigger touchTrigger;	
	StickDecorationSelect stick;


	// Use this for initialization
	void Start () {
	stick = transform.parent.GetComponent<StickDecorationSelect>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter( Collider other ){
		FootTrigger trigger = other.GetComponent<FootTrigger>();
		// Only the first foot trigger is taken; others that enter while one is held are ignored.
		if( trigger && touchTrigger == null){
			touchTrigger = trigger;
			stick.inToFeetTrigger = true;
			iTween.ScaleTo(stick.gameObject, Vector3.one, 0.5f);
		}
	}
	
	void OnTriggerExit( Collider other  ){
		FootTrigger trigger = other.GetComponent<FootTrigger>();
		// Comparing with the stored trigger means other foot triggers leaving do not reset the
		// stick.
		if( trigger == touchTrigger){ 
			touchTrigger = null;
			stick.inToFeetTrigger = false;
			iTween.ScaleTo(stick.gameObject, new Vector3(1.3f,1.3f,1), 0.5f);
		}
	}
	
}
