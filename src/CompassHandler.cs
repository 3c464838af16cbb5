/*
 * Keeps a compass view in step with the active camera. At start, each listed host camera is added
 * to the corner camera entry that renders through compassCamera. During a camera transition,
 * compassBase's rotation source is pointed at the destination camera once.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class CompassHandler : MonoBehaviour
{
	public kCameraControl[] hostCameras = new kCameraControl[0];

	public CornerCameraHandler cornerCameraHandler;

	public Camera compassCamera;

	public FollowObject compassBase;

	private TransitionStruct currentTransition;

	private bool cameraSwitched;

	public virtual void Start()
	{
		if (Application.isPlaying)
		{
			int i = default(int);
			for (i = 0; i < hostCameras.Length; i++)
			{
				AddHostCamera(hostCameras[i]);
			}
		}
	}

	public virtual void Update()
	{
		if (!Application.isPlaying)
		{
			return;
		}
		// Checked every frame; cameraSwitched limits the switch to one per transition and is
		// cleared when no transition is active.
		currentTransition = k.cameraManager.GetCurrentTransition();
		if (!RuntimeServices.EqualityOperator(currentTransition, null))
		{
			// Transitions with smoothTime of 0.5 or less never retarget the compass.
			if (!cameraSwitched && !(currentTransition.smoothTime <= 0.5f))
			{
				SwitchCamera(currentTransition.toCamera);
				cameraSwitched = true;
			}
		}
		else
		{
			cameraSwitched = false;
		}
	}

	public virtual void AddHostCamera(kCameraControl _camera)
	{
		// Without both references there is no entry to register with, so nothing happens.
		if (!(cornerCameraHandler != null) || !(compassCamera != null))
		{
			return;
		}
		int i = default(int);
		int j = default(int);
		for (i = 0; i < cornerCameraHandler.cameras.Length; i++)
		{
			if (!(cornerCameraHandler.cameras[i].renderCamera != compassCamera))
			{
				bool found = false;
				for (j = 0; j < cornerCameraHandler.cameras[i].hostCameras.Length; j++)
				{
					if (_camera == cornerCameraHandler.cameras[i].hostCameras[j])
					{
						found = true;
						break;
					}
				}
				if (!found)
				{
					// Appends only cameras not already listed, and only to the first entry using
					// compassCamera.
					cornerCameraHandler.cameras[i].hostCameras = (kCameraControl[])RuntimeServices.AddArrays(typeof(kCameraControl), cornerCameraHandler.cameras[i].hostCameras, new kCameraControl[1] { _camera });
				}
				break;
			}
		}
	}

	public virtual void SwitchCamera(kCameraControl camera)
	{
		if (compassBase != null)
		{
			compassBase.setRotation.@object = camera.gameObject;
		}
	}
}
