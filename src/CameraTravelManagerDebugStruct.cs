/*
 * Inspector settings for previewing a travel curve: a 0..1 interpolation value and the objects
 * placed along the curve.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CameraTravelManagerDebugStruct {
	[RangeAttribute(0f, 1f)]
	public	float	interpolation;
	public	GameObject	interpolatedObject;
	public	GameObject	interpolatedObjectTarget;
	public	kCameraControl	fromCamera;
	public	kCameraControl	toCamera;
	public	bool	getCameraPath;
}
