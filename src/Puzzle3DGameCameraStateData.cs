/*
 * Serializable pair of zoom and field-of-view values, both defaulting to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class Puzzle3DGameCameraStateData
{
	public float zoom = 1.0f;
	public float fieldOfView = 1.0f;
}
