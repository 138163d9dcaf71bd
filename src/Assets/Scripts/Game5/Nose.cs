using UnityEngine;

public class Nose : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	private void OnTriggerEnter(){
		Debug.Log("sniff");
	}

	private void OnTriggerStay(){
		Debug.Log("sneeze if tickled long enough");
	}
}
