/*
 * Builds a piecewise cubic Bezier path from anchor positions and turns it into a dense polyline
 * with a normal for each sample. CalculateCurvePoints fills curvePoints and derives two control
 * points per anchor. GetSegmentPoints then samples segmentCount points per span into
 * curveSegmentPoints, optionally passes them through a projector, and splices in a range of
 * another path's samples. It ends by filling curveSegmentNormals according to rotationType.
 * Working values of each step live in protected fields, so one instance carries one computation at
 * a time, and sampling reads whatever control points were computed last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BezierCurveStruct
{
    /// <summary>
    /// Anchors with their computed handles: controlPoint1 lies on the side of the previous anchor
    /// and controlPoint2 on the side of the next, before the anchor's own rotation is applied.
    /// </summary>
    public BezierCurvePointStruct[] curvePoints = new BezierCurvePointStruct[0];
    /// <summary>
    /// Sampled polyline: segmentCount points per span, plus the final anchor on open curves;
    /// projection and the override splice can change its length afterwards.
    /// </summary>
    public Vector3[] curveSegmentPoints = new Vector3[0];
    /// <summary>
    /// Filled only by CalculateNormalsByAnchors; UpdateCurveSegmentNormals reads it only when its
    /// count equals the sample count.
    /// </summary>
    public Vector3[] curveSegmentUps = new Vector3[0];
    /// <summary>
    /// After UpdateCurveSegmentNormals, entry i is the cross product of the segment ending at
    /// sample i and the up vector, left unnormalized.
    /// </summary>
    public Vector3[] curveSegmentNormals = new Vector3[0];
    /// <summary>
    /// Used for both sides of any anchor whose weight pair is exactly zero; each component scales
    /// the handle length on one side.
    /// </summary>
    public float defaultWeight = 0.5f;
    public BezierCurveStructRotationType rotationType = BezierCurveStructRotationType.None;
    /// <summary>
    /// Path whose samples replace this path's samples from overrideIndexFrom onward; the ranges
    /// below are stored by SetSourcePathCurve and applied near the end of GetSegmentPoints.
    /// </summary>
    protected PathCurve sourcePathCurve;
    protected int overrideIndexFrom;
    protected int overrideIndexTo;
    protected int sourceIndexFrom;
    protected int sourceIndexTo;
    /// <summary>
    /// Number of extra source samples beyond the override slots; they are added before or after
    /// this path's samples.
    /// </summary>
    protected int sourceIndexGap;
    protected bool validOverride;
    protected Vector3[] newCurveSegmentPoints = new Vector3[0];
    protected Vector3[] curveSegmentPointsDelta = new Vector3[0];
    protected float curveSegmentLengthSum;
    /// <summary>
    /// Kept from the last sampling call because the normal routines step through the samples in
    /// strides of this size.
    /// </summary>
    protected int segmentCount = 24;
    protected bool loop = false;
    /// <summary>
    /// Scratch values for control-point and sampling math, kept as fields so they hold the last
    /// computed values after a call returns.
    /// </summary>
    protected Vector2 usedWeights;
    protected int nextIndex;
    protected int prevIndex;
    protected Vector3 midPointNext;
    protected Vector3 midPointPrev;
    protected float midDistance;
    protected float nextDistance;
    protected float prevDistance;
    protected float controlDistanceNext;
    protected float controlDistancePrev;
    protected Vector3 midCenterPoint;
    protected Vector3 nextDirection;
    protected Vector3 prevDirection;
    protected Quaternion controlPointRotation;
    protected Vector3 currentPoint;
    protected Vector3 lastPoint;
    protected float thisLerp;
    protected Vector3 point1;
    protected Vector3 point2;
    protected Vector3 point3;
    protected Vector3 point4;
    protected Vector3 midPoint1;
    protected Vector3 midPoint2;
    protected Vector3 midPoint3;
    protected Vector3 centerPoint1;
    protected Vector3 centerPoint2;
    protected Vector3 segmentVector;
    protected Vector3 facingDirection;
    protected PathCurveProjector pathCurveProjector;

    /// <summary>
    /// Only stores the arguments; the next GetSegmentPoints call checks that both ranges are
    /// ordered and non-negative and that the source range is at least as long before splicing.
    /// </summary>
    public virtual void SetSourcePathCurve(PathCurve _sourcePathCurve, int _overrideIndexFrom, int _overrideIndexTo, int _sourceIndexFrom, int _sourceIndexTo)
    {
        sourcePathCurve = _sourcePathCurve;
        overrideIndexFrom = _overrideIndexFrom;
        overrideIndexTo = _overrideIndexTo;
        sourceIndexFrom = _sourceIndexFrom;
        sourceIndexTo = _sourceIndexTo;
    }

    /// <summary>
    /// Recomputes handles for the existing anchors without changing their positions.
    /// </summary>
    public virtual void CalculateCurvePoints()
    {
        CalculateControlPoints();
    }

    public virtual void CalculateControlPoints()
    {
        CalculateControlPoints(curvePoints);
    }

    /// <summary>
    /// Sums straight distances between consecutive samples, so it measures the polyline rather than
    /// the exact curve; fewer than two samples give 0. The result is also cached in
    /// curveSegmentLengthSum.
    /// </summary>
    public virtual float GetCurveSegmentLengthSum()
    {
        int i;
        curveSegmentLengthSum = 0;
        for (i = 0; i < curveSegmentPoints.Length - 1; i++)
        {
            float dist = Vector3.Distance(curveSegmentPoints[i], curveSegmentPoints[i + 1]);
            curveSegmentLengthSum += dist;
        }
        return curveSegmentLengthSum;
    }

    /// <summary>
    /// Treats the anchors as closed: the first anchor's previous neighbour is the last one and vice
    /// versa, and open ends are flattened later in GetSegmentPoints. The handles lie along the line
    /// joining the midpoints of the two adjoining spans. The midpoint distance is split between the
    /// two handles in proportion to the adjacent span lengths, then scaled by the weights.
    /// </summary>
    public virtual void CalculateControlPoints(BezierCurvePointStruct[] curvePoints)
    {
        int i;
        for (i = 0; i < curvePoints.Length; i++)
        {
            usedWeights = curvePoints[i].weights;
            // Only an exact zero pair counts as unset; a pair with a single zero component is kept
            // and gives a zero-length handle on that side.
            if (usedWeights == Vector2.zero)
                usedWeights = new Vector2(defaultWeight, defaultWeight);

            nextIndex = i + 1;
            prevIndex = i - 1;

            if (nextIndex >= curvePoints.Length)
                nextIndex = 0;
            if (prevIndex < 0)
                prevIndex = curvePoints.Length - 1;

            // midways
            midPointNext = Vector3.Lerp(curvePoints[i].anchorPosition, curvePoints[nextIndex].anchorPosition, 0.5f);
            midPointPrev = Vector3.Lerp(curvePoints[i].anchorPosition, curvePoints[prevIndex].anchorPosition, 0.5f);
            // distance to neighbours
            midDistance = Vector3.Distance(midPointNext, midPointPrev);
            nextDistance = Vector3.Distance(curvePoints[i].anchorPosition, curvePoints[nextIndex].anchorPosition);
            prevDistance = Vector3.Distance(curvePoints[i].anchorPosition, curvePoints[prevIndex].anchorPosition);
            // distance to control points
            controlDistanceNext = nextDistance * midDistance / (nextDistance + prevDistance) * usedWeights.x;
            controlDistancePrev = prevDistance * midDistance / (nextDistance + prevDistance) * usedWeights.y;

            // normals
            midCenterPoint = Vector3.Lerp(midPointNext, midPointPrev, 0.5f);
            // Both directions start from the center of the two midpoints, so they point opposite
            // ways and the handles stay collinear through the anchor.
            nextDirection = midPointNext - midCenterPoint;
            prevDirection = midPointPrev - midCenterPoint;

            // points
            controlPointRotation = Quaternion.Euler(curvePoints[i].rotation);
            curvePoints[i].controlPoint2 = curvePoints[i].anchorPosition + controlPointRotation * nextDirection.normalized * controlDistanceNext;
            curvePoints[i].controlPoint1 = curvePoints[i].anchorPosition + controlPointRotation * prevDirection.normalized * controlDistancePrev;
        }
    }

    public virtual void CalculateCurvePoints(Transform[] pathPoints)
    {
        // An all-zero weights array makes every anchor use defaultWeight.
        CalculateCurvePoints(pathPoints, new Vector2[pathPoints.Length]);
    }

    /// <summary>
    /// Reads the transforms' world positions once, so later moves need another call; weights needs
    /// at least one entry per transform, because each one is indexed by position.
    /// </summary>
    public virtual void CalculateCurvePoints(Transform[] pathPoints, Vector2[] weights)
    {
        Vector3[] pathPointPositions = new Vector3[0];
        int i;
        for (i = 0; i < pathPoints.Length; i++)
            pathPointPositions = MergeArrays(pathPointPositions, new Vector3[] { pathPoints[i].position });
        CalculateCurvePoints(pathPointPositions, weights);
    }

    /// <summary>
    /// The weights argument is copied into the new points; zero entries fall back to defaultWeight.
    /// </summary>
    public virtual void CalculateCurvePoints(Vector3[] pathPointPositions, Vector2[] weights)
    {
        int i;
        // Replaces the whole array, so earlier points and their handles are discarded.
        curvePoints = new BezierCurvePointStruct[pathPointPositions.Length];
        for (i = 0; i < pathPointPositions.Length; i++)
        {
            curvePoints[i] = new BezierCurvePointStruct();
            curvePoints[i].anchorPosition = pathPointPositions[i];
            curvePoints[i].weights = weights[i];
        }
        CalculateControlPoints(curvePoints);
    }

    public virtual void GetSegmentPoints()
    {
        GetSegmentPoints(segmentCount);
    }

    public virtual void GetSegmentPoints(int _segmentCount)
    {
        GetSegmentPoints(_segmentCount, false);
    }

    public virtual void GetSegmentPoints(bool _loop)
    {
        GetSegmentPoints(segmentCount, _loop);
    }

    /// <summary>
    /// Rebuilds curveSegmentPoints from scratch. With n anchors, an open curve gives
    /// (n-1)*segmentCount samples plus the last anchor, and a loop gives n*segmentCount samples.
    /// Example: 4 anchors at 24 per span give 73 samples open and 96 looped, before any projection
    /// or splice.
    /// </summary>
    public virtual void GetSegmentPoints(int _segmentCount, bool _loop)
    {
        segmentCount = _segmentCount;
        loop = _loop;

        int i;
        nextIndex = 0;
        curveSegmentPoints = new Vector3[0];
        currentPoint = Vector3.zero;
        lastPoint = Vector3.zero;

        if (curvePoints.Length > 0)
        {
            for (i = 0; i < curvePoints.Length; i++)
            {
                nextIndex = i + 1;
                if (nextIndex >= curvePoints.Length)
                {
                    if (loop)
                        nextIndex = 0;
                    else
                    {
                        curveSegmentPoints = MergeArrays(curveSegmentPoints, new Vector3[] { curvePoints[i].anchorPosition });
                        break;
                    }
                }

                // Clamping prevents a division by zero in thisLerp; the clamped value is also kept
                // for the normal routines.
                if (segmentCount < 1)
                    segmentCount = 1;

                int j;
                for (j = 0; j < segmentCount; j++)
                {
                    // t runs from 0 up to but not including 1, so each span leaves out its end
                    // anchor, which the next span or the closing append supplies.
                    thisLerp = (j + 0f) / segmentCount;

                    point1 = curvePoints[i].anchorPosition;
                    point2 = curvePoints[i].controlPoint2;
                    point3 = curvePoints[nextIndex].controlPoint1;
                    point4 = curvePoints[nextIndex].anchorPosition;

                    // On an open curve the first and last spans lack a real outer neighbour, so
                    // their outer handle is moved to the midpoint toward the other handle. With
                    // exactly two anchors, both rules apply to the same span.
                    if (!loop)
                    {
                        if (i == 0)
                            point2 = Vector3.Lerp(point1, point3, 0.5f);
                        if (i == curvePoints.Length - 2)
                            point3 = Vector3.Lerp(point2, point4, 0.5f);
                    }

                    // De Casteljau evaluation: three levels of linear interpolation give the cubic
                    // Bezier point at thisLerp.
                    midPoint1 = Vector3.Lerp(point1, point2, thisLerp);
                    midPoint2 = Vector3.Lerp(point2, point3, thisLerp);
                    midPoint3 = Vector3.Lerp(point3, point4, thisLerp);

                    centerPoint1 = Vector3.Lerp(midPoint1, midPoint2, thisLerp);
                    centerPoint2 = Vector3.Lerp(midPoint2, midPoint3, thisLerp);

                    currentPoint = Vector3.Lerp(centerPoint1, centerPoint2, thisLerp);

                    curveSegmentPoints = MergeArrays(curveSegmentPoints, new Vector3[] { currentPoint });

                    lastPoint = currentPoint;
                }
            }
        }

        // Walking backwards, a sample exactly at the origin is replaced by extrapolating from the
        // two samples after it; the last two samples are not checked. Example: following samples
        // at (2,0,0) and (3,0,0) give (1,0,0).
        for (i = curveSegmentPoints.Length - 3; i >= 0; i--)
            if (curveSegmentPoints[i] == Vector3.zero)
                curveSegmentPoints[i] = curveSegmentPoints[i + 1] + curveSegmentPoints[i + 1] - curveSegmentPoints[i + 2];

        // pathCurveProjector
        if (pathCurveProjector && pathCurveProjector.enabled)
            curveSegmentPoints = pathCurveProjector.ProjectPath(curveSegmentPoints);

        // pathOverride
        if (sourcePathCurve != null)
        {
            // A usable pair of ranges splices source samples in; otherwise the override range is
            // cut out of this path below.
            validOverride = false;
            if (overrideIndexFrom > -1 && overrideIndexTo >= overrideIndexFrom)
            {
                if (sourceIndexFrom > -1 && sourceIndexTo >= sourceIndexFrom)
                {
                    if (overrideIndexTo - overrideIndexFrom <= sourceIndexTo - sourceIndexFrom)
                    {
                        validOverride = true;
                        // Example: override 0..10 and source 5..20 give a gap of 15 - 10 = 5.
                        sourceIndexGap = sourceIndexTo - sourceIndexFrom - (overrideIndexTo - overrideIndexFrom);

                        // When the override starts at sample 0, the copied samples come from the
                        // end of the source range after skipping the gap; otherwise they come from
                        // its start. Only overrideIndexTo - overrideIndexFrom samples are written.
                        // In the example above, source 10..19 lands on samples 0..9.
                        if (overrideIndexFrom == 0)
                            for (i = 0; i < overrideIndexTo - overrideIndexFrom; i++)
                                curveSegmentPoints[overrideIndexFrom + i] = sourcePathCurve.data.curveSegmentPoints[sourceIndexGap + sourceIndexFrom + i];
                        else
                            for (i = 0; i < overrideIndexTo - overrideIndexFrom; i++)
                                curveSegmentPoints[overrideIndexFrom + i] = sourcePathCurve.data.curveSegmentPoints[sourceIndexFrom + i];

                        // check if curve is longer than override curve and bridge points
                        if (sourceIndexGap > 0)
                        {
                            // The leftover source samples go before this path when the override
                            // starts at 0 and after it otherwise, growing it by sourceIndexGap; in
                            // the example, source 5..9 is placed in front.
                            newCurveSegmentPoints = new Vector3[0];
                            curveSegmentPointsDelta = new Vector3[0];

                            for (i = 0; i < curveSegmentPoints.Length; i++)
                                newCurveSegmentPoints = MergeArrays(newCurveSegmentPoints, new Vector3[] { curveSegmentPoints[i] });
                            if (overrideIndexFrom == 0)
                            {
                                for (i = 0; i < sourceIndexGap; i++)
                                    curveSegmentPointsDelta = MergeArrays(curveSegmentPointsDelta, new Vector3[] { sourcePathCurve.data.curveSegmentPoints[sourceIndexFrom + i] });
                                curveSegmentPoints = MergeArrays(curveSegmentPointsDelta, newCurveSegmentPoints);
                            }
                            else
                            {
                                for (i = 0; i < sourceIndexGap; i++)
                                    curveSegmentPointsDelta = MergeArrays(curveSegmentPointsDelta, new Vector3[] { sourcePathCurve.data.curveSegmentPoints[sourceIndexFrom + (overrideIndexTo - overrideIndexFrom) + i] });
                                curveSegmentPoints = MergeArrays(newCurveSegmentPoints, curveSegmentPointsDelta);
                            }
                        }
                    }
                }
            }
            // Unusable ranges remove samples instead: indices 0..overrideIndexTo-1 when the
            // override starts at 0, otherwise overrideIndexFrom+1..overrideIndexTo.
            if (!validOverride)
            {
                newCurveSegmentPoints = new Vector3[0];

                for (i = 0; i < curveSegmentPoints.Length; i++)
                    if (overrideIndexFrom == 0)
                    {
                        if (i < overrideIndexFrom || i >= overrideIndexTo)
                            newCurveSegmentPoints = MergeArrays(newCurveSegmentPoints, new Vector3[] { curveSegmentPoints[i] });
                    }
                    else if (i <= overrideIndexFrom || i > overrideIndexTo)
                        newCurveSegmentPoints = MergeArrays(newCurveSegmentPoints, new Vector3[] { curveSegmentPoints[i] });
                curveSegmentPoints = newCurveSegmentPoints;
            }
        }

        // RotateAnchors reads the normals, so they are computed first; RotateNormals takes its ups
        // from the anchor rotations instead. A value outside these three leaves the normals from
        // the previous call.
        if (rotationType == BezierCurveStructRotationType.RotateAnchors)
        {
            CalculateNormals();
            RotateAnchors();
        }
        else if (rotationType == BezierCurveStructRotationType.RotateNormals)
            CalculateNormalsByAnchors();
        else if (rotationType == BezierCurveStructRotationType.None)
            CalculateNormals();
    }

    /// <summary>
    /// Expects the samples laid out segmentCount per span in anchor order, as sampling produces
    /// them. Within each span the up vector is a rotation blended between the two anchors by the
    /// fraction of span length covered. The twist therefore follows distance along the span rather
    /// than the curve parameter.
    /// </summary>
    public virtual void CalculateNormalsByAnchors()
    {
        int i;
        int j;
        curveSegmentNormals = new Vector3[0];
        curveSegmentUps = new Vector3[0];
        int iterator;
        if (loop)
            iterator = curvePoints.Length;
        else
            iterator = curvePoints.Length - 1;

        for (i = 0; i < iterator; i++)
        {
            int thisAnchor = i;
            int nextAnchor = i + 1;

            if (nextAnchor >= curvePoints.Length)
                nextAnchor = 0;

            // Example: with segmentCount 24, span 2 covers samples 48..71.
            int curveFrom = i * segmentCount;
            int curveTo = curveFrom + segmentCount;

            float[] segmentDistances = new float[0];
            float distanceSum = 0;
            for (j = curveFrom; j < curveTo; j++)
            {
                int j1 = j;
                int j2 = j + 1;
                // The last step of a looped curve wraps to sample 0.
                if (j2 >= curveSegmentPoints.Length)
                    j2 = 0;
                float dist = Vector3.Distance(curveSegmentPoints[j1], curveSegmentPoints[j2]);
                segmentDistances = MergeArrays(segmentDistances, new float[] { dist });
                distanceSum += dist;
            }
            int counter = 0;
            float localSum = 0;
            float localPercentage = 0;
            for (j = curveFrom; j < curveTo; j++)
            {
                localSum += segmentDistances[counter];
                // The fraction includes the current step: with 24 equal steps the first sample
                // gets 1/24 and the last gets 1.
                localPercentage = localSum / distanceSum;
                Quaternion rot = Quaternion.Lerp(curvePoints[thisAnchor].anchor.transform.rotation, curvePoints[nextAnchor].anchor.transform.rotation, localPercentage);
                // These normals are replaced by UpdateCurveSegmentNormals, which keeps only the
                // ups.
                Vector3 fwd = rot * -Vector3.forward;
                Vector3 ups = rot * Vector3.up;
                curveSegmentNormals = MergeArrays(curveSegmentNormals, new Vector3[] { fwd });
                curveSegmentUps = MergeArrays(curveSegmentUps, new Vector3[] { ups });
                counter++;
            }
        }
        // Pads both arrays with their last entry, for example for the closing anchor sample of an
        // open curve, so the ups match the sample count and are used.
        for (i = curveSegmentNormals.Length; i < curveSegmentPoints.Length; i++)
        {
            curveSegmentNormals = MergeArrays(curveSegmentNormals, new Vector3[] { curveSegmentNormals[curveSegmentNormals.Length - 1] });
            curveSegmentUps = MergeArrays(curveSegmentUps, new Vector3[] { curveSegmentUps[curveSegmentUps.Length - 1] });
        }
        UpdateCurveSegmentNormals();
    }

    /// <summary>
    /// Clearing the ups makes UpdateCurveSegmentNormals derive them from the curve's bend.
    /// </summary>
    public virtual void CalculateNormals()
    {
        curveSegmentUps = new Vector3[0];
        UpdateCurveSegmentNormals();
    }

    /// <summary>
    /// Normal i belongs to the segment ending at sample i. The loop starts at 1, so the array is
    /// one short until the final append. Ups come from curveSegmentUps when it matches the sample
    /// count; otherwise they come from chords reaching segmentCount samples back and ahead.
    /// </summary>
    public virtual void UpdateCurveSegmentNormals()
    {
        int i;
        curveSegmentNormals = new Vector3[0];
        segmentVector = Vector3.zero;
        facingDirection = Vector3.zero;
        Vector3 up = Vector3.up;

        for (i = 1; i < curveSegmentPoints.Length; i++)
        {
            // The final sample keeps the up found for the sample before it.
            if (i < curveSegmentPoints.Length - 1)
            {
                // Example: with segmentCount 24 on an open curve, sample 10 uses samples 0 and 34;
                // on a loop the back index wraps to the end instead.
                int i1 = i - segmentCount;
                int i2 = i + segmentCount;
                if (i1 < 0)
                    if (loop)
                        i1 += curveSegmentPoints.Length;
                    else
                        i1 = 0;
                if (i2 >= curveSegmentPoints.Length)
                    if (loop)
                        i2 -= curveSegmentPoints.Length;
                    else
                        i2 = curveSegmentPoints.Length - 1;

                if (curveSegmentUps.Length == curveSegmentPoints.Length)
                    up = curveSegmentUps[i];
                else
                {
                    Vector3 forwardToBack = curveSegmentPoints[i1] - curveSegmentPoints[i2];
                    Vector3 bend = Vector3.Cross(forwardToBack, curveSegmentPoints[i] - curveSegmentPoints[i2]).normalized;
                    // Straight stretches span no plane; they keep the previous up.
                    if (bend != Vector3.zero)
                        up = bend;

                    // Flips up when its negation is closer to world up, keeping every derived up
                    // on the world-up side.
                    if (Vector3.Distance(up, Vector3.up) > Vector3.Distance(-up, Vector3.up))
                        up *= -1;
                }
            }

            segmentVector = curveSegmentPoints[i] - curveSegmentPoints[i - 1];

            if (segmentVector != Vector3.zero)
            {
                // The length of this sideways vector grows with the segment length and with how
                // perpendicular the segment is to up.
                facingDirection = Vector3.Cross(segmentVector, up);

                curveSegmentNormals = MergeArrays(curveSegmentNormals, new Vector3[] { facingDirection });
            }
            else
                curveSegmentNormals = MergeArrays(curveSegmentNormals, new Vector3[] { Vector3.zero });
        }

        // Same backward extrapolation as for the samples, filling normals of zero-length segments.
        for (i = curveSegmentNormals.Length - 3; i >= 0; i--)
            if (curveSegmentNormals[i] == Vector3.zero)
                curveSegmentNormals[i] = curveSegmentNormals[i + 1] + curveSegmentNormals[i + 1] - curveSegmentNormals[i + 2];

        // A loop appends one normal computed toward sample 0 with the last up; an open curve
        // repeats the last normal. Either way the count then matches the sample count.
        if (loop)
        {
            segmentVector = curveSegmentPoints[0] - curveSegmentPoints[curveSegmentNormals.Length - 1];

            facingDirection = Vector3.Cross(segmentVector, up);
            curveSegmentNormals = MergeArrays(curveSegmentNormals, new Vector3[] { facingDirection });
        }
        else if (curveSegmentNormals.Length > 0)
            curveSegmentNormals = MergeArrays(curveSegmentNormals, new Vector3[] { curveSegmentNormals[curveSegmentNormals.Length - 1] });
    }

    /// <summary>
    /// Turns each anchor to face along the normal of its nearest sample. That normal is flipped to
    /// within 90 degrees of the anchor's current forward, so the anchor keeps its facing side. The
    /// up is the cross of the local segment and the normal, flipped toward world up.
    /// </summary>
    public virtual void RotateAnchors()
    {
        for (int i = 0; i < curvePoints.Length; i++)
        {
            int thisNormalIndex = GetClosestNormalIndex(curvePoints[i].anchor.position);
            float dist = 0;

            if (thisNormalIndex > -1)
            {
                Vector3 normalDirection = curveSegmentNormals[thisNormalIndex];
                int idx1 = thisNormalIndex;
                int idx2 = thisNormalIndex + 1;

                // At the end of an open curve the last segment is used instead of wrapping.
                if (idx2 > curveSegmentPoints.Length - 1)
                    if (loop)
                        idx2 = 0;
                    else
                    {
                        idx1 = curveSegmentPoints.Length - 2;
                        idx2 = curveSegmentPoints.Length - 1;
                    }

                dist = Vector3.Distance(curveSegmentPoints[idx2], curveSegmentPoints[idx1]);
                Vector3 segmentDirection = curveSegmentPoints[idx2] - curveSegmentPoints[idx1];

                if (!(Vector3.Angle(normalDirection, curvePoints[i].anchor.forward) <= 90))
                    normalDirection *= -1;

                Vector3 crossUp = Vector3.Cross(segmentDirection, normalDirection);
                if (!(Vector3.Angle(crossUp, Vector3.up) <= 90))
                    crossUp *= -1;

                // A cross product is perpendicular to its second operand, so the two are equal
                // only when both are zero; the anchor then keeps its rotation.
                if (normalDirection != crossUp)
                {
                    Quaternion lookRotation = Quaternion.LookRotation(normalDirection, crossUp);
                    curvePoints[i].anchor.rotation = lookRotation;
                }
            }

            // Editor debug line along the anchor's forward, twice the local segment length long;
            // its length is zero when no sample was found.
            Debug.DrawLine(curvePoints[i].anchor.position, curvePoints[i].anchor.position + curvePoints[i].anchor.forward * dist * 2, Color.blue);
        }
    }

    /// <summary>
    /// Linear search for the sample nearest to the position, returning early on an exact hit;
    /// returns -1 only when there are no samples.
    /// </summary>
    public virtual int GetClosestNormalIndex(Vector3 segmentPosition)
    {
        int i;
        float distance = Mathf.Infinity;
        int closestIndex = -1;

        for (i = 0; i < curveSegmentPoints.Length; i++)
        {
            float dist = Vector3.Distance(segmentPosition, curveSegmentPoints[i]);
            if (dist == 0)
                return i;
            if (dist < distance)
            {
                distance = dist;
                closestIndex = i;
            }
        }
        return closestIndex > -1 ? closestIndex : -1;
    }

    public virtual void SetPathCurveProjector(PathCurveProjector _pathCurveProjector)
    {
        pathCurveProjector = _pathCurveProjector;
    }

    /// <summary>
    /// Returns a new array holding first and then second; appending one element at a time through
    /// it copies the whole array on each call.
    /// </summary>
    protected static T[] MergeArrays<T>(T[] first, T[] second)
    {
        T[] merged = new T[first.Length + second.Length];
        first.CopyTo(merged, 0);
        second.CopyTo(merged, first.Length);
        return merged;
    }
}
