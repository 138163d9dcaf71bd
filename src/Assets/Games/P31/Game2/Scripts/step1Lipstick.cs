/*
 * Runs the first lipstick step: PrepareStep loads the lips of the last chosen animal, aligns them
 * to a marker, finds the cut-out counter and prepares the end sequence, then starts checking for
 * completion. When the console reports the chosen stick, the matching coloured lip sprite is shown
 * and the others hidden. Once the counter's remaining value drops to 0.02 or below, the stick
 * moves out and the uncoloured lips fade; on the next frame the chosen lip smiles, the end
 * sequence shows, and three seconds later the GameStepManager is told the step is complete.
 */
using UnityEngine;

public class step1Lipstick : MonoBehaviour {
	
	private enum State
	{
		None,
		CheckingForFinish,
		Finished		
	}
	
	private State state;
	private AnimalLips lips;
	private PaintingCutOutCounter counter;
	
	private LipStick chosenstick;
	private colorlip chosenColorLip;
	
	private colorlip[] colorlips;
	
	private endsequence2 endSequence;
	
	// set to true once the smile animation has been played.
	private bool finished;

	// Use this for initialization
	void Start () {
	
		Debug.Log("FirstStep  Start");
		Console component = transform.Find("console").GetComponent<Console>();
		component.AddEventListener(gameObject);
		
		finished = false;
	}
	
	void PrepareStep()
	{
		Debug.Log("PrepareStep  Start");
		lips = AnimalLips.LoadLips(BeautySalon.GetLastChosenAnimalType());
		
		lips.AlignToPosition(transform.Find("animalmarker").position);
		
		counter = UnityObjectHelper.FindObjectByType<PaintingCutOutCounter>();

		endSequence = transform.FindChild("EndSequence2").GetComponent<endsequence2>();

		endSequence.Prepare(BeautySalon.GetLastChosenAnimalType());
		
		state = State.CheckingForFinish;
		
	}
	
	void StartStep()
	{
		Debug.Log("StartStep  Start" + transform.FindChild("consoleInPosition").position);
		
		UnityObjectHelper.FindObjectByType<AnimalLips>().PlayCuriousSound();
	}
	
	// Update is called once per frame
	void Update () {
		switch(state)
		{
			case State.None:
			break;
			
			case State.CheckingForFinish:
				if(counter.GetRemainingPercentage() <= 0.02f)
				{
					LipStick stick = LipStick.GetSelectedLipstick();
					
					stick.MoveTo(transform.Find("lipstickoutposition").position);
					lips.FadeOutUnColoredLips(1.0f);
					state = State.Finished;
				}
			break;
			
			case State.Finished:
			
			// Update keeps entering this case every frame because state never leaves Finished, so
			// the flag limits the smile and end sequence to a single run.
			if(!finished)
			{
				PlaySmileAnimation();
				finished = true;
			}
			
			break;
		}
	}
	
	
	private void OnConsoleOut(LipStick stick)
	{
		chosenstick = stick;
				
		// Maps by name because the two LipColor enums list their members in different orders, so
		// casting the value would pick the wrong colour: LipStick's Pink is 1, while colorlip's 1
		// is Violet.
		switch(stick.lipColor)
		{
			case LipStick.LipColor.Red:
			SetColorLip(colorlip.LipColor.Red);
			break;
			
			case LipStick.LipColor.Pink:
			SetColorLip(colorlip.LipColor.Pink);
			break;
			
			case LipStick.LipColor.Violet:
			SetColorLip(colorlip.LipColor.Violet);
			break;
		}
	}
	
	void SetColorLip(colorlip.LipColor lipcolor)
	{
		colorlips = UnityObjectHelper.FindObjectsByType<colorlip>();
		foreach(colorlip colorlip in colorlips)
		{
			if(colorlip.lipColor == lipcolor)
			{
				chosenColorLip = colorlip;
				colorlip.setSprite(true);
			}
			else
			{
				colorlip.setSprite(false);
			}
		}
	}
	
	void PlaySmileAnimation()
	{
		chosenColorLip.setSprite(false);
		chosenColorLip.transform.FindChild("AnimatedSprite").renderer.enabled = true;
		
		// animation smile
		chosenColorLip.Smile();
		
		UnityObjectHelper.FindObjectByType<AnimalLips>().PlaySatisfiedSounds();
		
		PlayEndParticles();

		Debug.Log("PlaySmileAnimation");

	}
	
	void PlayEndParticles()
	{
		endSequence.Show();
		Invoke("GameStepFinished", 3);
	}
	
	void GameStepFinished()
	{
		GameStepManager gameStepManager = FindObjectOfType(typeof(GameStepManager)) as GameStepManager;
		gameStepManager.StepComplete();
		Debug.Log("Game1Step1Finished");
	}
}
