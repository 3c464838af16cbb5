/*
 * Free-look camera driven by mouse or touch that rotates in place, turning either its own
 * transform or an optional holder, with damped easing, angle limits and an optional automatic
 * spin. LateUpdate adds drag input to desired angles while Fire1 is held, wraps and clamps them,
 * adds spin speed, and eases current angles toward them. A parallel unconstrained pair skips the
 * drag-time clamps and drives unconstrainedTransform. In VR the rotation instead comes from the
 * input transform composed with the starting yaw. A flick gesture can start or stop the spin, and
 * UpdateLocalEulerAngles rebuilds all angle state from the transform.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/CameraFreeview")]
public class kCameraFreeview : kCameraControl
{
    /// <summary>
    /// Easing rate for current angles chasing desired ones. Each frame the lerp factor is deltaTime
    /// * damping * 1.25, and zero or below makes angles snap. For example, damping 6 at 60 fps
    /// gives 0.125 of the gap per frame.
    /// </summary>
    public float damping;
    /// <summary>
    /// Optional transform that receives the rotation. When it is null, this transform turns and the
    /// target is moved in front of it.
    /// </summary>
    public Transform holder;
    /// <summary>
    /// Limits in degrees relative to the original angles. Awake forces minimums into [-360, 0] and
    /// maximums into [0, 360]. A limit of exactly -360 or 360 on either side of an axis turns
    /// clamping off for that axis.
    /// </summary>
    public float lookMinimumX;
    public float lookMaximumX;
    public float lookMinimumY;
    public float lookMaximumY;
    public bool reverseDirectionX;
    public bool reverseDirectionY;
    /// <summary>
    /// Each frame's drag delta is axis input * sensitivity * 0.05, so the default 5 turns an input
    /// of 2 into 0.5 degrees.
    /// </summary>
    public float sensitivityX;
    public float sensitivityY;
    /// <summary>
    /// When set, Awake adds the Animated and ContinuousUpdate flags.
    /// </summary>
    public bool animatedParent;
    public bool rotating;
    /// <summary>
    /// Target spin in degrees added to desired X each frame, reached gradually through
    /// appliedRotationSpeed. Negative values are clamped to zero in LateUpdate.
    /// </summary>
    public float rotationSpeed;
    public RotationDirection rotationDirection;
    public bool rotationGesture;
    /// <summary>
    /// Degree thresholds on the gap between current and desired X that DoRotationGesture uses to
    /// start or stop the spin.
    /// </summary>
    public float rotationGestureStartSpeed;
    public float rotationGestureStopSpeed;

    /// <summary>
    /// Current angles trail desired ones through damping. X is applied as yaw and Y as negated
    /// pitch.
    /// </summary>
    private float currentRotationX;
    private float currentRotationY;
    private float desiredRotationX;
    private float desiredRotationY;
    /// <summary>
    /// Signed spin speed eased toward rotationSpeed. It resets to zero in SetRotating and when a
    /// limit is hit, so the spin ramps up again from rest.
    /// </summary>
    private float appliedRotationSpeed;
    /// <summary>
    /// Value last applied through SetRotating. When rotating is changed directly, including by
    /// DoRotationGesture, the mismatch makes the next LateUpdate pass it through SetRotating, which
    /// also notifies the control service.
    /// </summary>
    private bool lastRotating;
    /// <summary>
    /// Armed by a Fire1 press while kGlobals.rotatingVisible is set, and cleared when the gesture
    /// starts or stops the spin or on ResetCamera.
    /// </summary>
    private bool rotationGestureStarted;
    protected float gyroX;
    protected float gyroY;
    protected float lastGyroX;
    protected float lastGyroY;

    /// <summary>
    /// Parallel angles for unconstrainedTransform that ignore the drag-time limits; the spin path
    /// still clamps them.
    /// </summary>
    protected float unconstrainedDesiredRotationX;
    protected float unconstrainedDesiredRotationY;
    protected float unconstrainedRotationX;
    protected float unconstrainedRotationY;

    /// <summary>
    /// Yaw-only rotation of the permanent original camera; VR rotations are composed onto it.
    /// </summary>
    protected Quaternion originalRotationY;

    /// <summary>
    /// Drag delta for the current frame, added to both the desired and the unconstrained desired
    /// angles.
    /// </summary>
    private Vector2 desiredRotationDelta;

    public kCameraFreeview()
    {
        this.damping = 6f;
        this.lookMinimumX = -360f;
        this.lookMaximumX = 360f;
        this.lookMinimumY = -60f;
        this.lookMaximumY = 60f;
        this.sensitivityX = 5f;
        this.sensitivityY = 5f;
        this.rotationSpeed = 5f;
        this.rotationDirection = RotationDirection.Clockwise;
        this.rotationGesture = true;
        this.rotationGestureStartSpeed = 65;
        this.rotationGestureStopSpeed = 30;
    }

    public override void Awake()
    {
        // Matching lastRotating to rotating keeps the first LateUpdate from pushing the initial
        // state through SetRotating.
        this.lastRotating = this.rotating;
        // Aims at the target before base.Awake runs, so the rotation is already aimed at that
        // point.
        this.LookAtTarget();
        base.Awake();
        // Out-of-range limits are pulled in, so a minimum never exceeds 0 and a maximum is never
        // below 0.
        this.lookMinimumX = Mathf.Clamp(this.lookMinimumX, -360f, 0);
        this.lookMaximumX = Mathf.Clamp(this.lookMaximumX, 0, 360);
        this.lookMinimumY = Mathf.Clamp(this.lookMinimumY, -360f, 0);
        this.lookMaximumY = Mathf.Clamp(this.lookMaximumY, 0, 360);
        this.lastGyroX = this.desiredRotationX;
        this.lastGyroY = this.desiredRotationY;
        if (this.animatedParent)
        {
            this.AddFlag(CameraFlag.Animated);
            this.AddFlag(CameraFlag.ContinuousUpdate);
        }

        // Reads permanentOriginals after base.Awake has run.
        this.originalRotationY = Quaternion.Euler(0, this.permanentOriginals.cameraTransform.rotation.eulerAngles.y, 0);
        this.vrFieldOfView = kConstants.CAMERA_VR_FOV_FREEVIEW;
    }

    public override void Start()
    {
        base.Start();
    }

    public override void LateUpdate()
    {
        // Nothing moves until the scene has started. StoreOldAxes and StoreNewAxes bracket
        // whatever this frame changes.
        if (kGlobals.sceneStarted)
        {
            this.StoreOldAxes();
            this.UpdateCameraInputTransform();

            if (!this.isFlying)
            {
                if (!this.freezed)
                {
                    // Catches direct changes to rotating and routes them through SetRotating,
                    // which notifies the control service and zeroes the applied speed.
                    if (this.lastRotating != this.rotating)
                    {
                        this.SetRotating(this.rotating, true);
                    }

                    // A press only arms the gesture; whether the spin starts or stops is decided
                    // in DoRotationGesture while the button stays held.
                    if (Input.GetButtonDown("Fire1"))
                    {
                        if (kGlobals.rotatingVisible)
                        {
                            this.rotationGestureStarted = true;
                        }
                    }

                    // Drag rotation applies only while Fire1 is held and the mouse is free of GUI
                    // elements and 2D or 3D text.
                    if (Input.GetButton("Fire1") && kService.input.IsMouseFree(FreeExclude.GUIElement, FreeExclude.Text2D, FreeExclude.Text3D))
                    {
                        // Each reverse flag flips the sign of its axis. The 0.05 factor scales
                        // sensitivity down to degrees per frame.
                        this.desiredRotationDelta.x = (this.GetInputAxisX() * this.sensitivityX) * 0.05f * (!this.reverseDirectionX ? 1f : -1f);
                        this.desiredRotationDelta.y = (this.GetInputAxisY() * this.sensitivityY) * 0.05f * (!this.reverseDirectionY ? 1f : -1f);

                        this.desiredRotationX += this.desiredRotationDelta.x;
                        this.desiredRotationY += this.desiredRotationDelta.y;

                        this.unconstrainedDesiredRotationX += this.desiredRotationDelta.x;
                        this.unconstrainedDesiredRotationY += this.desiredRotationDelta.y;

                        // Clamping is skipped when either X limit sits at its full ±360, which
                        // lets yaw turn without bound.
                        if (this.lookMinimumX != -360 && this.lookMaximumX != 360)
                        {
                            this.desiredRotationX = Mathf.Clamp(this.desiredRotationX, this.lookMinimumX, this.lookMaximumX);
                        }

                        if (this.lookMinimumY != -360 && this.lookMaximumY != 360)
                        {
                            this.desiredRotationY = Mathf.Clamp(this.desiredRotationY, this.lookMinimumY, this.lookMaximumY);
                        }

                        this.DoRotationGesture();
                    }

                    if (kGlobals.rotatingVisible)
                    {
                        // Runs only while kGlobals.rotatingVisible is set. Once desired X passes
                        // ±360, one full turn is removed and current X shifts by the same amount,
                        // which preserves the easing gap. For example, desired 365 with current
                        // 362 become 5 and 2.
                        float _wrappedX = this.KeepAngleInRange(this.desiredRotationX);
                        this.currentRotationX += _wrappedX - this.desiredRotationX;
                        this.desiredRotationX = _wrappedX;

                        float _wrappedUnconstrainedX = this.KeepAngleInRange(this.unconstrainedDesiredRotationX);
                        this.unconstrainedRotationX += _wrappedUnconstrainedX - this.unconstrainedDesiredRotationX;
                        this.unconstrainedDesiredRotationX = _wrappedUnconstrainedX;

                        // Landing exactly on a limit reverses the spin direction and zeroes its
                        // speed, so an automatic spin bounces between the two limits.
                        if (this.lookMinimumX != -360 && this.lookMaximumX != 360)
                        {
                            if (this.desiredRotationX == this.lookMaximumX)
                            {
                                this.rotationDirection = RotationDirection.AntiClockwise;
                                this.appliedRotationSpeed = 0;
                            }
                        }

                        if (this.lookMinimumX != -360 && this.lookMaximumX != 360)
                        {
                            if (this.desiredRotationX == this.lookMinimumX)
                            {
                                this.rotationDirection = RotationDirection.Clockwise;
                                this.appliedRotationSpeed = 0;
                            }
                        }

                        // Clamping with the value as its own upper bound only lifts negative
                        // speeds to zero.
                        this.rotationSpeed = Mathf.Clamp(this.rotationSpeed, 0, this.rotationSpeed);
                        float _rotationSpeed = this.rotationSpeed * (this.rotationDirection != RotationDirection.Clockwise ? -1f : 1f);
                        // The applied speed moves a deltaTime fraction of the way to the signed
                        // target each frame. For example, at 60 fps it goes from 0 toward 5 and
                        // reaches about 0.083 after one frame.
                        this.appliedRotationSpeed = Mathf.Lerp(this.appliedRotationSpeed, _rotationSpeed, Time.deltaTime);

                        if (this.rotating)
                        {
                            // The spin step is added once per frame with no deltaTime factor, so
                            // the spin rate follows the frame rate.
                            this.desiredRotationX += this.appliedRotationSpeed;
                            this.unconstrainedDesiredRotationX += this.appliedRotationSpeed;

                            if (this.lookMinimumX != -360 && this.lookMaximumX != 360)
                            {
                                this.desiredRotationX = Mathf.Clamp(this.desiredRotationX, this.lookMinimumX, this.lookMaximumX);
                                this.unconstrainedDesiredRotationX = Mathf.Clamp(this.unconstrainedDesiredRotationX, this.lookMinimumX, this.lookMaximumX);
                            }

                            // X is eased again just below, so while spinning it closes the gap
                            // twice per frame.
                            this.currentRotationX = this.damping <= 0 ? this.desiredRotationX : Mathf.Lerp(this.currentRotationX, this.desiredRotationX, Time.deltaTime * this.damping * 1.25f);
                        }
                    }

                    // All four angles ease toward their desired values, or snap to them when
                    // damping is zero or below.
                    this.currentRotationX = this.damping <= 0 ? this.desiredRotationX : Mathf.Lerp(this.currentRotationX, this.desiredRotationX, Time.deltaTime * this.damping * 1.25f);
                    this.currentRotationY = this.damping <= 0 ? this.desiredRotationY : Mathf.Lerp(this.currentRotationY, this.desiredRotationY, Time.deltaTime * this.damping * 1.25f);
                    this.unconstrainedRotationX = this.damping <= 0 ? this.unconstrainedDesiredRotationX : Mathf.Lerp(this.unconstrainedRotationX, this.unconstrainedDesiredRotationX, Time.deltaTime * this.damping * 1.25f);
                    this.unconstrainedRotationY = this.damping <= 0 ? this.unconstrainedDesiredRotationY : Mathf.Lerp(this.unconstrainedRotationY, this.unconstrainedDesiredRotationY, Time.deltaTime * this.damping * 1.25f);

                    Transform _holder = this.holder == null ? this.transform : this.holder;

                    // In VR, input rotation composed with the starting yaw replaces the mouse
                    // angles entirely; the damped angles are still updated but not applied.
                    if (kGlobals.vr && this.cameraInputTransform != null && this.unconstrainedTransform != null)
                    {
                        // In landscape-right orientation, an extra 180-degree roll around Z is
                        // appended to each composed rotation.
                        if (Screen.orientation != ScreenOrientation.LandscapeRight)
                        {
                            if (this.holder != null)
                            {
                                this.holder.rotation = this.originalRotationY * this.cameraInputTransform.rotation;
                            }
                            else
                            {
                                this.transform.rotation = this.originalRotationY * this.cameraInputTransform.rotation;
                            }

                            this.unconstrainedTransform.rotation = this.originalRotationY * this.cameraInputTransform.rotation;
                        }
                        else
                        {
                            if (this.holder != null)
                            {
                                this.holder.rotation = this.originalRotationY * this.cameraInputTransform.rotation * Quaternion.Euler(0, 0, 180);
                            }
                            else
                            {
                                this.transform.rotation = this.originalRotationY * this.cameraInputTransform.rotation * Quaternion.Euler(0, 0, 180);
                            }

                            this.unconstrainedTransform.rotation = this.originalRotationY * this.cameraInputTransform.rotation * Quaternion.Euler(0, 0, 180);
                        }
                    }
                    else
                    {
                        // The rotation is the original local angles plus yaw currentRotationX and
                        // pitch -currentRotationY, so a positive Y angle becomes a negative X
                        // euler rotation.
                        _holder.eulerAngles = this.permanentOriginals.cameraTransform.localEulerAngles + new Vector3(
                            -this.currentRotationY,
                            this.currentRotationX,
                            0
                        );

                        this.unconstrainedTransform.eulerAngles = this.permanentOriginals.cameraTransform.localEulerAngles + new Vector3(
                            -this.unconstrainedRotationY,
                            this.unconstrainedRotationX,
                            0
                        );

                        if (!kGlobals.vr)
                        {
                            this.ApplyCameraAngleOffset();
                        }
                    }

                    // The unconstrained transform always takes the position of whichever transform
                    // was rotated.
                    this.unconstrainedTransform.position = _holder.position;

                    // Subtracting rotation * back gives a point ahead of the camera, so the target
                    // moves along the view at the original camera-to-target distance.
                    if (this.target && this.holder == null)
                    {
                        this.target.position = _holder.position - (_holder.rotation * Vector3.back) * Vector3.Distance(this.originals.targetTransform.position, this.originals.cameraTransform.position);
                    }
                }
            }

            this.StoreNewAxes();
        }
    }

    /// <summary>
    /// Removes at most one full turn. Exactly ±360 is left as is, and 800 becomes 440 rather than
    /// 80.
    /// </summary>
    private float KeepAngleInRange(float angle)
    {
        if (angle > 360)
        {
            angle -= 360;
        }
        else if (angle < -360)
        {
            angle += 360;
        }

        return angle;
    }

    /// <summary>
    /// Sets rotating and lastRotating together so LateUpdate sees no mismatch. It also zeroes the
    /// applied speed so the spin ramps up from rest, and optionally forwards the state to
    /// kService.control as SenderType.Value.
    /// </summary>
    public override void SetRotating(bool _rotating, Boolean notifyControl)
    {
        if (notifyControl)
        {
            kService.control.SetRotating(_rotating, SenderType.Value);
        }

        this.rotating = _rotating;
        this.lastRotating = _rotating;
        this.appliedRotationSpeed = 0;
    }

    /// <summary>
    /// The one-argument overload always notifies the control service.
    /// </summary>
    public override void SetRotating(bool _rotating)
    {
        this.SetRotating(_rotating, true);
    }

    /// <summary>
    /// Called only during a drag. It compares the easing gap, current minus desired X, with the
    /// thresholds. While spinning, a gap over rotationGestureStopSpeed running against the spin
    /// stops it. Otherwise, a gap over rotationGestureStartSpeed while idle starts a spin in the
    /// drag's direction. For example, current 0 and desired 70 with a start speed of 65 give a gap
    /// of -70, which starts a clockwise spin.
    /// </summary>
    void DoRotationGesture()
    {
        if (this.rotationGesture)
        {
            if (this.rotationGestureStarted)
            {
                if (Mathf.Abs(this.currentRotationX - this.desiredRotationX) > this.rotationGestureStopSpeed && this.rotating)
                {
                    // A negative gap means the drag pushed desired X upward, which opposes an
                    // anticlockwise spin whose speed is negative.
                    if (this.rotationDirection == RotationDirection.AntiClockwise && this.currentRotationX - this.desiredRotationX < 0)
                    {
                        this.rotating = false;
                        this.rotationGestureStarted = false;
                    }
                    else if (this.rotationDirection == RotationDirection.Clockwise && this.currentRotationX - this.desiredRotationX > 0)
                    {
                        this.rotating = false;
                        this.rotationGestureStarted = false;
                    }
                }
                else
                {
                    if (Mathf.Abs(this.currentRotationX - this.desiredRotationX) > this.rotationGestureStartSpeed)
                    {
                        if (!this.rotating)
                        {
                            // Setting rotating directly leaves lastRotating stale, so the next
                            // LateUpdate calls SetRotating and notifies the control service.
                            this.rotating = true;
                            this.rotationGestureStarted = false;

                            if (this.currentRotationX - this.desiredRotationX < 0)
                            {
                                this.rotationDirection = RotationDirection.Clockwise;
                                return;
                            }

                            this.rotationDirection = RotationDirection.AntiClockwise;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// After the base reset, the gesture is disarmed and all angles are rebuilt from the transform.
    /// </summary>
    public override void ResetCamera()
    {
        base.ResetCamera();
        this.rotationGestureStarted = false;
        this.UpdateLocalEulerAngles();
    }

    /// <summary>
    /// Yaw is the local Y euler difference from the original, modulo 360. Pitch folds the 0 to 360
    /// X euler into a signed offset from the original, with one branch for each side of 180. The
    /// holder is then rewritten from these angles, and the desired and unconstrained angles are set
    /// equal to current, so no easing follows the reset.
    /// </summary>
    public override void UpdateLocalEulerAngles()
    {
        this.currentRotationX = (this.transform.localEulerAngles.y - this.permanentOriginals.cameraTransform.localEulerAngles.y) % 360;
        float _distX = (this.transform.localEulerAngles.x - this.permanentOriginals.cameraTransform.localEulerAngles.x) % 360;
        if (this.permanentOriginals.cameraTransform.localEulerAngles.x >= 180)
        {
            if (this.transform.localEulerAngles.x >= 180 && !(_distX > 0))
            {
                this.currentRotationY = (360 - this.transform.localEulerAngles.x + this.permanentOriginals.cameraTransform.localEulerAngles.x) % 360;
            }
            else
            {
                this.currentRotationY = -(360 - (this.permanentOriginals.cameraTransform.localEulerAngles.x - this.transform.localEulerAngles.x)) % 360;
            }
        }
        else if (this.transform.localEulerAngles.x >= 180 || !(_distX > 0))
        {
            this.currentRotationY = (360 - this.transform.localEulerAngles.x + this.permanentOriginals.cameraTransform.localEulerAngles.x) % 360;
        }
        else
        {
            // For example, an original X of 10 and a current X of 30 give -380 % 360 = -20, and 10
            // + 20 restores 30.
            this.currentRotationY = -(360 - (this.permanentOriginals.cameraTransform.localEulerAngles.x - this.transform.localEulerAngles.x)) % 360;
        }

        Transform _holder = this.holder == null ? this.transform : this.holder;

        _holder.localEulerAngles = this.permanentOriginals.cameraTransform.localEulerAngles +
            new Vector3(
                -this.currentRotationY,
                this.currentRotationX,
                0);

        this.desiredRotationX = this.currentRotationX;
        this.desiredRotationY = this.currentRotationY;

        this.unconstrainedDesiredRotationX = this.currentRotationX;
        this.unconstrainedDesiredRotationY = this.currentRotationY;
    }

    /// <summary>
    /// When weighted, the touch movement is scaled by frame time over touch sample time. A ratio
    /// that is zero, NaN or infinite, for example from a zero touch deltaTime, falls back to 1. For
    /// example, a 0.016 s frame with a 0.032 s touch halves the delta.
    /// </summary>
    public override Vector2 GetTouchDeltaPosition(Touch touch, bool weightPosition)
    {
        float weight = 1f;
        if (weightPosition)
        {
            weight = Time.deltaTime / touch.deltaTime;
            if (weight == 0 || float.IsNaN(weight) || float.IsInfinity(weight))
            {
                weight = 1f;
            }
        }

        return touch.deltaPosition * weight;
    }

    /// <summary>
    /// In VR the stored original is used; otherwise the updated value is.
    /// </summary>
    public override Vector3 GetUpdatedOriginalPosition()
    {
        return (kGlobals.vr ? this.GetOriginalPosition() : this.GetUpdatedPosition());
    }

    public override Quaternion GetUpdatedOriginalRotation()
    {
        return (kGlobals.vr ? this.GetOriginalRotation() : this.GetUpdatedRotation());
    }

    private void LookAtTarget()
    {
        if (this.target)
        {
            this.transform.LookAt(this.target);
        }
    }

    public override Vector3 GetOriginalPosition()
    {
        return kGlobals.vr ? this.GetOriginals().cameraTransform.position : this.GetOriginals().cameraTransform.position;
    }

    public override Quaternion GetOriginalRotation()
    {
        // In VR the original rotation is the starting yaw composed with the current input
        // rotation.
        return kGlobals.vr ? this.originalRotationY * this.cameraInputTransform.rotation : this.GetOriginals().cameraTransform.rotation;
    }

    /// <summary>
    /// With no target this returns zero. In VR it returns a point ahead along the original rotation
    /// at the original camera-to-target distance.
    /// </summary>
    public override Vector3 GetOriginalTargetPosition()
    {
        if (this.target == null)
        {
            return Vector3.zero;
        }

        return kGlobals.vr ? this.GetOriginalPosition() + (this.GetOriginalRotation() * Vector3.forward) * Vector3.Distance(this.GetOriginals().cameraTransform.position, this.GetOriginals().targetTransform.position) : this.GetOriginals().targetTransform.position;
    }

    public override void OnSetAnaglyph(object[] @params)
    {
        base.OnSetAnaglyph(@params);
    }

    /// <summary>
    /// Only the incoming camera in params[1] matters here. Switching to this camera in VR uses the
    /// free-view VR field of view, and any other change restores the permanent original.
    /// </summary>
    public override void OnBeforeCameraChange(object[] @params)
    {
        kCameraControl from = @params[0] as kCameraControl;
        kCameraControl to = @params[1] as kCameraControl;

        if (to == this && kGlobals.vr)
        {
            this.originals.fieldOfView = kConstants.CAMERA_VR_FOV_FREEVIEW;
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
