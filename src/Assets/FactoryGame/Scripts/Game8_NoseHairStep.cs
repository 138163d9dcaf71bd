/*
 * Runs the nose-hair game step. PrepareStep loads and places the nose, then animates each hair.
 * HairDropOnFloor counts fallen hairs down, and the last one triggers sparkles, happy sounds, eyes
 * and smile. After three seconds the GameStepManager is told the step is complete.
 */
using UnityEngine;

public class Game8Step1 : MonoBehaviour {

	AnimalNose nose;
	GameObject LeftNoseHairs;
	GameObject RightNoseHairs;
	int noseHairNumber;
	AudioSource screenSparkleSound;

	void Start () {
		Debug.Log ("Game8Step1 Start");
		screenSparkleSound = transform.Find("ScreenSparkleSound").GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void StartStep(){
		UnityObjectHelper.FindObjectByType<AnimalNose>().PlayEmbarassedSound();
	}

	void PrepareStep(){

		nose = AnimalNose.LoadNose (BeautySalon.GetLastChosenAnimalType ());
		nose.AlignToPosition (transform.Find ("AnimalNose").position);
		NoseHair[] noseHairs = UnityObjectHelper.FindObjectsByType<NoseHair> ();
		// The countdown target is the number of hairs present at prepare time.
		noseHairNumber = noseHairs.Length;
		foreach (NoseHair nh in noseHairs) {
			nh.playOut();
		}
	}

	public void HairDropOnFloor(){
		noseHairNumber -- ;
		Debug.Log ("Nosehair dropped to floor");
		// Only the call that reaches exactly zero triggers the ending, so extra calls do not
		// repeat it.
		if (noseHairNumber == 0) {
			PlayEndParticles();
			screenSparkleSound.Play();
			UnityObjectHelper.FindObjectByType<AnimalNose>().PlayHappySounds();
			UnityObjectHelper.FindObjectByType<animationcontrol>().ShowHappyEyes();
			tk2dAnimatedSprite nosesprite = nose.GetComponentInChildren<tk2dAnimatedSprite> ();
			if(nosesprite) nosesprite.Play("smile");
		}
	}


	void PlayEndParticles() {
		transform.FindChild("ScreenSparkle").GetComponent<ScreenSparkle>().Sparkle(1.5f);
		// Delays completion three seconds so the sparkle and sounds can play.
		Invoke("GameStepFinished", 3);
	}
	
	void GameStepFinished() {
		Debug.Log ("Game8Step1finished");
		var gsm = FindObjectOfType(typeof(GameStepManager)) as GameStepManager;
		gsm.StepComplete();
	}

}
