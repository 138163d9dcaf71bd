/*
 * Chooses the next customer for the salon: a minigame, an animal, a gender and an outfit style.
 * Games and animals are drawn from two static RandomList pools that GetNext creates on its first
 * call and keeps for the rest of the process. Before each draw, games already assigned to animals
 * in the scene, and those animals' types, are taken out of the pools. Each game can rule out some
 * animals, and some games fix the gender, so the choice of animal, gender and style all depend on
 * the drawn game.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniGameSelector {
	
	private static RandomList<MinigameType> gameList;
	private static RandomList<AnimalType> animalList;
	
	
	public static void GetNext(out MinigameType gameType, out AnimalType animalType, out Gender gender, out AnimalStyle style){
		
		// The pools are built lazily only here, so GetAmountRemainingForRound must only be called
		// after GetNext has run at least once.
		if (gameList == null) {
			CreateAnimalTypesList();
			CreateGameList();
		}
		
		RemoveAlreadyAssignedGames();
		RemoveAlreadyPresentAnimals (); //since this starts with a clean animal list
		
		// The game is drawn first because the animal, gender and style are all derived from it.
		gameType 	= gameList.GetAny();
		animalType 	= DetermineAnimalTypeFor(gameType);
		gender 		= DetermineGenderFor(gameType);
		style 		= DetermineStyleFor(gameType);
	}
	
	/// <summary>
	/// Counts the games still left in the game pool for the current round.
	/// </summary>
	public static int GetAmountRemainingForRound(){
		return gameList.GetRemaining().Count;
	}

	/// <summary>
	/// Games may be disallowed for certain animals from their artwork or their animations
	/// </summary>
	public static List<AnimalType> GetDisallowedAnimalsForGame(MinigameType gameType){
		
		List<AnimalType> ret = new List<AnimalType>();
		switch (gameType){
		case MinigameType.MiniGame8PullOutNoseHair:
			ret.Add(AnimalType.Cow);
			break;
		case MinigameType.MiniGame5PartyLook:
			ret.Add(AnimalType.Dog);
			break;
		case MinigameType.MiniGame9FacePainting:
			ret.Add(AnimalType.Hippo);
			ret.Add(AnimalType.Pig);
			break;
		}
		
		return ret;
	}
	
	public static List<AnimalType> GetAllowedAnimalsForGame(MinigameType gameType){
		
		var allAnimals = (AnimalType[])System.Enum.GetValues(typeof(AnimalType));
		var list = new List<AnimalType>(allAnimals);
		var disallowed = GetDisallowedAnimalsForGame(gameType);
		disallowed.ForEach(delegate(AnimalType i) {
			list.Remove(i);
		});
		return list;
		
	}
	
	/// <summary>
	/// Animals the game rules out are taken out of the remaining pool for this draw only. For
	/// example, FacePainting rules out Hippo and Pig: if both are still remaining, they are
	/// removed, an animal is drawn from the rest, and then both are added back so later games can
	/// still pick them.
	/// </summary>
	private static AnimalType DetermineAnimalTypeFor(MinigameType gameType){
		
		AnimalType animalType;
		
		var disallowed = GetDisallowedAnimalsForGame(gameType);
		// Keeps only the ruled-out animals that are actually in the pool, so the loop at the end
		// adds back just what was taken out.
		disallowed.RemoveAll(i => !animalList.GetRemaining().Contains(i));
		
		foreach (var i in disallowed){
			animalList.RemoveFromRemaining(i);
		}
		
		//Remove the animals that are already in the salon
		var animals = UnityObjectHelper.FindObjectsByTypeAsList<BeautySalonAnimal>();
		foreach (var animal in animals){
			var remaining = animalList.GetRemaining();
			// The Count > 1 guard never removes the last remaining animal, so a salon full of
			// animals cannot empty the pool by itself.
			if (remaining.Contains(animal.GetAnimalType()) && remaining.Count > 1)
				remaining.Remove(animal.GetAnimalType());
		}
		
		// An empty pool here means every allowed animal is used up. The pool is reset and the
		// method runs again on the fresh pool.
		if (animalList.GetRemaining().Count == 0) {
			animalList.Reset();
			animalType = DetermineAnimalTypeFor(gameType);
		} else {
			animalType = animalList.GetAny();
			foreach (var i in disallowed){
				animalList.AddToRemaining(i);
			}
		}
		return animalType;
	}
	
	private static Gender DetermineGenderFor(MinigameType gameType){
		
		Gender gender;
		
		switch (gameType){
			
		case MinigameType.MiniGame1Lipstick:
		case MinigameType.MiniGame2FingerNails:
		case MinigameType.MiniGame11FootNails:
			gender = Gender.Female;
			break;
		case MinigameType.MiniGame4ShaveBeard:
			gender = Gender.Male;
			break;
		default:
			// A random result of 1 gives Male; any other value gives Female.
			gender = (Mathf2.BetterRandomInt(0, 1) == 1) ?  Gender.Male : Gender.Female;
			break;
		}
		return gender;
	}
	
	private static AnimalStyle DetermineStyleFor(MinigameType gameType){
		
		AnimalStyle style;
		
		// The listed games dress the animal in a Suit; every other game uses a Bathrobe.
		switch (gameType){
			
		case MinigameType.MiniGame1Lipstick :
		case MinigameType.MiniGame2FingerNails :
		case MinigameType.MiniGame5PartyLook :
		case MinigameType.MiniGame6Jewelry :
		case MinigameType.MiniGame9FacePainting:
		case MinigameType.MiniGame11FootNails:
			style = AnimalStyle.Suit;
			break;
		default:
			style = AnimalStyle.Bathrobe;
			break;
		}
		return style;
	}
	
	private static void CreateAnimalTypesList(){
		var allAnimals = (AnimalType[])System.Enum.GetValues(typeof(AnimalType));
		var list = new List<AnimalType>(allAnimals);
		animalList = new RandomList<AnimalType>(list);
	}
	
	/// <summary>
	/// Run on every GetNext before the draw, so animals already standing in the salon are not drawn
	/// again.
	/// </summary>
	private static void RemoveAlreadyPresentAnimals(){
		var animals = UnityObjectHelper.FindObjectsByType<BeautySalonAnimal>();
		for (var i = 0; i < animals.Length; i++){
			animalList.RemoveFromRemaining(animals[i].GetAnimalType());
		}
	}
	
	private static void RemoveAlreadyAssignedGames(){
		
		//@ This is essentially a fix to assure that we have no dublicate games assigned
		//@ This allows for loading games from the minigame scenes
		var animals = UnityObjectHelper.FindObjectsByType<BeautySalonAnimal>();
		foreach(var animal in animals){
			gameList.RemoveFromRemaining(animal.assignedGame);
		}
		
	}
	
	private static void CreateGameList(){
		var allGames = (MinigameType[])System.Enum.GetValues(typeof(MinigameType));
		var list = new List<MinigameType>(allGames);
		// ShoeOrdering is never put into the random pool, so GetNext never picks it.
		list.Remove(MinigameType.MiniGame10ShoeOrdering);
		gameList = new RandomList<MinigameType>(list);
	}
	
}
