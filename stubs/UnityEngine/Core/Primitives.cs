// Stand-in for the engine's primitive shapes: the built-in meshes, and the mesh, renderer and collider CreatePrimitive attaches (nothing is rendered).
namespace UnityEngine
{
	/// <summary>
	/// Gives a GameObject a primitive's parts: a MeshFilter with the shape's mesh (the cube and quad with their
	/// vertices), a MeshRenderer and the shape's collider.
	/// </summary>
	internal static class Primitives
	{
		internal static void Build(GameObject go, PrimitiveType type)
		{
			Mesh mesh = MeshOf(type);
			go.AddComponent<MeshFilter>().sharedMesh = mesh;
			go.AddComponent<MeshRenderer>();
			switch (type)
			{
				case PrimitiveType.Cube:
					go.AddComponent<BoxCollider>();
					break;
				case PrimitiveType.Sphere:
					go.AddComponent<SphereCollider>();
					break;
				case PrimitiveType.Capsule:
				case PrimitiveType.Cylinder:
					go.AddComponent<CapsuleCollider>();
					break;
				default:
					go.AddComponent<MeshCollider>().sharedMesh = mesh;
					break;
			}
		}

		/// <summary>The shape's built-in mesh (the cube and quad with their vertices, the others with their size), as a scene or CreatePrimitive refers to it.</summary>
		internal static Mesh MeshOf(PrimitiveType type)
		{
			Mesh mesh = new Mesh();
			mesh.name = type.ToString();
			if (type == PrimitiveType.Cube)
			{
				Vector3[] corners = new Vector3[8];
				for (int i = 0; i < 8; i++)
				{
					corners[i] = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
				}
				mesh.vertices = corners;
				mesh.triangles = new int[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
			}
			else if (type == PrimitiveType.Quad)
			{
				mesh.vertices = new Vector3[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) };
				mesh.uv = new Vector2[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
				mesh.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
			}
			mesh.RecalculateBounds();
			// The other shapes keep no vertices here, only their size: a sphere one across, a capsule and a cylinder two high, a plane ten square.
			if (type == PrimitiveType.Sphere || type == PrimitiveType.Capsule || type == PrimitiveType.Cylinder || type == PrimitiveType.Plane)
			{
				mesh.bounds = new Bounds(Vector3.zero, type == PrimitiveType.Sphere ? Vector3.one : type == PrimitiveType.Plane ? new Vector3(10f, 0f, 10f) : new Vector3(1f, 2f, 1f));
			}
			return mesh;
		}
	}
}
