/*
 * Drives a camera that glides over the surfaces of chosen objects. A hidden panning transform is
 * moved by drag input or by automatic rotation, and a ray is cast along its forward axis against
 * the objects' layer; a hit on a collider tagged "CameraCanMove" sets where the camera and its
 * target should go. Awake builds the three helper transforms (panning, desired camera, desired
 * target) that the later methods read and write. Each LateUpdate turns mouse buttons and the wheel
 * into pans, rotation gestures or zoom changes, then eases the real camera, target, distance,
 * field of view or orthographic size toward their desired values and reports zoom to shared
 * services. When a pan leaves the surface, DoSurface tries rotated pan directions built by
 * PanningToDegrees and GetNewAngles, and PingPong reverses auto-rotation if none of them lands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = RenderSharp.Debug;
using Boo.Lang.Runtime;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/CameraSurface")]
public class kCameraSurface : kCameraControl
{
	/// <summary>
	/// When true, LateUpdate eases each camera axis with its own rate scaled by panMultiplier; when
	/// false, one Lerp with factor panDamping * 2 moves all axes together.
	/// </summary>
	public bool lookAtDirection;
	/// <summary>
	/// Objects whose colliders form the surface. Awake moves them and all their descendants onto
	/// the surface layer, and LateUpdate skips all movement while this array is empty.
	/// </summary>
	public GameObject[] controlObjects;
	public float panDamping;
	public Vector3 panMultiplier;
	public float panSpeed;
	public bool rotating;
	public float rotationSpeed;
	public RotationDirection rotationDirection;
	/// <summary>
	/// A rotation gesture must exceed rotationGestureStartSpeed to start rotating and
	/// rotationGestureStopSpeed to stop it; the defaults of 65 and 30 make stopping easier than
	/// starting.
	/// </summary>
	public bool rotationGesture;
	public float rotationGestureStartSpeed;
	public float rotationGestureStopSpeed;
	public bool zoom;
	public ZoomMethod zoomMethod;
	public float zoomDistance;
	public float zoomDamping;
	/// <summary>
	/// LateUpdate replaces a non-positive minimum or maximum distance with 0.01 before clamping.
	/// </summary>
	public float zoomPositionMinimum;
	public float zoomPositionMaximum;
	public float zoomFieldOfViewMinimum;
	public float zoomFieldOfViewMaximum;
	public float zoomOrthographicMinimum;
	public float zoomOrthographicMaximum;
	public float zoomSpeed;
	/// <summary>
	/// Created in Awake. DoSurface moves panningTransform, while desiredCamera and desiredTarget
	/// hold the points the real camera and target ease toward.
	/// </summary>
	private Transform panningTransform;
	private Transform desiredCamera;
	private Transform desiredTarget;
	/// <summary>
	/// Distances are measured from the surface hit point out along its normal; current chases
	/// desired each frame.
	/// </summary>
	private float currentDistance;
	private float desiredDistance;
	private float currentFieldOfView;
	private float desiredFieldOfView;
	private float currentOrthographicSize;
	private float desiredOrthographicSize;
	/// <summary>
	/// Scratch values for the pan-direction search: a, b and c are the pan components and length,
	/// angle is the pan direction in degrees, and the new* fields hold one rotated candidate.
	/// </summary>
	private float a;
	private float b;
	private float c;
	private float alpha;
	private float beta;
	private float angle;
	private float newA;
	private float newB;
	private float newAlpha;
	private float newBeta;
	private float newAngle;
	/// <summary>
	/// Reused raycast results: hit1 for the direct pan, hit2 and hit3 for the two candidates of
	/// each search step.
	/// </summary>
	private RaycastHit hit1;
	private RaycastHit hit2;
	private RaycastHit hit3;
	private int layerMask;
	private Vector3 horzPan;
	private Vector3 vertPan;
	/// <summary>
	/// Set by any zoom input and cleared by LateUpdate once the zoom event has been sent and the
	/// zoom bar shown.
	/// </summary>
	private bool zoomEvent;
	/// <summary>
	/// Set when Fire1 is pressed and cleared once a gesture starts or stops rotation, so one press
	/// toggles rotation at most once.
	/// </summary>
	private bool rotationGestureStarted;
	/// <summary>
	/// Last value passed to SetRotating; a mismatch with rotating makes LateUpdate notify the
	/// control service.
	/// </summary>
	private bool lastRotating;
	/// <summary>
	/// zoomOrthographicMinimum is left at 0, so the orthographic range defaults to 0..100.
	/// </summary>
	public kCameraSurface() 
	{
		controlObjects = new GameObject[0];
		panDamping = 5f;
		panMultiplier = new Vector3(2f, 1.2f, 2f);
		panSpeed = 2f;
		rotationSpeed = 0.5f;
		rotationDirection = RotationDirection.AntiClockwise;
		rotationGesture = true;
		rotationGestureStartSpeed = 65;
		rotationGestureStopSpeed = 30;
		zoom = true;
		zoomMethod = ZoomMethod.Position;
		zoomDamping = 5f;
		zoomPositionMinimum = 1f;
		zoomPositionMaximum = 100f;
		zoomFieldOfViewMinimum = 1f;
		zoomFieldOfViewMaximum = 179f;
		zoomOrthographicMaximum = 100f;
		zoomSpeed = 40;
		horzPan = Vector3.zero;
		vertPan = Vector3.zero;
	}
	public override void Awake() {
		kCameraSurface self = this;
		int index = 0;
		// Matching lastRotating here keeps the first LateUpdate from sending a rotation
		// notification for the starting value.
		lastRotating = rotating;
		// Without a target nothing is built, so the helper transforms stay null.
		if (!target) {
			Debug.LogError(kLogMessages.ERR_CAM_NOTARGET, this);
		}
		else {
			index = 0;
			for (; index < self.controlObjects.Length; index++) {
				// The root gets its layer here because ChangeLayersRecursively only changes
				// descendants.
				self.controlObjects[index].layer = kConstants.CAMERA_SURFACE_LAYER;
				self.ChangeLayersRecursively(self.controlObjects[index].transform, kConstants.CAMERA_SURFACE_LAYER);
			}
			// Single-bit mask for the surface layer, e.g. layer 8 gives 256; the & 31 keeps the
			// shift within an int.
			self.layerMask = (int)(1 << ((kConstants.CAMERA_SURFACE_LAYER) & (31)));
			self.desiredCamera = new GameObject("Desired Camera Transform").transform;
			self.desiredCamera.position = self.transform.position;
			self.desiredCamera.rotation = self.transform.rotation;
			kService.temporary.Attach(self.desiredCamera, self.gameObject.name);
			self.desiredTarget = new GameObject("Desired Target Transform").transform;
			self.desiredTarget.position = self.target.position;
			self.desiredTarget.rotation = self.transform.rotation;
			kService.temporary.Attach(self.desiredTarget, self.gameObject.name);
			self.panningTransform = new GameObject("Panning Transform").transform;
			self.panningTransform.position = self.target.position;
			self.panningTransform.rotation = self.target.rotation;
			kService.temporary.Attach(self.panningTransform, self.gameObject.name);
			// Starts as the camera-to-target distance and is shortened below when the camera looks
			// at the surface.
			self.zoomDistance = Vector3.Distance(self.transform.position, self.target.position);
			// Example: camera 10 units from its target and the surface hit 3 units from the target
			// gives zoomDistance 7, so the desired camera sits 7 units out along the surface
			// normal and looks at the hit point.
			if (Physics.Raycast(self.transform.position, self.transform.forward, out self.hit1, Mathf.Infinity, self.layerMask) && self.hit1.collider.gameObject.CompareTag("CameraCanMove")) {
				self.zoomDistance -= Vector3.Distance(self.hit1.point, self.target.position);
				self.desiredTarget.position = self.hit1.point;
				self.desiredCamera.position = self.hit1.point + self.hit1.normal * self.zoomDistance;
				self.desiredCamera.LookAt(self.desiredTarget.position);
				self.panningTransform.position = self.hit1.point + self.hit1.normal * self.zoomDistance;
				self.panningTransform.LookAt(self.hit1.point);
			}
			self.desiredDistance = self.zoomDistance;
			self.currentDistance = self.zoomDistance;
			self.currentFieldOfView = self.GetComponent<Camera>().fieldOfView;
			self.desiredFieldOfView = self.GetComponent<Camera>().fieldOfView;
			self.currentOrthographicSize = self.GetComponent<Camera>().orthographicSize;
			self.desiredOrthographicSize = self.GetComponent<Camera>().orthographicSize;
			// Only logs warnings when the starting value lies outside the range or the range is
			// inverted; LateUpdate does the actual clamping.
			switch (self.zoomMethod) {
				case ZoomMethod.Position:
					if (!(self.zoomPositionMinimum <= self.zoomDistance)) {
						Debug.LogWarning(kLogMessages.WRN_ZOOM_MINIMUM_DISTANCE + " (" + self.zoomPositionMinimum + " > " + self.zoomDistance + ")", self);
					}
					if (!(self.zoomPositionMaximum >= self.zoomDistance)) {
						Debug.LogWarning(kLogMessages.WRN_ZOOM_MAXIMUM_DISTANCE + " (" + self.zoomPositionMaximum + " < " + self.zoomDistance + ")", self);
					}
					if (!(self.zoomPositionMinimum < self.zoomPositionMaximum)) {
						Debug.LogWarning(kLogMessages.WRN_ZOOM_MAX_GREATER_THAN_MIN, self);
					}
					break;
				case ZoomMethod.FieldOfView:
					if (!(self.zoomFieldOfViewMinimum <= self.GetComponent<Camera>().fieldOfView)) {
						Debug.LogWarning(kLogMessages.WRN_ZOOM_FOV_MINIMUM_DISTANCE + " (" + self.zoomFieldOfViewMinimum + " > " + self.GetComponent<Camera>().fieldOfView + ")", self);
					}
					if (!(self.zoomFieldOfViewMaximum >= self.GetComponent<Camera>().fieldOfView)) {
						Debug.LogWarning(kLogMessages.WRN_ZOOM_FOV_MAXIMUM_DISTANCE + " (" + self.zoomFieldOfViewMaximum + " < " + self.GetComponent<Camera>().fieldOfView + ")", self);
					}
					if (!(self.zoomFieldOfViewMinimum < self.zoomFieldOfViewMaximum)) {
						Debug.LogWarning(kLogMessages.WRN_ZOOM_FOV_MAX_GREATER_THAN_MIN, self);
					}
					break;
				case ZoomMethod.Orthographic:
					if (!(self.zoomOrthographicMinimum <= self.GetComponent<Camera>().orthographicSize)) {
						Debug.LogWarning(kLogMessages.WRN_ZOOM_ORTHO_MINIMUM_DISTANCE + " (" + self.zoomOrthographicMinimum + " > " + self.GetComponent<Camera>().orthographicSize + ")", self);
					}
					if (!(self.zoomOrthographicMaximum >= self.GetComponent<Camera>().orthographicSize)) {
						Debug.LogWarning(kLogMessages.WRN_ZOOM_ORTHO_MAXIMUM_DISTANCE + " (" + self.zoomOrthographicMaximum + " < " + self.GetComponent<Camera>().orthographicSize + ")", self);
					}
					if (!(self.zoomOrthographicMinimum < self.zoomOrthographicMaximum)) {
						Debug.LogWarning(kLogMessages.WRN_ZOOM_ORTHO_MAX_GREATER_THAN_MIN, self);
					}
					break;
			}
			// Snaps the camera and target straight to their desired places, so the first frames
			// don't ease in from the scene positions.
			self.transform.position = self.desiredCamera.position;
			self.target.position = self.desiredTarget.position;
			self.transform.LookAt(self.desiredTarget.position);
			self.target.rotation = self.transform.rotation;
			base.Awake();
			// The component reports all three zoom kinds as available, whichever zoomMethod is
			// chosen.
			self.AddFlag(CameraFlag.PositionZoomable);
			self.AddFlag(CameraFlag.FieldOfViewZoomable);
			self.AddFlag(CameraFlag.OrthographicZoomable);
			index = 0;
			// Hides the control objects' descendants at start; the root objects keep their active
			// state.
			for (; index < self.controlObjects.Length; index++) {
				self.SetObjectVisibleRecursively(self.controlObjects[index].transform, false);
			}
		}
	}
	public override void LateUpdate() {
		kCameraSurface self = this;
		if (kGlobals.sceneStarted) {
			// Axes are stored before and after the frame's work; the whole update is skipped until
			// kGlobals.sceneStarted is true.
			self.StoreOldAxes();
			self.UpdateCameraInputTransform();
			// DoRotationGesture and outside edits change rotating directly; this resync calls
			// SetRotating once, which notifies the control service and updates lastRotating.
			if (self.lastRotating != self.rotating) {
				self.SetRotating(self.rotating, true);
			}
			// Flying, frozen, targetless or surface-less cameras skip all input and easing.
			if (!self.isFlying && !self.freezed && (bool)self.target && self.controlObjects.Length > 0) {
				if (Input.GetButtonDown("Fire1")) {
					self.rotationGestureStarted = true;
				}
				// Inputs are exclusive per frame: Fire1 drag pans first, otherwise Fire2 drag
				// zooms, otherwise the scroll wheel zooms.
				if (Input.GetButton("Fire1") && kService.input.IsMouseFree(new FreeExclude[] { FreeExclude.GUIElement, FreeExclude.Text2D, FreeExclude.Text3D })) {
					self.DoSurface(self.GetInputAxisX(), self.GetInputAxisY(), 0.05f);
					self.DoRotationGesture();
				}
				else if (Input.GetButton("Fire2") && self.zoom && kService.input.IsMouseFree(new FreeExclude[] { FreeExclude.GUIElement, FreeExclude.Text2D, FreeExclude.Text3D })) {
					float axisY = self.GetInputAxisY();
					if (axisY != 0.0f) {
						// Drag zoom uses multiplier 0.03 and the wheel uses 10, since the wheel
						// axis gives much smaller values per frame than the mouse axes.
						self.DoZoom(axisY, 0.03f);
						self.zoomEvent = true;
					}
				}
				else if (Input.GetAxis("Mouse ScrollWheel") != 0.0f && self.zoom && kService.input.IsMouseOnScreen() && !kService.input.IsMouseOverGUI()) {
					self.DoZoom(Input.GetAxis("Mouse ScrollWheel"), 10f);
					self.zoomEvent = true;
				}
				if (!(self.zoomPositionMinimum > 0)) {
					self.zoomPositionMinimum = 0.01f;
				}
				if (!(self.zoomPositionMaximum > 0)) {
					self.zoomPositionMaximum = 0.01f;
				}
				if (self.zoomMethod == ZoomMethod.Position) {
					// Only the position method clamps the desired value here; field of view and
					// orthographic size are clamped in the switch below.
					self.desiredDistance = Mathf.Clamp(self.desiredDistance, self.zoomPositionMinimum, self.zoomPositionMaximum);
				}
				if (self.rotating && kGlobals.sceneStarted) {
					// Auto-rotation is a horizontal pan of rotationSpeed per frame: +1 for
					// AntiClockwise, -1 for Clockwise, so the default 0.5 pans by 0.5 * 0.05 *
					// panSpeed.
					self.DoSurface(self.rotationSpeed * ((self.rotationDirection != RotationDirection.AntiClockwise)? (-1f) : (1f)), 0, 0.05f);
				}
				// While zoom is still easing or the camera hasn't arrived, the desired points are
				// re-anchored to the surface under the panning transform with the current
				// distance.
				if (self.currentDistance != self.desiredDistance || self.transform.position != self.desiredCamera.position) {
					if (Physics.Raycast(self.panningTransform.position, self.panningTransform.forward, out self.hit1, Mathf.Infinity, self.layerMask) && self.hit1.collider.gameObject.CompareTag("CameraCanMove")) {
						self.desiredTarget.position = self.hit1.point;
						self.desiredCamera.position = self.hit1.point + self.hit1.normal * self.currentDistance;
						self.desiredCamera.LookAt(self.desiredTarget.position);
						self.panningTransform.position = self.hit1.point + self.hit1.normal * self.currentDistance;
						self.panningTransform.LookAt(self.hit1.point);
					}
				}
				switch (self.zoomMethod) {
					case ZoomMethod.Position:
						// Example: current 10, desired 20, deltaTime 0.02 and zoomDamping 5 give t
						// = 0.1, so current becomes 11.
						self.currentDistance = Mathf.Lerp(self.currentDistance, self.desiredDistance, Time.deltaTime * self.zoomDamping);
						self.currentDistance = Mathf.Clamp(self.currentDistance, self.zoomPositionMinimum, self.zoomPositionMaximum);
						self.zoomDistance = self.currentDistance;
						break;
					case ZoomMethod.FieldOfView:
						self.desiredFieldOfView = Mathf.Clamp(self.desiredFieldOfView, self.zoomFieldOfViewMinimum, self.zoomFieldOfViewMaximum);
						self.currentFieldOfView = Mathf.Lerp(self.currentFieldOfView, self.desiredFieldOfView, Time.deltaTime * self.zoomDamping);
						self.currentFieldOfView = Mathf.Clamp(self.currentFieldOfView, self.zoomFieldOfViewMinimum, self.zoomFieldOfViewMaximum);
						break;
					case ZoomMethod.Orthographic:
						self.desiredOrthographicSize = Mathf.Clamp(self.desiredOrthographicSize, self.zoomOrthographicMinimum, self.zoomOrthographicMaximum);
						self.currentOrthographicSize = Mathf.Lerp(self.currentOrthographicSize, self.desiredOrthographicSize, Time.deltaTime * self.zoomDamping);
						self.currentOrthographicSize = Mathf.Clamp(self.currentOrthographicSize, self.zoomOrthographicMinimum, self.zoomOrthographicMaximum);
						break;
				}
				if (self.lookAtDirection) {
					// Each axis uses its own rate; with the default panMultiplier (2, 1.2, 2), x
					// and z match the uniform branch and y follows more slowly.
					float lerped = Mathf.Lerp(self.transform.position.x, self.desiredCamera.position.x, Time.deltaTime * self.panDamping * self.panMultiplier.x);
					Vector3 position = self.transform.position;
					position.x = lerped;
					self.transform.position = position;
					lerped = Mathf.Lerp(self.transform.position.y, self.desiredCamera.position.y, Time.deltaTime * self.panDamping * self.panMultiplier.y);
					position = self.transform.position;
					position.y = lerped;
					self.transform.position = position;
					lerped = Mathf.Lerp(self.transform.position.z, self.desiredCamera.position.z, Time.deltaTime * self.panDamping * self.panMultiplier.z);
					position = self.transform.position;
					position.z = lerped;
					self.transform.position = position;
				}
				else {
					self.transform.position = Vector3.Lerp(self.transform.position, self.desiredCamera.position, Time.deltaTime * self.panDamping * 2f);
				}
				self.target.position = Vector3.Lerp(self.target.position, self.desiredTarget.position, Time.deltaTime * self.panDamping * 2f);
				// Forces the camera to exactly currentDistance from the target along its present
				// direction; if camera and target coincide the direction is zero and the camera
				// lands on the target.
				self.transform.position = self.target.position + (self.transform.position - self.target.position).normalized * self.currentDistance;
				self.transform.LookAt(self.target.position);
				if (self.zoomMethod == ZoomMethod.FieldOfView) {
					self.GetComponent<Camera>().fieldOfView = self.currentFieldOfView;
				}
				else if (self.zoomMethod == ZoomMethod.Orthographic) {
					self.GetComponent<Camera>().orthographicSize = self.currentOrthographicSize;
				}
				// The event carries the current value with the normalized desired value, and the
				// zoom bar is shown once per zoom input.
				if (self.zoomEvent) {
					if (self.zoomMethod == ZoomMethod.Position) {
						kService.events.DoCameraZoom(self.currentDistance, self.GetTargetDistanceNormalized(true));
					}
					else if (self.zoomMethod == ZoomMethod.FieldOfView) {
						kService.events.DoCameraZoom(self.currentFieldOfView, self.GetFieldOfViewNormalized(true));
					}
					else if (self.zoomMethod == ZoomMethod.Orthographic) {
						kService.events.DoCameraZoom(self.currentOrthographicSize, self.GetOrthographicSizeNormalized(true));
					}
					kService.zoomBar.Show();
					self.zoomEvent = false;
				}
				// While the bar is enabled it tracks the normalized current value every frame.
				if (((UnityEngine.Behaviour)kService.zoomBar).enabled) {
					if (self.zoomMethod == ZoomMethod.Position) {
						kService.zoomBar.SetValue(self.GetTargetDistanceNormalized(false));
					}
					else if (self.zoomMethod == ZoomMethod.FieldOfView) {
						kService.zoomBar.SetValue(self.GetFieldOfViewNormalized(false));
					}
					else if (self.zoomMethod == ZoomMethod.Orthographic) {
						kService.zoomBar.SetValue(self.GetOrthographicSizeNormalized(false));
					}
				}
			}
			self.StoreNewAxes();
		}
	}
	/// <summary>
	/// Rebuilds the state from the camera pose left by base.ResetCamera. Unlike Awake it only turns
	/// the camera toward its target and leaves LateUpdate to ease it to the re-anchored surface
	/// point.
	/// </summary>
	public override void ResetCamera() {
		base.ResetCamera();
		zoomEvent = false;
		zoomDistance = Vector3.Distance(transform.position, target.position);
		desiredDistance = zoomDistance;
		currentDistance = zoomDistance;
		currentFieldOfView = GetComponent<Camera>().fieldOfView;
		desiredFieldOfView = GetComponent<Camera>().fieldOfView;
		// Orthographic size comes from the stored originals, while field of view is read back from
		// the camera.
		currentOrthographicSize = originals.orthographicSize;
		desiredOrthographicSize = originals.orthographicSize;
		panningTransform.position = transform.position;
		panningTransform.rotation = transform.rotation;
		desiredCamera.position = transform.position;
		desiredCamera.rotation = transform.rotation;
		desiredTarget.position = target.position;
		// Clears any pending gesture and the search scratch values so the next pan starts fresh.
		rotationGestureStarted = false;
		a = 0;
		b = 0;
		c = 0;
		alpha = 0;
		beta = 0;
		angle = 0;
		newA = 0;
		newB = 0;
		newAlpha = 0;
		newBeta = 0;
		newAngle = 0;
		horzPan = Vector3.zero;
		vertPan = Vector3.zero;
		// Same surface anchoring as Awake: the distance is shortened by the hit point's distance
		// from the target.
		if (Physics.Raycast(transform.position, transform.forward, out hit1, Mathf.Infinity, layerMask) && hit1.collider.gameObject.CompareTag("CameraCanMove")) {
			zoomDistance -= Vector3.Distance(hit1.point, target.position);
			desiredTarget.position = hit1.point;
			desiredCamera.position = hit1.point + hit1.normal * zoomDistance;
			desiredCamera.LookAt(desiredTarget.position);
			panningTransform.position = hit1.point + hit1.normal * zoomDistance;
			panningTransform.LookAt(hit1.point);
		}
		transform.LookAt(target.position);
	}
	/// <summary>
	/// These getters return desired values when desired is true and current values otherwise.
	/// </summary>
	public override float GetTargetDistance(bool desired) {
		return (!desired) ? (currentDistance) : (desiredDistance);
	}
	/// <summary>
	/// Normalizes against the position range; the field-of-view and orthographic versions below use
	/// their own ranges.
	/// </summary>
	public override float GetTargetDistanceNormalized(bool desired) {
		return kUtils.NormalizeMinMax((!desired) ? (currentDistance) : (desiredDistance), zoomPositionMinimum, zoomPositionMaximum);
	}
	public override float GetFieldOfView(bool desired) {
		return (!desired) ? (currentFieldOfView) : (desiredFieldOfView);
	}
	public override float GetFieldOfViewNormalized(bool desired) {
		return kUtils.NormalizeMinMax((!desired) ? (currentFieldOfView) : (desiredFieldOfView), zoomFieldOfViewMinimum, zoomFieldOfViewMaximum);
	}
	public override float GetOrthographicSize(bool desired) {
		return (!desired) ? (currentOrthographicSize) : (desiredOrthographicSize);
	}
	public override float GetOrthographicSizeNormalized(bool desired) {
		return kUtils.NormalizeMinMax((!desired) ? (currentOrthographicSize) : (desiredOrthographicSize), zoomOrthographicMinimum, zoomOrthographicMaximum);
	}
	/// <summary>
	/// Reads drag speed while Fire1 is held; only acts while rotationGesture is enabled and the
	/// press hasn't already been used.
	/// </summary>
	private void DoRotationGesture() {
		// Speed is the input axes' length, negative when X >= 0 and positive when X < 0. Example:
		// X = -70, Y = 0 gives +70.
		float gestureSpeed = Mathf.Sqrt(Mathf.Pow(GetInputAxisX(), (float)2) + Mathf.Pow(GetInputAxisY(), (float)2)) * ((GetInputAxisX() >= 0)? (-1f) : (1f));
		if (rotationGesture && rotationGestureStarted) {
			// A fast drag against the current direction stops rotation: Clockwise stops on a
			// negative speed, AntiClockwise on a positive one.
			if (!(Mathf.Abs(gestureSpeed) <= (float)rotationGestureStopSpeed) && rotating) {
				if (rotationDirection == RotationDirection.Clockwise && !(gestureSpeed >= 0)) {
					rotating = false;
					rotationGestureStarted = false;
				}
				else if (rotationDirection == RotationDirection.AntiClockwise && !(gestureSpeed <= 0)) {
					rotating = false;
					rotationGestureStarted = false;
				}
			}
			else if (!(Mathf.Abs(gestureSpeed) <= (float)rotationGestureStartSpeed) && !rotating) {
				rotating = true;
				rotationGestureStarted = false;
				if (!(gestureSpeed >= 0)) {
					rotationDirection = RotationDirection.AntiClockwise;
				}
				else {
					rotationDirection = RotationDirection.Clockwise;
				}
			}
		}
	}
	/// <summary>
	/// Zoom steps are proportional to the current desired value, so zoom feels multiplicative and a
	/// value of zero stays zero. A positive axis increases the value.
	/// </summary>
	private void DoZoom(float yAxis, float multiplier) {
		switch (zoomMethod) {
			case ZoomMethod.Position:
				// Example: wheel 0.1, multiplier 10, zoomSpeed 40 and desiredDistance 20 add 0.1 *
				// 0.0075 * 40 * 10 * 20 = 6, giving 26.
				desiredDistance -= (-yAxis * 0.0075f * zoomSpeed * multiplier * Mathf.Abs(desiredDistance));
				break;
			case ZoomMethod.FieldOfView:
				desiredFieldOfView -= (-yAxis * 0.0025f * zoomSpeed * multiplier * Mathf.Abs(desiredFieldOfView));
				break;
			case ZoomMethod.Orthographic:
				desiredOrthographicSize -= (-yAxis * 0.002f * zoomSpeed * multiplier * Mathf.Abs(desiredOrthographicSize));
				break;
		}
	}
	/// <summary>
	/// Moves the panning transform sideways and up in its own space, then re-anchors the desired
	/// camera and target on the surface below it.
	/// </summary>
	private void DoSurface(float xAxis, float yAxis, float multiplier) {
		kCameraSurface self = this;
		// Example: xAxis 1, multiplier 0.05 and panSpeed 2 give horzPan (-0.1, 0, 0). horzPan has
		// only an x part and vertPan only a y part, which the search below relies on.
		self.horzPan = Vector3.right * -xAxis * multiplier * self.panSpeed;
		self.vertPan = Vector3.up * -yAxis * multiplier * self.panSpeed;
		self.panningTransform.Translate(self.horzPan, Space.Self);
		self.panningTransform.Translate(self.vertPan, Space.Self);
		if (Physics.Raycast(self.panningTransform.position, self.panningTransform.forward, out self.hit1, Mathf.Infinity, self.layerMask)) {
			if (self.hit1.collider.gameObject.CompareTag("CameraCanMove")) {
				self.desiredTarget.position = self.hit1.point;
				self.desiredCamera.position = self.hit1.point + self.hit1.normal * self.currentDistance;
				self.desiredCamera.LookAt(self.desiredTarget.position);
				// The panning transform moves to the new desired camera point and faces the hit,
				// so the next pan starts from the surface-following pose.
				self.panningTransform.position = self.desiredCamera.position;
				self.panningTransform.LookAt(self.hit1.point);
			}
			else {
				// The ray hit a collider not tagged "CameraCanMove", so pan directions rotated by
				// growing angles are tried, first on one side and then on the other, with the same
				// pan length.
				self.PanningToDegrees();
				for (int i = 1; i <= kConstants.CAMERA_SURFACE_SEARCHTIMES; i++) {
					self.newAngle = self.angle - kConstants.CAMERA_SURFACE_SEARCHANGLE * i;
					self.GetNewAngles();
					// On the first step the original pan is undone; every candidate after that is
					// applied and undone from this same starting point.
					if (i == 1) {
						self.panningTransform.Translate(-self.horzPan, Space.Self);
						self.panningTransform.Translate(-self.vertPan, Space.Self);
					}
					// newA and newB are the rotated pan's x and y parts computed by GetNewAngles.
					self.horzPan.x = self.newA;
					self.vertPan.y = self.newB;
					self.panningTransform.Translate(self.horzPan, Space.Self);
					self.panningTransform.Translate(self.vertPan, Space.Self);
					if (Physics.Raycast(self.panningTransform.position, self.panningTransform.forward, out self.hit2, Mathf.Infinity, self.layerMask)) {
						if (self.hit2.collider.gameObject.CompareTag("CameraCanMove")) {
							self.desiredTarget.position = self.hit2.point;
							self.desiredCamera.position = self.hit2.point + self.hit2.normal * self.currentDistance;
							self.desiredCamera.LookAt(self.desiredTarget.position);
							self.panningTransform.position = self.hit2.point + self.hit2.normal * self.currentDistance;
							self.panningTransform.LookAt(self.hit2.point);
							break;
						}
						// The first candidate hit another untagged collider, so it is undone and
						// the mirrored angle on the other side is tried.
						self.panningTransform.Translate(-self.horzPan, Space.Self);
						self.panningTransform.Translate(-self.vertPan, Space.Self);
						self.newAngle = self.angle + kConstants.CAMERA_SURFACE_SEARCHANGLE * i;
						self.GetNewAngles();
						self.horzPan.x = self.newA;
						self.vertPan.y = self.newB;
						self.panningTransform.Translate(self.horzPan, Space.Self);
						self.panningTransform.Translate(self.vertPan, Space.Self);
						if (Physics.Raycast(self.panningTransform.position, self.panningTransform.forward, out self.hit3, Mathf.Infinity, self.layerMask)) {
							if (self.hit3.collider.gameObject.CompareTag("CameraCanMove")) {
								self.desiredTarget.position = self.hit3.point;
								self.desiredCamera.position = self.hit3.point + self.hit3.normal * self.currentDistance;
								self.desiredCamera.LookAt(self.desiredTarget.position);
								self.panningTransform.position = self.hit3.point + self.hit3.normal * self.currentDistance;
								self.panningTransform.LookAt(self.hit3.point);
								break;
							}
							// When the last step also fails, the pan is dropped, the desired
							// points stay where they were, and auto-rotation turns back.
							if (i == kConstants.CAMERA_SURFACE_SEARCHTIMES) {
								self.PingPong();
							}
							self.panningTransform.Translate(-self.horzPan, Space.Self);
							self.panningTransform.Translate(-self.vertPan, Space.Self);
						}
						else {
							if (i == kConstants.CAMERA_SURFACE_SEARCHTIMES) {
								self.PingPong();
							}
							self.panningTransform.Translate(-self.horzPan, Space.Self);
							self.panningTransform.Translate(-self.vertPan, Space.Self);
						}
					}
					else {
						self.panningTransform.Translate(-self.horzPan, Space.Self);
						self.panningTransform.Translate(-self.vertPan, Space.Self);
						self.newAngle = self.angle + kConstants.CAMERA_SURFACE_SEARCHANGLE * i;
						self.GetNewAngles();
						self.horzPan.x = self.newA;
						self.vertPan.y = self.newB;
						self.panningTransform.Translate(self.horzPan, Space.Self);
						self.panningTransform.Translate(self.vertPan, Space.Self);
						if (Physics.Raycast(self.panningTransform.position, self.panningTransform.forward, out self.hit3, Mathf.Infinity, self.layerMask)) {
							if (self.hit3.collider.gameObject.CompareTag("CameraCanMove")) {
								self.desiredTarget.position = self.hit3.point;
								self.desiredCamera.position = self.hit3.point + self.hit3.normal * self.currentDistance;
								self.desiredCamera.LookAt(self.desiredTarget.position);
								self.panningTransform.position = self.hit3.point + self.hit3.normal * self.currentDistance;
								self.panningTransform.LookAt(self.hit3.point);
								break;
							}
							if (i == kConstants.CAMERA_SURFACE_SEARCHTIMES) {
								self.PingPong();
							}
							self.panningTransform.Translate(-self.horzPan, Space.Self);
							self.panningTransform.Translate(-self.vertPan, Space.Self);
						}
						else {
							if (i == kConstants.CAMERA_SURFACE_SEARCHTIMES) {
								self.PingPong();
							}
							self.panningTransform.Translate(-self.horzPan, Space.Self);
							self.panningTransform.Translate(-self.vertPan, Space.Self);
						}
					}
				}
			}
		}
		else {
			// The ray hit nothing, so the same search runs. Here a first candidate that hits an
			// untagged collider is undone without trying the mirrored angle in that step.
			self.PanningToDegrees();
			for (int j = 1; j <= kConstants.CAMERA_SURFACE_SEARCHTIMES; j++) {
				self.newAngle = self.angle - kConstants.CAMERA_SURFACE_SEARCHANGLE * j;
				self.GetNewAngles();
				if (j == 1) {
					self.panningTransform.Translate(-self.horzPan, Space.Self);
					self.panningTransform.Translate(-self.vertPan, Space.Self);
				}
				self.horzPan.x = self.newA;
				self.vertPan.y = self.newB;
				self.panningTransform.Translate(self.horzPan, Space.Self);
				self.panningTransform.Translate(self.vertPan, Space.Self);
				if (Physics.Raycast(self.panningTransform.position, self.panningTransform.forward, out self.hit2, Mathf.Infinity, self.layerMask)) {
					if (self.hit2.collider.gameObject.CompareTag("CameraCanMove")) {
						self.desiredTarget.position = self.hit2.point;
						self.desiredCamera.position = self.hit2.point + self.hit2.normal * self.currentDistance;
						self.desiredCamera.LookAt(self.desiredTarget.position);
						self.panningTransform.position = self.hit2.point + self.hit2.normal * self.currentDistance;
						self.panningTransform.LookAt(self.hit2.point);
						break;
					}
					self.panningTransform.Translate(-self.horzPan, Space.Self);
					self.panningTransform.Translate(-self.vertPan, Space.Self);
					if (j == kConstants.CAMERA_SURFACE_SEARCHTIMES) {
						self.PingPong();
					}
				}
				else {
					self.panningTransform.Translate(-self.horzPan, Space.Self);
					self.panningTransform.Translate(-self.vertPan, Space.Self);
					self.newAngle = self.angle + kConstants.CAMERA_SURFACE_SEARCHANGLE * j;
					self.GetNewAngles();
					self.horzPan.x = self.newA;
					self.vertPan.y = self.newB;
					self.panningTransform.Translate(self.horzPan, Space.Self);
					self.panningTransform.Translate(self.vertPan, Space.Self);
					if (Physics.Raycast(self.panningTransform.position, self.panningTransform.forward, out self.hit3, Mathf.Infinity, self.layerMask)) {
						if (self.hit3.collider.gameObject.CompareTag("CameraCanMove")) {
							self.desiredTarget.position = self.hit3.point;
							self.desiredCamera.position = self.hit3.point + self.hit3.normal * self.currentDistance;
							self.desiredCamera.LookAt(self.desiredTarget.position);
							self.panningTransform.position = self.hit3.point + self.hit3.normal * self.currentDistance;
							self.panningTransform.LookAt(self.hit3.point);
							break;
						}
						self.panningTransform.Translate(-self.horzPan, Space.Self);
						self.panningTransform.Translate(-self.vertPan, Space.Self);
						if (j == kConstants.CAMERA_SURFACE_SEARCHTIMES) {
							self.PingPong();
						}
					}
					else {
						self.panningTransform.Translate(-self.horzPan, Space.Self);
						self.panningTransform.Translate(-self.vertPan, Space.Self);
						if (j == kConstants.CAMERA_SURFACE_SEARCHTIMES) {
							self.PingPong();
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Updates rotating and lastRotating together so LateUpdate sees no mismatch; notifyControl
	/// also passes the value to the control service.
	/// </summary>
	public override void SetRotating(bool _rotating, bool notifyControl) {
		if (notifyControl) {
			kService.control.SetRotating(_rotating, SenderType.Value);
		}
		rotating = _rotating;
		lastRotating = _rotating;
	}
	/// <summary>
	/// Always notifies the control service.
	/// </summary>
	public override void SetRotating(bool _rotating) {
		SetRotating(_rotating, true);
	}
	/// <summary>
	/// Sets the layer on every descendant of t, depth first; t itself is left to the caller.
	/// </summary>
	private void ChangeLayersRecursively(Transform t, int layer) {
		kCameraSurface self = this;
		Transform child;
		IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(t);
		while (enumerator.MoveNext()) {
			object current = enumerator.Current;
			if (!(current is Transform)) {
				current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(Transform));
			}
			child = (Transform)current;
			child.gameObject.layer = layer;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, child);
			self.ChangeLayersRecursively(child, layer);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, child);
		}
	}
	/// <summary>
	/// Turns the current pan into a length c and a direction angle in degrees. Right is 360, down
	/// 90, left 180 and up 270, so the angle grows from +x toward -y.
	/// </summary>
	private void PanningToDegrees() {
		a = horzPan.x;
		b = vertPan.y;
		// c is 0 when the pan is zero, so every candidate in the search is then a zero move.
		c = Mathf.Sqrt(Mathf.Pow(a, (float)2) + Mathf.Pow(b, (float)2));
		if (a == 0) {
			alpha = 0;
		}
		else {
			float ratioA = (a / c);
			alpha = Mathf.Abs(Mathf.Asin(ratioA) * 57.29578f);
		}
		if (b == 0) {
			beta = 0;
		}
		else {
			float ratioB = (b / c);
			beta = Mathf.Abs(Mathf.Asin(ratioB) * 57.29578f);
		}
		// Example: a = 1, b = -1 gives beta 45 and angle 45; a = -1, b = 1 gives 180 + 45 = 225.
		if (!(a < 0)) {
			angle = (b >= 0)? (360 - beta) : (beta);
		}
		else {
			angle = (b >= 0)? (180 + beta) : (180 - beta);
		}
	}
	/// <summary>
	/// Builds the candidate pan for newAngle with the same length c: newA = c * cos(newAngle) and
	/// newB = -c * sin(newAngle), reached through per-quadrant sine arguments in radians.
	/// </summary>
	private void GetNewAngles() {
		// Wraps by one turn at most, so newAngle must lie in [-360, 720) for the result to land in
		// [0, 360).
		if (!(newAngle >= 0)) {
			newAngle = 360 + newAngle;
		}
		if (!(newAngle < 360)) {
			newAngle -= 360;
		}
		if (!(newAngle <= 0) && !(newAngle >= 180)) {
			if (!(newAngle <= 90)) {
				newAlpha = (newAngle - 90) * -Mathf.Deg2Rad;
				newBeta = (180 - newAngle) * -Mathf.Deg2Rad;
			}
			else {
				newAlpha = (90 - newAngle) * Mathf.Deg2Rad;
				newBeta = newAngle * -Mathf.Deg2Rad;
			}
		}
		else if (!(newAngle <= 270)) {
			newAlpha = (newAngle - 270) * Mathf.Deg2Rad;
			newBeta = (360 - newAngle) * Mathf.Deg2Rad;
		}
		else {
			newAlpha = (270 - newAngle) * -Mathf.Deg2Rad;
			newBeta = (newAngle - 180) * Mathf.Deg2Rad;
		}
		// Example: newAngle 45 gives newA ≈ 0.707c and newB ≈ -0.707c, matching PanningToDegrees'
		// direction for a = 1, b = -1.
		newA = c * Mathf.Sin(newAlpha);
		newB = c * Mathf.Sin(newBeta);
	}
	/// <summary>
	/// Sets the active state of every descendant of t, depth first; t itself keeps its state.
	/// </summary>
	private void SetObjectVisibleRecursively(Transform t, bool visible) {
		kCameraSurface self = this;
		Transform child;
		IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(t);
		while (enumerator.MoveNext()) {
			object current = enumerator.Current;
			if (!(current is Transform)) {
				current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(Transform));
			}
			child = (Transform)current;
			child.gameObject.SetActive(visible);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, child);
			self.SetObjectVisibleRecursively(child, visible);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, child);
		}
	}
	/// <summary>
	/// Reverses the rotation direction only while rotating, so auto-rotation bounces off the edge
	/// of the surface instead of stalling.
	/// </summary>
	private void PingPong() {
		if (rotating) {
			if (rotationDirection == RotationDirection.AntiClockwise) {
				rotationDirection = RotationDirection.Clockwise;
			}
			else {
				rotationDirection = RotationDirection.AntiClockwise;
			}
		}
	}
	public override void OnSetCameraZoomByAxes(object[] @params) {
		if (zoom) {
			float value = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(@params[1]);
			switch (zoomMethod) {
				case ZoomMethod.Position:
					// Example: value 1, deltaTime 0.02, zoomSpeed 40 and desiredDistance 20
					// subtract 0.4, giving 19.6; LateUpdate clamps it later.
					desiredDistance -= value * Time.deltaTime * 0.025f * zoomSpeed * Mathf.Abs(desiredDistance);
					break;
				case ZoomMethod.FieldOfView:
					desiredFieldOfView -= value * Time.deltaTime * 0.015f * zoomSpeed * Mathf.Abs(desiredFieldOfView);
					break;
				case ZoomMethod.Orthographic:
					desiredOrthographicSize -= value * Time.deltaTime * 0.015f * zoomSpeed * Mathf.Abs(desiredOrthographicSize);
					break;
			}
			zoomEvent = true;
		}
	}
	public override void OnBeforeCameraChange(object[] @params) {
		kCameraSurface self = this;
		kCameraControl control = @params[0] as kCameraControl;
		if (control == self) {
			for (int i = 0; i < self.controlObjects.Length; i++) {
				self.SetObjectVisibleRecursively(self.controlObjects[i].transform, false);
			}
		}
	}
	public override void OnCameraChanged(object[] @params) {
		kCameraSurface self = this;
		kCameraControl control = @params[1] as kCameraControl;
		if (control == self) {
			for (int i = 0; i < self.controlObjects.Length; i++) {
				self.SetObjectVisibleRecursively(self.controlObjects[i].transform, true);
			}
		}
	}
	/// <summary>
	/// Empty override; this component has no work of its own here.
	/// </summary>
	public override void Main() {
	}
}
