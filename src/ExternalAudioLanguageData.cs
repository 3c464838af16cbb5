/*
 * Holds an audio clip under an id, and SetClip only stores a non-null clip and then marks it
 * available. CreateDummyClip builds an empty mono clip at 440 samples per second without setting
 * available, so 2.5 seconds gives 1100 samples.
 */
using System;
using UnityEngine;

[Serializable]
public class ExternalAudioLanguageData
{
	public ExternalAudioLanguageData(string _id)
	{
		id = _id;
	}

	public ExternalAudioLanguageData(string _id, AudioClip _clip)
	{
		id = _id;
		SetClip(_clip);
	}

	public virtual void SetClip(AudioClip _clip)
	{
		if (_clip)
		{
			clip = _clip;
			available = true;
		}
	}

	public virtual void CreateDummyClip(float _length)
	{
		clip = AudioClip.Create(kConstants.DUMMY_AUDIO_CLIP_NAME, (int)(_length * 440), 1, 440, false, false);
	}

	public string name;
	public string id;
	public bool active;
	public bool available;
	public AudioClip clip;
}
