/*
 * Holds one anchor of a PathCurve. Start records the anchor's transform, world position and name
 * into data, and PathCurve fills in the control points on each update. UpdateWeigths derives
 * handle weights from those control points and the neighboring anchors.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class PathCurvePoint : MonoBehaviour
{
    public PathCurvePoint()
    {
        data = new BezierCurvePointStruct();
        prevData = new BezierCurvePointStruct();
        nextData = new BezierCurvePointStruct();
    }

    public virtual void SetPathCurve(PathCurve _pathCurve)
    {
        pathCurve = _pathCurve;
    }

    public virtual void Start()
    {
        data.anchor = transform;
        data.anchorPosition = transform.position;
        data.name = gameObject.name;
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// Does nothing until PathCurve.UpdateCurveData has registered the curve. Each weight is a
    /// handle length divided by that side's share of the distance between the two neighbor
    /// midpoints. For an anchor at the origin with next at (4,0,0) and prev at (-2,0,0),
    /// centerDistance is 3 and the x divisor is 4*3/6=2, so a controlPoint2 1 unit away gives
    /// weights.x 0.5.
    /// </summary>
    public virtual void UpdateWeigths()
    {
        if (pathCurve)
        {
            prevData = pathCurve.GetPreviousData(this);
            nextData = pathCurve.GetNextData(this);
            Vector3 previousNextCenter = Vector3.Lerp(data.anchorPosition, nextData.anchorPosition, 0.5f);
            Vector3 previousPrevolusCenter = Vector3.Lerp(data.anchorPosition, prevData.anchorPosition, 0.5f);
            float centerDistance = Vector3.Distance(previousNextCenter, previousPrevolusCenter);
            float nexDistance = Vector3.Distance(data.anchorPosition, nextData.anchorPosition);
            float prevDistance = Vector3.Distance(data.anchorPosition, prevData.anchorPosition);

            data.weights.x = Vector3.Distance(data.anchorPosition, data.controlPoint2) /
                             (nexDistance * centerDistance / (nexDistance + prevDistance));
            data.weights.y = Vector3.Distance(data.anchorPosition, data.controlPoint1) /
                             (prevDistance * centerDistance / (nexDistance + prevDistance));
        }
    }

    public virtual void Main()
    {
    }

    public BezierCurvePointStruct data;
    public bool swapNext;
    public bool swapPrev;
    private PathCurve pathCurve;
    private BezierCurvePointStruct prevData;
    private BezierCurvePointStruct nextData;
}
