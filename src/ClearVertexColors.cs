/*
 * Sets every vertex color of the object's shared mesh to opaque white, taking the mesh from a
 * MeshFilter first and otherwise from a SkinnedMeshRenderer; it runs on Awake, also in edit mode.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Mesh/ClearVertexColors")]
[ExecuteInEditMode]
public class ClearVertexColors : MonoBehaviour
{
	public ClearVertexColors()
	{
	}

	public virtual void OnEnabled()
	{
		ClearColors();
	}

	public virtual void Awake()
	{
		ClearColors();
	}

	public virtual void ClearColors()
	{
		Color[] colors = null;
		Mesh mesh = null;
		if ((bool)gameObject.GetComponent(typeof(MeshFilter)))
		{
			mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).sharedMesh;
		}
		else if ((bool)gameObject.GetComponent(typeof(SkinnedMeshRenderer)))
		{
			mesh = ((SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh;
		}
		colors = new Color[mesh.vertices.Length];
		int i = 0;
		while (i < colors.Length)
		{
			ref Color reference = ref colors[i];
			reference = new Color(1f, 1f, 1f, 1f);
			i++;
		}
		// Because the shared mesh is changed, every object that uses the same mesh also shows
		// white vertex colors.
		mesh.colors = colors;
	}

	public virtual void Main()
	{
	}
}
