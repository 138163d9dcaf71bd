using UnityEngine;

/* Loads one scene at a time and tells its listeners when the load sequence is done.
 * It lives on the loader object (with BeautySalonLoader) that the scene "loader" brings in
 * at the first load, and it stays across scene loads. */
public class Loader : DispatchingMonoBehaviour {
	
	private static Loader instance;
	private static string requestedScene;
	
	private string currentScene = string.Empty;
	private bool loading;
	private bool additionalScenesLoaded;
	
	void Awake () {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	void Update () {
		
		// a scene asked for in a frame is there from the next frame on
		if (loading) {
			if (!additionalScenesLoaded) {
				additionalScenesLoaded = true;
				DispatchMessage("OnLoadAdditionalScenes", null);
			} else {
				loading = false;
				DispatchMessage("OnLoadSequenceComplete", null);
			}
		}
		
		if (requestedScene != null) {
			currentScene = requestedScene;
			requestedScene = null;
			loading = true;
			additionalScenesLoaded = false;
			Debug.Log("Loader: loading " + currentScene);
			MusicManager.StartMusicFor(currentScene);
			Application.LoadLevel(currentScene);
		}
	}
	
	public static void LoadScene (string sceneName) {
		if (instance == null) {
			Application.LoadLevelAdditive("loader");
		}
		requestedScene = sceneName;
	}
	
	public static bool IsLoading () {
		if (instance == null) return Application.isLoadingLevel;
		return instance.loading || requestedScene != null;
	}
	
	public static string GetCurrentScene () {
		if (instance == null) return string.Empty;
		return instance.currentScene;
	}
}
