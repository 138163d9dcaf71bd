/*
 * Duplicates a collider onto another GameObject by adding a new component of the same shape. It
 * copies the geometry, physics material, enabled state and trigger flag. The public overload picks
 * the shape-specific private overload by runtime type; any other collider type adds nothing.
 */
using UnityEngine;

public class ColliderHelper
{
	public ColliderHelper () {
	}

	public static void CopyColliderTo (Collider source, GameObject target) {
		if (source is BoxCollider) {
			// The cast gives a static type, so the compiler binds the private box overload instead
			// of recursing into this one.
			CopyColliderTo (source as BoxCollider, target);
		} else if (source is SphereCollider) {
			CopyColliderTo (source as SphereCollider, target);
		} else if (source is CapsuleCollider) {
			CopyColliderTo (source as CapsuleCollider, target);
		}
	}

	static void CopyColliderTo (BoxCollider collider, GameObject target) {
		BoxCollider bc = target.AddComponent<BoxCollider>();
		bc.center = collider.center;
		// Extents are half the size, so copying them reproduces the same box.
		bc.extents = collider.extents;
		bc.sharedMaterial = collider.sharedMaterial;
		bc.enabled = collider.enabled;
		bc.isTrigger = collider.isTrigger;
	}

	static void CopyColliderTo (SphereCollider collider, GameObject target) {
		SphereCollider sc = target.AddComponent<SphereCollider>();
		sc.center = collider.center;
		sc.radius = collider.radius;
		sc.sharedMaterial = collider.sharedMaterial;
		sc.enabled = collider.enabled;
		sc.isTrigger = collider.isTrigger;
	}

	static void CopyColliderTo (CapsuleCollider collider, GameObject target) {
		CapsuleCollider sc = target.AddComponent<CapsuleCollider>();
		sc.center = collider.center;
		sc.direction = collider.direction;
		sc.height = collider.height;
		sc.radius = collider.radius;
		sc.sharedMaterial = collider.sharedMaterial;
		sc.enabled = collider.enabled;
		sc.isTrigger = collider.isTrigger;
	}
}
