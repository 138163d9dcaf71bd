/*
 * Tracks the ShoePlaces under this object. It listens to each of them and collects their
 * ShoePlaceOccupied messages. Once every child place is occupied, it unlocks the shoe type,
 * re-enables the remaining controllable shoes, reports the pair as completed, and plays the match
 * sound.
 */
using UnityEngine;
using System.Collections.Generic;

// Used to manage ShoePlace Pairs

public class ShoePlacePair : DispatchingMonoBehaviour {

	List<ShoePlace> shoeplaces;
	List<ShoePlace> matchedShoePlaces;
	AudioSource matchCompleteSound;


	// Use this for initialization
	void Start () {
		matchedShoePlaces = new List<ShoePlace>();
		shoeplaces = new List<ShoePlace>(GetComponentsInChildren<ShoePlace>());
		// listen to all shoeplaces local
		shoeplaces.ForEach( delegate(ShoePlace shoeplace){ InitShoePlace(shoeplace); } );
		matchCompleteSound = transform.FindChild("CorrectShoeSound").audio;
	}

	void InitShoePlace( ShoePlace shoeplace )
	{
		shoeplace.AddEventListener(gameObject);
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void ShoePlaceOccupied( ShoePlace shoeplace)
	{
		// The two checks ignore places from other pairs and repeated messages. With two places,
		// only the second distinct message completes the pair.
		if( shoeplaces.Contains(shoeplace)
		   && !matchedShoePlaces.Contains(shoeplace)){
			matchedShoePlaces.Add(shoeplace);
			if( matchedShoePlaces.Count == shoeplaces.Count )
			{
				OnShoePlaceMatchComplete( shoeplace.shoeType );
			}
		}
	}

	void OnShoePlaceMatchComplete( ShoeTypes shoetype )
	{
		ShoePlacePairManager.getInstance().UnlockShoeType(shoetype);
		ShoeManager.getInstance().ResetRemainingShoes();
		ShoePlacePairManager.getInstance().ShoePlacePairCompleted(this);
		matchCompleteSound.Play();
	}

	public List<ShoePlace> getShoePlaces()
	{
		return shoeplaces;
	}

}
