/*
 * Serializable data holders for camera controllers. They hold a stored position and rotation, a
 * from/to pair for a walking move, and the tuning for click-to-walk movement: click timing and
 * distance, floor and wall layers, trigger range, velocity logging thresholds, and turn and walk
 * speeds. Only WalkingStruct has behaviour, a Reset back to its defaults.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ControllerOriginalsStruct
{
	public Vector3 position = Vector3.zero;
	public Quaternion rotation = Quaternion.identity;
}

[Serializable]
public class WalkingStruct
{
	public Vector3 fromPosition = Vector3.zero;
	public Quaternion fromRotation = Quaternion.identity;
	public Vector3 toPosition = Vector3.zero;

	/// <summary>
	/// Restores the same values as the field initialisers, so a reset walk looks like a freshly
	/// created one.
	/// </summary>
	public virtual void Reset()
	{
		fromPosition = Vector3.zero;
		fromRotation = Quaternion.identity;
		toPosition = Vector3.zero;
	}
}

[Serializable]
public class FpsClickSettings
{
	public bool enabled = true;
	public float clickDelay = 0.3f;
	public float clickDistance = 10f;
	public LayerMask floorLayer;
	public float floorDistance = -1f;
	public LayerMask wallLayer;
	public float wallDistance = -1f;
	public float triggerDistance = 5f;
	public bool triggerCheckY = true;
	public bool velocityLog = false;
	public float velocityTimeout = 3f;
	public Vector3 velocityThreshold = new Vector3(0.5f, 0.5f, 0.5f);

	public bool running;
	public float turnSpeed = 5f;
	public float walkSpeed = 5f;
}
