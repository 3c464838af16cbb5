/*
 * Keeps child particle systems in step with a legacy Animation's playhead. Awake collects each
 * child ParticleSystem, saves its start delay and zeroes it, so Update applies the delay itself.
 * While the animation plays, a system runs only inside its window, from its delay to its delay
 * plus duration. Inside that window its time is set to the playhead minus the delay.
 */
using UnityEngine;

[System.Serializable]
public class ParticleSystemAnimator : MonoBehaviour
{	
	public Animation anim;
	public ParticleSystemAnimatorData[] particleData;
	public bool play;
	
	private float lastTime;
	
	public ParticleSystemAnimator()
	{
		particleData = new ParticleSystemAnimatorData[0];
	}	

	public void Awake()
	{
		Component[] particles = GetComponentsInChildren(typeof(ParticleSystem));

		int i;
		
		for (i = 0; i < particles.Length; i++)
		{
			ParticleSystem particle = (ParticleSystem)particles[i];
			
			ParticleSystemAnimatorData data = new ParticleSystemAnimatorData();
			data.particleSystem = particle;
			// The delay is stored here and cleared on the system, since Update offsets the
			// system's time by it.
			data.startDelay = particle.startDelay;
			data.particleSystem.startDelay = 0;
			
			particleData = (ParticleSystemAnimatorData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(ParticleSystemAnimatorData), particleData, new ParticleSystemAnimatorData[1] {data});
		}
	}
	
	public void Play()
	{
		int i;
		
		for (i = 0; i < particleData.Length; i++)
		{
			particleData[i].particleSystem.Play();
		}
	}
	
	public void ClearParticles()
	{
		int i;
		
		for (i = 0; i < particleData.Length; i++)
		{
			particleData[i].particleSystem.Clear();
			particleData[i].particleSystem.Stop();
		}
	}
	
	public void Update()
	{	
		if (anim)
		{
			if (anim.isPlaying)
			{
				int i;
				
				// Non-Mecanim
				for (i = 0; i < particleData.Length; i++)
				{
					// Example: startDelay 1.5 and duration 2 give a window of 1.5 to 3.5 seconds
					// of clip time, with both ends excluded. At 2.0 the system's time is set to
					// 0.5.
					if (anim[anim.clip.name].time > particleData[i].startDelay && anim[anim.clip.name].time < particleData[i].startDelay + particleData[i].particleSystem.duration)
					{
						if (anim[anim.clip.name].speed != 0)
						{
							if (!particleData[i].started)
							{
								particleData[i].particleSystem.Play();
								particleData[i].started = true;
							}
	
							// PS animation time needs to be set in a strange way when paused 
							if (particleData[i].particleSystem.isPaused)
							{
								particleData[i].particleSystem.Play();
								particleData[i].particleSystem.Simulate(anim[anim.clip.name].time - particleData[i].startDelay);
								particleData[i].particleSystem.Pause();
							}
							else
							{
								particleData[i].particleSystem.time = anim[anim.clip.name].time - particleData[i].startDelay;
							}
						}

						// Records the applied offset. It is set to -1 whenever the playhead is
						// outside the window.
						particleData[i].simulatedTime = anim[anim.clip.name].time - particleData[i].startDelay;
					}
					else
					{
						// Before the window the system is also cleared, so rewinding the animation
						// removes old particles. After the window it is only stopped.
						if (anim[anim.clip.name].time < particleData[i].startDelay)
						{
							particleData[i].particleSystem.Clear();
						}
						
						particleData[i].particleSystem.Stop();
						particleData[i].started = false;
						particleData[i].simulatedTime = -1;
					}
	
					// Animation speed 0 pauses every system and clears started, so Play runs again
					// once speed returns.
					if (anim[anim.clip.name].speed == 0)
					{
						particleData[i].particleSystem.Pause();
						particleData[i].started = false;
					}
					else
					{
						if (particleData[i].particleSystem.isPaused)
						{
							particleData[i].particleSystem.Play();
						}
					}
				}
				
				lastTime = anim[anim.clip.name].time;
			}
		}
		
		// play is a one-shot trigger: it starts every system once and then resets itself.
		if (play)
		{
			Play();
			play = false;
		}
	}
}
