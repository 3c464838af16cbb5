/*
 * On a nonzero trigger value, emits particles once if an emitter exists and plays the configured
 * clip once.
 */
using UnityEngine;

[System.Serializable]
public class oneshot_emitter_trigger : MonoBehaviour
{
public AudioClip shoot;
public void oneshot_onoff(float onoff) 
{
if(onoff != 0)
{
if( GetComponent<ParticleEmitter>() ) 
	{
		GetComponent<ParticleEmitter>().Emit();
	}
if(shoot)GetComponent<AudioSource>().PlayOneShot(shoot);
}
}
public void Main () 
{
}
}
