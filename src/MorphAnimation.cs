/*
 * Morphs the mesh of the MeshFilter by blending vertices, and optionally UVs, between neighbouring
 * meshes in the meshes array. The float phase selects the pair and the blend. Awake checks the
 * array, installs the first mesh and takes an instance of it to write into. Update re-blends only
 * when phase changes.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[RequireComponent(typeof(MeshFilter))]
[AddComponentMenu("Accessories/Misc/MorphAnimation")]
public class MorphAnimation : MonoBehaviour
{
    public Mesh[] meshes;

    public bool morphUVs;

    public bool recalculateNormals;

    public float phase;

    private float lastPhase;

    private int srcMesh;

    private int dstMesh;

    private float weight;

    private Mesh mesh;

    public MorphAnimation()
    {
        this.meshes = new Mesh[0];
        this.srcMesh = -1;
        this.dstMesh = -1;
        this.weight = -1;
    }

    public virtual void Awake()
    {
        this.lastPhase = this.phase;
        var i = 0;
        var meshFilter = (MeshFilter) GetComponent(typeof (MeshFilter));
        i = 0;
        while (i < this.meshes.Length)
        {
            if (this.meshes[i] == null)
            {
                // A null entry stops setup before any mesh is installed.
                RenderSharp.Debug.LogWarning(String.Concat("MeshMorpher mesh  " + i, " has not been setup correctly"), this);
                return;
            }
            i = i + 1;
        }
        if (this.meshes.Length < 2)
        {
            RenderSharp.Debug.LogWarning("The mesh morpher needs at least 2 source meshes", this);
        }
        else
        {
            meshFilter.sharedMesh = this.meshes[0];
            // Reading .mesh gives this renderer its own mesh instance, so morphing does not change
            // the shared mesh assets.
            this.mesh = meshFilter.mesh;
            var firstVertexCount = this.mesh.vertexCount;
            i = 0;
            while (i < this.meshes.Length)
            {
                // Every mesh needs at least as many vertices as the first one, because the blend
                // reads that many entries from each array.
                if (this.meshes[i].vertexCount != firstVertexCount)
                {
                    RenderSharp.Debug.LogWarning(
                        String.Concat("Mesh ", i,
                                      " doesn't have the same number of vertices as the first mesh"), this);
                    break;
                }
                i = i + 1;
            }
        }
    }

    public virtual void Update()
    {
        if (this.lastPhase != this.phase)
        {
            // Clamps phase to the range 0 to meshes.Length - 1 and writes the clamped value back.
            this.phase = Mathf.Clamp(phase, 0f, (float) (this.meshes.Length - 1));
            SetMorph(phase);
            this.lastPhase = phase;
        }
    }

    private void SetMorph(float t)
    {
        // The whole part of t picks the pair, and the fraction is the weight. With three meshes,
        // 1.25 blends meshes 1 and 2 at 0.25. A phase of 2 clamps the pair to 1 with weight 1,
        // which shows mesh 2 fully.
        var pairIndex = (int) t;
        pairIndex = Mathf.Clamp(pairIndex, 0, this.meshes.Length - 2);
        var pairWeight = t - pairIndex;
        pairWeight = Mathf.Clamp(t - pairIndex, 0f, 1f);
        this.SetComplexMorph(pairIndex, pairIndex + 1, pairWeight);
    }

    private void SetComplexMorph(int srcIndex, int dstIndex, float t)
    {
        if (this.srcMesh == srcIndex && this.dstMesh == dstIndex && Mathf.Approximately(this.weight, t))
        {
            return;
        }
        var srcVertices = this.meshes[srcIndex].vertices;
        var dstVertices = this.meshes[dstIndex].vertices;
        var morphedVertices = new Vector3[this.mesh.vertexCount];
        var srcUVs = this.meshes[srcIndex].uv;
        var dstUVs = this.meshes[dstIndex].uv;
        var morphedUVs = new Vector2[this.mesh.vertexCount];
        for (int i = 0; i < morphedVertices.Length; i++)
        {
            // A straight linear blend of each vertex. UVs are blended only when morphUVs is set.
            morphedVertices[i] = Vector3.Lerp(srcVertices[i], dstVertices[i], t);
            if (morphUVs)
            {
                morphedUVs[i] = Vector2.Lerp(srcUVs[i], dstUVs[i], t);
            }
        }
        this.mesh.vertices = morphedVertices;
        if (morphUVs)
        {
            this.mesh.uv = morphedUVs;
        }
        // Bounds are recalculated so culling matches the morphed shape. Normals are recalculated
        // only on request.
        this.mesh.RecalculateBounds();
        if (recalculateNormals)
        {
            this.mesh.RecalculateNormals();
        }
    }

    public virtual void Main()
    {
    }
}
