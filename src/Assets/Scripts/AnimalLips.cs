/*
 * Controls a lip prefab. LoadLips spawns one per animal type, and AlignToPosition places it by its
 * bottom marker, with Start replaying a request made earlier. FadeOutUnColoredLips tweens the
 * uncoloured lip layer away, and two methods each play one of two sounds.
 */
using UnityEngine;

public class AnimalLips : MonoBehaviour {
	
	private TexturePlane plane;
	private bool initialized = false;
	
	private AlignInfo alignInfo;
	private Color lipColor = Color.white;
	
	public AnimalType animalType;
	
	private class AlignInfo {
		public Vector3 position;
	}
	
	// Will be used with lipstick
	private TexturePlane unColoredLips;
	
	public AudioSource[] curiousSound;
	public AudioSource[] satisfiedSounds;
	
	/// <summary>
	/// unColoredLips is only looked up here, so FadeOutUnColoredLips needs Start to have run.
	/// </summary>
	void Start() {
		unColoredLips = transform.Find("uncoloredlips").GetComponent<TexturePlane>();
		
		initialized = true;
		if(alignInfo != null) {
			AlignToPosition(alignInfo.position);
		}
		
		LoadBaseCollection();
	}
	
	void Update() {
		
	}
	
	private void LoadBaseCollection() {
		tk2dSprite sprite = transform.Find("Sprite").GetComponent<tk2dSprite>();
		tk2dSpriteCollectionData currentCollection = sprite.collection;
		tk2dTextureLoader loader = gameObject.AddComponent<tk2dTextureLoader>();
		loader.AddLoad(currentCollection);
	}
	
	/// <summary>
	/// Stores the target first; the move happens only after Start. For example, target (1,1,0) with
	/// bottommarker at local (0,0.5,0) puts the root at (1,0.5,0).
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
	/// Returns any existing lips even if their type differs; otherwise it instantiates
	/// prefabs/lips/&lt;lower-case type name&gt;.
	/// </summary>
	public static AnimalLips LoadLips(AnimalType animalType) {
		
		AnimalLips currentLips = GetCurrentLips();
		if(currentLips != null) {
			Debug.LogError("There already is an AnimalLips, returning that one");
			return currentLips;
		}
		
		GameObject lips = Resources.Load("prefabs/lips/"+animalType.ToString().ToLower()) as GameObject;
		
		GameObject lipInstance = MonoBehaviour.Instantiate(lips) as GameObject;
		return lipInstance.GetComponent<AnimalLips>();
	}
	
	/// <summary>
	/// Tweens only alpha to 0, keeping the current RGB; iTween sends each step to UpdateUnColored
	/// by name.
	/// </summary>
	public void FadeOutUnColoredLips(float time) {
		
		Color fromColor = unColoredLips.color;
		Color toColor = fromColor;
		toColor.a = 0f;
		
		iTweenParams param = new iTweenParams();
		
		param.time = time;
		param.easeType = iTween.EaseType.easeOutCubic;
		
		param.from = fromColor;
		param.to = toColor;
		
		param.onUpdate = "UpdateUnColored";
		param.onUpdateTarget = gameObject;
		
		iTween.ValueTo(gameObject, param.ToHash());
	}
	
	private void UpdateUnColored(Color color) {
		unColoredLips.color = color;
	}
	
	public static AnimalLips GetCurrentLips() {
		return UnityObjectHelper.FindObjectByType<AnimalLips>();
	}
	
	/// <summary>
	/// The index is 0 or 1, so in both sound methods only the first two entries are used, and each
	/// array needs at least two.
	/// </summary>
	public void PlayCuriousSound() {
		AudioSource sound = curiousSound[Random.Range(0, 2)];
		sound.Play();
	}
	
	public void PlaySatisfiedSounds() {
		AudioSource sound = satisfiedSounds[Random.Range(0, 2)];
		sound.Play();
	}
	
}
