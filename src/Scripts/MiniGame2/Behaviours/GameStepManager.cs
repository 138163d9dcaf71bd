/*
 * Drives a scene through GameStepInfo steps in ascending id order and uses this object's
 * orthographic camera as the main camera. If Initialize is called before Start, the call is stored
 * and replayed from Start. Each StepComplete takes the next step and sends it PrepareStep. It then
 * moves the camera to the step's camera, over one second or at once, and sends StartStep. When no
 * steps remain it dispatches OnStepsCompleted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameStepManager : DispatchingMonoBehaviour {
	
	private List<GameStepInfo> steps;
	private bool initialized;
	private GameStepInfo currentStep;
	private float stepWidth;
	private bool started;
	private bool initOnStart;
	private uint initStep;
	private int startAtStep = -1;

	void Awake () {
		Debug.Log("GameStepManager awake");
	}

	void Start() {
		started = true;
		if(initOnStart){
			Initialize(initStep);
		}
	}

	void Update () {
	}
	
	public void Initialize(uint startStep){
			// Calls after the first successful initialization are ignored.
			if(initialized)return;
			if(!started){
				initStep = startStep;
				initOnStart = true;
				return;
			}
			FindSteps();
			PrepareCameras();
			initialized = true;
			if(startStep > 0){
				// Skips by position in the sorted list, not by id; for example, 2 drops the two
				// lowest ids.
				steps.RemoveRange(0, (int)startStep);
			}
			StepComplete();
	}
	
	private void FindSteps(){
		steps = new List<GameStepInfo>(FindObjectsOfType(typeof(GameStepInfo)) as GameStepInfo[]);
		steps.Sort(SortSteps);
		foreach(GameStepInfo step in steps){
			// Each step's own camera and listener are turned off and its tag cleared, so only this
			// object's camera is the main camera and hears audio.
			step.camera.enabled = false;
			step.camera.tag = string.Empty;
			AudioListener l = step.camera.GetComponent<AudioListener>();
			if(l != null)l.enabled = false;
		}
	}
	
	private void PrepareCameras(){
		if(camera == null){
			gameObject.AddComponent<Camera>();
			gameObject.AddComponent<AudioListener>();
		}
		camera.orthographic = true;
		camera.isOrthoGraphic = true;
		camera.orthographicSize = 1;

		camera.tag = "MainCamera";
	}
	
	private int SortSteps(GameStepInfo a, GameStepInfo b){
		if(a.id > b.id){
			return 1;
		}else if(a.id < b.id){
			return -1;
		}else{
			return 0;
		}
	}
	public void StepComplete(){
		if(steps.Count > 0){
			currentStep = steps[0];
			steps.RemoveAt(0);
			currentStep.gameObject.SendMessage("PrepareStep");
			if(currentStep.doTransition){
						Hashtable ht = iTween.Hash("easetype", iTween.EaseType.easeOutCubic, "position", currentStep.camera.transform.position, "time", 1f, "oncompletetarget", gameObject, "oncomplete", "OnTween");
						iTween.MoveTo(gameObject, ht);
			}else{
						camera.transform.position = currentStep.camera.transform.position;
						camera.transform.rotation = currentStep.camera.transform.rotation;
						OnTween();
			}
		}else{
			DispatchMessage("OnStepsCompleted");
		}
	}
	
	private void OnTween(){
		currentStep.gameObject.SendMessage("StartStep");
	}
	public bool IsAtLastStep(){
			if(steps != null){
				return (steps.Count == 0);
			}else{
				return false;
			}
	}
}
