/*
 * Drives separate AudioSources from one timeline. The clock is a silent streamed clip on this
 * object's own AudioSource, or a reference Animation's clip time when one is set. Awake fills in
 * each entry's missing length or end time. Each Update then starts, re-pitches, seeks or stops
 * every entry so it sounds inside its start–end window. Entries respond only while IsBeingPlayed
 * holds. The debug objects mirror playback state and let the inspector request a one-shot Play.
 */
using UnityEngine;
using System;

[Serializable]
public class AudioTimeManagerDebug
{
	public float length = 0.0f;
	public float time = 0.0f;
	public bool isPlaying = false;
	[HideInInspector] public bool doPlay = false;
}

[Serializable]
public class AudioTimeManagerData
{
	public AudioSource audio;
	
	public float startTime = 0.0f;
	public float length = 0.0f;
	public float endTime = 0.0f;
	
	[HideInInspector] public float pitch = 0.0f;
	
	public AudioTimeManagerDebug debug;
	
	public AudioTimeManagerData()
	{
		debug = new AudioTimeManagerDebug();
	}
}

[Serializable]
public class AudioTimeManager : MonoBehaviour 
{
	public float length;
	public kAnimationPlayer player;
	public int animationIndex;
	public Animation referenceAnimation;
	public AudioTimeManagerData[] data = new AudioTimeManagerData[0];
	
	public AudioTimeManagerDebug debug = new AudioTimeManagerDebug();
	
	private int sampleRate;
    private int position = 0;
    private float frequency = 440;
	
	public virtual void Awake()
	{
		//Add audio source
		if(!GetComponent<AudioSource>())
		{
			gameObject.AddComponent(typeof(AudioSource));
		}
		
		// The clip holds length * 440 samples at 440 Hz, so it lasts length seconds; its reader
		// only writes zeros, so it serves purely as a clock.
		AudioClip audioClip = AudioClip.Create("dummy",(int)(length * frequency), 1, (int)frequency, false, false, OnAudioRead, OnAudioSetPosition);
		sampleRate = AudioSettings.outputSampleRate;
		
		GetComponent<AudioSource>().clip = audioClip;
		
		int i = 0;
		
		for(i = 0; i < data.Length; i++)
		{
			if(data[i].audio)
			{
				// Only one of length and endTime needs setting: startTime 2 with endTime 5 gives
				// length 3, and startTime 2 with length 3 gives endTime 5.
				if(data[i].length > 0 || data[i].endTime > 0)
				{
					if(data[i].length <= 0 && data[i].endTime > 0)
					{
						data[i].length = data[i].endTime - data[i].startTime;
					}
					
					if(data[i].endTime <= 0 && data[i].length > 0)
					{
						data[i].endTime = data[i].startTime + data[i].length;
					}
				}
				else
				{
					// With neither set, the window spans the whole clip, starting at startTime.
					data[i].length = data[i].audio.clip.length;
					data[i].endTime = data[i].startTime + data[i].audio.clip.length;
				}
			}
		}
	}
	
	public virtual void OnAudioRead(float[] data)
	{
		// Writes silence and counts each sample written, keeping position in step with playback.
		for (int i = 0; i < data.Length; ++i)
		{
			data[i] = 0;
			++position;
		}
    }
	
	 public virtual void OnAudioSetPosition(int newPosition)
	{
		position = newPosition;
    }
	
	public virtual bool IsBeingPlayed()
	{
		bool isPlayed;
		
		// Without a player, entries always respond; with one, it must be enabled, showing this
		// animationIndex and not closing.
		if(player != null)
		{
			isPlayed = player != null;
			
			if(isPlayed)
				isPlayed = player.enabled;
			
			if(isPlayed)
				isPlayed = player.animationIndex == animationIndex;
			
			if(isPlayed)
				isPlayed = !player.IsClosing();
		}
		else
			isPlayed = true;
		
		return isPlayed;
	
	}
	
	public virtual void Update()
	{
		float normalizedTime;
		
		normalizedTime = GetComponent<AudioSource>().time;
		
		if(referenceAnimation)
		{
			if(referenceAnimation.clip)
			{
				normalizedTime = referenceAnimation[referenceAnimation.clip.name].time;
			}
		}
		
		
		if(GetComponent<AudioSource>() && GetComponent<AudioSource>().clip)
		{
			debug.length = GetComponent<AudioSource>().clip.length;
			debug.isPlaying = GetComponent<AudioSource>().isPlaying;
			debug.time = normalizedTime;
			
			if(debug.doPlay)
			{
				GetComponent<AudioSource>().Play();
				debug.doPlay = false;
			}
		}
		
		int i = 0;
		
		for(i = 0; i < data.Length; i++)
		{
			if(IsBeingPlayed() && data[i].audio)
			{
				if(GetComponent<AudioSource>().isPlaying)
				{
					// Both bounds are exclusive, so an entry does not start at exactly startTime.
					if( data[i].startTime < normalizedTime && data[i].endTime > normalizedTime)
					{
						if(!data[i].audio.isPlaying)
						{
							data[i].audio.Play();
						}
						
						// Pitch stretches the clip over the window: a 4 s clip with length 2 plays
						// at pitch 2, so one clock second past startTime seeks to 2 s.
						data[i].audio.pitch = data[i].audio.clip.length / data[i].length;
						data[i].pitch = data[i].audio.pitch;
						
						float time = (normalizedTime - data[i].startTime) * data[i].audio.pitch;
						
						if(data[i].audio.loop)
						{
							// Looping entries wrap the seek time into the clip, e.g. 5.5 s in a 4
							// s clip becomes 1.5 s.
							data[i].audio.time = Mathf.Repeat(time, data[i].audio.clip.length);
						}
						else
						{
							data[i].audio.time =  time;
						}
					}
				}
				else
				{
					// Once the clock source stops, each entry that passes the IsBeingPlayed check
					// is stopped.
					data[i].audio.Stop();
				}
			}
			
			if(data[i].audio && data[i].audio.clip)
			{
				data[i].debug.length = data[i].audio.clip.length;
				data[i].debug.isPlaying = data[i].audio.isPlaying;
				data[i].debug.time = data[i].audio.time;
				if(data[i].debug.doPlay)
				{
					data[i].audio.Play();
					data[i].debug.doPlay = false;
				}
			}
		}
	}
}
