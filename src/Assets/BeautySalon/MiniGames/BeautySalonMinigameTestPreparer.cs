/*
 * Registers with MiniGameTester. When it prepares a test scene, stores the Inspector-set animal
 * type and gender as BeautySalon's last chosen animal.
 */
using UnityEngine;

public class BeautySalonMinigameTestPreparer : MonoBehaviour {
	
	public AnimalType animalType;
	public Gender animalGender;
	
	void Awake(){
		GetComponent<MiniGameTester>().AddEventListener(gameObject);
	}
	
	void OnPrepareSceneForTest(){
		
		Debug.Log("setting animal " + animalType);
		BeautySalon.OverrideLastChosenAnimalType(animalType);
		BeautySalon.OverrideLastChosenAnimalGender(animalGender);
	}
	
}
