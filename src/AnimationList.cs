/*
 * Serializable playback entry that pairs Animation and AudioSource arrays, both starting empty,
 * with autoplay, rewind, loop, time range and speed.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationList
{
	public bool autoplay = true;
	public bool autorewind = true;
	public bool loop;
	public float startTime;
	public float endTime;
	public float speed = 1f;
	public bool adjustSpeedToLongestSound;
	public Animation[] animations = new Animation[0];
	public AudioSource[] sounds = new AudioSource[0];
}
