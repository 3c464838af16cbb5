using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;
[System.Serializable()]
[AddComponentMenu("Effects/Legacy Ellipsoid Particles")]
[ExecuteInEditMode()]
public class VelletiaAddParticles : MonoBehaviour
{
    // Add this script to any object to get a particle emitter, animator, and renderer

    public VelletiaAddParticles()
    {
    }
    public virtual void Update()
    {
        // Adds the legacy emitter, animator and renderer once and then removes this script, so it
        // acts as a one-shot setup.
        gameObject.AddComponent("EllipsoidParticleEmitter");
        gameObject.AddComponent(typeof(ParticleAnimator));
        gameObject.AddComponent(typeof(ParticleRenderer));
        DestroyImmediate(this);
    }
}
