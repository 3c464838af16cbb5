/*
 * Awake and Update choose UseSettings while playing and StoreSettings in the editor, depending on
 * the initialized flag. Both methods have empty bodies here, so the public fields only carry their
 * serialized values.
 */
#pragma warning disable 0109
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using BralaVel;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[ExecuteInEditMode]
public class AudioManagerData : MonoBehaviour
{
	public bool initialized;

	public float volume;

	public float rolloffScale;

	public float speedOfSound;

	public float dopplerFactor;

	public AudioSpeakerMode defaultSpeakerMode;

	public int dspBufferSize;

	public bool disableAudio;

	public virtual void Awake()
	{
		if (Application.isPlaying)
		{
			if (initialized)
			{
				UseSettings();
			}
		}
		else if (!initialized)
		{
			StoreSettings();
		}
	}

	public virtual void Update()
	{
		// While initialized stays false, Update calls the matching method again on every frame.
		if (!initialized)
		{
			if (Application.isPlaying)
			{
				UseSettings();
			}
			else
			{
				StoreSettings();
			}
		}
	}

	public virtual void UseSettings()
	{
	}

	public virtual void StoreSettings()
	{
	}

	public virtual void Main()
	{
	}
}
