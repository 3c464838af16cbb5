/*
 * A kPlayer that fades the material alpha of a set of renderers from 0 to 1 over fadeLength
 * seconds. It draws a play button and a slider. Each GUI pass reads the current alpha back into
 * seconds and advances it while playing. That time is then written back as alpha. Enabling the
 * component sets alpha to 0 and disabling it sets alpha to 1. Reaching the end pauses the fade and
 * can rewind it.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TextureAlphaSlider : kPlayer
{
	public float fadeLength;

	public bool autorewind;

	public Renderer[] textureRenderers;

	/// <summary>
	/// Playback position in seconds, recovered from alpha; e.g. alpha 0.5 with fadeLength 4 gives
	/// 2.
	/// </summary>
	private float currentFade;

	public TextureAlphaSlider()
	{
		fadeLength = 4f;
		textureRenderers = new Renderer[0];
	}

	public virtual void Awake()
	{
		base.Awake();
		state = PlayerState.Paused;
		uptime = 9999;
	}

	public virtual void OnEnable()
	{
		SetAlpha((float)0);
	}

	public virtual void OnDisable()
	{
		SetAlpha(1f);
	}

	/// <summary>
	/// Message entry point: unboxes the first parameter as a float alpha.
	/// </summary>
	public virtual void SetAlpha(object[] @params)
	{
		SetAlpha(RuntimeServices.UnboxSingle(@params[0]));
	}

	public virtual void SetAlpha(float alpha)
	{
		int i = 0;
		for (i = 0; i < textureRenderers.Length; i++)
		{
			Color color = textureRenderers[i].material.color;
			color.a = alpha;
			textureRenderers[i].material.color = color;
		}
	}

	/// <summary>
	/// From Paused at or past the end, it rewinds before playing, so a click after a finished fade
	/// restarts from 0.
	/// </summary>
	protected override void DoButtonClick()
	{
		base.DoButtonClick();
		if (state == PlayerState.Playing)
		{
			Pause();
		}
		else if (state == PlayerState.Paused)
		{
			if (!(time < fadeLength))
			{
				Rewind();
			}
			Play();
		}
		ResetUptimeTimer();
	}

	protected override void Content(bool isRTL, Event @event)
	{
		int i = 0;
		base.Content(isRTL, @event);
		if (state != PlayerState.Playing && state != PlayerState.Paused)
		{
			return;
		}
		if (showButton && GUILayout.Button(string.Empty, GetCurrentButtonStyle(isRTL)) && IsOpaque() && kGlobals.sceneStarted)
		{
			DoButtonClick();
		}
		float fadeAlpha = 0f;
		// Takes alpha from the last renderer that has a material; with none it stays 0.
		for (i = 0; i < textureRenderers.Length; i++)
		{
			if ((bool)textureRenderers[i].material)
			{
				fadeAlpha = textureRenderers[i].material.color.a;
			}
		}
		// E.g. alpha 0.25, fadeLength 4, deltaTime 0.02 while playing: 1.0 becomes 1.02 seconds.
		currentFade = fadeAlpha * fadeLength;
		if (state == PlayerState.Playing)
		{
			currentFade += Time.deltaTime;
		}
		float sliderTime = GUILayout.HorizontalSlider(currentFade, (float)0, fadeLength, (GUIStyle)"Player Slider", (GUIStyle)"Player Slider Thumb");
		if (kGlobals.sceneStarted)
		{
			// When IsOpaque is true, the slider value drives time; otherwise the advanced fade is
			// applied directly.
			if (IsOpaque())
			{
				time = sliderTime;
			}
			else
			{
				time = currentFade;
				lastTime = time;
				SetAlpha();
			}
		}
		// At the end, time resets to 0 only with autorewind; either way playback pauses.
		if (state == PlayerState.Playing && !(time < fadeLength))
		{
			if (autorewind)
			{
				time = 0;
			}
			Pause();
			ResetVisibility();
		}
		// Alpha is written only when time moved since the last write.
		if (lastTime != time)
		{
			lastTime = time;
			SetAlpha();
		}
		isGUIChanged = GUI.changed;
		if (isGUIChanged)
		{
			ResetUptimeTimer();
		}
	}

	public virtual void SetAlpha()
	{
		int i = 0;
		for (i = 0; i < textureRenderers.Length; i++)
		{
			// Alpha is the fraction of the fade done; e.g. time 3 of 4 seconds gives 0.75.
			float a = time / fadeLength;
			Color color = textureRenderers[i].material.color;
			color.a = a;
			textureRenderers[i].material.color = color;
		}
	}

	public override void ResetPlayer()
	{
		base.ResetPlayer();
		state = PlayerState.Paused;
	}

	public override void Rewind()
	{
		time = 0;
		SetAlpha();
	}

	/// <summary>
	/// Starting at or past the end rewinds first, so playback never begins beyond fadeLength.
	/// </summary>
	public override void Play()
	{
		if (!(time < fadeLength))
		{
			Rewind();
		}
		base.Play();
	}

	public override void Pause()
	{
		base.Pause();
	}
}
