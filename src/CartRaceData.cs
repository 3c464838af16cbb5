/*
 * Serializable bundle of one cart's animations, audio sources, speed values, running and standing
 * flags, click collider, camera and horse objects with colors. The constructor starts all three
 * speed fields at 1.
 */
using System;
using UnityEngine;

[Serializable]
public class CartRaceData
{
	public Animation animation;
	public Animation animKocsi;
	public Animation animOstor;
	public Animation animLo;
	public AudioSource sound;
	public AudioSource standingSound;
	public float desiredSpeed;
	[HideInInspector]
	public float desiredSpeedAprox;
	public float endSpeed;
	public float endSpeedOffset;
	public bool running;
	public bool standing;
	public Collider menuClickObject;
	public Camera camera;
	public int animProgressPercent;
	public GameObject[] horses;
	public Color[] horseColors;

	public CartRaceData()
	{
		desiredSpeed = 1f;
		desiredSpeedAprox = 1f;
		endSpeed = 1f;
	}
}
