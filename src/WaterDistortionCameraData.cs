/*
 * Serializable data holding an initially empty kCameraControl array and two FogStruct values,
 * fogAbove and fogBelow, both created on construction.
 */
using System;
using UnityEngine;

[Serializable]
public class WaterDistortionCameraData
{
	public kCameraControl[] cameras;

	public FogStruct fogAbove;

	public FogStruct fogBelow;

	public WaterDistortionCameraData()
	{
		cameras = new kCameraControl[0];
		fogAbove = new FogStruct();
		fogBelow = new FogStruct();
	}
}
