/*
 * Every frame, turns audio sources and objects on or off depending on whether the object named
 * "Audio Listener (System)" is above or below targetHeight.
 */
using System;
using UnityEngine;

#pragma warning disable 109

[Serializable]
public class SwitchByHeight : MonoBehaviour
{
	public AudioSource[] enableAudioWhenUpper;
	public AudioSource[] enableAudioWhenLower;
	public GameObject[] enableRenderingWhenUpper;
	public GameObject[] enableRenderingWhenLower;
	public float targetHeight;

	public virtual void Update()
	{
		var desktop = GameObject.Find("Audio Listener (System)");
		// If no object with that name exists, nothing is changed.
		if (desktop)
		{
			foreach (AudioSource aud in enableAudioWhenLower)
			{
				// The comparisons are strict, so at exactly targetHeight both the lower and the
				// upper sets are turned off.
				aud.enabled = GameObject.Find("Audio Listener (System)").transform.position.y < targetHeight;
			}
			foreach (AudioSource aud in enableAudioWhenUpper)
			{
				aud.enabled = GameObject.Find("Audio Listener (System)").transform.position.y > targetHeight;
			}
			foreach (GameObject go in enableRenderingWhenLower)
			{
				go.SetActive(GameObject.Find("Audio Listener (System)").transform.position.y < targetHeight);
			}
			foreach (GameObject go in enableRenderingWhenUpper)
			{
				go.SetActive(GameObject.Find("Audio Listener (System)").transform.position.y > targetHeight);
			}
		}
	}
}
