/*
 * Runs the nail-polish step. PrepareStep aligns the claw for the animal, turns on paint mode and
 * plays the bottle container animation. showButton reveals the Next button, and pressing it turns
 * paint mode off, returns any active polish bottles and calls PlayEndParticle. On iPhone and iPod
 * devices the step finishes at once. On other devices it sparkles, plays a sound and reports
 * completion after three seconds. Update uses the same ten-second idle timer as the other steps to
 * play a curious sound once.
 */
using UnityEngine;

public class Game2Step2 : MonoBehaviour {
	
	AnimalClaw animalClaws; 
	NextButton button;
	
	polishbottle[] pbottles;
	
	bool showNextButton;

	AudioSource sparkSound;
	
	bool playedCuriousSound;
	bool startTimer;
	float touchTimer;

	// Use this for initialization
	void Start () {
		button = GetComponentInChildren<NextButton>();
		// Registers this object with the button; the button stays hidden until showButton is
		// called.
		button.AddEventListener(gameObject);
		showNextButton = false;
		
		sparkSound = transform.Find("sparkSound").GetComponent<AudioSource>();

	}
	
	// Update is called once per frame
	void Update () {
		if(!playedCuriousSound && startTimer)
		{
			touchTimer += Time.deltaTime;
			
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
		animalClaws = UnityObjectHelper.FindObjectByType<AnimalClaw>(); 
		
		if(animalClaws.animalType == AnimalType.Hippo)
		{
			animalClaws.AlignToPosition(transform.Find("hippomarker").position);
		}
		else
		{
			animalClaws.AlignToPosition(transform.Find("animalmarker").position);
		}
		
		UnityObjectHelper.FindObjectByType<ColorControl>().setPaintMode(true);
		
		UnityObjectHelper.FindObjectByType<bottlecontainercontrol>().animation.Play();
		
	}
	
	void OnNextButtonPressed()
	{
		Debug.Log("Step2Finished");
		UnityObjectHelper.FindObjectByType<AnimalClaw>().PlayHappySounds();
		UnityObjectHelper.FindObjectByType<ColorControl>().setPaintMode(false);
		
		pbottles = UnityObjectHelper.FindObjectsByType<polishbottle>();
		foreach(polishbottle pbottle in pbottles)
		{
			// Only bottles whose status is true are sent back; the others are left where they are.
			if(pbottle.getStatus())
			{
				pbottle.MoveBackToBottle();
			}
		}
		
		PlayEndParticle();
	}
	
	public void PlayEndParticle()
	{
		//This is needed to detect a tablet device.	
		Debug.Log("" + iPhoneSettings.generation);
		string type = iPhoneSettings.generation.ToString();
		// The device generation name is matched as lowercase text: names containing "phone" or
		// "pod" skip the sparkle and its three-second wait.
		if(type.ToLower().Contains("phone") || type.ToLower().Contains("pod"))
		{
			GameStepFinished();
				
		}
		else
		{
			Debug.Log("PlayEnd");
			transform.FindChild("ScreenSparkle").GetComponent<ScreenSparkle>().Sparkle(1.5f);
			sparkSound.Play();
			startTimer = false;
			// The three-second delay lets the sparkle and sound play before StepComplete moves on;
			// the method is found by its name.
			Invoke("GameStepFinished",3);
		
		}
	}
	
	void GameStepFinished()
	{
		GameStepManager gameStepManager = FindObjectOfType(typeof(GameStepManager)) as GameStepManager;
		gameStepManager.StepComplete();

		Debug.Log("Step2Finished");
	}
	
	public void showButton()
	{
		// The flag makes repeated calls show the button only once per step.
		if(!showNextButton)
		{
			GetComponentInChildren<NextButton>().Show();
			showNextButton = true;
		}
	}
	
	void PlayCuriousSound()
	{
		if(!playedCuriousSound)
		{
			UnityObjectHelper.FindObjectByType<AnimalClaw>().PlayCuriousSound ();
			playedCuriousSound = true;
		}
	}
	
}
