/*
 * Replaces each vertex normal of this object's mesh with its normalized vertex position, so
 * shading looks like a sphere centred on the mesh origin.
 */
using System;

using UnityEngine;


[Serializable]
[AddComponentMenu("Velletia/Sperical Normals")]
public class SphericalNormals : MonoBehaviour {
	public void Awake ()
	{
		DoNormals();
	}
	
	public virtual void DoNormals()
	{
		Vector3[] normals = null;
		if (gameObject.GetComponent(typeof(MeshFilter)))
		{
			normals = new Vector3[((MeshFilter) GetComponent(typeof(MeshFilter))).mesh.vertices.Length];
			for (int i = 0; i < normals.Length; i++)
				normals[i] = Vector3.Normalize(((MeshFilter) GetComponent(typeof(MeshFilter))).mesh.vertices[i]);
			((MeshFilter) GetComponent(typeof(MeshFilter))).mesh.normals = normals;
		}
	}
}
