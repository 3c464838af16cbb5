/*
 * Runs in edit mode as an inspector-driven tool that moves the sounds of the listed AudioSources
 * between directly assigned clips and ExternalAudio components. Ticking switchToExternal,
 * switchToInternal or checkData makes the next Update run the matching pass once. SwitchToExternal
 * reuses or adds an ExternalAudio on each source with a clip, sets it to multilanguage 2D audio
 * without load or play on awake, and clears the clip. SwitchToInternal goes the other way and
 * removes the component once a clip is obtained.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class ExternalAudioSwitcher : MonoBehaviour
{
	public bool checkData;

	public string languageId;

	public bool switchToExternal;

	public bool switchToInternal;

	public AudioSource[] sounds;

	public ExternalAudioSwitcher()
	{
		languageId = string.Empty;
		sounds = new AudioSource[0];
	}

	public void Start()
	{
	}

	/// <summary>
	/// Logs every source that has neither a clip nor an ExternalAudio with a non-empty file name,
	/// meaning no sound is configured either way.
	/// </summary>
	public void CheckData()
	{
		int i;
		ExternalAudio externalAudio = null;
		for (i = 0; i < sounds.Length; i++)
		{
            externalAudio = ((ExternalAudio)sounds[i].gameObject.GetComponent(typeof(ExternalAudio)));
            if (sounds[i].clip == null)
			{
				if ((externalAudio == null || externalAudio.fileName == string.Empty))
				{
					Debug.Log(sounds[i].name + ".clip == NULL");
				}
			}
		}
	}

	public AudioClip GetClipFromExternalPath(string path)
	{
		return null;
	}

	public string GetExternalAudioFilename(AudioSource audioSource)
	{
		return null;
	}

	public void SwitchToExternal()
	{
		int i;
        ExternalAudio externalAudio = null;
		for (i = 0; i < sounds.Length; i++)
		{
			// Sources without a clip are skipped, so a second run leaves already switched sources
			// alone.
			if (!(sounds[i].clip == null))
			{
                externalAudio = ((ExternalAudio)sounds[i].gameObject.GetComponent(typeof(ExternalAudio)));
				if (externalAudio == null)
				{
                    externalAudio = (ExternalAudio)sounds[i].gameObject.AddComponent(typeof(ExternalAudio));
				}
				externalAudio.fileName = GetExternalAudioFilename(sounds[i]);
				externalAudio.multilanguage = true;
				externalAudio.loadOnAwake = false;
				externalAudio.playOnAwake = false;
				externalAudio.type = ExternalAudioType.Audio;
				externalAudio.sound3D = false;
				sounds[i].clip = null;
			}
		}
	}

	public void SwitchToInternal()
	{
		int i;
        ExternalAudio externalAudio = null;
		for (i = 0; i < sounds.Length; i++)
		{
            externalAudio = ((ExternalAudio)sounds[i].gameObject.GetComponent(typeof(ExternalAudio)));
			if (!(externalAudio == null) && !(externalAudio.fileName == string.Empty))
			{
				sounds[i].clip = GetClipFromExternalPath(externalAudio.fileName);
				if (!(sounds[i].clip == null))
				{
					// DestroyImmediate is used because Destroy is not allowed in edit mode.
					UnityEngine.Object.DestroyImmediate(externalAudio);
				}
				else
				{
					Debug.Log(sounds[i].name + ".clip == NULL!");
				}
			}
		}
	}

	/// <summary>
	/// Each flag acts as a one-shot button: its pass runs once and the flag is cleared. When both
	/// switches are set in one frame, the external pass runs before the internal one.
	/// </summary>
	public void Update()
	{
		if (switchToExternal)
		{
			SwitchToExternal();
			switchToExternal = false;
		}
		if (switchToInternal)
		{
			SwitchToInternal();
			switchToInternal = false;
		}
		if (checkData)
		{
			CheckData();
			checkData = false;
		}
	}

	public void Main()
	{
	}
}
