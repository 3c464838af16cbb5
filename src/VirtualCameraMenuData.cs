using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class VirtualCameraMenuUIStereoRender
{
    public RenderTexture            renderTexture;
    public GUITexture               guiTexture;
}

/**
 * Tilt head left and right to calculate an average baseline. 
 * Uses the sensor and not the virtual camera as a reference.
 */
[System.Serializable]
public class VirtualCameraMenuHeadTiltState
{
    public float timeInterval;
    public float tiltRange;
    public float threshold;
    public bool atBaseStart;
    public bool atTilt;
    public float atTiltTime;
    public bool atBaseEnd;
    public float atBaseEndTime;

    /// <summary>
    /// Defaults are half a second between tilts, a 15 unit tilt range and a threshold of 2.
    /// </summary>
    public VirtualCameraMenuHeadTiltState()
    {
        // How many seconds between tilting to detect the range
        timeInterval        = 0.5f;
        // Based on the users starting position, what is the appropriate end range
        tiltRange           = 15f;
        // Kept smaller than tiltRange; its unit is the same as tiltRange.
        threshold           = 2f;
    }
}
