// Stand-in for the engine: a mesh keeps its vertex data and computes bounds and normals; nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Vertices, triangles and per-vertex data. As in the engine, the arrays are copied in and out, and
	/// arrays of the wrong size are refused with an error message.
	/// </summary>
	public sealed class Mesh : Object
	{
		Vector3[] meshVertices = new Vector3[0];
		Vector3[] meshNormals = new Vector3[0];
		Vector4[] meshTangents = new Vector4[0];
		Vector2[] meshUv = new Vector2[0];
		Vector2[] meshUv2 = new Vector2[0];
		Color[] meshColors = new Color[0];
		List<int[]> subMeshes = new List<int[]> { new int[0] };

		/// <summary>An empty mesh.</summary>
		public Mesh()
		{
			name = "";
		}

		/// <summary>Vertex positions; setting them recalculates the bounds.</summary>
		public Vector3[] vertices
		{
			get { return (Vector3[])meshVertices.Clone(); }
			set
			{
				meshVertices = value != null ? (Vector3[])value.Clone() : new Vector3[0];
				RecalculateBounds();
			}
		}

		/// <summary>Vertex normals.</summary>
		public Vector3[] normals
		{
			get { return (Vector3[])meshNormals.Clone(); }
			set { meshNormals = PerVertex(value, meshNormals, "normals"); }
		}

		/// <summary>Vertex tangents.</summary>
		public Vector4[] tangents
		{
			get { return (Vector4[])meshTangents.Clone(); }
			set { meshTangents = PerVertex(value, meshTangents, "tangents"); }
		}

		/// <summary>First texture coordinates.</summary>
		public Vector2[] uv
		{
			get { return (Vector2[])meshUv.Clone(); }
			set { meshUv = PerVertex(value, meshUv, "uv"); }
		}

		/// <summary>Second texture coordinates.</summary>
		public Vector2[] uv2
		{
			get { return (Vector2[])meshUv2.Clone(); }
			set { meshUv2 = PerVertex(value, meshUv2, "uv2"); }
		}

		/// <summary>Vertex colours.</summary>
		public Color[] colors
		{
			get { return (Color[])meshColors.Clone(); }
			set { meshColors = PerVertex(value, meshColors, "colors"); }
		}

		/// <summary>Triangles of every submesh, one after the other; setting them leaves one submesh.</summary>
		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] sub in subMeshes)
				{
					all.AddRange(sub);
				}
				return all.ToArray();
			}
			set
			{
				if (CheckTriangles(value))
				{
					subMeshes = new List<int[]> { value != null ? (int[])value.Clone() : new int[0] };
				}
			}
		}

		/// <summary>Number of vertices.</summary>
		public int vertexCount
		{
			get { return meshVertices.Length; }
		}

		/// <summary>Number of submeshes.</summary>
		public int subMeshCount
		{
			get { return subMeshes.Count; }
			set
			{
				if (value < 0)
				{
					throw new ArgumentException("subMeshCount must not be negative");
				}
				while (subMeshes.Count < value)
				{
					subMeshes.Add(new int[0]);
				}
				if (subMeshes.Count > value)
				{
					subMeshes.RemoveRange(value, subMeshes.Count - value);
				}
			}
		}

		/// <summary>The box around the vertices, in the mesh's own space.</summary>
		public Bounds bounds { get; set; }

		/// <summary>The triangles of one submesh.</summary>
		public int[] GetTriangles(int submesh)
		{
			if (submesh < 0 || submesh >= subMeshes.Count)
			{
				throw new IndexOutOfRangeException("Mesh.GetTriangles: no submesh " + submesh);
			}
			return (int[])subMeshes[submesh].Clone();
		}

		/// <summary>Sets the triangles of one submesh.</summary>
		public void SetTriangles(int[] triangles, int submesh)
		{
			if (submesh < 0 || submesh >= subMeshes.Count)
			{
				throw new IndexOutOfRangeException("Mesh.SetTriangles: no submesh " + submesh);
			}
			if (CheckTriangles(triangles))
			{
				subMeshes[submesh] = triangles != null ? (int[])triangles.Clone() : new int[0];
			}
		}

		/// <summary>Removes every vertex and triangle.</summary>
		public void Clear()
		{
			meshVertices = new Vector3[0];
			meshNormals = new Vector3[0];
			meshTangents = new Vector4[0];
			meshUv = new Vector2[0];
			meshUv2 = new Vector2[0];
			meshColors = new Color[0];
			subMeshes = new List<int[]> { new int[0] };
			bounds = new Bounds(Vector3.zero, Vector3.zero);
		}

		/// <summary>Reorders the data for drawing (nothing is drawn, so the data stays as it is).</summary>
		public void Optimize()
		{
		}

		/// <summary>Makes this mesh a copy of another's data.</summary>
		internal void CopyFrom(Mesh source)
		{
			Clear();
			vertices = source.vertices;
			normals = source.normals;
			tangents = source.tangents;
			uv = source.uv;
			uv2 = source.uv2;
			colors = source.colors;
			subMeshCount = source.subMeshCount;
			for (int i = 0; i < source.subMeshCount; i++)
			{
				SetTriangles(source.GetTriangles(i), i);
			}
			bounds = source.bounds;
		}

		/// <summary>Sets the bounds to the box around the vertices.</summary>
		public void RecalculateBounds()
		{
			if (meshVertices.Length == 0)
			{
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Vector3 min = meshVertices[0];
			Vector3 max = meshVertices[0];
			foreach (Vector3 v in meshVertices)
			{
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		/// <summary>Sets each vertex normal to the normalized sum of the normals of the triangles that use it.</summary>
		public void RecalculateNormals()
		{
			Vector3[] sums = new Vector3[meshVertices.Length];
			foreach (int[] sub in subMeshes)
			{
				for (int i = 0; i + 2 < sub.Length; i += 3)
				{
					Vector3 a = meshVertices[sub[i]];
					Vector3 b = meshVertices[sub[i + 1]];
					Vector3 c = meshVertices[sub[i + 2]];
					Vector3 face = Vector3.Cross(b - a, c - a);
					sums[sub[i]] += face;
					sums[sub[i + 1]] += face;
					sums[sub[i + 2]] += face;
				}
			}
			for (int i = 0; i < sums.Length; i++)
			{
				sums[i] = sums[i].normalized;
			}
			meshNormals = sums;
		}

		T[] PerVertex<T>(T[] value, T[] old, string what)
		{
			if (value == null || value.Length == 0)
			{
				return new T[0];
			}
			if (value.Length != meshVertices.Length)
			{
				Debug.LogError("Mesh." + what + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
				return old;
			}
			return (T[])value.Clone();
		}

		bool CheckTriangles(int[] value)
		{
			if (value == null)
			{
				return true;
			}
			if (value.Length % 3 != 0)
			{
				Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
				return false;
			}
			foreach (int index in value)
			{
				if (index < 0 || index >= meshVertices.Length)
				{
					Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
					return false;
				}
			}
			return true;
		}
	}
}
