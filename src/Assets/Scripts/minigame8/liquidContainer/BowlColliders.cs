using UnityEngine;

public class BowlColliders : MonoBehaviour {

	Collider[] colliders;
	bool initialized;

	// Use this for initialization
	void Start () {
		colliders = GetComponentsInChildren<Collider>();
		initialized = true;
		ToggleColliders(false);
	}

	// Update is called once per frame
	void Update () {
	    
	}

	public void ToggleColliders(bool enable) {
		if (!initialized) {
			return;
		}
		foreach (Collider c in colliders) {
			c.enabled = enable;
		}
	}
}
