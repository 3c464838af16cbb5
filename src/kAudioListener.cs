/*
 * Keeps a single audio listener object aligned with the current camera and splits loudness into a
 * per-asset volume and a master multiplier. The global AudioListener level is always volume times
 * master. Awake gathers the music-type ExternalAudio objects and zeroes the doppler level on
 * sources without a KeepDopplerFactor component. Create builds the listener object once. Update
 * then pushes inspector edits of volume through SetVolume and moves the object to the camera each
 * frame. Mute and Unmute park and restore the unscaled level in originalVolume and report the mute
 * state to kService.control.
 */
using UnityEngine;
using System;
using LitJson;
using UnityScript.Lang;

[Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Service/System/AudioListener")]
public class kAudioListener : kAsset
{
	[HideInInspector]
	public bool hasCreated;
	public float volume = 0.5f;
	private GameObject @object;
	private AudioListener listener;
	private float lastVolume = 0.5f;
	private float originalVolume;
	private ExternalAudio[] musics = new ExternalAudio[0];
	private float masterVolume = 1.0f;
	public override void Awake()
	{
		int i;
		var audios = (ExternalAudio[])FindObjectsOfType(typeof(ExternalAudio));
        for(i = 0; i < audios.Length; i++)
		if (audios[i].type == ExternalAudioType.Music)
            musics = (ExternalAudio[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(ExternalAudio), musics, new ExternalAudio[]{audios[i]});
		var sources = (AudioSource[])FindObjectsOfType(typeof(AudioSource));
        foreach(var source in sources)
        if (source.GetComponent("KeepDopplerFactor")==null){
			source.dopplerLevel = 0;
        }
        // Matching lastVolume here keeps Update from re-applying the starting volume on its first
        // frame.
        lastVolume = volume;
	}
	public override void Update()
	{
		// SetVolume does nothing until Create has made the listener, so lastVolume stays stale and
		// this call repeats every frame until then.
		if (volume != lastVolume)
			SetVolume(volume);
        var camControl = kService.cameraManager.GetCurrentCamera();
        if (camControl && @object){
            @object.transform.position = camControl.transform.position;
            @object.transform.rotation = camControl.transform.rotation;
        }
	}
	public override void Create()
	{
		if (!hasCreated)
		{
			@object = new GameObject();
			if (@object)
			{
				listener = (AudioListener)@object.AddComponent(typeof(AudioListener));
				// The static AudioListener.volume is global, so audio stays silent from here until
				// SetVolume, Unmute or SetMasterVolume sets a level.
				AudioListener.volume = 0;
				@object.name = kConstants.AUDIO_LISTENER_OBJECT + " (" + gameObject.name + ")";
				kService.temporary.Attach(@object);
				hasCreated = true;
			}
		}
	}
	public override void SetVolume(float v)
	{
		// A volume of 1.4 clamps to 1, and with a master of 0.5 the listener then plays at 0.5
		// while volume keeps 1.
		v = Mathf.Clamp(v, 0, 1);
		if (listener)
		{
			AudioListener.volume = v * masterVolume;
			volume = v;
            lastVolume = v;
			originalVolume = v;
			kService.control.SetVolume(v, SenderType.Value);
		}
	}
    public override void SetMasterVolume(float _masterVolume){
        // The master value is not clamped; reapplying the current volume makes the new multiplier
        // take effect at once.
        masterVolume = _masterVolume;
        SetVolume(volume);
    }
    public override float GetMasterVolume(){
        return masterVolume;
    }
	public override float GetVolume()
	{
		return volume;
	}
	public override float GetOriginalVolume()
	{
		return originalVolume;
	}
	public override GameObject GetObject()
	{
		return @object;
	}
	public override AudioListener GetListener()
	{
		return listener;
	}
	public override void Mute()
	{
		if (listener)
		{
			// Stores the unscaled level so Unmute can reapply the master level; for example 0.3
			// over a master of 0.5 stores 0.6. With a master of zero, the volume field is stored instead.
			originalVolume = (masterVolume != 0) ? AudioListener.volume / masterVolume : volume;
			AudioListener.volume = 0;
			volume = 0;
			lastVolume = 0;
			kService.control.SetMute(true, SenderType.Value);
		}
	}
	public override void Unmute()
	{
		if (listener)
		{
			// A stored level of zero or less falls back to 0.1, so Unmute always produces some
			// sound.
			originalVolume = (originalVolume <= 0) ? 0.1f : originalVolume;
			AudioListener.volume = originalVolume * masterVolume;
			volume = originalVolume;
			lastVolume = originalVolume;
			kService.control.SetMute(false, SenderType.Value);
		}
	}
	public override bool IsMute()
	{
		// With no listener yet, IsMute reports muted.
		var value = true;
		if (listener)
			value = AudioListener.volume == 0;
		return value;
	}
	public override void MuteMusic(bool mute)
	{
        // The flag and the sources move in opposite senses: passing true stores true in
        // kGlobals.music and unmutes every remaining music source, while false mutes them.
        kGlobals.music = mute;
        foreach(var music in musics)
        if (music){
            var source = (AudioSource)music.GetComponent( typeof(AudioSource) );
            source.mute = !mute;
        }
	}
	public override bool HasNarration(string id)
	{
		// Only the first narration entry's language list is searched, and the id is compared after
		// mapping it through LanguageData.GetAlternateLanguageId. Any missing link in the chain,
		// or an empty list, gives false.
		if (k.data && kData.config != null && kData.config.narrationPhaseManager != null && kData.config.narrationPhaseManager.narrations != null && kData.config.narrationPhaseManager.narrations.Length > 0)
		foreach(var alternateId in kData.config.narrationPhaseManager.narrations[0].languages)
			if (alternateId.id == LanguageData.GetAlternateLanguageId(id))
				return true;
		return false;
	}
	public override void LoadCategoryMusic(string _categoryId)
	{
		int i;
		// At most one music source loads per call: the first that is completed but not loaded. If
		// none qualifies, nothing loads.
		for (i = 0; i < musics.Length;i++){
			if (musics[i].IsCompleted() && !musics[i].IsLoaded())
			{
				musics[i].Load(_categoryId);
				break;
			}
		}
	}
	public override void Main()
	{
	}
}
