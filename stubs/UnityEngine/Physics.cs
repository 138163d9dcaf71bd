// Stand-in for the Unity engine: colliders as world-space boxes, raycasts, rigidbody motion and the
// trigger/collision messages of overlapping pairs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
		FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class PhysicMaterial : Object
	{
		public float bounciness, dynamicFriction = 0.6f, staticFriction = 0.6f;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		/// <summary>
		/// The material is stored but has no effect on motion in this stub: friction and bounciness
		/// are never applied, unlike Unity.
		/// </summary>
		public PhysicMaterial sharedMaterial;
		public PhysicMaterial material { get { return sharedMaterial; } set { sharedMaterial = value; } }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null)
						return r;
				}
				return null;
			}
		}

		// The collider's box in its object's local space; bounds is that box in world space.
		internal virtual Bounds LocalBox () { return new Bounds(Vector3.zero, Vector3.zero); }

		public virtual Bounds bounds
		{
			get
			{
				Bounds local = LocalBox();
				Vector3 lo = local.min, hi = local.max;
				Bounds world = new Bounds(transform.TransformPoint(lo), Vector3.zero);
				for (int i = 1; i < 8; i++)
					world.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
				return world;
			}
		}

		internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy && !gameObject.isAsset; } }

		/// <summary>
		/// The test is against the world-space bounds box rather than the collider's real shape as
		/// in Unity, so a ray can hit the empty corners of a sphere's or capsule's box.
		/// </summary>
		public bool Raycast (Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float d;
			if (!bounds.IntersectRay(ray, out d) || d < 0f || d > distance)
				return false;
			hitInfo.collider = this;
			hitInfo.distance = d;
			hitInfo.point = ray.GetPoint(d);
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
		internal override Bounds LocalBox () { return new Bounds(center, size); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
				return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
			}
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		internal override Bounds LocalBox ()
		{
			float h = Mathf.Max(height, 2f * radius), d = 2f * radius;
			return new Bounds(center, new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d));
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		internal override Bounds LocalBox ()
		{
			MeshFilter mf = GetComponent<MeshFilter>();
			Mesh m = sharedMesh ?? (mf != null ? mf.sharedMesh : null);
			return m != null ? m.bounds : base.LocalBox();
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero, angularVelocity = Vector3.zero;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		/// <summary>
		/// The transform moves at once here; Unity applies MovePosition and MoveRotation during the
		/// next physics step.
		/// </summary>
		public void MovePosition (Vector3 position) { transform.position = position; }
		public void MoveRotation (Quaternion rot) { transform.rotation = rot; }

		public void AddForce (Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce (float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddForce (Vector3 force, ForceMode mode) { velocity += Change(force, mode); }
		public void AddTorque (Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque (Vector3 torque, ForceMode mode) { angularVelocity += Change(torque, mode); }

		Vector3 Change (Vector3 f, ForceMode mode)
		{
			if (isKinematic)
				return Vector3.zero;
			switch (mode)
			{
				case ForceMode.Force: return f * (Time.fixedDeltaTime / mass);
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				case ForceMode.Impulse: return f / mass;
				default: return f;
			}
		}

		internal void Move (float dt)
		{
			if (isKinematic)
				return;
			if (useGravity)
				velocity += Physics.gravity * dt;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			RigidbodyConstraints c = constraints;
			velocity = new Vector3(Free(c, RigidbodyConstraints.FreezePositionX, velocity.x), Free(c, RigidbodyConstraints.FreezePositionY, velocity.y), Free(c, RigidbodyConstraints.FreezePositionZ, velocity.z));
			angularVelocity = new Vector3(Free(c, RigidbodyConstraints.FreezeRotationX, angularVelocity.x), Free(c, RigidbodyConstraints.FreezeRotationY, angularVelocity.y), Free(c, RigidbodyConstraints.FreezeRotationZ, angularVelocity.z));
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0f)
				transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
		}
		static float Free (RigidbodyConstraints c, RigidbodyConstraints flag, float v) { return (c & flag) != 0 ? 0f : v; }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = ~0;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		internal static readonly Dictionary<long, Collider[]> contacts = new Dictionary<long, Collider[]>();

		static List<Collider> LiveColliders ()
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
				if (c.enabled)
					list.Add(c);
			return list;
		}

		public static bool Raycast (Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}
		public static RaycastHit[] RaycastAll (Ray ray) { return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll (Ray ray, float distance) { return RaycastAll(ray, distance, DefaultRaycastLayers); }

		// Every live collider whose box the ray enters (not those it starts inside), nearest first.
		public static RaycastHit[] RaycastAll (Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in LiveColliders())
			{
				RaycastHit hit;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out hit, distance))
					hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		// Moves rigidbodies, then sends Enter/Stay/Exit for pairs whose boxes overlap where one has a Rigidbody.
		internal static void Step ()
		{
			foreach (Rigidbody r in Object.FindObjectsOfType(typeof(Rigidbody)))
				r.Move(Time.fixedDeltaTime);
			List<Collider> cs = LiveColliders();
			Bounds[] bounds = cs.ConvertAll(c => c.bounds).ToArray();
			Rigidbody[] bodies = cs.ConvertAll(c => { Rigidbody r = c.attachedRigidbody; return r != null ? r : null; }).ToArray();
			Dictionary<long, Collider[]> current = new Dictionary<long, Collider[]>();
			// Overlapping non-trigger pairs only get messages; nothing pushes the bodies apart,
			// unlike Unity, which resolves the contact.
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					Collider a = cs[i], b = cs[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if ((object)ra == (object)rb) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic) || !bounds[i].Intersects(bounds[j]))
						continue;
					long key = Key(a, b);
					current[key] = new Collider[] { a, b };
					Notify(a, b, contacts.ContainsKey(key) ? "Stay" : "Enter");
				}
			foreach (KeyValuePair<long, Collider[]> old in contacts)
				if (!current.ContainsKey(old.Key) && old.Value[0].Live && old.Value[1].Live)
					Notify(old.Value[0], old.Value[1], "Exit");
			contacts.Clear();
			foreach (KeyValuePair<long, Collider[]> kv in current)
				contacts[kv.Key] = kv.Value;
		}

		static long Key (Collider a, Collider b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? x << 32 | y : y << 32 | x;
		}

		static void Notify (Collider a, Collider b, string phase)
		{
			if (a.isTrigger || b.isTrigger)
			{
				Deliver(a, "OnTrigger" + phase, b);
				Deliver(b, "OnTrigger" + phase, a);
			}
			else
			{
				Vector3 va = a.attachedRigidbody != null ? a.attachedRigidbody.velocity : Vector3.zero;
				Vector3 vb = b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector3.zero;
				Deliver(a, "OnCollision" + phase, new Collision { collider = b, relativeVelocity = vb - va });
				Deliver(b, "OnCollision" + phase, new Collision { collider = a, relativeVelocity = va - vb });
			}
		}

		// To the collider's object, and to its rigidbody's object when that is another one.
		static void Deliver (Collider to, string message, object arg)
		{
			Messages.Send(to.gameObject, message, arg, true);
			Rigidbody r = to.attachedRigidbody;
			if (r != null && r.gameObject != to.gameObject)
				Messages.Send(r.gameObject, message, arg, true);
		}
	}
}
