/*
 * Component storing screen placement, alignment offsets, button textures, fade timing and playback
 * options (autoplay, rewind, loop, start and end time, hide on pause) for an array of AudioSource
 * references. Awake, Update and Main have empty bodies, so it only holds serialized values.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Accessories/Dummy/SoundPlayer")]
public class SoundPlayer : MonoBehaviour
{
	public int ID;
	public int left = 10;
	public int top = 10;
	public int width = 400;
	public HorzAlign horzAlign = HorzAlign.Center;
	public VertAlign vertAlign = VertAlign.Bottom;
	public int horzOffset = 10;
	public int vertOffset = 10;
	public Texture2D downloadingButton;
	public Texture2D playButton;
	public Texture2D pauseButton;
	public float fadeTime = 2f;
	public float fadeSpeed = 3f;
	public bool autoplay = true;
	public bool autorewind = true;
	public bool loop;
	public float startTime;
	public float endTime;
	public bool hideOnPause;
	public AudioSource[] sounds = new AudioSource[0];

	public void Awake()
	{
	}

	public void Update()
	{
	}

	public void Main()
	{
	}
}
