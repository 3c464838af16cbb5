/*
 * Drives a Unity camera that orbits, pans and zooms around a target transform. Input and outside
 * callers only change "desired" values: angles, distance, field of view and orthographic size.
 * LateUpdate clamps those values to limits derived from the original camera pose, eases the
 * "current" values toward them with damping, and builds the camera rotation and position from the
 * current angles and distance. Panning moves a temporary target object, and the real target eases
 * toward it; a zoom target pulls that temporary target along as the zoom rate grows. Awake must
 * run with a target assigned, because it seeds every current and desired value from the
 * camera-to-target geometry.
 */
using System;
using Boo.Lang.Runtime;
using RenderSharp;
using UnityEngine;
using Debug = RenderSharp.Debug;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/CameraOrbit")]
public class kCameraOrbit : kCameraControl
{
	/// <summary>
	/// When set and a target exists, Awake flags the camera as animated. LateUpdate then expresses
	/// the orbit in the target's rotation and applies this frame's rotation and position directly.
	/// It also skips target following and the zoom limits that track the target.
	/// </summary>
	public bool animatedTarget;

	/// <summary>
	/// Each enabled axis replaces that Euler component of the final rotation with the fixed value
	/// in animatedAxes.value, after the rotation has been combined with the target's rotation.
	/// </summary>
	public AnimatedAxesStruct animatedAxes = new AnimatedAxesStruct();

	/// <summary>
	/// Lerp factor per second for easing current angles toward desired ones. Zero or less snaps at
	/// once, and so does any frame in which a camera input transform is in use.
	/// </summary>
	public float orbitDamping = 5f;

	/// <summary>
	/// Orbit limits are offsets in degrees from the original camera angles: X offsets yaw and Y
	/// offsets pitch. Awake clamps minimums to -360..0 and maximums to 0..360. A minimum and
	/// maximum both at zero leave that axis unlimited.
	/// </summary>
	public float orbitMinimumX;

	public float orbitMaximumX;

	public float orbitMinimumY;

	public float orbitMaximumY;

	/// <summary>
	/// DoOrbit divides this by 250 to get the X speed multiplier, so the default gives 1;
	/// orbitSpeedY is divided by 200 in the same way.
	/// </summary>
	public float orbitSpeedX = 250f;

	public float orbitSpeedY = 200f;

	/// <summary>
	/// When set, DoOrbit derives its speed multipliers from the allowed orbit span instead of
	/// orbitSpeedX/Y, so a narrow range turns more slowly per swipe.
	/// </summary>
	public bool autoSpeedSetup;

	/// <summary>
	/// When an axis is enabled and zoom works by position, LateUpdate pulls that angle toward a
	/// point in its orbit range proportional to the normalized zoom distance.
	/// </summary>
	public OrbitZoomStruct orbitZoom = new OrbitZoomStruct();

	public bool panning;

	/// <summary>
	/// When assigned, panning is clamped inside a cube of ±panRadius in this transform's local
	/// space, so its rotation and scale shape the allowed area. A positive scale on all three axes
	/// also makes the zoom limits follow the target.
	/// </summary>
	public Transform panTarget;

	public PanAxesStruct panAxes = new PanAxesStruct();

	public float panDamping = 5f;

	/// <summary>
	/// Half-size of the pan clamp cube. Zero disables mouse panning and stops the target from
	/// following the temporary target unless a zoom target is set.
	/// </summary>
	public float panRadius = 25f;

	/// <summary>
	/// Multiplies pan input. Zero disables every mouse pan branch.
	/// </summary>
	public float panSpeed;

	public bool rotating;

	/// <summary>
	/// Target yaw speed in degrees per second for automatic rotation. The applied speed eases
	/// toward it from zero.
	/// </summary>
	public float rotationSpeed = 5f;

	protected float rotationYSpeed = 1f;

	/// <summary>
	/// Clockwise subtracts from desired yaw each frame and AntiClockwise adds to it. The direction
	/// reverses whenever yaw is clamped at an orbit limit.
	/// </summary>
	public RotationDirection rotationDirection = RotationDirection.AntiClockwise;

	protected RotationDirectionVertical rotationDirectionVertical = RotationDirectionVertical.None;

	public bool rotationGesture = true;

	/// <summary>
	/// Gap in degrees between current and desired yaw that a drag must open to start automatic
	/// rotation. The stop threshold below applies to drags against a rotation that is already
	/// running.
	/// </summary>
	public float rotationGestureStartSpeed = 65f;

	public float rotationGestureStopSpeed = 30f;

	public bool zoom = true;

	/// <summary>
	/// Optional point that the temporary target moves toward as the zoom rate rises, so zooming in
	/// also closes in on it.
	/// </summary>
	public Transform zoomTarget;

	public ZoomMethod zoomMethod = ZoomMethod.Position;

	/// <summary>
	/// Awake and every position zoom update overwrite this with the current camera-to-target
	/// distance.
	/// </summary>
	public float zoomDistance;

	public float zoomDamping = 5f;

	public float zoomPositionMinimum = 1f;

	public float zoomPositionMaximum = 100f;

	public float zoomFieldOfViewMinimum = 1f;

	public float zoomFieldOfViewMaximum = 179f;

	public float zoomOrthographicMinimum;

	public float zoomOrthographicMaximum = 100f;

	/// <summary>
	/// Zoom amount per input step. A value of 40 maps to a normalized zoom speed of 1.
	/// </summary>
	public float zoomSpeed = 40f;

	/// <summary>
	/// Absolute orbit limits in degrees: the original camera yaw or pitch plus the orbit offsets,
	/// with pitch values above 180 wrapped to negative.
	/// </summary>
	protected float absOrbitMinimumX;

	protected float absOrbitMaximumX;

	protected float absOrbitMinimumY;

	protected float absOrbitMaximumY;

	/// <summary>
	/// Current angles (yaw in X, pitch in Y) are what the camera shows, and desired angles are what
	/// input sets. LateUpdate eases the current angles toward the desired ones.
	/// </summary>
	protected float currentX;

	protected float currentY;

	protected float desiredX;

	protected float desiredY;

	/// <summary>
	/// Distance, field of view and orthographic size use the same current/desired split. Only the
	/// one that matches zoomMethod drives the camera.
	/// </summary>
	protected float currentDistance;

	protected float desiredDistance;

	protected float currentFieldOfView;

	protected float desiredFieldOfView;

	protected float currentOrthographicSize;

	protected float desiredOrthographicSize;

	/// <summary>
	/// True when both offsets of that axis are zero. The axis is then not clamped, and the
	/// orbit-zoom coupling is skipped for it.
	/// </summary>
	protected bool freeOrbitOnX;

	protected bool freeOrbitOnY;

	/// <summary>
	/// Object that panning moves. The real target eases toward its position each frame.
	/// </summary>
	protected GameObject temporaryTarget;

	/// <summary>
	/// Set by a free left-button press. DoRotationGesture clears it once a drag starts or stops
	/// rotation.
	/// </summary>
	protected bool rotationGestureStarted;

	/// <summary>
	/// Raised by zoom input. LateUpdate sends one zoom event, shows the zoom bar, then clears it.
	/// </summary>
	protected bool zoomEvent;

	protected bool lastPanning;

	protected bool lastRotating;

	protected float lastOrbitMinimumX;

	protected float lastOrbitMaximumX;

	protected float lastOrbitMinimumY;

	protected float lastOrbitMaximumY;

	/// <summary>
	/// Fraction of the way from the original zoom value to the minimum. It is 0 at the original
	/// value and 1 at the minimum, and negative when zoomed out past the original.
	/// </summary>
	protected float zoomRate;

	protected float lastZoomRate;

	/// <summary>
	/// Divisor for zoomRate when placing the temporary target between the original target and the
	/// zoom target. DoPan sets it to the current zoom rate.
	/// </summary>
	protected float currentZoomRate;

	protected Vector3 originalZoomTargetPosition;

	protected float originalZoomDistance;

	protected float appliedRotationSpeed;

	protected float appliedRotationYSpeed;

	protected float originalZoomPositionMinimum = 1f;

	protected float originalZoomPositionMaximum = 100f;

	protected bool clickFreeInput;

	/// <summary>
	/// Set only when a button press begins with the pointer free, and kept until release. A drag
	/// that starts over the GUI therefore never orbits, pans or zooms, even after the pointer
	/// leaves the GUI.
	/// </summary>
	protected bool dragFreeInput;

	/// <summary>
	/// Whether any button was held on the previous frame, used to detect the press and release
	/// edges.
	/// </summary>
	protected bool buttonDown;

	/// <summary>
	/// Pixel length of the zoom bar track, refreshed by OnGUI. DoZoom divides input by it, so a
	/// drag along the full track covers the whole zoom range.
	/// </summary>
	protected float zoomBarTrackSize = 500f;

	/// <summary>
	/// Degrees of orbit produced by a swipe across the full screen width or height at multiplier 1.
	/// </summary>
	protected float fullSwipeRotation = 220f;

	/// <summary>
	/// When set, DoOrbit uses the plain speed-times-multiplier formula instead of the
	/// screen-relative swipe formula.
	/// </summary>
	protected bool oldOrbitMethod;

	protected float gyroX;

	protected float gyroY;

	/// <summary>
	/// Previous VR yaw and pitch. They are shifted by ±360 when a reading wraps, so the delta stays
	/// small.
	/// </summary>
	protected float lastGyroX;

	protected float lastGyroY;

	protected string debugText = string.Empty;

	protected float fullDistance;

	/// <summary>
	/// Overflow values follow the desired values but also collect zoom input beyond the limits.
	/// They are recomputed each frame through the six-argument UpdateZoomOverflow.
	/// </summary>
	protected float desiredDistanceOverflow;

	protected float desiredFieldOfViewOverflow;

	protected float desiredOrthographicSizeOverflow;

	/// <summary>
	/// Angles that receive every delta but are never clamped. They are used to place
	/// unconstrainedTransform.
	/// </summary>
	protected float unconstrainedDesiredX;

	protected float unconstrainedDesiredY;

	/// <summary>
	/// Pitch margin in degrees kept from each Y limit in VR, derived from the eye distance.
	/// </summary>
	protected float eyeDistanceOffset;

	protected float multiplierX = 1f;

	protected float multiplierY = 1f;

	protected float maxAngleX = 360f;

	protected float freeAngleX;

	protected float maxAngleY = 180f;

	protected float freeAngleY;

	/// <summary>
	/// Width divided by height when the screen is taller than it is wide, otherwise 1. It scales
	/// horizontal swipes.
	/// </summary>
	protected float viewAngleScale = 1f;

	protected Vector3 cameraInputTransformEulers;

	protected Quaternion unconstrainedRotation;

	/// <summary>
	/// Desired distance as a fraction of the position zoom range. Automatic rotation uses it to
	/// hold the same relative zoom when the limits shift.
	/// </summary>
	protected float desiredDistancePercentage;

	/// <summary>
	/// Desired pitch as a fraction of the Y orbit range: 0 at the minimum and 1 at the maximum.
	/// </summary>
	protected float desiredYPercentage;

	/// <summary>
	/// Optional object that CreateRotationTargetAxis reparents under its axis hierarchy, so the
	/// object turns with the orbit.
	/// </summary>
	protected Transform rotationTarget;

	protected Transform rotationTargetAxisReference;

	/// <summary>
	/// When true, the camera takes the orbit's yaw (X) or pitch (Y). When false, that angle stays
	/// at the original camera value and goes to the rotation target hierarchy instead.
	/// </summary>
	protected bool useCameraRotaionX = true;

	protected bool useCameraRotaionY = true;

	protected Transform rotationTargetPivot;

	protected Transform rotationTargetAxisY;

	protected Transform rotationTargetAxisX;

	/// <summary>
	/// Local Euler angles applied to rotationTargetAxisX. LateUpdate sets its y to the negated yaw.
	/// </summary>
	protected Vector3 rotationTargetAxisXEuler = Vector3.zero;

	protected Transform rotationTargetTransform;

	protected Quaternion rotationTargetRotaion;

	protected Vector3 lastZoomTargetPosition;

	protected CameraOrbitControlStateData cameraOrbitControlStateData;

	/// <summary>
	/// Normalized bounds between which vertical automatic rotation bounces. Both start at 0.5.
	/// </summary>
	protected float rotationYMinNorm = 0.5f;

	protected float rotationYMaxNorm = 0.5f;

	/// <summary>
	/// Original and current distances from the camera position to the target. Their difference
	/// shifts the position zoom limits.
	/// </summary>
	protected float originalTargetDistance;

	protected float currentTargetDistance;

	/// <summary>
	/// Normalized position zoom of the original camera, used as the middle key of the soft zoom
	/// curve.
	/// </summary>
	private float originalZoomProgress;

	private float positionZoomProgress;

	/// <summary>
	/// View heights that the permanent original field of view covers at the soft minimum and
	/// maximum distances.
	/// </summary>
	private float softZoomPositionMinimumViewHeight;

	private float softZoomPositionMaximumViewHeight;

	private float softZoomPositionMinimum;

	private float softZoomPositionMaximum;

	/// <summary>
	/// Field of view used at zoom progress 0 and 1. Zero or less on either one disables soft zoom.
	/// </summary>
	private float softZoomFOVMinimum;

	private float softZoomFOVMaximum;

	private float softZoomDamping;

	/// <summary>
	/// Every soft-zoom setter clears this flag, so the curve is rebuilt on the next update.
	/// </summary>
	private bool softZoomOriginalsSet;

	private AnimationCurve softZoomCurve;

	/// <summary>
	/// Multiplier on zoom steps. DoZoom recomputes it on each call, either from the speed curve or
	/// as 1.
	/// </summary>
	private float normalizedZoomSpeed = 1f;

	private Vector3 originalPanTargetScale;

	/// <summary>
	/// Temporary target position before the current pan step. Axes excluded from panning are reset
	/// to it.
	/// </summary>
	private Vector3 lastTemporaryTargetPosition;

	private Quaternion tempQuaternion;

	private Vector3 tempVec3;

	private Vector3 tempVector3;

	private bool applyZoomSpeedModifier;

	private CameraOrbitZoomSpeedModifierType zoomSpeedModifierType = CameraOrbitZoomSpeedModifierType.None;

	/// <summary>
	/// Maps zoom progress to a speed multiplier. SetZoomSpeedModifierType builds it.
	/// </summary>
	private AnimationCurve zoomSpeedCurve = new AnimationCurve();

	private float zoomDelta;

	private float zoomProgress;

	/// <summary>
	/// Objects that receive an OnZoom message on every DoZoom call. SetDoZoomCallbackObject adds
	/// them.
	/// </summary>
	private GameObject[] doZoomCallbackObjects = new GameObject[0];

	/// <summary>
	/// When set, LateUpdate replaces the minimum pitch every frame so the camera stays above a
	/// floor panRadius below the target.
	/// </summary>
	private bool useDynamicMinimumY;

	private float targetVerticalDistance;

	private Vector3 targetVerticalLimit;

	private Vector3 targetVerticalOffset;

	private float originalAbsOrbitMinimumY;

	/// <summary>
	/// Extra vertical distance added before the dynamic minimum pitch is computed.
	/// </summary>
	private float targetVerticalNegativeLimitOffset;

	private GUIStyle zoomBarStyle;

	private GUIStyle menuButtonStyle;

	private float menuButtonHeight;

	private float zoomBarHeight;

	private float thumbHeight;

	/// <summary>
	/// Seeds every current, desired and gyro value from the camera's pose after turning it to face
	/// the target, so the first LateUpdate causes no jump. Without a target it logs an error and
	/// returns before base.Awake. Zoom limits are only checked here, with warnings; they are not
	/// corrected.
	/// </summary>
	public override void Awake()
	{
		// Copied first so LateUpdate doesn't treat the serialized flags as a change and send them
		// to control.
		lastPanning = panning;
		lastRotating = rotating;
		if (!target)
		{
			Debug.LogError(kLogMessages.ERR_CAM_NOTARGET, this);
			return;
		}
		// Facing the target first makes the Euler angles read below describe the orbit position.
		LookAtTarget();
		base.Awake();
		CreateTemporaryTarget();
		currentX = base.transform.eulerAngles.y;
		currentY = base.transform.eulerAngles.x;
		desiredX = currentX;
		desiredY = currentY;
		UpdateDesiredYPercentage();
		unconstrainedDesiredX = currentX;
		unconstrainedDesiredY = currentY;
		gyroX = desiredX;
		gyroY = desiredY;
		lastGyroX = desiredX;
		lastGyroY = desiredY;
		// The starting camera-to-target distance becomes the zoom, current and desired distance,
		// so position zoom starts where the camera was placed.
		zoomDistance = Vector3.Distance(base.transform.position, target.position);
		currentDistance = zoomDistance;
		desiredDistance = zoomDistance;
		UpdateDesiredDistancePercentage();
		currentFieldOfView = GetComponent<Camera>().fieldOfView;
		desiredFieldOfView = GetComponent<Camera>().fieldOfView;
		currentOrthographicSize = GetComponent<Camera>().orthographicSize;
		desiredOrthographicSize = GetComponent<Camera>().orthographicSize;
		// Distance in the original pose is the reference for zoomRate, which is 0 at this
		// distance.
		originalZoomDistance = Vector3.Distance(originals.cameraTransform.position, originals.targetTransform.position);
		GetCurrentZoomValues();
		lastZoomRate = zoomRate;
		currentZoomRate = 1f;
		if ((bool)zoomTarget)
		{
			originalZoomTargetPosition = zoomTarget.transform.position;
		}
		// These checks only warn. The clamps in LateUpdate and GetCurrentZoomValues enforce the
		// ranges later.
		switch (zoomMethod)
		{
		case ZoomMethod.Position:
			if (zoomPositionMinimum > zoomDistance)
			{
				Debug.LogWarning(kLogMessages.WRN_ZOOM_MINIMUM_DISTANCE + " (" + zoomPositionMinimum + " > " + zoomDistance + ")", this);
			}
			if (zoomPositionMaximum < zoomDistance)
			{
				Debug.LogWarning(kLogMessages.WRN_ZOOM_MAXIMUM_DISTANCE + " (" + zoomPositionMaximum + " < " + zoomDistance + ")", this);
			}
			if (zoomPositionMinimum >= zoomPositionMaximum)
			{
				Debug.LogWarning(kLogMessages.WRN_ZOOM_MAX_GREATER_THAN_MIN, this);
			}
			break;
		case ZoomMethod.FieldOfView:
			if (zoomFieldOfViewMinimum > GetComponent<Camera>().fieldOfView)
			{
				Debug.LogWarning(kLogMessages.WRN_ZOOM_FOV_MINIMUM_DISTANCE + " (" + zoomFieldOfViewMinimum + " > " + GetComponent<Camera>().fieldOfView + ")", this);
			}
			if (zoomFieldOfViewMaximum < GetComponent<Camera>().fieldOfView)
			{
				Debug.LogWarning(kLogMessages.WRN_ZOOM_FOV_MAXIMUM_DISTANCE + " (" + zoomFieldOfViewMaximum + " < " + GetComponent<Camera>().fieldOfView + ")", this);
			}
			if (zoomFieldOfViewMinimum >= zoomFieldOfViewMaximum)
			{
				Debug.LogWarning(kLogMessages.WRN_ZOOM_FOV_MAX_GREATER_THAN_MIN, this);
			}
			break;
		case ZoomMethod.Orthographic:
			if (zoomOrthographicMinimum > GetComponent<Camera>().orthographicSize)
			{
				Debug.LogWarning(kLogMessages.WRN_ZOOM_ORTHO_MINIMUM_DISTANCE + " (" + zoomOrthographicMinimum + " > " + GetComponent<Camera>().orthographicSize + ")", this);
			}
			if (zoomOrthographicMaximum < GetComponent<Camera>().orthographicSize)
			{
				Debug.LogWarning(kLogMessages.WRN_ZOOM_ORTHO_MAXIMUM_DISTANCE + " (" + zoomOrthographicMaximum + " < " + GetComponent<Camera>().orthographicSize + ")", this);
			}
			if (zoomOrthographicMinimum >= zoomOrthographicMaximum)
			{
				Debug.LogWarning(kLogMessages.WRN_ZOOM_ORTHO_MAX_GREATER_THAN_MIN, this);
			}
			break;
		}
		// Passing true clamps the serialized orbit offsets to their allowed ranges; the later
		// calls from LateUpdate skip that clamp.
		SetupOrbitMinMaxVariables(true);
		if ((bool)target && animatedTarget)
		{
			AddFlag(CameraFlag.Animated);
			AddFlag(CameraFlag.ContinuousUpdate);
		}
		AddFlag(CameraFlag.PositionZoomable);
		AddFlag(CameraFlag.FieldOfViewZoomable);
		AddFlag(CameraFlag.OrthographicZoomable);
		// Baseline limits that LateUpdate shifts when the target's distance from the camera
		// changes.
		originalZoomPositionMinimum = zoomPositionMinimum;
		originalZoomPositionMaximum = zoomPositionMaximum;
		vrFieldOfView = kConstants.CAMERA_VR_FOV_ORBIT;
		if (zoomTarget != null)
		{
			lastZoomTargetPosition = zoomTarget.position;
		}
		if (panTarget != null)
		{
			originalPanTargetScale = panTarget.localScale;
		}
	}

	/// <summary>
	/// Builds a transform chain, pivot (optional) → axisY → axisX → rotationTarget, under the
	/// rotation target's old parent, so yaw and pitch can go to separate nodes. With a reference
	/// transform, the pivot sits at the reference and faces the camera with yaw only, and axisY
	/// copies the reference rotation. Without one, axisY sits at the target and faces the camera.
	/// While no rotation target is set it returns without change, and LateUpdate calls it every
	/// frame until both axes exist.
	/// </summary>
	public override void CreateRotationTargetAxis()
	{
		if (!(rotationTarget != null))
		{
			return;
		}
		rotationTargetAxisX = new GameObject(name + "_rotationTargetAxisX").transform;
		rotationTargetAxisY = new GameObject(name + "_rotationTargetAxisY").transform;
		if (rotationTargetAxisReference != null)
		{
			rotationTargetPivot = new GameObject(name + "_rotationTargetPivot").transform;
			rotationTargetPivot.SetParent(rotationTarget.parent);
			rotationTargetPivot.position = rotationTargetAxisReference.position;
			rotationTargetPivot.transform.rotation = Quaternion.LookRotation(base.transform.position - rotationTargetPivot.position, Vector3.up);
			Quaternion rotation = rotationTargetPivot.transform.rotation;
			Vector3 eulerAngles = rotation.eulerAngles;
			// Zeroing pitch and roll keeps only yaw, so the pivot stays level.
			eulerAngles.x = 0f;
			eulerAngles.z = 0f;
			rotation.eulerAngles = eulerAngles;
			rotationTargetPivot.transform.rotation = rotation;
			rotationTargetAxisY.SetParent(rotationTargetPivot);
			rotationTargetAxisY.transform.localPosition = Vector3.zero;
			rotationTargetAxisY.transform.rotation = rotationTargetAxisReference.rotation;
		}
		else
		{
			rotationTargetAxisY.SetParent(rotationTarget.parent);
			rotationTargetAxisY.position = target.position;
			rotationTargetAxisY.transform.rotation = Quaternion.LookRotation(base.transform.position - rotationTargetAxisY.position, Vector3.up);
		}
		rotationTargetAxisX.SetParent(rotationTargetAxisY);
		if (rotationTargetAxisReference != null)
		{
			rotationTargetAxisX.position = rotationTargetAxisReference.position;
		}
		else
		{
			rotationTargetAxisX.position = target.position;
		}
		// axisX starts from the stored Euler angles, which LateUpdate updates later.
		Quaternion localRotation = rotationTargetAxisX.localRotation;
		localRotation.eulerAngles = rotationTargetAxisXEuler;
		rotationTargetAxisX.localRotation = localRotation;
		// Reparenting last keeps the rotation target's world pose and hangs it under both axes.
		rotationTarget.SetParent(rotationTargetAxisX);
	}

	public override void Start()
	{
		base.Start();
	}

	public override void UseCameraOrbitControlStateData(CameraOrbitControlStateData _cameraOrbitControlStateData)
	{
		UseCameraOrbitControlStateData(_cameraOrbitControlStateData, true, true);
	}

	/// <summary>
	/// Only desired values change, and they are not clamped here. The next LateUpdate clamps them
	/// and eases the camera toward them with the usual damping.
	/// </summary>
	public override void UseCameraOrbitControlStateData(CameraOrbitControlStateData _cameraOrbitControlStateData, bool useRotation, bool useZoom)
	{
		if (useRotation)
		{
			desiredX = _cameraOrbitControlStateData.desiredX;
			desiredY = _cameraOrbitControlStateData.desiredY;
		}
		if (useZoom)
		{
			desiredDistance = _cameraOrbitControlStateData.desiredDistance;
			desiredFieldOfView = _cameraOrbitControlStateData.desiredFieldOfView;
			desiredOrthographicSize = _cameraOrbitControlStateData.desiredOrthographicSize;
		}
	}

	public override bool CameraOrbitControlStateIsSet(CameraOrbitControlStateData _cameraOrbitControlStateData)
	{
		// Exact float comparison: true only when all five desired values match.
		if (desiredX == _cameraOrbitControlStateData.desiredX && desiredY == _cameraOrbitControlStateData.desiredY && desiredDistance == _cameraOrbitControlStateData.desiredDistance && desiredFieldOfView == _cameraOrbitControlStateData.desiredFieldOfView)
		{
			return desiredOrthographicSize == _cameraOrbitControlStateData.desiredOrthographicSize;
		}
		return false;
	}

	public override void SetOriginalZoomTargetPosition(Vector3 _originalZoomTargetPosition)
	{
		originalZoomTargetPosition = _originalZoomTargetPosition;
	}

	/// <summary>
	/// Derives the field of view that shows, at the minimum zoom distance, the same view height as
	/// the permanent original field of view shows at this soft distance. Example: original 60°,
	/// soft 10 and zoomPositionMinimum 5 give a height of 2·tan(30°)·10 ≈ 11.55 and a field of view
	/// of 2·atan(11.55/10) ≈ 98.2°. Dividing by 0.008726646 (π/360) turns the half-angle in radians
	/// into the full angle in degrees. A value of zero leaves the previous FOV minimum in place.
	/// </summary>
	public override void SetSoftZoomPositionMinimum(float _softZoomPositionMinimum)
	{
		softZoomPositionMinimum = _softZoomPositionMinimum;
		if (softZoomPositionMinimum != 0f)
		{
			softZoomPositionMinimumViewHeight = 2f * Mathf.Tan(permanentOriginals.fieldOfView * 0.5f * (float)Math.PI / 180f) * softZoomPositionMinimum;
			softZoomFOVMinimum = Mathf.Atan(softZoomPositionMinimumViewHeight / (zoomPositionMinimum * 2f)) / 0.008726646f;
		}
		softZoomOriginalsSet = false;
	}

	/// <summary>
	/// Same as the minimum setter, matched at zoomPositionMaximum. Example: original 60°, soft 50
	/// and maximum 100 give a height of 57.7 and 2·atan(0.289) ≈ 32.2°.
	/// </summary>
	public override void SetSoftZoomPositionMaximum(float _softZoomPositionMaximum)
	{
		softZoomPositionMaximum = _softZoomPositionMaximum;
		if (softZoomPositionMaximum != 0f)
		{
			softZoomPositionMaximumViewHeight = 2f * Mathf.Tan(permanentOriginals.fieldOfView * 0.5f * (float)Math.PI / 180f) * softZoomPositionMaximum;
			softZoomFOVMaximum = Mathf.Atan(softZoomPositionMaximumViewHeight / (zoomPositionMaximum * 2f)) / 0.008726646f;
		}
		softZoomOriginalsSet = false;
	}

	public override void ApplyZoomSpeedSettings()
	{
		// 40 counts as normal speed, so a zoomSpeed of 80 gives 2.
		normalizedZoomSpeed = zoomSpeed / 40f;
	}

	public override void SetNormalizedZoomSpeed(float _normalizedZoomSpeed)
	{
		zoomSpeed = _normalizedZoomSpeed * 40f;
		normalizedZoomSpeed = _normalizedZoomSpeed;
		softZoomOriginalsSet = false;
	}

	public override void SetSoftZoomDamping(float _softZoomDamping)
	{
		softZoomDamping = _softZoomDamping;
		softZoomOriginalsSet = false;
	}

	public override void SetSoftZoomFOVMinimum(float _softZoomFOVMinimum)
	{
		softZoomFOVMinimum = _softZoomFOVMinimum;
		softZoomOriginalsSet = false;
	}

	public override void SetSoftZoomFOVMaximum(float _softZoomFOVMaximum)
	{
		softZoomFOVMaximum = _softZoomFOVMaximum;
		softZoomOriginalsSet = false;
	}

	public override float GetSoftZoomFOVMinimum()
	{
		return softZoomFOVMinimum;
	}

	public override float GetSoftZoomFOVMaximum()
	{
		return softZoomFOVMaximum;
	}

	/// <summary>
	/// Applies only to position zoom while not flying or frozen, with both soft FOV limits
	/// positive. It changes the camera's field of view with zoom distance. The three-key linear
	/// curve is rebuilt once per settings change: the soft FOV minimum at progress 0, the original
	/// FOV at the original camera's progress, and the soft maximum at 1. Example: limits 1–100 and
	/// an original distance of 20 put the middle key at 19/99 ≈ 0.19.
	/// </summary>
	public override void UpdateSoftZoomLimits()
	{
		if (zoomMethod == ZoomMethod.Position && !isFlying && !freezed && !(softZoomFOVMinimum <= 0f) && !(softZoomFOVMaximum <= 0f))
		{
			if (!softZoomOriginalsSet)
			{
				originalZoomProgress = (Vector3.Distance(originals.cameraTransform.position, originals.targetTransform.position) - zoomPositionMinimum) / (zoomPositionMaximum - zoomPositionMinimum);
				softZoomCurve = new AnimationCurve();
				Keyframe[] softZoomKeys = new Keyframe[0];
				softZoomKeys = (Keyframe[])RuntimeServices.AddArrays(typeof(Keyframe), softZoomKeys, new Keyframe[1]
				{
					new Keyframe(0f, softZoomFOVMinimum)
				});
				softZoomKeys = (Keyframe[])RuntimeServices.AddArrays(typeof(Keyframe), softZoomKeys, new Keyframe[1]
				{
					new Keyframe(originalZoomProgress, originals.fieldOfView)
				});
				softZoomKeys = (Keyframe[])RuntimeServices.AddArrays(typeof(Keyframe), softZoomKeys, new Keyframe[1]
				{
					new Keyframe(1f, softZoomFOVMaximum)
				});
				SetLinearTangents(softZoomKeys);
				int i = 0;
				for (int count = softZoomKeys.Length; i < count; i++)
				{
					softZoomCurve.AddKey(softZoomKeys[i]);
				}
				softZoomOriginalsSet = true;
			}
			positionZoomProgress = (desiredDistance - zoomPositionMinimum) / (zoomPositionMaximum - zoomPositionMinimum);
			// With damping, the FOV moves deltaTime·damping of the way toward the curve value each
			// frame; without it, the FOV jumps there.
			if (softZoomDamping > 0f)
			{
				GetComponent<Camera>().fieldOfView = Mathf.Lerp(GetComponent<Camera>().fieldOfView, softZoomCurve.Evaluate(positionZoomProgress), Time.deltaTime * softZoomDamping);
			}
			else
			{
				GetComponent<Camera>().fieldOfView = softZoomCurve.Evaluate(positionZoomProgress);
			}
		}
	}

	/// <summary>
	/// Sets each key's in and out tangents to the slope of the straight line to its neighbour, so
	/// the curve is piecewise linear through the keys. A vertical step gets an infinite slope and a
	/// flat segment zero. The array is edited in place; the first key gets no in tangent and the
	/// last no out tangent.
	/// </summary>
	public override void SetLinearTangents(Keyframe[] keys)
	{
		int i = 0;
		Vector2 previousPoint = default(Vector2);
		Vector2 point = default(Vector2);
		Vector2 nextPoint = default(Vector2);
		Vector2 delta = default(Vector2);
		for (int count = keys.Length; i < count; i++)
		{
			if (i > 0)
			{
				previousPoint = new Vector2(keys[i - 1].time, keys[i - 1].value);
				point = new Vector2(keys[i].time, keys[i].value);
				delta = point - previousPoint;
				if (delta.x == 0f)
				{
					keys[i].inTangent = float.PositiveInfinity;
				}
				else if (delta.y == 0f)
				{
					keys[i].inTangent = 0f;
				}
				else
				{
					keys[i].inTangent = delta.y / delta.x;
				}
			}
			if (i < keys.Length - 1)
			{
				nextPoint = new Vector2(keys[i + 1].time, keys[i + 1].value);
				point = new Vector2(keys[i].time, keys[i].value);
				delta = nextPoint - point;
				if (delta.x == 0f)
				{
					keys[i].outTangent = float.PositiveInfinity;
				}
				else if (delta.y == 0f)
				{
					keys[i].outTangent = 0f;
				}
				else
				{
					keys[i].outTangent = delta.y / delta.x;
				}
			}
		}
	}

	public override void SetUseDynamicMinimumY(object[] @params)
	{
		// Message-style entry: the first parameter is converted to bool.
		bool useDynamicMinimumY = Convert.ToBoolean(@params[0]);
		SetUseDynamicMinimumY(useDynamicMinimumY);
	}

	public override void SetUseDynamicMinimumY(bool _useDynamicMinimumY)
	{
		useDynamicMinimumY = _useDynamicMinimumY;
	}

	/// <summary>
	/// Per-frame pipeline: refresh soft zoom and dynamic limits, react to changed settings, turn
	/// mouse input into desired values, and clamp them to the orbit and zoom limits. It then moves
	/// the target toward the temporary target, eases the current values, builds and applies
	/// rotation and position, and updates the zoom bar. The main block is skipped while flying,
	/// frozen or without a target, but the axis bookkeeping at the start and end still runs.
	/// </summary>
	public override void LateUpdate()
	{
		if (useDynamicMinimumY && base.enabled)
		{
			// The floor lies panRadius below the original target, scaled by the pan target's
			// height scale, or below the pan target's height when a pan target is set.
			targetVerticalOffset = Vector3.up * (0f - panRadius);
			if (panTarget != null)
			{
				targetVerticalOffset.y = targetVerticalOffset.y * panTarget.localScale.y;
			}
			targetVerticalLimit = originals.targetTransform.position + targetVerticalOffset;
			if (panTarget != null)
			{
				targetVerticalLimit = new Vector3(originals.targetTransform.position.x, panTarget.position.y, originals.targetTransform.position.z) + targetVerticalOffset;
			}
			UnityEngine.Debug.DrawLine(originals.targetTransform.position, targetVerticalLimit, Color.yellow);
			targetVerticalDistance = Mathf.Abs(target.position.y - targetVerticalLimit.y) + targetVerticalNegativeLimitOffset;
			// Minimum pitch becomes -asin(vertical distance / camera distance) in degrees.
			// Example: a floor 5 below the target with the camera 10 away gives asin(0.5) = 30°,
			// so a minimum pitch of -30° keeps the camera at most 5 below the target.
			absOrbitMinimumY = Mathf.Asin(targetVerticalDistance / Vector3.Distance(base.transform.position, target.position)) * Mathf.Rad2Deg * -1f;
		}
		UpdateSoftZoomLimits();
		StoreOldAxes();
		UpdateCameraInputTransform();
		// Until the scene starts, edits to orbit limits, panning and rotating are not picked up.
		// After that, a change re-derives the limits or goes through the setters that notify
		// control.
		if (kGlobals.sceneStarted)
		{
			if (lastOrbitMinimumX != orbitMinimumX || lastOrbitMaximumX != orbitMaximumX || lastOrbitMinimumY != orbitMinimumY || lastOrbitMaximumY != orbitMaximumY)
			{
				SetupOrbitMinMaxVariables();
			}
			if (lastPanning != panning)
			{
				SetPanning(panning);
			}
			if (lastRotating != rotating)
			{
				SetRotating(rotating);
			}
		}
		// While frozen, the stored pose tracks whatever moved the camera, so unfreezing continues
		// from there.
		if (freezed)
		{
			currentPosition = base.transform.position;
			currentRotation = base.transform.rotation;
		}
		if (!isFlying && !freezed && (bool)target)
		{
			if (kGlobals.sceneStarted)
			{
				// zoomProgress, 0 at the minimum and 1 at the maximum, is taken before this
				// frame's input, so the speed curve in DoZoom sees last frame's desired value.
				switch (zoomMethod)
				{
				case ZoomMethod.Position:
					zoomProgress = (desiredDistance - zoomPositionMinimum) / (zoomPositionMaximum - zoomPositionMinimum);
					break;
				case ZoomMethod.FieldOfView:
					zoomProgress = (desiredFieldOfView - zoomFieldOfViewMinimum) / (zoomFieldOfViewMaximum - zoomFieldOfViewMinimum);
					break;
				case ZoomMethod.Orthographic:
					zoomProgress = (desiredOrthographicSize - zoomOrthographicMinimum) / (zoomOrthographicMaximum - zoomOrthographicMinimum);
					break;
				}
				// anyButtonHeld is "any mouse button held". mouseFree is "the pointer is free of GUI and 2D/3D
				// text elements".
				bool anyButtonHeld = Input.GetButton("Fire1") || Input.GetButton("Fire2") || Input.GetButton("Fire3");
				bool mouseFree = k.input.IsMouseFree(new FreeExclude[]
				{
					FreeExclude.GUIElement,
					FreeExclude.Text2D,
					FreeExclude.Text3D
				}) && !k.input.IsMouseOverGUI();
				clickFreeInput = (anyButtonHeld && mouseFree);
				// Press edge: a button newly held with the pointer free starts a free drag.
				// Release edge: once no button was held on the previous frame, the drag ends.
				// Between the two, dragFreeInput keeps its value even if the pointer moves over
				// the GUI.
				if (!buttonDown && clickFreeInput)
				{
					dragFreeInput = true;
				}
				else if (dragFreeInput && !buttonDown)
				{
					dragFreeInput = false;
				}
				buttonDown = anyButtonHeld;
				// A fresh free left press arms the rotation gesture; DoRotationGesture then judges
				// the drag.
				if (Input.GetButtonDown("Fire1") && kGlobals.rotatingVisible && clickFreeInput && dragFreeInput && !kGlobals.vr)
				{
					rotationGestureStarted = true;
				}
				// Branches are checked in order. Left+right pans, left alone orbits (or pans when
				// panning mode is on), right zooms and middle pans. The wheel zooms only when no
				// earlier branch matched. Pan branches also need a positive speed and radius and a
				// visible "Panning" tool button.
				if (Input.GetButton("Fire1") && Input.GetButton("Fire2") && panSpeed > 0f && panRadius > 0f && clickFreeInput && dragFreeInput && k.toolButtons.GetVisible("Panning"))
				{
					DoPan(GetInputAxisX(), GetInputAxisY(), 0.02f);
				}
				else if (Input.GetButton("Fire1") && !panning && clickFreeInput && dragFreeInput)
				{
					// The 0.0009 multiplier matters only to the old orbit formula; the swipe
					// formula ignores it.
					DoOrbit(GetInputAxisX(), GetInputAxisY(), 0.0009f);
					DoRotationGesture();
				}
				else if (Input.GetButton("Fire1") && panning && panSpeed > 0f && panRadius > 0f && clickFreeInput && dragFreeInput && k.toolButtons.GetVisible("Panning"))
				{
					DoPan(GetInputAxisX(), GetInputAxisY(), 0.02f);
				}
				else if (Input.GetButton("Fire2") && zoom && clickFreeInput && dragFreeInput)
				{
					float inputAxisY = GetInputAxisY();
					// Vertical drag is negated before zooming. The multiplier reaches only the
					// OnZoom callbacks.
					DoZoom(inputAxisY * -1f, 0.03f);
					zoomEvent = true;
				}
				else if (Input.GetButton("Fire3") && panSpeed > 0f && panRadius > 0f && clickFreeInput && dragFreeInput && k.toolButtons.GetVisible("Panning"))
				{
					DoPan(GetInputAxisX(), GetInputAxisY(), 0.02f);
				}
				else if (Input.GetAxis("Mouse ScrollWheel") != 0f && zoom && k.input.IsMouseOnScreen() && mouseFree)
				{
					// Multiplying by zoomBarTrackSize cancels the division in DoZoom. Example: a
					// wheel value of 0.1 on a 1–100 position range at normal speed adds 9.9 to the
					// desired distance.
					DoZoom(Input.GetAxis("Mouse ScrollWheel") * -1f * zoomBarTrackSize, 10f);
					zoomEvent = true;
				}
			}
			if (kGlobals.vrVisible && target != null)
			{
				Transform transform = base.transform;
				// The input transform's yaw is offset by the permanent original camera yaw, so
				// headset forward starts at the original view.
				transform.rotation = Quaternion.Euler(cameraInputTransform.eulerAngles.x, cameraInputTransform.eulerAngles.y + permanentOriginals.cameraTransform.rotation.eulerAngles.y, cameraInputTransform.eulerAngles.z);
				gyroX = transform.eulerAngles.y;
				gyroY = transform.eulerAngles.x;
				// Unwraps across 0/360. Example: last 10 and current 350 make last 370, giving a
				// delta of -20 instead of 340.
				if (lastGyroX < 90f && gyroX > 270f)
				{
					lastGyroX += 360f;
				}
				if (gyroX < 90f && lastGyroX > 270f)
				{
					lastGyroX -= 360f;
				}
				if (lastGyroY < 90f && gyroY > 270f)
				{
					lastGyroY += 360f;
				}
				if (gyroY < 90f && lastGyroY > 270f)
				{
					lastGyroY -= 360f;
				}
				if (kGlobals.vr)
				{
					// Yaw goes in as a delta, so other yaw input still adds to it; pitch is set
					// absolutely.
					AddDesiredDeltaX(gyroX - lastGyroX);
					SetDesiredY(gyroY);
					lastGyroX = gyroX;
					lastGyroY = gyroY;
				}
			}
			// Position limits are forced positive so the distance never reaches zero.
			if (!(zoomPositionMinimum > 0f))
			{
				zoomPositionMinimum = 0.01f;
			}
			if (!(zoomPositionMaximum > 0f))
			{
				zoomPositionMaximum = 0.01f;
			}
			originalTargetDistance = Vector3.Distance(originals.targetTransform.position, base.transform.position);
			currentTargetDistance = Vector3.Distance(target.position, base.transform.position);
			// Zoom limits follow the target when panning freely on all three axes without a pan
			// target, or with a pan target of positive scale. They shift by the change in the
			// target's distance from the camera. Example: limits 1–100, original distance 20 and
			// current distance 25 give 6–105. The minimum never falls below a tenth of its
			// original value.
			bool limitsTrackTarget = panTarget == null && panning && panAxes.x && panAxes.y && panAxes.z;
			if (!limitsTrackTarget)
			{
				limitsTrackTarget = (panTarget != null && panTarget.localScale.x > 0f && panTarget.localScale.y > 0f && panTarget.localScale.z > 0f);
			}
			if (!animatedTarget && limitsTrackTarget)
			{
				zoomPositionMinimum = originalZoomPositionMinimum + (currentTargetDistance - originalTargetDistance);
				zoomPositionMaximum = originalZoomPositionMaximum + (currentTargetDistance - originalTargetDistance);
				if (!(zoomPositionMinimum >= originalZoomPositionMinimum * 0.1f))
				{
					zoomPositionMinimum = originalZoomPositionMinimum * 0.1f;
				}
			}
			UpdateZoomOverflow();
			if (zoomMethod == ZoomMethod.Position)
			{
				desiredDistance = Mathf.Clamp(desiredDistance, zoomPositionMinimum, zoomPositionMaximum);
				if (orbitZoom.x || orbitZoom.y)
				{
					if (desiredDistance >= zoomPositionMinimum && desiredDistance <= zoomPositionMaximum)
					{
						// Moves desired halfway each frame toward the angle at the same fraction
						// of its range as the distance. Example: absolute limits of -45 to 45 at a
						// normalized distance of 0.5 aim for 0.
						float targetDistanceNormalized = GetTargetDistanceNormalized(true);
						if (orbitZoom.x && !freeOrbitOnX)
						{
							float targetX = absOrbitMinimumX + (absOrbitMaximumX - absOrbitMinimumX) * targetDistanceNormalized;
							desiredX = Mathf.Lerp(desiredX, targetX, 0.5f);
						}
						if (orbitZoom.y && !freeOrbitOnY)
						{
							float targetY = absOrbitMinimumY + (absOrbitMaximumY - absOrbitMinimumY) * targetDistanceNormalized;
							desiredY = Mathf.Lerp(desiredY, targetY, 0.5f);
						}
					}
				}
			}
			// Applied speeds ramp up from zero after a start or a direction switch, closing
			// deltaTime of the gap each frame.
			appliedRotationSpeed = Mathf.Lerp(appliedRotationSpeed, rotationSpeed, Time.deltaTime);
			appliedRotationYSpeed = Mathf.Lerp(appliedRotationYSpeed, rotationYSpeed, Time.deltaTime);
			if (rotating && kGlobals.rotatingVisible && kGlobals.sceneStarted)
			{
				// Clockwise subtracts from yaw and AntiClockwise adds; vertical Up adds to pitch
				// and Down subtracts.
				AddDesiredDeltaX(appliedRotationSpeed * Time.deltaTime * ((rotationDirection == RotationDirection.Clockwise) ? (-1f) : 1f));
				if (rotationDirectionVertical != RotationDirectionVertical.None)
				{
					AddDesiredDeltaY(appliedRotationYSpeed * Time.deltaTime * ((rotationDirectionVertical != RotationDirectionVertical.Up) ? (-1f) : 1f));
				}
			}
			if (!freeOrbitOnX)
			{
				float unclampedX = desiredX;
				// Clamping at a yaw limit reverses automatic rotation, so it bounces between the
				// limits.
				desiredX = Mathf.Clamp(desiredX, absOrbitMinimumX, absOrbitMaximumX);
				if (desiredX != unclampedX)
				{
					SwitchRotationDirection();
				}
			}
			if (kGlobals.vr)
			{
				float eyeBaseDistance = 0f;
				if (zoomMethod == ZoomMethod.Position)
				{
					eyeBaseDistance = zoomPositionMaximum - zoomPositionMinimum;
				}
				else if (target != null)
				{
					eyeBaseDistance = Vector3.Distance(base.transform.position, target.position);
				}
				if (eyeBaseDistance > 0f)
				{
					// Angle that half the eye distance subtends at the zoom range or camera
					// distance. Example: an eye distance of 0.064 at 10 gives about 0.18°. The
					// clamp to half the Y range keeps the narrowed range from inverting.
					eyeDistanceOffset = Mathf.Asin(anaglyphSettings.eyeDistance * 0.5f / eyeBaseDistance) * Mathf.Rad2Deg;
					eyeDistanceOffset = Mathf.Clamp(eyeDistanceOffset, 0f, (absOrbitMaximumY - absOrbitMinimumY) * 0.5f);
				}
			}
			if (!freeOrbitOnY)
			{
				desiredY = Mathf.Clamp(desiredY, absOrbitMinimumY + eyeDistanceOffset, absOrbitMaximumY - eyeDistanceOffset);
			}
			GetCurrentZoomValues();
			// The target follows the temporary target only when it is not animated and either
			// panning is possible or a zoom target is set. With a zoom target, zoom damping is
			// used; otherwise pan damping times 1.8.
			bool moveTarget = !animatedTarget && ((panSpeed > 0f && panRadius > 0f) || zoomTarget != null);
			if (moveTarget)
			{
				if (panDamping > 0f)
				{
					if (zoomTarget != null)
					{
						target.position = Vector3.Lerp(target.position, temporaryTarget.transform.position, Time.deltaTime * zoomDamping);
					}
					else
					{
						target.position = Vector3.Lerp(target.position, temporaryTarget.transform.position, Time.deltaTime * panDamping * 1.8f);
					}
				}
				else
				{
					target.position = temporaryTarget.transform.position;
				}
			}
			// Runs when the zoom rate or the zoom target's position changed. The temporary target
			// is placed a fraction t2 of the way from the original target to the zoom target. With
			// currentZoomRate at 1, t2 equals zoomRate, so zooming halfway in from the original
			// distance puts it halfway. After DoPan sets currentZoomRate to zoomRate, t2 is 1 and
			// the temporary target sits on the zoom target.
			if ((bool)zoomTarget && (zoomRate != lastZoomRate || zoomTarget.position != lastZoomTargetPosition))
			{
				if (currentZoomRate == 0f)
				{
					currentZoomRate += Time.deltaTime * zoomDamping;
				}
				float t2;
				if (currentZoomRate >= zoomRate)
				{
					t2 = zoomRate / currentZoomRate;
				}
				else
				{
					t2 = 1f;
				}
				temporaryTarget.transform.position = Vector3.Lerp(originals.targetTransform.position, zoomTarget.position, t2);
				temporaryTarget.transform.position = ClampPanningField(temporaryTarget.transform.position);
				lastZoomRate = zoomRate;
				lastZoomTargetPosition = zoomTarget.position;
			}
			// While rotating, desired pitch and distance ease back to their stored fractions, so
			// moving limits keep the same relative view.
			if (rotating)
			{
				MaintainDesiredYPercentage();
				MaintainDesiredDistancePercentage();
			}
			if (orbitDamping > 0f && !usingCameraInputTransform)
			{
				// LerpAngle takes the short way round 360, so easing from 350 to 10 passes through
				// 0.
				currentX = Mathf.LerpAngle(currentX, desiredX, Time.deltaTime * orbitDamping);
				currentY = Mathf.LerpAngle(currentY, desiredY, Time.deltaTime * orbitDamping);
			}
			else
			{
				currentX = desiredX;
				currentY = desiredY;
			}
			// Keeps current pitch inside the limits even while it is still easing from a value
			// outside them.
			if (!freeOrbitOnY)
			{
				currentY = Mathf.Clamp(currentY, absOrbitMinimumY + eyeDistanceOffset, absOrbitMaximumY - eyeDistanceOffset);
			}
			Quaternion quaternion = Quaternion.Euler(currentY, currentX, 0f);
			// LandscapeRight adds 180° of roll to match the flipped screen.
			unconstrainedRotation = ((Screen.orientation != ScreenOrientation.LandscapeRight) ? Quaternion.Euler(unconstrainedDesiredY, unconstrainedDesiredX, cameraInputTransform.transform.eulerAngles.z) : Quaternion.Euler(unconstrainedDesiredY, unconstrainedDesiredX, cameraInputTransform.transform.eulerAngles.z + 180f));
			// With an animated target, the orbit is expressed in the target's frame, and the fixed
			// axes are then overwritten.
			if (animatedTarget)
			{
				quaternion = target.rotation * quaternion;
				unconstrainedRotation = target.rotation * unconstrainedRotation;
				tempVec3 = quaternion.eulerAngles;
				tempVector3 = unconstrainedRotation.eulerAngles;
				if (animatedAxes.x)
				{
					tempVec3.x = animatedAxes.value.x;
					tempVector3.x = animatedAxes.value.x;
				}
				if (animatedAxes.y)
				{
					tempVec3.y = animatedAxes.value.y;
					tempVector3.y = animatedAxes.value.y;
				}
				if (animatedAxes.z)
				{
					tempVec3.z = animatedAxes.value.z;
					tempVector3.z = animatedAxes.value.z;
				}
				quaternion.eulerAngles = tempVec3;
				unconstrainedRotation.eulerAngles = tempVector3;
			}
			// Splits the orbit rotation. Each of pitch and yaw drives either the camera or the
			// rotation target; on the side it doesn't drive, that angle is set back to the
			// original camera value.
			rotationTargetRotaion = quaternion;
			if (!useCameraRotaionY)
			{
				tempVec3 = quaternion.eulerAngles;
				tempVec3.x = originals.cameraTransform.rotation.eulerAngles.x;
				quaternion.eulerAngles = tempVec3;
			}
			else
			{
				tempVec3 = rotationTargetRotaion.eulerAngles;
				tempVec3.x = originals.cameraTransform.rotation.eulerAngles.x;
				rotationTargetRotaion.eulerAngles = tempVec3;
			}
			if (!useCameraRotaionX)
			{
				tempVec3 = quaternion.eulerAngles;
				tempVec3.y = originals.cameraTransform.rotation.eulerAngles.y;
				quaternion.eulerAngles = tempVec3;
			}
			else
			{
				tempVec3 = rotationTargetRotaion.eulerAngles;
				tempVec3.y = originals.cameraTransform.rotation.eulerAngles.y;
				rotationTargetRotaion.eulerAngles = tempVec3;
			}
			// The camera sits currentDistance behind the target along the rotation's forward axis.
			Vector3 orbitPosition = target.position - quaternion * Vector3.forward * currentDistance;
			Vector3 position = target.position - unconstrainedRotation * Vector3.forward * currentDistance;
			// In VR, the roll from the input transform is added, flipped by 180° in
			// LandscapeRight.
			if (kGlobals.vr)
			{
				tempVec3 = quaternion.eulerAngles;
				if (Screen.orientation != ScreenOrientation.LandscapeRight)
				{
					tempVec3.z = cameraInputTransform.rotation.eulerAngles.z;
				}
				else
				{
					tempVec3.z = (cameraInputTransform.rotation * Quaternion.Euler(0f, 0f, 180f)).eulerAngles.z;
				}
				quaternion.eulerAngles = tempVec3;
			}
			if (rotationTarget != null)
			{
				// When the camera doesn't use pitch, the pitch change from the original becomes a
				// negated roll on axisY.
				if (rotationTargetAxisY != null && !useCameraRotaionY)
				{
					Quaternion localRotation = rotationTargetAxisY.localRotation;
					tempVec3 = localRotation.eulerAngles;
					tempVec3.z = (rotationTargetRotaion.eulerAngles.x - originals.cameraTransform.rotation.eulerAngles.x) * -1f;
					localRotation.eulerAngles = tempVec3;
					rotationTargetAxisY.localRotation = localRotation;
				}
				rotationTargetAxisXEuler.x = 0f;
				// The negated yaw is applied to axisX further down, once the hierarchy exists.
				rotationTargetAxisXEuler.y = rotationTargetRotaion.eulerAngles.y * -1f;
				rotationTargetAxisXEuler.z = 0f;
			}
			// A non-animated target applies the stored currentRotation and currentPosition, then
			// stores this pass's values in them. An animated target applies this pass's values at
			// once.
			if (!animatedTarget)
			{
				base.transform.rotation = currentRotation;
			}
			else
			{
				base.transform.rotation = quaternion;
			}
			currentRotation = quaternion;
			if (!animatedTarget)
			{
				SetPosition(currentPosition);
			}
			else
			{
				SetPosition(orbitPosition);
			}
			currentPosition = orbitPosition;
			if (rotationTargetAxisX == null || rotationTargetAxisY == null)
			{
				CreateRotationTargetAxis();
			}
			else
			{
				Quaternion localRotation2 = rotationTargetAxisX.localRotation;
				localRotation2.eulerAngles = rotationTargetAxisXEuler;
				rotationTargetAxisX.localRotation = localRotation2;
			}
			if (unconstrainedTransform != null)
			{
				unconstrainedTransform.position = position;
				unconstrainedTransform.rotation = unconstrainedRotation;
			}
			// Only the active zoom method writes to the camera; position zoom reaches it through
			// currentDistance.
			if (zoomMethod == ZoomMethod.FieldOfView)
			{
				GetComponent<Camera>().fieldOfView = currentFieldOfView;
			}
			else if (zoomMethod == ZoomMethod.Orthographic)
			{
				GetComponent<Camera>().orthographicSize = currentOrthographicSize;
			}
			if (zoomEvent)
			{
				// The zoom event carries the current value and the normalized desired value.
				switch (zoomMethod)
				{
				case ZoomMethod.Position:
					kService.events.DoCameraZoom(currentDistance, GetTargetDistanceNormalized(true));
					break;
				case ZoomMethod.FieldOfView:
					kService.events.DoCameraZoom(currentFieldOfView, GetFieldOfViewNormalized(true));
					break;
				case ZoomMethod.Orthographic:
					kService.events.DoCameraZoom(currentOrthographicSize, GetOrthographicSizeNormalized(true));
					break;
				}
				kService.zoomBar.Show();
				zoomEvent = false;
			}
			switch (zoomMethod)
			{
			case ZoomMethod.Position:
				kService.zoomBar.SetValue(GetTargetDistanceNormalized(false));
				kService.zoomBar.SetDesiredValue(GetTargetDistanceNormalized(true));
				break;
			case ZoomMethod.FieldOfView:
				kService.zoomBar.SetValue(GetFieldOfViewNormalized(false));
				kService.zoomBar.SetDesiredValue(GetFieldOfViewNormalized(true));
				break;
			case ZoomMethod.Orthographic:
				kService.zoomBar.SetValue(GetOrthographicSizeNormalized(false));
				kService.zoomBar.SetDesiredValue(GetOrthographicSizeNormalized(true));
				break;
			}
		}
		// Runs even when the main block was skipped, matching StoreOldAxes at the start.
		StoreNewAxes();
		if (!kGlobals.vr && !freezed)
		{
			ApplyCameraAngleOffset();
		}
	}

	/// <summary>
	/// Sets the speed and normalized bounds for vertical automatic rotation. If none is running, it
	/// heads toward the nearer bound first: nearer to (or equally near) the min bound picks Down,
	/// nearer to the max bound picks Up. Example: at 0.2 with bounds 0.1 and 0.9 it goes Down.
	/// </summary>
	public override void SetRotationY(float _speed, float _yMinNorm, float _yMaxNorm)
	{
		if (rotationDirectionVertical == RotationDirectionVertical.None)
		{
			rotationDirectionVertical = (Mathf.Abs(desiredYPercentage - _yMaxNorm) >= Mathf.Abs(desiredYPercentage - _yMinNorm)) ? RotationDirectionVertical.Down : RotationDirectionVertical.Up;
		}
		rotationYSpeed = _speed;
		rotationYMinNorm = _yMinNorm;
		rotationYMaxNorm = _yMaxNorm;
	}

	public override float GetZoom()
	{
		float result = 0f;
		switch (zoomMethod)
		{
		case ZoomMethod.Position:
			result = GetTargetDistanceNormalized(true);
			break;
		case ZoomMethod.FieldOfView:
			result = GetFieldOfViewNormalized(true);
			break;
		case ZoomMethod.Orthographic:
			result = GetOrthographicSizeNormalized(true);
			break;
		}
		return result;
	}

	public override void SetZoom(float _zoom)
	{
		switch (zoomMethod)
		{
		case ZoomMethod.Position:
			SetTargetDistanceNormalized(_zoom);
			break;
		case ZoomMethod.FieldOfView:
			SetFieldOfViewNormalized(_zoom);
			break;
		case ZoomMethod.Orthographic:
			SetOrthographicSizeNormalized(_zoom);
			break;
		}
	}

	/// <summary>
	/// Scales touch movement by frame time divided by touch time, so different frame rates move the
	/// same amount. Example: a 1/60 frame and a 1/30 touch give 0.5. Zero, NaN or infinite ratios
	/// fall back to 1.
	/// </summary>
	public override Vector2 GetTouchDeltaPosition(Touch touch, bool weightPosition)
	{
		float deltaScale = 1f;
		if (weightPosition)
		{
			deltaScale = Time.deltaTime / touch.deltaTime;
			if (deltaScale == 0f || float.IsNaN(deltaScale) || float.IsInfinity(deltaScale))
			{
				deltaScale = 1f;
			}
		}
		return touch.deltaPosition * deltaScale;
	}

	public override void SwitchRotationDirection()
	{
		if (rotationDirection == RotationDirection.Clockwise)
		{
			rotationDirection = RotationDirection.AntiClockwise;
		}
		else
		{
			rotationDirection = RotationDirection.Clockwise;
		}
		// Zeroing the applied speeds makes rotation ramp up again in the new direction.
		appliedRotationSpeed = 0f;
		appliedRotationYSpeed = 0f;
	}

	/// <summary>
	/// Overflow restarts from the current desired values, so earlier overshoot is dropped.
	/// </summary>
	public override void ResetZoomOverflow()
	{
		base.ResetZoomOverflow();
		desiredDistanceOverflow = desiredDistance;
		desiredFieldOfViewOverflow = desiredFieldOfView;
		desiredOrthographicSizeOverflow = desiredOrthographicSize;
	}

	/// <summary>
	/// Position zoom also passes the original limits, since the live limits may have shifted with
	/// the target. FOV and orthographic limits don't shift, so the same pair is passed twice.
	/// </summary>
	public override void UpdateZoomOverflow()
	{
		switch (zoomMethod)
		{
		case ZoomMethod.Position:
			desiredDistanceOverflow = UpdateZoomOverflow(desiredDistanceOverflow, desiredDistance, zoomPositionMaximum, zoomPositionMinimum, originalZoomPositionMaximum, originalZoomPositionMinimum);
			break;
		case ZoomMethod.FieldOfView:
			desiredFieldOfViewOverflow = UpdateZoomOverflow(desiredFieldOfViewOverflow, desiredFieldOfView, zoomFieldOfViewMaximum, zoomFieldOfViewMinimum, zoomFieldOfViewMaximum, zoomFieldOfViewMinimum);
			break;
		case ZoomMethod.Orthographic:
			desiredOrthographicSizeOverflow = UpdateZoomOverflow(desiredOrthographicSizeOverflow, desiredOrthographicSize, zoomOrthographicMaximum, zoomOrthographicMinimum, zoomOrthographicMaximum, zoomOrthographicMinimum);
			break;
		}
	}

	/// <summary>
	/// Eases current zoom toward desired by deltaTime·damping and computes zoomRate relative to the
	/// original value. Example: original distance 20, minimum 1 and desired 10 give (20-10)/(20-1)
	/// ≈ 0.53. Position zoom clamps only the current distance here; FOV and orthographic zoom clamp
	/// the desired value too.
	/// </summary>
	public override void GetCurrentZoomValues()
	{
		switch (zoomMethod)
		{
		case ZoomMethod.Position:
			if (zoomDamping > 0f)
			{
				currentDistance = Mathf.Lerp(currentDistance, desiredDistance, Time.deltaTime * zoomDamping);
			}
			else
			{
				currentDistance = desiredDistance;
			}
			currentDistance = Mathf.Clamp(currentDistance, zoomPositionMinimum, zoomPositionMaximum);
			zoomDistance = currentDistance;
			if (originalZoomDistance != desiredDistance)
			{
				zoomRate = (originalZoomDistance - desiredDistance) / (originalZoomDistance - zoomPositionMinimum);
			}
			else
			{
				zoomRate = 0f;
			}
			break;
		case ZoomMethod.FieldOfView:
			desiredFieldOfView = Mathf.Clamp(desiredFieldOfView, zoomFieldOfViewMinimum, zoomFieldOfViewMaximum);
			if (zoomDamping > 0f)
			{
				currentFieldOfView = Mathf.Lerp(currentFieldOfView, desiredFieldOfView, Time.deltaTime * zoomDamping);
			}
			else
			{
				currentFieldOfView = desiredFieldOfView;
			}
			currentFieldOfView = Mathf.Clamp(currentFieldOfView, zoomFieldOfViewMinimum, zoomFieldOfViewMaximum);
			if (originals.fieldOfView != desiredFieldOfView)
			{
				zoomRate = (originals.fieldOfView - desiredFieldOfView) / (originals.fieldOfView - zoomFieldOfViewMinimum);
			}
			else
			{
				zoomRate = 0f;
			}
			break;
		case ZoomMethod.Orthographic:
			desiredOrthographicSize = Mathf.Clamp(desiredOrthographicSize, zoomOrthographicMinimum, zoomOrthographicMaximum);
			if (zoomDamping > 0f)
			{
				currentOrthographicSize = Mathf.Lerp(currentOrthographicSize, desiredOrthographicSize, Time.deltaTime * zoomDamping);
			}
			else
			{
				currentOrthographicSize = desiredOrthographicSize;
			}
			currentOrthographicSize = Mathf.Clamp(currentOrthographicSize, zoomOrthographicMinimum, zoomOrthographicMaximum);
			if (originals.orthographicSize != desiredOrthographicSize)
			{
				zoomRate = (originals.orthographicSize - desiredOrthographicSize) / (originals.orthographicSize - zoomOrthographicMinimum);
			}
			else
			{
				zoomRate = 0f;
			}
			break;
		}
	}

	/// <summary>
	/// Puts the target back at its original pose, re-aims the camera and reseeds state as Awake
	/// does, but takes angles from the camera only for the axes the camera uses. The zoom target
	/// returns to its stored original position. Overflow is reset last so it starts from the new
	/// desired values.
	/// </summary>
	public override void ResetCamera()
	{
		base.ResetCamera();
		zoomEvent = false;
		target.position = originals.targetTransform.position;
		target.rotation = originals.targetTransform.rotation;
		rotationGestureStarted = false;
		LookAtTarget();
		if (useCameraRotaionX)
		{
			currentX = base.transform.eulerAngles.y;
			desiredX = currentX;
		}
		if (useCameraRotaionY)
		{
			currentY = base.transform.eulerAngles.x;
			// Wraps pitch above 180 to negative to match the limits. Example: 350 becomes -10.
			if (!(currentY <= 180f))
			{
				currentY -= 360f;
			}
			desiredY = currentY;
		}
		UpdateDesiredYPercentage();
		unconstrainedDesiredX = currentX;
		unconstrainedDesiredY = currentY;
		gyroX = desiredX;
		gyroY = desiredY;
		lastGyroX = desiredX;
		lastGyroY = desiredY;
		zoomDistance = Vector3.Distance(base.transform.position, target.position);
		currentDistance = zoomDistance;
		desiredDistance = zoomDistance;
		UpdateDesiredDistancePercentage();
		currentFieldOfView = GetComponent<Camera>().fieldOfView;
		desiredFieldOfView = GetComponent<Camera>().fieldOfView;
		currentOrthographicSize = originals.orthographicSize;
		desiredOrthographicSize = originals.orthographicSize;
		temporaryTarget.transform.position = target.position;
		temporaryTarget.transform.rotation = target.rotation;
		GetCurrentZoomValues();
		lastZoomRate = zoomRate;
		currentZoomRate = 1f;
		if ((bool)zoomTarget)
		{
			zoomTarget.transform.position = originalZoomTargetPosition;
		}
		ResetZoomOverflow();
	}

	public override Vector2 GetPosition(bool desired)
	{
		return (!desired) ? new Vector2(currentX, currentY) : new Vector2(desiredX, desiredY);
	}

	public override float GetTargetDistance(bool desired)
	{
		return (!desired) ? currentDistance : desiredDistance;
	}

	public override void SetTargetDistanceNormalized(float _zoom)
	{
		// Maps 0..1 linearly onto the position zoom range. Example: 0.5 on 1–100 gives 50.5.
		// Overflow is synced so no old overshoot remains.
		desiredDistance = zoomPositionMinimum + (zoomPositionMaximum - zoomPositionMinimum) * _zoom;
		desiredDistanceOverflow = desiredDistance;
		UpdateDesiredDistancePercentage();
	}

	public override float GetTargetDistanceNormalized(bool desired)
	{
		return kUtils.NormalizeMinMax((!desired) ? currentDistance : desiredDistance, zoomPositionMinimum, zoomPositionMaximum);
	}

	public override float GetFieldOfView(bool desired)
	{
		return (!desired) ? currentFieldOfView : desiredFieldOfView;
	}

	public override float GetYProgress()
	{
		// Fraction of desired pitch within the Y range: 0 at the minimum and 1 at the maximum.
		return (desiredY - absOrbitMinimumY) / (absOrbitMaximumY - absOrbitMinimumY);
	}

	public override float GetAbsOrbitMinimumY()
	{
		return absOrbitMinimumY;
	}

	public override float GetAbsOrbitMinimumX()
	{
		return absOrbitMinimumX;
	}

	public override float GetAbsOrbitMaximumY()
	{
		return absOrbitMaximumY;
	}

	public override float GetAbsOrbitMaximumX()
	{
		return absOrbitMaximumX;
	}

	public override void SetFieldOfViewNormalized(float _zoom)
	{
		desiredFieldOfView = zoomFieldOfViewMinimum + (zoomFieldOfViewMaximum - zoomFieldOfViewMinimum) * _zoom;
	}

	public override float GetFieldOfViewNormalized(bool desired)
	{
		return kUtils.NormalizeMinMax((!desired) ? currentFieldOfView : desiredFieldOfView, zoomFieldOfViewMinimum, zoomFieldOfViewMaximum);
	}

	public override float GetOrthographicSize(bool desired)
	{
		return (!desired) ? currentOrthographicSize : desiredOrthographicSize;
	}

	public override void SetOrthographicSizeNormalized(float _zoom)
	{
		desiredOrthographicSize = zoomOrthographicMinimum + (zoomOrthographicMaximum - zoomOrthographicMinimum) * _zoom;
	}

	public override float GetOrthographicSizeNormalized(bool desired)
	{
		return kUtils.NormalizeMinMax((!desired) ? currentOrthographicSize : desiredOrthographicSize, zoomOrthographicMinimum, zoomOrthographicMaximum);
	}

	/// <summary>
	/// Where the camera ends up once easing finishes: desiredDistance behind the target along the
	/// desired rotation.
	/// </summary>
	public override Vector3 GetDesiredPosition()
	{
		return target.position - (GetDesiredRotation() * Vector3.forward * desiredDistance);
	}

	public override float GetDesiredX()
	{
		return desiredX;
	}

	public override float GetDesiredy()
	{
		return desiredY;
	}

	public override float GetDesiredDistance()
	{
		return desiredDistance;
	}

	public override float GetDesiredFieldOfView()
	{
		return desiredFieldOfView;
	}

	public override float GetDesiredOrthographicSize()
	{
		return desiredOrthographicSize;
	}

	/// <summary>
	/// Same composition as LateUpdate uses for the desired angles, without the camera-rotation
	/// routing or the VR roll.
	/// </summary>
	public virtual Quaternion GetDesiredRotation()
	{
		Quaternion quaternion = Quaternion.Euler(desiredY, desiredX, 0f);
		if (animatedTarget)
		{
			quaternion = target.rotation * quaternion;
			tempVec3 = quaternion.eulerAngles;
			if (animatedAxes.x)
			{
				tempVec3.x = animatedAxes.value.x;
			}
			if (animatedAxes.y)
			{
				tempVec3.y = animatedAxes.value.y;
			}
			if (animatedAxes.z)
			{
				tempVec3.z = animatedAxes.value.z;
			}
			quaternion.eulerAngles = tempVec3;
		}
		return quaternion;
	}

	public override Vector3 GetUpdatedPosition()
	{
		return target.position - (GetUpdatedRotation() * Vector3.forward * currentDistance);
	}

	public override Quaternion GetUpdatedRotation()
	{
		if (kGlobals.vr)
		{
			return base.GetUpdatedRotation();
		}
		Quaternion quaternion = Quaternion.Euler(currentY, currentX, 0f);
		if (animatedTarget)
		{
			quaternion = target.rotation * quaternion;
			tempVec3 = quaternion.eulerAngles;
			if (animatedAxes.x)
			{
				tempVec3.x = animatedAxes.value.x;
			}
			if (animatedAxes.y)
			{
				tempVec3.y = animatedAxes.value.y;
			}
			if (animatedAxes.z)
			{
				tempVec3.z = animatedAxes.value.z;
			}
			quaternion.eulerAngles = tempVec3;
		}
		return quaternion;
	}

	/// <summary>
	/// Keeps the original distance, but makes the rotation relative to the target's current
	/// rotation, so a rotated target carries the original view along.
	/// </summary>
	public override Vector3 GetUpdatedOriginalPosition()
	{
		if (kGlobals.vr)
		{
			return GetOriginalPosition();
		}
		float originalDistance = Vector3.Distance(originals.cameraTransform.position, originals.targetTransform.position);
		return target.position - (GetUpdatedOriginalRotation() * Vector3.forward * originalDistance);
	}

	public override Quaternion GetUpdatedOriginalRotation()
	{
		return (!kGlobals.vr) ? (target.rotation * originals.cameraTransform.rotation) : GetOriginalRotation();
	}

	/// <summary>
	/// With notifyControl false, state changes without being sent to control. Setting lastRotating
	/// keeps LateUpdate from treating this as a change.
	/// </summary>
	public override void SetRotating(bool _rotating, bool notifyControl)
	{
		if (notifyControl)
		{
			kService.control.SetRotating(_rotating, SenderType.Value);
		}
		rotating = _rotating;
		lastRotating = _rotating;
		appliedRotationSpeed = 0f;
		appliedRotationYSpeed = 0f;
	}

	public override void SetRotating(bool _rotating)
	{
		SetRotating(_rotating, true);
	}

	public override void SetPanning(bool _panning, bool notifyControl)
	{
		if (notifyControl)
		{
			kService.control.SetPanning(_panning, SenderType.Value);
		}
		panning = _panning;
		lastPanning = _panning;
	}

	public override void SetPanning(bool _panning)
	{
		SetPanning(_panning, true);
	}

	/// <summary>
	/// Adopts the camera's current pose as the new desired state, so easing doesn't pull it back
	/// after an outside move.
	/// </summary>
	public override void UpdateDesiredVariables()
	{
		zoomEvent = false;
		desiredX = currentX;
		desiredY = currentY;
		UpdateDesiredYPercentage();
		unconstrainedDesiredX = currentX;
		unconstrainedDesiredY = currentY;
		zoomDistance = Vector3.Distance(base.transform.position, target.position);
		currentDistance = zoomDistance;
		desiredDistance = zoomDistance;
		UpdateDesiredDistancePercentage();
		currentFieldOfView = GetComponent<Camera>().fieldOfView;
		desiredFieldOfView = GetComponent<Camera>().fieldOfView;
		currentOrthographicSize = GetComponent<Camera>().orthographicSize;
		desiredOrthographicSize = GetComponent<Camera>().orthographicSize;
		base.UpdateDesiredVariables();
	}

	/// <summary>
	/// Both desired and unconstrained yaw get the delta; clamping happens later in LateUpdate.
	/// </summary>
	public override void AddDesiredDeltaX(float deltaX)
	{
		desiredX += deltaX;
		unconstrainedDesiredX += deltaX;
	}

	public override void SetDesiredX(float x)
	{
		desiredX = x;
		unconstrainedDesiredX = x;
	}

	public override void UpdateDesiredDistancePercentage()
	{
		desiredDistancePercentage = (desiredDistance - zoomPositionMinimum) / (zoomPositionMaximum - zoomPositionMinimum);
	}

	public override void MaintainDesiredDistancePercentage()
	{
		// Closes deltaTime of the gap each frame instead of jumping to the target distance.
		desiredDistance = Mathf.Lerp(desiredDistance, zoomPositionMinimum + (zoomPositionMaximum - zoomPositionMinimum) * desiredDistancePercentage, Time.deltaTime);
	}

	public override void UpdateDesiredYPercentage()
	{
		if (!(absOrbitMinimumY >= absOrbitMaximumY))
		{
			desiredYPercentage = (desiredY - absOrbitMinimumY) / (absOrbitMaximumY - absOrbitMinimumY);
		}
	}

	public override void MaintainDesiredYPercentage()
	{
		if (!(absOrbitMinimumY >= absOrbitMaximumY))
		{
			desiredY = Mathf.Lerp(desiredY, desiredYPercentage * (absOrbitMaximumY - absOrbitMinimumY) + absOrbitMinimumY, Time.deltaTime);
		}
	}

	/// <summary>
	/// zoomProgress is taken before clamping, so it can leave 0..1 when input overshoots. A zero
	/// delta skips the clamp and the fraction update.
	/// </summary>
	public override void AddDesiredDeltaDistance(float deltaDistance)
	{
		desiredDistance += deltaDistance;
		desiredDistanceOverflow += deltaDistance;
		zoomProgress = (desiredDistance - zoomPositionMinimum) / (zoomPositionMaximum - zoomPositionMinimum);
		if (deltaDistance != 0f)
		{
			desiredDistance = Mathf.Clamp(desiredDistance, zoomPositionMinimum, zoomPositionMaximum);
			desiredDistancePercentage = (desiredDistance - zoomPositionMinimum) / (zoomPositionMaximum - zoomPositionMinimum);
		}
	}

	/// <summary>
	/// The clamp and fraction update run only for non-zero deltas. The direction flips when the
	/// fraction reaches rotationYMaxNorm going Up or rotationYMinNorm going Down, so vertical
	/// automatic rotation bounces between them.
	/// </summary>
	public override void AddDesiredDeltaY(float deltaY)
	{
		desiredY += deltaY;
		if (deltaY != 0f)
		{
			if (!freeOrbitOnY)
			{
				desiredY = Mathf.Clamp(desiredY, absOrbitMinimumY + eyeDistanceOffset, absOrbitMaximumY - eyeDistanceOffset);
			}
			if (!(absOrbitMinimumY >= absOrbitMaximumY))
			{
				desiredYPercentage = (desiredY - absOrbitMinimumY) / (absOrbitMaximumY - absOrbitMinimumY);
			}
		}
		unconstrainedDesiredY += deltaY;
		if (!(desiredYPercentage < rotationYMaxNorm) && rotationDirectionVertical == RotationDirectionVertical.Up)
		{
			rotationDirectionVertical = RotationDirectionVertical.Down;
		}
		else if (!(desiredYPercentage > rotationYMinNorm) && rotationDirectionVertical == RotationDirectionVertical.Down)
		{
			rotationDirectionVertical = RotationDirectionVertical.Up;
		}
	}

	/// <summary>
	/// Wraps angles above 180 to negative, so a VR pitch reading of 350 becomes -10 before
	/// clamping.
	/// </summary>
	public override void SetDesiredY(float y)
	{
		if (y > 180f)
		{
			y -= 360f;
		}
		desiredY = y;
		unconstrainedDesiredY = y;
		UpdateDesiredYPercentage();
	}

	/// <summary>
	/// Swipe formula: a drag across the full screen width turns fullSwipeRotation degrees times the
	/// speed multiplier. Example: multiplier 1 on a 1920-wide landscape screen turns a 96 px drag
	/// into 220·0.05 = 11° of yaw. Portrait screens scale horizontal swipes by width/height.
	/// Vertical input is negated for pitch.
	/// </summary>
	protected override void DoOrbit(float xAxis, float yAxis, float multiplier)
	{
		if (oldOrbitMethod)
		{
			AddDesiredDeltaX(xAxis * orbitSpeedX * multiplier);
			AddDesiredDeltaY(yAxis * orbitSpeedY * multiplier * -1f);
			return;
		}
		if (autoSpeedSetup)
		{
			// Auto speed: the yaw span is doubled and capped at 360, the pitch span is used as is,
			// and each is divided by its full range. Example: yaw limits of -45 to 45 give 180/360
			// = 0.5.
			if (orbitMaximumX != 0f || orbitMinimumX != 0f)
			{
				freeAngleX = Mathf.Min(360f, (orbitMaximumX - orbitMinimumX) * 2f);
			}
			else
			{
				freeAngleX = maxAngleX;
			}
			multiplierX = freeAngleX / maxAngleX;
			if (orbitMaximumY != 0f || orbitMinimumY != 0f)
			{
				freeAngleY = orbitMaximumY - orbitMinimumY;
			}
			else
			{
				freeAngleY = maxAngleY;
			}
			multiplierY = freeAngleY / maxAngleY;
		}
		else
		{
			multiplierX = orbitSpeedX / 250f;
			multiplierY = orbitSpeedY / 200f;
		}
		if (Screen.width < Screen.height)
		{
			viewAngleScale = (float)Screen.width / (float)Screen.height;
		}
		else
		{
			viewAngleScale = 1f;
		}
		AddDesiredDeltaX(fullSwipeRotation * (xAxis / (float)Screen.width) * multiplierX * viewAngleScale);
		AddDesiredDeltaY(fullSwipeRotation * (yAxis / (float)Screen.height) * multiplierY * -1f);
	}

	/// <summary>
	/// Builds a speed curve over zoom progress. Each enabled end runs from 0.05 at the edge up to
	/// 0.95 at 0.4 or 0.6, with 1 in the middle; ends not enabled stay flat at 1. Keys get linear
	/// slopes, then each key's in and out slopes are averaged. Example: at 0.4, slopes 2.25 and 0.5
	/// average to 1.375. Repeating the current type returns without a rebuild.
	/// </summary>
	public override void SetZoomSpeedModifierType(CameraOrbitZoomSpeedModifierType modifierType)
	{
		if (zoomSpeedModifierType == modifierType)
		{
			return;
		}
		zoomSpeedModifierType = modifierType;
		zoomSpeedCurve = new AnimationCurve();
		Keyframe[] speedKeys = new Keyframe[0];
		if (modifierType == CameraOrbitZoomSpeedModifierType.ZoomingIn || modifierType == CameraOrbitZoomSpeedModifierType.Both)
		{
			speedKeys = (Keyframe[])RuntimeServices.AddArrays(typeof(Keyframe), speedKeys, new Keyframe[1]
			{
				new Keyframe(0f, 0.05f)
			});
			speedKeys = (Keyframe[])RuntimeServices.AddArrays(typeof(Keyframe), speedKeys, new Keyframe[1]
			{
				new Keyframe(0.4f, 0.95f)
			});
		}
		else
		{
			speedKeys = (Keyframe[])RuntimeServices.AddArrays(typeof(Keyframe), speedKeys, new Keyframe[1]
			{
				new Keyframe(0f, 1f)
			});
			speedKeys = (Keyframe[])RuntimeServices.AddArrays(typeof(Keyframe), speedKeys, new Keyframe[1]
			{
				new Keyframe(0.4f, 1f)
			});
		}
		speedKeys = (Keyframe[])RuntimeServices.AddArrays(typeof(Keyframe), speedKeys, new Keyframe[1]
		{
			new Keyframe(0.5f, 1f)
		});
		if (modifierType == CameraOrbitZoomSpeedModifierType.ZoomingOut || modifierType == CameraOrbitZoomSpeedModifierType.Both)
		{
			speedKeys = (Keyframe[])RuntimeServices.AddArrays(typeof(Keyframe), speedKeys, new Keyframe[1]
			{
				new Keyframe(0.6f, 0.95f)
			});
			speedKeys = (Keyframe[])RuntimeServices.AddArrays(typeof(Keyframe), speedKeys, new Keyframe[1]
			{
				new Keyframe(1f, 0.05f)
			});
		}
		else
		{
			speedKeys = (Keyframe[])RuntimeServices.AddArrays(typeof(Keyframe), speedKeys, new Keyframe[1]
			{
				new Keyframe(0.6f, 1f)
			});
			speedKeys = (Keyframe[])RuntimeServices.AddArrays(typeof(Keyframe), speedKeys, new Keyframe[1]
			{
				new Keyframe(1f, 1f)
			});
		}
		speedKeys = SetTangents(speedKeys);
		speedKeys = SmoothTangents(speedKeys);
		int i = 0;
		for (int count = speedKeys.Length; i < count; i++)
		{
			zoomSpeedCurve.AddKey(speedKeys[i]);
		}
	}

	public override Keyframe[] SetTangents(Keyframe[] keys)
	{
		int i = 0;
		Vector2 previousPoint = default(Vector2);
		Vector2 point = default(Vector2);
		Vector2 nextPoint = default(Vector2);
		Vector2 delta = default(Vector2);
		for (int count = keys.Length; i < count; i++)
		{
			if (i > 0)
			{
				previousPoint = new Vector2(keys[i - 1].time, keys[i - 1].value);
				point = new Vector2(keys[i].time, keys[i].value);
				delta = point - previousPoint;
				if (delta.x == 0f)
				{
					keys[i].inTangent = float.PositiveInfinity;
				}
				else if (delta.y == 0f)
				{
					keys[i].inTangent = 0f;
				}
				else
				{
					keys[i].inTangent = delta.y / delta.x;
				}
			}
			if (i < keys.Length - 1)
			{
				nextPoint = new Vector2(keys[i + 1].time, keys[i + 1].value);
				point = new Vector2(keys[i].time, keys[i].value);
				delta = nextPoint - point;
				if (delta.x == 0f)
				{
					keys[i].outTangent = float.PositiveInfinity;
				}
				else if (delta.y == 0f)
				{
					keys[i].outTangent = 0f;
				}
				else
				{
					keys[i].outTangent = delta.y / delta.x;
				}
			}
		}
		return keys;
	}

	/// <summary>
	/// Averaging makes each key's in and out tangents equal, which removes corners at the keys.
	/// </summary>
	public override Keyframe[] SmoothTangents(Keyframe[] keys)
	{
		int i = 0;
		float meanTangent = default(float);
		for (int count = keys.Length; i < count; i++)
		{
			meanTangent = (keys[i].inTangent + keys[i].outTangent) * 0.5f;
			keys[i].inTangent = meanTangent;
			keys[i].outTangent = meanTangent;
		}
		return keys;
	}

	public override float GetZoomProgress()
	{
		return zoomProgress;
	}

	/// <summary>
	/// Turns input into a fraction of the zoom range via zoomBarTrackSize and applies it to the
	/// active zoom method. A positive fraction shrinks distance, FOV or size (zoom in); a negative
	/// one grows it. The speed curve applies only when the direction matches the modifier type.
	/// Example: with ZoomingIn, steps in near the minimum evaluate to about 0.05 and slow down.
	/// </summary>
	public override void DoZoom(float yAxis, float multiplier)
	{
		float zoomRange = default(float);
		int i = 0;
		for (int count = doZoomCallbackObjects.Length; i < count; i++)
		{
			// Each receiver gets a three-element array of axis, multiplier and null. Having no
			// receiver is allowed.
			doZoomCallbackObjects[i].SendMessage("OnZoom", new object[3]
			{
				yAxis,
				multiplier,
				null
			}, SendMessageOptions.DontRequireReceiver);
		}
		zoomDelta = (yAxis + 0f) / zoomBarTrackSize;
		if (zoomDelta > 0f)
		{
			if (zoomSpeedModifierType == CameraOrbitZoomSpeedModifierType.ZoomingIn || zoomSpeedModifierType == CameraOrbitZoomSpeedModifierType.Both)
			{
				applyZoomSpeedModifier = true;
			}
			else
			{
				applyZoomSpeedModifier = false;
			}
		}
		else if (zoomDelta < 0f)
		{
			if (zoomSpeedModifierType == CameraOrbitZoomSpeedModifierType.ZoomingOut || zoomSpeedModifierType == CameraOrbitZoomSpeedModifierType.Both)
			{
				applyZoomSpeedModifier = true;
			}
			else
			{
				applyZoomSpeedModifier = false;
			}
		}
		else
		{
			applyZoomSpeedModifier = false;
		}
		if (zoomSpeedCurve.keys.Length > 1 && applyZoomSpeedModifier)
		{
			normalizedZoomSpeed = zoomSpeedCurve.Evaluate(zoomProgress);
		}
		else
		{
			normalizedZoomSpeed = 1f;
		}
		switch (zoomMethod)
		{
		case ZoomMethod.Position:
			zoomRange = zoomPositionMaximum - zoomPositionMinimum;
			AddDesiredDeltaDistance(zoomDelta * zoomRange * -1f * normalizedZoomSpeed);
			break;
		case ZoomMethod.FieldOfView:
			zoomRange = zoomFieldOfViewMaximum - zoomFieldOfViewMinimum;
			desiredFieldOfView -= zoomDelta * zoomRange * normalizedZoomSpeed;
			desiredFieldOfViewOverflow -= zoomDelta * zoomRange * normalizedZoomSpeed;
			zoomProgress = (desiredFieldOfView - zoomFieldOfViewMinimum) / (zoomFieldOfViewMaximum - zoomFieldOfViewMinimum);
			break;
		case ZoomMethod.Orthographic:
			zoomRange = zoomOrthographicMaximum - zoomOrthographicMinimum;
			desiredOrthographicSize -= zoomDelta * zoomRange * normalizedZoomSpeed;
			desiredOrthographicSizeOverflow -= zoomDelta * zoomRange * normalizedZoomSpeed;
			zoomProgress = (desiredOrthographicSize - zoomOrthographicMinimum) / (zoomOrthographicMaximum - zoomOrthographicMinimum);
			break;
		}
		// A pan target resized since Awake re-clamps the temporary target to its new bounds.
		if (panTarget != null && originalPanTargetScale != panTarget.localScale)
		{
			ClampPan();
		}
	}

	/// <summary>
	/// Moves the temporary target in screen directions: it is aligned to the camera, then
	/// translated along its own right axis and the camera's world up, both negated. Example:
	/// panSpeed 10, x input 5 and multiplier 0.02 move it 1 unit.
	/// </summary>
	public override void DoPan(float xAxis, float yAxis, float multiplier)
	{
		lastTemporaryTargetPosition = temporaryTarget.transform.position;
		temporaryTarget.transform.rotation = base.transform.rotation;
		temporaryTarget.transform.Translate(Vector3.right * (0f - xAxis) * panSpeed * multiplier);
		temporaryTarget.transform.Translate(base.transform.up * (0f - yAxis) * panSpeed * multiplier, Space.World);
		ClampPan();
		// Drags the zoom target along and matches currentZoomRate, so the next placement factor is
		// 1 and the temporary target stays where it was panned.
		if ((bool)zoomTarget && zoomRate != 0f)
		{
			zoomTarget.transform.position = temporaryTarget.transform.position;
			currentZoomRate = zoomRate;
		}
	}

	public override void ClampPan()
	{
		ClampPan(temporaryTarget.transform);
	}

	/// <summary>
	/// With a pan target, the object is reparented under it for the clamp, so ±panRadius applies in
	/// the pan target's local space; the old parent is then restored. Without one, axes excluded by
	/// panAxes are reset to their pre-pan values, and the position is clamped to a cube of
	/// ±panRadius around the permanent original target.
	/// </summary>
	public override void ClampPan(Transform _temporaryTarget)
	{
		if ((bool)panTarget)
		{
			Transform parent = _temporaryTarget.transform.parent;
			_temporaryTarget.transform.parent = panTarget.transform;
			Vector3 minimum = Vector3.up * (0f - panRadius) + Vector3.right * (0f - panRadius) + Vector3.forward * (0f - panRadius);
			Vector3 maximum = Vector3.up * panRadius + Vector3.right * panRadius + Vector3.forward * panRadius;
			_temporaryTarget.transform.localPosition = ClampVector3(_temporaryTarget.transform.localPosition, minimum, maximum);
			_temporaryTarget.transform.parent = parent;
			return;
		}
		tempVec3 = _temporaryTarget.transform.position;
		if (!panAxes.x)
		{
			tempVec3.x = lastTemporaryTargetPosition.x;
		}
		if (!panAxes.y)
		{
			tempVec3.y = lastTemporaryTargetPosition.y;
		}
		if (!panAxes.z)
		{
			tempVec3.z = lastTemporaryTargetPosition.z;
		}
		_temporaryTarget.transform.position = tempVec3;
		_temporaryTarget.transform.position = ClampPanningField(_temporaryTarget.transform.position);
	}

	/// <summary>
	/// Axis-aligned cube of ±panRadius around the permanent original target. Example: radius 25
	/// around the origin keeps each coordinate within -25..25.
	/// </summary>
	protected override Vector3 ClampPanningField(Vector3 vector)
	{
		Vector3 minimum = default(Vector3);
		Vector3 maximum = default(Vector3);
		minimum = permanentOriginals.targetTransform.position - Vector3.one * panRadius;
		maximum = permanentOriginals.targetTransform.position + Vector3.one * panRadius;
		return ClampVector3(vector, minimum, maximum);
	}

	protected override Vector3 ClampVector3(Vector3 vector, Vector3 minimum, Vector3 maximum)
	{
		Vector3 result = vector;
		result.x = Mathf.Clamp(vector.x, minimum.x, maximum.x);
		result.y = Mathf.Clamp(vector.y, minimum.y, maximum.y);
		result.z = Mathf.Clamp(vector.z, minimum.z, maximum.z);
		return result;
	}

	/// <summary>
	/// Armed by a free left press. While rotating, a drag whose gap exceeds
	/// rotationGestureStopSpeed against the current direction stops rotation. While stopped, a gap
	/// above rotationGestureStartSpeed starts rotation in the drag's direction. Either outcome
	/// disarms the gesture until the next press; smaller gaps leave it armed.
	/// </summary>
	protected override void DoRotationGesture()
	{
		if (!rotationGesture || !rotationGestureStarted)
		{
			return;
		}
		if (Mathf.Abs(currentX - desiredX) > rotationGestureStopSpeed && rotating)
		{
			if (rotationDirection == RotationDirection.Clockwise)
			{
				if (!(currentX - desiredX >= 0f))
				{
					rotating = false;
					rotationGestureStarted = false;
				}
			}
			else if (rotationDirection == RotationDirection.AntiClockwise && !(currentX - desiredX <= 0f))
			{
				rotating = false;
				rotationGestureStarted = false;
			}
		}
		else if (Mathf.Abs(currentX - desiredX) > rotationGestureStartSpeed && !rotating)
		{
			rotating = true;
			rotationGestureStarted = false;
			// Desired yaw ahead of current picks AntiClockwise, which adds to yaw.
			if (!(currentX - desiredX >= 0f))
			{
				rotationDirection = RotationDirection.AntiClockwise;
			}
			else
			{
				rotationDirection = RotationDirection.Clockwise;
			}
		}
	}

	/// <summary>
	/// Starts at the target with the camera's rotation and is handed to kService.temporary along
	/// with this object's name.
	/// </summary>
	protected override void CreateTemporaryTarget()
	{
		if ((bool)target)
		{
			temporaryTarget = new GameObject(kConstants.TEMPORARY_TARGET_OBJECT);
			temporaryTarget.transform.position = target.position;
			temporaryTarget.transform.rotation = base.transform.rotation;
			kService.temporary.Attach(temporaryTarget, gameObject.name);
		}
	}

	protected override void LookAtTarget()
	{
		if ((bool)target)
		{
			base.transform.LookAt(target);
		}
	}

	/// <summary>
	/// In VR, the original position is rebuilt from the input-driven rotation at the current
	/// distance; otherwise the stored pose is used.
	/// </summary>
	public override Vector3 GetOriginalPosition()
	{
		if (kGlobals.vr)
		{
			return GetOriginalTargetPosition() + (GetOriginalRotation() * Vector3.forward * Vector3.Distance(base.transform.position, target.position) * -1f);
		}
		return originals.cameraTransform.position;
	}

	/// <summary>
	/// In VR: the input rotation with yaw offset by the original camera yaw, both angles wrapped
	/// above 180 to negative, then clamped to the orbit limits unless a range has zero width.
	/// </summary>
	public override Quaternion GetOriginalRotation()
	{
		if (kGlobals.vr && cameraInputTransform != null)
		{
			cameraInputTransformEulers = cameraInputTransform.eulerAngles;
			cameraInputTransformEulers.y = cameraInputTransformEulers.y + permanentOriginals.cameraTransform.rotation.eulerAngles.y;
			if (!(cameraInputTransformEulers.x <= 180f))
			{
				cameraInputTransformEulers.x = cameraInputTransformEulers.x - 360f;
			}
			if (!(cameraInputTransformEulers.y <= 180f))
			{
				cameraInputTransformEulers.y = cameraInputTransformEulers.y - 360f;
			}
			if (absOrbitMinimumX != absOrbitMaximumX)
			{
				cameraInputTransformEulers.y = Mathf.Clamp(cameraInputTransformEulers.y, absOrbitMinimumX, absOrbitMaximumX);
			}
			if (absOrbitMinimumY != absOrbitMaximumY)
			{
				cameraInputTransformEulers.x = Mathf.Clamp(cameraInputTransformEulers.x, absOrbitMinimumY, absOrbitMaximumY);
			}
			return Quaternion.Euler(cameraInputTransformEulers);
		}
		return originals.cameraTransform.rotation;
	}

	public override Vector3 GetOriginalTargetPosition()
	{
		return (!kGlobals.vr) ? originals.targetTransform.position : originals.targetTransform.position;
	}

	protected override void SetupOrbitMinMaxVariables()
	{
		SetupOrbitMinMaxVariables(false);
	}

	/// <summary>
	/// Absolute limits are the original camera angles plus the offsets, with pitch wrapped above
	/// 180. Example: original pitch 20 with -30 and 40 gives -10 and 60; original pitch 350 with
	/// -20 gives 330, wrapped to -30. Yaw is not wrapped. The last values record what was applied,
	/// so LateUpdate spots changes.
	/// </summary>
	protected override void SetupOrbitMinMaxVariables(bool clampVariables)
	{
		if (clampVariables)
		{
			orbitMinimumX = Mathf.Clamp(orbitMinimumX, -360f, 0f);
			orbitMaximumX = Mathf.Clamp(orbitMaximumX, 0f, 360f);
			orbitMinimumY = Mathf.Clamp(orbitMinimumY, -360f, 0f);
			orbitMaximumY = Mathf.Clamp(orbitMaximumY, 0f, 360f);
		}
		freeOrbitOnX = (orbitMinimumX == 0f && orbitMaximumX == 0f);
		freeOrbitOnY = (orbitMinimumY == 0f && orbitMaximumY == 0f);
		Vector3 eulerAngles = originals.cameraTransform.eulerAngles;
		absOrbitMinimumX = eulerAngles.y + orbitMinimumX;
		absOrbitMaximumX = eulerAngles.y + orbitMaximumX;
		absOrbitMinimumY = eulerAngles.x + orbitMinimumY;
		if (!(absOrbitMinimumY <= 180f))
		{
			absOrbitMinimumY -= 360f;
		}
		originalAbsOrbitMinimumY = absOrbitMinimumY;
		absOrbitMaximumY = eulerAngles.x + orbitMaximumY;
		if (!(absOrbitMaximumY <= 180f))
		{
			absOrbitMaximumY -= 360f;
		}
		lastOrbitMinimumX = orbitMinimumX;
		lastOrbitMaximumX = orbitMaximumX;
		lastOrbitMinimumY = orbitMinimumY;
		lastOrbitMaximumY = orbitMaximumY;
		// Awake's earlier UpdateDesiredYPercentage call finds both limits at zero and leaves the
		// fraction unset, so it is computed here.
		if (desiredYPercentage == 0f)
		{
			UpdateDesiredYPercentage();
		}
	}

	public override void SetDoZoomCallbackObject(GameObject doZoomCallbackObject)
	{
		// Appends without checking, so an object added twice receives OnZoom twice.
		doZoomCallbackObjects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), doZoomCallbackObjects, new GameObject[1]
		{
			doZoomCallbackObject
		});
	}

	public override void SetRotationTarget(Transform _rotationTarget)
	{
		rotationTarget = _rotationTarget;
	}

	public override void SetRotationTargetAxisReference(Transform _rotationTargetAxisReference)
	{
		rotationTargetAxisReference = _rotationTargetAxisReference;
	}

	public override void SetUseCameraRotaionX(bool _useCameraRotaionX)
	{
		useCameraRotaionX = _useCameraRotaionX;
	}

	public override void SetUseCameraRotaionY(bool _useCameraRotaionY)
	{
		useCameraRotaionY = _useCameraRotaionY;
	}

	public override void OnHintShow(object[] @params)
	{
		// Any shown hint stops automatic rotation while this camera is enabled.
		if (base.enabled && rotating)
		{
			SetRotating(false);
		}
	}

	public override void OnSetCameraZoomByAxes(object[] @params)
	{
		if (zoom)
		{
			// The second parameter is the zoom amount, passed unchanged to DoZoom, so positive
			// values zoom in.
			float inputAxisY = (float)Convert.ToDouble(@params[1]);
			switch (zoomMethod)
			{
			case ZoomMethod.Position:
				DoZoom(inputAxisY, 0.025f);
				break;
			case ZoomMethod.FieldOfView:
				DoZoom(inputAxisY, 0.015f);
				break;
			case ZoomMethod.Orthographic:
				DoZoom(inputAxisY, 0.015f);
				break;
			}
			zoomEvent = true;
		}
	}

	/// <summary>
	/// Needs a current skin. Styles are fetched on the first call and layout starts on the next.
	/// The track size is the zoom bar height minus the thumb height. Example: a 300 bar with thumb
	/// ratio 0.1 gives 270, so a 27 px drag zooms a tenth of the range.
	/// </summary>
	public override void OnGUI()
	{
		if (!k.skinManager.GetCurrentGUISkin())
		{
			return;
		}
		if (RuntimeServices.EqualityOperator(zoomBarStyle, (object)null) || RuntimeServices.EqualityOperator(menuButtonStyle, (object)null))
		{
			zoomBarStyle = kService.skinManager.GetCurrentGUISkin().GetStyle("Zoom Bar");
			menuButtonStyle = kService.skinManager.GetCurrentGUISkin().GetStyle("Menu Button");
			return;
		}
		menuButtonHeight = menuButtonStyle.fixedHeight + menuButtonStyle.margin.top + menuButtonStyle.margin.bottom;
		zoomBarHeight = kScreen.rect.height * k.zoom.rectRelativeHeight - menuButtonHeight - zoomBarStyle.margin.top - (float)((!kGlobals.menuButtonVisible || !kService.popupMenu.popupMenuEnabled) ? zoomBarStyle.margin.bottom : 0);
		thumbHeight = zoomBarHeight * k.zoomBar.thumbRelativeHeight;
		zoomBarTrackSize = zoomBarHeight - thumbHeight;
	}

	public override void OnSetAnaglyph(object[] @params)
	{
		base.OnSetAnaglyph(@params);
		// In VR view, the maximum FOV is raised to at least the original FOV so the original stays
		// reachable.
		if (kGlobals.vrVisible)
		{
			zoomFieldOfViewMaximum = Mathf.Max(originals.fieldOfView, zoomFieldOfViewMaximum);
		}
	}

	public override void OnBeforeCameraChange(object[] @params)
	{
		// params[1] is the camera becoming active. When it is this camera in VR, the original FOV
		// is set to the VR orbit value; otherwise it is restored from the permanent originals.
		// This value feeds zoomRate and, on the next rebuild, the soft zoom curve.
		kCameraControl newCamera = @params[1] as kCameraControl;
		if (newCamera == this && kGlobals.vr)
		{
			originals.fieldOfView = kConstants.CAMERA_VR_FOV_ORBIT;
		}
		else
		{
			originals.fieldOfView = permanentOriginals.fieldOfView;
		}
	}

	public override void Main()
	{
	}
}
