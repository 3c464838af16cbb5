/*
 * Scales an object every frame to the camera's visible width and height at its current distance,
 * and places it at the far clip plane plus an offset in local z.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MatchCamBgCubeScale : MonoBehaviour
{
	public Camera cam;
	
	public float screenWidth = 962;
	public float screenHeight = 525;
	public float drawDistance;
	public float distanceOffset;

	public virtual void Update()
	{
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		
		this.drawDistance = Vector3.Distance (this.transform.position, this.cam.transform.position);
		float d = drawDistance <= 0 ? this.cam.farClipPlane : drawDistance;
		
		Vector3 worldPoint = new Vector3();
		Quaternion camRotation = this.cam.transform.rotation;
		worldPoint = this.cam.transform.position + camRotation * Vector3.forward * d;
		
		float f;
		// At a field of view of 60 and distance 10, height is 2·tan 30°·10 ≈ 11.55 and width at
		// 962×525 is about 21.2.
		if (this.cam.orthographic)
			f = this.cam.orthographicSize * 2;
		else
			f = 2.0f * Mathf.Tan(this.cam.fieldOfView * 0.5f * Mathf.PI/180) * d;
		
		float n = f * this.screenWidth/this.screenHeight;
		
		float zValue = this.cam.farClipPlane + this.distanceOffset;
		this.transform.localPosition = new Vector3 (this.transform.localPosition.x, this.transform.localPosition.y, zValue);
		
		this.transform.localScale = new Vector3 (n, f, 1);
	}
}
