/*
 * Holds one travel route between sets of cameras and builds smooth curves for it. GetCurvePoints
 * assembles fullPath from the start camera, the intermediate path points and the destination
 * camera, reversing the path when travel runs against the configured direction. For both camera
 * positions and target positions it runs CalculateCurvePoints to place Bezier handles around each
 * point, then GetSegmentPoints to sample the cubic segments into curveSegmentPoints. The hidden
 * curve fields and fullPath are rebuilt on every GetCurvePoints call and read by the manager
 * afterwards.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CameraTravelManagerDataStruct  {
	public	string	name;
	public	kCameraControl[]	fromCameras;
	public	kCameraControl[]	toCameras;
	/// <summary>
	/// Intermediate points, ordered from the start cameras toward the destination cameras.
	/// </summary>
	public	CameraTravelManagerPathPointStruct[]	path;
	/// <summary>
	/// Copied into Match transitions; SetupCameraTravelManagerData replaces non-positive values
	/// with 1.
	/// </summary>
	public	float	speedMultiplier;

	[HideInInspector]
	public	CameraTravelManagerPathCurveStruct	pathPointCurve;
	[HideInInspector]
	public	CameraTravelManagerPathCurveStruct	pathPointTargetCurve;
	[HideInInspector]
	public	CameraTravelManagerPathPointStruct[]	fullPath;


	
	/// <summary>
	/// Starts every array empty rather than null, so Length checks such as those in
	/// IsTravelDataValid work on a fresh instance.
	/// </summary>
	public CameraTravelManagerDataStruct()
	{
		fromCameras = new kCameraControl[0];
		toCameras = new kCameraControl[0];
		path = new CameraTravelManagerPathPointStruct[0];
		speedMultiplier = 1f;
		pathPointCurve = new CameraTravelManagerPathCurveStruct();
		pathPointTargetCurve = new CameraTravelManagerPathCurveStruct();
		fullPath = new CameraTravelManagerPathPointStruct[0];
	}

	/// <summary>
	/// Returns a new array one element longer and leaves source unchanged; building n items this
	/// way copies the array n times.
	/// </summary>
	private static T[] Append<T>(T[] source, T item)
	{
		T[] result = new T[source.Length + 1];
		Array.Copy(source, result, source.Length);
		result[source.Length] = item;
		return result;
	}

	
	public virtual CameraTravelManagerPathPointStruct GetPathPointStruct(kCameraControl camera)
	{
		return GetPathPointStruct(camera, false);
	}

	
	/// <summary>
	/// When getOriginals is true and the game is playing, positions come from camera.GetOriginals()
	/// instead of the live transforms. If the camera has no target, the target fields keep their
	/// defaults.
	/// </summary>
	public virtual CameraTravelManagerPathPointStruct GetPathPointStruct(kCameraControl camera, bool getOriginals)
	{
		CameraTravelManagerPathPointStruct result = new CameraTravelManagerPathPointStruct();
		result.pathPoint = camera.transform;
		if (getOriginals && Application.isPlaying)
			result.pathPointPosition = camera.GetOriginals().cameraTransform.position;
		else
			result.pathPointPosition = camera.transform.position;
		if (camera.target)
		{
			result.pathPointTarget = camera.target;
			if (getOriginals && Application.isPlaying)
				result.pathPointTargetPosition = camera.GetOriginals().targetTransform.position;
			else
				result.pathPointTargetPosition = camera.target.position;
		}
		return result;
	}

	
	/// <summary>
	/// Collects the transforms' current positions and passes them to the Vector3 overload.
	/// </summary>
	public virtual CameraTravelManagerPathCurveStruct CalculateCurvePoints(CameraTravelManagerPathCurveStruct curveStruct, Transform[] pathPoints, float curveSmoothness)
	{
		Vector3[] pathPointPositions = new Vector3[0];
		for (int i = 0; i < pathPoints.Length; i++)
			pathPointPositions = Append(pathPointPositions, pathPoints[i].position);
		return CalculateCurvePoints(curveStruct, pathPointPositions, curveSmoothness);
	}

	
	/// <summary>
	/// Neighbours wrap cyclically. Each point's handles lie along the line from the midpoint toward
	/// its previous neighbour to the midpoint toward its next neighbour. The distance between those
	/// midpoints is split in proportion to the distances to the two neighbours and scaled by
	/// curveSmoothness.
	/// </summary>
	public virtual CameraTravelManagerPathCurveStruct CalculateCurvePoints(CameraTravelManagerPathCurveStruct curveStruct, Vector3[] pathPointPositions, float curveSmoothness)
	{
		// Jó tudni! Ha egynél több görbe pont van akkor az utolsó pont után az első pont jön vissza
		curveStruct.curvePoints = new CurvePointStruct[pathPointPositions.Length];
		for (int i = 0; i < pathPointPositions.Length; i++)
		{
			curveStruct.curvePoints[i] = new CurvePointStruct();
			curveStruct.curvePoints[i].originalPosition = pathPointPositions[i];
			int l_nextPointIndex = i + 1;
			int l_prevPointIndex = i - 1;
			if (l_nextPointIndex >= pathPointPositions.Length)
				l_nextPointIndex = 0;
			if (l_prevPointIndex < 0)
				l_prevPointIndex = pathPointPositions.Length - 1;
			curveStruct.curvePoints[i].anchorPosition = pathPointPositions[i];
			Vector3 preNextPosition = Vector3.Lerp(pathPointPositions[i], pathPointPositions[l_nextPointIndex], 0.5f);
			Vector3 preRotationPrevPosition = Vector3.Lerp(pathPointPositions[i], pathPointPositions[l_prevPointIndex], 0.5f);
			float prePositionDistance = Vector3.Distance(preNextPosition, preRotationPrevPosition);
			float rotationNextPositionDistance = Vector3.Distance(pathPointPositions[i], pathPointPositions[l_nextPointIndex]);
			float rotationPrevPositionDistance = Vector3.Distance(pathPointPositions[i], pathPointPositions[l_prevPointIndex]);
			// Example: points at x = 0, 2, 4 with smoothness 0.5, for the middle point. The
			// midpoints are at 3 and 1, 2 apart, and both neighbours are at distance 2, so each
			// handle is 2*2/4*0.5 = 0.5 long. That gives controlPoint2 at x = 2.5 and
			// controlPoint1 at x = 1.5.
			float rotationNextSmooth = rotationNextPositionDistance * prePositionDistance / (rotationNextPositionDistance + rotationPrevPositionDistance) * curveSmoothness;
			float rotationPrevSmooth = rotationPrevPositionDistance * prePositionDistance / (rotationNextPositionDistance + rotationPrevPositionDistance) * curveSmoothness;
			Vector3 middlePosition = Vector3.Lerp(preNextPosition, preRotationPrevPosition, 0.5f);
			Vector3 sLeft = preNextPosition - middlePosition;
			Vector3 sRight = preRotationPrevPosition - middlePosition;
			// controlPoint2 leads toward the next point and controlPoint1 toward the previous one;
			// GetSegmentPoints uses them as the inner control points of each cubic.
			curveStruct.curvePoints[i].controlPoint2 = pathPointPositions[i] + sLeft.normalized * rotationNextSmooth;
			curveStruct.curvePoints[i].controlPoint1 = pathPointPositions[i] + sRight.normalized * rotationPrevSmooth;
		}
		return curveStruct;
	}

	
	public virtual void GetCurvePoints(kCameraControl fromCamera, kCameraControl toCamera, int segmentCount, float curveSmoothness)
	{
		fullPath = new CameraTravelManagerPathPointStruct[0];
		// The start camera enters at its current position; the destination camera is appended last
		// with getOriginals set.
		fullPath = Append(fullPath, GetPathPointStruct(fromCamera));
		// Travelling in the configured direction uses path as stored; otherwise the path is walked
		// backwards so the route still runs from start to destination.
		if (IsCameraInArray(fromCamera, fromCameras) && IsCameraInArray(toCamera, toCameras))
		{
			for (int i = 0; i < path.Length; i++)
			{
				// GetPositions is called on each point before it is appended, so its position
				// fields are filled when the curve is built.
				path[i].GetPositions();
				fullPath = Append(fullPath, path[i]);
			}
		}
		else
		{
			int r;
			r = path.Length - 1;
			while (r > -1)
			{
				path[r].GetPositions();
				fullPath = Append(fullPath, path[r]);
				--r;
			}
		}
		fullPath = Append(fullPath, GetPathPointStruct(toCamera, true));
		
		Transform[] pathPointsT = new Transform[0];
		Transform[] pathPointsTargetT = new Transform[0];
		Vector3[] pathPointsP = new Vector3[0];
		Vector3[] pathPointsTargetP = new Vector3[0];
		
		for (int i = 0; i < fullPath.Length; i++)
		{
			pathPointsT = Append(pathPointsT, fullPath[i].pathPoint);
			pathPointsTargetT = Append(pathPointsTargetT, fullPath[i].pathPointTarget);
			pathPointsP = Append(pathPointsP, fullPath[i].pathPointPosition);
			pathPointsTargetP = Append(pathPointsTargetP, fullPath[i].pathPointTargetPosition);
		}
		
		// Both curves come from fullPath with the same segmentCount, so they have equal sample
		// counts and their indices match, which GetPathPoistion relies on.
		pathPointCurve = CalculateCurvePoints(pathPointCurve, pathPointsP, curveSmoothness);
		pathPointCurve = GetSegmentPoints(pathPointCurve, segmentCount);
		
		pathPointTargetCurve = CalculateCurvePoints(pathPointTargetCurve, pathPointsTargetP, curveSmoothness);
		pathPointTargetCurve = GetSegmentPoints(pathPointTargetCurve, segmentCount);
	}

	
	/// <summary>
	/// Needs at least one curve point. Because isOpenEnded is false, the curve never wraps back to
	/// the start. Output size is 1 + (n-1)*segmentCount + 1; for example, 3 points with 24 segments
	/// give 50 samples.
	/// </summary>
	public virtual CameraTravelManagerPathCurveStruct GetSegmentPoints(CameraTravelManagerPathCurveStruct curveStruct, int segmentCount)
	{
		bool isOpenEnded = false;
		curveStruct.curveSegmentPoints = new Vector3[0];
		Vector3 p;
		Vector3 oldPos;
		// Seeds the first anchor; the t = 0 sample of the first segment repeats it.
		curveStruct.curveSegmentPoints = Append(curveStruct.curveSegmentPoints, curveStruct.curvePoints[0].anchorPosition);
		int i;
		for (i = 0; i < curveStruct.curvePoints.Length; i++)
		{
			int nextIndex = i + 1;
			if (nextIndex >= curveStruct.curvePoints.Length)
			{
				if (isOpenEnded)
					nextIndex = 0;
				else
				{
					// The final anchor is added explicitly because t never reaches 1 inside the
					// loop.
					curveStruct.curveSegmentPoints = Append(curveStruct.curveSegmentPoints, curveStruct.curvePoints[i].anchorPosition);
					break;
				}
			}
			
			if (segmentCount < 1)
				segmentCount = 1;
			
			for (int l = 0; l < segmentCount; l++)
			{
				// t runs from 0 to (segmentCount-1)/segmentCount; with 4 segments that is 0, 0.25,
				// 0.5 and 0.75.
				float t = (float)(l + 0) / segmentCount;
				Vector3 p0 = curveStruct.curvePoints[i].anchorPosition;
				Vector3 p1 = curveStruct.curvePoints[i].controlPoint2;
				Vector3 p2 = curveStruct.curvePoints[nextIndex].controlPoint1;
				Vector3 p3 = curveStruct.curvePoints[nextIndex].anchorPosition;
				if (!isOpenEnded)
				{
					// CalculateCurvePoints wraps neighbours, so the outer handles of the first and
					// last points were aimed at the opposite end. They are replaced with midpoints
					// toward the next control point.
					if (i == 0)
						p1 = Vector3.Lerp(p0, p2, 0.5f);
					
					if (i == curveStruct.curvePoints.Length - 2)
						p2 = Vector3.Lerp(p1, p3, 0.5f);
				}

				// De Casteljau evaluation of the cubic Bezier p0..p3 at t.
				Vector3 m0 = Vector3.Lerp(p0, p1, t);
				Vector3 m1 = Vector3.Lerp(p1, p2, t);
				Vector3 m2 = Vector3.Lerp(p2, p3, t);
				
				Vector3 result0 = Vector3.Lerp(m0, m1, t);
				Vector3 result1 = Vector3.Lerp(m1, m2, t);
				
				p = Vector3.Lerp(result0, result1, t);
				
				curveStruct.curveSegmentPoints = Append(curveStruct.curveSegmentPoints, p);
				oldPos = p;
			}
		}
		return curveStruct;
	}

	
	public virtual bool IsCameraInArray(kCameraControl camera, kCameraControl[] array)
	{
		for (int i = 0; i < array.Length; i++)
			if (camera == array[i])
				return true;
		return false;
	}

	
	/// <summary>
	/// Rebuilds the display name as the path point names joined by " -&gt; "; a missing point adds
	/// no name, but its separator is still added.
	/// </summary>
	public virtual void SetupCameraTravelManagerData()
	{
		name = string.Empty;
		for (int i = 0; i < path.Length; i++)
		{
			if (path[i].pathPoint)
				name += path[i].pathPoint.name;
			if (i < path.Length - 1)
				name += " -> ";
			if (!(speedMultiplier > 0))
				speedMultiplier = 1f;
		}
	}
}
