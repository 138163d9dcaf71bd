/*
 * Shows one of five mouth sprites on an animal at a time, by giving the chosen child transform a
 * scale of one and every other a scale of zero. Start looks up the five children by name and then
 * shows the normal mouth. Until Start has run, each Show method returns without doing anything.
 * ShowSniffMouth also plays a sniff clip on the attached Animation when one exists for the current
 * animal type.
 */
using UnityEngine;

public class AnimalMouth : MonoBehaviour {
	
	private Mouth mouth;
	/// <summary>
	/// Set at the top of Start; it keeps Show calls from touching mouth while it is still null.
	/// </summary>
	private bool initialized = false;
	
	private AnimalType animalType;
	
	public class Mouth {
		public Transform normal;
		public Transform happy;
		public Transform sniff;
		public Transform sneezeclose;
		public Transform sneezeopen;
	}
	
	void Start() {
		initialized = true;
		
		mouth = new Mouth();
		mouth.normal = transform.Find("normal");
		mouth.sniff = transform.Find("sniff");
		mouth.happy = transform.Find("happy");
		mouth.sneezeopen = transform.Find("sneeze-open");
		mouth.sneezeclose = transform.Find("sneeze-close");
		
		ShowNormalMouth();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// The type is used only to build the sniff clip name.
	/// </summary>
	public void SetAnimalType(AnimalType type) {
		animalType = type;
	}
	
	public void ShowNormalMouth() {
		if(!initialized) {
			return;
		}
		
		DisableAllSprites();
		mouth.normal.localScale = Vector3.one;
	}
	
	public void ShowHappyMouth() {
		if(!initialized) {
			return;
		}
		
		DisableAllSprites();
		mouth.happy.localScale = Vector3.one;
	}
	
	public void ShowSniffMouth() {
		if(!initialized) {
			return;
		}
		
		DisableAllSprites();
		mouth.sniff.localScale = Vector3.one;
		// The clip name is the type's text plus "sniff", lowercased, so a type that prints "Cat"
		// looks up "catsniff".
		string animationName = animalType.ToString() + "sniff";
		AnimationClip clip = animation.GetClip(animationName.ToLower());
		
		// GetClip returns null when no such clip exists, and then only the sprite changes.
		if(clip != null) {
			animation.Play(animationName.ToLower());
		}
		
	}
	
	public void ShowCuriousMouth() {
		if(!initialized) {
			return;
		}
		
		DisableAllSprites();
		// The sniff sprite is reused here, without the animation.
		mouth.sniff.localScale = Vector3.one;
	}
	
	public void ShowSneezeOpenMouth() {
		if(!initialized) {
			return;
		}
		
		DisableAllSprites();
		mouth.sneezeopen.localScale = Vector3.one;
	}
	
	public void ShowSneezeCloseMouth() {
		if(!initialized) {
			return;
		}
		
		DisableAllSprites();
		mouth.sneezeclose.localScale = Vector3.one;
	}
	
	/// <summary>
	/// This hides all five, so the caller can then show exactly one.
	/// </summary>
	private void DisableAllSprites() {
		mouth.normal.localScale = Vector3.zero;
		mouth.happy.localScale = Vector3.zero;
		mouth.sniff.localScale = Vector3.zero;
		mouth.sneezeopen.localScale = Vector3.zero;
		mouth.sneezeclose.localScale = Vector3.zero;
	}

}
