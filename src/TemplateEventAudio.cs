/*
 * Plays or stops groups of AudioSources when the event starts, optionally setting each source's
 * volume first. Each TemplateEventAudioSettings entry holds a mode, its sources, and either an
 * absolute volume or a percentage that is routed to k.sounds. StartEventSpecific registers the
 * start, and SetSounds then walks every entry. Update and SetName rebuild readable labels from the
 * same entries.
 */
using System;

using UnityEngine;


/// <summary>
/// One group of sources that share a mode and a volume rule; Update rebuilds name from them.
/// </summary>
[Serializable]
public class TemplateEventAudioSettings
{
	[HideInInspector]
	public string name;
	public TemplateEventAudioMode mode;

	public AudioSource[] sounds;
	
	public bool setVolume;
 	public float volume;

	[HideInInspector]
	public bool setVolumePercent;
	[HideInInspector]
	public float volumePercent;
	
	public TemplateEventAudioSettings()
	{
		this.mode = TemplateEventAudioMode.Play;
		this.sounds = new AudioSource[0];
	}
}

[Serializable]
[ExecuteInEditMode]
public class TemplateEventAudio : TemplateEvent
{
	public TemplateEventAudioSettings[] settings;
	
	public TemplateEventAudio()
	{
		this.settings = new TemplateEventAudioSettings[0];
	}
	
	override public void Awake()
	{
		base.Awake ();
		
		this.color = new Color(1f, 0.5f, 0f, 1f);
	}
	
	override public void SetName()
	{
		this.gameObject.name = "[Audio] ";
		this.gameObject.name += this.id;
		
		this.details = string.Empty;

		int i = 0;
		int l = 0;
		for(i=0; i<this.settings.Length; i++)
		{
			this.details += "|";
			if(this.settings[i].mode == TemplateEventAudioMode.Play)
			{
				this.details += "(play)";
			}
			else if(this.settings[i].mode == TemplateEventAudioMode.Stop)
			{
				this.details += "(stop)";
			}
			else if(this.settings[i].mode == TemplateEventAudioMode.Reset)
			{
				this.details += "(reset)";
			}
			
			if(this.settings[i].sounds.Length > 0)
			{
				this.details += "| ";
				for(l=0; l<this.settings[i].sounds.Length; l++)
				{
					if(this.settings[i].sounds[l] != null)
					{
						// Only the last slot leaves out the trailing comma.
						if(l == this.settings[i].sounds.Length-1)
							this.details += this.settings[i].sounds[l].name;
						else
							this.details += this.settings[i].sounds[l].name+", ";
					}
				}
				
				if(this.settings[i].setVolume == true)
				{
					this.details += " set Volume: "+this.settings[i].volume+"";
				}
				else if(this.settings[i].setVolumePercent == true)
				{
					this.details += " set Volume: "+this.settings[i].volumePercent+" %";
				}
			}
		}
	}
	
	override public void Update()
	{
		base.Update();
		
		int i = 0;
		int l = 0;
		for(i=0; i<this.settings.Length; i++)
		{
			// The label is rebuilt from scratch every frame from the non-null sources and the
			// volume rule.
			this.settings[i].name = string.Empty;
			for(l=0; l<this.settings[i].sounds.Length; l++)
			{
				if(this.settings[i].sounds[l] != null)
					this.settings[i].name += this.settings[i].sounds[l].name+" ";
			}
			
			// An absolute volume takes precedence over a percentage, the same order SetSounds
			// uses.
			if(this.settings[i].setVolume == true)
			{
				this.settings[i].name += " set Volume: "+this.settings[i].volume+"";
			}
			else if(this.settings[i].setVolumePercent == true)
			{
				this.settings[i].name += " set Volume: "+this.settings[i].volumePercent+" %";
			}
		}
	}
	
	override public void SetVolume(AudioSource sound, float volume)
	{
		sound.volume = volume;
	}
	
	/// <summary>
	/// The percentage is scaled to a fraction and keyed by the source's name, so 50 becomes 0.5.
	/// </summary>
	override public void SetVolumePercent(AudioSource sound, float percent)
	{
 		k.sounds.SetRelativeVolume(sound.name, percent*0.01f);
 	}

	override public float GetVolumePercent(AudioSource sound)
	{
		return k.sounds.GetRelativeVolume(sound.name);
	}

	/// <summary>
	/// Null sources are skipped. Volume is applied before Play or Stop, and Reset mode changes only
	/// the volume. RegisterEventEnd runs once per non-null source, so a group of three sources
	/// registers three times.
	/// </summary>
	override public void SetSounds()
	{
		int i = 0;
		int l = 0;
		
		for(i=0; i<this.settings.Length; i++)
		{
			for(l=0; l<this.settings[i].sounds.Length; l++)
			{
				if(this.settings[i].sounds[l] != null)
				{
					if(this.settings[i].setVolume == true)
					{
						this.SetVolume(this.settings[i].sounds[l], this.settings[i].volume);
					}
					else if(this.settings[i].setVolumePercent == true)
					{
						this.SetVolumePercent(this.settings[i].sounds[l], this.settings[i].volumePercent);
					}
					
					if(this.settings[i].mode == TemplateEventAudioMode.Play)
					{
						this.settings[i].sounds[l].Play();
					}
					else if(this.settings[i].mode == TemplateEventAudioMode.Stop)
					{
						this.settings[i].sounds[l].Stop();
					}
					
					this.RegisterEventEnd();
				}
			}
		}
	}
	
	override public void StartEvent()
	{
		base.StartEvent();
	}
	
	override public void StartEvent(params object[] @params)
	{
		base.StartEvent(@params);
	}
	
	override public void StartEventSpecific(params object[] @params)
	{
		this.RegisterEventStart();
		
		this.SetSounds();
	}
	
	override public void Main()
	{
	}
}
