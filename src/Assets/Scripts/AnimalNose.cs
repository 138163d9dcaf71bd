/*
 * Controls a nose prefab. LoadNose spawns one per animal type, AlignToPosition places it by its
 * bottom marker once Start has run, and the other public methods play nose sounds.
 */
using UnityEngine;

public class AnimalNose : MonoBehaviour {
	
	private bool initialized = false;
	
	private AlignInfo alignInfo;
	
	private class AlignInfo {
		public Vector3 position;
	}
	
	public AnimalType animalType;
	
	public AudioSource[] happySounds;
	public AudioSource embarassedSound;
	
	public AudioSource getHurtFromNoseHair;
	public AudioSource[] getHurtSounds;
	
	void Start() {
		
		initialized = true;
		if(alignInfo != null) {
			AlignToPosition(alignInfo.position);
		}
		
		LoadBaseCollection();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	private void LoadBaseCollection() {
		tk2dSprite sprite = transform.Find("face").GetComponent<tk2dSprite>();
		tk2dSpriteCollectionData currentCollection = sprite.collection;
		tk2dTextureLoader loader = gameObject.AddComponent<tk2dTextureLoader>();
		loader.AddLoad(currentCollection);
	}
	
	/// <summary>
	/// Before Start this only stores the target, which Start replays; afterwards the root is moved
	/// so the bottommarker's local offset lands on the target.
	/// </summary>
	public void AlignToPosition(Vector3 position) {
		
		alignInfo = new AlignInfo();
		alignInfo.position = position;
		
		if(!initialized) {
			return;
		}
		
		Vector3 bottomMarkerPos = transform.Find("bottommarker").localPosition;
		transform.position = position - bottomMarkerPos;		
	}
	
	/// <summary>
	/// The prefab path adds a nose suffix, as in prefabs/nose/&lt;lower-case type name&gt;nose; an
	/// existing nose is returned instead, whatever its type.
	/// </summary>
	public static AnimalNose LoadNose(AnimalType animalType) {
		
		AnimalNose currentNose = GetCurrentNose();
		if(currentNose != null) {
			Debug.LogError("There already is an AnimalNose, returning that one");
			return currentNose;
		}
		
		GameObject nose = Resources.Load("prefabs/nose/"+animalType.ToString().ToLower()+"nose") as GameObject;
		
		GameObject noseInstance = MonoBehaviour.Instantiate(nose) as GameObject;
		return noseInstance.GetComponent<AnimalNose>();
	}
	
	public static AnimalNose GetCurrentNose() {
		return UnityObjectHelper.FindObjectByType<AnimalNose>();
	}
	
	/// <summary>
	/// The index is 0 or 1, so only the first two entries of getHurtSounds, and likewise of
	/// happySounds, are ever played.
	/// </summary>
	public void PlayGetHurtSounds() {
		AudioSource sound = getHurtSounds[Random.Range(0, 2)];
		sound.Play();
	}
	
	public void PlayHappySounds() {
		AudioSource sound = happySounds[Random.Range(0, 2)];
		sound.Play();
	}
	
	public void PlayEmbarassedSound() {
		embarassedSound.Play();
	}
	
	public void PlayGetHurtFromNoseHairSound() {
		getHurtFromNoseHair.Play();
	}
	
}
