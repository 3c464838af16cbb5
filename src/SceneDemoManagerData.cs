/*
 * Data for SceneDemoManager: a snapshot of one orbit camera's rotation speed, plus the inspector
 * settings and one-shot flags.
 */
using System;
using LitJson;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SceneDemoManagerCameraData 
{
	public kCameraOrbit orbitCamera;
	public float rotationSpeed;
	public SceneDemoManagerCameraData(kCameraOrbit _orbitCamera)
	{
		orbitCamera = _orbitCamera;
		// A float copied at construction, so later changes to the camera leave it as is;
		// ResetRotationSpeed restores this value.
		rotationSpeed = orbitCamera.rotationSpeed;
	}
}
[System.Serializable]
public class SceneDemoManagerEdit 
{
	public bool startDemo;
	public TemplateEventButton[] buttons= new TemplateEventButton[0];
	public TemplateEvent[] demoEvents= new TemplateEvent[0];
	public bool initialize;
	public bool addAnimationPlayerEvent;
	public SceneDemoManagerCameraData[] cameraData= new SceneDemoManagerCameraData[0];
	public bool getCameraData;
	/// <summary>
	/// Global rotating state saved when the demo speeds are applied and restored when the demo
	/// ends.
	/// </summary>
	public bool rotating;
	/// <summary>
	/// Demo speed multiplier; zero or less leaves camera speeds unchanged.
	/// </summary>
	public float rotationSpeed = 1;
}
