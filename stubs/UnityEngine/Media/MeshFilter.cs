// Stand-in for the engine: a mesh filter holds the mesh of its object; nothing is rendered.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Holds the mesh that the object's MeshRenderer draws.
	/// </summary>
	public sealed class MeshFilter : Component
	{
		Mesh shared;
		bool instanced;

		/// <summary>The mesh, shared with other filters.</summary>
		public Mesh sharedMesh
		{
			get { return shared; }
			set
			{
				shared = value;
				instanced = false;
			}
		}

		/// <summary>The mesh, copied for this filter alone on first use (a new empty mesh when there is none).</summary>
		public Mesh mesh
		{
			get
			{
				if (shared == null)
				{
					shared = new Mesh();
					instanced = true;
				}
				else if (!instanced)
				{
					Mesh copy = new Mesh();
					copy.CopyFrom(shared);
					copy.name = shared.name + " Instance";
					shared = copy;
					instanced = true;
				}
				return shared;
			}
			set { sharedMesh = value; }
		}
	}
}
