/*
 * Sends the speed of the animation's default clip, times 200, to the renderers' material _speed
 * property, and only when that speed changes.
 */
using System;
using UnityEngine;

[Serializable]
public class WavyCGHandler : MonoBehaviour
{
	public Animation anim = null;

	public MeshRenderer[] renderers = (MeshRenderer[])(new MeshRenderer[0]);

	private float animSpeed;

	public virtual void Start()
	{
	}

	public virtual void SetSpeed(float speed)
	{
		// Renderer.material gives each renderer its own material instance.
		for (int i = 0; i < this.renderers.Length; i++) this.renderers[i].material.SetFloat("_speed", speed);
	}

	public virtual void Update()
	{
		// animSpeed starts at 0, so a clip at speed 0 is never sent; a speed of 0.5 sends 100.
		if (((bool)this.anim && (bool)this.anim.clip && this.animSpeed != this.anim[this.anim.clip.name].speed))
		{
			this.animSpeed = this.anim[this.anim.clip.name].speed;
			this.SetSpeed(this.animSpeed * 200);
		}

	}

}
