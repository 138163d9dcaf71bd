/*
 * Slides the console holding the lipsticks from its start position to a point 200 pixels left of
 * the screen's right edge at mid-height, keeping its sticks disabled until that one-second tween
 * completes. ConsoleIn then enables each stick and subscribes to its messages, a selected stick is
 * passed on as "OnConsoleOut", and MoveBack tweens the console back to where it started.
 */
using UnityEngine;

public class Console : DispatchingMonoBehaviour {
	
	private LipStick[] sticks;
	private Vector3 startPosition;

	// Use this for initialization
	void Start () {
		Debug.Log("Console  Start");
		
		startPosition = transform.position;
		
		sticks = GetComponentsInChildren<LipStick>();
		foreach(LipStick stick in sticks){
			stick.enabled = false;
		}
		
		Debug.Log("Resolution" + Screen.currentResolution + "Width:" + Screen.width + "Height" + Screen.height);
		
		Vector3 inPosition = UnityObjectHelper.FindObjectByType<step1Lipstick>().transform.FindChild("consoleInPosition").position;
		// Overwrites the marker position read on the line above, so the target depends only on
		// screen size and the step's camera; z is then fixed at -1.
		inPosition = UnityObjectHelper.FindObjectByType<step1Lipstick>().GetComponent<GameStepInfo>().camera.ScreenToWorldPoint(new Vector3(Screen.width-200, Screen.height/2, 0));
		inPosition.z = -1;
		
		var args = new iTweenParams();
		args.position = inPosition;
		args.time = 1;
		args.onComplete = "ConsoleIn";
		args.onCompleteTarget = gameObject;
		
		iTween.MoveTo(gameObject,args.ToHash());
	}
	
	void ConsoleIn()
	{
		foreach(LipStick stick in sticks)
		{
			stick.enabled = true;
			stick.AddEventListener(gameObject);
		}
	}
	
	
	// Messages
	private void OnLipstickSelected(LipStick stick)
	{
		ConsoleOut(stick);
	}
	
	private void ConsoleOut(LipStick stick)
	{
		DispatchMessage("OnConsoleOut",stick);
	}
	
	public void PlayAnimationAgain()
	{
		AnimationHelper.SetPlaySpeed(this.animation,1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void MoveBack()
	{
		iTween.MoveTo(this.gameObject, startPosition, 1);
	}
}
