/*
 * Records each orbit camera's zoom speed when the camera is listed. In the editor, it marks an
 * entry once that camera's current zoom speed differs from the record. At play time, it calls
 * ApplyZoomSpeedSettings on marked cameras only. Initialize fills the list through AddCamera, and
 * if k.cameraManager is unset it first finds a kCameraManager in the scene. Once set, a mark is
 * never cleared by this class.
 */
#pragma warning disable 109
using System;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class CameraZoomSpeedManagerData
{
	public kCameraOrbit cameraOrbit;

	public float originalZoomSpeed;

	public bool apply;

	public CameraZoomSpeedManagerData(kCameraOrbit _cameraOrbit)
	{
		cameraOrbit = _cameraOrbit;
		// The recorded speed is the baseline that SearchForModifications compares against; it is
		// taken only here and never refreshed.
		originalZoomSpeed = cameraOrbit.zoomSpeed;
	}
}
[Serializable]
[ExecuteInEditMode]
public class CameraZoomSpeedManager : MonoBehaviour
{
	public CameraZoomSpeedManagerData[] cameraData;

	public CameraZoomSpeedManager()
	{
		cameraData = new CameraZoomSpeedManagerData[0];
	}

	public virtual void Start()
	{
		if (Application.isPlaying)
		{
			AllowZoomSpeeds();
		}
		else
		{
			SearchForModifications();
		}
	}

	public virtual void Update()
	{
	}

	public virtual void SearchForModifications()
	{
		for (int i = 0; i < cameraData.Length; i++)
		{
			// For example, a recorded 2.0 and a current 2.5 set apply, and setting the speed back
			// to 2.0 afterwards leaves it set.
			if (!cameraData[i].apply && cameraData[i].cameraOrbit.zoomSpeed != cameraData[i].originalZoomSpeed)
			{
				cameraData[i].apply = true;
			}
		}
	}

	public virtual void AllowZoomSpeeds()
	{
		for (int i = 0; i < cameraData.Length; i++)
		{
			if (cameraData[i].apply)
			{
				cameraData[i].cameraOrbit.ApplyZoomSpeedSettings();
			}
		}
	}

	public virtual void AddCamera(kCameraControl cameraControl)
	{
		if (cameraControl != null)
		{
			// Cameras without a kCameraOrbit component are skipped and never listed.
			kCameraOrbit orbit = (kCameraOrbit)cameraControl.gameObject.GetComponent(typeof(kCameraOrbit));
			if (orbit != null)
			{
				bool alreadyListed = false;
				for (int i = 0; i < cameraData.Length; i++)
				{
					if (cameraData[i].cameraOrbit == orbit)
					{
						alreadyListed = true;
						break;
					}
				}
				if (!alreadyListed)
				{
					// Appends the entry by assigning back a combined array built from the old list
					// plus the new one.
					cameraData = (CameraZoomSpeedManagerData[])RuntimeServices.AddArrays(typeof(CameraZoomSpeedManagerData), cameraData, new CameraZoomSpeedManagerData[1]
					{
						new CameraZoomSpeedManagerData(orbit)
					});
				}
			}
		}
	}

	public virtual void Initialize()
	{
		if (k.cameraManager == null)
		{
			k.cameraManager = (kCameraManager)UnityEngine.Object.FindObjectOfType(typeof(kCameraManager));
		}
		if (k.cameraManager != null)
		{
			for (int i = 0; i < k.cameraManager.cameras.Length; i++)
			{
				AddCamera(k.cameraManager.cameras[i]);
			}
		}
	}

	public virtual void Main()
	{
	}
}
