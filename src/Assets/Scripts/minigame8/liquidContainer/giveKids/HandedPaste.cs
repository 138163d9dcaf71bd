using UnityEngine;

public class HandedPaste : DispatchingMonoBehaviour {

	private bool touchedFirstTime;
	public AudioSource touchedSound;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTouch(UnityInputDetectorTouch touch) {
		DispatchMessage("HandedPasteTaken", null);

		if (!touchedFirstTime) {
			touchedFirstTime = true;
			touchedSound.Play();
		}
	}
	
	private void DestroyMe() {
		GameObject.Destroy(gameObject);
	}
}
