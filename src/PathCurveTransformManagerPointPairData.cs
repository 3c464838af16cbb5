/*
 * Groups the path points sharing one index across an entry's from camera, from target, to camera
 * and to target curves, plus a reference selector. When resetting in the matched case, Initialize
 * builds one of these per point index and stores them in the entry's pathCurvePointPairs.
 */
using System;
using UnityEngine;

[Serializable]
public class PathCurveTransformManagerPointPairData
{
    public PathCurveTransformManagerPointPairReference referencePoint;

    public PathCurvePoint fromCameraPathPoint;
    public PathCurvePoint toCameraPathPoint;
    public PathCurvePoint fromTargetPathPoint;
    public PathCurvePoint toTargetPathPoint;
    bool bea;

    /// <summary>
    /// Two-point form that sets only the camera points and leaves both target points null.
    /// </summary>
    public PathCurveTransformManagerPointPairData(PathCurveTransformManagerPointPairReference _referencePoint, PathCurvePoint _fromCameraPathPoint, PathCurvePoint _toCameraPathPoint)
    {
        if (!bea) 
        {
            referencePoint = PathCurveTransformManagerPointPairReference.From;

            bea = true;
        }
            
        referencePoint = _referencePoint;

        fromCameraPathPoint = _fromCameraPathPoint;
        toCameraPathPoint = _toCameraPathPoint;
    }

    /// <summary>
    /// Parameters run from camera, from target, to camera, to target, which is the order Initialize
    /// passes them in.
    /// </summary>
    public PathCurveTransformManagerPointPairData(PathCurveTransformManagerPointPairReference _referencePoint, PathCurvePoint _fromCameraPathPoint, PathCurvePoint _fromTargetPathPoint, PathCurvePoint _toCameraPathPoint, PathCurvePoint _toTargetPathPoint)
    {
        if (!bea) 
        {
            referencePoint = PathCurveTransformManagerPointPairReference.From;

            bea = true;
        }
            
        referencePoint = _referencePoint;

        fromCameraPathPoint = _fromCameraPathPoint;
        toCameraPathPoint = _toCameraPathPoint;

        fromTargetPathPoint = _fromTargetPathPoint;
        toTargetPathPoint = _toTargetPathPoint;
    }

    public virtual void Update() { }
}
