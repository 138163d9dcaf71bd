using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// Shared builders for the tests: a fresh engine, touches, the animal head prefab, the panda hand,
// next button and end particles, and minigame steps run the way the game runs them.
// Layout: step cameras look along +z from z=0 (orthographic size 1, so the view is 2.67 x 2 units);
// tools sit at z=1, the head and its colliders at z=2.
public static class TestKit
{
	static Camera kitCamera;
	static Vector3 mouse;

	// A fresh engine with its own PlayerPrefs file and an orthographic MainCamera at the origin.
	public static void Begin ()
	{
		// A new temp file per call keeps PlayerPrefs written by one test out of the next; it is
		// set before Engine.Reset.
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS_PATH", Path.GetTempFileName());
		Engine.Reset();
		MiniGameTester.allowTesters = true;
		// Clears an exclusive camera left over from an earlier test, which would otherwise be the
		// only one taking input.
		UnityInputDetectorBehaviour.SetExclusiveCamera(null);
		kitCamera = new GameObject("camera").AddComponent<Camera>();
		kitCamera.orthographic = true;
		kitCamera.orthographicSize = 1f;
		// The tag makes this the Camera.main that ScreenOf and the touch helpers go through.
		kitCamera.tag = "MainCamera";
		mouse = Vector3.zero;
	}

	// Creates the missing parts of "a/b/c" under parent (null: a root) and returns the last.
	public static GameObject Child (GameObject parent, string path, Vector3 localPosition = default(Vector3))
	{
		Transform t = parent != null ? parent.transform : null;
		foreach (string name in path.Split('/'))
		{
			// Existing parts are reused, so paths sharing a prefix ("a/b", "a/c") build one tree.
			Transform next = t != null ? t.Find(name) : null;
			if (next == null)
			{
				next = new GameObject(name).transform;
				next.parent = t;
				next.localPosition = Vector3.zero;
			}
			t = next;
		}
		// Only the last part gets localPosition, and it is set even when that part already
		// existed.
		t.localPosition = localPosition;
		return t.gameObject;
	}

	// A prefab asset (not in the scene; Instantiate gives active copies): built inactive, then registered.
	public static GameObject Asset (string path, Action<GameObject> build)
	{
		// Named after the last path segment, e.g. "prefabs/heads/cat" gives "cat"; a path without
		// '/' is used whole.
		GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		// Inactive before build, so components added to the prefab don't wake up on it.
		go.SetActive(false);
		build(go);
		Engine.RegisterResource(path, go);
		return go;
	}

	public static void Set (object target, string field, object value)
	{
		// Throws if the field doesn't exist; private fields declared on a base class aren't found.
		target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
	}

	public static T Get<T> (object target, string field)
	{
		return (T)target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
	}

	// A silent sound that "plays" for its length; not on awake.
	public static AudioSource Sound (GameObject go, float length = 1f)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		source.playOnAwake = false;
		source.clip = new AudioClip { name = go.name, length = length };
		return source;
	}

	public static AnimationClip Clip (string name, float length, string eventName = null, float eventTime = -1f, WrapMode mode = WrapMode.Once)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length, wrapMode = mode };
		if (eventName != null)
			clip.AddEvent(new AnimationEvent { functionName = eventName, time = eventTime < 0f ? length : eventTime });
		return clip;
	}

	// An Animation with the clips (the first is the default clip); it doesn't play on its own.
	public static Animation Anim (GameObject go, params AnimationClip[] clips)
	{
		// Reuses an existing Animation, so calling this twice adds clips to it.
		Animation anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		anim.playAutomatically = false;
		foreach (AnimationClip c in clips)
			anim.AddClip(c, c.name);
		// The first clip becomes the default only if none is set yet.
		if (clips.Length > 0 && anim.clip == null)
			anim.clip = clips[0];
		return anim;
	}

	// A blank 2D Toolkit sprite (with a renderer) whose collection holds the names (the first is shown).
	public static tk2dSprite Sprite (GameObject go, params string[] names)
	{
		go.AddComponent<MeshRenderer>();
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		sprite.collection = go.AddComponent<tk2dSpriteCollectionData>();
		sprite.collection.spriteCollectionName = go.name;
		// With no names, the collection holds one definition named after the object.
		sprite.collection.spriteDefinitions = Array.ConvertAll(names.Length > 0 ? names : new[] { go.name }, n => new tk2dSpriteDefinition { name = n });
		return sprite;
	}

	// A blank animated sprite with the named clips (one frame each, played once).
	public static tk2dAnimatedSprite AnimatedSprite (GameObject go, params string[] clips)
	{
		go.AddComponent<MeshRenderer>();
		tk2dAnimatedSprite sprite = go.AddComponent<tk2dAnimatedSprite>();
		sprite.collection = go.AddComponent<tk2dSpriteCollectionData>();
		sprite.collection.spriteDefinitions = new[] { new tk2dSpriteDefinition { name = go.name } };
		sprite.anim = go.AddComponent<tk2dSpriteAnimation>();
		sprite.anim.clips = Array.ConvertAll(clips, n => new tk2dSpriteAnimationClip {
			name = n, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once, fps = 10f,
			frames = new[] { new tk2dSpriteAnimationFrame { spriteCollection = sprite.collection } } });
		return sprite;
	}

	public static BoxCollider Box (GameObject go, Vector3 size, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	// A trigger box on its own kinematic rigidbody, with a ColliderEventListener (the tool's script adds itself).
	public static GameObject Trigger (GameObject parent, string name, Vector3 localPosition, Vector3 size)
	{
		GameObject go = Child(parent, name, localPosition);
		Box(go, size, true);
		// The kinematic rigidbody lets the trigger raise events without physics moving it.
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		go.AddComponent<ColliderEventListener>();
		return go;
	}

	// A renderer showing a w x h texture filled with one colour over a world box of the given size.
	public static MeshRenderer TexturedPlane (GameObject go, int w, int h, Color fill, Vector2 size)
	{
		// The mesh has no vertices; only its bounds give the plane its world size.
		go.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0f)) };
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		Texture2D tex = new Texture2D(w, h);
		Color[] pixels = new Color[w * h];
		for (int i = 0; i < pixels.Length; i++)
			pixels[i] = fill;
		tex.SetPixels(pixels);
		r.sharedMaterial = new Material(Shader.Find("Unlit/Transparent")) { mainTexture = tex };
		return r;
	}

	public static Texture2D Brush (int size)
	{
		Texture2D tex = new Texture2D(size, size);
		Color[] pixels = new Color[size * size];
		for (int i = 0; i < pixels.Length; i++)
			pixels[i] = Color.white;
		tex.SetPixels(pixels);
		return tex;
	}

	// ---- Touches (mouse button 0) at world points, through Camera.main ----

	public static Vector3 ScreenOf (Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

	public static void Press (Vector3 world)
	{
		mouse = ScreenOf(world);
		Engine.SetMouse(mouse, true);
		Engine.Frame();
	}

	// Moves the pressed mouse to the world point in equal steps, one frame each.
	public static void MoveTo (Vector3 world, int steps = 1)
	{
		// Interpolates in screen space from the last pointer position; with steps 5 the moves land
		// at 20%, 40%... 100% of the way. steps 0 moves nothing.
		Vector3 from = mouse, to = ScreenOf(world);
		for (int i = 1; i <= steps; i++)
		{
			mouse = Vector3.Lerp(from, to, (float)i / steps);
			Engine.SetMouse(mouse, true);
			Engine.Frame();
		}
	}

	public static void Release ()
	{
		// Releases wherever the last Press or MoveTo left the pointer.
		Engine.SetMouse(mouse, false);
		Engine.Frame();
	}

	public static void Tap (Vector3 world)
	{
		Press(world);
		Release();
	}

	public static void Tap (GameObject go) { Tap(go.transform.position); }

	public static void Drag (Vector3 from, Vector3 to, int steps = 5)
	{
		Press(from);
		MoveTo(to, steps);
		Release();
	}

	// ---- Shared props ----

	// The head prefab "prefabs/heads/<type>" with every child AnimalHead, AnimalEyes, AnimalMouth and AnimalHands
	// look up (head at its origin, about 1.2 x 1.4 units): face colliders per minigame, sounds, hand animations.
	// extra(prefab) may add more children before it is registered.
	public static GameObject Head (AnimalType type, Action<GameObject> extra = null)
	{
		string t = type.ToString().ToLower();
		return Asset("prefabs/heads/" + t, go => {
			AnimalHead head = go.AddComponent<AnimalHead>();
			head.animalType = type;
			// Every public AudioSource field of AnimalHead gets its own silent sound under
			// "sounds/<field name>".
			foreach (FieldInfo f in typeof(AnimalHead).GetFields())
				if (f.FieldType == typeof(AudioSource))
					f.SetValue(head, Sound(Child(go, "sounds/" + f.Name)));
			Child(go, "normalmarker");
			Child(go, "bottommarker", new Vector3(0f, -0.7f, 0f));
			GameObject face = Child(go, "head/headsprite", new Vector3(0f, 0.25f, 0f));
			Sprite(face, t + "head");
			Box(face, new Vector3(1f, 0.7f, 0.2f));
			GameObject eyes = Child(go, "head/eyes", new Vector3(0f, 0.3f, -0.01f));
			foreach (string side in new[] { "left", "right" })
			{
				foreach (string state in new[] { "closed", "open", "wink", "sneeze-1", "sneeze-2" })
					Child(eyes, side + "/" + state);
				foreach (string look in new[] { "normal", "down", "middle" })
					Child(eyes, "eyeballs/" + look + "/" + side);
			}
			Child(eyes, "following").AddComponent<FingerFollowingEyeBalls>();
			eyes.AddComponent<AnimalEyes>();
			GameObject mouth = Child(go, "head/mouth", new Vector3(0f, -0.1f, -0.01f));
			foreach (string m in new[] { "normal", "sniff", "happy", "sneeze-open", "sneeze-close" })
				Sprite(Child(mouth, m), t + "-mouth-" + m);
			Anim(mouth, Clip(t + "sniff", 1f));
			mouth.AddComponent<AnimalMouth>();
			GameObject hands = Child(go, "hands", new Vector3(0f, -0.6f, -0.02f));
			foreach (string s in new[] { "l", "r" })
				Anim(Child(hands, s == "l" ? "lefthand" : "righthand"), Clip(t + "handsup_" + s, 0.5f), Clip(t + "holdface_" + s, 0.5f));
			hands.AddComponent<AnimalHands>();
			string[] clothes = new string[6];
			for (int i = 0; i < 6; i++)
				clothes[i] = (t + "-" + (Gender)(i / 3) + "-" + (ClothesType)(i % 3)).ToLower();
			Sprite(Child(go, "body/clothes", new Vector3(0f, -0.9f, 0f)), clothes);
			GameObject objects = Child(go, "gameobjects");
			Sprite(Child(objects, "beard/beard", new Vector3(0f, -0.45f, -0.02f)), t + "beard");
			GameObject foam = Child(objects, "beard/foam", new Vector3(0f, -0.45f, -0.03f));
			TexturedPlane(foam, 32, 12, Color.white, new Vector2(0.8f, 0.3f));
			// The foam paints with an 8 x 8 white brush into its alpha, and its cut-out counter
			// follows what has been painted away.
			foam.AddComponent<Painting>().stamp = Brush(8);
			foam.GetComponent<Painting>().modifyAlpha = true;
			foam.AddComponent<PaintingCutOutCounter>();
			foam.AddComponent<TexturePlane>();
			GameObject mask = Child(objects, "facepaintingmask", new Vector3(0f, 0.1f, -0.04f));
			// The face-painting mask starts fully transparent.
			TexturedPlane(mask, 32, 32, new Color(1f, 1f, 1f, 0f), new Vector2(1f, 1f));
			mask.AddComponent<Painting>();
			mask.AddComponent<TexturePlane>();
			Sprite(Child(objects, "jewelry/necklace/necklaceSprite", new Vector3(0f, -0.75f, -0.02f)), t + "necklace");
			Sprite(Child(objects, "blackeyes/blackeyeLeft", new Vector3(-0.2f, 0.3f, -0.02f)), "blackeye");
			Sprite(Child(objects, "blackeyes/blackeyeRight", new Vector3(0.2f, 0.3f, -0.02f)), "blackeye");
			for (int i = 1; i <= 3; i++)
				Sprite(Child(objects, "washingface/facedirts/dirt" + i, new Vector3(0.2f * i - 0.4f, 0f, -0.02f)), "dirt" + i);
			Areas(objects, "washingface/washingcolliders", "leftcheek", -0.3f, -0.05f, 0.4f, 0.4f, "rightcheek", 0.3f, -0.05f, 0.4f, 0.4f);
			Areas(objects, "washingface/waterdripcolliders", "forehead", 0f, 0.45f, 0.6f, 0.15f, "chin", 0f, -0.45f, 0.6f, 0.15f);
			for (int i = 0; i < 5; i++)
				Areas(objects, "shavingcolliders/beardcolliders", "beard" + i, 0.15f * i - 0.3f, -0.45f, 0.1f, 0.1f);
			Areas(objects, "shavingcolliders/facecolliders", "leftcheek", -0.35f, 0.05f, 0.2f, 0.2f, "rightcheek", 0.35f, 0.05f, 0.2f, 0.2f);
			Areas(objects, "facialmaskcolliders/mask", "forehead", 0f, 0.45f, 0.6f, 0.15f, "leftcheek", -0.3f, 0f, 0.3f, 0.3f, "rightcheek", 0.3f, 0f, 0.3f, 0.3f);
			Areas(objects, "facialmaskcolliders/cucumber", "lefteye", -0.2f, 0.3f, 0.15f, 0.15f, "righteye", 0.2f, 0.3f, 0.15f, 0.15f);
			Areas(objects, "jewelry/colliders", "left", -0.2f, -0.75f, 0.2f, 0.15f, "right", 0.2f, -0.75f, 0.2f, 0.15f);
			// extra runs while the prefab is still inactive and before it is registered.
			if (extra != null)
				extra(go);
		});
	}

	// Trigger boxes under gameobjects/<path>: name, x, y, width, height for each (head-local, z 0).
	static void Areas (GameObject objects, string path, params object[] a)
	{
		// Groups of five; the numbers must be float literals, as the unboxing casts throw on int
		// or double, and a length that isn't a multiple of five runs off the end.
		for (int i = 0; i < a.Length; i += 5)
			Box(Child(objects, path + "/" + a[i], new Vector3((float)a[i + 1], (float)a[i + 2], 0f)), new Vector3((float)a[i + 3], (float)a[i + 4], 0.2f), true);
	}

	// The panda hand: Sprite (renderer), Sprite/anchor where the tool goes, its two sounds, and the hand-in
	// animation (1 s, OnHandIn at 0.5 s, where it waits until Take).
	public static PandaHand PandaHand (GameObject parent, Vector3 localPosition)
	{
		GameObject go = Child(parent, "PandaHand", localPosition);
		Sprite(Child(go, "Sprite"), "pandahand");
		Child(go, "Sprite/anchor");
		Sound(Child(go, "HandInSound"));
		Sound(Child(go, "PickUpToolFromHand"));
		Anim(go, Clip("pandahandin", 1f, "OnHandIn", 0.5f));
		return go.AddComponent<PandaHand>();
	}

	// The next button: its animations, buttonSound, and "Sprite1" with a collider and input detector.
	public static NextButton NextButton (GameObject parent, Vector3 localPosition)
	{
		GameObject go = Child(parent, "NextButton", localPosition);
		Anim(go, Clip("nextbuttonanimation", 0.5f), Clip("nextbuttonclickanimation", 0.3f));
		GameObject sprite = Child(go, "Sprite1");
		Sprite(sprite, "nextbutton");
		Box(sprite, new Vector3(0.3f, 0.3f, 0.2f));
		sprite.AddComponent<UnityInputDetectorBehaviour>();
		NextButton button = go.AddComponent<NextButton>();
		button.buttonSound = Sound(Child(go, "buttonSound"));
		return button;
	}

	// End particles: two emitters, endSound and cheerSound.
	public static EndParticles EndParticles (GameObject parent, Vector3 localPosition)
	{
		GameObject go = Child(parent, "EndParticles", localPosition);
		Child(go, "stars").AddComponent<ParticleEmitter>();
		Child(go, "confetti").AddComponent<ParticleEmitter>();
		EndParticles end = go.AddComponent<EndParticles>();
		end.endSound = Sound(Child(go, "endSound"));
		end.cheerSound = Sound(Child(go, "cheerSound"));
		return end;
	}

	// ---- Minigame steps ----

	// A step: "step<id>" at (x, 0, 0) with its Camera, GameStepInfo and step script T.
	public static T Step<T> (int id, float x) where T : Component
	{
		GameObject go = new GameObject("step" + id);
		go.transform.position = new Vector3(x, 0f, 0f);
		go.AddComponent<Camera>().orthographic = true;
		go.AddComponent<GameStepInfo>().id = id;
		return go.AddComponent<T>();
	}

	// The animal chosen in the salon.
	public static void Salon (AnimalType type, Gender gender)
	{
		BeautySalon.OverrideLastChosenAnimalType(type);
		BeautySalon.OverrideLastChosenAnimalGender(gender);
	}

	// Runs the steps in the scene as BeautySalonLoader does after a load: the steps start first, then a
	// "stepmanager" with GameStepManager, Initialize(0), and a BeautySalonGameStepListener (loads the salon at the end).
	public static GameStepManager RunSteps ()
	{
		// The kit camera goes before the steps start, leaving the step cameras.
		DropKitCamera();
		// One frame so the steps start before the manager exists.
		Engine.Frame();
		GameStepManager manager = new GameObject("stepmanager").AddComponent<GameStepManager>();
		manager.Initialize(0);
		GameObject listener = new GameObject("steplistener");
		listener.AddComponent<BeautySalonGameStepListener>();
		manager.AddEventListener(listener);
		// A frame after the listener is attached, so the manager's first step runs with the
		// listener in place.
		Engine.Frame();
		return manager;
	}

	// Plays a minigame as the salon starts it: the chosen animal, BeautySalonLoader.LoadGameForAnimal through the
	// real "loader" scene (Loader + BeautySalonLoader), the minigame scene built by build, then the step manager.
	// "backbutton" and "salon" are registered as empty scenes.
	public static GameStepManager Minigame (MinigameType game, AnimalType type, Gender gender, Action build)
	{
		Engine.RegisterScene("loader", () => {
			GameObject go = new GameObject("loader");
			go.AddComponent<Loader>();
			// loadSound is set by reflection because it isn't public.
			Set(go.AddComponent<BeautySalonLoader>(), "loadSound", Sound(go));
		});
		// The minigame scene is registered under the game's name in lower case.
		Engine.RegisterScene(game.ToString().ToLower(), build);
		Engine.RegisterScene("backbutton", () => new GameObject("backbutton"));
		Engine.RegisterScene("salon", () => new GameObject("salon"));
		Salon(type, gender);
		BeautySalonLoader.LoadGameForAnimal(game, type);
		// At most ten frames for the loader to bring up the step manager, so a failed load can't
		// hang the test; without it the lookup below finds nothing.
		for (int i = 0; i < 10 && GameObject.Find("stepmanager") == null; i++)
			Engine.Frame();
		Engine.Frames(2);
		return UnityObjectHelper.FindObjectByType<GameStepManager>();
	}

	static void DropKitCamera ()
	{
		if (kitCamera != null)
		{
			// Disabled as well because Destroy only takes effect at the end of the frame, and
			// until then the camera would still count as Camera.main.
			kitCamera.enabled = false;
			UnityEngine.Object.Destroy(kitCamera.gameObject);
		}
		kitCamera = null;
	}
}
