/*
 * Serializable zoom settings: a distance of 10 within a range of 1 to 100, plus the rate,
 * dampening and bar flags.
 */
using System;

[Serializable]
public class ZoomClass
{
	public float distance = 10f;
	public float minDistance = 1f;
	public float maxDistance = 100f;
	public bool cameraLeanY;
	public float zoomRate = 40f;
	public float zoomDampening = 5f;
	public bool zoomBarVisible = true;
}
