/*
 * Serialized settings that pair lists of source and target cameras with an AnimationCurve used for
 * smoothing.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Object = UnityEngine.Object;

[Serializable]
public class CameraMovementManagerSmoothTimeStruct {
    [HideInInspector]public string name;
    public kCameraControl[] fromCameras = new kCameraControl[0];
    public kCameraControl[] toCameras = new kCameraControl[0];
    public AnimationCurve smoothCurve;
}
