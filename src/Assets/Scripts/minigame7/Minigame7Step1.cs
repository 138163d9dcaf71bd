/*
 * Runs a yogurt-stirring step: at start it finds the yogurt sprite, mixer, bowl and star particles
 * among its children and registers this object as a listener on the mixer. Each completed stir
 * step changes the bowl's berries, and the third ends the step with stars before notifying the
 * step manager.
 */
using UnityEngine;

public class Minigame7Step1 : MonoBehaviour {

	GameObject berriesObject;
	YogurtMixer mixer;

	bool isPandaHandIn;
	
	int berriesTaken;
	int berriesPlaced;

	GameObject yogurtSprite1;

	// Use this for initialization
	void Start () {

		yogurtSprite1 = transform.Find("yogurtBowl/yogurt").gameObject;

		mixer = GetComponentInChildren<YogurtMixer>();
		mixer.AddEventListener(gameObject);

		yougurtBowl = GetComponentInChildren<YogurtBowl>();

		littleStars = GetComponentInChildren<EndParticles>();

	}

	private void PrepareStep() {
		
	}
	
	private void StartStep() {
		
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	YogurtBowl yougurtBowl;

	/// <summary>
	/// The counter starts at 2. The first stir step makes it 3 and shows small berries, the second
	/// makes it 4 and shows extra-small berries, and the third makes it 5 and completes the step.
	/// </summary>
	int currentYogurtSpriteId = 2;

	void OnYogurtStirStepComplete() {
		currentYogurtSpriteId++;

		if (currentYogurtSpriteId == 3) {
			yougurtBowl.ShowSmallBerries();
		}
		else if (currentYogurtSpriteId == 4) {
			yougurtBowl.ShowXSmallBerries();
		}
		else {
			StepComplited();
		}
	}

	void ChangeYougurtColor() {
	}

	bool isFinished;
	EndParticles littleStars;

	void StepComplited() {

		// The guard keeps repeated calls from replaying the stars or reporting completion twice.
		if (isFinished) {
			return;
		}

		isFinished = true;

		mixer.enabled = false;

		littleStars.Show();
		Invoke("StopEmitStars", 0.8f);

		// The stars emit for 0.8 seconds, and the step is reported to the manager at 2 seconds.
		Invoke("EndStep", 2f);	
	}

	void StopEmitStars() {
		littleStars.Stop();
	}

	void EndStep() {
		GameStepManager stepManager = UnityObjectHelper.FindObjectByType<GameStepManager>();
		stepManager.StepComplete();
	}


}
