/*
 * Every frame, both in play and in the editor, sets this object's shared material colour to the
 * background colour of the active camera. While playing that is the camera manager's current
 * camera; otherwise it is Camera.current.
 */
using System;
using UnityEngine;

[Serializable]

[ExecuteInEditMode]
public class TangramCamouflage : MonoBehaviour
{
	public TangramCamouflage()
	{
	}
	
	public virtual void  Update()
	{
		if (Application.isPlaying)
		{
			if (k.cameraManager.GetCurrentCamera().GetComponent<Camera>())
				((Renderer) GetComponent("Renderer")).sharedMaterial.color = ((Camera) k.cameraManager.GetCurrentCamera().GetComponent<Camera>()).backgroundColor;
		}
		else
			if (Camera.current)
			((Renderer) GetComponent("Renderer")).sharedMaterial.color = Camera.current.backgroundColor;
	}
	
	public virtual void  Main()
	{
	}
}
