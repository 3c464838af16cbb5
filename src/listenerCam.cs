/*
 * Pairs a camera with two groups of sound objects and gives cached access to the camera's
 * kCameraControl component.
 */
using System;

using UnityEngine;


[Serializable]
public class listenerCam {
	public Camera camera;
	public GameObject[] soundAbove;
	public GameObject[] soundUnder;
	kCameraControl cameraControl;
	public kCameraControl GetCameraControl()
	{
		// Looks up the component once and reuses the result; lookups stay null while the camera is
		// unset.
		if (cameraControl == null && camera != null)
			cameraControl = (kCameraControl)camera.gameObject.GetComponent(typeof(kCameraControl));
		return cameraControl;
	}
}
