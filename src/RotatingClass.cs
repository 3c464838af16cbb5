/*
 * Serializable rotation settings: on/off, direction, speed, and gesture start and stop strengths,
 * which default to 65 and 30.
 */
using System;

[Serializable]
public class RotatingClass
{
	public bool isRotating;
	public RotationDirections rotationDirection = RotationDirections.AntiClockwise;
	public int rotationSpeed = 10;
	public bool rotationGesture;
	public int rotationStartStrength = 65;
	public int rotationStopStrength = 30;
}
