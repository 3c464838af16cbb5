/*
 * Serializable click-to-walk settings: an arrow reference, click timing and distances, floor and
 * wall layer masks, trigger and velocity checks, and movement speeds.
 */
using System;
using UnityEngine;

[Serializable]
public class ClickSettingsClass
{
	public bool enabled = true;
	public ClickWalkArrow arrow;
	public float clickDelay = 0.3f;
	public float clickDistance = 10f;
	public LayerMask floorLayer;
	/// <summary>
	/// Both the floor and wall distances default to -1, while every other distance here is
	/// positive.
	/// </summary>
	public float floorDistance = -1f;
	public LayerMask wallLayer;
	public float wallDistance = -1f;
	public float triggerDistance = 5f;
	public bool triggerCheckY = true;
	public bool velocityLog;
	public float velocityTimeout = 3f;
	public Vector3 velocityThreshold = new Vector3(0.5f, 0.5f, 0.5f);
	public bool running;
	public float turnSpeed = 5f;
	public float walkSpeed = 5f;
}
