using UnityEngine;

public class Earings : MonoBehaviour {
	// Use this for initialization
	void Start () {
		transform.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(transform.parent.parent.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
