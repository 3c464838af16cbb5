/*
 * Inspector-facing flags and a target camera name; CameraLinkManager.SwitchCamera writes the
 * target's name into switchCameraTo.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Object = UnityEngine.Object;

[Serializable]
public class CameraLinkManagerControl {
    public bool initialize = false;
    public bool initializeReverseMaskSwitch = false;
    public string switchCameraTo = "camera01";
    public bool switchCamera = false;
}
