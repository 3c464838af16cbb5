/*
 * Serializable third-person settings: position and follow flags, a fixed view transform, altitude,
 * gravity and jump speed, X limits of ±360 and Y limits of ±60, turn speeds, and walk speed.
 */
using System;
using UnityEngine;

[Serializable]
public class ThirdPersonClass
{
	public bool keepLastPosition;
	public bool cameraFollow = true;
	public Transform fixedViewTransform;
	public float altitude;
	public float gravity = 20f;
	public float jumpSpeed = 8f;
	public float minimumX = -360f;
	public float maximumX = 360f;
	public float minimumY = -60f;
	public float maximumY = 60f;
	public float speedX = 250f;
	public float speedY = 200f;
	public float turnSpeed = 5f;
	public float walkSpeed = 5f;
}
