/*
 * Gives a marker separate lower and upper distance limits, blended by the camera's vertical
 * progress. While a lower and upper pair are equal, both copy the marker's own value. Once they
 * differ and both are positive, play mode overwrites the marker's value with the blend each frame;
 * for example, 5 and 15 at progress 0.5 give 10.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class CameraRestrictionPointAltitudeExtension : MonoBehaviour
{
    public float lowerMinDistance;
    public float upperMinDistance;
    public float lowerMaxDistance;
    public float upperMaxDistance;
    private float yProgress;
    CameraRestrictionPoint cameraRestrictionPoint;

    public virtual void Update()
    {
        if (cameraRestrictionPoint == null)
            cameraRestrictionPoint = ((CameraRestrictionPoint)gameObject.GetComponent(typeof(CameraRestrictionPoint)));
        if (cameraRestrictionPoint != null)
        {
            // yProgress keeps its last value while the marker has no camera.
            if (cameraRestrictionPoint.GetCamera() != null)
                yProgress = cameraRestrictionPoint.GetCamera().GetYProgress();
            if (lowerMaxDistance == upperMaxDistance)
            {
                upperMaxDistance = cameraRestrictionPoint.maxDistance;
                lowerMaxDistance = cameraRestrictionPoint.maxDistance;
            }
            else
            if (Application.isPlaying && (lowerMaxDistance > 0 && upperMaxDistance > 0))
                cameraRestrictionPoint.maxDistance = Mathf.Lerp(lowerMaxDistance, upperMaxDistance, yProgress);
            if (lowerMinDistance == upperMinDistance)
            {
                upperMinDistance = cameraRestrictionPoint.minDistance;
                lowerMinDistance = cameraRestrictionPoint.minDistance;
            }
            else
            if (Application.isPlaying && (upperMinDistance > 0 && lowerMinDistance > 0))
                cameraRestrictionPoint.minDistance = Mathf.Lerp(lowerMinDistance, upperMinDistance, yProgress);
        }
    }

    public virtual void Main()
    {
    }
}
