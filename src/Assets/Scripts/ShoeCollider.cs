using UnityEngine;

/// <summary>
/// No behaviour beyond DispatchingMonoBehaviour; Start and Update are empty.
/// </summary>
public class ShoeCollider : DispatchingMonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
