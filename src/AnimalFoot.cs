/*
 * Places an animal foot object so that its bottom marker child sits at a requested point, keeps a
 * single foot in the scene, and plays randomly chosen reaction sounds. A position requested before
 * Start is kept in alignInfo and applied once Start marks the component initialized.
 */
using System;
using UnityEngine;

public class AnimalFoot : MonoBehaviour
{
    private class AlignInfo
    {
        public Vector3 position;
    }

	/// <summary>
	/// Set only in Start; until then AlignToPosition just records the target.
	/// </summary>
	private bool initialized = false;
    private AlignInfo alignInfo = null;

    public AnimalType animalType;

    public AudioSource[] amazedSounds;
    public AudioSource[] curiousSound;
    public AudioSource[] happySounds;
    public AudioSource[] satisfiedSounds;
    public AudioSource[] gotSounds;

	void Start ()
	{
		initialized = true;
        if (alignInfo != null)
        {
            AlignToPosition(alignInfo.position);
        }
	}
	
	void Update ()
	{	
	}

    public void AlignToPosition(Vector3 position)
    {
        alignInfo = new AlignInfo();
        alignInfo.position = position;

        if (!initialized)
        {
            return;
        }

        // Subtracting the marker's local offset puts the marker, not the pivot, on the target:
        // target (0,0,0) with marker offset (0,0.5,0) moves the object to (0,-0.5,0).
        Vector3 bottomMarkerPosition = transform.Find("bottommarker").localPosition;
        transform.position = position - bottomMarkerPosition;
    }

    public static AnimalFoot LoadFoot(AnimalType animalType)
    {
		//Make sure there isn't a foot allready.
		AnimalFoot foot = GetCurrentFoot();
		if(foot!=null)
		{
			Debug.LogError("There already is an AnimalFoot, returning that one");
			return foot;
		}
				
    	// The prefab path uses the animal type's enum name in lowercase.
    	GameObject prefab = Resources.Load("prefabs/foot/" + animalType.ToString().ToLower()) as GameObject;
		GameObject footGameObject = Instantiate(prefab) as GameObject;
		return footGameObject.GetComponent<AnimalFoot>();
    }

	public static AnimalFoot GetCurrentFoot()
	{
		return UnityObjectHelper.FindObjectByType<AnimalFoot>();
	}

    public void PlayAmazedSounds()
    {
        // The integer Range excludes its upper bound, so only index 0 or 1 is played and each
        // sound array needs at least two entries.
        AudioSource audioSource = amazedSounds[UnityEngine.Random.Range(0, 2)];
        audioSource.Play();
    }

    public void PlayCuriousSound()
    {
        AudioSource audioSource = curiousSound[UnityEngine.Random.Range(0, 2)];
        audioSource.Play();
    }

    public void PlayHappySounds()
    {
        AudioSource audioSource = happySounds[UnityEngine.Random.Range(0, 2)];
        audioSource.Play();
    }

    public void PlaySatisfiedSounds()
    {
        AudioSource audioSource = satisfiedSounds[UnityEngine.Random.Range(0, 2)];
        audioSource.Play();
    }

    public void PlayGotSounds()
    {
        AudioSource audioSource = gotSounds[UnityEngine.Random.Range(0, 2)];
        audioSource.Play();
    }
}
