// Stand-in for the engine's Rigidbody: keeps its values; no simulation, renders nothing.
using System;

namespace UnityEngine
{
	/// <summary>How AddForce treats its vector.</summary>
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2
	}

	/// <summary>How a rigidbody smooths its motion between physics steps.</summary>
	public enum RigidbodyInterpolation
	{
		None = 0,
		Interpolate = 1,
		Extrapolate = 2
	}

	/// <summary>How a rigidbody detects collisions.</summary>
	public enum CollisionDetectionMode
	{
		Discrete = 0,
		Continuous = 1,
		ContinuousDynamic = 2
	}

	/// <summary>Which axes a rigidbody may move and turn on.</summary>
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	/// <summary>A body's physical settings and velocity; nothing moves it, since nothing is simulated.</summary>
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyInterpolation interpolation;
		public CollisionDetectionMode collisionDetectionMode;
		public RigidbodyConstraints constraints;
		public Vector3 centerOfMass;
		public Vector3 velocity;

		/// <summary>Whether physics may turn the body; the same as the three rotation constraints.</summary>
		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}

		/// <summary>Changes the velocity by one step's worth of the force, as the mode says.</summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic)
			{
				return;
			}
			switch (mode)
			{
				case ForceMode.Force:
					velocity += force * Time.deltaTime / mass;
					break;
				case ForceMode.Acceleration:
					velocity += force * Time.deltaTime;
					break;
				case ForceMode.Impulse:
					velocity += force / mass;
					break;
				case ForceMode.VelocityChange:
					velocity += force;
					break;
			}
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}
	}
}
