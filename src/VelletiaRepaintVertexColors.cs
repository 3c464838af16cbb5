/*
 * Sets every vertex color of this object's mesh to newColor, and of its children's meshes too
 * unless onlyThisMesh is set. This happens once at Start or whenever DoPaint is called.
 */
using System;
using UnityEngine;
using Boo.Lang;
[System.Serializable()]
[AddComponentMenu("Velletia/Repaint Vertex Colors")]
public class VelletiaRepaintVertexColors : MonoBehaviour
{
    // Changes the color of ALL the vertex colors in a mesh

    public Color32 newColor;
    public bool onlyThisMesh;
    public VelletiaRepaintVertexColors()
    {
    }
    public virtual void Start()
    {
        DoPaint();
    }
    public virtual void DoPaint()
    {
        Color[] colorArray = null;
        if ((bool)(MeshFilter)gameObject.GetComponent(typeof(MeshFilter)))
        {
            // MeshFilter.mesh gives an instance of the mesh, so only this filter's copy is
            // recolored.
            colorArray = new Color[((MeshFilter)GetComponent(typeof(MeshFilter))).mesh.vertices.Length];
            // Color32 converts to Color by dividing by 255, so (255, 128, 0, 255) becomes about
            // (1, 0.502, 0, 1).
            for (int a = 0; a < colorArray.Length; a++) colorArray[a] = newColor;
            ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh.colors = colorArray;
        }
        // The flag only decides the child passes; this object's own meshes are painted either way.
        if (!onlyThisMesh)
        {
            // The children search includes this object, so its own mesh is painted a second time
            // with the same color.
            MeshFilter[] meshFilterArray = (MeshFilter[])GetComponentsInChildren(typeof(MeshFilter));
            for (int d = 0; d < meshFilterArray.Length; d++)
            {
                colorArray = new Color[meshFilterArray[d].mesh.vertices.Length];
                for (int e = 0; e < colorArray.Length; e++) colorArray[e] = newColor;
                meshFilterArray[d].mesh.colors = colorArray;
            }
        }
        if ((bool)(SkinnedMeshRenderer)gameObject.GetComponent(typeof(SkinnedMeshRenderer)))
        {
            // Skinned meshes are painted through sharedMesh, so the change reaches every renderer
            // that uses that mesh asset.
            colorArray = new Color[((SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh.vertices.Length];
            for (int f = 0; f < colorArray.Length; f++) colorArray[f] = newColor;
            ((SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh.colors = colorArray;
        }
        if (!onlyThisMesh)
        {
            SkinnedMeshRenderer[] skinnedMeshRendererArray = (SkinnedMeshRenderer[])GetComponentsInChildren(typeof(SkinnedMeshRenderer));
            for (int h = 0; h < skinnedMeshRendererArray.Length; h++)
            {
                colorArray = new Color[skinnedMeshRendererArray[h].sharedMesh.vertices.Length];
                for (int i = 0; i < colorArray.Length; i++) colorArray[i] = newColor;
                skinnedMeshRendererArray[h].sharedMesh.colors = colorArray;
            }
        }
    }
}
