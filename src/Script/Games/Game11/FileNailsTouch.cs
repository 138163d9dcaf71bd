using UnityEngine;

public class FileNailsTouch : DispatchingMonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
}
