using UnityEngine;

public class step2Lipstick : MonoBehaviour {
	
	AnimalLips lips;

	void PrepareStep() {
		// Reuses the AnimalLips already in the scene and moves them to this step's marker.
		lips = UnityObjectHelper.FindObjectByType<AnimalLips>();
		lips.AlignToPosition(transform.Find("animalmarker").position);
	}
	
	void StartStep() {
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
}
