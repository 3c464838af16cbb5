// Stand-in for the engine's Bounds (real geometry; renders nothing).
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>An axis-aligned box given by its centre and half-size.</summary>
	[Serializable]
	public struct Bounds : IEquatable<Bounds>
	{
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
		public Vector3 min { get { return m_Center - m_Extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return m_Center + m_Extents; } set { SetMinMax(min, value); } }

		/// <summary>
		/// Private in this stub, while Unity's Bounds.SetMinMax is public, so outside code must set
		/// min and max one at a time.
		/// </summary>
		private void SetMinMax(Vector3 min, Vector3 max)
		{
			m_Extents = (max - min) * 0.5f;
			m_Center = min + m_Extents;
		}

		public void Encapsulate(Vector3 point)
		{
			SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		}

		public void Encapsulate(Bounds bounds)
		{
			Encapsulate(bounds.center - bounds.extents);
			Encapsulate(bounds.center + bounds.extents);
		}

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		/// <summary>
		/// Internal here and with an extra normal output, while Unity's IntersectRay(Ray) and
		/// IntersectRay(Ray, out float) are public.
		/// </summary>
		internal bool IntersectRay(Ray ray, out float distance, out Vector3 normal)
		{
			return IntersectSegment(ray.origin, ray.direction, min, max, out distance, out normal);
		}

		/// <summary>Slab test of origin + t * dir against the box; t where it enters, and the face's outward normal.</summary>
		internal static bool IntersectSegment(Vector3 origin, Vector3 dir, Vector3 lo, Vector3 hi, out float distance, out Vector3 normal)
		{
			float tNear = float.NegativeInfinity;
			float tFar = float.PositiveInfinity;
			normal = Vector3.zero;
			for (int axis = 0; axis < 3; axis++)
			{
				if (Math.Abs(dir[axis]) < 1E-12f)
				{
					if (origin[axis] < lo[axis] || origin[axis] > hi[axis])
					{
						distance = 0f;
						return false;
					}
					continue;
				}
				float t1 = (lo[axis] - origin[axis]) / dir[axis];
				float t2 = (hi[axis] - origin[axis]) / dir[axis];
				float sign = -1f;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
					sign = 1f;
				}
				if (t1 > tNear)
				{
					tNear = t1;
					normal = Vector3.zero;
					normal[axis] = sign;
				}
				if (t2 < tFar)
				{
					tFar = t2;
				}
				if (tNear > tFar || tFar < 0f)
				{
					distance = 0f;
					return false;
				}
			}
			distance = tNear;
			return true;
		}

		public static bool operator ==(Bounds lhs, Bounds rhs)
		{
			return lhs.center == rhs.center && lhs.extents == rhs.extents;
		}

		public static bool operator !=(Bounds lhs, Bounds rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			return other is Bounds b && Equals(b);
		}

		public bool Equals(Bounds other)
		{
			return center.Equals(other.center) && extents.Equals(other.extents);
		}

		public override int GetHashCode()
		{
			return center.GetHashCode() ^ (extents.GetHashCode() << 2);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", m_Center, m_Extents);
		}
	}
}
