/*
 * Serializable surface panning settings; controlObjects has no initializer, unlike the other
 * fields.
 */
using System;
using UnityEngine;

[Serializable]
public class SurfaceClass
{
	public bool lookAtDirection = true;
	public GameObject[] controlObjects;
	public float panningDampening = 5f;
	public Vector3 panningMultiplier = new Vector3(2f, 1.2f, 2f);
	public float panningSpeed = 2f;
}
