/*
 * Serializable holders for camera link settings: a link-data container, per-group self-link
 * options, camera groups and flying speeds per camera set, whose constructors create empty arrays
 * and a default self-link object so these fields start non-null.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CameraLinkManagerDataContainer
{
	public CameraLinkManagerData[] data;
	public CameraLinkManagerDataContainer() : base()
	{
		this.data = new CameraLinkManagerData[0];
		return;
	}
}
[System.Serializable]
public class CameraLinkManagerGroupSelfLinkData
{
	public bool matchWidth;
	public bool reverseMaskSwitch;
	public bool linearMaskSwitch;
	public bool switchFade;
	public bool solidFade;
	public bool viewFade;
	public bool textureFade;
	public CameraLinkManagerGroupSelfLinkData() : base()
	{
		return;
	}
}
[System.Serializable]
public class CameraLinkManagerGroupData
{
	public string name;
	public Camera[] cameras;
	public CameraLinkManagerGroupSelfLinkData selfLink;
	public CameraLinkManagerGroupData() : base()
	{
		this.cameras = new Camera[0];
		this.selfLink = new CameraLinkManagerGroupSelfLinkData();
		return;
	}
}
[System.Serializable]
public class CameraLinkManagerFlyingSpeedData
{
	public float flyingSpeed;
	public Camera[] cameras;
	public CameraLinkManagerFlyingSpeedData() : base()
	{
		this.cameras = new Camera[0];
		return;
	}
}
