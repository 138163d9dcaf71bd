using UnityEngine;

/* Plays one music clip at a time, from Resources "music/<clip name>", on an object kept across
 * scene loads and named after the music it plays. Its volume follows the music setting
 * (AudioVolumeControl) times maxVolume. */
public static class MusicManager {
	
	public static float maxVolume = 1f;
	
	private static MusicClipNameSupplier clipNameSupplier;
	private static AudioSource source;
	
	public static void SetClipNameSupplier (MusicClipNameSupplier supplier) {
		clipNameSupplier = supplier;
	}
	
	public static void StartMusicFor (string sceneName) {
		if (clipNameSupplier != null) {
			PlayClip(clipNameSupplier(sceneName));
		}
	}
	
	public static void PlayClip (string clipName) {
		if (source == null) {
			GameObject go = new GameObject(clipName);
			Object.DontDestroyOnLoad(go);
			source = go.AddComponent<AudioSource>();
			source.loop = true;
			go.AddComponent<AudioVolumeControl>().isMusic = true;
		} else if (source.gameObject.name == clipName) {
			SetVolume();
			return;
		}
		
		Debug.Log("MusicManager plays " + clipName);
		source.gameObject.name = clipName;
		source.Stop();
		source.clip = Resources.Load("music/" + clipName) as AudioClip;
		SetVolume();
		source.Play();
	}
	
	private static void SetVolume () {
		AudioVolumeControl control = source.GetComponent<AudioVolumeControl>();
		control.maxVolume = maxVolume;
		control.SetRelativeVolume(1f);
	}
}
