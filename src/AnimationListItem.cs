/*
 * Groups Animation and AudioSource components with shared playback settings and rewinds them to a
 * known start state. ResetItem is the combined entry point: it freezes and rewinds every
 * animation, stops and rewinds every sound, and then moves both to startTime. GetLongestAnimation,
 * GetLongestSound and HasAnimationAttached scan the same arrays. Each scan skips null entries and
 * entries without a clip.
 */
using System;

[Serializable]
public class AnimationListItem
{
	public string id;
	public bool autoplay;
	public bool autorewind;
	public bool loop;
	public float startTime;
	public float endTime;
	public float speed;
	public bool adjustSpeedToLongestSound;
	public UnityEngine.Animation[] animations;
	public UnityEngine.AudioSource[] sounds;
	[UnityEngine.HideInInspector]
	public UnityEngine.Animation longestAnimation;

	/// <summary>
	/// Defaults turn on autoplay and autorewind and set normal speed. The arrays start empty rather
	/// than null, so the loops below can read Length without a null check.
	/// </summary>
	public AnimationListItem() : base()
	{
		this.id = string.Empty;
		this.autoplay = true;
		this.autorewind = true;
		this.speed = 1.0f;
		this.animations = new UnityEngine.Animation[0];
		this.sounds = new UnityEngine.AudioSource[0];
	}

	public virtual void ResetAnimation(UnityEngine.Animation anim)
	{
		UnityEngine.AnimationState state;
		// Unity objects convert to false when missing or destroyed, so absent components and
		// animations without a clip are skipped.
		if ((bool)anim && (bool)anim.clip)
		{
			// Culling is turned off so the held state keeps being sampled even when the renderer
			// is off-screen.
			anim.cullingType = UnityEngine.AnimationCullingType.AlwaysAnimate;
			state = anim[anim.clip.name];
			state.time = 0.0f;
			// Speed 0 followed by Play holds the default clip at time 0 instead of letting it run.
			state.speed = 0.0f;
			// Default and Once wrap modes would end the clip at its last frame. ClampForever keeps
			// that last frame held instead.
			if (state.wrapMode == UnityEngine.WrapMode.Default || state.wrapMode == UnityEngine.WrapMode.Once)
			{
				state.wrapMode = UnityEngine.WrapMode.ClampForever;
			}
			anim.Play();
		}
	}

	public virtual void ResetAnimations()
	{
		int i;
		for (i = 0; i < this.animations.Length; i++)
		{
			this.ResetAnimation(this.animations[i]);
		}
	}

	public virtual void ResetSound(UnityEngine.AudioSource sound)
	{
		if ((bool)sound && (bool)sound.clip)
		{
			sound.time = 0.0f;
			sound.Stop();
		}
	}

	public virtual void ResetSounds()
	{
		int i;
		for (i = 0; i < this.sounds.Length; i++)
		{
			this.ResetSound(this.sounds[i]);
		}
	}

	public virtual void ResetItem()
	{
		this.ResetAnimations();
		this.ResetSounds();
		// Start times must be applied after the resets, because ResetAnimation and ResetSound both
		// set time to 0.
		this.SetAnimationsStartTime();
		this.SetSoundsStartTime();
		// Only a speed of exactly 0 is replaced with 1; any other value, including a negative one,
		// is kept.
		if (this.speed == 0)
		{
			this.speed = 1.0f;
		}
	}

	public virtual void SetAnimationsStartTime()
	{
		int i;
		UnityEngine.Animation currentAnimation;
		for (i = 0; i < this.animations.Length; i++)
		{
			currentAnimation = this.animations[i];
			if ((bool)currentAnimation && (bool)currentAnimation.clip)
			{
				currentAnimation[currentAnimation.clip.name].time = this.startTime;
			}
		}
	}

	public virtual void SetSoundsStartTime()
	{
		int i;
		UnityEngine.AudioSource currentSound;
		for (i = 0; i < this.sounds.Length; i++)
		{
			currentSound = this.sounds[i];
			if ((bool)currentSound && (bool)currentSound.clip)
			{
				currentSound.time = this.startTime;
			}
		}
	}

	public virtual UnityEngine.Animation GetLongestAnimation()
	{
		UnityEngine.Animation longestAnimation;
		int i;
		UnityEngine.Animation currentAnimation;
		longestAnimation = null;
		for (i = 0; i < this.animations.Length; i++)
		{
			currentAnimation = this.animations[i];
			if ((bool)currentAnimation && (bool)currentAnimation.clip)
			{
				if ((bool)longestAnimation)
				{
					// Compares the state lengths of each default clip. A tie keeps the earlier
					// entry, since only a strictly longer clip replaces it.
					if (longestAnimation[longestAnimation.clip.name].length < currentAnimation[currentAnimation.clip.name].length)
					{
						longestAnimation = currentAnimation;
					}
				}
				else
				{
					longestAnimation = currentAnimation;
				}
			}
		}
		return longestAnimation;
	}

	public virtual UnityEngine.AudioSource GetLongestSound()
	{
		UnityEngine.AudioSource longestSound;
		int i;
		UnityEngine.AudioSource currentSound;
		longestSound = null;
		for (i = 0; i < this.sounds.Length; i++)
		{
			currentSound = this.sounds[i];
			// Sources whose clip name equals the dummy clip constant are ignored, as are missing
			// sources and sources without a clip.
			if ((bool)currentSound && (bool)currentSound.clip && currentSound.clip.name != kConstants.DUMMY_AUDIO_CLIP_NAME)
			{
				// Example: clips of 2, 5 and 5 seconds select the second source, because an equal
				// length does not replace the first one found.
				if (!(bool)longestSound || ((bool)longestSound && (bool)longestSound.clip && currentSound.clip.length > longestSound.clip.length))
				{
					longestSound = currentSound;
				}
			}
		}
		return longestSound;
	}

	public virtual bool HasAnimationAttached()
	{
		bool hasAnimationAttached;
		int i;
		hasAnimationAttached = false;
		for (i = 0; i < this.animations.Length; i++)
		{
			// Stops at the first entry that has both a component and a clip. An empty array
			// returns false.
			if ((bool)this.animations[i] && (bool)this.animations[i].clip)
			{
				hasAnimationAttached = true;
				break;
			}
		}
		return hasAnimationAttached;
	}
}
