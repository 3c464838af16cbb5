/*
 * Blends a mesh's normals between their original values and directions pointing from each vertex
 * to an offset point. Awake captures the original normals once. Update reruns the blend only when
 * the clamped weight changes.
 */
using System;

using UnityEngine;


[Serializable]
[AddComponentMenu("Velletia/Spherify Normals")]
public class SpherifyNormals : MonoBehaviour {
	public float value = 0.5f;
	public Vector3 originOffset;
	/// <summary>
	/// Captured once in Awake, so every blend starts from the original normals, not from the
	/// previous blend.
	/// </summary>
	Vector3[] oldNormals;
	float oldValue;
	MeshFilter meshFilter;
	public void Awake ()
	{
		meshFilter = (MeshFilter) GetComponent(typeof(MeshFilter));
		if (meshFilter)
			oldNormals = meshFilter.mesh.normals;
		else
			Debug.Log("WARNING!: Nincs MeshFilter rossz GameObjecten van rajta");
	}
	
	public void Update ()
	{
		if (meshFilter)
		{
			value = Mathf.Clamp01(value);
			// oldValue starts at 0, so with the default value of 0.5 the first Update always
			// blends.
			if (oldValue != value)
				DoNormals();
			oldValue = value;
		}
	}
	
	public virtual void DoNormals()
	{
		Vector3[] normals = null;
		normals = new Vector3[meshFilter.mesh.vertices.Length];
		for (int i = 0; i < normals.Length; i++)
			normals[i] = Vector3.Lerp(oldNormals[i], Vector3.Normalize(originOffset - meshFilter.mesh.vertices[i]), value);
		meshFilter.mesh.normals = normals;
	}
}
