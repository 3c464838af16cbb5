/*
 * Serializable data for one curve point: an anchor transform, cached positions and two control
 * points.
 */
using System;
using UnityEngine;

[Serializable]
public class CurvePointStruct
{
    public Transform anchor;
    public Vector3 anchorPosition;
    public Vector3 controlPoint1;
    public Vector3 controlPoint2;
    public Vector3 originalPosition;
}
