/*
 * Every frame, in edit mode too, gives this object cam's rotation, places it cameraDistance units
 * along the camera's forward axis, and scales it to resolution times scale.
 */
using System;
using UnityEngine;

#pragma warning disable 109

[Serializable]
[ExecuteInEditMode]
public class StickToCameraChameleon : MonoBehaviour
{
	public Camera cam;
	public Vector2 resolution = new Vector2(962, 525);
	public float cameraDistance = 100;
	public float scale = 1;

	// Update is called once per frame
	public virtual void Update()
	{
		transform.rotation = cam.transform.rotation;
		transform.position = cam.transform.position + (cam.transform.rotation * Vector3.forward * cameraDistance);
		// With the defaults of 962 by 525 and scale 1, the object spans 962 by 525 units with
		// depth 1.
		transform.localScale = new Vector3(resolution.x * scale, resolution.y * scale, 1);
	}
}
