/*
 * Pre-runs the ParticleEmitter in Start: 500 steps of 0.1 give 50 simulated seconds, so particles
 * appear already spread. With freeze set, the emitter is then disabled.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Accessories/Misc/ParticleWarmUp")]
public class ParticleWarmUp : MonoBehaviour
{
    public int iterations;

    public float stepSize;

    public bool freeze;

    public ParticleWarmUp()
    {
        this.iterations = 500;
        this.stepSize = 0.1f;
    }

    public virtual void Start()
    {
        for (int i = 0; i < this.iterations; i = i + 1)
        {
            this.GetComponent<ParticleEmitter>().Simulate(this.stepSize);
        }
        if (freeze)
        {
            GetComponent<ParticleEmitter>().enabled = false;
        }
    }

    public virtual void Main()
    {
    }
}
