/*
 * Fits a path's sampled points into three per-axis AnimationCurves keyed by the fraction of
 * polyline length travelled, so a 0..1 progress maps to a position. UpdateCurveData builds the
 * curves from pathCurve.data.curveSegmentPoints, and GetPosition and DrawLines evaluate them, so
 * it has to run first. GetProgress remaps the progress through smoothCurve when that curve has at
 * least two keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class PathCurveInterpolationData
{
    /// <summary>
    /// Length that the gizmo ruler is marked against.
    /// </summary>
    public float length = 1;
    public AnimationCurve smoothCurve;
    public int segmentCount = 24;
    public float rulerUnitSize = 1;

    public AnimationCurve animationCurveX;
    public AnimationCurve animationCurveY;
    public AnimationCurve animationCurveZ;

    protected float defaultLength = 0;
    protected Keyframe[] xKeys = new Keyframe[0];
    protected Keyframe[] yKeys = new Keyframe[0];
    protected Keyframe[] zKeys = new Keyframe[0];

    /// <summary>
    /// The first call with a zero fallback records the current length; non-positive arguments then
    /// restore that fallback.
    /// </summary>
    public virtual void SetLength(float _length)
    {
        if (defaultLength == 0)
            defaultLength = length;
        if (_length > 0)
            length = _length;
        else
            length = defaultLength;
    }

    public virtual void DrawLines(PathCurve pathCurve)
    {
        int i;
        float rull;
        float rulerLineSize;
        if (pathCurve.data.curveSegmentPoints.Length > 0)
        {
            Gizmos.color = pathCurve.color;

            if (pathCurve.color.a > 0)
            {
                Color tmpColor = Gizmos.color;
                tmpColor.a = .5f;
                Gizmos.color = tmpColor;
            }

            Vector3 tmpPos = pathCurve.data.curveSegmentPoints[0];
            Vector3 startPos = pathCurve.data.curveSegmentPoints[0];
            float percentage;

            // Progress steps by 1/(segmentCount-1), so both 0 and 1 are drawn; each step also
            // draws a downward tick of rulerUnitSize.
            for (i = 0; i < segmentCount; i++)
            {
                percentage = (i + 0f) / (segmentCount - 1f);
                tmpPos = startPos;
                startPos = GetPosition(percentage);
                Gizmos.DrawLine(tmpPos, startPos);
                Gizmos.DrawLine(startPos, startPos - (Vector3.up * rulerUnitSize));
            }

            /** draw ruler **/
            Gizmos.color = Color.white;
            Color oldColor = Gizmos.color;
            oldColor.a = pathCurve.color.a;
            Gizmos.color = oldColor;

            // Example: length 2.3 gives floor(4.6) = 4, so ticks are drawn at 0, 0.5, 1, 1.5 and
            // 2. Whole units get full-size ticks and the halves get half-size ones, each converted
            // to progress by dividing by length.
            int linesCount = (int)Mathf.Floor(length * 2f);
            for (i = 0; i <= linesCount; i++)
            {
                rull = i*0.5f;
                if (i % 2 == 0)
                    rulerLineSize = 1 * rulerUnitSize;
                else
                    rulerLineSize = 0.5f * rulerUnitSize;

                startPos = GetPosition(rull / length);
                Gizmos.DrawLine(startPos, startPos + (Vector3.up * rulerLineSize));
            }
        }
    }

    public virtual float GetProgress(float interpolation)
    {
        // Without at least two keys the progress passes through unchanged.
        if (smoothCurve != null && smoothCurve.keys.Length >= 2)
            interpolation = smoothCurve.Evaluate(interpolation);
        return interpolation;
    }

    public virtual Vector3 GetPosition(float interpolation)
    {
        interpolation = GetProgress(interpolation);
        return new Vector3() {
            x = animationCurveX.Evaluate(interpolation),
            y = animationCurveY.Evaluate(interpolation),
            z = animationCurveZ.Evaluate(interpolation) };
    }

    /// <summary>
    /// Key times are cumulative chord length divided by total length, so they run from 0 to 1 and
    /// sit closer together where samples do. Example: samples at x 0, 1 and 3 give times 0, 1/3 and
    /// 1.
    /// </summary>
    public virtual void UpdateCurveData(PathCurve pathCurve)
    {
        int i;
        animationCurveX = new AnimationCurve();
        animationCurveY = new AnimationCurve();
        animationCurveZ = new AnimationCurve();
        xKeys = new Keyframe[0];
        yKeys = new Keyframe[0];
        zKeys = new Keyframe[0];

        float totalLength = 0;
        float percentage = 0;
        float distance = 0;

        for (i = 0; i < pathCurve.data.curveSegmentPoints.Length - 1; i++)
            totalLength += Vector3.Distance(pathCurve.data.curveSegmentPoints[i], pathCurve.data.curveSegmentPoints[i + 1]);

        for (i = 0; i < pathCurve.data.curveSegmentPoints.Length; i++)
        {
            percentage = distance / totalLength;
            xKeys = MergeArrays(xKeys, new Keyframe[] { new Keyframe(percentage, pathCurve.data.curveSegmentPoints[i].x) });
            yKeys = MergeArrays(yKeys, new Keyframe[] { new Keyframe(percentage, pathCurve.data.curveSegmentPoints[i].y) });
            zKeys = MergeArrays(zKeys, new Keyframe[] { new Keyframe(percentage, pathCurve.data.curveSegmentPoints[i].z) });

            if (i < pathCurve.data.curveSegmentPoints.Length - 1)
                distance += Vector3.Distance(pathCurve.data.curveSegmentPoints[i], pathCurve.data.curveSegmentPoints[i + 1]);
            else
                distance = totalLength;
        }

        // Keyframe is a struct, so tangents are set in the arrays before AddKey receives copies.
        SmoothKeys(xKeys);
        SmoothKeys(yKeys);
        SmoothKeys(zKeys);

        for (i = 0; i < xKeys.Length && i < yKeys.Length && i < zKeys.Length; i++)
        {
            animationCurveX.AddKey(xKeys[i]);
            animationCurveY.AddKey(yKeys[i]);
            animationCurveZ.AddKey(zKeys[i]);
        }
    }

    /// <summary>
    /// Sets tangents from neighbouring key slopes. A vertical step gets an infinite
    /// tangent, which AnimationCurve treats as a constant step. With segmentCount above 1 in and
    /// out are averaged, so any infinite side makes the average infinite too.
    /// </summary>
    public virtual void SmoothKeys(Keyframe[] keys)
    {
        int i;
        Vector2 keyframeA;
        Vector2 keyframeB;
        Vector2 keyframeC;
        Vector2 keyframeTmp;

        for (i = 0; i < keys.Length; i++)
        {
            // The first key's in-tangent and the last key's out-tangent keep the Keyframe default
            // of 0, so averaging halves the slope at both ends.
            if (i > 0)
            {
                keyframeA = new Vector2(keys[i - 1].time, keys[i - 1].value);
                keyframeB = new Vector2(keys[i].time, keys[i].value);
                keyframeTmp = keyframeB - keyframeA;

                if (keyframeTmp.x == 0)
                    keys[i].inTangent = Mathf.Infinity;
                else
                    keys[i].inTangent = keyframeTmp.y / keyframeTmp.x;
            }

            if ((i < keys.Length - 1))
            {
                keyframeC = new Vector2(keys[i + 1].time, keys[i + 1].value);
                keyframeB = new Vector2(keys[i].time, keys[i].value);
                keyframeTmp = keyframeC - keyframeB;

                if (keyframeTmp.x == 0)
                    keys[i].outTangent = Mathf.Infinity;
                else
                    keys[i].outTangent = keyframeTmp.y / keyframeTmp.x;
            }

            // Averaging depends on this object's segmentCount field rather than on the number of
            // keys.
            if (segmentCount > 1)
            {
                float average = (keys[i].inTangent + keys[i].outTangent) * .5f;
                keys[i].inTangent = average;
                keys[i].outTangent = average;
            }
        }
    }

    /// <summary>
    /// Returns a new array holding first and then second; appending one element at a time copies
    /// the whole array on each call.
    /// </summary>
    protected static T[] MergeArrays<T>(T[] first, T[] second)
    {
        T[] merged = new T[first.Length + second.Length];
        first.CopyTo(merged, 0);
        second.CopyTo(merged, first.Length);
        return merged;
    }
}
