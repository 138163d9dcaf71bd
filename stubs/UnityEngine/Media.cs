// Stand-in for the Unity engine: legacy Animation (clips with lengths and events, no curves), audio that
// "plays" for its clip's length without making a sound, and the legacy particle emitter's particle count.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationEvent
	{
		public float time, floatParameter;
		public int intParameter;
		public string functionName = "", stringParameter = "";
		public Object objectReferenceParameter;
	}

	// A clip has no curves here: only its length, wrap mode and events. Hosts set `length` (read-only in Unity).
	public class AnimationClip : Object
	{
		internal List<AnimationEvent> eventList = new List<AnimationEvent>();
		public float length { get; set; }
		public float frameRate = 60f;
		public WrapMode wrapMode;
		public AnimationEvent[] events { get { return eventList.ToArray(); } }
		public void AddEvent (AnimationEvent evt) { eventList.Add(evt); }
	}

	public class AnimationState
	{
		internal Animation owner;
		internal bool playing;
		public string name;
		public AnimationClip clip;
		public float time, speed = 1f, weight;
		public int layer;
		public WrapMode wrapMode;

		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		public bool enabled { get { return playing; } set { playing = value; } }

		internal void Step (float dt)
		{
			float len = length, prev = time;
			time += dt * speed;
			WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode != WrapMode.Default ? owner.wrapMode : WrapMode.Once;
			bool repeats = (mode == WrapMode.Loop || mode == WrapMode.PingPong) && len > 0f;
			bool ended = !repeats && (speed >= 0f ? time >= len : time <= 0f);
			float cur = ended ? Mathf.Clamp(time, 0f, len) : time;
			foreach (AnimationEvent e in clip.eventList.ToArray())
				for (float k = repeats ? Mathf.Floor(Math.Min(prev, cur) / len) : 0f; k <= (repeats ? Mathf.Floor(Math.Max(prev, cur) / len) : 0f); k++)
				{
					float t = e.time + k * len;
					bool inside = speed >= 0f ? t >= prev && (t < cur || ended && t <= cur) : t <= prev && (t > cur || ended && t >= cur);
					if (inside && playing && !owner.destroyed)
						owner.Fire(e);
				}
			if (ended && playing)
			{
				if (mode == WrapMode.ClampForever)
					time = cur;
				else
				{
					playing = false;
					time = 0f;
				}
			}
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		internal List<AnimationState> states = new List<AnimationState>();
		AnimationClip defaultClip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		public AnimationClip clip
		{
			get { return defaultClip; }
			set
			{
				defaultClip = value;
				if (value != null && !states.Exists(s => s.clip == value))
					AddClip(value, value.name);
			}
		}

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator () { return new List<AnimationState>(states).GetEnumerator(); }
		public int GetClipCount () { return states.Count; }
		public AnimationClip GetClip (string name)
		{
			AnimationState s = this[name];
			return s != null ? s.clip : null;
		}
		public void AddClip (AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			states.Add(new AnimationState { owner = this, name = newName, clip = clip, wrapMode = clip.wrapMode });
		}
		public void RemoveClip (string clipName) { states.RemoveAll(s => s.name == clipName); }

		public bool isPlaying { get { return states.Exists(s => s.playing); } }
		public bool IsPlaying (string name) { AnimationState s = this[name]; return s != null && s.playing; }

		public bool Play ()
		{
			AnimationState s = defaultClip != null ? states.Find(x => x.clip == defaultClip) : null;
			return s != null && Play(s.name);
		}
		public bool Play (PlayMode mode) { return Play(); }
		public bool Play (string animation, PlayMode mode) { return Play(animation); }
		// Stops the other states; a state already playing keeps its time, as in Unity.
		public bool Play (string animation)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!\nPlease attach an animation clip with the name '" + animation + "' or call this function only for existing animations.");
				return false;
			}
			if (!isActiveAndEnabled)
				return false;
			// Every other state is stopped whatever its layer, and the PlayMode overloads above
			// ignore the mode; in Unity the default StopSameLayer stops only states on the same
			// layer.
			foreach (AnimationState other in states)
				if (other != s)
					Stop(other);
			s.playing = true;
			s.weight = 1f;
			return true;
		}
		/// <summary>
		/// CrossFade here starts the state at once at full weight and ignores fadeLength; Unity
		/// fades the weights over fadeLength seconds.
		/// </summary>
		public void CrossFade (string animation) { Play(animation); }
		public void CrossFade (string animation, float fadeLength) { Play(animation); }
		// Plays the state alongside the others.
		public void Blend (string animation) { Blend(animation, 1f, 0.3f); }
		/// <summary>
		/// The weight jumps straight to targetWeight and fadeLength is ignored, unlike Unity, which
		/// fades the weight toward targetWeight over fadeLength seconds.
		/// </summary>
		public void Blend (string animation, float targetWeight, float fadeLength)
		{
			AnimationState s = this[animation];
			if (s == null)
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
			else
			{
				s.playing = true;
				s.weight = targetWeight;
			}
		}

		public void Stop () { foreach (AnimationState s in states) Stop(s); }
		public void Stop (string name) { AnimationState s = this[name]; if (s != null) Stop(s); }
		static void Stop (AnimationState s)
		{
			s.playing = false;
			s.time = 0f;
		}
		public void Rewind () { foreach (AnimationState s in states) s.time = 0f; }
		public void Rewind (string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }
		// Clips carry no curves here, so there is no pose to apply.
		public void Sample () { }

		internal override void Begin ()
		{
			if (playAutomatically && defaultClip != null && !isPlaying)
				Play();
		}

		internal override void Advance (float deltaTime)
		{
			foreach (AnimationState s in states.ToArray())
				if (s.playing)
					s.Step(deltaTime);
		}

		internal override void OnCloned ()
		{
			List<AnimationState> source = states;
			states = new List<AnimationState>();
			foreach (AnimationState s in source)
				states.Add(new AnimationState { owner = this, name = s.name, clip = s.clip, wrapMode = s.wrapMode, speed = s.speed, layer = s.layer });
		}

		// Sent like Unity's animation events: to the scripts of this object, with the argument the method takes.
		internal void Fire (AnimationEvent e)
		{
			bool any = false;
			foreach (Component c in gameObject.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed)
					continue;
				MethodInfo[] ms = Messages.Find(c.GetType(), e.functionName);
				if (ms.Length == 0)
					continue;
				any = true;
				Type p = ms[0].GetParameters().Length == 1 ? ms[0].GetParameters()[0].ParameterType : null;
				object arg = p == null ? null : p == typeof(string) ? e.stringParameter : p == typeof(float) ? e.floatParameter
					: p == typeof(int) ? e.intParameter : p == typeof(AnimationEvent) ? e : (object)e.objectReferenceParameter;
				Messages.Call(c, e.functionName, arg, p != null);
			}
			if (!any)
				Debug.LogError("'" + name + "' AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
		}
	}

	// Hosts set `length` (Unity's clips get theirs from the sound data).
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		public float time;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play ()
		{
			if (!isActiveAndEnabled)
				Debug.LogWarning("Can not play a disabled audio source");
			else if (clip != null)
			{
				playing = true;
				time = 0f;
			}
		}
		public void Stop ()
		{
			playing = false;
			time = 0f;
		}
		public void Pause () { playing = false; }

		internal override void Begin ()
		{
			if (playOnAwake && clip != null && !playing)
				Play();
		}

		internal override void OnCloned () { Stop(); }

		internal override void Advance (float deltaTime)
		{
			if (!playing)
				return;
			time += deltaTime * Mathf.Abs(pitch);
			if (time < clip.length)
				return;
			if (loop && clip.length > 0f)
				time = Mathf.Repeat(time, clip.length);
			else
				Stop();
		}
	}

	// Counts particles: each lives minEnergy..maxEnergy seconds; while `emit` is on, minEmission..maxEmission are born per second.
	public class ParticleEmitter : Behaviour
	{
		public bool emit = true;
		public float minEmission = 50f, maxEmission = 50f, minEnergy = 3f, maxEnergy = 3f;
		internal List<float> lives = new List<float>();
		float owed;

		public int particleCount { get { return lives.Count; } }
		public void Emit () { Emit(Mathf.RoundToInt(Random.Range(minEmission, maxEmission))); }
		public void Emit (int count)
		{
			for (int i = 0; i < count; i++)
				lives.Add(Random.Range(minEnergy, maxEnergy));
		}
		public void ClearParticles () { lives.Clear(); }

		internal override void Advance (float deltaTime)
		{
			for (int i = lives.Count - 1; i >= 0; i--)
				if ((lives[i] -= deltaTime) <= 0f)
					lives.RemoveAt(i);
			if (!emit)
				return;
			owed += Random.Range(minEmission, maxEmission) * deltaTime;
			Emit((int)owed);
			owed -= (int)owed;
		}

		internal override void OnCloned () { lives = new List<float>(); }
	}
}
