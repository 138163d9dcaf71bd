using UnityEngine;

public class PlayBrushSound : MonoBehaviour {
	
	AudioSource sound;

	// Use this for initialization
	void Start () {
		sound = GetComponentInChildren<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlayBruSound(){
		if(!sound.isPlaying) sound.Play();
	}

	public void StopBruSound(){
		sound.Stop();
	}
}
