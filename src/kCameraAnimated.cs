/*
 * Keeps a camera pointed at its target while leaving its position to whatever else moves the
 * transform, and flags it as an animated, switch-only camera. Awake adds the flags, aims the
 * camera and sets the VR field of view. Start records only the starting heading. Each LateUpdate
 * refreshes the input axes. In VR it builds unconstrainedTransform's rotation from that heading
 * and the input rotation, copies the position, re-aims at the target, and applies the angle offset
 * only outside VR. OnBeforeCameraChange chooses the field of view stored in originals.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/CameraAnimated")]
public class kCameraAnimated : kCameraControl
{
	//==============================
	// PUBLIC VARIABLES
	//==============================
	public bool looksAtTargetInPlayMode;
	//==============================



	//==============================
	// PROTECTED VARIABLES
	//==============================
	protected Quaternion originalRotationY;
	//==============================



	//==============================
	// CONSTRUCTOR
	//==============================
	public kCameraAnimated() { looksAtTargetInPlayMode = true; }
	//==============================



	//==============================
	// INHERITED FUNCTIONS
	//==============================
	override public void Awake()
	{
		base.Awake();

		AddFlag(CameraFlag.Animated);
		AddFlag(CameraFlag.SwitchOnly);

		// Aiming here means the camera already faces its target before the first frame; nothing
		// happens when target is unset or looksAtTargetInPlayMode is false.
		LookAtTarget();

		vrFieldOfView = kConstants.CAMERA_VR_FOV_ANIMATED;
	}

	override public void Start()
	{
		base.Start();
		// Only the yaw of the starting rotation is kept; for example a start rotation of (20, 90,
		// 5) becomes (0, 90, 0), so VR head rotation is later stacked on the heading without
		// inheriting pitch or roll.
		originalRotationY = Quaternion.Euler(0, permanentOriginals.cameraTransform.rotation.eulerAngles.y, 0);
	}

	override public void ResetCamera()
	{
		base.ResetCamera();
	}

	override public void LateUpdate()
	{
		// Old axes are stored before the input transform is refreshed and new axes after, so both
		// samples bracket this frame's input.
		StoreOldAxes();
		UpdateCameraInputTransform();
		StoreNewAxes();

		if(kGlobals.vr && cameraInputTransform != null)
		{
			if(Screen.orientation != ScreenOrientation.LandscapeRight)
			{
				unconstrainedTransform.rotation = originalRotationY * cameraInputTransform.rotation; // Can't be directly applied to avoid locking, reset the original
			}
			else
			{
				// In LandscapeRight an extra 180 degree roll about z is applied after the input
				// rotation.
				unconstrainedTransform.rotation = originalRotationY * cameraInputTransform.rotation * Quaternion.Euler(0, 0, 180f);
			}
		}
		// The unconstrained transform follows this camera's own position every frame, in and out
		// of VR.
		unconstrainedTransform.position = this.transform.position;

		// Re-aiming after the position copy keeps the view on the target however the transform was
		// moved this frame.
		LookAtTarget();

		if(!kGlobals.vr) { ApplyCameraAngleOffset(); }
	}

	override public Vector3 GetUpdatedPosition()
	{
		return this.transform.position;
	}

	override public Quaternion GetUpdatedRotation()
	{
		return Quaternion.LookRotation(target.position - this.transform.position);
	}

	/// <summary>
	/// The "original" pose is always the live pose, so anything resetting to originals lands on the
	/// current look-at pose.
	/// </summary>
	override public Vector3 GetUpdatedOriginalPosition() { return GetUpdatedPosition(); }
	override public Quaternion GetUpdatedOriginalRotation() { return GetUpdatedRotation(); }

	private void LookAtTarget()
	{
		if(target && looksAtTargetInPlayMode)
			this.transform.LookAt(target, directionUp);
	}

	override public void OnSetAnaglyph(object[] _params)
	{
		base.OnSetAnaglyph(_params);
	}

	override public void OnBeforeCameraChange(object[] _params)
	{
		// Slot 0 holds the camera being left and slot 1 the camera being switched to.
		kCameraControl fromCamera = _params[0] as kCameraControl;
		kCameraControl toCamera = _params[1] as kCameraControl;

		// Only a VR switch to this camera uses the animated VR field of view; every other switch,
		// including one away from it, restores the permanent original value.
		if(toCamera == this && kGlobals.vr)
		{ originals.fieldOfView = kConstants.CAMERA_VR_FOV_ANIMATED; }
		else { originals.fieldOfView = permanentOriginals.fieldOfView; }
	}
	//==============================



	//==============================
	// END INHERITED
	//==============================
	//==============================



	//==============================
	// BASE FUNCTIONS
	//==============================
	override public void Main() { }
	//==============================



	//==============================
	// END BASE
	//==============================
	//==============================
} // End of script
