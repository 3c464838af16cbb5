/*
 * Holds a list of kCameraControl instances, and IsLocked reports whether a given one appears in
 * it; an empty list locks none.
 */
using UnityEngine;

[System.Serializable]
public class CameraSettingsLock : MonoBehaviour {
	public kCameraControl[] lockedCameras;
	
	public CameraSettingsLock () {
		lockedCameras = new kCameraControl[0];
	}
	
	public virtual bool  IsLocked ( kCameraControl cameraControl  ){
		for (int i =0; i<lockedCameras.Length; i++){
			if (lockedCameras[i] == cameraControl)	return true;

		}

		return false;
	}
}
