/*
 * Serializable record pairing an animation with a camera and that camera's target, plus names to
 * restore on both.
 */
using System;
using UnityEngine;

[Serializable]
public class TargetCameraAnimationData
{
	public Animation anim;

	public Camera camera;

	public Transform cameraTarget;

	public string cameraName;

	public string cameraTargetName;

	/// <summary>
	/// Unassigned or destroyed objects convert to false, so only live objects get their stored name
	/// back.
	/// </summary>
	public virtual void ResetNames()
	{
		if ((bool)camera)
		{
			camera.name = cameraName;
		}
		if ((bool)cameraTarget)
		{
			cameraTarget.name = cameraTargetName;
		}
	}
}
