using UnityEngine;

public class NailFragment : MonoBehaviour {
	GameObject nail;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(){
		
	}
}
