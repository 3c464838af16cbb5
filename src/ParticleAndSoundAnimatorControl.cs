/*
 * Turns bool toggles into calls on the ParticleAndSoundAnimator of the same GameObject. Update
 * compares each bool with its last value and, on any change, calls the matching method with the
 * paired index. Switching on and switching off therefore each fire once. Every index defaults to
 * -1, which makes the animator act on all elements.
 */
using UnityEngine;

[System.Serializable]
public class ParticleAndSoundAnimatorControl : MonoBehaviour
{
	public bool emitParticle;
	public float emitParticleIndex = -1;
	private bool lastEmitParticle;
	
	public bool clearParticle;
	public float clearParticleIndex = -1;
	private bool lastClearParticle;
	
	public bool emitParticleSystem;
	public float emitParticleSystemIndex = -1;
	private bool lastEmitParticleSystem;
	
	public bool stopParticleSystem;
	public float stopParticleSystemIndex = -1;
	private bool lastStopParticleSystem;
	
	public bool clearParticleSystem;
	public float clearParticleSystemIndex = -1;
	private bool lastClearParticleSystem;
	
	public bool playSound;
	public float playSoundIndex = -1;
	private bool lastPlaySound;
	
	public bool stopSound;
	public float stopSoundIndex = -1;
	private bool lastStopSound;
	
	public bool playAnimation;
	public float playAnimationIndex = -1;
	private bool lastPlayAnimation;
	
	public bool stopAnimation;
	public float stopAnimationIndex = -1;
	private bool lastStopAnimation;
	
	private ParticleAndSoundAnimator particleAndSoundAnimator;
	private AudioManager audioManager;
    /// <summary>
    /// Starts false, so the sound toggles are ignored until SetSoundsEnabled turns it on.
    /// </summary>
    private bool soundsEnabled;
    
	void Awake()
	{
		// The animator is looked up once here, on this GameObject only.
		particleAndSoundAnimator = (ParticleAndSoundAnimator)gameObject.GetComponent(typeof(ParticleAndSoundAnimator));

        audioManager = (AudioManager)FindObjectOfType(typeof(AudioManager));
        
        if (audioManager != null)
        {
            audioManager.AddSetSoundEnabledCallback(gameObject);
        }
	}
	
	void Start()
	{
	}
	
    public void SetSoundsEnabled(object[] @params)
    {
        soundsEnabled = (bool)@params[0];
    }

    public void SetSoundsEnabled(bool _soundsEnabled)
    {
        soundsEnabled = _soundsEnabled;
    }

    void Update()
	{
		// Example: emitParticle going from false to true calls EmitParticle once, and going back
		// to false calls it again.
		if (emitParticle != lastEmitParticle)
		{
			particleAndSoundAnimator.EmitParticle(emitParticleIndex);
			lastEmitParticle = emitParticle;
		}
		
		if (clearParticle != lastClearParticle)
		{
			particleAndSoundAnimator.ClearParticle(clearParticleIndex);
			lastClearParticle = clearParticle;
		}
		
		if (emitParticleSystem != lastEmitParticleSystem)
		{
			particleAndSoundAnimator.EmitParticleSystem(emitParticleSystemIndex);
			lastEmitParticleSystem = emitParticleSystem;
		}
		
		if (stopParticleSystem != lastStopParticleSystem)
		{
			particleAndSoundAnimator.StopParticleSystem(stopParticleSystemIndex);
			lastStopParticleSystem = stopParticleSystem;
		}
		
		if (clearParticleSystem != lastClearParticleSystem)
		{
			particleAndSoundAnimator.ClearParticleSystem(clearParticleSystemIndex);
			lastClearParticleSystem = clearParticleSystem;
		}
		
		// While sounds are disabled the last values are not updated, so a toggle made in the
		// meantime fires once sounds are enabled. The animator checks its own soundsEnabled flag
		// too, so both must be true for a sound to play.
		if (soundsEnabled)
		{
			if (playSound != lastPlaySound)
			{
				particleAndSoundAnimator.PlaySound(playSoundIndex);
				lastPlaySound = playSound;
			}
			
			if (stopSound != lastStopSound)
			{
				particleAndSoundAnimator.StopSound(stopSoundIndex);
				lastStopSound = stopSound;
			}
		}
		
		if (playAnimation != lastPlayAnimation)
		{
			particleAndSoundAnimator.PlayAnimation(playAnimationIndex);
			lastPlayAnimation = playAnimation;
		}
		
		if (stopAnimation != lastStopAnimation)
		{
			particleAndSoundAnimator.StopAnimation(stopAnimationIndex);
			lastStopAnimation = stopAnimation;
		}	
	}
}
