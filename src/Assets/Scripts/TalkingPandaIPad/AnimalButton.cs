/*
 * Labels this object with its animal type's name and, when touched, passes that type to
 * BeautySalon as the last chosen animal.
 */
using UnityEngine;

public class AnimalButton : MonoBehaviour
{
    //
    // Fields
    //
    public AnimalType animalType;

    //
    // Methods
    //
    private void Start()
    {
        base.GetComponent<tk2dTextMesh>().text = animalType.ToString();
        // The text mesh does not show the new text until it is committed.
        base.GetComponent<tk2dTextMesh>().Commit();
    }

    private void Update()
    {
    }
	
    private void OnTouch(UnityInputDetectorTouch touch)
    {
        BeautySalon.OverrideLastChosenAnimalType(animalType);
    }
}
