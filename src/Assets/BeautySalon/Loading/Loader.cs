using UnityEngine;

/* Loads one scene at a time and tells its listeners when the load sequence is done.
 * It lives on the loader object (with BeautySalonLoader) that the scene "loader" brings in
 * at the first load, and it stays across scene loads. */
public class Loader : DispatchingMonoBehaviour {
	
	private static Loader instance;
	private static string firstScene;
	
	private string currentScene = string.Empty;
	private bool loading;
	private bool additionalScenesLoaded;
	private float requestTime;
	
	void Awake () {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	void Update () {
		if (firstScene != null) {
			string sceneName = firstScene;
			firstScene = null;
			StartLoad(sceneName);
		}
		
		// scenes requested in a frame are there from the next frame on
		if (!loading || Time.time <= requestTime) return;
		
		if (!additionalScenesLoaded) {
			additionalScenesLoaded = true;
			requestTime = Time.time;
			DispatchMessage("OnLoadAdditionalScenes", null);
		} else {
			loading = false;
			DispatchMessage("OnLoadSequenceComplete", null);
		}
	}
	
	private void StartLoad (string sceneName) {
		Debug.Log("Loader: loading " + sceneName);
		currentScene = sceneName;
		loading = true;
		additionalScenesLoaded = false;
		requestTime = Time.time;
		MusicManager.StartMusicFor(sceneName);
		Application.LoadLevel(sceneName);
	}
	
	public static void LoadScene (string sceneName) {
		if (instance == null) {
			firstScene = sceneName;
			Application.LoadLevelAdditive("loader");
		} else {
			instance.StartLoad(sceneName);
		}
	}
	
	public static bool IsLoading () {
		if (firstScene != null) return true;
		return instance != null && instance.loading;
	}
	
	public static string GetCurrentScene () {
		if (instance == null) return string.Empty;
		return instance.currentScene;
	}
}
