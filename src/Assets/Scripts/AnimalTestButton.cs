using UnityEngine;

public class AnimalTestButton : DispatchingMonoBehaviour {
	public TestStates test;

	// Use this for initialization
	void Start () {
		Bounds verts = GetComponent<MeshFilter>().sharedMesh.bounds;
		(collider as BoxCollider).center = verts.center;
		(collider as BoxCollider).extents = verts.extents;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTouchAndRelease( UnityInputDetectorTouch touch ) {
		Debug.Log("touchrelease");
		DispatchMessage("AnimalTestButtonPressed", test);
	}
}
