/*
 * Pairs source and target cameras with fade settings; UpdateFadeTiming keeps fadeLength between 0
 * and twice the distance from fadePosition to the nearer end of the 0 to 1 range.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Object = UnityEngine.Object;

[Serializable]
public class CameraMovementManagerFadeTimingStruct {
    [HideInInspector]public string name;
    public kCameraControl[] fromCameras = new kCameraControl[0];
    public kCameraControl[] toCameras = new kCameraControl[0];
    public TransitionFadeSettings fadeSettings = new TransitionFadeSettings();
    public virtual void UpdateFadeTiming(){
        float localMax = 0;

        // Example: fadePosition 0.8 gives localMax 0.2, so fadeLength is clamped to at most 0.4.
        if( fadeSettings.fadePosition <= 0.5f )
            localMax = fadeSettings.fadePosition;
        else 
            localMax = 1.0f - fadeSettings.fadePosition; 
        
        fadeSettings.fadeLength = Mathf.Clamp( fadeSettings.fadeLength, 0, localMax * 2.0f );
    }
}
