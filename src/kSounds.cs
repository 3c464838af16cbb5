/*
 * Controls AudioSource components found by object name: volume, relative volume, play, pause,
 * resume and stop. Awake records each scene source's starting volume in originalVolumes, and
 * UpdateOriginalVolumes takes that record again. The relative-volume calls depend on this record,
 * so sources created later have no entry and are skipped until it is refreshed. Setters act on all
 * matches, getters read only the first, and an empty name turns a call into a no-op that returns 0
 * or false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Deprecated/Sounds")]
public class kSounds : kAsset
{
    /// <summary>
    /// Starting volumes are keyed by GameObject, so with two sources on one object, the last one
    /// stored is kept for both.
    /// </summary>
    private Dictionary<GameObject, float> originalVolumes;

    public kSounds()
    {
        // Created in the constructor so the dictionary exists before Awake fills it.
        originalVolumes = new Dictionary<GameObject, float>();
    }

    public override void Awake()
    {
		StoreOriginalVolumes();
    }
    
    public override void UpdateOriginalVolumes()
    {
		StoreOriginalVolumes();
    }
    
    public override void SetVolume(string objectName, float volume)
    {
	    if (kUtils.StringEmpty(objectName))
            return;
		foreach (AudioSource source in 
            kUtils.GetObjectComponents(objectName, typeof(AudioSource)))
		    source.volume = volume;
	}
	    
    public override float GetVolume(string objectName)
    {
        float volume = 0;

	    if (kUtils.StringEmpty(objectName))
            return volume;

		AudioSource source = (AudioSource)kUtils.GetObjectComponent(
            objectName, typeof(AudioSource));
	    if (source)
            volume = source.volume;
        
        return volume;
	}

    public override void SetRelativeVolume(string objectName, float relativeVolume)
    {
	    if (kUtils.StringEmpty(objectName))
            return;
		foreach (AudioSource source in 
            kUtils.GetObjectComponents(objectName, typeof(AudioSource)))
			if (originalVolumes.ContainsKey(source.gameObject) && 
                originalVolumes[source.gameObject] != 0)
				source.volume = originalVolumes[source.gameObject] * relativeVolume;
   	}

    public override float GetRelativeVolume(string objectName)
    {
        float relativeVolume = 0;

	    if (kUtils.StringEmpty(objectName))
            return relativeVolume;

		AudioSource source = (AudioSource)kUtils.GetObjectComponent(
            objectName, typeof(AudioSource));

        // Inverse of SetRelativeVolume: a current 0.4 over a stored 0.8 gives 0.5. The result is 0
        // when the source has no entry or a stored 0.
        if (source && originalVolumes.ContainsKey(source.gameObject) &&
            originalVolumes[source.gameObject] != 0)
            relativeVolume = 
                source.volume / originalVolumes[source.gameObject];
        
        return relativeVolume;
	}
	
    public override void Play(string objectName, bool loop)
    {
	    if (kUtils.StringEmpty(objectName))
            return;
		foreach (AudioSource source in 
            kUtils.GetObjectComponents(objectName, typeof(AudioSource)))
		{
		    // Looping is set on each source before it starts playing.
		    source.loop = loop;
		    source.Play();
		}
	}
	
    public override void Play(string objectName)
    {
	    if (kUtils.StringEmpty(objectName))
            return;
		foreach (AudioSource source in 
            kUtils.GetObjectComponents(objectName, typeof(AudioSource)))
		    source.Play();
	}
	    
    public override bool IsPlaying(string objectName)
    {
        bool isPlaying = false;

	    if (kUtils.StringEmpty(objectName))
            return isPlaying;

		AudioSource source = (AudioSource)kUtils.GetObjectComponent(
            objectName, typeof(AudioSource));
	    if (source)
            isPlaying = source.isPlaying;
        
        return isPlaying;
	}
	
    public override void Stop(string objectName)
    {
	    if (kUtils.StringEmpty(objectName))
            return;
		foreach (AudioSource source in 
            kUtils.GetObjectComponents(objectName, typeof(AudioSource)))
		    source.Stop();
	}

    public override void Pause(string objectName)
    {
	    if (kUtils.StringEmpty(objectName))
            return;
		foreach (AudioSource source in 
            kUtils.GetObjectComponents(objectName, typeof(AudioSource)))
		    source.Pause();
	}

    public override void Resume(string objectName)
    {
	    if (kUtils.StringEmpty(objectName))
            return;
		foreach (AudioSource source in 
            kUtils.GetObjectComponents(objectName, typeof(AudioSource)))
		    source.Play();
	}
	    
	public override void StopAll()
	{
		// Stops every active AudioSource in the scene, whatever its name.
		foreach (AudioSource source in FindObjectsOfType(typeof (AudioSource)))
			if (source)
				source.Stop();
	}
	    
	private void StoreOriginalVolumes()
	{
        // Clearing first drops entries for sources that no longer exist before current volumes are
        // recorded again.
        originalVolumes.Clear();
	
		// The indexer is used rather than Add, so a repeated GameObject key overwrites the entry
		// instead of throwing.
		foreach (AudioSource source in FindObjectsOfType(typeof (AudioSource)))
		    originalVolumes[source.gameObject] = source.volume;
	}

    public override void Main()
    {}
}
