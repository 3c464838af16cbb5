/*
 * Emits, stops or clears indexed particle emitters and particle systems, and plays or stops
 * indexed sounds and animations. Each method takes a float index: a value above -1 is truncated to
 * an int and picks one element, and any other value applies the action to the whole array. Sound
 * calls do nothing until soundsEnabled is set through SetSoundsEnabled. Awake registers this
 * GameObject with AudioManager.AddSetSoundEnabledCallback when an AudioManager exists.
 */
using UnityEngine;

[System.Serializable]
public class ParticleAndSoundAnimator : MonoBehaviour
{
	public ParticleEmitter[] particles = new ParticleEmitter[0];
	public ParticleSystem[] particleSystems = new ParticleSystem[0];
	public GameObject[] sounds = new GameObject[0];
	public Animation[] animations = new Animation[0];
					   
    private AudioManager audioManager;
    
    void Awake()
    {
        audioManager = (AudioManager)FindObjectOfType(typeof(AudioManager));
        
        if (audioManager != null)
        {
            audioManager.AddSetSoundEnabledCallback(gameObject);
        }
    }
	
    /// <summary>
    /// Starts false, so PlaySound and StopSound do nothing before a SetSoundsEnabled call.
    /// </summary>
    private bool soundsEnabled;
    
    /// <summary>
    /// Reads a bool from the first element. An empty array throws IndexOutOfRangeException.
    /// </summary>
    public void SetSoundsEnabled(object[] @params)
    {
        soundsEnabled = (bool)@params[0];
    }

    public void SetSoundsEnabled(bool _soundsEnabled)
    {
        soundsEnabled = _soundsEnabled;
    }

	public void EmitParticle(float n)
	{
		// Example: n = 2.7 picks element 2, n = -0.5 truncates to element 0, and n = -1 selects
		// all. A single pick skips a null slot, but an index past the end throws.
		if (n > -1)
		{
			if (particles[(int)n])
			{
				particles[(int)n].Emit();
			}
		}
		else
		{
			int i;
			
			for (i = 0; i < particles.Length; i++)
			{
				particles[i].Emit();
			}	
		}
	}
	
	public void ClearParticle(float n)
	{
		if (n > -1)
		{
			if (particles[(int)n])
			{
				particles[(int)n].ClearParticles();
			}
		}
		else
		{
			int i;
			
			for (i = 0; i < particles.Length; i++)
			{
				particles[i].ClearParticles();
			}	
		}
	}
	
	public void EmitParticleSystem(float n)
	{
		if (n > -1)
		{
			if (particleSystems[(int)n])
			{
				// Only switches emission. Particles already alive keep going until they expire or
				// ClearParticleSystem runs.
				particleSystems[(int)n].enableEmission = true;
			}
		}
		else
		{
			int i;
			
			for (i = 0; i < particleSystems.Length; i++)
			{
				particleSystems[i].enableEmission = true;
			}	
		}
	}
	
	public void StopParticleSystem(float n)
	{
		if (n > -1)
		{
			if (particleSystems[(int)n])
			{
				particleSystems[(int)n].enableEmission = false;
			}
		}
		else
		{
			int i;
			
			for (i = 0; i < particleSystems.Length; i++)
			{
				particleSystems[i].enableEmission = false;
			}	
		}
	}
	
	public void ClearParticleSystem(float n)
	{
		if (n > -1)
		{
			if (particleSystems[(int)n])
			{
				particleSystems[(int)n].Clear();
			}
		}
		else
		{
			int i;
			
			for (i = 0; i < particleSystems.Length; i++)
			{
				particleSystems[i].Clear();
			}	
		}
	}
	
	public void PlaySound(float n)
	{
	    // Play and stop are both skipped while sounds are disabled. The AudioSource is looked up
	    // on the sound object on every call.
	    if (soundsEnabled)
	    {
    		if (n > -1)
    		{
    			if (sounds[(int)n])
    			{
    				sounds[(int)n].GetComponent<AudioSource>().Play();
    			}
    		}
    		else
    		{
    			int i;
    			
    			for (i = 0; i < sounds.Length; i++)
    			{
    				sounds[i].GetComponent<AudioSource>().Play();
    			}	
    		}
	    }
	}
	
	public void StopSound(float n)
	{
	    if (soundsEnabled)
	    {
    		if (n > -1)
    		{
    			if (sounds[(int)n])
    			{
    				sounds[(int)n].GetComponent<AudioSource>().Stop();
    			}
    		}
    		else
    		{
    			int i;
    			
    			for (i = 0; i < sounds.Length; i++)
    			{
    				sounds[i].GetComponent<AudioSource>().Stop();
    			}	
    		}
	    }
	}
	
	public void PlayAnimation(float n)
	{
		if (n > -1)
		{
			if (animations[(int)n])
			{
				animations[(int)n].Play();
			}
		}
		else
		{
			int i;
			
			for (i = 0; i < animations.Length; i++)
			{
				animations[i].Play();
			}	
		}
	}
	
	public void StopAnimation(float n)
	{
		if (n > -1)
		{
			if (animations[(int)n])
			{
				animations[(int)n].Stop();
			}
		}
		else
		{
			int i;
			
			for (i = 0; i < animations.Length; i++)
			{
				animations[i].Stop();
			}	
		}
	}
}
