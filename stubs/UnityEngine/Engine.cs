// Stand-in for the Unity engine: the frame loop and the host's side (Engine), plus Time, Input, Screen,
// Application, Debug, PlayerPrefs, Resources and the small platform types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour target; public string method; public double time; public float repeat; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly List<KeyValuePair<string, bool>> pendingLoads = new List<KeyValuePair<string, bool>>();
		internal static double now;

		public static List<string> LoadedScenes = new List<string>();
		public static List<string> Log = new List<string>();

		public static void Reset ()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			objects.Clear();
			destroyQueue.Clear();
			invokes.Clear();
			scenes.Clear();
			resources.Clear();
			pendingLoads.Clear();
			Physics.contacts.Clear();
			now = 0;
			Time.frameCount = 0;
			Input.Reset();
			Application.loadedLevelName = "";
			LoadedScenes.Clear();
			Log.Clear();
			PlayerPrefs.Load();
		}

		public static void Frame ()
		{
			Time.frameCount++;
			now += Time.deltaTime;
			Input.NextFrame();
			List<Component> fresh = ActiveComponents().FindAll(c => !c.started);
			foreach (bool scripts in new bool[] { false, true })
				foreach (Component c in fresh)
					if (c is MonoBehaviour == scripts && !c.started && Runs(c))
						Begin(c);
			// FixedUpdate runs exactly once per frame here, while Unity runs it as many times as
			// fixed steps fit into the frame, which can be zero or several.
			Phase("FixedUpdate");
			Physics.Step();
			Phase("Update");
			RunInvokes();
			foreach (Component c in ActiveComponents())
				if (!(c is MonoBehaviour) && (!(c is Behaviour) || ((Behaviour)c).enabled) && c.started && !c.destroyed)
					c.Advance(Time.deltaTime);
			Phase("LateUpdate");
			RunDestroys();
			RunLoads();
		}

		public static void Frames (int n)
		{
			for (int i = 0; i < n; i++)
				Frame();
		}

		public static void Seconds (float s)
		{
			double end = now + s - 1e-4;
			while (now < end)
				Frame();
		}

		public static void SetMouse (Vector3 screenPosition, bool pressed)
		{
			Input.mousePosition = screenPosition;
			Input.pressed = pressed;
		}

		public static void SetKey (KeyCode key, bool down)
		{
			if (down)
				Input.keys.Add(key);
			else
				Input.keys.Remove(key);
		}

		public static void RegisterScene (string name, Action build) { scenes[name] = build; }

		// A GameObject registered here becomes a prefab asset: out of the scene (no messages or frames, not found,
		// kept across loads) and active, so Instantiate gives active copies that wake. Build it inactive so that
		// its own scripts never wake.
		public static void RegisterResource (string path, Object asset)
		{
			resources[path] = asset;
			GameObject go = asset as GameObject;
			if (go == null)
				return;
			foreach (Transform t in go.transform.SelfAndDescendants())
				t.gameObject.isAsset = true;
			go.activeSelfFlag = true;
		}

		internal static Object LoadResource (string path)
		{
			Object o;
			return resources.TryGetValue(path, out o) && o ? o : null;
		}

		internal static void RequestLoad (string name, bool additive)
		{
			LoadedScenes.Add(name);
			if (scenes.ContainsKey(name))
				pendingLoads.Add(new KeyValuePair<string, bool>(name, additive));
			else
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
		}
		internal static bool Loading { get { return pendingLoads.Count > 0; } }

		internal static List<GameObject> SceneObjects ()
		{
			return objects.FindAll(go => !go.destroyed && !go.isAsset);
		}

		static List<Component> ActiveComponents ()
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c.awoken && !c.destroyed)
							list.Add(c);
			return list;
		}

		static bool Runs (Component c)
		{
			return !c.destroyed && c.owner.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled);
		}

		static void Begin (Component c)
		{
			c.started = true;
			if (c is MonoBehaviour)
				Messages.Call(c, "Start");
			else
				c.Begin();
		}

		static void Phase (string message)
		{
			foreach (Component c in ActiveComponents())
				if (c is MonoBehaviour && Runs(c))
				{
					if (!c.started)
						Begin(c);
					if (Runs(c))
						Messages.Call(c, message);
				}
		}

		// Awake and OnEnable, once the component's object is active.
		internal static void Wake (Component c)
		{
			if (c.awoken || c.destroyed)
				return;
			c.awoken = true;
			if (c is MonoBehaviour)
			{
				Messages.Call(c, "Awake");
				if (!c.destroyed && ((Behaviour)c).enabled && c.owner.activeInHierarchy)
					Messages.Call(c, "OnEnable");
			}
		}

		internal static void ChangeActivation (GameObject go, Action change)
		{
			List<Transform> nodes = go.transform.SelfAndDescendants();
			bool[] before = nodes.ConvertAll(t => t.gameObject.activeInHierarchy).ToArray();
			change();
			for (int i = 0; i < nodes.Count; i++)
			{
				GameObject g = nodes[i].gameObject;
				if (g.activeInHierarchy == before[i] || g.isAsset || g.destroyed)
					continue;
				foreach (Component c in g.components.ToArray())
				{
					if (c.destroyed)
						continue;
					if (!before[i] && !c.awoken)
						Wake(c);
					else if (c is MonoBehaviour && c.awoken && ((Behaviour)c).enabled)
						Messages.Call(c, before[i] ? "OnDisable" : "OnEnable");
				}
			}
		}

		internal static void DestroyNow (Object obj)
		{
			if (obj == null)
				return;
			GameObject go = obj as GameObject;
			List<Component> doomed = new List<Component>();
			if (go != null)
				foreach (Transform t in go.transform.SelfAndDescendants())
					doomed.AddRange(t.gameObject.components);
			else if (obj is Component)
				doomed.Add((Component)obj);
			foreach (Component c in doomed)
				if (c is MonoBehaviour && c.awoken && ((Behaviour)c).enabled && c.owner.activeInHierarchy && !c.destroyed)
					Messages.Call(c, "OnDisable");
			foreach (Component c in doomed)
				if (c is MonoBehaviour && c.awoken && !c.destroyed)
					Messages.Call(c, "OnDestroy");
			foreach (Component c in doomed)
				c.destroyed = true;
			if (go != null)
			{
				foreach (Transform t in go.transform.SelfAndDescendants())
				{
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
				}
				go.transform.SetParentRaw(null);
			}
			else if (obj is Component)
				((Component)obj).owner.components.Remove((Component)obj);
			obj.destroyed = true;
		}

		internal static void AddInvoke (MonoBehaviour target, string method, float time, float repeat)
		{
			if (Messages.Find(target.GetType(), method).Length == 0)
				Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
			else
				invokes.Add(new Invocation { target = target, method = method, time = now + time, repeat = repeat });
		}

		static void RunInvokes ()
		{
			List<Invocation> due = invokes.FindAll(i => i.time <= now + 1e-4);
			due.Sort((a, b) => a.time.CompareTo(b.time));
			foreach (Invocation inv in due)
			{
				if (!invokes.Contains(inv))
					continue;
				if (inv.target == null)
				{
					invokes.Remove(inv);
					continue;
				}
				if (inv.repeat >= 0f)
					inv.time = Math.Max(inv.time + inv.repeat, now + (inv.repeat > 0f ? 0 : Time.deltaTime));
				else
					invokes.Remove(inv);
				Messages.Call(inv.target, inv.method);
			}
		}

		static void RunDestroys ()
		{
			for (;;)
			{
				int i = destroyQueue.FindIndex(p => p.Value <= now + 1e-4);
				if (i < 0)
					return;
				Object o = destroyQueue[i].Key;
				destroyQueue.RemoveAt(i);
				DestroyNow(o);
			}
		}

		static void RunLoads ()
		{
			while (pendingLoads.Count > 0)
			{
				KeyValuePair<string, bool> load = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				if (!load.Value)
				{
					foreach (GameObject go in SceneObjects())
						if (go.transform.parent == null && !go.keep)
							DestroyNow(go);
					Application.loadedLevelName = load.Key;
				}
				scenes[load.Key]();
			}
		}
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.now; } }
		/// <summary>
		/// Every frame lasts exactly 1/30 s here; in Unity deltaTime is the measured length of the
		/// last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 30f; } }
		/// <summary>
		/// Fixed at 1/30 s and not settable here; Unity's default fixed step is 0.02 s, and scripts
		/// can change it.
		/// </summary>
		public static float fixedDeltaTime { get { return 1f / 30f; } }
		// Game time, so runs are repeatable.
		public static float realtimeSinceStartup { get { return (float)Engine.now; } }
		public static int frameCount { get; internal set; }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		/// <summary>
		/// Holds only a subset of Unity's KeyCode names.
		/// </summary>
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public static class Input
	{
		internal static bool pressed, wasPressed, down, up;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static Vector3 lastMouse, mouseDelta;

		public static Vector3 mousePosition { get; internal set; }
		public static bool multiTouchEnabled { get; set; }
		/// <summary>
		/// No touches ever arrive here, so touches is empty, touchCount is 0 and acceleration is
		/// zero; Unity reports real touches and tilt on devices that have them.
		/// </summary>
		public static Touch[] touches { get { return new Touch[0]; } }
		public static int touchCount { get { return 0; } }
		public static Vector3 acceleration { get { return Vector3.zero; } }

		/// <summary>
		/// Only the left button, 0, can be pressed here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton (int button) { return button == 0 && pressed; }
		public static bool GetMouseButtonDown (int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp (int button) { return button == 0 && up; }
		public static bool GetKey (KeyCode key) { return lastKeys.Contains(key); }
		public static bool GetKeyDown (KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp (KeyCode key) { return keysUp.Contains(key); }

		// "Mouse X"/"Mouse Y" are the mouse's movement this frame (Unity's sensitivity 0.1); other axes are 0.
		public static float GetAxis (string axisName)
		{
			return axisName == "Mouse X" ? mouseDelta.x * 0.1f : axisName == "Mouse Y" ? mouseDelta.y * 0.1f : 0f;
		}

		internal static void NextFrame ()
		{
			down = pressed && !wasPressed;
			up = !pressed && wasPressed;
			wasPressed = pressed;
			keysDown = new HashSet<KeyCode>(keys);
			keysDown.ExceptWith(lastKeys);
			keysUp = new HashSet<KeyCode>(lastKeys);
			keysUp.ExceptWith(keys);
			lastKeys = new HashSet<KeyCode>(keys);
			mouseDelta = mousePosition - lastMouse;
			lastMouse = mousePosition;
		}

		internal static void Reset ()
		{
			pressed = wasPressed = down = up = false;
			keys.Clear();
			lastKeys.Clear();
			keysDown.Clear();
			keysUp.Clear();
			mousePosition = lastMouse = mouseDelta = Vector3.zero;
			multiTouchEnabled = false;
		}
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
		public override string ToString () { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is fixed at 1024 by 768 here; Unity reports the real window or display size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
	}

	public enum RuntimePlatform
	{
		/// <summary>
		/// Holds only a subset of Unity's platform names.
		/// </summary>
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	// As in Unity, English is not the first value.
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown, Hungarian = Hugarian
	}

	public static class Application
	{
		// The desktop editor: the game then reads the mouse.
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
		public static bool isEditor { get { return true; } }
		/// <summary>
		/// Always English here, whatever the machine's language; Unity reports the system's
		/// language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isLoadingLevel { get { return Engine.Loading; } }

		public static void LoadLevel (string name) { Engine.RequestLoad(name, false); }
		public static void LoadLevelAdditive (string name) { Engine.RequestLoad(name, true); }
		public static void Quit () { Debug.Log("Application.Quit"); }
		/// <summary>
		/// Only logs the address here; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL (string url) { Debug.Log("Application.OpenURL " + url); }
	}

	public static class Debug
	{
		static void Write (string line)
		{
			Console.WriteLine(line);
			Engine.Log.Add(line);
		}
		public static void Log (object message) { Write(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// The context is ignored here; in Unity it links the message to that object in the editor.
		/// </summary>
		public static void Log (object message, Object context) { Log(message); }
		public static void LogWarning (object message) { Write("Warning: " + message); }
		public static void LogWarning (object message, Object context) { LogWarning(message); }
		public static void LogError (object message) { Write("Error: " + message); }
		public static void LogError (object message, Object context) { LogError(message); }
		// Lines are drawn in the editor's scene view only; nothing is drawn here.
		public static void DrawLine (Vector3 start, Vector3 end) { DrawLine(start, end, Color.white); }
		public static void DrawLine (Vector3 start, Vector3 end, Color color) { }
	}

	// Kept in a file (UNITY_PLAYERPREFS_PATH, else <LocalApplicationData>/BeautySalon/PlayerPrefs.txt), written on each change.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		static string FilePath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_PATH");
				return string.IsNullOrEmpty(p) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BeautySalon", "PlayerPrefs.txt") : p;
			}
		}

		static PlayerPrefs () { Load(); }

		internal static void Load ()
		{
			values.Clear();
			if (!File.Exists(FilePath))
				return;
			foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
			{
				string[] f = line.Split('\t');
				if (f.Length != 3)
					continue;
				string key = Unescape(f[1]), v = Unescape(f[2]);
				values[key] = f[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : f[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
			}
		}

		public static void Save ()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values)
				sb.Append(kv.Value is int ? "i" : kv.Value is float ? "f" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t')
					.Append(Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))).Append('\n');
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
		}

		static string Escape (string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape (string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else
					sb.Append(s[i]);
			}
			return sb.ToString();
		}

		static void Set (string key, object value)
		{
			values[key] = value;
			Save();
		}
		static T Get<T> (string key, T defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static void SetInt (string key, int value) { Set(key, value); }
		public static void SetFloat (string key, float value) { Set(key, value); }
		public static void SetString (string key, string value) { Set(key, value); }
		public static int GetInt (string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat (string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString (string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static bool HasKey (string key) { return values.ContainsKey(key); }
		public static void DeleteKey (string key)
		{
			values.Remove(key);
			Save();
		}
		public static void DeleteAll ()
		{
			values.Clear();
			Save();
		}
	}

	public static class Resources
	{
		public static Object Load (string path) { return Engine.LoadResource(path); }
		public static Object Load (string path, Type systemTypeInstance)
		{
			Object o = Engine.LoadResource(path);
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
		public static T Load<T> (string path) where T : Object { return Load(path, typeof(T)) as T; }
	}

	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset () : this("") { }
		public TextAsset (string text) { content = text; }
		public string text { get { return content; } }
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(content); } }
		public override string ToString () { return content; }
	}

	public enum iPhoneGeneration
	{
		Unknown, iPhone, iPhone3G, iPhone3GS, iPodTouch1Gen, iPodTouch2Gen, iPodTouch3Gen, iPad1Gen, iPhone4,
		iPodTouch4Gen, iPad2Gen, iPhone4S, iPad3Gen, iPhone5, iPodTouch5Gen, iPadMini1Gen, iPad4Gen, iPhone5C, iPhone5S,
		iPhoneUnknown, iPadUnknown, iPodTouchUnknown
	}

	// Off iOS the device generation is Unknown.
	public static class iPhoneSettings
	{
		public static iPhoneGeneration generation { get { return Application.platform == RuntimePlatform.IPhonePlayer ? iPhoneGeneration.iPhoneUnknown : iPhoneGeneration.Unknown; } }
	}

	public class WWW
	{
		public static string EscapeURL (string s) { return WebUtility.UrlEncode(s); }
		public static string UnEscapeURL (string s) { return WebUtility.UrlDecode(s); }
	}

	// Off Android there is no Java VM: objects construct, and every call answers like an unavailable Java side
	// (a warning, and no value).
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;
		public AndroidJavaObject (string className, params object[] args) { this.className = className; }
		T Unavailable<T> (string member)
		{
			Debug.LogWarning("AndroidJavaObject: no Java VM off Android; " + className + "." + member + " was not called.");
			return default(T);
		}
		public void Call (string methodName, params object[] args) { Unavailable<object>(methodName); }
		public T Call<T> (string methodName, params object[] args) { return Unavailable<T>(methodName); }
		public T CallStatic<T> (string methodName, params object[] args) { return Unavailable<T>(methodName); }
		public T GetStatic<T> (string fieldName) { return Unavailable<T>(fieldName); }
		public void Dispose () { GC.SuppressFinalize(this); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base(className) { }
	}
}
