/*
 * On Start, hands the two overflow event GameObjects to the kCameraControl on the same GameObject,
 * if it has one.
 */
using UnityEngine;

[System.Serializable]
public class CameraZoomOverflowSettings : MonoBehaviour {
	public GameObject overflowMinEvent;
	public GameObject overflowMaxEvent;
	kCameraControl cameraControl;
	
	public virtual void Start(){
		cameraControl = (kCameraControl)gameObject.GetComponent(typeof(kCameraControl));
		if (cameraControl != null) cameraControl.SetOverflowMinEvent(overflowMinEvent);
		if (cameraControl != null) cameraControl.SetOverflowMaxEvent(overflowMaxEvent);
	}
}
