// Stand-in for the engine's Collision (plain values; no simulation, renders nothing).
namespace UnityEngine
{
	/// <summary>What a collision message tells: the other collider and the relative speed.</summary>
	public class Collision
	{
		internal Collision(Collider collider, Vector3 relativeVelocity)
		{
			this.collider = collider;
			this.relativeVelocity = relativeVelocity;
		}

		public Collider collider { get; private set; }
		public Vector3 relativeVelocity { get; private set; }
	}
}
