/*
 * Holds one particle system with its saved start delay and playback state.
 */
using UnityEngine;

[System.Serializable]
public class ParticleSystemAnimatorData
{
	public ParticleSystem particleSystem;
	public float startDelay;
	public bool started;
	public float simulatedTime;
}
