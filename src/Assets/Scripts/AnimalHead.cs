/*
 * Runs a salon customer's animal head. It spawns the head prefab, places it by a marker, gives
 * each mini-game the colliders, sprites and objects it needs, and plays sound-and-face
 * expressions. Start reads the flags and the clothes value set by any Prepare methods that ran
 * before it. From these it decides whether the beard, necklace, black eyes, face dirt and
 * face-painting mask are shown, and which clothes sprite is used. Each expression sets the eyes,
 * mouth and hands together. Invoke timers, cleared with CancelInvoke, bring the face back to
 * NormalExpression.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Bundle returned by PrepareForBeardShaving: the foam and beard objects plus every collider under
/// the beardcolliders and facecolliders groups of gameobjects/shavingcolliders.
/// </summary>
[System.Serializable]
public class BeardShavingObjects {
	public GameObject foam;
	public GameObject beard;
	public List<Collider> shavecolliders;
	public List<Collider> faceColliders;
}

/// <summary>
/// Filled by PrepareForFacialMask; blackeyes holds every sprite under gameobjects/blackeyes,
/// already made visible by that method.
/// </summary>
[System.Serializable]
public class FacialMaskObjects {
	public List<tk2dSprite> blackeyes;
	public List<Collider> maskcolliders;
	public List<Collider> cucumbercolliders;
}

[System.Serializable]
public class WashFaceObjects {
	/// <summary>
	/// List of sprites that is person's face dirt
	/// </summary>
	public List<tk2dSprite> faceDirts;
	/// <summary>
	/// List of collider that is used to wash person's dirt
	/// </summary>
	public List<Collider> washColliders;
	/// <summary>
	/// List of colliders that is used as water drip. If face dirt collides with this water drip, face dirt will become hidden
	/// </summary>
	public List<Collider> waterDripColliders; 
}

/// <summary>
/// Filled by PrepareForPartyLook; each field is the collider of one child with a fixed name under
/// gameobjects/partylookcolliders.
/// </summary>
[System.Serializable]
public class PartyLookColliders {
	public Collider glassesCollider;
	public Collider mustacheCollider;
	public Collider hatCollider;
	public Collider earringleftCollider;
	public Collider earringrightCollider;
	public Collider noseCollider;
	public Collider cheeckleftCollider;
	public Collider cheeckrightCollider;
	public Collider diamondCollider;
}

/// <summary>
/// Filled by PrepareForBlushGame with the LeftCheek and RightCheek children of gameobjects/blush.
/// </summary>
[System.Serializable]
public class BlushObjects {
	public GameObject leftCheek;
	public GameObject rightCheek;
}

/// <summary>
/// Filled by PrepareForJewelry; necklace holds the whole gameobjects/jewelry object, not only the
/// necklace sprite.
/// </summary>
[System.Serializable]
public class JewelryObjects {
	public GameObject necklace;
	public List<Collider> jewelcolliders;
}

/// <summary>
/// Filled by PrepareForFacePainting; mask is the facepaintingmask object whose TexturePlane colour
/// and shared material UpdateFacePaintLight drives.
/// </summary>
[System.Serializable]
public class FacePaintingObjects {
	public GameObject mask;
}

/// <summary>
/// Sits on the head prefab root; every lookup below uses a fixed child path under this transform,
/// so renaming prefab children makes those Find calls return null.
/// </summary>
public class AnimalHead : MonoBehaviour {
	
	public AudioSource comfortableSound;
	public AudioSource curiousSound;
	public AudioSource curiousSound2;
	public AudioSource happySound;
	public AudioSource happySound2;
	public AudioSource hurtSound;
	public AudioSource hurtSound2;
	public AudioSource satisfiedSound;
	public AudioSource satisfiedSound2;
	public AudioSource amazedSound;
	public AudioSource amazedSound2;
	public AudioSource embarassedSound;
	public AudioSource gotItSound;
	public AudioSource gotItSound2;
	
	public AudioSource noseHairSound;
	public AudioSource sneezeSound;
	public AudioSource sniffSound;
	/// <summary>
	/// Flipped on each PlayRandomHurtSound call so the two hurt sounds take turns.
	/// </summary>
	private bool playOtherHurtSound = false;
	private AnimalEyes eyes;
	private AnimalMouth mouth;
	private AnimalHands hands;
	public Gender gender = Gender.Male;
	public ClothesType clothes = ClothesType.Trousers;
	/// <summary>
	/// Becomes true near the end of Start's child lookups; until then AlignToPosition only records
	/// its request.
	/// </summary>
	private bool initialized = false;
	
	/// <summary>
	/// Last requested alignment, kept so a call made before Start is replayed by Start.
	/// </summary>
	private AlignInfo alignInfo;
	
	private class AlignInfo {
		public Vector3 position;
		public bool alignBottom;
	}
	
	public AnimalType animalType;
	/// <summary>
	/// These flags are set by the Prepare methods and checked in Start, which hides the matching
	/// object unless its flag is true.
	/// </summary>
	private bool haveBeard = false;
	private bool facePainting = false;
	private bool haveFaceDirt = false;
	private bool haveNecklace = false;
	private bool haveBlackEyes = false;
	
	/// <summary>
	/// Tween endpoints for UpdateFacePaintLight: at level 1 the mask shader adds
	/// facePaintMaxBrightness and faded sprites are tinted facePaintMinLight; facePaintMinAlpha is
	/// the mask colour at level 0, rising to white at level 1.
	/// </summary>
	private Color facePaintMaxBrightness = new Color(0.25f, 0.25f, 0.25f, 0f);
	private Color facePaintMinLight = new Color(0.3f, 0.3f, 0.3f, 1f);
	private Color facePaintMinAlpha = new Color(1f, 1f, 1f, 0.5f);

	
	private BeardShavingObjects beardObjects;
	private FacePaintingObjects facePaintingObjects;
	private FacialMaskObjects facialMaskObjects;
	
	private List<tk2dSprite> allSprites;
	// Sprites to fade into a light color for colored overlay
	private List<tk2dSprite> facePaintingFadeSprites;
	/// <summary>
	/// Current face-paint level between 0 and 1, written on every tween step so the next tween
	/// starts where the last one stopped.
	/// </summary>
	private float facePaintLastValue = 0f;
	
	private Collider headCollider;
	
	/// <summary>
	/// Prepare calls made right after LoadHead, before the object's first frame, run before Start,
	/// so the flags and clothes value checked here already reflect them.
	/// </summary>
	void Start() {
		
		eyes = GetComponentInChildren<AnimalEyes>();
		mouth = GetComponentInChildren<AnimalMouth>();
		hands = GetComponentInChildren<AnimalHands>();
		headCollider = transform.Find("head/headsprite").collider;
		if(mouth != null) {
			mouth.SetAnimalType(animalType);
		}
		if(hands != null) {
			hands.SetAnimalType(animalType);
		}
		
		// Removes the prefab's testcamera child at runtime when one exists.
		Transform testcam = transform.Find("testcamera");
		if(testcam != null) {
			Destroy(testcam.gameObject);
		}
		
		// Set before replaying a stored alignment, because AlignToPosition returns early while
		// initialized is false.
		initialized = true;
		if(alignInfo != null) {
			AlignToPosition(alignInfo.position, alignInfo.alignBottom);
		}
		
		Painting[] paintings = GetComponentsInChildren<Painting>();
		// Only disable if we haven't done the beard shaving
		if(beardObjects == null) {
			// beardObjects is set only by PrepareForBeardShaving, which leaves the foam's Painting
			// on. Otherwise every Painting starts off, including the mask's, which
			// PrepareForFacePainting further down turns back on.
			foreach(Painting paint in paintings) {
				paint.enabled = false;
			}
		}
		
		allSprites = new List<tk2dSprite>(GetComponentsInChildren<tk2dSprite>());
		
		
		if(!haveBeard) {
			transform.Find("gameobjects/beard/beard").renderer.enabled = false;
		}
		if(!haveNecklace) {
			transform.Find("gameobjects/jewelry/necklace/necklaceSprite").renderer.enabled = false;
		}
		
		if(!haveBlackEyes) {
			transform.Find("gameobjects/blackeyes/blackeyeLeft").renderer.enabled = false;
			transform.Find("gameobjects/blackeyes/blackeyeRight").renderer.enabled = false;
		}
		
		// The mask is hidden here every time; PrepareForFacePainting on the next lines re-enables
		// its renderer, so this order has to stay.
		transform.Find("gameobjects/facepaintingmask").renderer.enabled = false;
		
		if(facePainting) {
			PrepareForFacePainting();
		}
		
		// Face dirt is hidden by scaling its whole group to zero rather than disabling renderers,
		// and set to scale one when face washing was prepared.
		if(!haveFaceDirt) {
			
			Transform facedirts = transform.Find("gameobjects/washingface/facedirts");
			facedirts.localScale = Vector3.zero;
			
		} else {
			transform.Find("gameobjects/washingface/facedirts").localScale = Vector3.one;
		}
		
		// Foam always starts at zero scale, even when shaving was prepared.
		transform.Find("gameobjects/beard/foam").localScale = Vector3.zero;
		
		
		// The clothes sprite is chosen only here, so it uses the clothes value left by the last
		// Prepare call made before Start.
		ChangeClothesSprite();
		LoadBaseCollection();
		
		// NormalExpression calls into eyes, mouth and hands without null checks, so all three must
		// exist among the children.
		NormalExpression();
	}
	
	/// <summary>
	/// Passes the head sprite's collection to a newly added tk2dTextureLoader; every call adds one
	/// more loader component.
	/// </summary>
	private void LoadBaseCollection() {
		tk2dSprite sprite = transform.Find("head/headsprite").GetComponent<tk2dSprite>();
		tk2dSpriteCollectionData currentCollection = sprite.collection;
		tk2dTextureLoader loader = gameObject.AddComponent<tk2dTextureLoader>();
		loader.AddLoad(currentCollection);
	}
	
	/// <summary>
	/// Builds the sprite name from the three enum names joined by dashes and lower-cased, then
	/// looks up its id in the clothes sprite's collection. For example, gender Male and clothes
	/// Formal give a name ending in -male-formal.
	/// </summary>
	private void ChangeClothesSprite() {
		
		tk2dSprite clothesSprite = transform.Find("body/clothes").GetComponentInChildren<tk2dSprite>();
		string spriteName = animalType.ToString() + "-" + gender.ToString() + "-" + clothes.ToString();
		clothesSprite.spriteId = clothesSprite.GetSpriteIdByName(spriteName.ToLower());
		
	}
	
	void Update() {
		
	}
	
	public Collider GetHeadCollider() {
		return headCollider;
	}

	/// <summary>
	/// Tweens the face-paint level from its current value to 1 over time seconds with cubic
	/// ease-out; iTween calls UpdateFacePaintLight by name on this object at each step.
	/// </summary>
	public void FacePaintGoDark(float time) {
		
		iTweenParams param = new iTweenParams();
		
		param.from = facePaintLastValue;
		param.to = 1;
		param.time = time;
		param.easeType = iTween.EaseType.easeOutCubic;
		param.onUpdate = "UpdateFacePaintLight";
		param.onUpdateTarget = gameObject;
		
		iTween.ValueTo(gameObject, param.ToHash());
	}
	
	/// <summary>
	/// Same tween toward 0; because both start from facePaintLastValue, switching direction mid-way
	/// does not jump.
	/// </summary>
	public void FacePaintGoLight(float time) {
		
		iTweenParams param = new iTweenParams();
		
		param.from = facePaintLastValue;
		param.to = 0;
		param.time = time;
		param.easeType = iTween.EaseType.easeOutCubic;
		param.onUpdate = "UpdateFacePaintLight";
		param.onUpdateTarget = gameObject;
		
		iTween.ValueTo(gameObject, param.ToHash());
	}
	
	/// <summary>
	/// Maps a level val in 0..1 to three colours. At 0.5 the fade sprites get tint
	/// (0.65,0.65,0.65,1), the shader adds (0.125,0.125,0.125,0) and the mask colour is
	/// (1,1,1,0.75). It needs PrepareForFacePainting to have filled facePaintingFadeSprites and
	/// facePaintingObjects first.
	/// </summary>
	private void UpdateFacePaintLight(float val) {
		
		facePaintLastValue = val;
		
		// We need to add a color to the mask
		Color lerpedBrightness = Color.Lerp(Color.clear, facePaintMaxBrightness, val);
		Color lerpedLight = Color.Lerp(Color.white, facePaintMinLight, val);
		Color lerpedAlpha = Color.Lerp(facePaintMinAlpha, Color.white, val);
		
		foreach(tk2dSprite sprite in facePaintingFadeSprites) {
			if(sprite.name != "eyes") {
				sprite.color = lerpedLight;
			}
		}
		
		// Update the shader's color
		facePaintingObjects.mask.GetComponent<Renderer>().sharedMaterial.SetColor ("_AddColor", lerpedBrightness);
		// Setting the colour on sharedMaterial above changes _AddColor for every renderer sharing
		// that material, not only this mask.
		facePaintingObjects.mask.GetComponent<TexturePlane>().color = lerpedAlpha;
	
	}
	
	public FacePaintingObjects GetFacePaintingObjects() {
		return facePaintingObjects;
	}
	
	/// <summary>
	/// Always records the request first. Once Start has run, it moves the root so the chosen
	/// marker's local offset lands on the target. For example, target (0,2,0) with the marker at
	/// local (0,1,0) puts the root at (0,1,0).
	/// </summary>
	public void AlignToPosition(Vector3 position, bool alignBottom = false) {
		
		Debug.Log("AlignToPosition"+position);
		
		alignInfo = new AlignInfo();
		alignInfo.alignBottom = alignBottom;
		alignInfo.position = position;
		
		if(!initialized) {
			return;
		}
		
		string markerName = alignBottom ? "bottommarker" : "normalmarker";
		Vector3 markerPosition = transform.Find(markerName).localPosition;
		transform.position = position - markerPosition;
	
	}
	
	/// <summary>
	/// At most one head is kept: an existing head is returned, with an error logged, even if its
	/// animal type differs from the argument. Otherwise it instantiates
	/// prefabs/heads/&lt;lower-case type name&gt; and sets the gender before Start, so
	/// ChangeClothesSprite uses it.
	/// </summary>
	public static AnimalHead LoadHead(AnimalType animalType) {
		
		AnimalHead currentHead = GetCurrentHead();
		if(currentHead != null) {
			Debug.LogError("There already is an AnimalHead, returning that one");
			return currentHead;
		}
		
		GameObject head = Resources.Load("prefabs/heads/"+animalType.ToString().ToLower()) as GameObject;
		GameObject headInstance = MonoBehaviour.Instantiate(head) as GameObject;
		
		AnimalHead animalHead = headInstance.GetComponent<AnimalHead>();
		animalHead.gender = BeautySalon.GetLastChosenAnimalGender();
		
		return animalHead;
	}
	
	public static AnimalHead GetCurrentHead() {
		return UnityObjectHelper.FindObjectByType<AnimalHead>();
	}

	/// <summary>
	/// Runs either before Start or from Start itself when facePainting is already true, and each
	/// call builds a new FacePaintingObjects and fade list. The list holds every body and mouth
	/// sprite plus the head sprite, which UpdateFacePaintLight tints.
	/// </summary>
	public FacePaintingObjects PrepareForFacePainting() {
		
		facePainting = true;
		facePaintingObjects = new FacePaintingObjects();
		facePaintingObjects.mask = transform.Find("gameobjects/facepaintingmask").gameObject;
		
		// Start out with lower alpha
		facePaintingObjects.mask.GetComponent<TexturePlane>().color = facePaintMinAlpha;
		
		facePaintingObjects.mask.renderer.enabled = true;
		facePaintingObjects.mask.GetComponent<Painting>().enabled = true;
		
		facePaintingFadeSprites = new List<tk2dSprite>();
		
		// Like the clothes value set in the other Prepare methods, this only reaches the sprite if
		// Start has not yet run.
		clothes = ClothesType.Formal;
		
		tk2dSprite[] bodySprites = transform.Find("body").GetComponentsInChildren<tk2dSprite>();
		facePaintingFadeSprites.AddRange(bodySprites);
		
		tk2dSprite[] mouthSprites = transform.Find("head/mouth").GetComponentsInChildren<tk2dSprite>();
		facePaintingFadeSprites.AddRange(mouthSprites);
		
		facePaintingFadeSprites.Add(transform.Find("head/headsprite").GetComponent<tk2dSprite>());
		
		return facePaintingObjects;
	}

	/// <summary>
	/// Gathers wash colliders, dirt sprites and drip colliders from their fixed groups;
	/// haveFaceDirt makes Start scale the dirt group to one instead of zero.
	/// </summary>
	public WashFaceObjects PrepareForFaceWashing() {
		
		WashFaceObjects objects = new WashFaceObjects();
		GameObject colliders = transform.Find("gameobjects/washingface/washingcolliders").gameObject;
		GameObject facedirts = transform.Find("gameobjects/washingface/facedirts").gameObject;
		GameObject dripcolliders = transform.Find("gameobjects/washingface/waterdripcolliders").gameObject;
		
		objects.washColliders = new List<Collider>(colliders.GetComponentsInChildren<Collider>());
		objects.faceDirts = new List<tk2dSprite>(facedirts.GetComponentsInChildren<tk2dSprite>());
		objects.waterDripColliders = new List<Collider>(dripcolliders.GetComponentsInChildren<Collider>());
		
		haveFaceDirt = true;
		clothes = ClothesType.Bathrobe;
		return objects;
	}
	
	/// <summary>
	/// Shows the black-eye sprites at once and sets haveBlackEyes so Start does not hide them
	/// again; mask and cucumber colliders come from separate children of facialmaskcolliders.
	/// </summary>
	public FacialMaskObjects PrepareForFacialMask() {
		
		facialMaskObjects = new FacialMaskObjects();
		
		GameObject maskcolliders = transform.Find("gameobjects/facialmaskcolliders").gameObject;
		GameObject mask = maskcolliders.transform.Find("mask").gameObject;
		GameObject cucumber = maskcolliders.transform.Find("cucumber").gameObject;
		List<Collider> maskcol = new List<Collider>(mask.GetComponentsInChildren<Collider>());
		List<Collider> cucumbercol = new List<Collider>(cucumber.GetComponentsInChildren<Collider>());
		
		List<tk2dSprite> blackeyesSprite = new List<tk2dSprite>(transform.Find("gameobjects/blackeyes").GetComponentsInChildren<tk2dSprite>());
		foreach(tk2dSprite blackeye in blackeyesSprite) {
			blackeye.renderer.enabled = true;
		}
		
		facialMaskObjects.cucumbercolliders = cucumbercol;
		facialMaskObjects.maskcolliders = maskcol;
		facialMaskObjects.blackeyes = blackeyesSprite;
		
		haveBlackEyes = true;
		
		clothes = ClothesType.Bathrobe;
		return facialMaskObjects;
	}

	/// <summary>
	/// Turns off every Painting under the head, then enables only the foam's, hides the foam
	/// renderer and shows the beard. Setting beardObjects keeps Start from disabling the foam
	/// Painting again.
	/// </summary>
	public BeardShavingObjects PrepareForBeardShaving() {
		
		Painting[] paintings = GetComponentsInChildren<Painting>();
		foreach(Painting paint in paintings) {
			paint.enabled = false;
		}
		
		transform.Find("gameobjects/beard/foam").GetComponent<Painting>().enabled = true;
		transform.Find("gameobjects/beard/foam").renderer.enabled = false;
		transform.Find("gameobjects/beard/beard").renderer.enabled = true;
		
		GameObject shavecol = transform.Find("gameobjects/shavingcolliders/beardcolliders").gameObject;
		GameObject facecol = transform.Find("gameobjects/shavingcolliders/facecolliders").gameObject;
		List<Collider> shavecolliders = new List<Collider>(shavecol.GetComponentsInChildren<Collider>());
		List<Collider> facecolliders = new List<Collider>(facecol.GetComponentsInChildren<Collider>());
		
		beardObjects = new BeardShavingObjects();
		beardObjects.faceColliders = facecolliders;
		beardObjects.shavecolliders = shavecolliders;
		beardObjects.foam = transform.Find("gameobjects/beard/foam").gameObject;
		beardObjects.beard = transform.Find("gameobjects/beard/beard").gameObject;
		haveBeard = true;
		
		clothes = ClothesType.Bathrobe;
		return beardObjects;
	}
	
	/// <summary>
	/// Each child is found by exact name; if one is missing, Find returns null and reading its
	/// collider throws a NullReferenceException.
	/// </summary>
	public PartyLookColliders PrepareForPartyLook() {
		
		Transform colliders = transform.Find("gameobjects/partylookcolliders");
		PartyLookColliders objects = new PartyLookColliders();
		
		objects.diamondCollider = colliders.Find("DiamondCollider").collider;
		
		objects.earringleftCollider = colliders.Find("EarringLeftCollider").collider;
		objects.earringrightCollider = colliders.Find("EarringRightCollider").collider;
		
		objects.glassesCollider = colliders.Find("GlassesCollider").collider;
		objects.hatCollider = colliders.Find("HatCollider").collider;
		objects.cheeckleftCollider = colliders.Find("LeftCheekCollider").collider;
		objects.cheeckrightCollider = colliders.Find("RightCheekCollider").collider;
		objects.mustacheCollider = colliders.Find("MustacheCollider").collider;
		objects.noseCollider = colliders.Find("NoseCollider").collider;
		
		clothes = ClothesType.Formal;
		return objects;
	}
	
	/// <summary>
	/// Sets no visibility flag, so Start treats the blush objects the same whether or not this ran.
	/// </summary>
	public BlushObjects PrepareForBlushGame() {
		
		Transform blushes = transform.Find("gameobjects/blush");
		BlushObjects objects = new BlushObjects();
		
		objects.leftCheek = blushes.Find("LeftCheek").gameObject;
		objects.rightCheek = blushes.Find("RightCheek").gameObject;
		
		clothes = ClothesType.Formal;
		
		return objects;
	}
	
	/// <summary>
	/// Enables the first tk2dSprite found under jewelry and sets haveNecklace so Start leaves the
	/// necklace sprite visible.
	/// </summary>
	public JewelryObjects PrepareForJewelry() {
		
		JewelryObjects objects = new JewelryObjects();
		GameObject colliders = transform.Find("gameobjects/jewelry/colliders").gameObject;
		List<Collider> jewelcolliders = new List<Collider>(colliders.GetComponentsInChildren<Collider>());
		GameObject jewels = transform.Find("gameobjects/jewelry").gameObject;
		jewels.GetComponentInChildren<tk2dSprite>().renderer.enabled = true;
		
		haveNecklace = true;
		
		objects.jewelcolliders = jewelcolliders;
		objects.necklace = jewels;
		
		clothes = ClothesType.Formal;
		
		return objects;
	}
	
	public BeardShavingObjects GetBeardObjects() {
		return beardObjects;
	}
	
	/*
	 * Expression-thingies
	 * 
	 */
	public void NormalExpression() {
		// Cancels every pending Invoke on this component, including any queued sneeze frames,
		// before showing the resting face.
		CancelInvoke();
		eyes.ShowNormalEyes();
		mouth.ShowNormalMouth();
		hands.ShowNormalHands();
	}
	
	public void PlaySatisfiedSound() {
		// Random.Range with ints excludes the upper bound, so this yields 1 or 2 with equal
		// chance.
		if(Random.Range(1, 3) == 1) {
			satisfiedSound.Play();
		} else {
			satisfiedSound2.Play();
		}
		eyes.ShowHappyEyes();
		mouth.ShowHappyMouth();
		hands.ShowNormalHands();
		// ReturnNormalExpression clears earlier timers first, so only this one-second return
		// remains pending.
		ReturnNormalExpression(1);
	}
	
	public void PlayAmazedAnimation() {
		if(Random.Range(1, 3) == 1) {
			amazedSound.Play();
		} else {
			amazedSound2.Play();
		}
		eyes.ShowHappyEyes();
		mouth.ShowHappyMouth();
		hands.PlayHoldFaceAnimation();
		ReturnNormalExpression(1);
	}
	
	/// <summary>
	/// This and PlayGotItAnimation only play sound; the face and any pending return timer stay as
	/// they are.
	/// </summary>
	public void PlayEmbarassedAnimation() {
		embarassedSound.Play();
	}
	
	public void PlayGotItAnimation() {
		if(Random.Range(1, 3) == 1) {
			gotItSound.Play();
		} else {
			gotItSound2.Play();
		}
	}
	
	public void PlayNoseHairSound() {
		noseHairSound.Play();
	}
	
	public void PlayBlinkAnimation() {
		// Clears the pending return to normal, so the face stays as the blink leaves it until
		// another expression call.
		CancelInvoke();
		eyes.PlayBlinkAnimation();
	}
	
	public void PlayWinkAnimation() {
		CancelInvoke();
		eyes.ShowWinkEyes();
		mouth.ShowNormalMouth();
	}
	
	/// <summary>
	/// When useReturnTime is false nothing is scheduled and the happy face stays until another
	/// call.
	/// </summary>
	public void PlayHappyAnimation(bool useReturnTime, float returnTime) {
		if(Random.Range(1, 3) == 1) {
			happySound.Play();
		} else {
			happySound2.Play();
		}
		CancelInvoke();
		eyes.ShowHappyEyes();
		mouth.ShowHappyMouth();
		hands.PlayHappyHandsAnimation();
		
		if(useReturnTime) {
			Invoke("NormalExpression", returnTime);
		}
	}
	
	/// <summary>
	/// The left and right versions differ only in the flag passed to ShowHurtEyes; both return to
	/// normal after 0.5 seconds.
	/// </summary>
	public void PlayHurtFaceLeftAnimation() {
		PlayRandomHurtSound();
		CancelInvoke();
		eyes.ShowHurtEyes(true);
		mouth.ShowSneezeOpenMouth();
		hands.ShowNormalHands();
		Invoke("NormalExpression", 0.5f);
	}
	
	public void PlayHurtFaceRightAnimation() {
		PlayRandomHurtSound();
		CancelInvoke();
		eyes.ShowHurtEyes(false);
		mouth.ShowSneezeOpenMouth();
		hands.ShowNormalHands();
		Invoke("NormalExpression", 0.5f);
	}
	
	public void PlaySniffAnimation() {
		CancelInvoke();
		sniffSound.Play();
		eyes.ShowEyesLookDown();
		mouth.ShowSniffMouth();
		hands.ShowNormalHands();
		Invoke("NormalExpression", 1.3f);
	}
	
	/// <summary>
	/// Sneeze timeline: closed at 0, open at 0.25 s, closed at 0.5 s and normal at 0.75 s.
	/// CancelInvoke must come before these Invoke calls, or it would remove them.
	/// </summary>
	public void PlaySneezeAnimation() {
		CancelInvoke();
		sneezeSound.Play();
		ShowSneezingMouthClosed();
		Invoke("ShowSneezingMouthOpen", 0.25f);
		Invoke("ShowSneezingMouthClosed", 0.5f);
		Invoke("NormalExpression", 0.75f);
		hands.ShowNormalHands();
	}
	
	public void PlayHoldFaceAnimation() {
		happySound.Play();
		CancelInvoke();
		eyes.ShowHappyEyes();
		mouth.ShowHappyMouth();
		hands.PlayHoldFaceAnimation();
		Invoke("NormalExpression", 1.0f);
	}
	
	public void PlayCuriousAnimation() {
		if(Random.Range(1, 3) == 1) {
			curiousSound.Play();
		} else {
			curiousSound2.Play();
		}
		CancelInvoke();
		eyes.ShowEyeLookMiddle();
		mouth.ShowCuriousMouth();
		hands.ShowNormalHands();
		Invoke("NormalExpression", 0.8f);
	}
	
	private void ShowSneezingMouthOpen() {
		eyes.ShowEyeSneeze1();
		mouth.ShowSneezeOpenMouth();
	}
	
	private void ShowSneezingMouthClosed() {
		eyes.ShowEyeSneeze2();
		mouth.ShowSneezeCloseMouth();
	}
	
	public void SetLookAtPosition(Vector3 position) {
		eyes.SetLookAtPosition(position);
	}
	
	public void ClearLookAtPosition() {
		eyes.ClearLookAtPosition();
	}
	
	/// <summary>
	/// Clears all pending timers, so a later call replaces any earlier scheduled return rather than
	/// adding to it.
	/// </summary>
	private void ReturnNormalExpression(float seconds) {
		CancelInvoke();
		Invoke("NormalExpression", seconds);
	}
	
	/// <summary>
	/// The two sounds alternate rather than being chosen at random: the first call plays hurtSound,
	/// the next hurtSound2, then back again.
	/// </summary>
	private void PlayRandomHurtSound() {
		if(!playOtherHurtSound) {
			hurtSound.Play();
			playOtherHurtSound = true;
		} else if(playOtherHurtSound) {
			hurtSound2.Play();
			playOtherHurtSound = false;
		}
	}
}
