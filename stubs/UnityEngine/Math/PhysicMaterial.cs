// Stand-in for the engine's PhysicMaterial (an asset that keeps its name; no simulation, renders nothing).
namespace UnityEngine
{
	/// <summary>Friction and bounce settings for colliders.</summary>
	public class PhysicMaterial : Object
	{
		public PhysicMaterial()
		{
		}

		public PhysicMaterial(string name)
		{
			this.name = name;
		}
	}
}
