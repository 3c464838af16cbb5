/*
 * Camera component that keeps its own position and, when it has a target and
 * looksAtTargetInPlayMode is on, turns to face that target every frame. In VR, LateUpdate builds
 * the unconstrained transform's rotation from the yaw captured in Start composed with the input
 * transform's rotation. Outside VR it applies the base angle offset after the look-at. The VR
 * field of view is set in Awake and chosen again whenever a camera change makes this instance the
 * incoming camera.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/CameraFixed")]
public class kCameraFixed : kCameraControl
{
    public bool looksAtTargetInPlayMode;

    /// <summary>
    /// Holds only the yaw of the permanent original camera rotation, read after base.Start; VR
    /// rotations are composed onto it.
    /// </summary>
    protected Quaternion originalRotationY;

    public kCameraFixed()
    {
        this.looksAtTargetInPlayMode = true;
    }

    public override void Awake()
    {
        // Aims at the target before base.Awake runs, so the rotation is already aimed at that
        // point.
        this.LookAtTarget();
        base.Awake();
        this.vrFieldOfView = kConstants.CAMERA_VR_FOV_FIXED;
    }

    public override void Start()
    {
        base.Start();
        this.originalRotationY = Quaternion.Euler(0, this.permanentOriginals.cameraTransform.rotation.eulerAngles.y, 0);
    }

    public override void ResetCamera()
    {
        base.ResetCamera();
    }

    public override void LateUpdate()
    {
        this.UpdateCameraInputTransform();
        if (this.unconstrainedTransform != null)
        {
            if (kGlobals.vr)
            {
                if (this.cameraInputTransform != null)
                {
                    if (Screen.orientation != ScreenOrientation.LandscapeRight)
                    {
                        this.unconstrainedTransform.rotation = this.originalRotationY * this.cameraInputTransform.rotation;
                    }
                    else
                    {
                        // In landscape-right orientation, an extra 180-degree roll around Z is
                        // appended to the composed rotation.
                        this.unconstrainedTransform.rotation = this.originalRotationY * this.cameraInputTransform.rotation * Quaternion.Euler(0, 0, 180);
                    }
                }
            }

            // The unconstrained transform follows this camera's position every frame, in VR or
            // not.
            this.unconstrainedTransform.position = this.transform.position;
        }

        this.LookAtTarget();
        if (!kGlobals.vr)
        {
            this.ApplyCameraAngleOffset();
        }
    }

    private void LookAtTarget()
    {
        if (this.target != null && this.looksAtTargetInPlayMode)
        {
            this.transform.LookAt(this.target);
        }
    }

    public override void OnSetAnaglyph(object[] @params)
    {
        base.OnSetAnaglyph(@params);
    }

    /// <summary>
    /// Only the incoming camera in params[1] matters here. Switching to this camera in VR uses the
    /// fixed-camera VR field of view, and any other change restores the permanent original.
    /// </summary>
    public override void OnBeforeCameraChange(object[] @params)
    {
        kCameraControl from = @params[0] as kCameraControl;
        kCameraControl to = @params[1] as kCameraControl;

        if (to == this && kGlobals.vr)
        {
            this.originals.fieldOfView = kConstants.CAMERA_VR_FOV_FIXED;
        }
        else
        {
            this.originals.fieldOfView = this.permanentOriginals.fieldOfView;
        }
    }

    public override void Main()
    {
    }
}
