/*
 * Tints the floor's sprites by how far the scene's curtains are open. Start subscribes this object
 * to every BeautySalonCurtain found and to each chair of the BeautySalonFloor on the same object.
 * An occupied chair also subscribes it to the occupant until that animal reaches the chair.
 * Curtain moves and arrivals recompute the tint, which shades unlisted child sprites and sets the
 * lightShine sprite's colour and opacity.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeautySalonModernFloor : MonoBehaviour {

	private List<BeautySalonCurtain> curtains;

	[SerializeField]
	private tk2dSprite lightShine;

	[SerializeField]
	private List<tk2dSprite> nonLitSprites;

	[SerializeField]
	private float minBrightness = 0.3f;

	// Use this for initialization
	void Start () {
		curtains = UnityObjectHelper.FindObjectsByTypeAsList<BeautySalonCurtain>();
		curtains.ForEach (delegate(BeautySalonCurtain c) {
			c.AddEventListener(this.gameObject);
		});

		var floor = GetComponent<BeautySalonFloor> ();

		floor.chairs.ForEach (delegate(BeautySalonChair c) {
			c.AddEventListener(this.gameObject);
		});

		// The shine starts black and fully transparent until a curtain or arrival triggers
		// UpdateColors.
		UpdateLightShine (0f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnChairOccupied(BeautySalonChair chair) {
		chair.GetOccupant().AddEventListener(gameObject);
	}

	void OnAnimalArrivedAtChair(BeautySalonAnimal animal) {
		animal.RemoveEventListener(gameObject);
		UpdateColors ();
	}

	void OnCurtainMoved(BeautySalonCurtain curtain) {
		UpdateColors ();
	}

	void UpdateColors () {		
		float totalPerc = 0f;
		curtains.ForEach (delegate(BeautySalonCurtain c) {
			totalPerc += c.GetPercentageOpen();
		});

		// Average open fraction becomes a closed fraction: curtains at 1 and 0 give 0.5, and with
		// minBrightness 0.3 brightness is 0.3 + 0.7 * 0.5 = 0.65.
		totalPerc = 1f - (totalPerc / curtains.Count);

		var brightness = minBrightness + ((1f - minBrightness) * totalPerc);

		var c = new Color (brightness, brightness, brightness, 1f);
		var tiles = GetComponentsInChildren<tk2dSprite>();
		var children = new List<tk2dSprite>(tiles);
		foreach(var child in children) {
			if (!nonLitSprites.Contains (child) && child != lightShine) {

				child.color = c;
			}
		}

		// Back to the average open fraction, which drives both the shine's grey level and its
		// alpha.
		totalPerc = 1f - totalPerc;
		UpdateLightShine (totalPerc);
	}

	void UpdateLightShine (float totalPerc) {
		lightShine.color = new Color(totalPerc, totalPerc, totalPerc, totalPerc);
	}
}
