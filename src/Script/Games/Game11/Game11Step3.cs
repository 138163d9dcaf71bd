/*
 * Runs the decoration step. Start listens to the ok button and every StickDecorationSelect and
 * caches the StickDecorationBehaviour. PrepareStep aligns the foot and prepares the end sequence
 * for the last chosen animal type, then either shows the decoration panel or ends at once. StepEnd
 * shows the end sequence and completes the step after 3 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game11Step3 : MonoBehaviour {
	
	private List<StickDecorationSelect> bottles = new List<StickDecorationSelect>();
	private Game11OkButton okButton;
	private EndParticles endParticles;
	
	bool playedCuriousSound = false;
	bool startTimer;
	float touchTimer;

	private endsequence2 endSequence;
	
	// Use this for initialization
	void Start () {
		okButton = GetComponentInChildren<Game11OkButton>();
		okButton.AddEventListener(gameObject);
		
		bottles = UnityObjectHelper.FindObjectsByTypeAsList<StickDecorationSelect>();
		bottles.ForEach(delegate(StickDecorationSelect b) {
			b.AddEventListener(gameObject);
		});
		
		endParticles = GetComponentInChildren<EndParticles>();
		
		stickDecorationBehaviour = GetComponentInChildren<StickDecorationBehaviour>();
	}
	
	// Update is called once per frame
	void Update () {
		if(!playedCuriousSound && startTimer) {
			touchTimer += Time.deltaTime;
			if(touchTimer >= 10f) {
				PlayCuriousSound();
			}
		}
		
		if(Input.GetMouseButton(0)) {
			touchTimer = 0f;
		}
	}
	
	
	StickDecorationBehaviour stickDecorationBehaviour;
	void StartStep() {
		startTimer = true;
		touchTimer = 0f;
	}
	
	
	void PrepareStep() {
		AnimalFoot foot = UnityObjectHelper.FindObjectByType<AnimalFoot>();
		foot.AlignToPosition(transform.FindChild("animalmarker").position);
		
		endSequence = transform.FindChild("EndSequence2").GetComponent<endsequence2>();
		endSequence.Prepare(BeautySalon.GetLastChosenAnimalType());

		string platform = iPhoneSettings.generation.ToString();
		// On devices whose generation name contains "phone" or "pod", the decoration part is
		// skipped and StepEnd runs directly. Elsewhere the panel animation and its sound start,
		// which relies on Start having cached stickDecorationBehaviour.
		if(platform.ToLower().Contains("phone") || platform.ToLower().Contains("pod")) {
			StepEnd();
		} else {
			stickDecorationBehaviour.animation.Play();
			stickDecorationBehaviour.PlayPanelBarSound();
		}
	  
	}
	
	void PlayOkButtonAnimation() {

		okButton.GetComponentInChildren<NextButton>().Show();
	}
	
	void StepEnd() {
		
		startTimer = false;
		
		// endSequence is only set in PrepareStep, so StepEnd must come after it.
		endSequence.Show();
		
		Invoke("GoToNext", 3f);
	}
	void GoToNext() {
		GameStepManager stepMgr = FindObjectOfType(typeof(GameStepManager)) as GameStepManager;
		stepMgr.StepComplete();
	}
	

	
	void PlayCuriousSound() {
		if(!playedCuriousSound) {
			UnityObjectHelper.FindObjectByType<AnimalFoot>().PlayCuriousSound();
			playedCuriousSound = true;
		}
	}
}
