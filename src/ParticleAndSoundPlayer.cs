/*
 * Emits particles and plays or stops sounds by index, only while this component is enabled. The
 * float index is truncated to an int, and there is no all-elements mode. Sounds also wait for
 * soundsEnabled, which is set through SetSoundsEnabled after Awake registers with AudioManager.
 */
using UnityEngine;

[System.Serializable]
public class ParticleAndSoundPlayer : MonoBehaviour
{
    public ParticleEmitter[] Particles = new ParticleEmitter[0];
    public GameObject[] Sounds = new GameObject[0];
   
    private AudioManager audioManager;
    
    void Awake()
    {
        audioManager = (AudioManager)FindObjectOfType(typeof(AudioManager));
        
        if (audioManager != null)
        {
            audioManager.AddSetSoundEnabledCallback(gameObject);
        }
    }
	
    private bool soundsEnabled;
    
    public void SetSoundsEnabled(object[] @params)
    {
        soundsEnabled = (bool)@params[0];
    }

    public void SetSoundsEnabled(bool _soundsEnabled)
    {
        soundsEnabled = _soundsEnabled;
    }

    /// <summary>
    /// Example: n = 1.9 emits from Particles[1]. A null slot is skipped.
    /// </summary>
    public void DoParticles(float n)
    {
        if (enabled)
        {
            if (Particles[(int)n])
            {
                Particles[(int)n].Emit();
            }
        }
    }

    /// <summary>
    /// Plays only when the slot is set, has an AudioSource and that source is enabled. StopSound
    /// skips the check on the source's enabled flag.
    /// </summary>
    public void DoSounds(float n)
    {
        if (soundsEnabled)
        {
            if (enabled)
            {
                if (Sounds[(int)n])
                {
                    if (Sounds[(int)n].GetComponent<AudioSource>())
                    {
                        if (Sounds[(int)n].GetComponent<AudioSource>().enabled)
                        {
                            Sounds[(int)n].GetComponent<AudioSource>().Play();
                        }
                    }
                }
            }
        }
    }

    public void StopSound(float n)
    {
        if (soundsEnabled)
        {
            if (enabled)
            {
                if (Sounds[(int)n])
                {
                    if (Sounds[(int)n].GetComponent<AudioSource>())
                    {
                        Sounds[(int)n].GetComponent<AudioSource>().Stop();
                    }
                }
            }
        }
    }
}
