/*
 * Places an animal's claw and plays its sounds. LoadClaw reuses a claw already in the scene,
 * logging an error, or else instantiates the Resources prefab named after the lowercased animal
 * type. AlignToPosition sets the claw so its bottommarker child lands on a point, and each Play
 * method plays one source of its group at random.
 */
using UnityEngine;

public class AnimalClaw : MonoBehaviour {
	
	private class AlignInfo {
		public Vector3 position;
	}
	
	private bool initialized = false;
	private AlignInfo alignInfo = null;
	
	public AnimalType animalType;
	
	public AudioSource[] amazedSounds;
	public AudioSource[] curiousSound;
	public AudioSource[] happySounds;
	public AudioSource[] satisfiedSounds;
	public AudioSource[] gotSounds;
	
	void Start () {
		initialized = true;
		if(alignInfo != null) {
			AlignToPosition(alignInfo.position);
		}
	}
	
	public void AlignToPosition(Vector3 position) {
		// Only the latest request is kept, and before Start has run it is applied there instead of
		// here.
		alignInfo = new AlignInfo();
		alignInfo.position = position;
		
		if(!initialized) {
			return;
		}
		
		// The claw's origin goes to the target minus the marker's local offset: a target of
		// (0,2,0) with the marker at (0,-1,0) puts the claw at (0,3,0).
		Vector3 bottomMarkerPosition = transform.Find("bottommarker").localPosition;
		transform.position = position - bottomMarkerPosition;
	}
	
	public static AnimalClaw LoadClaw(AnimalType animalType) {
		AnimalClaw claw = UnityObjectHelper.FindObjectByType<AnimalClaw>();
		if(claw != null) {
			Debug.LogError("There already is an AnimalClaw, returning that one");
			return claw;
		}
		
		GameObject prefab = Resources.Load("prefabs/claw/" + animalType.ToString().ToLower()) as GameObject;
		GameObject clawGameObject = Instantiate(prefab) as GameObject;
		return clawGameObject.GetComponent<AnimalClaw>();
	}
	
	public void PlayAmazedSounds() {
		PlayAny(amazedSounds);
	}
	
	public void PlayCuriousSound() {
		PlayAny(curiousSound);
	}
	
	public void PlayHappySounds() {
		PlayAny(happySounds);
	}
	
	public void PlaySatisfiedSounds() {
		PlayAny(satisfiedSounds);
	}
	
	public void PlayGotSounds() {
		PlayAny(gotSounds);
	}
	
	private void PlayAny(AudioSource[] sounds) {
		sounds[Random.Range(0, sounds.Length)].Play();
	}
}
