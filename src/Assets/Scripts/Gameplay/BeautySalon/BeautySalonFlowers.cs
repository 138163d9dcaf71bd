/*
 * On the first touch only, plays the flower animation and the child flowerSound, and makes every
 * BeautySalonAnimal in the scene play its smile animation. Later touches do nothing. Start sets
 * the animation to 0 percent.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeautySalonFlowers : MonoBehaviour
{
    private bool touched;
	private Transform flowergrowSound;

    private void Start()
    {
        AnimationHelper.SetToPercentage(animation, 0);
	}

    private void Update()
    {
    }

    private void OnTouch(UnityInputDetectorTouch touch)
    {
        if (!touched)
        {
            touched = true;
            List<BeautySalonAnimal> animals = UnityObjectHelper.FindObjectsByTypeAsList<BeautySalonAnimal>();
            animals.ForEach(a => a.GetComponent<BeautySalonAnimalGraphics>().PlaySmileAnimation(false, false));
            animation.Play();
			transform.Find("flowerSound").audio.Play();
        }
    }
}
