/*
 * Loads scenes through the game's Loader and BeautySalonLoader, runs step managers, switches music
 * and applies parents-page settings, all against the scripted Engine. Each test resets the Engine
 * with a fresh PlayerPrefs file and registers scene builders and resources by name. It then calls
 * the game's static loader or connector methods, advances frames, and checks which scenes loaded,
 * which objects exist, and what volumes and saved prefs result. The local helpers build the loader
 * object, a nose resource for one animal, and nose-hair steps, which the scene builders return.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game's framework: loading scenes, running steps, music and the parents-page settings.
public class FrameworkTests
{
	static void Start ()
	{
		// Giving each test a new temporary prefs file keeps settings saved by one test out of the
		// next. The parents-page test relies on this when it reads its own saved values back.
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS_PATH", Path.GetTempFileName());
		Engine.Reset();
	}

	static GameObject Child (GameObject parent, string name, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		// The parent must not be null here, because its transform is read directly.
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}

	static AudioSource Sound (GameObject go)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		source.playOnAwake = false;
		// playOnAwake is off, so any isPlaying the tests see was started by the game's code. The
		// clip is named after its object so sounds can be told apart.
		source.clip = new AudioClip { name = go.name, length = 1f };
		return source;
	}

	// The loader object the first load brings in: Loader and BeautySalonLoader with its load sound.
	static void RegisterLoaderScene ()
	{
		Engine.RegisterScene("loader", () => {
			GameObject go = new GameObject("loader");
			go.AddComponent<Loader>();
			BeautySalonLoader salonLoader = go.AddComponent<BeautySalonLoader>();
			// loadSound is private, so it is set by reflection. If the field is renamed, GetField
			// returns null and SetValue throws.
			typeof(BeautySalonLoader).GetField("loadSound", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(salonLoader, Sound(go));
		});
	}

	// The nose prefab that Game8Step1 loads for the chosen animal.
	static void RegisterNose (AnimalType type)
	{
		// The name is the lowercased enum name plus "nose": Walrus gives "walrusnose", which
		// matches the resource path registered below.
		GameObject go = new GameObject(type.ToString().ToLower() + "nose");
		// The object is inactive, so its components don't wake while it sits registered as a
		// resource.
		go.SetActive(false);
		AnimalNose nose = go.AddComponent<AnimalNose>();
		nose.animalType = type;
		nose.embarassedSound = Sound(go);
		tk2dSprite face = Child(go, "face", Vector3.zero).AddComponent<tk2dSprite>();
		face.collection = face.gameObject.AddComponent<tk2dSpriteCollectionData>();
		face.collection.spriteCollectionName = type.ToString().ToLower() + "nose";
		Child(go, "bottommarker", Vector3.zero);
		Engine.RegisterResource("prefabs/nose/" + type.ToString().ToLower() + "nose", go);
	}

	// A nose-hair step with its own camera and the place where the nose goes.
	static GameStepInfo NoseHairStep (int id, Vector3 position)
	{
		GameObject go = new GameObject("step" + id);
		go.transform.position = position;
		go.AddComponent<Camera>();
		GameStepInfo info = go.AddComponent<GameStepInfo>();
		info.id = id;
		go.AddComponent<Game8Step1>();
		Sound(Child(go, "ScreenSparkleSound", Vector3.zero));
		// The nose's place is 0.5 below the step. The tester test expects the nose at (10, -0.5,
		// 0) for the step at x = 10.
		Child(go, "AnimalNose", new Vector3(0f, -0.5f, 0f));
		return info;
	}

	[Fact]
	public void LoadGameForAnimalLoadsTheGameWithBackButtonAndStepsThenTheLastStepLoadsTheSalon ()
	{
		Start();
		RegisterLoaderScene();
		RegisterNose(AnimalType.Walrus);
		Engine.RegisterScene("minigame8pulloutnosehair", () => NoseHairStep(0, new Vector3(10f, 0f, 0f)));
		Engine.RegisterScene("backbutton", () => new GameObject("backbutton"));
		Engine.RegisterScene("salon", () => new GameObject("salon"));

		// The remembered animal is set to match the one passed to LoadGameForAnimal, because only
		// the walrus nose resource is registered.
		BeautySalon.OverrideLastChosenAnimalType(AnimalType.Walrus);
		BeautySalonLoader.LoadGameForAnimal(MinigameType.MiniGame8PullOutNoseHair, AnimalType.Walrus);
		Assert.True(Loader.IsLoading());
		// LoadSalon during a running load must not start another one. After both calls, only
		// loader, the minigame and backbutton have loaded, and salon is absent.
		BeautySalonLoader.LoadSalon();
		Engine.Frames(3);
		Assert.True(Loader.IsLoading());
		BeautySalonLoader.LoadSalon();
		Engine.Frames(3);

		Assert.False(Loader.IsLoading());
		Assert.Equal(new[] { "loader", "minigame8pulloutnosehair", "backbutton" }, Engine.LoadedScenes);
		Assert.Equal("minigame8pulloutnosehair", Loader.GetCurrentScene());
		// "stepmanager" is no scene builder's object. The test expects it to exist after the
		// minigame loads and to be gone once salon loads.
		GameStepManager manager = GameObject.Find("stepmanager").GetComponent<GameStepManager>();
		AnimalNose nose = UnityObjectHelper.FindObjectByType<AnimalNose>();
		Assert.Equal(AnimalType.Walrus, nose.animalType);
		Assert.True(nose.embarassedSound.isPlaying);
		Assert.Equal(new Vector3(10f, 0f, 0f), Camera.main.transform.position);

		// Step 0 is the only step, so completing it loads salon as the fourth scene while the
		// loader object stays.
		manager.StepComplete();
		Engine.Frames(3);
		Assert.Equal("salon", Engine.LoadedScenes[3]);
		Assert.Equal("salon", Loader.GetCurrentScene());
		Assert.NotNull(GameObject.Find("loader"));
		Assert.Null(GameObject.Find("stepmanager"));
	}

	[Fact]
	public void MiniGameTesterRunsTheStepsFromStartAtStepWithThePreparersAnimal ()
	{
		Start();
		MiniGameTester.allowTesters = true;
		RegisterNose(AnimalType.Sheep);
		// The steps are created out of id order (2, 0, 1). The test expects the run to start at
		// step 1 and for StepComplete to move on to step 2 at x = 20.
		GameStepInfo step2 = NoseHairStep(2, new Vector3(20f, 0f, 0f));
		NoseHairStep(0, new Vector3(0f, 0f, 0f));
		GameStepInfo step1 = NoseHairStep(1, new Vector3(10f, 0f, 0f));
		GameObject tester = new GameObject("tester");
		tester.AddComponent<MiniGameTester>().startAtStep = step1;
		BeautySalonMinigameTestPreparer preparer = tester.AddComponent<BeautySalonMinigameTestPreparer>();
		preparer.animalType = AnimalType.Sheep;
		preparer.animalGender = Gender.Female;

		// No scene is loaded: the tester works on the steps already present, and LoadedScenes is
		// still empty at the end.
		Engine.Frames(2);
		Assert.Equal(AnimalType.Sheep, BeautySalon.GetLastChosenAnimalType());
		Assert.Equal(Gender.Female, BeautySalon.GetLastChosenAnimalGender());
		AnimalNose nose = UnityObjectHelper.FindObjectByType<AnimalNose>();
		Assert.Equal(AnimalType.Sheep, nose.animalType);
		Assert.Equal(new Vector3(10f, -0.5f, 0f), nose.transform.position);
		Assert.Equal(new Vector3(10f, 0f, 0f), Camera.main.transform.position);
		Assert.False(step1.camera.enabled);

		UnityObjectHelper.FindObjectByType<GameStepManager>().StepComplete();
		Engine.Frame();
		Assert.Equal(new Vector3(20f, -0.5f, 0f), nose.transform.position);
		Assert.Equal(step2.transform.position, Camera.main.transform.position);
		Assert.True(UnityObjectHelper.FindObjectByType<GameStepManager>().IsAtLastStep());
		Assert.Empty(Engine.LoadedScenes);
	}

	// The intro as far as its music goes: the manager with the children it looks up.
	static void BuildIntro ()
	{
		GameObject go = new GameObject("intro");
		go.AddComponent<Animation>();
		foreach (string name in new[] { "playbutton", "cushion", "paintSound", "happySound", "curiousSound", "magicalSound" })
			Sound(Child(go, name, Vector3.zero));
		Child(go, "obbdownloader", Vector3.zero).AddComponent<OBBDownloader>();
		go.AddComponent<IntroManager>();
	}

	[Fact]
	public void EachSceneGetsItsMusicAtTheMusicVolume ()
	{
		Start();
		RegisterLoaderScene();
		Engine.RegisterScene("intro", BuildIntro);
		Engine.RegisterScene("salon", () => new GameObject("salon"));
		Engine.RegisterScene("minigame4shavebeard", () => new GameObject("minigame4shavebeard"));
		Engine.RegisterScene("backbutton", () => new GameObject("backbutton"));
		Engine.RegisterScene("ParentsPage", () => new GameObject("parents"));
		Engine.RegisterResource("music/main background music", new AudioClip { name = "main background music", length = 60f });
		// Music is enabled before the first scene, so the splash music is expected at volume 0.35.
		new CsBeautySalonConnector().SetMusicEnabled(true);

		Application.LoadLevel("intro");
		Engine.Frame();
		AudioSource music = GameObject.Find("splash screen music").GetComponent<AudioSource>();
		Assert.Equal(0.35f, music.volume, 3);

		BeautySalonLoader.LoadSalon();
		Engine.Frames(5);
		Assert.Null(GameObject.Find("splash screen music"));
		// The same AudioSource object carries over into the salon. It is renamed after its new
		// clip rather than replaced.
		Assert.Same(music.gameObject, GameObject.Find("main background music"));
		Assert.Equal("main background music", music.clip.name);
		Assert.True(music.isPlaying);

		BeautySalonLoader.LoadGameForAnimal(MinigameType.MiniGame4ShaveBeard, AnimalType.Bear);
		Engine.Frames(2);
		string clip = BeautySalonMusicSupplier.GetLastSuppliedClipname();
		// The supplier picks one of two game clips, so either is accepted, and the object is
		// expected to take that clip's name.
		Assert.Contains(clip, new[] { "game background music 1", "game background music 2" });
		Assert.Equal(clip, music.gameObject.name);

		new CsBeautySalonConnector().SetMusicEnabled(false);
		// Turning music off drops the volume to 0, and turning it back on restores 0.35.
		Assert.Equal(0f, music.volume);
		new CsBeautySalonConnector().SetMusicEnabled(true);
		Assert.Equal(0.35f, music.volume, 3);

		new CsBeautySalonConnector().OpenParentsPage();
		Engine.Frames(2);
		Assert.Equal("main background music", music.gameObject.name);
	}

	[Fact]
	public void ParentsPageSettingsAreSavedAndAppliedAndItsPagesLoad ()
	{
		Start();
		RegisterLoaderScene();
		foreach (string scene in new[] { "ParentsPage", "CsParentsPageLandscape", "CsParentsPagePortrait", "intro" })
			Engine.RegisterScene(scene, () => new GameObject("page"));
		GameObject effect = new GameObject("effect");
		// Volume 1 makes the later 0 show that AudioVolumeControl applied the sound setting.
		Sound(effect).volume = 1f;
		effect.AddComponent<AudioVolumeControl>();
		Engine.Frame();

		ICsConnector connector = new CsBeautySalonConnector();
		connector.SetSoundEnabled(false);
		connector.SetShowPromotion(false);
		Assert.Equal(0f, effect.audio.volume);
		Assert.False(connector.GetSoundEnabled());
		// The reset leaves the environment variable, and so the prefs file, untouched. The
		// defaults of 1 below therefore only give 0 if the values were really saved.
		Engine.Reset();
		Assert.Equal(0, PlayerPrefs.GetInt("soundenabled", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("showpromotion", 1));
		connector.SetSoundEnabled(true);
		connector.SetShowPromotion(true);
		// The default here is 0, so reading 1 proves the write.
		Assert.Equal(1, PlayerPrefs.GetInt("soundenabled", 0));

		RegisterLoaderScene();
		foreach (string scene in new[] { "ParentsPage", "CsParentsPageLandscape", "CsParentsPagePortrait", "intro" })
			Engine.RegisterScene(scene, () => new GameObject("page"));
		Assert.False(connector.IsApplicationBusy());
		connector.OpenParentsPage();
		// The connector reports busy from the call until the page has loaded, within four frames.
		Assert.True(connector.IsApplicationBusy());
		Engine.Frames(4);
		Assert.False(connector.IsApplicationBusy());
		connector.OpenParentsPageLandscape();
		Engine.Frames(3);
		connector.OpenParentsPagePortrait();
		Engine.Frames(3);
		connector.CloseParentsPage();
		Engine.Frames(3);
		// The first load brings in "loader", then each page in call order. CloseParentsPage is
		// expected to load "intro".
		Assert.Equal(new[] { "loader", "ParentsPage", "CsParentsPageLandscape", "CsParentsPagePortrait", "intro" }, Engine.LoadedScenes);
		Assert.False(connector.HasInAppPurchase());
		Assert.False(connector.GetInAppPurchaseEnabled());
	}
}
