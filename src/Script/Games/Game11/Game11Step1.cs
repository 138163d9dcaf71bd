/*
 * Runs the filing step. PrepareStep loads the foot of the last chosen animal, aligns it to the
 * marker, shows the panda hand over the file and listens to every FootTrigger. Each DestroyDirty
 * call counts one trigger down, and at zero the foot plays its sounds and the ok button ends the
 * step. StepEnd releases the file, moves it off screen, sparkles, and after 3 seconds reports
 * completion to the GameStepManager. While the step runs, 10 seconds without the mouse held plays
 * the curious sound once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game11Step1 : MonoBehaviour {
	
	PandaHand pandaHand;
	
	FileNailsBehaviour fileNails;
	Transform footPoint;
	Game11OkButton okButton;
	List<FootTrigger> footTriggers = new List<FootTrigger>();
	
	int footTriggerCount;
	Transform fileNailsOutScreenPoint;
	
	ScreenSparkle screenSparkle;
	
	AudioSource endSound;

	bool playedCuriousSound = false;
	bool startTimer;
	float touchTimer;
	
	// Use this for initialization
	void Start () {
		pandaHand = GetComponentInChildren<PandaHand>();
		fileNails = GetComponentInChildren<FileNailsBehaviour>();
		footPoint = transform.Find("animalmarker");
		
		okButton = GetComponentInChildren<Game11OkButton>();
		okButton.AddEventListener(gameObject);
		fileNailsOutScreenPoint = transform.Find("NailCutterOutPosition");
		
		screenSparkle = GetComponentInChildren<ScreenSparkle>();
		
		endSound = transform.Find("EndSound").GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if(!playedCuriousSound && startTimer) {
			touchTimer += Time.deltaTime;
			if(touchTimer >= 10f) {
				PlayCuriousSound();
			}
		}
		
		// This runs after the increment, so any frame with the button held leaves the idle timer
		// at 0.
		if(Input.GetMouseButton(0)) {
			touchTimer = 0f;
		}
	}
	
	void StartStep() {
		startTimer = true;
		touchTimer = 0f;
	}
	
	void PrepareStep() {
		AnimalFoot foot = AnimalFoot.LoadFoot(BeautySalon.GetLastChosenAnimalType());
		foot.AlignToPosition(footPoint.position);
		pandaHand.Show(fileNails.gameObject);
		
		footTriggers = UnityObjectHelper.FindObjectsByTypeAsList<FootTrigger>();
		footTriggers.ForEach (delegate(FootTrigger f) {
			f.AddEventListener (gameObject);
		});
		
		footTriggerCount = footTriggers.Count;
	}
	
	void StepEnd() {
		
		fileNails.OnTouchReleaseAnywhere(null);
		// Turning off the collider stops the file from receiving further touches while it tweens
		// away over 1 second.
		fileNails.collider.enabled = false;
		
		iTweenParams param = new iTweenParams();
		param.position = fileNailsOutScreenPoint.position;
		param.time = 1f;
		param.easeType = iTween.EaseType.linear;
		
		iTween.MoveTo(fileNails.gameObject, param.ToHash());
		
		screenSparkle.Sparkle();
		endSound.Play();
		
		startTimer = false;
		
		Invoke("GoToNext", 3f);
	}
	
	private void GoToNext() {
		
		GameStepManager stepMgr = FindObjectOfType(typeof(GameStepManager)) as GameStepManager;
		stepMgr.StepComplete();
		
	}
	
	void DestroyDirty() {
		footTriggerCount--;
		Debug.Log(footTriggerCount);
		// The test uses <= so that extra calls past zero also reach this branch again.
		if(footTriggerCount <= 0) {
			UnityObjectHelper.FindObjectByType<AnimalFoot>().PlayGotSounds();
			okButton.GameStep1End();
		}
	}
	
	void PlayCuriousSound() {
		if(!playedCuriousSound) {
			UnityObjectHelper.FindObjectByType<AnimalFoot>().PlayCuriousSound();
			playedCuriousSound = true;
		}
	}
}
