/*
 * Serializable free-view settings: a holder object, X limits of ±360, Y limits of ±60, per-axis
 * reversal flags, and sensitivities of 5.
 */
using System;
using UnityEngine;

[Serializable]
public class FreeviewClass
{
	public float dampening;
	public GameObject holderObject;
	public float minimumX = -360f;
	public float maximumX = 360f;
	public float minimumY = -60f;
	public float maximumY = 60f;
	public bool reverseDirectionX;
	public bool reverseDirectionY;
	public float sensitivityX = 5f;
	public float sensitivityY = 5f;
	public bool resetPosition = true;
}
