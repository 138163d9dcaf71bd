using UnityEngine;

public class AudioRandomPitch : MonoBehaviour {

	public float minPitch = 0.9f;
	public float maxPitch = 1.1f;

	private bool wasPlaying;

	// Use this for initialization
	void Start () {
		Reset ();
		wasPlaying = audio.isPlaying;
	}
	
	// Update is called once per frame
	void Update () {
		// Pick a new pitch whenever playback starts or stops, so each play gets its own random
		// pitch.
		if (audio.isPlaying != wasPlaying) {
			wasPlaying = audio.isPlaying;
			Reset();
		}
	}

	void Reset () {
		this.audio.pitch = Random.Range (minPitch, maxPitch);
	}
}
