/*
 * Picks a scene through static entry points that first set two static flags, then answers the
 * scene Loader's callbacks through the instance that registers itself as a listener in Start.
 * Because the flags are static, they outlive the scene change and reach the freshly loaded
 * instance. When loading ends they decide whether the back button scene is added and whether a
 * GameStepManager is created. That manager is wired to a listener that returns to the salon once
 * all its steps complete.
 */
using UnityEngine;

public class BeautySalonLoader : DispatchingMonoBehaviour {
	
	private static bool loadBackButton = false;
	
	private GameStepManager stepManager;
	private static bool createStepManager = false;
	
	[SerializeField] private AudioSource loadSound;
	
	private void Awake(){
		MiniGameTester.allowTesters = false;
	}
	
	void Start () {
		
		Debug.Log("Start BeautySalonLoader");
		
		GetComponent<Loader>().AddEventListener(gameObject);
		loadSound.Play();
	}
		
	void Update () {
	
	}
	
	
	/* This method is called when the required scenes are loaded, but wait until the camera's are ready! */
	private void OnLoadAdditionalScenes(){
		if (loadBackButton){
			Application.LoadLevelAdditive("backbutton");
		}
	}
	
	/* Inform SceneScripts that they can take control of the show! */
	private void OnLoadSequenceComplete(){
		if (createStepManager){
			CreateStepManager();	
		}
		
		// InitStepManager does nothing unless CreateStepManager ran, so scenes loaded with
		// createStepManager false get no step tracking.
		InitStepManager();
	}
	
	public void FakeCompletingLoad(){
		
		// Runs both load-completion handlers in order, as if a load had just finished, so the
		// additive back button comes before step setup.
		DispatchMessage("OnLoadAdditionalScenes", null);
		DispatchMessage("OnLoadSequenceComplete", null);
	}
	
	/* SALON LOADING*/

	
	public static void LoadShoeGame(){
		
		loadBackButton = true;
		createStepManager = true;
		Loader.LoadScene("minigame10shoeordering");
		
	}
	
	public static void LoadIntro(){
		
		loadBackButton = false;
		createStepManager = false;
		Loader.LoadScene("intro");
	}
	
	public static void LoadParentsPage(){
		
		loadBackButton = false;
		createStepManager = false;
		Loader.LoadScene("ParentsPage");
	}
	
	public static void LoadParentsPageLandscape(){
		
		loadBackButton = false;
		createStepManager = false;
		Loader.LoadScene("CsParentsPageLandscape");
	}
	public static void LoadParentsPagePortrait(){
		
		loadBackButton = false;
		createStepManager = false;
		Loader.LoadScene("CsParentsPagePortrait");
	}

	
	public static void LoadSalon(){
		
		// Calls made while a load is running are ignored here; the intro and parents-page loaders
		// have no such check.
		if(!Loader.IsLoading()){
			loadBackButton = true;
			createStepManager = false;
			Loader.LoadScene("salon");

		}
	}
	
	public static void LoadGameForAnimal(MinigameType gameType, AnimalType animalType){
		
		if (Loader.IsLoading()) return;
		
		loadBackButton = true;
		createStepManager = true;
		// The scene name is the enum member's name in lower case, so a member named ShoeGame would
		// load scene "shoegame".
		Loader.LoadScene(gameType.ToString().ToLower());
	}
	
	private void CreateStepManager(){
		Debug.Log("CreateStepManager");
		var sgo = new GameObject();
		sgo.name = "stepmanager";
		stepManager = sgo.AddComponent<GameStepManager>();
	}
	
	private void InitStepManager(){
		
		Debug.Log("InitStepManager");
		
		if (stepManager != null){
			stepManager.Initialize(0);
			
			var go = new GameObject();
			go.AddComponent<BeautySalonGameStepListener>();
			// The listener object gets OnStepsCompleted from the manager and calls LoadSalon.
			stepManager.AddEventListener(go);
		}
		
	}
	

	private void OnStepsCompleted(){
		LoadSalon();
	}
	
}
