/*
 * During Awake, passes the window set in the inspector to a kCameraControl on the same GameObject,
 * and does nothing if either one is missing.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CameraAngleOffsetWindowSettings : MonoBehaviour
{
    public kCustomWindow window;
    kCameraControl cameraControl;

    public virtual void Awake()
    {
        cameraControl = (kCameraControl)(this.gameObject.GetComponent(typeof(kCameraControl)));
        if ((cameraControl != null) && (window != null)) cameraControl.SetCameraAngleOffsetWindow(window);
    }
}
