/*
 * Serializable options read by the camera event. Each set flag gates whether its paired value is
 * applied to the camera and listed in the event's details.
 */
using System;
using UnityEngine;

[System.Serializable]

public class TemplateEventSetCameraCameraControl{
	public bool setLayerMask = false;
	public bool createLayerMaskFade = false;
	public TemplateEventSetCameraCameraControlLayerMaskMode layerMaskMode;
	/// <summary>
	/// An edit-mode source: Update copies this camera's culling mask into layerMask and then clears
	/// this field.
	/// </summary>
	public Camera useCameraLayerMask;
	public LayerMask layerMask;

	public bool setFieldOfView = false;
	public float fieldOfView;

	public bool setFreezed = false;
	public bool freezed = false;

	public bool setFog = false;
	public bool fog = false;

	public bool setClearFlags = false;
	/// <summary>
	/// Applied only when setClearFlags is true; the default is Skybox.
	/// </summary>
	public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
	public bool setBackgroundTexture = false;
	public Texture2D backgroundTexture;
}
