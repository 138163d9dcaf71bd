/*
 * Sets up and ends the shoe ordering step. PrepareStep discards both managers and the mistake
 * state, then rebuilds the managers from every Shoe and ShoePlacePair in the scene. OnStepComplete
 * shows particles, plays the cheer, and three seconds later reports completion to the
 * GameStepManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShoeOrderingStep1 : MonoBehaviour {

	UnityEngine.AudioSource animalCheerSound;

	public enum currentGameStep { Step1};

	// Use this for initialization
	void Start () {
		animalCheerSound = GameObject.Find("AnimalCheerSound").audio;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void PrepareStep()
	{
		// Destroying first makes the following getInstance calls build fresh, empty managers
		// instead of appending to the previous ones.
		ShoeManager.destroyManager();
		ShoePlacePairManager.destroyManager();
		Mistakes.resetMistakes();

		List<Shoe> remainingshoes = new List<Shoe>(UnityObjectHelper.FindObjectsByType<Shoe>());
		foreach( Shoe shoe in remainingshoes )
		{
			ShoeManager.getInstance().AddShoe(shoe);
		}
		List<ShoePlacePair> remainingplacepairs = new List<ShoePlacePair>(UnityObjectHelper.FindObjectsByType<ShoePlacePair>());
		foreach( ShoePlacePair shoeplacepair in remainingplacepairs )
		{
			ShoePlacePairManager.getInstance().AddShoePlacePair(shoeplacepair);
		}
	}
	
	void StartStep()
	{

	}

	public void OnStepComplete()
	{
		UnityObjectHelper.FindObjectByType<EndParticles>().Show();
		animalCheerSound.Play();
		Invoke("GameStepFinished",3.0f);
	}

	void GameStepFinished()
	{
		GameStepManager gameStepManager = (GameStepManager) FindObjectOfType(typeof(GameStepManager));
		gameStepManager.StepComplete();
	}


}
