// Replaces iTween (Bob Berkebile / Pixelplacement), the tweening library: own code written from the game's callers.
// Each tween is an iTween component on its target that moves, rotates, scales or interpolates a value frame by frame
// on game time with the easing, then sends "oncomplete" by SendMessage and removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only ten of iTween's ease types are here; iTween also has others, such as spring and the
	/// bounce curves.
	/// </summary>
	public enum EaseType { linear, easeInCubic, easeOutCubic, easeInOutQuad, easeOutQuad, easeInOutQuart, easeInQuint, easeOutQuint, easeOutElastic, easeOutExpo }

	enum Kind { Move, Rotate, Scale, Value }

	Kind kind;
	Hashtable args;
	string tweenName;
	float time, delay, waited, elapsed;
	EaseType easeType;
	bool isLocal, running, stopped;
	Vector3 startVector, endVector;
	object from, to;

	public static Hashtable Hash (params object[] args) {
		if (args.Length % 2 != 0) {
			Debug.LogError ("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		Hashtable table = new Hashtable (args.Length / 2);
		for (int i = 0; i < args.Length - 1; i += 2) {
			table.Add (args[i], args[i + 1]);
		}
		return table;
	}

	public static void MoveTo (GameObject target, Vector3 position, float time) {
		MoveTo (target, Hash ("position", position, "time", time));
	}

	public static void MoveTo (GameObject target, Hashtable args) {
		Launch (target, Clean (args), Kind.Move);
	}

	public static void MoveFrom (GameObject target, Hashtable args) {
		args = Clean (args);
		bool local = args["islocal"] is bool && (bool)args["islocal"];
		Vector3 current = local ? target.transform.localPosition : target.transform.position;
		Vector3 start = args.Contains ("position") ? ToVector (args["position"], Kind.Move) : current;
		if (local) {
			target.transform.localPosition = start;
		} else {
			target.transform.position = start;
		}
		args["position"] = current;
		Launch (target, args, Kind.Move);
	}

	public static void RotateTo (GameObject target, Vector3 rotation, float time) {
		RotateTo (target, Hash ("rotation", rotation, "time", time));
	}

	public static void RotateTo (GameObject target, Hashtable args) {
		Launch (target, Clean (args), Kind.Rotate);
	}

	public static void ScaleTo (GameObject target, Vector3 scale, float time) {
		ScaleTo (target, Hash ("scale", scale, "time", time));
	}

	public static void ScaleTo (GameObject target, Hashtable args) {
		Launch (target, Clean (args), Kind.Scale);
	}

	public static void ScaleFrom (GameObject target, Vector3 scale, float time) {
		Vector3 current = target.transform.localScale;
		target.transform.localScale = scale;
		ScaleTo (target, Hash ("scale", current, "time", time));
	}

	public static void ValueTo (GameObject target, Hashtable args) {
		Launch (target, Clean (args), Kind.Value);
	}

	public static void Stop (GameObject target) {
		foreach (iTween tween in target.GetComponents<iTween> ()) {
			tween.Dispose ();
		}
	}

	public static void StopByName (string name) {
		foreach (iTween tween in FindObjectsOfType (typeof(iTween))) {
			if (tween.tweenName == name) {
				tween.Dispose ();
			}
		}
	}

	// Keys in lower case and numbers as floats, as iTween reads them.
	static Hashtable Clean (Hashtable args) {
		Hashtable clean = new Hashtable (args.Count);
		foreach (DictionaryEntry entry in args) {
			object value = entry.Value;
			if (value is int) {
				value = (float)(int)value;
			} else if (value is double) {
				value = (float)(double)value;
			}
			clean[entry.Key.ToString ().ToLower ()] = value;
		}
		return clean;
	}

	static void Launch (GameObject target, Hashtable args, Kind kind) {
		iTween tween = target.AddComponent<iTween> ();
		tween.kind = kind;
		tween.args = args;
		tween.tweenName = args["name"] as string;
		// Only name, time, delay, easetype and islocal are read in this stub, so iTween's speed,
		// looptype and onstart keys have no effect here.
		tween.time = args.Contains ("time") ? (float)args["time"] : 1f;
		tween.delay = args.Contains ("delay") ? (float)args["delay"] : 0f;
		tween.easeType = args.Contains ("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		tween.isLocal = args["islocal"] is bool && (bool)args["islocal"];
	}

	static Vector3 ToVector (object value, Kind kind) {
		Transform t = value as Transform;
		if (t == null) {
			return (Vector3)value;
		}
		return kind == Kind.Move ? t.position : kind == Kind.Rotate ? t.eulerAngles : t.localScale;
	}

	void Dispose () {
		stopped = true;
		Destroy (this);
	}

	void Update () {
		if (stopped) {
			return;
		}
		if (!running) {
			waited += Time.deltaTime;
			if (waited < delay - 0.0001f) {
				return;
			}
			Begin ();
		}
		elapsed += Time.deltaTime;
		float t = time > 0f && elapsed < time - 0.0001f ? elapsed / time : 1f;
		object value = Apply (t >= 1f ? 1f : Ease (easeType, t));
		Send ("onupdate", value);
		if (t >= 1f) {
			Dispose ();
			Send ("oncomplete", null);
		}
	}

	// Start values are read when the tween starts (after its delay); a running tween of the same kind gives way.
	void Begin () {
		running = true;
		if (kind == Kind.Value) {
			from = args["from"];
			to = args["to"];
			return;
		}
		foreach (iTween other in GetComponents<iTween> ()) {
			if (other != this && other.running && !other.stopped && other.kind == kind) {
				other.Dispose ();
			}
		}
		string key = kind == Kind.Move ? "position" : kind == Kind.Rotate ? "rotation" : "scale";
		if (kind == Kind.Move) {
			startVector = isLocal ? transform.localPosition : transform.position;
		} else if (kind == Kind.Rotate) {
			startVector = isLocal ? transform.localEulerAngles : transform.eulerAngles;
		} else {
			startVector = transform.localScale;
		}
		endVector = args.Contains (key) ? ToVector (args[key], kind) : startVector;
		if (kind == Kind.Rotate) {
			endVector = startVector + new Vector3 (Turn (startVector.x, endVector.x), Turn (startVector.y, endVector.y), Turn (startVector.z, endVector.z));
		}
	}

	// The shortest turn from one angle to another, in degrees.
	static float Turn (float from, float to) {
		float d = (to - from) % 360f;
		if (d > 180f) {
			d -= 360f;
		} else if (d < -180f) {
			d += 360f;
		}
		return d;
	}

	object Apply (float e) {
		if (kind == Kind.Value) {
			if (from is Color) {
				Color a = (Color)from, b = (Color)to;
				return new Color (a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
			}
			// Only Color and float values interpolate in this stub; iTween's ValueTo also takes
			// Vector2, Vector3 and Rect, which throw at this float cast here.
			return (float)from + ((float)to - (float)from) * e;
		}
		Vector3 v = startVector + (endVector - startVector) * e;
		if (kind == Kind.Move) {
			if (isLocal) {
				transform.localPosition = v;
			} else {
				transform.position = v;
			}
		} else if (kind == Kind.Rotate) {
			if (isLocal) {
				transform.localEulerAngles = v;
			} else {
				transform.eulerAngles = v;
			}
		} else {
			transform.localScale = v;
		}
		return null;
	}

	// "onupdate" of a ValueTo carries the value; otherwise the callback carries its "...params" if given.
	void Send (string callback, object value) {
		string method = args[callback] as string;
		if (method == null) {
			return;
		}
		GameObject target = args[callback + "target"] as GameObject;
		if (target == null) {
			target = gameObject;
		}
		if (value == null && args.Contains (callback + "params")) {
			value = args[callback + "params"];
		}
		if (value != null) {
			target.SendMessage (method, value, SendMessageOptions.DontRequireReceiver);
		} else {
			target.SendMessage (method, SendMessageOptions.DontRequireReceiver);
		}
	}

	// iTween's easing curves, from 0 at t=0 to 1 at t=1.
	static float Ease (EaseType type, float t) {
		switch (type) {
		case EaseType.easeInCubic: return t * t * t;
		case EaseType.easeOutCubic: t -= 1f; return t * t * t + 1f;
		case EaseType.easeInOutQuad: t *= 2f; if (t < 1f) { return 0.5f * t * t; } t -= 1f; return -0.5f * (t * (t - 2f) - 1f);
		case EaseType.easeOutQuad: return -t * (t - 2f);
		case EaseType.easeInOutQuart: t *= 2f; if (t < 1f) { return 0.5f * t * t * t * t; } t -= 2f; return -0.5f * (t * t * t * t - 2f);
		case EaseType.easeInQuint: return t * t * t * t * t;
		case EaseType.easeOutQuint: t -= 1f; return t * t * t * t * t + 1f;
		case EaseType.easeOutElastic:
			if (t <= 0f) { return 0f; }
			return Mathf.Pow (2f, -10f * t) * Mathf.Sin ((t - 0.075f) * (2f * Mathf.PI) / 0.3f) + 1f;
		case EaseType.easeOutExpo: return 1f - Mathf.Pow (2f, -10f * t);
		default: return t;
		}
	}
}
