/*
 * Checks the game's test scenes and helpers, then the touch rule the test buttons share. Each test
 * starts from Begin, either directly or through a scene helper, and builds its objects with the
 * TestKit builders. It then drives them frame by frame through Engine with simulated mouse
 * touches. Results are read from which children have a positive scale, which clips are current or
 * playing, what listeners recorded and what Engine.Log holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestKit;

// Test scenes and helpers with a public purpose (JOBS.md D 51-55, E 56-62), then the rules they rest on.
public class TestScenesAndHelpersTests
{
	// Hears what the test buttons dispatch (nothing in the game listens to CheckButton).
	class Heard : MonoBehaviour
	{
		public List<object> got = new List<object>();
		void ButtonPressed () { got.Add("ButtonPressed"); }
		/// <summary>
		/// The state itself is recorded, so a test can tell which AnimalTestButton dispatched.
		/// </summary>
		void AnimalTestButtonPressed (TestStates s) { got.Add(s); }
	}

	// A test button at z 1: a detector, a box collider of the default size and, for AnimalTestButton, a mesh.
	static T Button<T> (string name, Vector3 position, Vector3 meshSize = default(Vector3)) where T : Component
	{
		GameObject go = Child(null, name, position);
		// A zero meshSize, the default, adds no MeshFilter. With a mesh, its bounds decide where a
		// tap counts, as the last test checks.
		if (meshSize != Vector3.zero)
			go.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, meshSize) };
		go.AddComponent<BoxCollider>();
		go.AddComponent<UnityInputDetectorBehaviour>();
		return go.AddComponent<T>();
	}

	// ---- 51: HeadTest with AnimalTestButton ----

	static bool Shown (Transform t) { return t.lossyScale.x > 0f; }

	/// <summary>
	/// Joins the shown children's names with "+", or gives "-" when none shows; a left eye showing
	/// open and wink gives "open+wink".
	/// </summary>
	static string Shown (Transform parent, params string[] names)
	{
		// A child counts as hidden when its world x scale is not positive, as when a parent is
		// scaled to zero.
		string s = string.Join("+", names.Where(n => Shown(parent.Find(n))));
		return s == "" ? "-" : s;
	}

	// "mouth left-eye right-eye eyeballs left-hand-clip" as the head shows it now.
	static string Face (Transform head)
	{
		Transform eyes = head.Find("head/eyes");
		string[] eye = { "closed", "open", "wink", "sneeze-1", "sneeze-2" };
		string balls = "";
		// Each shown eyeball group gets L and R for its shown sides, so "normalR" means only the
		// right normal eyeball shows.
		foreach (string g in new[] { "normal", "down", "middle" })
			if (Shown(eyes.Find("eyeballs/" + g)))
				balls += (balls == "" ? "" : "+") + g + (Shown(eyes.Find("eyeballs/" + g + "/left")) ? "L" : "") + (Shown(eyes.Find("eyeballs/" + g + "/right")) ? "R" : "");
		// Only the left hand is read: its clip name while it plays, else "-".
		Animation hand = head.Find("hands/lefthand").animation;
		return Shown(head.Find("head/mouth"), "normal", "sniff", "happy", "sneeze-open", "sneeze-close") + " " + Shown(eyes.Find("left"), eye)
			+ " " + Shown(eyes.Find("right"), eye) + " " + (balls == "" ? "-" : balls) + " " + (hand.isPlaying ? hand.clip.name : "-");
	}

	// The head test scene: the loaded head, its place (head aligned by its bottom) and a button per TestStates.
	static Dictionary<TestStates, GameObject> HeadScene (out AnimalHead head)
	{
		Begin();
		Head(AnimalType.Bear);
		head = AnimalHead.LoadHead(AnimalType.Bear);
		HeadTest test = new GameObject("headtest").AddComponent<HeadTest>();
		// The place's y of -0.7 matches the prefab's bottommarker at -0.7, so aligning by the
		// bottom puts the head origin at (0, 0, 2).
		test.animalPlace = Child(null, "animalplace", new Vector3(0f, -0.7f, 2f)).transform;
		test.alignBottom = true;
		Dictionary<TestStates, GameObject> buttons = new Dictionary<TestStates, GameObject>();
		foreach (TestStates s in Enum.GetValues(typeof(TestStates)))
		{
			int i = (int)s;
			// Six buttons per row from x -1.1 in steps of 0.44, the first six states at y 0.85 and
			// the rest at -0.85; state 7 sits at (-0.66, -0.85, 1).
			AnimalTestButton b = Button<AnimalTestButton>(s.ToString(), new Vector3(-1.1f + 0.44f * (i % 6), i < 6 ? 0.85f : -0.85f, 1f), new Vector3(0.3f, 0.12f, 0.1f));
			b.test = s;
			buttons[s] = b.gameObject;
		}
		Engine.Frame();
		return buttons;
	}

	[Fact]
	public void HeadTestButtonsPutTheLoadedHeadIntoEachExpression ()
	{
		AnimalHead head;
		Dictionary<TestStates, GameObject> buttons = HeadScene(out head);
		Transform h = head.transform;
		Assert.Equal(new Vector3(0f, 0f, 2f), h.position);
		string normal = "normal open open normal -";
		// Normal right after Happy must give the normal face at once, before Happy's own time
		// ends.
		Tap(buttons[TestStates.Happy]);
		Tap(buttons[TestStates.Normal]);
		Assert.Equal(normal, Face(h));
		// each expression, and when the head is back to normal
		var expected = new (TestStates, string, float)[] {
			(TestStates.Happy, "happy wink wink - bearhandsup_l", 0.8f),
			(TestStates.Blink, "normal closed closed normal -", 0.6f),
			(TestStates.Wink, "normal open+wink open normalR -", 0.6f),
			(TestStates.Sniff, "sniff open open downLR -", 1.3f),
			(TestStates.Sneeze, "sneeze-close sneeze-2 sneeze-2 - -", 0.75f),
			(TestStates.Curious, "sniff open open middleLR -", 0.8f),
			(TestStates.HoldFace, "happy wink wink - bearholdface_l", 1f),
			(TestStates.HurtLeft, "sneeze-open sneeze-1 open normal+downR -", 0.5f),
			(TestStates.HurtRight, "sneeze-open open sneeze-1 normal+downL -", 0.5f) };
		// Each entry gives the face right after the tap and the seconds until it is normal again.
		foreach ((TestStates state, string face, float back) in expected)
		{
			Tap(buttons[state]);
			Assert.Equal(state + ": " + face, state + ": " + Face(h));
			Assert.Equal(state == TestStates.Sniff, h.Find("head/mouth").animation.IsPlaying("bearsniff"));
			Engine.Seconds(back - 0.1f);
			// Just before the return time, all but the hand field must still hold. The hand clips
			// last 0.5 s, so Happy's bearhandsup_l has ended by 0.7 s.
			Assert.StartsWith(state + ": " + face.Substring(0, face.LastIndexOf(' ')), state + ": " + Face(h));
			Engine.Seconds(0.1f);
			Assert.Equal(state + ": " + normal, state + ": " + Face(h));
		}
		Transform eyes = h.Find("head/eyes/following");
		Tap(buttons[TestStates.SetLookAt]);
		Engine.Seconds(2f);
		// After two seconds of SetLookAt the following eyes sit 0.1 units from their local origin,
		// compared to three decimals.
		Assert.Equal(0.1f, eyes.localPosition.magnitude, 3);
		Tap(buttons[TestStates.ClearLookAt]);
		Assert.Contains("ClearLookAt", Engine.Log);
		// cleared, the eyes follow the finger again
		Press(new Vector3(-0.6f, 0.3f, 2f));
		Engine.Seconds(1f);
		// The press is at x -0.6, so following the finger moves the eyes left, below -0.05, within
		// a second.
		Assert.True(eyes.localPosition.x < -0.05f);
	}

	// ---- 52: PandaTest with PandaButton ----

	static string Clip (GameObject panda, string path)
	{
		tk2dAnimatedSprite s = panda.transform.Find(path).GetComponent<tk2dAnimatedSprite>();
		// clipId indexes anim.clips, giving the clip the sprite is on now.
		return s.anim.clips[s.clipId].name;
	}

	static GameObject PandaScene (out Dictionary<PandaStates, GameObject> buttons)
	{
		Begin();
		Scenes.PandaObject();
		new GameObject("pandatest").AddComponent<PandaTest>();
		buttons = new Dictionary<PandaStates, GameObject>();
		foreach (PandaStates s in Enum.GetValues(typeof(PandaStates)))
		{
			PandaButton b = Button<PandaButton>(s.ToString(), new Vector3(-1f + 0.5f * (int)s, -0.8f, 1f));
			// At 0.3 scale each button's default-sized box collider stays inside the 0.5 spacing,
			// so neighbours don't overlap.
			b.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
			b.pandaState = s;
			buttons[s] = b.gameObject;
		}
		Engine.Frame();
		return GameObject.Find("panda");
	}

	[Fact]
	public void PandaTestButtonsPutThePandaIntoEachPose ()
	{
		Dictionary<PandaStates, GameObject> buttons;
		GameObject panda = PandaScene(out buttons);
		Func<string> pose = () => Clip(panda, "Body/Arms") + " " + Clip(panda, "Head/Mouth") + " " + Clip(panda, "Head/Eyes/RightEye/EyeAnimation");
		// Without any tap the panda already shows the idle2 pose that Idle2 gives.
		Assert.Equal("idle2 idle idleEye-right", pose());
		Tap(buttons[PandaStates.Idle]);
		Assert.Equal("idle idle idleEye-right", pose());
		Tap(buttons[PandaStates.Idle2]);
		Assert.Equal("idle2 idle idleEye-right", pose());
		Tap(buttons[PandaStates.ArmsFolded]);
		Assert.Equal("idle2 idle idleEye-right", pose());
		Tap(buttons[PandaStates.ArmsOpen]);
		Assert.Equal("armsopen armsopen idleEye-right", pose());
		// ArmsOpen changes arms and mouth and also plays the Head animation.
		Assert.True(panda.transform.Find("Head").animation.isPlaying);
		Tap(buttons[PandaStates.ArmsFoldedAndWink]);
		// ArmsFoldedAndWink right after ArmsOpen changes nothing; 0.7 s later the same tap gives
		// the folded wink pose.
		Assert.Equal("armsopen armsopen idleEye-right", pose());
		Engine.Seconds(0.7f);
		Tap(buttons[PandaStates.ArmsFoldedAndWink]);
		Assert.Equal("idle wink winkEye", pose());
	}

	// ---- 55: CheckButton ----

	[Fact]
	public void CheckButtonTouchedDispatchesButtonPressedToItsListeners ()
	{
		Begin();
		CheckButton check = Button<CheckButton>("check", new Vector3(0f, 0f, 1f));
		Heard heard = new GameObject("listener").AddComponent<Heard>();
		check.AddEventListener(heard.gameObject);
		Engine.Frame();
		// A press alone, with no release, already dispatches ButtonPressed once.
		Press(Vector3.zero);
		Assert.Equal(new object[] { "ButtonPressed" }, heard.got);
	}

	// ---- 56: LanguageManager ----

	static int told;

	// The language files in Resources, and LanguageManager as at the app's start.
	static void Languages ()
	{
		Begin();
		// Lines are key,value; a "|" inside a value comes back as ",", so "Hallo|Welt" reads
		// "Hallo,Welt".
		Engine.RegisterResource("language/English", new TextAsset("hello,Hello|World,\r\nbye,Goodbye"));
		Engine.RegisterResource("language/German", new TextAsset("hello,Hallo|Welt,\r\nbye,Tschuess"));
		// Its keys are served as snippets beside the loaded language's own: lang-de gives
		// "Deutsch" under German.
		Engine.RegisterResource("language/languages", new TextAsset("\r\nlang-en,English,\r\nlang-de,Deutsch"));
		foreach (string f in new[] { "listeners", "lookup", "currentLanguage" })
		{
			FieldInfo field = typeof(LanguageManager).GetField(f, BindingFlags.NonPublic | BindingFlags.Static);
			// LanguageManager's private statics are reset to their defaults (null for references)
			// so each test starts as the app does.
			field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
		}
		told = 0;
	}

	static void Told () { told++; }

	[Fact]
	public void LanguageManagerLoadsTheLanguagesTextTellsItsListenersAndGivesSnippets ()
	{
		Languages();
		LanguageManager.AddListener(Told);
		// Added twice, the same listener is still told only once per load.
		LanguageManager.AddListener(Told);
		LanguageManager.Load(SystemLanguage.German);
		Assert.Equal(1, told);
		Assert.Equal(SystemLanguage.German, LanguageManager.GetLoadedLanguage());
		Assert.Equal("Hallo,Welt", LanguageManager.GetSnippet("hello"));
		Assert.Equal("Tschuess", LanguageManager.GetSnippet("bye"));
		Assert.Equal("Deutsch", LanguageManager.GetSnippet("lang-de"));
		LanguageManager.Load(SystemLanguage.English);
		Assert.Equal(2, told);
		Assert.Equal("Hello,World", LanguageManager.GetSnippet("hello"));
	}

	[Fact]
	public void ALanguageWithoutTextGetsEnglishAndTheSameLanguageIsNotLoadedTwice ()
	{
		Languages();
		LanguageManager.AddListener(Told);
		LanguageManager.Load(SystemLanguage.English);
		Assert.Equal(1, told);
		Assert.Equal("Goodbye", LanguageManager.GetSnippet("bye"));
		LanguageManager.Load(SystemLanguage.English);
		Assert.Equal(1, told);
		// French has no text: it becomes the loaded language and listeners are told, but snippets
		// come from English.
		LanguageManager.Load(SystemLanguage.French);
		Assert.Equal(2, told);
		Assert.Equal(SystemLanguage.French, LanguageManager.GetLoadedLanguage());
		Assert.Equal("Hello,World", LanguageManager.GetSnippet("hello"));
	}

	// ---- 57: AndroidFacebookLauncher ----

	[Fact]
	public void OpenUrlOffAndroidReturnsFalseAndStartsNoActivity ()
	{
		Begin();
		Assert.False(AndroidFacebookLauncher.OpenUrl("fb://profile/123"));
		Assert.DoesNotContain(Engine.Log, l => l.Contains("AndroidJava"));
	}

	// ---- 61: URLEncodedData ----

	[Fact]
	public void URLEncodedDataBuildsEscapedPairsAndParsesThemBack ()
	{
		Begin();
		URLEncodedData data = new URLEncodedData();
		data.Add("name", "Tom & Jerry");
		data.Add("path", "a=b/c");
		// Spaces become "+", and &, = and / are percent-escaped; case is ignored because hex
		// digits may come in either case.
		Assert.Equal("name=Tom+%26+Jerry&path=a%3db%2fc", data.ToString(), ignoreCase: true);
		URLEncodedData read = new URLEncodedData();
		Assert.True(read.Load(data.ToString()));
		string value;
		Assert.True(read.TryGetValue("name", out value));
		Assert.Equal("Tom & Jerry", value);
		Assert.Equal(new Dictionary<string, string> { { "name", "Tom & Jerry" }, { "path", "a=b/c" } }, read.ToDictionary());
	}

	[Fact]
	public void MalformedDataIsRefusedAndNothingOfItIsKept ()
	{
		Begin();
		// One pair lacks "=", the other has an empty key; in both, the valid a=1 is dropped as
		// well.
		foreach (string bad in new[] { "a=1&b", "a=1&=2" })
		{
			URLEncodedData data = new URLEncodedData();
			Assert.False(data.Load(bad));
			Assert.Empty(data.ToDictionary());
		}
		Assert.Equal(2, Engine.Log.Count(l => l.StartsWith("Error: Url encoded data malformed")));
	}

	// ---- 62: VectrosityLineDrawer and VectrosityGameObjectLineDrawer ----

	static VectorLine Line (Component c) { return Get<VectorLine>(c.GetComponent<VectrosityLineDrawer>(), "lineGraphic"); }

	[Fact]
	public void TheLineFollowsTheObjectPointByPoint ()
	{
		Begin();
		GameObject pen = Child(null, "pen", new Vector3(0f, 0f, 1f));
		VectrosityGameObjectLineDrawer drawer = pen.AddComponent<VectrosityGameObjectLineDrawer>();
		drawer.StartDrawing();
		Vector3[] path = { new Vector3(0f, 0f, 1f), new Vector3(0.2f, 0f, 1f), new Vector3(0.2f, 0.3f, 1f), new Vector3(-0.4f, 0.3f, 1f) };
		// Each position, held for 0.2 s, becomes one point in both GetPoints and the VectorLine's
		// drawnPoints.
		foreach (Vector3 p in path)
		{
			pen.transform.position = p;
			Engine.Seconds(0.2f);
		}
		Assert.Equal(path, pen.GetComponent<VectrosityLineDrawer>().GetPoints());
		Assert.Equal(path, Line(pen.transform).drawnPoints);
		Color red = new Color(1f, 0f, 0f, 1f);
		drawer.SetColor(red);
		Assert.Equal(Enumerable.Repeat(red, 4), Line(pen.transform).lineColors);
	}

	[Fact]
	public void TheDrawerSamplesItsInputEveryDrawIntervalOnlyWhenItMovedAndUntilStopped ()
	{
		Begin();
		VectrosityLineDrawer drawer = Child(null, "drawer", new Vector3(0f, 0f, 1f)).AddComponent<VectrosityLineDrawer>();
		Vector3 input = Vector3.zero;
		drawer.lineInput = () => input;
		drawer.StartDrawing();
		for (int i = 0; i < 30; i++)
		{
			input.x += 0.03f;
			Engine.Frame();
		}
		List<Vector3> points = drawer.GetPoints();
		// The input moves 0.03 a frame for 30 frames; 7 to 10 points allows for how frames fall
		// against the draw interval.
		Assert.InRange(points.Count, 7, 10);
		// The point keeps the input's x and y, but its z is 1, the drawer's depth, where the
		// input's z is 0.
		Assert.Equal(new Vector3(points[0].x, 0f, 1f), points[0]);
		Engine.Seconds(0.2f);
		points = drawer.GetPoints();
		Engine.Seconds(0.5f);
		// With the input standing still, 0.5 s adds no points.
		Assert.Equal(points, drawer.GetPoints());
		drawer.StopDrawing();
		input.y = 0.5f;
		Engine.Seconds(0.5f);
		// After StopDrawing, even a moved input adds nothing.
		Assert.Equal(points, drawer.GetPoints());
		drawer.Clear();
		Assert.Null(Line(drawer));
	}

	// ---- the touch rules the test buttons rest on ----

	[Fact]
	public void ATestButtonDispatchesOnlyForAPressAndReleaseOnItsOwnMesh ()
	{
		Begin();
		AnimalTestButton a = Button<AnimalTestButton>("a", new Vector3(-0.5f, 0f, 1f), new Vector3(0.2f, 0.2f, 0.1f));
		AnimalTestButton b = Button<AnimalTestButton>("b", new Vector3(0.5f, 0f, 1f), new Vector3(0.2f, 0.2f, 0.1f));
		b.test = TestStates.Wink;
		Heard heard = new GameObject("listener").AddComponent<Heard>();
		a.AddEventListener(heard.gameObject);
		b.AddEventListener(heard.gameObject);
		Engine.Frame();
		Press(a.transform.position);
		// A press on a released over b dispatches nothing from either.
		MoveTo(b.transform.position);
		Release();
		// A tap 0.2 right of b falls outside its 0.2-wide mesh; 0.08 right is inside, and only
		// that tap dispatches b's Wink.
		Tap(b.transform.position + new Vector3(0.2f, 0f, 0f));
		Assert.Empty(heard.got);
		Tap(b.transform.position + new Vector3(0.08f, 0f, 0f));
		Assert.Equal(new object[] { TestStates.Wink }, heard.got);
	}
}
