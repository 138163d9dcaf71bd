/*
 * Empty component: its Start and Update do nothing.
 */
using UnityEngine;

public class FacePaintingLightButton : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
