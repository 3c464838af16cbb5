/*
 * Animates cameras between perspective and orthographic projection by blending the two projection
 * matrices held in OrthoSwitchData entries, one per camera found on the scene's kCameraManager.
 * Update watches the public ortho flag and starts a switch through DoSetOrthographic.
 * UpdateOrthographicSwitch then advances every entry that is in a transition state, and a new
 * request waits while any entry is still mid-transition. While the current entry is steady, an
 * optional opposite camera copies its pose and is given the other projection. When a transition
 * finishes, the camera gets its own projection back, any kCameraOrbit zoom mode is set, and
 * eventOn or eventOff fires.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class OrthoSwitch : MonoBehaviour
{
    public Camera oppositeCamera;
    public float switchDuration = 1;
    public bool ortho;
    public TemplateEvent eventOn;
    public TemplateEvent eventOff;

    /// <summary>
    /// Holds one entry for each non-null camera of the kCameraManager, rebuilt by
    /// GetOrthoSwitchData. Each entry's state decides whether UpdateOrthographicSwitch blends it.
    /// </summary>
    public OrthoSwitchData[] orthoSwitchData = new OrthoSwitchData[0];
    
    /// <summary>
    /// Gates GetCurrentOrthoSwitchData: while false it returns null, and callers then act on every
    /// entry instead of one.
    /// </summary>
    private bool singleOrthoSwitch;
    /// <summary>
    /// Holds the value of ortho when the last switch started. Update compares the two flags to
    /// detect a new request.
    /// </summary>
    private bool lastOrtho;
    /// <summary>
    /// Holds the last seen screen size. A change triggers ResetCameras.
    /// </summary>
    private int lastScreenWidth;
    private int lastScreenHeight;
    #pragma warning disable 0414
	[System.NonSerialized]
	public static string version = "1.0.2";
    #pragma warning restore 0414
	/// <summary>
	/// Easing curves for the blend factor, built in GetCurves. Toward ortho the curve starts with
	/// slope 2 and ends flat, so t = 0.5 maps to roughly 0.75. Toward perspective the slopes are
	/// mirrored, so t = 0.5 maps to roughly 0.25.
	/// </summary>
	private AnimationCurve transitionCurveOrtho = new AnimationCurve();
    private AnimationCurve transitionCurvePerspective = new AnimationCurve();
   
    void Awake()
    {
        // Entries must exist before Update runs. With no kCameraManager the array stays empty and
        // no camera is touched.
        GetOrthoSwitchData();
        GetCurves();
    }

    void GetCurves()
    {
        transitionCurveOrtho = new AnimationCurve();
        transitionCurveOrtho.AddKey(new Keyframe(0, 0, 2, 2));
        transitionCurveOrtho.AddKey(new Keyframe(1, 1, 0, 0));

        transitionCurvePerspective = new AnimationCurve();
        transitionCurvePerspective.AddKey(new Keyframe(0, 0, 0, 0));
        transitionCurvePerspective.AddKey(new Keyframe(1, 1, 2, 2));
    }

    void Update()
    {
        if (Application.isPlaying)
        {
            UpdateOrthographicSwitch();

            // A change of ortho waits while any entry is transitioning. lastOrtho is only copied
            // once the switch actually starts, so the request is kept until then.
            if (ortho != lastOrtho && !Switching())
            {
                DoSetOrthographic(switchDuration);
                lastOrtho = ortho;
            }

            // A resolution change resets every entry and recreates its matrices through
            // ResetCameras.
            if (lastScreenWidth != Screen.width || lastScreenHeight != Screen.height)
            {
                ResetCameras();

                lastScreenWidth = Screen.width;
                lastScreenHeight = Screen.height;
            }

            OrthoSwitchData orthoSwitchData = GetCurrentOrthoSwitchData();

            if (orthoSwitchData != null && oppositeCamera)
            {
                // The opposite camera is only driven while the current entry is steady, not
                // mid-blend. It takes the main camera's position and rotation and the projection
                // of the mode the main camera is not in.
                if (orthoSwitchData.state == OrthoSwitchState.Ortho || orthoSwitchData.state == OrthoSwitchState.Perspective)
                {
                    orthoSwitchData.cameraPosition = orthoSwitchData.camera.transform.position;
                    orthoSwitchData.CreateProjectionMatrix(false);

                    oppositeCamera.transform.position = orthoSwitchData.cameraPosition;
                    oppositeCamera.transform.rotation = orthoSwitchData.camera.transform.rotation;

                    if (orthoSwitchData.camera.orthographic)
                    {
                        oppositeCamera.projectionMatrix = orthoSwitchData.projectionMatrixPerspective;
                        oppositeCamera.orthographic = false;
                    }
                    else
                    {
                        oppositeCamera.projectionMatrix = orthoSwitchData.projectionMatrixOrtho;
                        oppositeCamera.orthographic = true;
                    }

                    oppositeCamera.fieldOfView = orthoSwitchData.fieldOfView;
                    oppositeCamera.orthographicSize = orthoSwitchData.orthographicSize;
                }
            }
        }
    }

    /// <summary>
    /// True while any entry is mid-transition; false when there are no entries.
    /// </summary>
    public bool Switching()
    {
        int i;
        for (i = 0; i < orthoSwitchData.Length; i++)
        {
            if (orthoSwitchData[i].state == OrthoSwitchState.OrthoToPerspective || orthoSwitchData[i].state == OrthoSwitchState.PerspectiveToOrtho)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Finds the entry whose camera is the Camera component of the control returned by
    /// k.cameraManager.GetCurrentCamera(). Returns null when there is no current control, when
    /// singleOrthoSwitch is false, or when no entry matches.
    /// </summary>
    public OrthoSwitchData GetCurrentOrthoSwitchData()
    {
        int i;

        kCameraControl cameraControl = k.cameraManager.GetCurrentCamera();

        if (cameraControl && singleOrthoSwitch)
        {
            for (i = 0; i < orthoSwitchData.Length; i++)
            {
                if (orthoSwitchData[i].camera == cameraControl.GetComponent<Camera>())
                {
                    return orthoSwitchData[i];
                }
            }
        }

        return null;
    }
    
    /// <summary>
    /// Discards existing entries and rebuilds the array from kCameraManager.cameras, skipping null
    /// slots. Each new entry runs CalculateOrthographicSize(true) before AddArrays appends it,
    /// growing the array by one per camera.
    /// </summary>
    public void GetOrthoSwitchData()
    {
		orthoSwitchData = new OrthoSwitchData[0];
		
		int i;
		
        kCameraManager cameraManager = (kCameraManager)FindObjectOfType(typeof(kCameraManager));
		
		if (cameraManager)
		{	
			for (i = 0; i < cameraManager.cameras.Length; i++)
			{
				if (cameraManager.cameras[i])
				{
					OrthoSwitchData newOrthoSwitchData = new OrthoSwitchData(cameraManager.cameras[i].GetComponent<Camera>());
					
					newOrthoSwitchData.CalculateOrthographicSize(true);
					orthoSwitchData = (OrthoSwitchData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(OrthoSwitchData), orthoSwitchData, new OrthoSwitchData[1] {newOrthoSwitchData});
				}
			}
		}
    }

    /// <summary>
    /// Resets each entry's camera and then recreates its projection matrices. DoSetOrthographic
    /// calls this first, so a switch starts from freshly built matrices.
    /// </summary>
    void ResetCameras()
    {
        int i;

        for (i = 0; i < orthoSwitchData.Length; i++)
        {
            orthoSwitchData[i].ResetCamera();
            orthoSwitchData[i].CreateProjectionMatrix();
        }
    }

    /// <summary>
    /// If the array has elements, its first element must be a bool, and ortho is set to it; any
    /// other type throws InvalidCastException. An empty array toggles ortho instead. None of these
    /// overloads switches directly; Update starts the switch on a later frame.
    /// </summary>
    public void SetOrthographic(object[] @params)
    {
        if (@params.Length > 0)
        {
            bool storeOrtho = (bool)@params[0];
            ortho = storeOrtho;
        }
        else
        {
            ortho = !ortho;
        }
    }

    public void SetOrthographic()
    {
        ortho = !ortho;
    }

    public void SetOrthographic(bool to)
    {
        ortho = to;
    }

    public void DoSetOrthographic()
    {
        DoSetOrthographic(switchDuration);
    }

    /// <summary>
    /// Starts a switch at once, without Update's wait for running transitions.
    /// </summary>
    public void DoSetOrthographic(float duration)
    {
        ResetCameras();

        OrthoSwitchData orthoSwitchData = GetCurrentOrthoSwitchData();

        if (orthoSwitchData != null && orthoSwitchData.camera)
        {
            // ortho and lastOrtho are both set to the mode the camera is heading to. Update
            // therefore sees no pending change and does not start a second switch.
            if (orthoSwitchData.camera.orthographic)
            {
                ortho = false;
                lastOrtho = false;
            }
            else
            {
                ortho = true;
                lastOrtho = true;
            }

            orthoSwitchData.SetOrthographic();
        }
        else
        {
            // Without a single current entry, every entry is switched.
            int i;

            for (i = 0; i < this.orthoSwitchData.Length; i++)
            {
                this.orthoSwitchData[i].SetOrthographic();
            }
        }
    }

    /// <summary>
    /// Advances each transitioning entry. t is the elapsed time divided by switchDuration, shaped
    /// by the curve for the target mode, and the camera's projection becomes the element-wise blend
    /// of the start and finish matrices. Example: switchDuration 1, switch started at 10.0,
    /// Time.time 10.25 gives t = 0.25 before shaping.
    /// </summary>
    void UpdateOrthographicSwitch()
    {
        int i;
        int j;

        for (i = 0; i < orthoSwitchData.Length; i++)
        {
            if (orthoSwitchData[i].state == OrthoSwitchState.OrthoToPerspective || orthoSwitchData[i].state == OrthoSwitchState.PerspectiveToOrtho)
            {
                Matrix4x4 mStart = new Matrix4x4();
                Matrix4x4 mFinish = new Matrix4x4();

                if (orthoSwitchData[i].state == OrthoSwitchState.OrthoToPerspective)
                {
                    mStart = orthoSwitchData[i].projectionMatrixOrtho;
                    mFinish = orthoSwitchData[i].projectionMatrixPerspective;
                }
                else if (orthoSwitchData[i].state == OrthoSwitchState.PerspectiveToOrtho)
                {
                    mStart = orthoSwitchData[i].projectionMatrixPerspective;
                    mFinish = orthoSwitchData[i].projectionMatrixOrtho;
                }

                float t = (Time.time - orthoSwitchData[i].switchStartTime) / switchDuration;

                if (orthoSwitchData[i].state == OrthoSwitchState.PerspectiveToOrtho)
                {
                    if (transitionCurveOrtho.length >= 2)
                    {
                        t = transitionCurveOrtho.Evaluate(t);
                    }
                }
                else
                {
                    if (transitionCurvePerspective.length >= 2)
                    {
                        t = transitionCurvePerspective.Evaluate(t);
                    }
                }

                Matrix4x4 mResult = new Matrix4x4();

                // Mathf.Lerp clamps t to 0..1, so each of the 16 elements stays between its start
                // and finish values.
                for (j = 0; j < 16; j++)
                {
                    mResult[j] = Mathf.Lerp(mStart[j], mFinish[j], t);
                }

                orthoSwitchData[i].camera.projectionMatrix = mResult;

                // Once t reaches 1 the entry settles. Its state, orthographic flag and final
                // matrix are set, camera data is refreshed, and size and field of view are copied
                // back. ResetProjectionMatrix then returns projection to the camera's own
                // settings.
                if (t >= 1)
                {
                    if (orthoSwitchData[i].state == OrthoSwitchState.OrthoToPerspective)
                    {
                        orthoSwitchData[i].state = OrthoSwitchState.Perspective;
                        orthoSwitchData[i].camera.orthographic = false;
                        orthoSwitchData[i].camera.projectionMatrix = orthoSwitchData[i].projectionMatrixPerspective;
                    }
                    else if (orthoSwitchData[i].state == OrthoSwitchState.PerspectiveToOrtho)
                    {
                        orthoSwitchData[i].state = OrthoSwitchState.Ortho;
                        orthoSwitchData[i].camera.orthographic = true;
                        orthoSwitchData[i].camera.projectionMatrix = orthoSwitchData[i].projectionMatrixOrtho;
                    }

                    orthoSwitchData[i].UpdateCameraData(true);
                    orthoSwitchData[i].camera.orthographicSize = orthoSwitchData[i].orthographicSize;
                    orthoSwitchData[i].camera.fieldOfView = orthoSwitchData[i].fieldOfView;
                    orthoSwitchData[i].camera.ResetProjectionMatrix();

                    // Set up the new orbit data

                    kCameraOrbit cameraOrbit = (kCameraOrbit)orthoSwitchData[i].camera.GetComponent(typeof(kCameraOrbit));

                    // An attached kCameraOrbit gets zoom enabled. Its zoom method is Orthographic
                    // in ortho mode, otherwise the method stored in the entry.
                    if (cameraOrbit)
                    {
                        cameraOrbit.zoom = true;

                        if (orthoSwitchData[i].camera.orthographic)
                        {
                            cameraOrbit.zoomMethod = ZoomMethod.Orthographic;
                        }
                        else
                        {
                            cameraOrbit.zoomMethod = orthoSwitchData[i].zoomMethod;
                        }
                    }

                    // The events follow the ortho flag, not the entry's state, so they report the
                    // requested mode.
                    if (ortho && eventOn)
                    {
                        eventOn.StartEvent();
                    }

                    if (!ortho && eventOff)
                    {
                        eventOff.StartEvent();
                    }
                }
                else
                {
                    // Mid-blend the camera stays flagged orthographic. The flag is only cleared
                    // when a blend to perspective finishes.
                    orthoSwitchData[i].camera.orthographic = true;
                }
            }
        }
    }
}
