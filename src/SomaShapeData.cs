/*
 * Describes a shape as a set of cube offsets with a size, a color, a mesh and an animated pose
 * that the construction manager writes. Every frame, in edit mode too, it takes its MeshFilter's
 * mesh if none is set, and it draws each cube as a wire box at the animated pose.
 */
using System;
using UnityEngine;

#pragma warning disable 109

[Serializable]
public class SomaShapeCubeData
{
	public Vector3 relativePosition;

	public SomaShapeCubeData()
	{
		relativePosition = Vector3.zero;
	}
}

[Serializable]
[ExecuteInEditMode]
public class SomaShapeData : MonoBehaviour
{
	public SomaShapeCubeData[] cubeData = new SomaShapeCubeData[] { };
	public float cubeSize = 1;
	public Color color = Color.white;
	public Mesh mesh;
	public Vector3 animatedPosition;
	public Quaternion animatedRotation;

	// Use this for initialization
	public virtual void Start()
	{
	}

	// Update is called once per frame
	public virtual void Update()
	{
		UpdateReferences();
	}

	public virtual void OnDrawGizmos()
	{
		Gizmos.color = color;
		int i;
		for (i = 0; i < cubeData.Length; i++)
		{
			// Needs a parent transform; each offset is rotated by animatedRotation, then shifted
			// by the parent position plus animatedPosition.
			Gizmos.DrawWireCube(transform.parent.position + (animatedRotation * cubeData[i].relativePosition) + animatedPosition, Vector3.one * cubeSize);
		}
	}

	public virtual void UpdateReferences()
	{
		if (mesh == null)
		{
			var mf = GetComponent(typeof(MeshFilter)) as MeshFilter;
			if (mf != null) mesh = mf.sharedMesh;
		}
	}


}
