/*
 * Serializable sound entry with autoplay, rewind, loop, a time range and an AudioSource array that
 * starts empty.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundList
{
	public bool autoplay = true;
	public bool autorewind = true;
	public bool loop;
	public float startTime;
	public float endTime;
	public AudioSource[] sounds = new AudioSource[0];
}
