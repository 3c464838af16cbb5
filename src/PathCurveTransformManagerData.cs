/*
 * Holds the cameras, camera and target transforms, and path curves that describe a transition from
 * one camera to another, and keeps those curves in step every frame. The Set methods move an
 * override transform, creating a child GameObject only when the requested pose differs from the
 * camera's own. The getter methods return that override, or else fall back to a camera's transform
 * or target. Update finds a PathCurveTransformManager, copies shape data from each pair's
 * reference point to its paired point and asks the manager to align them, then shares one
 * smoothing curve and one length across the curves. GetCurveSpeedStat builds a debug string of
 * normalised path lengths.
 */
using System;
using UnityEngine;

[Serializable]
public class PathCurveTransformManagerData : MonoBehaviour
{
    public kCameraControl fromCamera;
    public Transform fromCameraTransform;
    public Transform fromCameraTarget;
    public kCameraControl toCamera;
    public Transform toCameraTransform;
    public Transform toCameraTarget;
    
    public Transform fromVirtualCameraTransform;
    public Transform fromVirtualCameraTargetTransform;
    public Transform toVirtualCameraTransform;
    public Transform toVirtualCameraTargetTransform;
    
    public PathCurve fromCameraPathCurve;
    public PathCurve fromTargetPathCurve;
    public PathCurve toCameraPathCurve;
    public PathCurve toTargetPathCurve;

    public PathCurve singleCameraPathCurve;
    public PathCurve singleTargetPathCurve;

    public PathCurveTransformManagerPointPairData[] pathCurvePointPairs = new PathCurveTransformManagerPointPairData[0];

    public bool initialize;
    public bool setup;

    public PathCurveTransformManager pathCurveTransformManager;

    public AnimationCurve directionUpSmoothCurve;

    public TransitionFadeSettings fadeSettings = new TransitionFadeSettings();

    public AnimationCurve interpolationSmoothCurve;
    public float length = 0;

    private PathCurvePoint referencePathPoint;
    private PathCurvePoint alignPathPoint;
    private Transform referencePathPointTarget;
    private Transform alignPathPointTarget;

    /// <summary>
    /// Pushes one ruler unit size into the interpolation settings of every assigned curve;
    /// unassigned curves are skipped.
    /// </summary>
    public virtual void SetRulerUnitSize(float rulerUnitSize)
	{
		if(fromCameraPathCurve) fromCameraPathCurve.interpolation.rulerUnitSize = rulerUnitSize;
		if(fromTargetPathCurve) fromTargetPathCurve.interpolation.rulerUnitSize = rulerUnitSize;
		if(toCameraPathCurve) toCameraPathCurve.interpolation.rulerUnitSize = rulerUnitSize;
		if(toTargetPathCurve) toTargetPathCurve.interpolation.rulerUnitSize = rulerUnitSize;
		if(singleCameraPathCurve) singleCameraPathCurve.interpolation.rulerUnitSize = rulerUnitSize;
		if(singleTargetPathCurve) singleTargetPathCurve.interpolation.rulerUnitSize = rulerUnitSize;
	}

    /// <summary>
    /// An existing override is simply moved. Otherwise one is created only when the pose differs
    /// from the from camera's own transform. An identity rotation counts as "no rotation given", so
    /// in that case only a position change creates the object. The new object is parented to this
    /// component. fromCamera is read without a check here, so it must be assigned whenever
    /// fromCameraTransform is empty.
    /// </summary>
    public virtual void SetFromCameraTransform(Vector3 position, Quaternion rotation)
	{
		if(fromCameraTransform)
		{
			fromCameraTransform.position = position;
			fromCameraTransform.rotation = rotation; 
		}
		else if(fromCamera.transform.position != position || (rotation != Quaternion.identity && fromCamera.transform.rotation != rotation))
		{
			GameObject g = new GameObject("fromCameraTransform");
			g.transform.parent = transform;
			g.transform.position = position;
			g.transform.rotation = rotation;
			fromCameraTransform = g.transform;
		}
	}

    /// <summary>
    /// Same pattern as SetFromCameraTransform, compared against the to camera's transform.
    /// </summary>
    public virtual void SetToCameraTransform(Vector3 position, Quaternion rotation)
	{
		if(toCameraTransform)
		{
			toCameraTransform.position = position;
			toCameraTransform.rotation = rotation; 
		}
		else if(toCamera.transform.position != position || (rotation != Quaternion.identity && toCamera.transform.rotation != rotation))
		{
			GameObject g = new GameObject("toCameraTransform");
			g.transform.parent = transform;
			g.transform.position = position;
			g.transform.rotation = rotation;
			toCameraTransform = g.transform;
		}
	}

    /// <summary>
    /// Same pattern, compared against fromCamera.target instead of the camera transform.
    /// </summary>
    public virtual void SetFromCameraTarget(Vector3 position, Quaternion rotation)
	{
		if(fromCameraTarget)
		{
			fromCameraTarget.position = position;
			fromCameraTarget.rotation = rotation;
		}
		else if(fromCamera.target.position != position || (rotation != Quaternion.identity && fromCamera.target.rotation != rotation))
		{
			GameObject g = new GameObject("fromCameraTarget");
			g.transform.parent = transform;
			g.transform.position = position;
			g.transform.rotation = rotation;
			fromCameraTarget = g.transform;
		}
	}

    /// <summary>
    /// Same pattern, compared against toCamera.target.
    /// </summary>
    public virtual void SetToCameraTarget(Vector3 position, Quaternion rotation)
	{
		if(toCameraTarget)
		{
			toCameraTarget.position = position;
			toCameraTarget.rotation = rotation; 
		}
		else if(toCamera.target.position != position || (rotation != Quaternion.identity && toCamera.target.rotation != rotation))
		{
			GameObject g = new GameObject("toCameraTarget");
			g.transform.parent = transform;
			g.transform.position = position;
			g.transform.rotation = rotation;
			toCameraTarget = g.transform;
		}
	}

    /// <summary>
    /// Returns the override if set, else the from camera's transform, else null; Unity's bool
    /// conversion also treats destroyed objects as missing.
    /// </summary>
    public virtual Transform FromCameraTransform()
	{
		return fromCameraTransform ? fromCameraTransform : fromCamera ? fromCamera.transform : null;
	}

    public virtual Transform ToCameraTransform()
	{
		return toCameraTransform ? toCameraTransform : toCamera ? toCamera.transform : null;
	}

    public virtual Transform FromCameraTarget()
	{
		return fromCameraTarget ? fromCameraTarget : fromCamera ? fromCamera.target : null;
	}

    public virtual Transform ToCameraTarget()
	{
		return toCameraTarget ? toCameraTarget : toCamera ? toCamera.target : null;
	}

    /// <summary>
    /// The virtual from side falls back to the to camera, and the virtual to side below falls back
    /// to the from camera, crossing the pairing used by the non-virtual getters.
    /// </summary>
    public virtual Transform FromVirtualCameraTransform()
	{
		return fromVirtualCameraTransform ? fromVirtualCameraTransform : toCamera ? toCamera.transform : null;
	}

    public virtual Transform FromVirtualCameraTargetTransform()
	{
		return fromVirtualCameraTargetTransform ? fromVirtualCameraTargetTransform :toCamera ? toCamera.target : null;
	}

    public virtual Transform ToVirtualCameraTransform()
	{
		return toVirtualCameraTransform ? toVirtualCameraTransform : fromCamera ? fromCamera.transform : null;
	}

    public virtual Transform ToVirtualCameraTargetTransform()
	{
		return toVirtualCameraTargetTransform ? toVirtualCameraTargetTransform : fromCamera ? fromCamera.target : null;
	}

    /// <summary>
    /// For each camera curve, sums the distances between consecutive sampled points, divides by the
    /// mean camera-to-target distance at the two ends, then divides by the interpolation length,
    /// and rounds down to two decimals. Example: a path of 20 units, with ends 4 and 6 units from
    /// the target (mean 5) and length 2, gives 20/5/2 = 4. Target curves are read without checks,
    /// so the matching target curve must be assigned and every points array must be non-empty. The
    /// shared length is appended in every case.
    /// </summary>
    public virtual string GetCurveSpeedStat()
	{
		string n = string.Empty;
		float d = 0;
		float d1 = 0;
		float d2 = 0;
		// The two-curve setup takes precedence over the single curve when both are assigned.
		if(fromCameraPathCurve && toCameraPathCurve)
		{
			float fromSegmentMagnitude = 0;
			for(int i = 0; i < fromCameraPathCurve.data.curveSegmentPoints.Length - 1; ++i)
			fromSegmentMagnitude += Vector3.Distance(fromCameraPathCurve.data.curveSegmentPoints[i],fromCameraPathCurve.data.curveSegmentPoints[i + 1]);
			
			d1 = Vector3.Distance(fromCameraPathCurve.data.curveSegmentPoints[0], fromTargetPathCurve.data.curveSegmentPoints[0]);
			d2 = Vector3.Distance(fromCameraPathCurve.data.curveSegmentPoints[fromCameraPathCurve.data.curveSegmentPoints.Length - 1], fromTargetPathCurve.data.curveSegmentPoints[fromTargetPathCurve.data.curveSegmentPoints.Length - 1]);
			d = (d1 + d2) * 0.5f;
			fromSegmentMagnitude /= d;
			
			float toSegmentMagnitude = 0;
			for(int i = 0; i < toCameraPathCurve.data.curveSegmentPoints.Length - 1; ++i)
			toSegmentMagnitude += Vector3.Distance(toCameraPathCurve.data.curveSegmentPoints[i],toCameraPathCurve.data.curveSegmentPoints[i + 1]);
			
			d1 = Vector3.Distance(toCameraPathCurve.data.curveSegmentPoints[0], toTargetPathCurve.data.curveSegmentPoints[0]);
			d2 = Vector3.Distance(toCameraPathCurve.data.curveSegmentPoints[toCameraPathCurve.data.curveSegmentPoints.Length - 1], toTargetPathCurve.data.curveSegmentPoints[toTargetPathCurve.data.curveSegmentPoints.Length - 1]);
			d = (d1 + d2) * 0.5f;
			toSegmentMagnitude /= d;
			
			n = "[ " + RoundFloat(fromSegmentMagnitude / fromCameraPathCurve.interpolation.length) + " / " + RoundFloat(toSegmentMagnitude / toCameraPathCurve.interpolation.length) + " ]";
		}
		else if(singleCameraPathCurve)
		{
			float fromSegmentMagnitude = 0;
			for(int i = 0; i < singleCameraPathCurve.data.curveSegmentPoints.Length - 1; ++i)
			fromSegmentMagnitude += Vector3.Distance(singleCameraPathCurve.data.curveSegmentPoints[i],singleCameraPathCurve.data.curveSegmentPoints[i + 1]);
			
			d1 = Vector3.Distance(singleCameraPathCurve.data.curveSegmentPoints[0], singleTargetPathCurve.data.curveSegmentPoints[0]);
			d2 = Vector3.Distance(singleCameraPathCurve.data.curveSegmentPoints[singleCameraPathCurve.data.curveSegmentPoints.Length - 1], singleTargetPathCurve.data.curveSegmentPoints[singleTargetPathCurve.data.curveSegmentPoints.Length - 1]);
			d = (d1 + d2) * 0.5f;
			fromSegmentMagnitude /= d;
			
			n = "[ " + RoundFloat(fromSegmentMagnitude / singleCameraPathCurve.interpolation.length)+ " ]";
		}
		return n + " " + length;
	}

    /// <summary>
    /// Rounds toward negative infinity at two decimals, so 1.239 becomes 1.23 and -1.231 becomes
    /// -1.24.
    /// </summary>
    public virtual float RoundFloat(float f)
	{
		float r = 100;
		return Mathf.Floor(f * r) / r;
	}

    /// <summary>
    /// Runs every frame, but all work is skipped until both cameras, both of their targets and a
    /// manager are present.
    /// </summary>
    public virtual void Update()
	{
		UpdateReferences();
		if(fromCamera && fromCamera.target && toCamera && toCamera.target && pathCurveTransformManager)
		{
			for(int i = 0; i < pathCurvePointPairs.Length; ++i)
			{
				// Pairs with any missing point, or with reference None, are skipped.
				if(pathCurvePointPairs[i].fromCameraPathPoint && pathCurvePointPairs[i].fromTargetPathPoint && pathCurvePointPairs[i].toCameraPathPoint && pathCurvePointPairs[i].toTargetPathPoint && pathCurvePointPairs[i].referencePoint != PathCurveTransformManagerPointPairReference.None)
				{
					int disPlacementDirection = 0;
					
					if(pathCurvePointPairs[i].referencePoint == PathCurveTransformManagerPointPairReference.From)
					{
						referencePathPoint = pathCurvePointPairs[i].fromCameraPathPoint;
						referencePathPointTarget = pathCurvePointPairs[i].fromTargetPathPoint.transform;
						alignPathPoint = pathCurvePointPairs[i].toCameraPathPoint;
						alignPathPointTarget = pathCurvePointPairs[i].toTargetPathPoint.transform;
						
						// The direction is -1 when the from side leads and +1 when the to side
						// leads; it is passed to AlignTransform with the four transforms.
						disPlacementDirection = -1;
					}
					
					if(pathCurvePointPairs[i].referencePoint == PathCurveTransformManagerPointPairReference.To)
					{
						referencePathPoint = pathCurvePointPairs[i].toCameraPathPoint;
						referencePathPointTarget = pathCurvePointPairs[i].toTargetPathPoint.transform;
						alignPathPoint = pathCurvePointPairs[i].fromCameraPathPoint;
						alignPathPointTarget = pathCurvePointPairs[i].fromTargetPathPoint.transform;
						
						disPlacementDirection = 1;
					}

					// Before alignment, the align point copies the reference point's weights and
					// rotation, so both curves share the same shape data at this pair.
					alignPathPoint.data.weights = referencePathPoint.data.weights;
					alignPathPoint.data.rotation = referencePathPoint.data.rotation;

					pathCurveTransformManager.AlignTransform(disPlacementDirection, this, referencePathPoint.transform, referencePathPointTarget, alignPathPoint.transform, alignPathPointTarget);
				}
			}

			// A curve with fewer than two keys counts as unusable. In that case this adopts the
			// first usable smoothing curve, checking the from, to and single camera curves in that
			// order. Otherwise this curve is pushed into all six curves, so editing it here drives
			// every curve.
			if(interpolationSmoothCurve == null || interpolationSmoothCurve.keys.Length < 2)
			{
				if(fromCameraPathCurve && fromCameraPathCurve.interpolation.smoothCurve != null && fromCameraPathCurve.interpolation.smoothCurve.keys.Length >= 2) interpolationSmoothCurve = fromCameraPathCurve.interpolation.smoothCurve;
				else if(toCameraPathCurve && toCameraPathCurve.interpolation.smoothCurve != null && toCameraPathCurve.interpolation.smoothCurve.keys.Length >= 2) interpolationSmoothCurve = toCameraPathCurve.interpolation.smoothCurve;
				else if(singleCameraPathCurve && singleCameraPathCurve.interpolation.smoothCurve != null && singleCameraPathCurve.interpolation.smoothCurve.keys.Length >= 2) interpolationSmoothCurve = singleCameraPathCurve.interpolation.smoothCurve;
			}
			else
			{
				if(fromCameraPathCurve) fromCameraPathCurve.interpolation.smoothCurve = interpolationSmoothCurve;
				if(toCameraPathCurve) toCameraPathCurve.interpolation.smoothCurve = interpolationSmoothCurve;
				if(singleCameraPathCurve) singleCameraPathCurve.interpolation.smoothCurve = interpolationSmoothCurve;
				
				if(fromTargetPathCurve) fromTargetPathCurve.interpolation.smoothCurve = interpolationSmoothCurve;
				if(toTargetPathCurve) toTargetPathCurve.interpolation.smoothCurve = interpolationSmoothCurve;
				if(singleTargetPathCurve) singleTargetPathCurve.interpolation.smoothCurve = interpolationSmoothCurve;
			}
			
			// Length follows the same adopt-or-push rule. A non-positive value adopts the first
			// positive camera-curve length. A positive value overwrites the lengths of the three
			// camera curves only; target curves are not touched.
			if(length <= 0)
			{
				if(fromCameraPathCurve && fromCameraPathCurve.interpolation.length > 0) length = fromCameraPathCurve.interpolation.length;
				else if(toCameraPathCurve && toCameraPathCurve.interpolation.length > 0) length = toCameraPathCurve.interpolation.length;
				else if(singleCameraPathCurve && singleCameraPathCurve.interpolation.length > 0) length = singleCameraPathCurve.interpolation.length;
			}
			else
			{
				if(fromCameraPathCurve) fromCameraPathCurve.interpolation.length = length;
				if(toCameraPathCurve) toCameraPathCurve.interpolation.length = length;
				if(singleCameraPathCurve) singleCameraPathCurve.interpolation.length = length;
			}
		}
	}

    /// <summary>
    /// Searches the scene for a manager only while none is assigned, so the scan does not repeat
    /// every frame.
    /// </summary>
    public virtual void UpdateReferences()
	{
		if(!pathCurveTransformManager) pathCurveTransformManager = (PathCurveTransformManager) FindObjectOfType(typeof(PathCurveTransformManager));
	}
}
