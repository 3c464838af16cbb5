/*
 * Curve data holding anchor points and sampled segment points; both arrays start empty rather than
 * null.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraTravelManagerPathCurveStruct
{
    public CurvePointStruct[] curvePoints;
    public Vector3[] curveSegmentPoints;
    public CameraTravelManagerPathCurveStruct()
    {
        curvePoints = new CurvePointStruct[0];
        curveSegmentPoints = new Vector3[0];
    }

}
