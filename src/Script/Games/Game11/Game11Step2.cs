/*
 * Runs the polish step. Start listens to the ok button, every NailsBottleSelect and every
 * TopPointTrigger. StartStep plays the bottle row animation, and PrepareStep realigns the foot
 * already in the scene. StepEnd plays the foot's happy sounds and then hands over to the
 * GameStepManager. The idle timer plays the curious sound once after 10 seconds with no mouse
 * button held.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game11Step2 : MonoBehaviour {
	
	Game11OkButton okButton;
	List<NailsBottleSelect> bottles = new List<NailsBottleSelect>();
	List<TopPointTrigger> bottleTops = new List<TopPointTrigger>();
	ScreenSparkle screenSparkle;
	AudioSource endSound;
	Transform nailsBottle;
	
	bool playedCuriousSound = false;
	bool startTimer;
	float touchTimer;
	
	// Use this for initialization
	void Start () {
		okButton = GetComponentInChildren<Game11OkButton>();
		okButton.AddEventListener(gameObject);
		
		bottles = UnityObjectHelper.FindObjectsByTypeAsList<NailsBottleSelect>();
		bottles.ForEach(delegate(NailsBottleSelect b) {
			b.AddEventListener(gameObject);
		});
		
		bottleTops = UnityObjectHelper.FindObjectsByTypeAsList<TopPointTrigger>();
		bottleTops.ForEach(delegate(TopPointTrigger b) {
			b.AddEventListener(gameObject);
		});
		
		screenSparkle = GetComponentInChildren<ScreenSparkle>();
		
		endSound = transform.Find("EndSound").GetComponent<AudioSource>();
		
		nailsBottle = transform.Find("NailsBottles");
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
	
	void StartStep() {
		startTimer = true;
		nailsBottle.animation.Play();
		touchTimer = 0f;
	}
	
	void PrepareStep() {
		AnimalFoot foot = UnityObjectHelper.FindObjectByType<AnimalFoot>();
		foot.AlignToPosition(transform.FindChild("animalmarker").position);
	}
	
	void PlayOkButtonAnimation() {
		// Shows the NextButton found under the ok button, while ShowSecNextButton instead asks the
		// ok button to animate its own.
		okButton.GetComponentInChildren<NextButton>().Show();
	}
	
	void StepEnd() {
		
		startTimer = false;
		UnityObjectHelper.FindObjectByType<AnimalFoot>().PlayHappySounds();
		
		string platform = iPhoneSettings.generation.ToString();
		// When the device generation name contains "phone" or "pod" in any case, the sparkle and
		// sound are skipped and the step completes at once. Other devices wait 3 seconds.
		if(platform.ToLower().Contains("phone") || platform.ToLower().Contains("pod")) {
			GoToNext();
			return;
		} 
		
		screenSparkle.Sparkle();
		endSound.Play();
		
		Invoke("GoToNext", 3f);
	}
	
	private void GoToNext() {
		
		GameStepManager stepMgr = FindObjectOfType(typeof(GameStepManager)) as GameStepManager;
		stepMgr.StepComplete();
		
	}
	void ShowSecNextButton() {
		okButton.PlayNextButtonAnimation();
	}
	
	void PlayCuriousSound() {
		if(!playedCuriousSound) {
			UnityObjectHelper.FindObjectByType<AnimalFoot>().PlayCuriousSound();
			playedCuriousSound = true;
		}
	}
}
