/*
 * Forwards this object's collision and trigger callbacks to registered GameObjects through
 * SendMessage, using the same callback name and argument. Other objects can then react to a
 * collider they don't own. Listeners without a matching method are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColliderEventListener : MonoBehaviour {

	List<GameObject> listeners;

	void Awake () {
		listeners = new List<GameObject> ();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void DispatchCollision (string message, Collision c) {
		// Walking backward lets a destroyed listener be removed in place without skipping the next
		// entry; Unity's boolean test on the GameObject fails for destroyed objects.
		for (int i=listeners.Count-1; i >= 0; i--) {
			GameObject go = listeners[i];
			if (go) {
				go.SendMessage(message, c, SendMessageOptions.DontRequireReceiver);
			} else {
				listeners.RemoveAt(i);
			}
		}
	}

	private void DispatchTrigger (string message, Collider c) {
		for (int i=listeners.Count-1; i >= 0; i--) {
			GameObject go = listeners[i];
			if (go) {
				go.SendMessage(message, c, SendMessageOptions.DontRequireReceiver);
			} else {
				listeners.RemoveAt(i);
			}
		}
	}

	void OnCollisionEnter (Collision c) {
		DispatchCollision ("OnCollisionEnter", c);
	}

	void OnCollisionStay (Collision c) {
		DispatchCollision ("OnCollisionStay", c);
	}

	void OnCollisionExit (Collision c) {
		DispatchCollision ("OnCollisionExit", c);
	}

	void OnTriggerEnter (Collider c) {
		DispatchTrigger ("OnTriggerEnter", c);
	}

	void OnTriggerStay (Collider c) {
		DispatchTrigger ("OnTriggerStay", c);
	}

	void OnTriggerExit (Collider c) {
		DispatchTrigger ("OnTriggerExit", c);
	}

	/// <summary>
	/// Adding the same object twice makes it receive every message twice; RemoveEventListener drops
	/// only one entry.
	/// </summary>
	public void AddEventListener (GameObject go) {
		listeners.Add (go);
	}

	public void RemoveEventListener (GameObject go) {
		listeners.Remove (go);
	}
}
