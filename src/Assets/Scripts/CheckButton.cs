/*
 * Forwards every touch as a "ButtonPressed" message through the inherited dispatcher, with no
 * payload.
 */
using UnityEngine;

public class CheckButton : DispatchingMonoBehaviour
{
	void Start ()
	{
	
	}

	void Update ()
	{
	}

	void OnTouch(UnityInputDetectorTouch touch)
	{
		Debug.Log("Button pressed");
		DispatchMessage("ButtonPressed", null);
	}
}
