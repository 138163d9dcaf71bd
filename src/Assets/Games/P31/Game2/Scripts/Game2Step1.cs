/*
 * Runs the nail-cutting step. PrepareStep loads the claw for the last chosen animal, places it at
 * a marker, counts the Nail objects and shows the panda hand at the cutter. Each cut nail calls
 * ReduceNailNumber. When the count reaches zero, the cutter tweens out, PlayEndParticle sparkles
 * and plays a sound, and GameStepFinished reports completion three seconds later. Meanwhile Update
 * plays a curious sound once if the player stops touching for ten seconds after StartStep.
 */
using UnityEngine;

public class Game2Step1 : MonoBehaviour {
	
	PandaHand pandaHand;
	
	NailCutter nailCutter;

	int nailNumber;
	
	AnimalClaw claws;
	
	AudioSource sparkSound;
	
	//set to true once the curious sound has been played
	bool playedCuriousSound;
	//while true the idle time is counted
	bool startTimer;
	//as the player does not touch the screen it should increase
	float touchTimer;
	
	// Use this for initialization
	void Start () {
	
		pandaHand = transform.FindChild("PandaHand").GetComponent<PandaHand>();
		nailCutter = UnityObjectHelper.FindObjectByType<NailCutter>();
		
		sparkSound = transform.Find("sparkSound").GetComponent<AudioSource>();

	}
	
	// Update is called once per frame
	void Update () {
		if(!playedCuriousSound && startTimer)
		{
			touchTimer += Time.deltaTime;
			
			// The timer only builds up across frames with no press, because a held button resets
			// it below. For example, 10 s without touching fires the sound once, while a tap at 9
			// s restarts the count.
			if(touchTimer >= 10)
			{
				PlayCuriousSound();
			}			
		}
		
		
		if(Input.GetMouseButton(0))
		{
			touchTimer = 0;
		}
	}
	
	void StartStep()
	{
		startTimer = true;
		touchTimer = 0;
		
	}
	
	void PrepareStep()
	{
		claws = AnimalClaw.LoadClaw(BeautySalon.GetLastChosenAnimalType());
		
		// Hippo claws use their own marker; every other animal shares animalmarker.
		if(claws.animalType == AnimalType.Hippo)
		{
			claws.AlignToPosition(transform.Find("hippomarker").position);
		}
		else
		{
			claws.AlignToPosition(transform.Find("animalmarker").position);
		}

		
		// The count is taken once, here, so it must match the number of times ReduceNailNumber
		// will be called.
		nailNumber = UnityObjectHelper.FindObjectsByType<Nail>().Length;
		
		pandaHand.Show(nailCutter.gameObject);
		
		
	}
	
	//called by the nail
	public void ReduceNailNumber()
	{
		nailNumber --;
		Debug.Log("NailsNumber:        " + nailNumber);
		
		// Testing for exactly zero makes the finish sequence run only on the transition, not on
		// later calls.
		if(nailNumber == 0)
		{
			
			UnityObjectHelper.FindObjectByType<AnimalClaw>().PlayGotSounds();
			
			Debug.Log("Finished");
			
			
			var args = new iTweenParams();
			args.position = transform.FindChild("NailCutterOutPosition").position;
			args.easeType = iTween.EaseType.easeInCubic;
			// iTween calls PlayEndParticle by name on this object when the move ends, so renaming
			// that method silently breaks the chain.
			args.onComplete = "PlayEndParticle";
			args.onCompleteTarget = gameObject;
			
			iTween.MoveTo(nailCutter.gameObject,args.ToHash());
		}
	}
	
	void PlayEndParticle()
	{
		// Stops the idle timer so the curious sound cannot play during the ending.
		startTimer = false;
		transform.FindChild("ScreenSparkle").GetComponent<ScreenSparkle>().Sparkle(1.5f);
		sparkSound.Play();
		Invoke("GameStepFinished",3);
	}
	
	void GameStepFinished()
	{
		Debug.Log("Width" + Screen.currentResolution.width + "Height" + Screen.currentResolution.height);
		GameStepManager gameStepManager = FindObjectOfType(typeof(GameStepManager)) as GameStepManager;
		gameStepManager.StepComplete();
	}

	
	void PlayCuriousSound()
	{
		if(!playedCuriousSound)
		{
			UnityObjectHelper.FindObjectByType<AnimalClaw>().PlayCuriousSound();
			playedCuriousSound = true;
		}
	}
	
}
