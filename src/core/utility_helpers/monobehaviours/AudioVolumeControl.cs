/*
 * Scales an AudioSource's volume by a global sound or music level shared by all instances, a
 * per-object fade level and a per-object maxVolume. Each instance joins a static list in Start and
 * leaves it in OnDestroy, so the static setters push new global levels to every live object.
 * isMusic decides which of the two levels applies. FadeIn and FadeOut set a rate that Update
 * applies each frame until the fade level reaches its target.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioVolumeControl : MonoBehaviour
{
	public bool isMusic = false;

	private float fadeVolume = 1f;
	private float fadeSpeed = 0f;
	private float fadeTarget = 1f;

	private bool fading = false;
	private bool destroyAfterFade = false;

	public float maxVolume = 1f;

	/// <summary>
	/// Created lazily from Awake or the static setters, so a setter can be called before any
	/// instance exists.
	/// </summary>
	private static List<AudioVolumeControl> instances;

	private static float soundVolume = 1f;
	private static float musicVolume = 1f;

	static void tryCreateInstanceList () {
		if (instances == null) {
			instances = new List<AudioVolumeControl>();
		}
	}

	void Awake () {
		tryCreateInstanceList ();
	}

	// Use this for initialization
	void Start () {
		instances.Add(this);
		// Applies levels set before this object existed; only the call matching isMusic changes
		// anything.
		_setSoundVolume (soundVolume);
		_setMusicVolume (musicVolume);
	}
	
	// Update is called once per frame
	void Update () {
		if (fading) {
			if (Mathf.Approximately(fadeVolume, fadeTarget)) {
				fading = false;

				// A fade-out started with destroyAfter set removes the whole GameObject once it
				// reaches zero.
				if (fadeSpeed < 0f && destroyAfterFade) {
					Destroy(this.gameObject);
				}
			} else {
				fadeVolume += fadeSpeed*Time.deltaTime;

				// Clamping stops a long frame from overshooting: fading from 1 to 0 over 0.5s
				// gives speed -2, and a 0.6s frame would reach -0.2 but is held at 0.
				if (fadeSpeed > 0f) {
					fadeVolume = Mathf.Min(fadeVolume, fadeTarget);
				} else {
					fadeVolume = Mathf.Max(fadeVolume, fadeTarget);
				}

				_setMusicVolume (musicVolume);
				_setSoundVolume (soundVolume);
			}
		}
	}

	void OnDestroy () {
		instances.Remove(this);
	}

	public static void SetSoundVolume (float v) {
		soundVolume = v;
		tryCreateInstanceList ();
		instances.ForEach (delegate(AudioVolumeControl vc) {
			vc._setSoundVolume(v);
		});
	}

	public static void SetMusicVolume (float v) {
		musicVolume = v;
		tryCreateInstanceList ();
		instances.ForEach (delegate(AudioVolumeControl vc) {
			vc._setMusicVolume(v);
		});
	}

	public static float getSoundVolume () {
		return soundVolume;
	}

	public static float getMusicVolume () {
		return musicVolume;
	}

	void _setSoundVolume (float v) {
		if (!isMusic) {
			AudioSource src = GetComponent<AudioSource>();
			if (src != null) {
				src.volume = v * fadeVolume * maxVolume;
			}
		}
	}

	void _setMusicVolume (float v) {
		if (isMusic) {
			AudioSource src = GetComponent<AudioSource>();
			if (src != null) {
				src.volume = v * fadeVolume * maxVolume;
			}
		}
	}

	public void FadeIn (float duration) {
		float target = 1f;
		float delta = target - fadeVolume;
		// The rate covers only the remaining distance, per second: fading in from 0.25 over 2s
		// gives 0.375 per second.
		fadeSpeed = delta / duration;
		fadeTarget = target;
		fading = true;
	}

	public void FadeOut (float duration, bool destroyAfter) {
		destroyAfterFade = destroyAfter;
		float target = 0f;
		float delta = fadeVolume - target;
		fadeSpeed = -delta / duration;
		fadeTarget = target;
		fading = true;
	}

	public void SetRelativeVolume (float v) {
		fadeVolume = v;

		_setMusicVolume (musicVolume);
		_setSoundVolume (soundVolume);
	}

	public float GetRelativeVolume () {
		return fadeVolume;
	}

}
