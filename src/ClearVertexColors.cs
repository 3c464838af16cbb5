using System;
using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the shared mesh asset itself gets its colours overwritten.
/// </summary>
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

	/// <summary>
	/// Sets every vertex colour to opaque white. Needs a MeshFilter or SkinnedMeshRenderer; with
	/// neither, mesh stays null and the vertex read throws.
	/// </summary>
	public virtual void ClearColors()
	{
		Color[] array = null;
		Mesh mesh = null;
		if ((bool)(UnityEngine.Object)(object)((Component)this).gameObject.GetComponent(typeof(MeshFilter)))
		{
			mesh = ((MeshFilter)((Component)this).GetComponent(typeof(MeshFilter))).sharedMesh;
		}
		else if ((bool)(UnityEngine.Object)(object)((Component)this).gameObject.GetComponent(typeof(SkinnedMeshRenderer)))
		{
			mesh = ((SkinnedMeshRenderer)((Component)this).GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh;
		}
		array = new Color[mesh.vertices.Length];
		int num = 0;
		while (num < array.Length)
		{
			ref Color reference = ref array[num];
			reference = new Color(1f, 1f, 1f, 1f);
			num++;
		}
		mesh.colors = array;
	}

	public virtual void Main()
	{
	}
}
