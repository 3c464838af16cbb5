using UnityEngine;

[System.Serializable]
public class CameraPathCurveManagerSegmentStruct
{
	public PathCurve cameraPathCurve;						// the actual camera path curve
	public PathCurve targetPathCurve;						// the actual target path curve
	public float length;									// holds the length of the camera path curve
	public KeyframeStructTangentTpye inTangentType = KeyframeStructTangentTpye.Constant;		// holds the inTangent's type of first keyframe
	public KeyframeStructTangentTpye outTangentType = KeyframeStructTangentTpye.Constant;		// holds the outTangent's type of last keyframe
	public Color debugColor = Color.clear;						// holds the color of the gizmo
	
	/* Heavier Calculus */
	public float	calculatedCameraSpeed;					// it's value depends on the length of the camera path curve
	/// <summary>
	/// A value of 1 keeps the pre-calculated speed, which gives a constant-velocity feel.
	/// </summary>
	public float	relativeCameraSpeed;					// a '1' value means the speed value "pre-calculus", creates the feel of constant velocity
	public float	averageTargetDistance;					// the average distance between the camera and the target all over the path
}

[System.Serializable]
public class CameraPathCurveManagerDebugStruct
{
	public Camera camera;
	
	public float anchorPointIndex;
	private CameraPathCurveManager manager;
	/// <summary>
	/// Total anchor points across all segments of this manager's path.
	/// </summary>
	private float anchorPointCount;					// sum of total anchor points of all segments of a PCM path
	public GameObject closestAnchorObject;			// variable that stores the current AnchorPoint object of the track. it's important to keep filled
	public float cameraPathProgress;
	public float anchorPointDummy;

	public virtual  void SetManager ( CameraPathCurveManager _manager )
	{
		manager = _manager;
	}
}

// DON'T CHANGE CLASS NAME
[ExecuteInEditMode]
public class CameraPathCurveManager : MonoBehaviour
{
	public kCameraControl animatedCamera;
	/* -o- PREVIEW -o- */
	public Color debugColor = Color.yellow;
	public CameraPathCurveManagerSegmentStruct[] segments = new CameraPathCurveManagerSegmentStruct[0];
	
	public bool createAnimation;
	
	public AnimationAssembler cameraAnimationAssembler;

	/* DEBUG */
	public CameraPathCurveManagerDebugStruct debug = new CameraPathCurveManagerDebugStruct();
	
	public void Awake()
	{
		debug.SetManager ( this );
		
		// The debug preview camera only serves in the editor. In play mode it is disabled and
		// destroyed, and its render texture is released first so its GPU memory is freed.
		if (Application.isPlaying)
		{
			if (debug.camera)
			{
				debug.camera.enabled = false;
				// release render texture and its memory
				if (debug.camera.targetTexture)
				{
					debug.camera.targetTexture.Release ();
					DestroyImmediate (debug.camera.targetTexture);
					debug.camera.targetTexture = null;
				}
				// DestroyImmediate takes the whole camera object out, so debug.camera reads as
				// null afterwards.
				DestroyImmediate (debug.camera.gameObject);
			}
		}
	}
}
