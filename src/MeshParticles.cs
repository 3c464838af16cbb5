/*
 * Each frame, also in edit mode, draws a mesh at every particle of this GameObject's
 * ParticleEmitter. Each mesh is placed at the particle's position, uses its single rotation angle
 * on all three axes, and is scaled by meshScale times the particle's size.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class MeshParticles : MonoBehaviour
{
    public Mesh particleMesh;
    public Material meshMaterial;
    public int meshLayer;
    public Vector3 meshScale = new Vector3( 1, 1, 1 );
    private Matrix4x4 meshMatrix;

    public virtual void Update()
    {
        UnityEngine.Particle[] particles = GetComponent<ParticleEmitter>().particles;
        for (int i = 0; i < particles.Length; i++) {
            meshMatrix.SetTRS( particles[i].position, Quaternion.Euler( particles[i].rotation, particles[i].rotation, particles[i].rotation ), meshScale * particles[i].size );
            Graphics.DrawMesh( particleMesh, meshMatrix, meshMaterial, meshLayer );
        }
    }

    public virtual void Main()
    {
    }
    
}
