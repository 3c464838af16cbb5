/*
 * Builds a Bezier path from an ordered list of child PathCurvePoints and keeps the derived data in
 * sync, also in edit mode. Update handles inspector requests to swap or add points.
 * UpdateCurveData copies the anchors into data, has data compute control and segment points,
 * writes the control points back and refreshes interpolation. Neighbor lookups wrap around the
 * list. Lengths and gizmos read the segment points from the last update.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class PathCurve : MonoBehaviour
{
    public PathCurve()
    {
        data = new BezierCurveStruct();
        interpolation = new PathCurveInterpolationData();
        segmentCount = 24;
        color = Color.white;
        points = new PathCurvePoint[] {};
    }

    public virtual void Awake()
    {
        // Looks for a projector only on the same GameObject; when one is found it is handed to
        // data.
        if (!pathCurveProjector)
        {
            pathCurveProjector =
                (PathCurveProjector)GetComponent(typeof(PathCurveProjector));
            if (pathCurveProjector)
                data.SetPathCurveProjector(pathCurveProjector);
        }
    }

    public virtual void Update()
    {
        int index;
        if (points.Length > 0)
        {
            //check swap for points
            for (index = 0; index < points.Length; index++)
            {
                if (points[index].swapNext)
                {
                    points[index].swapNext = false;
                    SwapPoint(index + 1, index);
                    break;
                }

                if (points[index].swapPrev)
                {
                    points[index].swapPrev = false;
                    SwapPoint(index, index - 1);
                    break;
                }
            }
        }
        else
        {
            InitPoints();
        }

        // In play mode the curve is rebuilt only while update is set; in the editor it is rebuilt
        // every frame.
        if (!Application.isPlaying || update)
            UpdateCurveData();

        if (addPoint)
        {
            AddPoint();
            addPoint = false;
        }
    }

    /// <summary>
    /// The new point is a child at the curve's origin, named after the count before adding; with
    /// three points it is point_3.
    /// </summary>
    public virtual void AddPoint()
    {
        GameObject gameObject = new GameObject("point_" + points.Length);
        gameObject.transform.parent = transform;
        gameObject.transform.localPosition = Vector3.zero;
        PathCurvePoint pathCurvePoint =
            (PathCurvePoint)gameObject.AddComponent(typeof(PathCurvePoint));
        points = (PathCurvePoint[])RuntimeServices.AddArrays(typeof(PathCurvePoint), points,
            new PathCurvePoint[] {pathCurvePoint});
    }

    public virtual void InitPoints()
    {
        // GetComponentsInChildren returns this transform plus all descendants, not only direct
        // children. The root is skipped, and any transform without a PathCurvePoint gets one.
        Component[] transforms = gameObject.GetComponentsInChildren(typeof(Transform));
        foreach (Transform transform in transforms)
        {
            if (transform != this.transform)
            {
                PathCurvePoint pathCurvePoint =
                    (PathCurvePoint)transform.gameObject.GetComponent(typeof(PathCurvePoint));
                if (!pathCurvePoint)
                    pathCurvePoint =
                        (PathCurvePoint)transform.gameObject.AddComponent(typeof(PathCurvePoint));
                if (pathCurvePoint)
                {
                    pathCurvePoint.Update();
                    points = (PathCurvePoint[])RuntimeServices.AddArrays(typeof(PathCurvePoint), points,
                        new PathCurvePoint[] {pathCurvePoint});
                }
            }
        }
    }

    public virtual void UpdateCurveData()
    {
        int index;
        // curvePoints is grown to at least the point count and is not shrunk here.
        while (data.curvePoints.Length < points.Length)
            data.curvePoints = (BezierCurvePointStruct[])RuntimeServices.AddArrays(typeof(BezierCurvePointStruct),
                data.curvePoints, new BezierCurvePointStruct[] {new BezierCurvePointStruct()});

        data.curveSegmentPoints = new Vector3[] {};
        //update data
        for (index = 0; index < points.Length; index++)
        {
            // Registers this curve with each point so the point's neighbor lookups work.
            points[index].SetPathCurve(this);
            data.curvePoints[index].anchor = points[index].data.anchor;
            data.curvePoints[index].anchorPosition = points[index].data.anchorPosition;
            data.curvePoints[index].weights = points[index].data.weights;
            data.curvePoints[index].rotation = points[index].data.rotation;
        }

        // Control points computed by data are copied back so each point holds its handles.
        // interpolation is refreshed last.
        data.CalculateCurvePoints();
        data.GetSegmentPoints(segmentCount, loop);

        for (index = 0; index < points.Length; index++)
        {
            points[index].data.controlPoint1 = data.curvePoints[index].controlPoint1;
            points[index].data.controlPoint2 = data.curvePoints[index].controlPoint2;
        }

        interpolation.UpdateCurveData(this);
    }

    public virtual void SwapPoint(int index1, int index2)
    {
        if (index1 >= 0 && index2 >= 0 && index1 < points.Length && index2 < points.Length)
        {
            PathCurvePoint pathCurvePoint = points[index1];
            points[index1] = points[index2];
            points[index2] = pathCurvePoint;
        }
    }

    public virtual float GetLength()
    {
        int segmentCount = 0;
        int index;
        float distance = 0;
        if (segmentCount <= 0)
        {
            // Sums straight distances between consecutive segment points.
            for (index = 0; index < data.curveSegmentPoints.Length - 1; index++)
                distance += Vector3.Distance(data.curveSegmentPoints[index], data.curveSegmentPoints[index + 1]);
        }
        else
        {
            float lastPoint = 0;
            float point = 0;
            for (index = 0; index < segmentCount; index++)
            {
                if (index > 0)
                    lastPoint = (index + 0) / (float)segmentCount;
                point = (index + 1) / (float)segmentCount;
                distance += Vector3.Distance(interpolation.GetPosition(lastPoint), interpolation.GetPosition(point));
            }
        }

        return distance;
    }

    public virtual int GetIndex(PathCurvePoint point)
    {
        int index;
        for (index = 0; index < points.Length; index++)
            if (points[index] == point)
                return index;
        return -1;
    }

    /// <summary>
    /// Wraps an index by one step: with 4 points, SecureIndex(4) is 0 and SecureIndex(-1) is 3.
    /// </summary>
    public virtual int SecureIndex(int index)
    {
        if (index >= 0)
        {
            if (index < points.Length)
                return index;
            return 0;
        }
        
        return points.Length - 1;
    }

    /// <summary>
    /// Returns null if the point is not listed. For the first point it returns the last point's
    /// data.
    /// </summary>
    public virtual BezierCurvePointStruct GetPreviousData(PathCurvePoint point)
    {
        int index = GetIndex(point);
        return index >= 0 && index < points.Length ? points[SecureIndex(index - 1)].data : null;
    }

    /// <summary>
    /// Returns 0 when there are fewer than two segment points.
    /// </summary>
    public virtual float GetCurveLength()
    {
        float distance = 0;
        int index;
        if (data.curveSegmentPoints.Length > 1)
        {
            for (index = 1; index < data.curveSegmentPoints.Length; index++)
                distance += Vector3.Distance(data.curveSegmentPoints[index - 1], data.curveSegmentPoints[index]);
        }
        return distance;
    }

    public virtual Vector3 GetPosition(float _interpolation)
    {
        return interpolation.GetPosition(_interpolation);
    }

    public virtual BezierCurvePointStruct GetNextData(PathCurvePoint point)
    {
        int index = GetIndex(point);
        return index >= 0 && index < points.Length ? points[SecureIndex(index + 1)].data : null;
    }

    public virtual void OnDrawGizmos()
    {
        int index;
        if (drawCurve)
        {
            // Draws the polyline in color and a red normal at each segment start, scaled by
            // interpolation.rulerUnitSize.
            for (index = 0; index < data.curveSegmentPoints.Length - 1; index++)
            {
                Gizmos.color = color;
                Gizmos.DrawLine(data.curveSegmentPoints[index], data.curveSegmentPoints[index + 1]);
                Gizmos.color = Color.red;
                Gizmos.DrawLine(data.curveSegmentPoints[index],
                    data.curveSegmentPoints[index] + data.curveSegmentNormals[index] * interpolation.rulerUnitSize);
            }

            interpolation.DrawLines(this);
        }
    }

    public virtual void Main()
    {
    }

    public BezierCurveStruct data;
    public PathCurveInterpolationData interpolation;
    public int segmentCount;
    public bool update;
    public bool loop;
    public Color color;
    public bool drawCurve;
    public PathCurvePoint[] points;
    public bool addPoint;
    private PathCurveProjector pathCurveProjector;
}
