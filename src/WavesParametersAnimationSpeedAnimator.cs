/*
 * Each frame sets the speed of every listed Animation's default clip to speed, or to 0 while
 * paused, so they all run together.
 */
using System;
using UnityEngine;

[Serializable]
public class WavesParametersAnimationSpeedAnimator : MonoBehaviour
{
	public bool paused = false;

	public float speed;

	public Animation loopReferenceAnimation = null;

	public float loopReferenceAnimationTime;

	public Animation[] animations = (Animation[])(new Animation[0]);

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		int i = 0;
		// The state is looked up by clip name, so each animation needs a clip assigned.
		for (i = 0; i < this.animations.Length; i++) if (this.paused) this.animations[i][this.animations[i].clip.name].speed = 0; else this.animations[i][this.animations[i].clip.name].speed = this.speed;
	}

}
