/*
 * Runs the sticker step. PrepareStep aligns the claw for the animal. On iPhone and iPod devices it
 * goes straight to the end sequence. On other devices it turns on sticker mode, plays the sticker
 * container animation and the panel sound, and waits for the Next button. The button turns sticker
 * mode off and starts the same ending. The ending prepares endsequence2 for the last chosen
 * animal, shows it, and reports StepComplete three seconds later.
 */
using UnityEngine;

public class Game2Step3 : MonoBehaviour {

	AnimalClaw animalClaws;
	NextButton button;
	
	endsequence2 endSequence;

	AudioSource panelBarSound;
	
	bool playedCuriousSound;
	bool startTimer;
	float touchTimer;

	// Use this for initialization
	void Start () {
		
		button = GetComponentInChildren<NextButton>();
		button.AddEventListener(gameObject);
		
		panelBarSound = transform.Find("panelBarSound").GetComponent<AudioSource>();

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
		
		string type = iPhoneSettings.generation.ToString();
		// Same device test as the polish step: phones and iPods never enter sticker mode.
		if(type.ToLower().Contains("phone") || type.ToLower().Contains("pod"))
		{
			PlayEndParticle();
			
		}
		else
		{
			UnityObjectHelper.FindObjectByType<StickerControl>().setStickerMode(true);
			UnityObjectHelper.FindObjectByType<stickercontainercontrol>().animation.Play();
			panelBarSound.Play();
		}
	}
	
	void OnNextButtonPressed()
	{
		UnityObjectHelper.FindObjectByType<StickerControl>().setStickerMode(false);
		
		PlayEndParticle();
	}
	
	public void PlayEndParticle()
	{
		// The end sequence is looked up here, at the end, so it is fetched again on each call.
		endSequence = transform.FindChild("EndSequence2").GetComponent<endsequence2>();

		endSequence.Prepare(BeautySalon.GetLastChosenAnimalType());
		
		endSequence.Show();
		// GameStepFinished is invoked by name after three seconds, which leaves time for the end
		// sequence to show.
		Invoke("GameStepFinished",3);
	}
	
	void GameStepFinished()
	{
		GameStepManager gameStepManager = FindObjectOfType(typeof(GameStepManager)) as GameStepManager;
		gameStepManager.StepComplete();
		Debug.Log("Game2Step3Finished");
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
