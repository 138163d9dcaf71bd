using UnityEngine;

public class Position : DispatchingMonoBehaviour {

	public int index;
	Jewel2 jewel;

	// Use this for initialization
	void Start () {
		renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {

		// Repeats the request every frame until a Jewel2 child exists.
		if (!GetComponentInChildren<Jewel2>()) {
			DispatchMessage("InstantiateNewJewel", this);
		}
	}
}
