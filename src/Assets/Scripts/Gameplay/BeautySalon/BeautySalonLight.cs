/*
 * Toggles a set of sprites on each touch, starting with them off. Turning on plays the candle
 * sound and makes each occupant of the linked floor's chairs smile. Turning off only hides the
 * sprites.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeautySalonLight : MonoBehaviour
{
	[SerializeField]
	private BeautySalonFloor floor;

    [SerializeField]
    private List<tk2dSprite> spritesToToggle;

    private bool on;

    public AudioSource candleSound;

    private void Start()
    {
        Toggle(false);
    }

    private void Update()
    {
    }

    private void OnTouch(UnityInputDetectorTouch touch)
    {
        on = !on;
        Toggle(on);
    }

	/// <summary>
	/// The parameter shadows the field. Start passes false without touching the field, which
	/// already starts false, so the first touch turns the sprites on.
	/// </summary>
	private void Toggle(bool on)
	{
		foreach (tk2dSprite sprite in spritesToToggle)
		{
			sprite.renderer.enabled = on;
		}
		
		if (on)
        {
			candleSound.Play();
			foreach (BeautySalonChair chair in floor.chairs)
			{
				BeautySalonAnimal occupant = chair.GetOccupant();
				if (occupant != null)
				{
					occupant.GetComponent<BeautySalonAnimalGraphics>().PlaySmileAnimation(false, false);

				}
			}
		}
	}
}
