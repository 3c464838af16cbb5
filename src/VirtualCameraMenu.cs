/*
 * Builds a VR-style gaze menu that sits in a separate region of world space, offset far below the
 * scene. It mirrors the active camera into that region with a hidden camera and casts a ray from
 * that camera's screen centre to place a cursor on the menu panel. Each frame, Update follows a
 * fixed order: it rotates the menu root, scores every button against the cursor, sets button
 * visibility, reads head-tilt gestures and checks for a camera change. A button that stays focused
 * for focusLength seconds fires a "Focus<id>Button" message, which reaches the Focus* handlers
 * below. The followY flag is the shared switch: true means the menu tracks camera yaw and is
 * hidden, and false means it is shown and held still.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class VirtualCameraMenu : MonoBehaviour {
	/// <summary>
	/// Offset from the camera's tracked position to the menu space; Update overwrites y every frame
	/// with -1.5 times the far clip plane.
	/// </summary>
	public Vector3 positionOffset = new Vector3(0, -1000, 0);
	public VirtualCameraMenuHeadTiltState headTiltState = new VirtualCameraMenuHeadTiltState();
	public VirtualCameraMenuUIStereoRender uiStereoRender = new VirtualCameraMenuUIStereoRender();
	public VirtualCameraMenuPanel virtualCameraMenuPanel;
	public Transform cursorTransform;
	public bool invertedOrbitPositions;
	public float cursorPixelSize = 45;
	public float focusLength = 1;
	public float uiAlpha = 1;
	public kCameraControl cameraControl;
	public kCameraOrbit cameraOrbit;
	public kCameraFreeview cameraFreeview;
	public kCameraFixed cameraFixed;
	public kCameraAnimated cameraAnimated;
	public kCameraFirstPerson cameraFirstPerson;
	/// <summary>
	/// True while the menu is hidden and turns with the camera. Outside VR, Update forces it back
	/// to true every frame, so the menu can only open in VR.
	/// </summary>
	public bool followY;
	public bool doUpdateScale;
	public bool menuButtonAlwaysVisible;
	public float targetDistance = 1;
	public float menuRenderCameraFieldOfView;
	public bool vrVisible;
	/// <summary>
	/// Multiples of the on-screen cursor size, measured in world units. At a button distance of low
	/// times cursorSize its crosshair is fully opaque, and at high times cursorSize it has faded to
	/// zero.
	/// </summary>
	public float crosshairTresholdLow = 4;
	public float crosshairTresholdHigh = 5;
	public UnityEngine.UI.Image[] crosshairImages = new UnityEngine.UI.Image[0];
	protected float crosshairImageDefaultSize = 20;
	protected UnityEngine.UI.LayoutElement[] crosshairImageLayoutElements = new UnityEngine.UI.LayoutElement[0];
	public Canvas eyeCanvas;
	/// <summary>
	/// Previous frame's followY, used so DoUpdateScale runs only on the frame the menu opens.
	/// </summary>
	protected bool lastFollowY;
	protected float targetAverageDistance = 1;
	protected float neededCameraDistance = 1;
	protected float absoulteUIDistance = 1;
	protected float uiDistance = 0.85f;
	protected float cursorSize = 1;
	protected Transform unconstrainedTransform;
	protected Camera menuRenderCamera;
	protected Camera uiRenderCamera;
	protected Camera uiRenderCameraLeft;
	protected Camera uiRenderCameraRight;
	protected float crosshairAlphaTresholdLow;
	protected float crosshairAlphaTresholdHigh;
	protected float cursorDistance;
	protected Vector3 currentGyroEulerAngles;
	protected Vector3 deltaGyroEulerAngles;
	/// <summary>
	/// Gaze angles from the previous frame; deltaGyroEulerAngles is the per-frame change between
	/// the two.
	/// </summary>
	protected Vector3 lastGyroEulerAngles;
	protected Vector3 cursorScreenPoint;
	protected Vector3 buttonScreenPoint;
	protected Vector3 offsettedCursorPosition;
	/// <summary>
	/// Screen size seen on the last frame; a mismatch with Screen makes Update call
	/// SetupUIStereoRender again.
	/// </summary>
	protected Vector2 screenSize;
	protected Vector2 originalScreenSize;
	protected float screenScale = 0.5f;
	protected float buttonDesiredCrosshairAlpha;
	protected TransitionStruct currentTransition;
	protected Collider focusedCollider;
	protected float focusRangeFrom = 1;
	protected float focusRangeTo = 1;
	protected ControlButtonEvents controlButtonEvents;
	/// <summary>
	/// Base inner and outer radii of the ring in which a button can be focused, measured from the
	/// panel centre. IsButtonFocused scales them by the panel's scale magnitude.
	/// </summary>
	protected float focusRangeFromBase = (float)0.08;
	protected float focusRangeToBase = (float)0.175;
	protected float focusAngle;
	protected float focusAngleLeft;
	protected float convertedFocusAngle;
	protected float buttonAngle;
	protected float buttonAngleLeft;
	protected float convertedButtonAngle;
	protected Vector3 focusDirection;
	protected Quaternion focusRotation;
	protected int activeButtonCount;
	protected float dialAngle;
	protected Camera[] allCameras = new Camera[0];
	/// <summary>
	/// Time at which the menu closes after the gaze left the panel; 0 means no close is pending.
	/// </summary>
	private float followYSetTrueTime;
	private float followYSetTrueDelay = (float)1.5;
/// <summary>
/// Creates one hidden camera that mirrors the view camera into menu space, plus two overlay cameras
/// that split the screen into left and right halves. All three render only the panel's layer. The
/// overlays clear depth only, so they draw over the scene. They are parented under menuRenderCamera
/// so they share its pose.
/// </summary>
public virtual void Awake() {
		originalScreenSize = new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height);
		screenSize = originalScreenSize;
		if (virtualCameraMenuPanel != null) {
			virtualCameraMenuPanel.SetVirtualCameraMenu(this);
			// This camera stays disabled; it is used only for ScreenPointToRay and
			// WorldToScreenPoint, never to draw.
			menuRenderCamera = (Camera) new GameObject("menuRenderCamera").AddComponent(typeof(Camera));
			menuRenderCamera.transform.parent = transform;
			menuRenderCamera.enabled = false;
			menuRenderCamera.cullingMask = (1 << (virtualCameraMenuPanel.gameObject.layer & 31));
			menuRenderCamera.clearFlags = CameraClearFlags.Skybox;
			float alpha = 0;
			Color backgroundColor = menuRenderCamera.backgroundColor;
			backgroundColor.a = alpha;
			menuRenderCamera.backgroundColor = backgroundColor;
			uiRenderCameraLeft = (Camera) new GameObject("uiRenderCameraLeft").AddComponent(typeof(Camera));
			uiRenderCameraLeft.enabled = false;
			uiRenderCameraLeft.rect = new Rect(0, 0, 0.5f, 1);
			uiRenderCameraLeft.enabled = true;
			uiRenderCameraLeft.cullingMask = (1 << (virtualCameraMenuPanel.gameObject.layer & 31));
			uiRenderCameraLeft.clearFlags = CameraClearFlags.Depth;
			alpha = 0;
			backgroundColor = uiRenderCameraLeft.backgroundColor;
			backgroundColor.a = alpha;
			uiRenderCameraLeft.backgroundColor = backgroundColor;
			uiRenderCameraLeft.transform.parent = menuRenderCamera.transform;
			uiRenderCameraLeft.transform.localPosition = Vector3.zero;
			uiRenderCameraLeft.transform.localRotation = Quaternion.identity;
			uiRenderCameraRight = (Camera) new GameObject("uiRenderCameraRight").AddComponent(typeof(Camera));
			uiRenderCameraRight.enabled = false;
			uiRenderCameraRight.rect = new Rect(0.5f, 0, 0.5f, 1);
			uiRenderCameraRight.enabled = true;
			uiRenderCameraRight.cullingMask = (1 << (virtualCameraMenuPanel.gameObject.layer & 31));
			uiRenderCameraRight.clearFlags = CameraClearFlags.Depth;
			alpha = 0;
			backgroundColor = uiRenderCameraRight.backgroundColor;
			backgroundColor.a = alpha;
			uiRenderCameraRight.backgroundColor = backgroundColor;
			uiRenderCameraRight.transform.parent = menuRenderCamera.transform;
			uiRenderCameraRight.transform.localPosition = Vector3.zero;
			uiRenderCameraRight.transform.localRotation = Quaternion.identity;
			SetupUIStereoRender();
		} else {
			DebugLog("!virtualCameraMenuPanel");
		}
		// Collects a LayoutElement from each crosshair image. Their size scales with screen width,
		// e.g. a 1920-pixel-wide screen gives 20 * 1.92 = 38.4.
		int i = 0;
		for (; i < crosshairImages.Length; i++) {
			crosshairImageLayoutElements = (UnityEngine.UI.LayoutElement[]) RuntimeServices.AddArrays(typeof(UnityEngine.UI.LayoutElement), (System.Array) crosshairImageLayoutElements, (System.Array) new UnityEngine.UI.LayoutElement[] {
				(UnityEngine.UI.LayoutElement) crosshairImages[i].gameObject.GetComponent(typeof(UnityEngine.UI.LayoutElement))
			});
		}
		i = 0;
		for (; i < crosshairImageLayoutElements.Length; i++) {
			crosshairImageLayoutElements[i].preferredWidth = crosshairImageDefaultSize * (UnityEngine.Screen.width / 1000f);
			crosshairImageLayoutElements[i].preferredHeight = crosshairImageDefaultSize * (UnityEngine.Screen.width / 1000f);
		}
	}
/// <summary>
/// Empty hook, called from Awake and again on every screen resize.
/// </summary>
public virtual void SetupUIStereoRender() {
	}
/// <summary>
/// Binds the menu to a view camera. It caches the camera's mode components; the menu's positioning
/// later depends on which of them is present. It also gives the overlays a depth above every camera
/// found. This needs Awake to have run with a panel assigned, because the cameras created there are
/// used without null checks.
/// </summary>
public virtual void SetCameraControl(kCameraControl _cameraControl) {
		cameraControl = _cameraControl;
		cameraOrbit = (kCameraOrbit) cameraControl.gameObject.GetComponent(typeof(kCameraOrbit));
		cameraFreeview = (kCameraFreeview) cameraControl.gameObject.GetComponent(typeof(kCameraFreeview));
		cameraFixed = (kCameraFixed) cameraControl.gameObject.GetComponent(typeof(kCameraFixed));
		cameraAnimated = (kCameraAnimated) cameraControl.gameObject.GetComponent(typeof(kCameraAnimated));
		cameraFirstPerson = (kCameraFirstPerson) cameraControl.gameObject.GetComponent(typeof(kCameraFirstPerson));
		// Picks the lowest layer index, from 0 to 31, in the camera's culling mask and passes it
		// to the SetLayer hook.
		int i = 0;
		for (; i < 32; i++) {
			if (k.cameraManager.IsLayerOnLayerMask(i, cameraControl.GetComponent<Camera>().cullingMask)) {
				SetLayer(i);
				break;
			}
		}
		unconstrainedTransform = cameraControl.GetUnconstrainedTransform();
		menuRenderCamera.transform.localPosition = Vector3.zero;
		menuRenderCamera.transform.localRotation = Quaternion.identity;
		menuRenderCamera.transform.localScale = Vector3.one;
		menuRenderCamera.fieldOfView = cameraControl.GetComponent<Camera>().fieldOfView;
		uiRenderCameraLeft.depth = GetMaxCameraDepth() + 0.1f;
		uiRenderCameraRight.depth = GetMaxCameraDepth() + 0.1f;
		uiRenderCameraLeft.enabled = kGlobals.vr;
		uiRenderCameraRight.enabled = kGlobals.vr;
		virtualCameraMenuPanel.DoUpdateScale();
	}
/// <summary>
/// The camera list is gathered on the first call and then reused, so cameras created later are not
/// seen; null entries are skipped. The maximum starts at 0, so the result is never negative;
/// overlays get this value plus 0.1 so they draw last.
/// </summary>
public virtual float GetMaxCameraDepth() {
		if (allCameras.Length == 0) allCameras = (Camera[]) FindObjectsOfType(typeof(Camera));
		int i = 0;
		float maxDepth = 0;
		i = 0;
		for (; i < allCameras.Length; i++) {
			if (allCameras[i] != null && !(maxDepth >= allCameras[i].depth)) maxDepth = allCameras[i].depth;
		}
		return maxDepth;
	}
/// <summary>
/// Applies the same clip range to all three menu cameras. A near plane below 0.01 is raised to
/// 0.01; NaN is also replaced, because the negated comparison is true for it.
/// </summary>
public virtual void SetClipPlane(float nearClipPlane, float farClipPlane) {
		if (!(nearClipPlane >= 0.01f)) nearClipPlane = 0.01f;
		menuRenderCamera.nearClipPlane = nearClipPlane;
		menuRenderCamera.farClipPlane = farClipPlane;
		uiRenderCameraLeft.nearClipPlane = nearClipPlane;
		uiRenderCameraLeft.farClipPlane = farClipPlane;
		uiRenderCameraRight.nearClipPlane = nearClipPlane;
		uiRenderCameraRight.farClipPlane = farClipPlane;
	}
public virtual void SetLayer(int _layer) {
	}
/// <summary>
/// Runs the per-frame pipeline. The order matters: rotation is updated before the buttons so that
/// buttons score against this frame's pose. The raycast runs only after menuRenderCamera has been
/// moved to mirror the view camera.
/// </summary>
public virtual void Update() {
		if (cameraControl != null) {
			// Places the menu space 1.5 times the far clip distance below the target, e.g. a far
			// plane of 1000 gives y = -1500.
			positionOffset.y = cameraControl.GetComponent<Camera>().farClipPlane * -1.5f;
			if (virtualCameraMenuPanel.cameraControl != cameraControl) virtualCameraMenuPanel.SetCameraControl(cameraControl);
		}
		if (!followY && !kGlobals.vr) followY = true;
		if (followY != lastFollowY) {
			if (!followY) virtualCameraMenuPanel.DoUpdateScale();
			lastFollowY = followY;
		}
		if (UnityEngine.Screen.width != screenSize.x || UnityEngine.Screen.height != screenSize.y) {
			screenSize.x = UnityEngine.Screen.width;
			screenSize.y = UnityEngine.Screen.height;
			SetupUIStereoRender();
		}
		UpdateRotation(followY);
		UpdateButtons();
		UpdateButtonVisibility();
		UpdateHeadTiltState();
		UpdateCameraChange();
		if (uiRenderCameraLeft != null && uiRenderCameraRight != null) {
			uiRenderCameraLeft.enabled = kGlobals.vr;
			uiRenderCameraRight.enabled = kGlobals.vr;
		}
		int i = 0;
		// The crosshair and the eye canvas show only in VR while the menu is open. SetActive is
		// called only on a real change.
		bool canvasVisible = ((!kGlobals.vr) ? false : !followY);
		i = 0;
		for (; i < crosshairImages.Length; i++) {
			if (crosshairImages[i] != null) {
				float alpha = ((!canvasVisible) ? 0 : 1);
				Color color = crosshairImages[i].color;
				color.a = alpha;
				crosshairImages[i].color = color;
			}
		}
		if (eyeCanvas != null) {
			if (eyeCanvas.gameObject.activeSelf && !canvasVisible) eyeCanvas.gameObject.SetActive(canvasVisible);
			if (!eyeCanvas.gameObject.activeSelf) {
				if (canvasVisible) eyeCanvas.gameObject.SetActive(canvasVisible);
			}
		}
		// Keeps the mirror camera's field of view and pose in step with the view camera, so that
		// its screen centre points where the user looks.
		if (menuRenderCamera != null && cameraControl != null && unconstrainedTransform != null) {
			menuRenderCamera.fieldOfView = cameraControl.GetComponent<Camera>().fieldOfView;
			if (uiRenderCameraLeft != null) uiRenderCameraLeft.fieldOfView = cameraControl.GetComponent<Camera>().fieldOfView;
			if (uiRenderCameraRight != null) uiRenderCameraRight.fieldOfView = cameraControl.GetComponent<Camera>().fieldOfView;
			if (cameraControl.GetCameraInputTransform() != null) {
				float z = cameraControl.GetCameraInputTransform().eulerAngles.z;
				Vector3 eulerAngles = menuRenderCamera.transform.eulerAngles;
				eulerAngles.z = z;
				menuRenderCamera.transform.eulerAngles = eulerAngles;
			}
			menuRenderCamera.transform.position = unconstrainedTransform.position + positionOffset;
			menuRenderCamera.transform.rotation = unconstrainedTransform.rotation;
			UpdateRaycast();
			if (cameraControl.GetCameraInputTransform() != null) currentGyroEulerAngles = cameraControl.GetCameraInputTransform().eulerAngles;
			// Folds each input angle from 0..360 into -180..180, e.g. 350 becomes -10. Roll is
			// then folded again into -90..90, e.g. 200 goes to -160 and then to 20, so an
			// upside-down reading counts as a small tilt.
			if (!(currentGyroEulerAngles.x <= 180)) currentGyroEulerAngles.x = currentGyroEulerAngles.x - 360; else if (!(currentGyroEulerAngles.x >= -180)) currentGyroEulerAngles.x = currentGyroEulerAngles.x + 360;
			if (!(currentGyroEulerAngles.y <= 180)) currentGyroEulerAngles.y = currentGyroEulerAngles.y - 360; else if (!(currentGyroEulerAngles.y >= -180)) currentGyroEulerAngles.y = currentGyroEulerAngles.y + 360;
			if (!(currentGyroEulerAngles.z <= 180)) currentGyroEulerAngles.z = currentGyroEulerAngles.z - 360; else if (!(currentGyroEulerAngles.z >= -180)) currentGyroEulerAngles.z = currentGyroEulerAngles.z + 360;
			if (!(currentGyroEulerAngles.z <= 90)) currentGyroEulerAngles.z = currentGyroEulerAngles.z - 180; else if (!(currentGyroEulerAngles.z >= -90)) currentGyroEulerAngles.z = currentGyroEulerAngles.z + 180;
			deltaGyroEulerAngles = currentGyroEulerAngles - lastGyroEulerAngles;
			lastGyroEulerAngles = currentGyroEulerAngles;
		}
	}
/// <summary>
/// Detects a quick head roll and return as a click on the menu button. The check runs only while
/// pitch is between -60 and 60. The steps are: level head (|roll| below threshold), then roll past
/// tiltRange (the time is stored), then level again. The click fires only if the return came within
/// timeInterval of the tilt. Every flag and time is then reset, whether or not it clicked.
/// </summary>
public virtual void UpdateHeadTiltState() {
		if (!(currentGyroEulerAngles.x >= 60f) && !(currentGyroEulerAngles.x <= -60)) if (!headTiltState.atBaseStart) {
			if (!(Mathf.Abs(currentGyroEulerAngles.z) >= headTiltState.threshold)) headTiltState.atBaseStart = true;
		} else if (!headTiltState.atTilt) {
			if (!(Mathf.Abs(currentGyroEulerAngles.z) <= headTiltState.tiltRange)) {
				headTiltState.atTilt = true;
				headTiltState.atTiltTime = Time.time;
			}
		} else if (!headTiltState.atBaseEnd && !(Mathf.Abs(currentGyroEulerAngles.z) >= headTiltState.threshold)) {
			headTiltState.atBaseEnd = true;
			headTiltState.atBaseEndTime = Time.time;
			if (!(headTiltState.atBaseEndTime - headTiltState.atTiltTime >= headTiltState.timeInterval)) ClickMenuButton();
			headTiltState.atBaseStart = false;
			headTiltState.atTilt = false;
			headTiltState.atBaseEnd = false;
			headTiltState.atTiltTime = 0;
			headTiltState.atBaseEndTime = 0;
		}
	}
/// <summary>
/// Copies the view's pitch onto the menu root, so the menu opens at eye height, then toggles it.
/// Orbit cameras use the pitch as is; other modes negate it, matching the 180-degree yaw turn in
/// UpdateRotation.
/// </summary>
public virtual void ClickMenuButton() {
		DebugLog(((gameObject.name + " - ClickMenuButton() ") + ""));
		if (cameraOrbit != null) {
			float x = unconstrainedTransform.rotation.eulerAngles.x;
			Quaternion localRotation = transform.localRotation;
			Vector3 eulerAngles = localRotation.eulerAngles;
			eulerAngles.x = x;
			localRotation.eulerAngles = eulerAngles;
			transform.localRotation = localRotation;
		} else {
			float invertedX = unconstrainedTransform.rotation.eulerAngles.x * -1f;
			Quaternion localRotation = transform.localRotation;
			Vector3 eulerAngles = localRotation.eulerAngles;
			eulerAngles.x = invertedX;
			localRotation.eulerAngles = eulerAngles;
			transform.localRotation = localRotation;
		}
		FocusMenuButton();
	}
/// <summary>
/// With an orbit camera, the menu is anchored to the orbit target; in other modes, to the camera
/// itself. Non-orbit modes face the opposite way (yaw minus 180). Yaw is copied only while
/// following; a shown menu keeps the yaw it had when it opened.
/// </summary>
public virtual void UpdateRotation(bool _followY) {
		if (menuRenderCamera != null && cameraControl != null) {
			if (cameraOrbit != null) {
				if (_followY) {
					float y = menuRenderCamera.transform.eulerAngles.y;
					Vector3 eulerAngles = transform.eulerAngles;
					eulerAngles.y = y;
					transform.eulerAngles = eulerAngles;
				}
				transform.position = cameraOrbit.target.position + positionOffset;
			} else {
				if (_followY) {
					float y = menuRenderCamera.transform.eulerAngles.y - 180f;
					Vector3 eulerAngles = transform.eulerAngles;
					eulerAngles.y = y;
					transform.eulerAngles = eulerAngles;
				}
				transform.position = cameraControl.transform.position + positionOffset;
			}
		}
	}
/// <summary>
/// Casts from the mirror camera's screen centre against the panel layer only. A hit moves the
/// cursor there and cancels any pending close. A miss while the menu is open starts a 1.5-second
/// timer that closes it; on a miss the cursor is parked at the world origin.
/// </summary>
public virtual void UpdateRaycast() {
		if (menuRenderCamera != null) {
			RaycastHit hitInfo = new RaycastHit();
			bool hasHit = false;
			hasHit = Physics.Raycast(menuRenderCamera.ScreenPointToRay(new Vector2(screenSize.x * 0.5f, screenSize.y * 0.5f)), out hitInfo, float.PositiveInfinity, (1 << virtualCameraMenuPanel.gameObject.layer));
			if (hasHit && hitInfo.collider != null) {
				focusedCollider = hitInfo.collider;
				cursorTransform.position = hitInfo.point;
				followYSetTrueTime = 0;
			} else {
				if (!followY && followYSetTrueTime == 0) followYSetTrueTime = Time.time + followYSetTrueDelay;
				cursorTransform.position = Vector3.zero;
			}
			if (!(followYSetTrueTime <= 0) && !(Time.time <= followYSetTrueTime)) {
				followY = true;
				followYSetTrueTime = 0;
			}
		}
	}
/// <summary>
/// Starts one UpdateButton coroutine per button every frame, but only while the panel is active.
/// </summary>
public virtual void UpdateButtons() {
		int i = 0;
		if (virtualCameraMenuPanel != null && virtualCameraMenuPanel.gameObject.activeInHierarchy) {
			i = 0;
			for (; i < virtualCameraMenuPanel.buttons.Length; i++) StartCoroutine_Auto(UpdateButton(virtualCameraMenuPanel.buttons[i]));
		}
	}
/// <summary>
/// Scores one button on a dial around the panel centre. An angle is measured from local down; it
/// becomes 360 minus the angle when the direction points away from local left, giving 0..360. For
/// example, pure left is 90 and pure right is 270. The button is focused when the cursor lies
/// inside the scaled ring and within half a sector of the button. With 4 active buttons the sector
/// is 90, so the cursor must be within 45 degrees.
/// </summary>
public virtual bool IsButtonFocused(VirtualCameraMenuButton button) {
		// With a unit scale the magnitude is about 1.732, giving a ring from about 0.139 to about
		// 0.303.
		focusRangeFrom = focusRangeFromBase * virtualCameraMenuPanel.transform.localScale.magnitude;
		focusRangeTo = focusRangeToBase * virtualCameraMenuPanel.transform.localScale.magnitude;
		focusDirection = cursorTransform.position - virtualCameraMenuPanel.transform.position;
		if (focusDirection != Vector3.zero) focusRotation = Quaternion.LookRotation(focusDirection, transform.forward * (-1));
		focusAngle = Vector3.Angle(cursorTransform.position - virtualCameraMenuPanel.transform.position, transform.up * (-1));
		focusAngleLeft = Vector3.Angle(cursorTransform.position - virtualCameraMenuPanel.transform.position, transform.right * (-1));
		if (!(focusAngleLeft <= 90)) convertedFocusAngle = 360f - focusAngle; else convertedFocusAngle = focusAngle;
		buttonAngle = Vector3.Angle(button.transform.position - virtualCameraMenuPanel.transform.position, transform.up * (-1));
		buttonAngleLeft = Vector3.Angle(button.transform.position - virtualCameraMenuPanel.transform.position, transform.right * (-1));
		if (!(buttonAngleLeft <= 90)) convertedButtonAngle = 360f - buttonAngle; else convertedButtonAngle = buttonAngle;
		button.SetButtonFocused(false);
		button.SetButtonAtRange(false);
		activeButtonCount = 0;
		int i = default(int);
		i = 0;
		// Only active buttons share the dial. With zero active buttons, the float division gives
		// infinity, so every in-range button is focused.
		for (; i < virtualCameraMenuPanel.buttons.Length; i++) if (virtualCameraMenuPanel.buttons[i].IsActive()) activeButtonCount++;
		dialAngle = 360f / activeButtonCount;
		button.SetAngleDifference(Mathf.Abs(convertedFocusAngle - convertedButtonAngle));
		// Wraps the difference into 0..180, e.g. 350 becomes 10.
		if (!(button.GetAngleDifference() <= 180)) button.SetAngleDifference(Mathf.Abs(button.GetAngleDifference() - 360f));
		if (!(focusDirection.magnitude <= focusRangeFrom) && !(focusDirection.magnitude >= focusRangeTo)) {
			button.SetButtonAtRange(true);
			if (!(button.GetAngleDifference() >= dialAngle * 0.5f)) button.SetButtonFocused(true);
		}
		// Editor-only debug ray: it uses the button's colour when focused, red when only in range,
		// and white otherwise.
		if (button.GetButtonFocused()) Debug.DrawLine(virtualCameraMenuPanel.transform.position + focusRotation * Vector3.forward * focusRangeFrom, virtualCameraMenuPanel.transform.position + focusRotation * Vector3.forward * focusRangeTo, button.color); else if (button.GetButtonAtRange()) Debug.DrawLine(virtualCameraMenuPanel.transform.position + focusRotation * Vector3.forward * focusRangeFrom, virtualCameraMenuPanel.transform.position + focusRotation * Vector3.forward * focusRangeTo, Color.red); else Debug.DrawLine(virtualCameraMenuPanel.transform.position + focusRotation * Vector3.forward * focusRangeFrom, virtualCameraMenuPanel.transform.position + focusRotation * Vector3.forward * focusRangeTo, Color.white);
		return button.GetButtonFocused();
	}

	/// <summary>
	/// Handles one button for one frame: it sizes the button, sets its crosshair fade and tracks
	/// dwell time. The code runs at once up to the yield, so every step before it finishes in the
	/// same frame it started.
	/// </summary>
	public virtual IEnumerator UpdateButton(VirtualCameraMenuButton button) {
		if (cursorTransform != null) {
			button.SetSize(cursorPixelSize * kGlobals.skinSize);
			if (menuRenderCamera != null) {
				cursorScreenPoint = menuRenderCamera.WorldToScreenPoint(cursorTransform.transform.position);
				buttonScreenPoint = menuRenderCamera.WorldToScreenPoint(button.GetPosition());
				offsettedCursorPosition = menuRenderCamera.ScreenToWorldPoint(cursorScreenPoint + new Vector3(((cursorPixelSize * 0.375f) * kGlobals.skinSize), ((cursorPixelSize * 0.375f) * kGlobals.skinSize), 0));
			}
			cursorSize = Vector3.Distance(cursorTransform.position, offsettedCursorPosition);
			crosshairAlphaTresholdLow = cursorSize * crosshairTresholdLow;
			crosshairAlphaTresholdHigh = cursorSize * crosshairTresholdHigh;
			cursorDistance = Vector3.Distance(cursorTransform.position, button.GetPosition());
			// Example: with cursorSize 0.1, low is 0.4 and high is 0.5. A button 0.45 away gets 1
			// - 0.05/0.1 = 0.5; one nearer than 0.4 gets 1; far values go below 0 unchanged.
			buttonDesiredCrosshairAlpha = 1f - Mathf.Max(0, cursorDistance - crosshairAlphaTresholdLow) / (crosshairAlphaTresholdHigh - crosshairAlphaTresholdLow);
			button.SetDesiredCrosshairAlpha(buttonDesiredCrosshairAlpha * uiAlpha);
			// The start time is stored only on the first focused frame, so the dwell counts from
			// when focus began. Losing focus clears it.
			if (IsButtonFocused(button)) {
				if (!button.GetFocusing()) button.SetFocusStartTime(Time.time);
				button.SetFocusing(true);
			} else {
				button.SetFocusing(false);
				button.SetFocusStartTime(0);
			}
			// Fires once per continuous focus. The start time is set to 0 here, and because
			// focusing stays true it is not set again, so the user must look away to re-arm the
			// button.
			if (button.GetFocusing() && !(Time.time <= button.GetFocusStartTime() + focusLength) && !(button.GetFocusStartTime() <= 0)) {
				button.SetFocusStartTime(0);
			// Most buttons flash for 0.1 seconds, so their message is sent a frame or more later.
			// "Texts" is sent at once; its material shows the texts state from before the toggle.
			if (!kUtils.StringsEqual(button.id, "Texts")) {
				button.Highlight();
				yield return new WaitForSeconds(0.1f);
				button.ResetMaterial();
			} else if (kGlobals.texts) button.ResetMaterial(); else button.Highlight();
				// For example, an id of "Left" calls FocusLeftButton on this object; an id with no
				// handler is ignored.
				gameObject.SendMessage(("" + "Focus" + button.id + "Button"), null, SendMessageOptions.DontRequireReceiver);
			}
			if (menuRenderCamera != null) button.SetAnchoredPosition(menuRenderCamera.WorldToScreenPoint(button.GetPosition()));
			// Shows the remaining dwell as a fill, e.g. with focusLength 1 and 0.25 seconds
			// elapsed the fill is 0.75.
			if (!button.GetFocusing()) button.SetFillAmount(1f); else button.SetFillAmount((button.GetFocusStartTime() + focusLength - Time.time) / focusLength);
		}
	}
public virtual void UpdateButtonVisibility() {
		if (virtualCameraMenuPanel != null) {
			int i = 0;
			i = 0;
			for (; i < virtualCameraMenuPanel.buttons.Length; i++) UpdateButtonVisibility(virtualCameraMenuPanel.buttons[i]);
		}
	}
/// <summary>
/// While the camera manager reports a transition, the menu fades to zero alpha and is forced
/// closed. Buttons are visible only while the menu is open.
/// </summary>
public virtual void UpdateButtonVisibility(VirtualCameraMenuButton button) {
		if (k.cameraManager != null) {
			currentTransition = k.cameraManager.GetCurrentTransition();
			if (!RuntimeServices.EqualityOperator(currentTransition, null)) {
				uiAlpha = 0;
				followY = true;
			} else uiAlpha = 1f;
		}
		if (!followY) button.SetVisibility(uiAlpha); else button.SetVisibility(0);
	}
/// <summary>
/// Toggles the menu. Opening it also rescales the panel.
/// </summary>
public virtual void FocusMenuButton() {
		followY = !followY;
		if (!followY) virtualCameraMenuPanel.DoUpdateScale();
	}
/// <summary>
/// Tries in turn: a pending previous event; stepping back if already in control-button mode;
/// otherwise entering that mode and clicking the current control button by its index. With no event
/// source, it just steps back.
/// </summary>
public virtual void FocusLeftButton() {
		DebugLog(((gameObject.name + " - FocusLeftButton ") + ""));
		int i = default(int);
		if (controlButtonEvents != null) if (controlButtonEvents.HasPreviousEvent()) controlButtonEvents.DoPreviousEvent(); else if (controlButtonEvents.IsControlButtonEvent()) k.controlButtons.SwitchToPreviousButton(); else {
			controlButtonEvents.SetControlButtonEvent(true);
			i = 0;
			for (; i < kControlButtons.buttons.Length; i++) if (RuntimeServices.EqualityOperator(kControlButtons.buttons[i], k.controlButtons.GetCurrentButton())) {
				k.controlButtons.ClickControlButton(i, i);
				break;
			}
		} else k.controlButtons.SwitchToPreviousButton();
	}
public virtual void FocusMenu3DButton() {
	}
public virtual void FocusTextsButton() {
		k.control.SetTexts(!kGlobals.texts);
	}
/// <summary>
/// Sends a control-button click for the button named "Seta", passing the current button as the
/// second argument.
/// </summary>
public virtual void FocusWalkButton() {
		kService.events.DoControlButtonClick(k.controlButtons.GetButton("Seta"), kService.controlButtons.GetCurrentButton());
	}
/// <summary>
/// Prefers a pending next event; otherwise it moves to the next control button.
/// </summary>
public virtual void FocusRightButton() {
		DebugLog(((gameObject.name + " - FocusRightButton ") + ""));
		if (controlButtonEvents != null && controlButtonEvents.HasNextEvent()) controlButtonEvents.DoNextEvent(); else k.controlButtons.SwitchToNextButton();
	}
public virtual void DebugLog(string log) {
	}
/// <summary>
/// Draws the cursor radius and the line from the panel centre to the cursor in the editor.
/// </summary>
public virtual void OnDrawGizmos() {
		if (cursorTransform != null) {
			Gizmos.color = Color.white;
			Gizmos.DrawWireSphere(cursorTransform.position, cursorSize);
			Gizmos.DrawLine(virtualCameraMenuPanel.transform.position, cursorTransform.position);
		}
	}
/// <summary>
/// Closes and hides the menu when the component is disabled, so it does not reappear open on
/// re-enable.
/// </summary>
public virtual void OnDisable() {
		if (eyeCanvas != null) eyeCanvas.gameObject.SetActive(false);
		followY = true;
		UpdateButtons();
		UpdateButtonVisibility();
	}
/// <summary>
/// Rebinds to the manager's current camera when it changes, and snaps the menu's yaw to it at once.
/// </summary>
public virtual void UpdateCameraChange() {
		if (k.cameraManager != null && cameraControl != k.cameraManager.GetCurrentCamera()) {
			SetCameraControl(k.cameraManager.GetCurrentCamera());
			UpdateRotation(true);
		}
	}
public virtual void SetControlButtonEvents(ControlButtonEvents _controlButtonEvents) {
		controlButtonEvents = _controlButtonEvents;
	}
}
