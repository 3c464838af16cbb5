/*
 * Receives hover messages: every listed HoverObject whose GameObject is among the message's
 * GameObject parameters is hovered, and all the others are sent back to rest. Messages are ignored
 * while the current camera is in excludedCameras. A camera change resets every object when
 * resetOnCameraChange is set or when the new camera is excluded.
 */
using System;
using System.Linq;
using UnityEngine;
[Serializable]
public class HoverObjectManager : MonoBehaviour
{
	public HoverObject[] hoverObjects = new HoverObject[0];
	public kCameraControl[] excludedCameras = new kCameraControl[0];
	public bool resetOnCameraChange = true;
	public virtual void DoHover (object[] @params){
		if (!IsCurrentCameraExcluded()){
			int i;
			int j;
			GameObject[] gameObjectParams = new GameObject[0];
			// Parameters that are not GameObjects, such as booleans, are dropped by the as cast.
			foreach (object p in @params){
				GameObject param = p as GameObject;
				if (param) gameObjectParams = gameObjectParams.Concat(new GameObject[] { param }).ToArray();
			}
			for(i = 0; i < hoverObjects.Length; i++){
				bool hoverState = false;
				for(j = 0; j < gameObjectParams.Length; j++){
					if (hoverObjects[i].gameObject == gameObjectParams[j])
						hoverState = true;
				}
				hoverObjects[i].DoHover(hoverState);
			}
		}
	}
	public virtual bool IsCurrentCameraExcluded (){
		int i;
		for(i = 0; i < excludedCameras.Length; i++){
			if (k.cameraManager.GetCurrentCamera() == excludedCameras[i])
				return true;
		}
		return false;
	}
	public virtual bool IsCurrentCameraExcluded (kCameraControl _camera){
		int i;
		for(i = 0; i < excludedCameras.Length; i++){
			if (_camera == excludedCameras[i])
				return true;
		}
		return false;
	}
	public virtual void ResetHoverObjects (){
		int i;
		for(i = 0; i < hoverObjects.Length; i++)
			hoverObjects[i].DoHover(false);
	}
	public virtual void OnCameraChanged (object[] @params){
		kCameraControl _camera;
		// The new camera is read from the second parameter, and a value of another type becomes
		// null.
		_camera = (@params[1] as kCameraControl);
		if (IsCurrentCameraExcluded(_camera) || resetOnCameraChange)
			ResetHoverObjects();
	}
}
