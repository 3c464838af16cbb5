/*
 * Draws the emitter's particles each frame as copies of particleMesh and keeps the
 * ParticleRenderer switched off while this component is enabled.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;
[System.Serializable()]
[AddComponentMenu("Velletia/Mesh Particles")]
[ExecuteInEditMode()]
public class VelletiaMeshParticles : MonoBehaviour
{
    // Draws a mesh at every particle of the Particle Emitter instead of the Particle Renderer

    public Mesh particleMesh;
    public Material meshMaterial;
    public Vector3 meshScale;
    private Matrix4x4 meshMatrix;
    private Particle[] particles;
    private ParticleRenderer particleRenderer;
    public VelletiaMeshParticles()
    {
        meshScale = new Vector3(1, 1, 1);
    }
    public virtual void Start()
    {
        particleRenderer = GetComponent<ParticleRenderer>();
        // OnEnable runs before Start on the first enable, when the renderer has not yet been
        // looked up, so the hiding has to happen here too.
        if ((bool)particleRenderer) ((Renderer)particleRenderer).enabled = false;
    }
    public virtual void Update()
    {
        particles = particleEmitter.particles;
        for (int a = 0; a < particles.Length; a++)
        {
            // The particle's single rotation value is used for all three Euler axes, and the
            // particle's size scales meshScale uniformly.
            meshMatrix.SetTRS(particles[a].position, Quaternion.Euler(particles[a].rotation, particles[a].rotation, particles[a].rotation), meshScale * particles[a].size);
            // DrawMesh draws for one frame only, so it has to be issued again in every Update.
            Graphics.DrawMesh(particleMesh, meshMatrix, meshMaterial, gameObject.layer);
        }
    }
    public virtual void OnEnable()
    {
        if ((bool)particleRenderer) ((Renderer)particleRenderer).enabled = false;
    }
    public virtual void OnDisable()
    {
        if ((bool)particleRenderer) ((Renderer)particleRenderer).enabled = true;
    }
}
