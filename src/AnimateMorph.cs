/*
 * Drives a Morph from the playback progress of the nearest Animation on this object or on any
 * ancestor.
 */
using System;
using UnityEngine;

/// <summary>
/// Animate morph.
/// </summary>
[Serializable]
public class AnimateMorph : MonoBehaviour {

	//Variables
	public Animation anim;
	public Morph morph;
	public float animProgress;
	public float morphTime;
	
	public virtual void Awake () {
		morph = GetComponent<Morph>();
		Transform parent = transform;
		// Walks up from this transform and stops at the first Animation found.
		while(parent) {
			if(parent.gameObject.GetComponent<Animation>()) {
				anim = parent.gameObject.GetComponent<Animation>();
				break;
			}
			parent = parent.parent;
		}
	}

	public virtual void Update () {
		if(morph && anim && anim.clip && anim.isPlaying) {
			animProgress = Mathf.Clamp(anim[anim.clip.name].time/anim[anim.clip.name].length, 0, 1);
			// Progress is clamped to 0..1, so with 4 meshes a progress of 0.5 gives a morph time
			// of 1.5.
			morphTime = (morph.m_Meshes.Length-1)*animProgress;
			morph.SetMorph(morphTime);
		}
	}

}
