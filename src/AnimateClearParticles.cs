/*
 * Clears the particles of the ParticleEmitter on the same object on every frame in which doClear
 * rounds to 1.
 */
using System;
using UnityEngine;

/// <summary>
/// Animate clear particles.
/// </summary>
[Serializable]
public class AnimateClearParticles : MonoBehaviour {
	public float doClear;

	public virtual void Update () {
		if(GetComponent<ParticleEmitter>() && Mathf.Round(doClear) == 1) {
			GetComponent<ParticleEmitter>().ClearParticles ();
		}
	}
}
