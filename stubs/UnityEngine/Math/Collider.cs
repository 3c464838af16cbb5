// Stand-in for the engine's colliders: shapes for ray casts, kept values; no physics simulation, renders nothing.
using System;

namespace UnityEngine
{
	/// <summary>A shape attached to a GameObject that rays can hit.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial sharedMaterial;

		/// <summary>The shape as a box in the transform's local space; false when it has none.</summary>
		internal virtual bool GetLocalBox(out Vector3 min, out Vector3 max)
		{
			min = Vector3.zero;
			max = Vector3.zero;
			return false;
		}

		/// <summary>The world-space axis-aligned box around the shape.</summary>
		public virtual Bounds bounds
		{
			get
			{
				Vector3 lo;
				Vector3 hi;
				if (!GetLocalBox(out lo, out hi))
				{
					return new Bounds(transform.position, Vector3.zero);
				}
				Matrix4x4 m = transform.localToWorldMatrix;
				Bounds b = new Bounds(m.MultiplyPoint3x4(lo), Vector3.zero);
				for (int i = 1; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z);
					b.Encapsulate(m.MultiplyPoint3x4(corner));
				}
				return b;
			}
		}

		/// <summary>Where the ray first enters the shape, within maxDistance; a ray starting inside hits nothing.</summary>
		internal virtual bool Intersect(Ray ray, float maxDistance, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 lo;
			Vector3 hi;
			if (!GetLocalBox(out lo, out hi))
			{
				return false;
			}
			Matrix4x4 toLocal = transform.worldToLocalMatrix;
			Vector3 localNormal;
			if (!Bounds.IntersectSegment(toLocal.MultiplyPoint3x4(ray.origin), toLocal.MultiplyVector(ray.direction), lo, hi, out distance, out localNormal))
			{
				return false;
			}
			if (distance < 0f || distance > maxDistance)
			{
				return false;
			}
			normal = toLocal.transpose.MultiplyVector(localNormal).normalized;
			return true;
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float distance;
			Vector3 normal;
			if (!enabled || !Intersect(ray, maxDistance, out distance, out normal))
			{
				return false;
			}
			hitInfo = new RaycastHit(this, ray.GetPoint(distance), normal, distance);
			return true;
		}
	}

	/// <summary>A box given by its centre and size in local space.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override bool GetLocalBox(out Vector3 min, out Vector3 max)
		{
			min = center - size * 0.5f;
			max = center + size * 0.5f;
			return true;
		}
	}

	/// <summary>A sphere given by its centre in local space and its radius, scaled by the largest axis of the transform.</summary>
	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		private float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		internal override bool GetLocalBox(out Vector3 min, out Vector3 max)
		{
			min = center - Vector3.one * radius;
			max = center + Vector3.one * radius;
			return true;
		}

		public override Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(center), Vector3.one * (WorldRadius * 2f)); }
		}

		internal override bool Intersect(Ray ray, float maxDistance, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 c = transform.TransformPoint(center);
			float r = WorldRadius;
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction);
			float cc = Vector3.Dot(oc, oc) - r * r;
			if (cc < 0f)
			{
				return false;
			}
			float disc = b * b - cc;
			if (disc < 0f)
			{
				return false;
			}
			distance = -b - (float)Math.Sqrt(disc);
			if (distance < 0f || distance > maxDistance)
			{
				return false;
			}
			normal = (ray.GetPoint(distance) - c).normalized;
			return true;
		}
	}

	/// <summary>A capsule, hit as the box around it (direction 0, 1, 2 is the local X, Y, Z axis).</summary>
	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override bool GetLocalBox(out Vector3 min, out Vector3 max)
		{
			Vector3 half = Vector3.one * radius;
			half[direction] = Math.Max(height * 0.5f, radius);
			min = center - half;
			max = center + half;
			return true;
		}
	}

	/// <summary>A mesh's shape, hit as its mesh's bounds.</summary>
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex;

		internal override bool GetLocalBox(out Vector3 min, out Vector3 max)
		{
			if (sharedMesh == null)
			{
				min = Vector3.zero;
				max = Vector3.zero;
				return false;
			}
			Bounds b = sharedMesh.bounds;
			min = b.min;
			max = b.max;
			return true;
		}
	}
}
