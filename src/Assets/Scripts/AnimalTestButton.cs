using UnityEngine;

public class AnimalTestButton : DispatchingMonoBehaviour {
	public TestStates test;

	// Use this for initialization
	void Start () {
		Bounds bounds = GetComponent<MeshFilter>().sharedMesh.bounds;
		(collider as BoxCollider).center = bounds.center;
		(collider as BoxCollider).extents = bounds.extents;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTouchAndRelease( UnityInputDetectorTouch touch ) {
		Debug.Log("touchrelease");
		DispatchMessage("AnimalTestButtonPressed", test);
	}
}
