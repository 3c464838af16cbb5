// Stand-in for the engine's Physics: ray casts against the colliders' shapes; no simulation, renders nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Ray and line casts against the enabled colliders of active objects, and the stored physics settings.</summary>
	public static class Physics
	{
		private const int IgnoreRaycastLayer = 1 << 2;
		private const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		private static readonly HashSet<long> ignoredLayerPairs = new HashSet<long>();
		private static readonly HashSet<Tuple<Collider, Collider>> ignoredColliderPairs = new HashSet<Tuple<Collider, Collider>>();

		/// <summary>
		/// This stub only stores the value and runs no simulation, while in Unity the setter
		/// changes the gravity applied to rigidbodies.
		/// </summary>
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		/// <summary>
		/// No range check on the layers here; Unity rejects layer numbers outside 0 to 31 with an
		/// error.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			long key = LayerPairKey(layer1, layer2);
			if (ignore)
			{
				ignoredLayerPairs.Add(key);
			}
			else
			{
				ignoredLayerPairs.Remove(key);
			}
		}

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			IgnoreLayerCollision(layer1, layer2, true);
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null)
			{
				return;
			}
			if (ignore)
			{
				ignoredColliderPairs.Add(Tuple.Create(collider1, collider2));
				ignoredColliderPairs.Add(Tuple.Create(collider2, collider1));
			}
			else
			{
				ignoredColliderPairs.Remove(Tuple.Create(collider1, collider2));
				ignoredColliderPairs.Remove(Tuple.Create(collider2, collider1));
			}
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			IgnoreCollision(collider1, collider2, true);
		}

		/// <summary>Whether the two colliders may collide, after the layer and pair settings.</summary>
		internal static bool CanCollide(Collider a, Collider b)
		{
			if (ignoredLayerPairs.Contains(LayerPairKey(a.gameObject.layer, b.gameObject.layer)))
			{
				return false;
			}
			return !ignoredColliderPairs.Contains(Tuple.Create(a, b));
		}

		private static long LayerPairKey(int layer1, int layer2)
		{
			return layer1 < layer2 ? ((long)layer1 << 32) | (uint)layer2 : ((long)layer2 << 32) | (uint)layer1;
		}

		/// <summary>Every hit along the ray within maxDistance on the mask's layers, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (!c.enabled || (layerMask & (1 << (c.gameObject.layer & 31))) == 0)
				{
					continue;
				}
				float distance;
				Vector3 normal;
				if (c.Intersect(ray, maxDistance, out distance, out normal))
				{
					hits.Add(new RaycastHit(c, ray.GetPoint(distance), normal, distance));
				}
			}
			// Results are sorted nearest first here, while Unity's RaycastAll gives its hits in no
			// guaranteed order, so code that relies on this order may behave differently in Unity.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
		{
			return RaycastAll(ray, maxDistance, DefaultRaycastLayers);
		}

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{
			return RaycastAll(new Ray(origin, direction), maxDistance, DefaultRaycastLayers);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction)
		{
			return RaycastAll(new Ray(origin, direction), Mathf.Infinity, DefaultRaycastLayers);
		}

		/// <summary>The nearest hit along the ray within maxDistance on the mask's layers.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, float maxDistance, int layerMask)
		{
			RaycastHit hitInfo;
			return Raycast(ray, out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, float maxDistance)
		{
			RaycastHit hitInfo;
			return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray)
		{
			RaycastHit hitInfo;
			return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			RaycastHit hitInfo;
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			RaycastHit hitInfo;
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction)
		{
			RaycastHit hitInfo;
			return Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		/// <summary>The nearest hit on the segment from start to end.</summary>
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			Vector3 dir = end - start;
			return Raycast(new Ray(start, dir), out hitInfo, dir.magnitude, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			return Linecast(start, end, out hitInfo, DefaultRaycastLayers);
		}
	}
}
