/*
 * Holds the game's saved settings and the salon animals' state as one lazily created singleton
 * backed by PlayerPrefs. Get loads it on first use. Callers change the public fields or call
 * SetAnimalStates, then call Save to write everything back. Each animal is stored under keys with
 * its index added, such as "animaltype0" and "animaltype1", and "animalamount" bounds how many are
 * read back.
 */
using UnityEngine;
using System.Collections.Generic;

public class PersistentData {
	
	private static PersistentData instance;
	
	private List<BeautySalonAnimalSerializeData> animalStates;
	
	public bool soundEnabled = true;
	public bool musicEnabled = true;
	public bool showPromotion = true;
	public int currentFloor = 1;
	
	private PersistentData(){
		animalStates = new List<BeautySalonAnimalSerializeData>();
	}
	
	public static PersistentData Get(){
		// Only the first call reads PlayerPrefs. Later calls return the same object, including
		// changes that have not been saved.
		if (instance == null)
			Load();
		return instance;
	}
	
	public void SetAnimalStates(List<BeautySalonAnimalSerializeData> states){
		var list = new List<BeautySalonAnimalSerializeData>(states);
		// Walks backward so that RemoveAt does not shift entries that have not been checked yet.
		// The list is a copy, so the caller's list keeps its nulls.
		for (int i = list.Count - 1; i >= 0; i--){
			if (list[i] == null) list.RemoveAt(i);
		}
		animalStates = list;
	}
	
	public List<BeautySalonAnimalSerializeData> GetAnimalStates(){
		// Returns a new list, so adding or removing entries does not change the stored state
		// unless SetAnimalStates is called.
		return new List<BeautySalonAnimalSerializeData>(animalStates);
	}
	
	private static void Load(){
		try {
			
			instance = new PersistentData();
			instance.soundEnabled = PlayerPrefs.GetInt("soundenabled", 1) == 1;
			instance.musicEnabled = PlayerPrefs.GetInt("musicenabled", 1) == 1;
			instance.showPromotion = PlayerPrefs.GetInt("showpromotion", 1) == 1;
			instance.currentFloor = PlayerPrefs.GetInt("currentfloor", 1);
			
			// With "animalamount" set to 3, the loop reads the keys with suffixes 0, 1 and 2.
			// Entries with a higher index are ignored.
			var animalAmount = PlayerPrefs.GetInt("animalamount", 0);
			string prop;
			var list = new List<BeautySalonAnimalSerializeData>();
			for (int i = 0; i < animalAmount; i++){
				var animal = new BeautySalonAnimalSerializeData();

				prop = PlayerPrefs.GetString("animaltype" + i, AnimalType.Bear.ToString());
				// Enum.Parse throws if a stored name is not a member of the enum, which sends
				// control to the catch block below.
				animal.animalType = (AnimalType) System.Enum.Parse(typeof(AnimalType), prop);

				prop = PlayerPrefs.GetString("animalgametype" + i, MinigameType.MiniGame1Lipstick.ToString());
				animal.gameType = (MinigameType) System.Enum.Parse(typeof(MinigameType), prop);

				prop = PlayerPrefs.GetString("animalstate" + i, BeautySalonAnimalState.UnInitialized.ToString());
				animal.state = (BeautySalonAnimalState) System.Enum.Parse(typeof(BeautySalonAnimalState), prop);

				prop = PlayerPrefs.GetString("animalgender" + i, Gender.Male.ToString());
				animal.gender = (Gender) System.Enum.Parse(typeof(Gender), prop);

				prop = PlayerPrefs.GetString("animalstyle" + i, AnimalStyle.Bathrobe.ToString());
				animal.style = (AnimalStyle) System.Enum.Parse(typeof(AnimalStyle), prop);
				
				// Without a default value, a missing key reads as 0.
				animal.targetId = PlayerPrefs.GetInt("targetid" + i);
				
				list.Add(animal);
			}
			instance.SetAnimalStates(list);
		} catch (System.Exception e){
			Debug.Log("Exception while loading persistent data: " + e.Message);
			// Every PlayerPrefs key is deleted, not just the ones used here. The retry then finds
			// no keys and builds an instance from the defaults.
			PlayerPrefs.DeleteAll();
			Load();
		}
	}
	
	public void Save(){
		
		try {
			
			PlayerPrefs.SetInt("soundenabled", soundEnabled ? 1 : 0);
			PlayerPrefs.SetInt("musicenabled", musicEnabled ? 1 : 0);
			PlayerPrefs.SetInt("showpromotion", showPromotion ? 1 : 0);
			PlayerPrefs.SetInt("currentfloor", currentFloor);
			
			PlayerPrefs.SetInt("animalamount", animalStates.Count);
			for (int i = 0; i < animalStates.Count; i++){
				var animal = animalStates[i];
				PlayerPrefs.SetString("animaltype" + i, animal.animalType.ToString());
				PlayerPrefs.SetString("animalgametype" + i, animal.gameType.ToString());
				PlayerPrefs.SetString("animalstate" + i, animal.state.ToString());
				PlayerPrefs.SetString("animalgender" + i, animal.gender.ToString());
				PlayerPrefs.SetString("animalstyle" + i, animal.style.ToString());
				PlayerPrefs.SetInt("targetid" + i, animal.targetId);
			}
			
			PlayerPrefs.Save();
			
		} catch (System.Exception){
			// Any failure while writing deletes every stored preference.
			PlayerPrefs.DeleteAll();
		}
		
	}
	
}
