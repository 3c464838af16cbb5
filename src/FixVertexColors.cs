/*
 * Resets every vertex colour of the object's shared mesh, taken from a MeshFilter or else a
 * SkinnedMeshRenderer, to opaque white on Awake and, in edit mode too, whenever fix is ticked.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
[AddComponentMenu("Mesh/FixVertexColors")]
public class FixVertexColors : MonoBehaviour
{
	public bool fix;
	
	public virtual void Awake () { FixColors(); }
	
	public virtual void Update ()
	{
		// fix works as a one-shot button and clears itself.
		if(fix)
		{
			fix = false;
			FixColors();
		}
	}
	
	public virtual void FixColors ()
	{
		Color[] _colors = null;
		Mesh _mesh = null;

		if((bool)(MeshFilter)gameObject.GetComponent(typeof(MeshFilter)))
			_mesh = ((MeshFilter)this.GetComponent(typeof(MeshFilter))).sharedMesh;
		else if((bool)(SkinnedMeshRenderer)gameObject.GetComponent(typeof(SkinnedMeshRenderer)))
			_mesh = ((SkinnedMeshRenderer)this.GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh;
				
		_colors = new Color[_mesh.vertices.Length];
		for(int i = 0; i < _colors.Length; i++)
		{
			_colors[i] = new Color(1f, 1f, 1f, 1f);
		}
	
		_mesh.colors = _colors;
	}
	
}
