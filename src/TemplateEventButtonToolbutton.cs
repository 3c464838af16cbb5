/*
 * Holds serializable option groups, each made of flags that say whether to apply a visibility or a
 * state, plus the value to apply. TemplateEventButtonToolbuttonSettings creates every group in its
 * constructor. Only the sound group has behaviour: it checks whether every ExternalAudio in
 * dependence is loaded and reports changes to k.control.SetVolumeVisible.
 */
using System;

using UnityEngine;


/// <summary>
/// Fields come in pairs: a setX flag and the value it governs.
/// </summary>
[Serializable]
public class TemplateEventButtonToolbuttonSettingsInfo
{
	public string id;
	
	public bool setVisibility;
	public bool visible;
	
	public bool setState;
	public bool state;
}

[Serializable]
public class TemplateEventButtonToolbuttonSettingsAnaglyph
{
	public bool setVisibility;
	public bool visible;
	
	public bool setState;
	public bool state;
}

[Serializable]
public class TemplateEventButtonToolbuttonSettingsSound
{
	public bool setVisibility;
	public bool visible;
	
	public ExternalAudio[] dependence;
	
	public bool setVolume;
	public float volume;
	
	/// <summary>
	/// Last result sent to SetVolumeVisible; false until the first change.
	/// </summary>
	bool lastExternalAudioAvailable;
	
	public TemplateEventButtonToolbuttonSettingsSound()
	{
		this.dependence = new ExternalAudio[0];
		this.volume = 0.5f;
	}
	
	/// <summary>
	/// available is true only when every dependence is loaded, and it stays true for an empty list.
	/// k.control.SetVolumeVisible is called only when that result changes. Because
	/// lastExternalAudioAvailable starts false, a first call with everything loaded reports true,
	/// while a first call with something missing reports nothing.
	/// </summary>
	public virtual void UpdateExternalAudioDependence()
	{
		int i = 0;
		bool available = true;
		
		for(i = 0; i < this.dependence.Length; i++)
			if(this.dependence[i].IsLoaded() == false)
			{
				available = false;
				break;
			}

		if(available != this.lastExternalAudioAvailable)
		{
			k.control.SetVolumeVisible(available);
			this.lastExternalAudioAvailable = available;
		}
	}
}

[Serializable]
public class TemplateEventButtonToolbuttonSettingsPanning
{
	public bool setVisibility;
	public bool visible;
	
	public bool setState;
	public bool state;
}

[Serializable]
public class TemplateEventButtonToolbuttonSettingsRotating
{
	public bool setVisibility;
	public bool visible;
	
	public bool setState;
	public bool state;
}

[Serializable]
public class TemplateEventButtonToolbuttonSettingsRotationGesture
{
	public bool setState;
	public bool state;
}

[Serializable]
public class TemplateEventButtonToolbuttonSettingsTitles
{
	public bool setVisibility;
	public bool visible;
	
	public bool setState;
	public bool state;
}

[Serializable]
public class TemplateEventButtonToolbuttonSettingsTextGame
{
	public bool setVisibility;
	public bool visible;
}

[Serializable]
public class TemplateEventButtonToolbuttonSettingsTextMode
{
	public bool setVisibility;
	public bool visible;
	
	public bool setState;
	public TextMode state;
}

[Serializable]
public class TemplateEventButtonToolbuttonSettings
{
	public TemplateEventButtonToolbuttonSettingsInfo info;
	public TemplateEventButtonToolbuttonSettingsAnaglyph anaglyph;
	public TemplateEventButtonToolbuttonSettingsSound sound;
	public TemplateEventButtonToolbuttonSettingsPanning panning;
	public TemplateEventButtonToolbuttonSettingsRotating rotating;
	public TemplateEventButtonToolbuttonSettingsRotationGesture rotationGesture;
	public TemplateEventButtonToolbuttonSettingsTitles titles;
	public TemplateEventButtonToolbuttonSettingsTextGame textGame;
	public TemplateEventButtonToolbuttonSettingsTextMode textMode;
		
	/// <summary>
	/// Every group is created here, so a new instance has no null group.
	/// </summary>
	public TemplateEventButtonToolbuttonSettings()
	{
		this.info = new TemplateEventButtonToolbuttonSettingsInfo();
		this.anaglyph = new TemplateEventButtonToolbuttonSettingsAnaglyph();
		this.sound = new TemplateEventButtonToolbuttonSettingsSound();
		this.panning = new TemplateEventButtonToolbuttonSettingsPanning();
		this.rotating = new TemplateEventButtonToolbuttonSettingsRotating();
		this.rotationGesture = new TemplateEventButtonToolbuttonSettingsRotationGesture();
		this.titles = new TemplateEventButtonToolbuttonSettingsTitles();
		this.textGame = new TemplateEventButtonToolbuttonSettingsTextGame();
		this.textMode = new TemplateEventButtonToolbuttonSettingsTextMode();
	}
}
