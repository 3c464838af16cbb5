// Stand-in for the engine's CharacterController: moves its transform, stopped by other colliders' boxes; renders nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Which sides a CharacterController touched in its last Move.</summary>
	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4,
		CollidedSides = 1,
		CollidedAbove = 2,
		CollidedBelow = 4
	}

	/// <summary>
	/// An upright capsule that Move slides through the world, horizontally then vertically, stopping at the boxes of other
	/// solid colliders; entering or leaving a trigger's box sends OnTriggerEnter/OnTriggerExit to both objects.
	/// </summary>
	public class CharacterController : Collider
	{
		private const float contactOffset = 0.001f;
		private readonly HashSet<Collider> triggersInside = new HashSet<Collider>();

		public Vector3 center = Vector3.zero;
		public float height = 2f;
		public float radius = 0.5f;

		public CollisionFlags collisionFlags { get; private set; }
		public Vector3 velocity { get; private set; }

		internal override bool GetLocalBox(out Vector3 min, out Vector3 max)
		{
			Vector3 half = new Vector3(radius, Math.Max(height * 0.5f, radius), radius);
			min = center - half;
			max = center + half;
			return true;
		}

		public CollisionFlags Move(Vector3 motion)
		{
			CollisionFlags flags = CollisionFlags.None;
			Vector3 start = transform.position;
			Vector3 horizontal = new Vector3(motion.x, 0f, motion.z);
			if (Sweep(horizontal))
			{
				flags |= CollisionFlags.Sides;
			}
			if (Sweep(new Vector3(0f, motion.y, 0f)))
			{
				flags |= motion.y < 0f ? CollisionFlags.Below : CollisionFlags.Above;
			}
			collisionFlags = flags;
			float dt = Time.deltaTime;
			velocity = dt > 0f ? (transform.position - start) / dt : Vector3.zero;
			UpdateTriggers();
			return flags;
		}

		/// <summary>Sends OnTriggerEnter for the triggers whose box it now overlaps, and OnTriggerExit for those it has left.</summary>
		private void UpdateTriggers()
		{
			Bounds self = bounds;
			foreach (Object o in FindObjectsOfType(typeof(Collider)))
			{
				Collider other = (Collider)o;
				if (other == this || !other.isTrigger)
				{
					continue;
				}
				Bounds b = other.bounds;
				bool inside = other.enabled && Physics.CanCollide(this, other) && self.min.x <= b.max.x && self.max.x >= b.min.x && self.min.y <= b.max.y && self.max.y >= b.min.y && self.min.z <= b.max.z && self.max.z >= b.min.z;
				if (inside != triggersInside.Contains(other))
				{
					string message = inside ? "OnTriggerEnter" : "OnTriggerExit";
					if (inside)
					{
						triggersInside.Add(other);
					}
					else
					{
						triggersInside.Remove(other);
					}
					other.gameObject.SendMessage(message, this, SendMessageOptions.DontRequireReceiver);
					gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
				}
			}
			triggersInside.RemoveWhere(c => !Object.IsAlive(c) || !c.gameObject.activeInHierarchy);
		}

		/// <summary>Moves the box along d up to the first solid collider in the way; true when one stopped it.</summary>
		private bool Sweep(Vector3 d)
		{
			float length = d.magnitude;
			if (length <= 0f)
			{
				return false;
			}
			Bounds self = bounds;
			float nearest = 1f;
			bool blocked = false;
			foreach (Object o in FindObjectsOfType(typeof(Collider)))
			{
				Collider other = (Collider)o;
				if (other == this || !other.enabled || other.isTrigger || !Physics.CanCollide(this, other))
				{
					continue;
				}
				Bounds b = other.bounds;
				float t;
				Vector3 normal;
				if (Bounds.IntersectSegment(self.center, d, b.min - self.extents, b.max + self.extents, out t, out normal) && t >= 0f && t < nearest)
				{
					nearest = t;
					blocked = true;
				}
			}
			float travel = blocked ? Math.Max(0f, nearest * length - contactOffset) : length;
			transform.position += d / length * travel;
			return blocked;
		}
	}
}
