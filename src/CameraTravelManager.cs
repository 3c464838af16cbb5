/*
 * Picks a configured travel route between two cameras and turns it into sampled curve points that
 * a camera transition can follow. Before a camera change, OnBeforeCameraChange gets the transition
 * from the camera manager. It looks up the matching data entry, trying the forward direction first
 * and then the reverse, and has that entry build its camera and target curves. For Match-type
 * transitions it then copies the sampled points and the speed multiplier into the transition.
 * currentTravelData keeps the last lookup and is also read by UpdateInterpolation, which places
 * debug objects along it; if Awake found no kCameraManager, camera changes are ignored.
 */
using System;
using UnityEngine;


[System.Serializable]
[ExecuteInEditMode]
public class CameraTravelManager : MonoBehaviour {
	/// <summary>
	/// Each entry pairs sets of start and destination cameras with an intermediate path, and
	/// GetCameraPathData also uses it for travel in the opposite direction.
	/// </summary>
	public	CameraTravelManagerDataStruct[]	data = new CameraTravelManagerDataStruct[0];
	public	CameraTravelManagerDebugStruct	debug = new CameraTravelManagerDebugStruct();
	/// <summary>
	/// Number of samples per curve segment, passed to GetSegmentPoints, which raises values below 1
	/// to 1.
	/// </summary>
	public	int	segmentCount = 24;
	/// <summary>
	/// Scales handle length in CalculateCurvePoints; 0 collapses the handles onto their anchors, so
	/// the samples run in straight lines between points.
	/// </summary>
	public	float	curveSmoothness = 0.5f;
	
	
	[System.NonSerialized]
	public	static string version = "1.0.2";
	/// <summary>
	/// Result of the last GetCameraPath call; null when no entry matched the camera pair.
	/// </summary>
	private	CameraTravelManagerDataStruct	currentTravelData;
	private	CameraTravelManagerDebugLine[]	debugLines = new CameraTravelManagerDebugLine[0];
	private	kCameraManager	cameraManager;
	private	TransitionStruct	usedTransition;
	
	
	

	public virtual void Awake()
	{
		// First kCameraManager found in the scene, or null if there is none, in which case
		// OnBeforeCameraChange does nothing.
		cameraManager = (kCameraManager)FindObjectOfType(typeof(kCameraManager));
		CheckTargets();
	}

	
	/// <summary>
	/// Warns once for each assigned start or destination camera that has no target, because the
	/// target curve is built from target positions; empty slots are skipped.
	/// </summary>
	public virtual void CheckTargets()
	{
		for (int i = 0; i < data.Length; i++)
		{
			for (int ii = 0; ii < data[i].fromCameras.Length; ii++)
				if (data[i].fromCameras[ii] && !data[i].fromCameras[ii].target)
					Debug.LogWarning("A " + data[i].fromCameras[ii].name + " kemerának nincs target megadva. És az baj.");

			for (int ii = 0; ii < data[i].toCameras.Length; ii++)
				if (data[i].toCameras[ii] && !data[i].toCameras[ii].target)
					Debug.LogWarning("A " + data[i].toCameras[ii].name + " kemerának nincs target megadva. És az baj.");
		}
	}

	
	/// <summary>
	/// Casts params by position (from camera, to camera, change method, flying, fading), so a
	/// different order or type throws; only the two cameras drive the path lookup.
	/// </summary>
	public virtual void OnBeforeCameraChange(object[] @params)
	{
		kCameraControl fromCamera = (kCameraControl)@params[0];
		kCameraControl toCamera = (kCameraControl)@params[1];
		CameraChangeMethod changeMethod = (CameraChangeMethod)@params[2];
		FlyingStruct flyingStruct = (FlyingStruct)@params[3];
		FadingStruct fadingStruct = (FadingStruct)@params[4];
		
		if (cameraManager && enabled)
		{
			usedTransition = cameraManager.GetTransition(fromCamera, toCamera);
			GetCameraPath(fromCamera, toCamera);
			if (IsTravelDataValid(currentTravelData))
			{
				// Only Match, FadingMatch and TransformedFadingMatch transitions take the computed
				// path and speed; other transition types keep their own settings.
				if (usedTransition.transitionType == TransitionType.Match || usedTransition.transitionType == TransitionType.FadingMatch || usedTransition.transitionType == TransitionType.TransformedFadingMatch)
				{
					usedTransition.flyingStruct.pathPoints = currentTravelData.pathPointCurve.curveSegmentPoints;
					usedTransition.flyingStruct.pathPointTargets = currentTravelData.pathPointTargetCurve.curveSegmentPoints;
					usedTransition.speedMultiplier = currentTravelData.speedMultiplier;
				}
			}
		}
	}
	
	public virtual void Update()
	{
	}

	
	/// <summary>
	/// Preview helper that uses arc length along the camera curve as the time axis for both curves,
	/// so the camera and target objects reach matching sample indices at the same interpolation
	/// value.
	/// </summary>
	public virtual void UpdateInterpolation()
	{
		if (debug.interpolatedObject && currentTravelData != null)
		{
			debug.interpolatedObject.transform.position = GetPathPoistion(currentTravelData.pathPointCurve.curveSegmentPoints, currentTravelData.pathPointCurve.curveSegmentPoints, debug.interpolation);
			if (debug.interpolatedObjectTarget)
			{
				debug.interpolatedObjectTarget.transform.position = GetPathPoistion(currentTravelData.pathPointTargetCurve.curveSegmentPoints, currentTravelData.pathPointCurve.curveSegmentPoints, debug.interpolation);
				debug.interpolatedObject.transform.LookAt(debug.interpolatedObjectTarget.transform);
				Debug.DrawLine(debug.interpolatedObject.transform.position, debug.interpolatedObjectTarget.transform.position, Color.magenta);
			}
		}
	}

	
	/// <summary>
	/// Converts smoothTime in 0..1 into a distance along pathPointsTime, finds the segment
	/// containing it and lerps between the same indices of pathPoints, so both arrays must line up.
	/// Example: segment lengths 2 and 6 give a total of 8; smoothTime 0.5 gives 4, which falls in
	/// the second segment, so lt = (4-2)/6 = 1/3. With smoothTime 0 no segment satisfies fromPos
	/// &lt; sct, so the result is pathPoints[0].
	/// </summary>
	public virtual Vector3 GetPathPoistion(Vector3[] pathPoints, Vector3[] pathPointsTime, float smoothTime)
	{
		if (pathPoints.Length > 0)
		{
			float allLength = 0.0f;
			for (int i = 0; i < pathPoints.Length - 1; i++)
				allLength += Vector3.Distance(pathPointsTime[i], pathPointsTime[i + 1]);
			
			
			if (pathPoints.Length > 0)
			{
				float fromPos = 0.0f;
				float toPos = 0.0f;
				int currPoint = 0;
				float lt = 0.0f;
				for (int i = 0; i < pathPoints.Length - 1; i++)
				{
					float dist = Vector3.Distance(pathPointsTime[i], pathPointsTime[i + 1]);
					toPos += dist;
					float sct = smoothTime * allLength;
					if (fromPos < sct && sct <= toPos)
					{
						lt = (sct - fromPos) / dist;
						currPoint = i;
						break;
					}
					fromPos = toPos;
				}
				Vector3 p0 = pathPoints[currPoint];
				Vector3 p1 = pathPoints[currPoint + 1];
				return Vector3.Lerp(p0, p1, lt);
			}
		}
		// An empty path yields the world origin.
		return Vector3.zero;
	}

	
	/// <summary>
	/// Valid means an entry was found and it has at least one start and one destination camera.
	/// </summary>
	public virtual bool IsTravelDataValid(CameraTravelManagerDataStruct travelData)
	{
		return travelData != null && travelData.fromCameras.Length > 0 && travelData.toCameras.Length > 0;
	}

	
	/// <summary>
	/// Stores its result in currentTravelData instead of returning it, and builds curves only for a
	/// valid entry.
	/// </summary>
	public virtual void GetCameraPath(kCameraControl fromCamera, kCameraControl toCamera)
	{
		currentTravelData = new CameraTravelManagerDataStruct();
		currentTravelData = GetCameraPathData(fromCamera, toCamera);
		if (IsTravelDataValid(currentTravelData))
			currentTravelData.GetCurvePoints(fromCamera, toCamera, segmentCount, curveSmoothness);
	}

	
	public virtual void SetupCameraTravelManagerData()
	{
		for (int i = 0; i < data.Length; i++)
			data[i].SetupCameraTravelManagerData();
	}

	
	/// <summary>
	/// The forward search runs over every entry before the reverse search starts, so a forward
	/// match always wins over a reverse one; returns null if neither finds a match.
	/// </summary>
	public virtual CameraTravelManagerDataStruct GetCameraPathData(kCameraControl fromCamera, kCameraControl toCamera)
	{
		for (int i = 0; i < data.Length; i++)
			if (IsCameraInArray(fromCamera, data[i].fromCameras) && IsCameraInArray(toCamera, data[i].toCameras))
				return data[i];
		for (int i = 0; i < data.Length; i++)
			if (IsCameraInArray(fromCamera, data[i].toCameras) && IsCameraInArray(toCamera, data[i].fromCameras))
				return data[i];
		return null;
	}

	
	/// <summary>
	/// Linear search using the == operator of kCameraControl.
	/// </summary>
	public virtual bool IsCameraInArray(kCameraControl camera, kCameraControl[] array)
	{
		for (int i = 0; i < array.Length; i++)
			if (camera == array[i])
				return true;
		return false;
	}
		
	public virtual void UpdateDebugLines()
	{
	}

	
	public virtual void ResetDebugLines()
	{
	}

	
	public virtual void AddDebugLine(Vector3 from, Vector3 to, Color color)
	{
	}

	
	public virtual void Main()
	{
	}
}
