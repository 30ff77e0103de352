// Plain stand-in of the Unity engine: colliders, Rigidbody and Physics.Raycast, which tests rays against the colliders' shapes and simulates nothing.
using System;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider hitCollider;
		internal Vector3 hitPoint, hitNormal;
		internal float hitDistance;

		public Collider collider { get { return hitCollider; } }
		public Vector3 point { get { return hitPoint; } }
		public Vector3 normal { get { return hitNormal; } }
		public float distance { get { return hitDistance; } }
		public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
	}

	// A plain Collider (or a MeshCollider) stands for its renderer's world bounds.
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public virtual Bounds bounds
		{
			get { Renderer r = GetComponent<Renderer>(); return r != null ? r.bounds : new Bounds(transform.position, Vector3.zero); }
		}

		// Distance along the (unit) direction to where the ray enters the shape; a ray starting inside misses, as in Unity.
		internal virtual bool Hit(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			Bounds b = bounds;
			return HitBox(origin, direction, b.min, b.max, out distance, out normal);
		}

		// Slab test against an axis-aligned box; the normal is the face entered.
		internal static bool HitBox(Vector3 o, Vector3 d, Vector3 lo, Vector3 hi, out float distance, out Vector3 normal)
		{
			float[] O = { o.x, o.y, o.z }, D = { d.x, d.y, d.z }, L = { lo.x, lo.y, lo.z }, H = { hi.x, hi.y, hi.z };
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			float side = 0f;
			distance = 0f; normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(D[i]) < 1e-9f) { if (O[i] < L[i] || O[i] > H[i]) return false; continue; }
				float t1 = (L[i] - O[i]) / D[i], t2 = (H[i] - O[i]) / D[i];
				float s = -1f;
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; s = 1f; }
				if (t1 > tmin) { tmin = t1; axis = i; side = s; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (axis < 0 || tmin < 0f) return false;
			distance = tmin;
			normal = new Vector3(axis == 0 ? side : 0f, axis == 1 ? side : 0f, axis == 2 ? side : 0f);
			return true;
		}
	}

	/// <summary>
	/// Unity's mesh collider tests the mesh's triangles, but here a ray hits anywhere in the
	/// renderer's whole axis-aligned box.
	/// </summary>
	public sealed class MeshCollider : Collider { }

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds { get { return Renderer.WorldBox(transform, center, size); } }

		// The box turns and scales with its transform: the ray is taken into the box's space and back.
		internal override bool Hit(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			Transform t = transform;
			Vector3 lo = t.InverseTransformPoint(origin), ld = t.InverseTransformPoint(origin + direction) - lo;
			Vector3 n;
			normal = Vector3.zero;
			if (!HitBox(lo, ld, center - size * 0.5f, center + size * 0.5f, out distance, out n)) return false;
			Vector3 s = t.lossyScale;
			normal = (t.rotation * new Vector3(n.x / s.x, n.y / s.y, n.z / s.z)).normalized;
			return true;
		}
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}

		public override Bounds bounds { get { return new Bounds(WorldCenter, Vector3.one * (2f * WorldRadius)); } }

		internal override bool Hit(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			Vector3 c = WorldCenter, oc = origin - c;
			float r = WorldRadius, b = Vector3.Dot(oc, direction), cc = Vector3.Dot(oc, oc) - r * r, disc = b * b - cc;
			distance = 0f; normal = Vector3.zero;
			if (cc <= 0f || disc < 0f) return false;
			distance = -b - (float)Math.Sqrt(disc);
			if (distance < 0f) return false;
			normal = (origin + direction * distance - c).normalized;
			return true;
		}
	}

	public sealed class Rigidbody : Component
	{
		/// <summary>
		/// The value is only stored and nothing moves the body, whereas Unity's physics moves a
		/// non-kinematic body by its velocity each fixed step.
		/// </summary>
		public Vector3 velocity { get; set; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}

		// The nearest enabled collider on an active object in the layer mask within distance.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return false;
			bool found = false;
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			{
				float t;
				Vector3 n;
				if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
				if (!c.Hit(origin, d, out t, out n) || t > distance || (found && t >= hitInfo.hitDistance)) continue;
				found = true;
				hitInfo = new RaycastHit { hitCollider = c, hitPoint = origin + d * t, hitNormal = n, hitDistance = t };
			}
			return found;
		}
	}
}
