// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour), Unity's null rules, messages, activation and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public class MissingReferenceException : Exception { public MissingReferenceException (string message) : base(message) { } }
	public enum Space { World = 0, Self = 1 }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent (Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent (Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}

	public class Object
	{
		static int nextId;
		internal bool destroyed;
		int id = ++nextId;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public int GetInstanceID () { return id; }

		static bool IsNull (Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool (Object o) { return !IsNull(o); }
		public static bool operator == (Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode () { return id; }
		public override string ToString () { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		public static void Destroy (Object obj) { Destroy(obj, 0f); }
		public static void Destroy (Object obj, float t)
		{
			if (IsNull(obj))
				return;
			if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else
				Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DestroyImmediate (Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null)
				go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate (Object original) { return Instantiator.Clone(original, null, Quaternion.identity); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Instantiator.Clone(original, position, rotation); }

		public static Object FindObjectOfType (Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		// The array is created with the element type asked for, so `as Camera[]` works as in Unity.
		public static Object[] FindObjectsOfType (Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}

		// Assets (materials, textures, clips...) are copied member by member; GameObjects through Instantiator.
		internal virtual Object CloneAsset ()
		{
			Object copy = (Object)MemberwiseClone();
			copy.destroyed = false;
			copy.id = ++nextId;
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true, keep, isAsset;
		/// <summary>
		/// Any string is stored here, unlike Unity, whose tag setter throws for a tag that is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept here, while Unity's layer setter rejects values outside 0 to 31 with an
		/// error.
		/// </summary>
		public int layer;

		public GameObject () : this("New Game Object") { }
		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			AddInternal(typeof(Transform));
			Engine.objects.Add(this);
			foreach (Type t in components)
				AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get { return activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive (bool value) { Engine.ChangeActivation(this, () => activeSelfFlag = value); }
		public void SetActiveRecursively (bool state)
		{
			Engine.ChangeActivation(this, () => { foreach (Transform t in transform.SelfAndDescendants()) t.gameObject.activeSelfFlag = state; });
		}
		public bool CompareTag (string tag) { return this.tag == tag; }

		public static GameObject Find (string name)
		{
			string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.name != parts[0] || (name.StartsWith("/") || parts.Length > 1) && go.transform.parent != null)
					continue;
				Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}
		/// <summary>
		/// A tag that matches no active object gives null here even when it is not defined, unlike
		/// Unity, which throws for an undefined tag.
		/// </summary>
		public static GameObject FindWithTag (string tag)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.tag == tag && go.activeInHierarchy)
					return go;
			return null;
		}

		internal Component AddInternal (Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent (Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null)
						AddComponent(req);
			Component c = AddInternal(type);
			if (activeInHierarchy && !isAsset)
				Engine.Wake(c);
			return c;
		}

		public Component GetComponent (Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}
		public T GetComponent<T> () where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent (string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type && !c.destroyed)
					return c;
			return null;
		}
		public Component[] GetComponents (Type type) { return Collect(type, false, false); }
		public T[] GetComponents<T> () where T : Component { return (T[])Collect(typeof(T), false, false); }
		public Component GetComponentInChildren (Type type)
		{
			Component[] all = Collect(type, true, false);
			return all.Length > 0 ? all[0] : null;
		}
		public T GetComponentInChildren<T> () where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren (Type type, bool includeInactive = false) { return Collect(type, true, includeInactive); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) where T : Component { return (T[])Collect(typeof(T), true, includeInactive); }

		Component[] Collect (Type type, bool children, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			foreach (Transform t in children ? transform.SelfAndDescendants() : new List<Transform> { transform })
				if (!children || includeInactive || t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.components)
						if (type.IsInstanceOfType(c) && !c.destroyed)
							found.Add(c);
			Component[] result = (Component[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}

		public void SendMessage (string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			if (destroyed)
				throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
			if (!Messages.Send(this, methodName, value, value != null) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage (string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage (string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage (string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage (string methodName, object parameter, SendMessageOptions options)
		{
			bool any = false;
			foreach (Transform t in transform.SelfAndDescendants())
				any |= Messages.Send(t.gameObject, methodName, parameter, parameter != null);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken, started;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public Animation animation { get { return owner.animation; } }
		public AudioSource audio { get { return owner.audio; } }
		public Camera camera { get { return owner.camera; } }
		public Collider collider { get { return owner.collider; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public ParticleEmitter particleEmitter { get { return owner.particleEmitter; } }
		public bool CompareTag (string tag) { return owner.tag == tag; }

		public Component GetComponent (Type type) { return owner.GetComponent(type); }
		public T GetComponent<T> () where T : Component { return owner.GetComponent<T>(); }
		public Component GetComponent (string type) { return owner.GetComponent(type); }
		public Component[] GetComponents (Type type) { return owner.GetComponents(type); }
		public T[] GetComponents<T> () where T : Component { return owner.GetComponents<T>(); }
		public Component GetComponentInChildren (Type type) { return owner.GetComponentInChildren(type); }
		public T GetComponentInChildren<T> () where T : Component { return owner.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren (Type type, bool includeInactive = false) { return owner.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) where T : Component { return owner.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage (string methodName) { owner.SendMessage(methodName); }
		public void SendMessage (string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage (string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void BroadcastMessage (string methodName) { owner.BroadcastMessage(methodName); }
		public void BroadcastMessage (string methodName, object parameter) { owner.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage (string methodName, object parameter, SendMessageOptions options) { owner.BroadcastMessage(methodName, parameter, options); }

		// Engine components copy their state here when the object is instantiated (after a member-wise copy).
		internal virtual void OnCloned () { }
		// Engine components start on their first frame and advance once a frame (animation, audio, particles).
		internal virtual void Begin () { }
		internal virtual void Advance (float deltaTime) { }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (value == enabledFlag)
					return;
				enabledFlag = value;
				if (awoken && !destroyed && owner.activeInHierarchy && this is MonoBehaviour)
					Messages.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return enabledFlag && owner.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke (string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke () { Engine.invokes.RemoveAll(i => i.target == this); }
		public void CancelInvoke (string methodName) { Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName); }
		public bool IsInvoking () { return Engine.invokes.Exists(i => i.target == this); }
		public bool IsInvoking (string methodName) { return Engine.invokes.Exists(i => i.target == this && i.method == methodName); }
		public static void print (object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentT; }
			// Nothing here stops a transform from being given itself or one of its own descendants
			// as parent, which would make root and SelfAndDescendants recurse forever; Unity
			// refuses such a parent.
			set
			{
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				Engine.ChangeActivation(owner, () => SetParentRaw(value));
				position = pos;
				rotation = rot;
				Vector3 ps = parentT != null ? parentT.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}
		internal void SetParentRaw (Transform p)
		{
			if (parentT != null)
				parentT.children.Remove(this);
			parentT = p;
			if (p != null)
				p.children.Add(this);
		}
		static float Div (float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		public IEnumerator GetEnumerator () { return new List<Transform>(children).GetEnumerator(); }
		public bool IsChildOf (Transform p) { return this == p || parentT != null && parentT.IsChildOf(p); }
		public void DetachChildren () { foreach (Transform c in new List<Transform>(children)) c.parent = null; }

		// Depth first, as Unity searches.
		internal List<Transform> SelfAndDescendants (List<Transform> list = null)
		{
			list = list ?? new List<Transform>();
			list.Add(this);
			foreach (Transform c in children)
				c.SelfAndDescendants(list);
			return list;
		}

		public Transform Find (string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.name == part && !c.destroyed);
				if (t == null)
					return null;
			}
			return t;
		}
		public Transform FindChild (string name) { return Find(name); }

		public Vector3 position
		{
			get { return parentT != null ? parentT.TransformPoint(localPosition) : localPosition; }
			set { localPosition = parentT != null ? parentT.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return parentT != null ? parentT.rotation * localRotation : localRotation; }
			set { localRotation = parentT != null ? Quaternion.Inverse(parentT.rotation) * value : value; }
		}
		public Vector3 lossyScale
		{
			get { return parentT != null ? Vector3.Scale(parentT.lossyScale, localScale) : localScale; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentT != null ? parentT.TransformPoint(local) : local;
		}
		public Vector3 TransformPoint (float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(localRotation) * ((parentT != null ? parentT.InverseTransformPoint(p) : p) - localPosition);
			return new Vector3(Div(local.x, localScale.x), Div(local.y, localScale.y), Div(local.z, localScale.z));
		}
		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection (Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Translate (Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate (Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		}
		public void Translate (float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate (Vector3 translation, Transform relativeTo)
		{
			position += relativeTo != null ? relativeTo.TransformDirection(translation) : translation;
		}
		public void Rotate (Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
		public void Rotate (Vector3 eulerAngles, Space relativeTo)
		{
			if (relativeTo == Space.Self)
				localRotation = localRotation * Quaternion.Euler(eulerAngles);
			else
				rotation = Quaternion.Euler(eulerAngles) * rotation;
		}
		public void Rotate (float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
	}

	// Finds and calls script methods by name, public or private, with or without their one argument.
	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		internal static MethodInfo[] Find (Type type, string name)
		{
			(Type, string) key = (type, name);
			MethodInfo[] found;
			if (cache.TryGetValue(key, out found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			return cache[key] = list.ToArray();
		}

		// Calls `name` on one behaviour; returns false if it has no such method.
		internal static bool Call (Component target, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo[] methods = Find(target.GetType(), name);
			if (methods.Length == 0)
				return false;
			MethodInfo chosen = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
				{
					chosen = m;
					break;
				}
				if (ps.Length == 0 && chosen == null)
					chosen = m;
			}
			chosen = chosen ?? methods[0];
			ParameterInfo[] cps = chosen.GetParameters();
			object[] args = cps.Length == 0 ? null : new object[] { arg != null && cps[0].ParameterType.IsInstanceOfType(arg) ? arg : cps[0].ParameterType.IsValueType ? Activator.CreateInstance(cps[0].ParameterType) : null };
			try
			{
				chosen.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (in " + target.GetType().Name + "." + name + ")\n" + e.InnerException.StackTrace);
			}
			return true;
		}

		internal static bool Send (GameObject go, string name, object arg, bool hasArg)
		{
			if (go == null || !go.activeInHierarchy || go.isAsset)
				return false;
			bool any = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					any |= Call(c, name, arg, hasArg);
			return any;
		}
	}

	// Object.Instantiate: copies the tree, the serialized fields of scripts and the state of engine components,
	// pointing references into the copied tree at the copies, then wakes the copies.
	static class Instantiator
	{
		internal static Object Clone (Object original, Vector3? position, Quaternion rotation)
		{
			if (original == null)
			{
				Debug.LogError("The Object you want to instantiate is null.");
				return null;
			}
			GameObject srcRoot = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcRoot == null)
			{
				Object asset = original.CloneAsset();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Transform> srcNodes = srcRoot.transform.SelfAndDescendants();
			foreach (Transform st in srcNodes)
			{
				GameObject copy = new GameObject(st.name);
				copy.tag = st.gameObject.tag;
				copy.layer = st.gameObject.layer;
				copy.activeSelfFlag = st.gameObject.activeSelfFlag;
				map[st.gameObject] = copy;
				map[st] = copy.transform;
				foreach (Component c in st.gameObject.components)
					if (!(c is Transform) && !c.destroyed)
						map[c] = copy.AddInternal(c.GetType());
			}
			foreach (Transform st in srcNodes)
			{
				Transform ct = (Transform)map[st];
				if (st != srcRoot.transform)
					ct.SetParentRaw((Transform)map[st.parentT]);
				ct.localPosition = st.localPosition;
				ct.localRotation = st.localRotation;
				ct.localScale = st.localScale;
				foreach (Component c in st.gameObject.components)
					if (!(c is Transform) && !c.destroyed)
						CopyFields(c, (Component)map[c], map);
			}
			GameObject root = (GameObject)map[srcRoot];
			root.name = srcRoot.name + "(Clone)";
			if (position.HasValue)
			{
				root.transform.localPosition = position.Value;
				root.transform.localRotation = rotation;
			}
			foreach (Transform st in srcNodes)
				if (((GameObject)map[st.gameObject]).activeInHierarchy)
					foreach (Component c in ((GameObject)map[st.gameObject]).components.ToArray())
						Engine.Wake(c);
			return map[original];
		}

		static void CopyFields (Component src, Component dst, Dictionary<Object, Object> map)
		{
			bool engineType = src.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engineType || t.Assembly == typeof(Object).Assembly || Serialized(f))
						f.SetValue(dst, engineType && t.Assembly == typeof(Object).Assembly ? Remap(f.GetValue(src), map) : Copy(f.GetValue(src), map, 0));
			dst.OnCloned();
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			return o != null && map.TryGetValue(o, out mapped) ? mapped : value;
		}

		static bool Serialized (FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
				return false;
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType);
		}

		static bool SerializableType (Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return SerializableType(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.Assembly == typeof(Object).Assembly && t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !t.IsAbstract && !t.IsInterface
				&& !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
		}

		// Copies a serialized value as Unity's serializer would: lists and [Serializable] classes deeply.
		static object Copy (object value, Dictionary<Object, Object> map, int depth)
		{
			// A null value stays null in the copy, unlike Unity's serializer, which never keeps
			// null in a field of a [Serializable] class type and gives the copy a new default
			// instance there instead.
			if (value == null || value is Object)
				return Remap(value, map);
			Type t = value.GetType();
			// Past this nesting depth a reference value is shared with the original rather than
			// copied, whereas Unity's serializer warns at its depth limit of 10 and writes nothing
			// deeper.
			if (t.IsValueType || value is string || depth > 7)
				return value;
			if (t.IsArray)
			{
				Array src = (Array)value, dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++)
					dst.SetValue(Copy(src.GetValue(i), map, depth + 1), i);
				return dst;
			}
			if (value is IList)
			{
				IList dst = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					dst.Add(Copy(item, map, depth + 1));
				return dst;
			}
			object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f))
						f.SetValue(copy, Copy(f.GetValue(value), map, depth + 1));
			return copy;
		}
	}
}
