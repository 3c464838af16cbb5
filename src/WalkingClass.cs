/*
 * Serializable walking settings: dampening, gravity, jump speed, look limits, sensitivities and
 * speeds, plus a nested ClickSettingsClass created with each instance.
 */
using System;
using UnityEngine;

[Serializable]
public class WalkingClass
{
	public bool keepLastPosition;
	public float dampening;
	public float gravity = 20f;
	public float jumpSpeed = 8f;
	public float minimumX = -360f;
	public float maximumX = 360f;
	public float minimumY = -60f;
	public float maximumY = 60f;
	public float sensitivityX = 10f;
	public float sensitivityY = 10f;
	public float turnSpeed = 5f;
	public float walkSpeed = 5f;
	public ClickSettingsClass clickSettings = new ClickSettingsClass();
}
