/*
 * Keeps an ordered list of camera controls, tracks the active one through cameraIndex, and moves
 * between cameras by instant switches, fades or interpolated flights. Every Switch, Match or faded
 * layer-mask request becomes a TransitionStruct appended to transitions. AddTransition first
 * decides how the new request affects transitions still running, and the DoCameraChange coroutine
 * then walks it through OnStart, OnFadedOut, OnFadedIn and OnCameraArrival. Each frame, Update
 * calls UpdateTransitions, which advances flight time, applies InterpolateCamera and
 * InterpolateFog, and points the fader render camera at the layers of active faders. Awake
 * prepares the list, fog originals, curves and fader camera; Start then enables the camera at
 * cameraIndex.
 */
using System;
using System.Collections;
using Boo;

[Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Service/Camera/CameraManager")]
public class kCameraManager : kAsset
{
	/// <summary>
	/// Index into cameras of the active camera. Writing a new value from outside starts a switch in
	/// Update, because it then differs from lastCameraIndex.
	/// </summary>
	public int cameraIndex;
	/// <summary>
	/// Cameras that can be switched or matched by index. Name lookups return the first match, and
	/// Awake fills the list automatically when it is empty.
	/// </summary>
	public kCameraControl[] cameras;
	/// <summary>
	/// The index last applied. Update compares it with cameraIndex to detect a requested change,
	/// and every completed switch sets both to the same value.
	/// </summary>
	private int lastCameraIndex;
	private FadingStruct fadingStruct;
	private FlyingStruct flyingStruct;
	private float smoothTime;
	private float smoothTimeForPosition;
	private UnityEngine.GameObject fromFaderObject;
	private UnityEngine.GUITexture fromFaderTexture;
	private UnityEngine.GameObject toFaderObject;
	private UnityEngine.GUITexture toFaderTexture;
	private float currentAlpha;
	private float fromAlpha;
	private float toAlpha;
	/// <summary>
	/// RenderSettings fog captured by StoreFogOriginals. It stands in for any camera whose
	/// fogSettings do not override render settings, both in SetFog and as a flight's fog endpoint.
	/// </summary>
	private FogStruct fogOriginals;
	private UnityEngine.Texture2D solidFaderTexture;
	/// <summary>
	/// Every transition created so far, in creation order. New entries are appended, and the
	/// queries in this class skip entries whose transitionEnded flag is set.
	/// </summary>
	public TransitionStruct[] transitions;
	/// <summary>
	/// Latest transition created or found by GetCurrentTransition. The layer-mask coroutines use it
	/// to merge a new mask into a layer change that is already running.
	/// </summary>
	private TransitionStruct currentTransition;
	/// <summary>
	/// Extra camera created in Awake that draws only fader objects. UpdateTransitions rewrites its
	/// culling mask every frame to the layers of faders that are still fading.
	/// </summary>
	private UnityEngine.Camera faderRenderCamera;
	/// <summary>
	/// Filled in Start by GetUnrenderedLayers. Awake builds the fader render camera before that, so
	/// at that moment GetFirstUnrenderedLayer still sees an empty array and returns layer 2.
	/// </summary>
	private int[] unrenderedLayers;
	/// <summary>
	/// Remaps blend time when a flight's projection goes from perspective to orthographic. Awake
	/// replaces it with a default if it has fewer than two keys.
	/// </summary>
	private UnityEngine.AnimationCurve matrix4x4LerpToOrthoCurve;
	/// <summary>
	/// Remaps blend time when a flight's projection goes from orthographic to perspective. Awake
	/// fills it with its default counterpart when it is left empty.
	/// </summary>
	private UnityEngine.AnimationCurve matrix4x4LerpToPerspectiveCurve;
	protected UnityEngine.Transform unconstrainedTransform;
	/// <summary>
	/// Set to true by the constructor; in this class it is only read back through
	/// GetLoaderCameraScreenshotFade.
	/// </summary>
	private bool loaderCameraScreenshotFade;
	private CameraSettingsLock cameraSettingsLock;
	private CameraViewSizeSettingsLock cameraViewSizeSettingsLock;
	/// <summary>
	/// Orders camera controls by GameObject name, ignoring case, so that AttachCamerasAutomatically
	/// builds a list that does not depend on scene search order.
	/// </summary>
	private Func<object, object, int> CompareCameraNames;
	
	/// <summary>
	/// Starts every array empty and every struct fresh, so the Length checks in Awake and Start are
	/// valid before any inspector data is applied.
	/// </summary>
	public kCameraManager()
	{
		cameras = new kCameraControl[0];
		fadingStruct = new FadingStruct();
		flyingStruct = new FlyingStruct();
		fogOriginals = new FogStruct();
		transitions = new TransitionStruct[0];
		unrenderedLayers = new int[0];
		matrix4x4LerpToOrthoCurve = new UnityEngine.AnimationCurve();
		matrix4x4LerpToPerspectiveCurve = new UnityEngine.AnimationCurve();
		loaderCameraScreenshotFade = true;
		// String.Compare with ignoreCase true returns 0 for names such as "CamB" and "camb", so
		// such cameras keep no defined order relative to each other.
		CompareCameraNames = (object item1, object item2) => String.Compare((item1 as kCameraControl).gameObject.name, (item2 as kCameraControl).gameObject.name, true);
	}
	
	/// <summary>
	/// Runs before Start. It must leave a usable camera list, the fader render camera, the scene
	/// fog snapshot and both projection curves in place before any transition is created.
	/// </summary>
	public override void Awake()
	{
		kCameraManager self = this;
		lastCameraIndex = cameraIndex;
		// An empty list is reported as an error first, and the next check then fills it from the
		// scene.
		if (cameras.Length == 0)
		{
			RenderSharp.Debug.LogError(kLogMessages.ERR_CAMERAS_EMPTY, this);
		}
		if (cameras.Length == 0)
		{
			AttachCamerasAutomatically();
		}
		// A null or destroyed slot would make Start and the per-frame loops throw, so the problem
		// is reported as soon as possible.
		if (!self.CheckCamerasAttached())
		{
			RenderSharp.Debug.LogError(kLogMessages.ERR_CAMERAS_MISSING, this);
		}
		// Duplicate names are only a warning: the string overloads still work but always resolve
		// to the first camera with that name.
		if (!self.CheckDuplicatedNames())
		{
			RenderSharp.Debug.LogWarning(kLogMessages.WRN_CAMERAS_DUPLICATED_NAMES, this);
		}
		// Created here, before Start has filled unrenderedLayers, so its culling mask uses the
		// fallback layer.
		faderRenderCamera = GetFaderRenderCamera();
		// Captured before any camera applies its own fog, so fogOriginals holds the scene's own
		// settings.
		self.StoreFogOriginals();
		// The default ortho curve leaves 0 with slope 2 and reaches 1 with slope 0, so most of the
		// matrix change happens early in the flight.
		if (matrix4x4LerpToOrthoCurve.keys.Length < 2)
		{
			matrix4x4LerpToOrthoCurve = new UnityEngine.AnimationCurve();
			matrix4x4LerpToOrthoCurve.AddKey(new UnityEngine.Keyframe(0, 0, 2, 2));
			matrix4x4LerpToOrthoCurve.AddKey(new UnityEngine.Keyframe(1, 1, 0, 0));
		}
		// The default perspective curve mirrors the ortho one: it starts flat and ends with slope
		// 2, so most of the change happens near the end.
		if (matrix4x4LerpToPerspectiveCurve.keys.Length < 2)
		{
			matrix4x4LerpToPerspectiveCurve = new UnityEngine.AnimationCurve();
			matrix4x4LerpToPerspectiveCurve.AddKey(new UnityEngine.Keyframe(0, 0, 0, 0));
			matrix4x4LerpToPerspectiveCurve.AddKey(new UnityEngine.Keyframe(1, 1, 2, 2));
		}
		self.ClearUnusedLayers();
	}
	
	/// <summary>
	/// Assumes cameras holds an entry at cameraIndex; with an empty list, the first statement
	/// indexes out of range.
	/// </summary>
	public override void Start()
	{
		kCameraManager self = this;
		// SetCameraEnabled enables this camera and disables every other enabled one. It is a
		// coroutine, so with anaglyph active the others are disabled one frame later.
		StartCoroutine(self.SetCameraEnabled(cameras[cameraIndex], true, true));
		// Keeps Update from treating the starting index as a pending change.
		lastCameraIndex = cameraIndex;
		for (int i = 0; i < cameras.Length; i++)
		{
			// -9 is ~8, so this clears bit 3 and removes layer 3 from every managed camera's
			// culling mask. GetUnrenderedLayers also never reports layer 3.
			cameras[i].GetComponent<UnityEngine.Camera>().cullingMask &= -9;
			// First-person cameras other than the active one get their character controller turned
			// off, so only the active camera reacts to movement.
			if (cameras[i] != GetCurrentCamera() && ((cameras[i] as kCameraFirstPerson) != null))
			{
				(cameras[i] as kCameraFirstPerson).SetCharacterControllerEnabled(false);
			}
		}
		// Computed after every camera mask has been trimmed by ClearUnusedLayers and by the bit-3
		// clearing above.
		unrenderedLayers = GetUnrenderedLayers();
	}
	
	public override void Update()
	{
		// A change to cameraIndex is ignored while any fade or flight is running. Because
		// lastCameraIndex stays different, the switch is retried on a later frame once both have
		// ended.
		if (lastCameraIndex != cameraIndex && !IsFading() && !IsFlying())
		{
			// An out-of-range index or a null slot is rejected by restoring the previous index, so
			// the inspector value snaps back.
			if (IsCameraValid(cameraIndex))
			{
				if (cameraIndex != 0)
				{
					cameraIndex = UnityEngine.Mathf.Clamp(cameraIndex, 0, cameras.Length - 1);
				}
				// Switch reads lastCameraIndex as the source. Its defaults are taken from
				// GetCamera(cameraIndex), which already holds the new index, so the target
				// camera's fading method, speed and texture are used.
				Switch(cameraIndex);
			}
			else
			{
				cameraIndex = lastCameraIndex;
			}
		}
		// Runs even when no change is pending, because running transitions need their per-frame
		// interpolation.
		UpdateTransitions();
	}
	
	/// <summary>
	/// Narrows every managed camera's culling mask to layers that at least one scene object uses.
	/// For example, if nothing sits on layer 9, bit 512 is cleared in every mask.
	/// </summary>
	private void ClearUnusedLayers()
	{
		// FindObjectsOfType returns only active objects, so a layer used only by inactive objects
		// counts as unused and is removed.
		UnityEngine.Transform[] transforms = (UnityEngine.Transform[]) UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Transform));
		bool[] layersUsed = new bool[32];
		foreach (UnityEngine.Transform sceneTransform in transforms)
		{
			layersUsed[sceneTransform.gameObject.layer] = true;
		}
		for (int i = 0; i < cameras.Length; i++)
		{
			for (int j = 0; j < 32; j++)
			{
				if (!layersUsed[j])
				{
					cameras[i].GetComponent<UnityEngine.Camera>().cullingMask &= ~(1 << j);
				}
			}
		}
	}
	
	/// <summary>
	/// Finds both lock objects fresh on each call and stores cameraSettingsLock for the per-camera
	/// overload. Calling this overload first makes the per-camera one see the current lock.
	/// </summary>
	public override void KeepCameraViewSize()
	{
		cameraSettingsLock = (CameraSettingsLock) UnityEngine.Object.FindObjectOfType(typeof(CameraSettingsLock));
		cameraViewSizeSettingsLock = (CameraViewSizeSettingsLock) UnityEngine.Object.FindObjectOfType(typeof(CameraViewSizeSettingsLock));
		// The lock's view size is refreshed before any camera view is computed from it.
		if (cameraViewSizeSettingsLock)
		{
			cameraViewSizeSettingsLock.UpdateViewSize();
		}
		for (int i = 0; i < cameras.Length; i++)
		{
			KeepCameraViewSize(cameras[i]);
		}
	}
	
	/// <summary>
	/// Recomputes and stores both orientation views for one camera, then applies the one that
	/// matches the current screen shape.
	/// </summary>
	public override void KeepCameraViewSize(kCameraControl cameraControl)
	{
		bool locked = false;
		// The loader camera is never resized, and a camera the settings lock reports as locked is
		// skipped too.
		if (cameraControl.name == kConstants.LOADER_CAMERA_OBJECT)
		{
			locked = true;
		}
		else if (cameraSettingsLock && cameraSettingsLock.IsLocked(cameraControl))
		{
			locked = true;
		}
		if (!locked)
		{
			// Both orientations are stored, so a later rotation can apply the other one without
			// recomputing.
			cameraControl.SetCameraViewPortrait(GetCameraViewStruct(cameraControl, CameraViewStructType.Portrait));
			cameraControl.SetCameraViewLandscape(GetCameraViewStruct(cameraControl, CameraViewStructType.Landscape));
			// A square screen counts as landscape.
			if (UnityEngine.Screen.width >= UnityEngine.Screen.height)
			{
				cameraControl.ApplyCameraViewLandscape();
			}
			else
			{
				cameraControl.ApplyCameraViewPortrait();
			}
		}
	}
	
	/// <summary>
	/// Swaps x and y, turning (1080, 1920) into (1920, 1080). The argument is a struct, so the
	/// caller's copy is not changed.
	/// </summary>
	public override UnityEngine.Vector2 FlipVector2(UnityEngine.Vector2 vector2)
	{
		float oldX = vector2.x;
		vector2.x = vector2.y;
		vector2.y = oldX;
		return vector2;
	}
	
	/// <summary>
	/// Builds the view for one orientation from the screen size and a default window size. The
	/// ratio between their aspects scales orthographic size, orbit distance or field of view. The
	/// orthographic case writes straight to the camera; the others only fill the returned struct.
	/// </summary>
	public override CameraViewStruct GetCameraViewStruct(kCameraControl cameraControl, CameraViewStructType type)
	{
		CameraViewStruct cameraViewStruct = new CameraViewStruct();
		cameraViewStruct.cameraControl = cameraControl;
		cameraViewStruct.type = type;
		cameraViewStruct.cameraTransform = new TransformOriginalsStruct();
		// Starts from the camera's current transform, so the orbit branch only needs to replace
		// the position.
		cameraViewStruct.cameraTransform.SetData(cameraControl.transform);
		UnityEngine.Vector2 screenSize = new UnityEngine.Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height);
		UnityEngine.Vector2 windowSize = new UnityEngine.Vector2(kConstants.DEFAULT_WINDOW_WIDTH, kConstants.DEFAULT_WINDOW_HEIGHT);
		// The screen size is swapped when needed so that it matches the orientation being
		// computed, whatever the device's current orientation.
		switch (cameraViewStruct.type)
		{
			case CameraViewStructType.Landscape:
				// For landscape, a taller or square screen is swapped; a square one stays the
				// same.
				if (screenSize.x <= screenSize.y)
				{
					screenSize = FlipVector2(screenSize);
				}
				break;
			case CameraViewStructType.Portrait:
				if (screenSize.x >= screenSize.y)
				{
					screenSize = FlipVector2(screenSize);
				}
				// In portrait the default window width is widened by the camera's view size, which
				// raises the window aspect and so the scale.
				windowSize.x *= cameraControl.GetViewSize();
				break;
		}
		float screenAspectRatio = screenSize.x / screenSize.y;
		float windowAspectRatio = windowSize.x / windowSize.y;
		kCameraOrbit cameraOrbit = (kCameraOrbit) cameraControl.gameObject.GetComponent(typeof(kCameraOrbit));
		kCameraFixed cameraFixed = (kCameraFixed) cameraControl.gameObject.GetComponent(typeof(kCameraFixed));
		// This is the window aspect over the screen aspect. A window ratio of 1.333 on a 1.778
		// screen gives 0.75; a portrait screen of 0.5625 with the same window gives about 2.37.
		float aspectRatioScale = windowAspectRatio / screenAspectRatio;
		if (cameraViewStruct.type == CameraViewStructType.Landscape)
		{
			// Landscape never shrinks the view below its original size: 0.75 from the example
			// becomes 1.
			aspectRatioScale = UnityEngine.Mathf.Max(aspectRatioScale, 1.0f);
		}
		cameraViewStruct.aspectRatio = screenAspectRatio;
		cameraViewStruct.fixAspectRatio = windowAspectRatio;
		cameraViewStruct.aspectRatioScale = aspectRatioScale;
		// The camera's current field of view is used unless a branch below replaces it.
		cameraViewStruct.fieldOfView = cameraControl.GetComponent<UnityEngine.Camera>().fieldOfView;
		if (cameraOrbit != null)
		{
			cameraViewStruct.zoomFieldOfViewMinimum = cameraOrbit.zoomFieldOfViewMinimum;
			cameraViewStruct.zoomFieldOfViewMaximum = cameraOrbit.zoomFieldOfViewMaximum;
		}
		if (cameraControl.GetComponent<UnityEngine.Camera>().orthographic)
		{
			// Orthographic cameras are resized in place from their permanent original size, so
			// repeated calls do not compound the scale.
			cameraControl.GetComponent<UnityEngine.Camera>().orthographicSize = cameraControl.GetPermanentOriginals().orthographicSize * aspectRatioScale;
		}
		else if (cameraOrbit && cameraOrbit.target)
		{
			// Orbit cameras keep their framing by moving along the target-to-camera line or by
			// widening the field of view.
			float distance = UnityEngine.Vector3.Distance(cameraOrbit.transform.position, cameraOrbit.target.position);
			float orbitDistance = distance;
			float zoomDistance = aspectRatioScale * orbitDistance;
			bool zoomBoostOffset = false;
			// With position zoom, the distance scales up to zoomPositionMaximum. Anything beyond
			// that is left over for a field-of-view change.
			if (cameraOrbit.zoomMethod == ZoomMethod.Position)
			{
				if (zoomDistance < cameraOrbit.zoomPositionMaximum)
				{
					cameraViewStruct.cameraTransform.position = cameraOrbit.target.position + ((cameraOrbit.transform.position - cameraOrbit.target.position).normalized * zoomDistance);
				}
				else
				{
					zoomBoostOffset = true;
					// This is the part of the scale the position could not absorb. With distance
					// 10, scale 1.5 and a maximum of 12, the zoom distance is 15, the camera sits
					// at 12, and the scale becomes 15/10/(12/10) = 1.25.
					aspectRatioScale = zoomDistance / orbitDistance / (cameraOrbit.zoomPositionMaximum / orbitDistance);
					orbitDistance = zoomDistance;
					cameraViewStruct.cameraTransform.position = cameraOrbit.target.position + ((cameraOrbit.transform.position - cameraOrbit.target.position).normalized * cameraOrbit.zoomPositionMaximum);
				}
			}
			if (cameraOrbit.zoomMethod == ZoomMethod.FieldOfView || zoomBoostOffset)
			{
				// The view height at the orbit distance is scaled and converted back to an angle.
				// 0.008726646 is π/360, so the division gives 2·atan(h/2d) in degrees: 60° with
				// scale 1.25 becomes about 71.7°.
				float originalViewHeight = 2.0F * UnityEngine.Mathf.Tan(cameraOrbit.GetComponent<UnityEngine.Camera>().fieldOfView * 0.5F * UnityEngine.Mathf.PI / 180) * orbitDistance;
				float newViewHeight = aspectRatioScale * originalViewHeight;
				float newFieldOfView = UnityEngine.Mathf.Atan(newViewHeight / (2.0F * orbitDistance)) / 0.008726646F;
				if (cameraOrbit.zoomMethod == ZoomMethod.FieldOfView)
				{
					cameraViewStruct.fieldOfView = newFieldOfView;
					// If the new value falls outside the camera's zoom range, that range is
					// widened to include it, so the clamp below cannot undo the computed angle.
					if (!(cameraOrbit.zoomFieldOfViewMinimum <= newFieldOfView))
					{
						cameraViewStruct.zoomFieldOfViewMinimum = newFieldOfView;
					}
					if (!(cameraOrbit.zoomFieldOfViewMaximum >= newFieldOfView))
					{	
						cameraViewStruct.zoomFieldOfViewMaximum = newFieldOfView;
					}
					cameraViewStruct.fieldOfView = UnityEngine.Mathf.Clamp(newFieldOfView, cameraViewStruct.zoomFieldOfViewMinimum, cameraViewStruct.zoomFieldOfViewMaximum);
				}
				else
				{
					cameraViewStruct.fieldOfView = newFieldOfView;
				}
			}
		}
		else if (cameraFixed)
		{
			// Fixed cameras scale their permanent original field of view linearly, not through
			// tan/atan.
			cameraViewStruct.fieldOfView = cameraFixed.GetPermanentOriginals().fieldOfView * aspectRatioScale;
		}
		return cameraViewStruct;
	}
	
	/// <summary>
	/// Replaces the list with every kCameraControl found in the scene except the loader camera,
	/// sorted by name ignoring case. If nothing is found, the current list stays unchanged.
	/// </summary>
	public override void AttachCamerasAutomatically()
	{
		kCameraControl[] foundCameras = new kCameraControl[0];
		foundCameras = (kCameraControl[]) UnityEngine.Object.FindObjectsOfType(typeof(kCameraControl));
		if (foundCameras.Length > 0)
		{
			cameras = new kCameraControl[0];
			kUtils.SelectionSort(foundCameras, CompareCameraNames);
			for (int i = 0; i < foundCameras.Length; i++)
			{
				if (foundCameras[i].name != kConstants.LOADER_CAMERA_OBJECT)
				{
					// AddArrays returns a new, longer array each time, so the list is rebuilt one
					// camera at a time.
					cameras = ((kCameraControl[]) (Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kCameraControl), cameras, new kCameraControl[] {foundCameras[i]})));
				}
			}
		}
	}
	
	public override Type GetCameraClass(kCameraControl cameraControl)
	{
		return cameraControl.GetType();
	}
	
	public override String GetCameraClassName(kCameraControl cameraControl)
	{
		// Concatenating with an empty string calls Type.ToString, which gives the
		// namespace-qualified type name.
		return (string.Empty + GetCameraClass(cameraControl));
	}
	
	/// <summary>
	/// True only for 0 to Length-1 on a non-empty list; every index-based lookup goes through this
	/// check.
	/// </summary>
	public override bool IsIndexValid(int index)
	{
		return cameras.Length > 0 && index >= 0 && index < cameras.Length;
	}
	
	public override bool IsCameraAttached(kCameraControl cam)
	{
		bool isAttached = false;
		for (int i = 0; i < cameras.Length; i++)
		{
			if (cam == cameras[i])
			{
				isAttached = true;
				break;
			}
		}
		return isAttached;
	}
	
	public override bool IsCameraValid(int index)
	{
		// Also rejects a slot that is empty or holds a destroyed camera, since Unity objects
		// compare equal to null once destroyed.
		return IsIndexValid(index) && GetCamera(index) != null;
	}
	
	public override kCameraControl GetCamera(int index)
	{
		// Returns null for an invalid index instead of throwing, so the Switch and Match overloads
		// can test the result.
		kCameraControl foundCamera = null;
		if (IsIndexValid(index))
		{
			foundCamera = cameras[index];
		}
		return foundCamera;
	}
	
	public override kCameraControl GetCamera(String name)
	{
		kCameraControl foundCamera = null;
		// -1 from a name that is not found leaves the result null.
		int i = GetCameraIndex(name);
		if (i > -1)
		{
			foundCamera = GetCamera(i);
		}
		return foundCamera;
	}
	
	public override kCameraControl GetCurrentCamera()
	{
		return GetCamera(cameraIndex);
	}
	
	/// <summary>
	/// Returns the first camera, in list order, whose control is enabled and that is actually
	/// drawing. With k.anaglyph.activated set, only the camera returned by its GetReferenceCamera
	/// counts as drawing; otherwise the Camera component must be enabled. Returns null when no
	/// camera qualifies.
	/// </summary>
	public override kCameraControl GetRenderingCamera()
	{
		for (int i = 0; i < cameras.Length; i++) 
		{
			bool isEnabled = cameras[i].enabled;
			bool isRendered;
			if (k.anaglyph.activated) 
			{
				isRendered = (k.anaglyph.GetReferenceCamera() == cameras[i]);
			} 
			else 
			{
				isRendered = cameras[i].GetComponent<UnityEngine.Camera>().enabled;
			}
			if (isEnabled && isRendered) 
			{
				return cameras[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// An out-of-range index never matches in the loop, so it yields an empty string rather than
	/// throwing.
	/// </summary>
	public override String GetCameraName(int index)
	{
		String cameraName = string.Empty;
		for (int i = 0; i < cameras.Length; i++)
		{
			if (index == i)
			{
				cameraName = cameras[i].gameObject.name;
				break;
			}
		}
		return cameraName;
	}
	
	public override String GetCurrentCameraName()
	{
		return GetCameraName(cameraIndex);
	}
	
	/// <summary>
	/// Both names are trimmed but compared with case, so " Cam1 " finds "Cam1" but "cam1" does not.
	/// The first match wins, and a null name throws on Trim.
	/// </summary>
	public override int GetCameraIndex(String name)
	{
		int foundIndex = -1;
		for (int i = 0; i < cameras.Length; i++)
		{
			if (name.Trim() == cameras[i].gameObject.name.Trim())
			{
				foundIndex = i;
				break;
			}
		}
		return foundIndex;
	}
	
	/// <summary>
	/// Compares by reference and returns -1 when the camera is not in the list.
	/// </summary>
	public override int GetCameraIndex(kCameraControl cam)
	{
		int foundIndex = -1;
		for (int i = 0; i < cameras.Length; i++)
		{
			if (cam == cameras[i])
			{
				foundIndex = i;
				break;
			}
		}
		return foundIndex;
	}
	
	public override int GetCurrentCameraIndex()
	{
		return cameraIndex;
	}
	
	public override FlyingStruct GetFlyingStruct()
	{
		return flyingStruct;
	}
	
	/// <summary>
	/// A transition counts as flying until either its flight or the whole transition is flagged as
	/// ended.
	/// </summary>
	public override bool IsFlying()
	{
		for (int i = 0; i < transitions.Length; i++)
		{
			if (transitions[i].flying && !transitions[i].flyingEnded && !transitions[i].transitionEnded)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// True as soon as any listed layer is set in the mask. An empty layer array gives false.
	/// </summary>
	public override bool IsLayerOnLayerMask(int[] layers, int layerMaskInt)
	{
		UnityEngine.LayerMask layerMask = layerMaskInt;
		for (int i = 0; i < layers.Length; i++)
		{
			if (IsLayerOnLayerMask(layers[i], layerMask))
			{
				return true;
			}
		}
		return false;
	}
	
	public override bool IsLayerOnLayerMask(int layer, int layerMaskInt)
	{
		UnityEngine.LayerMask layerMask = layerMaskInt;
		return IsLayerOnLayerMask(layer, layerMask);
	}
	
	/// <summary>
	/// Tests whether OR-ing the layer bit leaves the mask unchanged. With mask 10 (binary 1010),
	/// layer 1 gives true and layer 2 gives false. C# masks shift counts to five bits, so layer 33
	/// tests bit 1.
	/// </summary>
	public override bool IsLayerOnLayerMask(int layer, UnityEngine.LayerMask layerMask)
	{
		return (layerMask.value == (layerMask.value | (1 << layer)));
	}
	
	/// <summary>
	/// Returns the first unended transition that is still flying or still fading in, checking
	/// flight before fade for each entry. Returns null when none remains.
	/// </summary>
	public override TransitionStruct GetCurrentTransition()
	{
		for (int i = 0; i < transitions.Length; i++)
		{
			if (transitions[i].flying && !transitions[i].flyingEnded && !transitions[i].transitionEnded)
			{
				return transitions[i];
			}
			if (transitions[i].fading && !transitions[i].fadedIn && !transitions[i].transitionEnded)
			{
				return transitions[i];
			}
		}
		return null;
	}
	
	public override FadingStruct GetFadingStruct()
	{
		return fadingStruct;
	}
	
	/// <summary>
	/// A fading transition stays active until it has faded in or been ended.
	/// </summary>
	public override bool IsFading()
	{
		for (int i = 0; i < transitions.Length; i++)
		{
			if (transitions[i].fading && !transitions[i].fadedIn && !transitions[i].transitionEnded)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns the new camera's index, or -1 if the camera is already attached, so a camera is
	/// never listed twice.
	/// </summary>
	public override int AttachCamera(kCameraControl cam)
	{
		int index = -1;
		if (!IsCameraAttached(cam))
		{
			cameras = ((kCameraControl[]) (Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kCameraControl), cameras, new kCameraControl[] {cam})));
			index = cameras.Length - 1;
		}
		return index;
	}
	
	/// <summary>
	/// Rebuilds the list without the given camera, keeping the order of the rest; a camera that is
	/// not attached leaves the list untouched.
	/// </summary>
	public override void DetachCamera(kCameraControl cam)
	{
		kCameraControl[] tempCameras = new kCameraControl[0];
		if (IsCameraAttached(cam))
		{
			for (int i = 0; i < cameras.Length; i++)
			{
				if (cam != cameras[i])
				{
					tempCameras = ((kCameraControl[]) (Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kCameraControl), tempCameras, new kCameraControl[] {cameras[i]})));
				}
			}
			cameras = new kCameraControl[0];
			cameras = tempCameras;
		}
	}
	
	/// <summary>
	/// Describes a fade from one camera to another. Alpha starts at 0 and the colour comes from the
	/// source camera. The source camera may be reset before the fade begins.
	/// </summary>
	public override FadingStruct CreateFadingStruct(kCameraControl fromCamera, kCameraControl toCamera, FadingMethod method, float speed, UnityEngine.Texture2D texture)
	{
		float alpha = 0;
		UnityEngine.Color color = fromCamera.fadingColor;
		// When the source keeps its state across changes, is not mid-flight and differs from the
		// target, its current pose and target are stored as its originals and then ResetCamera is
		// called.
		if (!fromCamera.resetOnChange && !fromCamera.IsFlying())
		{
			if (fromCamera != toCamera)
			{
				fromCamera.UpdateCameraOriginals();
				if (fromCamera.target)
				{
					fromCamera.UpdateTargetOriginals();
				}
				fromCamera.ResetCamera();
			}
		}
		FadingStruct fadingStruct = new FadingStruct();
		fadingStruct.fromCamera = fromCamera;
		fadingStruct.toCamera = toCamera;
		fadingStruct.fromCameraIndex = GetCameraIndex(fromCamera);
		fadingStruct.toCameraIndex = GetCameraIndex(toCamera);
		fadingStruct.color = color;
		fadingStruct.alpha = alpha;
		fadingStruct.method = method;
		fadingStruct.speed = speed;
		fadingStruct.texture = texture;
		return fadingStruct;
	}
	
	/// <summary>
	/// The source is lastCameraIndex rather than cameraIndex, so a switch started from Update fades
	/// out of the camera that was really showing.
	/// </summary>
	public override void Switch(int index, FadingMethod method, float speed, UnityEngine.Texture2D texture)
	{
		if (IsCameraValid(index))
		{
			int fromIndex = lastCameraIndex;
			int toIndex = index;
			kCameraControl fromCamera = GetCamera(fromIndex);
			kCameraControl toCamera = GetCamera(toIndex);
			// Both cameras must be non-null; otherwise no transition is created.
			if (fromCamera && toCamera)
			{
				CreateTransitionStruct(fromCamera, toCamera, TransitionType.Switch, CreateFadingStruct(fromCamera, toCamera, method, speed, texture), null);
			}
		}
	}
	
	/// <summary>
	/// An unknown name is ignored silently; the same holds for every name-based Switch and Match
	/// overload.
	/// </summary>
	public override void Switch(String cameraName, FadingMethod method, float speed, UnityEngine.Texture2D texture)
	{
		int index = GetCameraIndex(cameraName);
		if (index > -1)
		{
			Switch(index, method, speed, texture);
		}
	}
	
	/// <summary>
	/// The texture comes from the camera at cameraIndex. Each shorter overload fills one missing
	/// argument from that camera and calls the next longer one: method, then speed, then texture.
	/// </summary>
	public override void Switch(int index, FadingMethod method, float speed)
	{
		kCameraControl curCamera = GetCamera(cameraIndex);
		if (curCamera)
		{
			Switch(index, method, speed, curCamera.fadingTexture);
		}
	}
	
	public override void Switch(String cameraName, FadingMethod method, float speed)
	{
		int index = GetCameraIndex(cameraName);
		if (index > -1)
		{
			Switch(index, method, speed);
		}
	}
	
	public override void Switch(int index, FadingMethod method, UnityEngine.Texture2D texture)
	{
		kCameraControl curCamera = GetCamera(cameraIndex);
		if (curCamera)
		{
			Switch(index, method, curCamera.fadingSpeed, texture);
		}
	}
	
	public override void Switch(String cameraName, FadingMethod method, UnityEngine.Texture2D texture)
	{
		int index = GetCameraIndex(cameraName);
		if (index > -1)
		{
			Switch(index, method, texture);
		}
	}
	
	public override void Switch(int index, FadingMethod method)
	{
		kCameraControl curCamera = GetCamera(cameraIndex);
		if (curCamera)
		{
			Switch(index, method, curCamera.fadingSpeed);
		}
	}
	
	public override void Switch(String cameraName, FadingMethod method)
	{
		int index = GetCameraIndex(cameraName);
		if (index > -1)
		{
			Switch(index, method);
		}
	}
	
	public override void Switch(int index)
	{
		kCameraControl curCamera = GetCamera(cameraIndex);
		if (curCamera)
		{
			Switch(index, curCamera.fadingMethod);
		}
	}
	
	public override void Switch(String cameraName)
	{
		int index = GetCameraIndex(cameraName);
		if (index > -1)
		{
			Switch(index);
		}
	}
	
	/// <summary>
	/// Falls back to a plain Switch if either camera has the SwitchOnly flag. A source with
	/// customChange hands the change to the events service. Otherwise a Match transition with a
	/// flight is created.
	/// </summary>
	public override void Match(int index, float speed, FlyingInterpolation interpolation, FlyingMethod method, bool reversed)
	{
		if (IsCameraValid(index))
		{
			kCameraControl curCamera = GetCamera(cameraIndex);
			kCameraControl newCamera = GetCamera(index);
			if (curCamera && newCamera)
			{
				if (curCamera.HasFlag(CameraFlag.SwitchOnly) || newCamera.HasFlag(CameraFlag.SwitchOnly))
				{
					Switch(index);
				}
				else if (curCamera.customChange)
				{
					kService.events.DoSpecialCameraMatch(curCamera, newCamera);
				}
				else
				{
					CreateTransitionStruct(curCamera, newCamera, TransitionType.Match, speed, interpolation, method, reversed);
				}
			}
		}
	}
	
	public override void Match(String cameraName, float speed, FlyingInterpolation interpolation, FlyingMethod method, bool reversed)
	{
		int index = GetCameraIndex(cameraName);
		if (index > -1)
		{
			Match(index, speed, interpolation, method, reversed);
		}
	}
	
	/// <summary>
	/// Each shorter Match overload supplies the missing flying settings (speed, interpolation,
	/// method, reversed) from the camera at cameraIndex, then calls the full five-argument Match.
	/// </summary>
	public override void Match(int index, float speed, FlyingInterpolation interpolation, FlyingMethod method)
	{
		kCameraControl curCamera = GetCamera(cameraIndex);
		if (curCamera)
		{
			Match(index, speed, interpolation, method, curCamera.flyingReversed);
		}
	}
	
	public override void Match(String cameraName, float speed, FlyingInterpolation interpolation, FlyingMethod method)
	{
		int index = GetCameraIndex(cameraName);
		if (index > -1)
		{
			Match(index, speed, interpolation, method);
		}
	}
	
	public override void Match(int index, float speed, FlyingInterpolation interpolation, bool reversed)
	{
		kCameraControl curCamera = GetCamera(cameraIndex);
		if (curCamera)
		{
			Match(index, speed, interpolation, curCamera.flyingMethod, reversed);
		}
	}
	
	public override void Match(String cameraName, float speed, FlyingInterpolation interpolation, bool reversed)
	{
		int index = GetCameraIndex(cameraName);
		if (index > -1)
		{
			Match(index, speed, interpolation, reversed);
		}
	}
	
	public override void Match(int index, FlyingInterpolation interpolation, FlyingMethod method, bool reversed)
	{
		kCameraControl curCamera = GetCamera(cameraIndex);
		if (curCamera)
		{
			Match(index, curCamera.flyingSpeed, interpolation, method, reversed);
		}
	}
	
	public override void Match(String cameraName, FlyingInterpolation interpolation, FlyingMethod method, bool reversed)
	{
		int index = GetCameraIndex(cameraName);
		if (index > -1)
		{
			Match(index, interpolation, method, reversed);
		}
	}
	
	public override void Match(int index, float speed, FlyingInterpolation interpolation)
	{
		kCameraControl curCamera = GetCamera(cameraIndex);
		if (curCamera)
		{
			Match(index, speed, interpolation, curCamera.flyingMethod, curCamera.flyingReversed);
		}
	}
	
	public override void Match(String cameraName, float speed, FlyingInterpolation interpolation)
	{
		int index = GetCameraIndex(cameraName);
		if (index > -1)
		{
			Match(index, speed, interpolation);
		}
	}
	
	public override void Match(int index, float speed, FlyingMethod method)
	{
		kCameraControl curCamera = GetCamera(cameraIndex);
		if (curCamera)
		{
			Match(index, speed, curCamera.flyingInterpolation, method, curCamera.flyingReversed);
		}
	}
	
	public override void Match(String cameraName, float speed, FlyingMethod method)
	{
		int index = GetCameraIndex(cameraName);
		if (index > -1)
		{
			Match(index, speed, method);
		}
	}
	
	public override void Match(int index, float speed, bool reversed)
	{
		kCameraControl curCamera = GetCamera(cameraIndex);
		if (curCamera)
		{
			Match(index, speed, curCamera.flyingInterpolation, curCamera.flyingMethod, reversed);
		}
	}
	
	public override void Match(String cameraName, float speed, bool reversed)
	{
		int index = GetCameraIndex(cameraName);
		if (index > -1)
		{
			Match(index, speed, reversed);
		}
	}
	
	public override void Match(int index, FlyingInterpolation interpolation, FlyingMethod method)
	{
		kCameraControl curCamera = GetCamera(cameraIndex);
		if (curCamera)
		{
			Match(index, curCamera.flyingSpeed, interpolation, method, curCamera.flyingReversed);
		}
	}
	
	public override void Match(String cameraName, FlyingInterpolation interpolation, FlyingMethod method)
	{
		int index = GetCameraIndex(cameraName);
		if (index > -1)
		{
			Match(index, interpolation, method);
		}
	}
	
	public override void Match(int index, FlyingInterpolation interpolation, bool reversed)
	{
		kCameraControl curCamera = GetCamera(cameraIndex);
		if (curCamera)
		{
			Match(index, curCamera.flyingSpeed, interpolation, curCamera.flyingMethod, reversed);
		}
	}
	
	public override void Match(String cameraName, FlyingInterpolation interpolation, bool reversed)
	{
		int index = GetCameraIndex(cameraName);
		if (index > -1)
		{
			Match(index, interpolation, reversed);
		}
	}
	
	public override void Match(int index, FlyingMethod method, bool reversed)
	{
		kCameraControl curCamera = GetCamera(cameraIndex);
		if (curCamera)
		{
			Match(index, curCamera.flyingSpeed, curCamera.flyingInterpolation, method, reversed);
		}
	}
	
	public override void Match(String cameraName, FlyingMethod method, bool reversed)
	{
		int index = GetCameraIndex(cameraName);
		if (index > -1)
		{
			Match(index, method, reversed);
		}
	}
	
	public override void Match(int index, float speed)
	{
		kCameraControl curCamera = GetCamera(cameraIndex);
		if (curCamera)
		{
			Match(index, speed, curCamera.flyingInterpolation, curCamera.flyingMethod, curCamera.flyingReversed);
		}
	}
	
	public override void Match(String cameraName, float speed)
	{
		int index = GetCameraIndex(cameraName);
		if (index > -1)
		{
			Match(index, speed);
		}
	}
	
	public override void Match(int index, FlyingInterpolation interpolation)
	{
		kCameraControl curCamera = GetCamera(cameraIndex);
		if (curCamera)
		{
			Match(index, curCamera.flyingSpeed, interpolation, curCamera.flyingMethod, curCamera.flyingReversed);
		}
	}
	
	public override void Match(String cameraName, FlyingInterpolation interpolation)
	{
		int index = GetCameraIndex(cameraName);
		if (index > -1)
		{
			Match(index, interpolation);
		}
	}
	
	public override void Match(int index, FlyingMethod method)
	{
		kCameraControl curCamera = GetCamera(cameraIndex);
		if (curCamera)
		{
			Match(index, curCamera.flyingSpeed, curCamera.flyingInterpolation, method, curCamera.flyingReversed);
		}
	}
	
	public override void Match(String cameraName, FlyingMethod method)
	{
		int index = GetCameraIndex(cameraName);
		if (index > -1)
		{
			Match(index, method);
		}
	}
	
	public override void Match(int index, bool reversed)
	{
		kCameraControl curCamera = GetCamera(cameraIndex);
		if (curCamera)
		{
			Match(index, curCamera.flyingSpeed, curCamera.flyingInterpolation, curCamera.flyingMethod, reversed);
		}
	}
	
	public override void Match(String cameraName, bool reversed)
	{
		int index = GetCameraIndex(cameraName);
		if (index > -1)
		{
			Match(index, reversed);
		}
	}
	
	public override void Match(int index)
	{
		kCameraControl curCamera = GetCamera(cameraIndex);
		if (curCamera)
		{
			Match(index, curCamera.flyingSpeed, curCamera.flyingInterpolation, curCamera.flyingMethod, curCamera.flyingReversed);
		}
	}
	
	public override void Match(String cameraName)
	{
		int index = GetCameraIndex(cameraName);
		if (index > -1)
		{
			Match(index);
		}
	}
	
	/// <summary>
	/// Re-reads scene fog into fogOriginals, for use after RenderSettings has been changed outside
	/// this class.
	/// </summary>
	public override void UpdateFogOriginals()
	{
		kCameraManager self = this;
		self.StoreFogOriginals();
	}
	
	/// <summary>
	/// Records the start and end of a flight. The start comes from the source camera's live state;
	/// the end comes from the target camera's stored originals. Covers pose, target, field of view,
	/// orthographic size, shadow and anaglyph values, clip planes, fog, up vector, projection
	/// matrix and angle offsets.
	/// </summary>
	public override FlyingStruct CreateFlyingStruct(kCameraControl fromCamera, kCameraControl toCamera, float speed, FlyingInterpolation interpolation, FlyingMethod method, bool reversed)
	{
		FlyingStruct flyingStruct = new FlyingStruct();
		flyingStruct.fromCamera = fromCamera;
		flyingStruct.toCamera = toCamera;
		bool isReversed = reversed;
		// Reversal is honoured only when the two cameras are not identical.
		if (reversed)
		{
			isReversed = !flyingStruct.AreCamerasIdentical();
		}
		flyingStruct.reversed = isReversed;
		// A non-reversed flight moves the source camera itself; a reversed one moves the target
		// camera from the source pose to its own original.
		flyingStruct.interpolatedCamera = !reversed ? fromCamera : toCamera;
		flyingStruct.fromCameraIndex = GetCameraIndex(fromCamera);
		flyingStruct.toCameraIndex = GetCameraIndex(toCamera);
		// Same rule as in CreateFadingStruct: the source's current state becomes its originals
		// before it is reset.
		if (!flyingStruct.fromCamera.resetOnChange && !flyingStruct.fromCamera.IsFlying() && !flyingStruct.AreCamerasIdentical())
		{
			flyingStruct.fromCamera.UpdateCameraOriginals();
			if (flyingStruct.fromCamera.target)
			{
				flyingStruct.fromCamera.UpdateTargetOriginals();
			}
			flyingStruct.fromCamera.ResetCamera();
		}
		// Looking at a target needs a target on both cameras, so a missing one forces the Simple
		// rotation method.
		if (!(fromCamera.target) || !(toCamera.target))
		{
			method = FlyingMethod.Simple;
		}
		flyingStruct.fromCameraPosition = fromCamera.transform.position;
		flyingStruct.toCameraPosition = toCamera.GetOriginalPosition();
		flyingStruct.fromCameraRotation = fromCamera.transform.rotation;
		flyingStruct.toCameraRotation = toCamera.GetOriginalRotation();
		if (fromCamera.target && toCamera.target)
		{
			flyingStruct.fromTargetPosition = fromCamera.target.transform.position;
			flyingStruct.toTargetPosition = toCamera.GetOriginalTargetPosition();
		}
		flyingStruct.fromFieldOfView = fromCamera.GetFieldOfView();
		flyingStruct.toFieldOfView = toCamera.GetOriginalFieldOfView();
		flyingStruct.fromOrthoSize = fromCamera.GetOrthographicSize();
		flyingStruct.toOrthoSize = toCamera.GetOriginalOrthographicSize();
		flyingStruct.fromShadowDistance = fromCamera.shadowDistance;
		flyingStruct.toShadowDistance = toCamera.GetOriginals().shadowDistance;
		flyingStruct.fromEyeDistance = fromCamera.anaglyphSettings.eyeDistance;
		flyingStruct.toEyeDistance = toCamera.GetOriginals().eyeDistance;
		flyingStruct.fromFocalPointDistance = fromCamera.anaglyphSettings.focalPointDistance;
		flyingStruct.toFocalPointDistance = toCamera.GetOriginals().focalPointDistance;
		flyingStruct.fromNearClipPlane = fromCamera.GetComponent<UnityEngine.Camera>().nearClipPlane;
		flyingStruct.toNearClipPlane = toCamera.GetOriginals().nearClipPlane;
		flyingStruct.fromFarClipPlane = fromCamera.GetComponent<UnityEngine.Camera>().farClipPlane;
		flyingStruct.toFarClipPlane = toCamera.GetOriginals().farClipPlane;
		// Fog endpoints use the camera's own settings only when it overrides render settings, and
		// fall back to the scene snapshot otherwise.
		if (fromCamera.fogSettings.overrideRenderSettings)
		{
			flyingStruct.fromFog = fromCamera.fogSettings.fog;
			flyingStruct.fromFogColor = fromCamera.fogSettings.fogColor;
			flyingStruct.fromFogDensity = fromCamera.fogSettings.fogDensity;
			flyingStruct.fromLinearFogStart = fromCamera.fogSettings.linearFogStart;
			flyingStruct.fromLinearFogEnd = fromCamera.fogSettings.linearFogEnd;
		}
		else
		{
			flyingStruct.fromFog = fogOriginals.fog;
			flyingStruct.fromFogColor = fogOriginals.fogColor;
			flyingStruct.fromFogDensity = fogOriginals.fogDensity;
			flyingStruct.fromLinearFogStart = fogOriginals.linearFogStart;
			flyingStruct.fromLinearFogEnd = fogOriginals.linearFogEnd;
		}
		if (toCamera.GetOriginals().fogSettings.overrideRenderSettings)
		{
			flyingStruct.toFog = toCamera.GetOriginals().fogSettings.fog;
			flyingStruct.toFogColor = toCamera.GetOriginals().fogSettings.fogColor;
			flyingStruct.toFogDensity = toCamera.GetOriginals().fogSettings.fogDensity;
			flyingStruct.toLinearFogStart = toCamera.GetOriginals().fogSettings.linearFogStart;
			flyingStruct.toLinearFogEnd = toCamera.GetOriginals().fogSettings.linearFogEnd;
		}
		else
		{
			flyingStruct.toFog = fogOriginals.fog;
			flyingStruct.toFogColor = fogOriginals.fogColor;
			flyingStruct.toFogDensity = fogOriginals.fogDensity;
			flyingStruct.toLinearFogStart = fogOriginals.linearFogStart;
			flyingStruct.toLinearFogEnd = fogOriginals.linearFogEnd;
		}
		flyingStruct.fromDirectionUp = fromCamera.transform.up;
		// The target's up vector is taken from its original rotation, matching the original
		// position used for the end pose.
		flyingStruct.toDirectionUp = toCamera.GetOriginals().cameraTransform.rotation * UnityEngine.Vector3.up;
		flyingStruct.fromProjectionMatrix = fromCamera.GetComponent<UnityEngine.Camera>().projectionMatrix;
		flyingStruct.toProjectionMatrix = toCamera.GetOriginals().projectionMatrix;
		flyingStruct.SetFromCameraAngleOffsetDesiredEuler(fromCamera.GetCameraAngleOffsetDesiredEuler());
		flyingStruct.SetToCameraAngleOffsetDesiredEuler(toCamera.GetCameraAngleOffsetDesiredEuler());
		flyingStruct.speed = speed;
		flyingStruct.interpolation = interpolation;
		flyingStruct.method = method;
		// The moving camera is marked as flying before the first interpolation step.
		flyingStruct.interpolatedCamera.SetFlying(true);
		// View heights at the target distance feed GetFieldOfView. Target positions are only
		// assigned when both cameras have targets.
		flyingStruct.fromViewHeight = GetViewHeight(flyingStruct.fromFieldOfView, UnityEngine.Vector3.Distance(flyingStruct.fromCameraPosition, flyingStruct.fromTargetPosition));
		flyingStruct.toViewHeight = GetViewHeight(flyingStruct.toFieldOfView, UnityEngine.Vector3.Distance(flyingStruct.toCameraPosition, flyingStruct.toTargetPosition));
		return flyingStruct;
	}
	
	public override UnityEngine.Vector3 GetPathPoistion(UnityEngine.Vector3[] pathPoints, float smoothTime)
	{
		return GetPathPoistion(pathPoints, pathPoints, smoothTime);
	}
	
	/// <summary>
	/// Returns the point at the given fraction of a polyline. Segment lengths come from
	/// pathPointsReference, and segments near moderate bends are weighted up so more of the time is
	/// spent there. Empty arrays give Vector3.zero.
	/// </summary>
	public override UnityEngine.Vector3 GetPathPoistion(UnityEngine.Vector3[] pathPoints, UnityEngine.Vector3[] pathPointsReference, float smoothTime)
	{
		float adaptMultiplier = 1.0F;
		float angleThreshold = 10.0F;
		int segmentSpan = 3;
		// pathPointsReference is indexed with the same indices as pathPoints, so it needs at least
		// as many points.
		if (pathPoints.Length > 0 && pathPointsReference.Length > 0)
		{
			int fromPathIndex = 0;
			float interpolationTime = 0.0F;
			float fullPathLength = 0.0F;
			float adaptAngle = 0.0F;
			float adaptAngleStretched = 0.0F;
			float currentAdaptMultiplier = 1.0F;
			float[] pathLengths = new float[0];
			for (int i = 0; i < pathPoints.Length - 1; i++)
			{
				currentAdaptMultiplier = 1.0F;
				if (i > 0)
				{
					// For each segment after the first, every corner within three points on either
					// side is inspected, clamped to interior points.
					int pathIndexFrom = i - segmentSpan;
					int pathIndexTo = i + segmentSpan;
					pathIndexFrom = UnityEngine.Mathf.Clamp(pathIndexFrom, 1, pathPoints.Length - 1);
					pathIndexTo = UnityEngine.Mathf.Clamp(pathIndexTo, 1, pathPoints.Length - 1);
					adaptMultiplier = 1.0F;
					for (int j = pathIndexFrom; j < pathIndexTo; j++)
					{
						// The angle is between the vectors to the previous and the next point:
						// 180° on a straight line, smaller for sharper turns.
						adaptAngle = UnityEngine.Vector3.Angle(pathPoints[j - 1] - pathPoints[j], pathPoints[j + 1] - pathPoints[j]);
						if (adaptAngle > 90.0F)
						{
							// Only angles above 90° count. At 135° the stretch is 0.5 and the
							// multiplier is lerp(10, 1, 0.5) = 5.5; a straight corner gives 1. The
							// largest multiplier in the window is kept.
							adaptAngleStretched = UnityEngine.Mathf.Clamp(UnityEngine.Mathf.Abs(adaptAngle - 90.0F), 0.0F, 90.0F) / 90.0F;
							currentAdaptMultiplier = UnityEngine.Mathf.Lerp(angleThreshold, 1.0F, adaptAngleStretched);
							if (!(currentAdaptMultiplier <= adaptMultiplier))
							{
								adaptMultiplier = currentAdaptMultiplier;
							}
						}
					}
				}
				// Effective length is the reference distance times the multiplier, so a 2 m
				// segment next to a 135° corner counts as 11 m.
				float pathLength = UnityEngine.Vector3.Distance(pathPointsReference[i], pathPointsReference[i + 1]) * adaptMultiplier;
				pathLengths = ((float[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(float), pathLengths, new float[] {pathLength}));
				fullPathLength = fullPathLength + pathLength;
			}
			if (pathPoints.Length > 0)
			{
				float lengthFromIndex = 0.0F; // path length of all segments from index 0 to "from"
				float lengthToIndex = 0.0F; // path length of all segments from index 0 to "to"
				for (int i = 0; i < pathPoints.Length - 1; i++)
				{
					lengthToIndex = lengthToIndex + pathLengths[i];
					// The fraction is converted into a distance along the weighted path. With
					// lengths 2 and 6 and smoothTime 0.5, that is 4 m, which falls in segment 1 at
					// (4-2)/6 = 0.333.
					float timeInMeters = smoothTime * fullPathLength;
					// Each segment covers (start, end], so a distance of exactly 0, or one beyond
					// the total, matches no segment and leaves index 0 with time 0, which is the
					// first point.
					if (!(timeInMeters <= lengthFromIndex) && !(timeInMeters > lengthToIndex))
					{
						interpolationTime = (timeInMeters - lengthFromIndex) / pathLengths[i];
						fromPathIndex = i;
						break;
					}
					lengthFromIndex = lengthToIndex;
				}
				UnityEngine.Vector3 nonVolatileFromPosition = pathPoints[fromPathIndex];
				UnityEngine.Vector3 nonVolatileToPosition = pathPoints[fromPathIndex + 1];
				return UnityEngine.Vector3.Lerp(nonVolatileFromPosition, nonVolatileToPosition, interpolationTime);
			}
		}
		return UnityEngine.Vector3.zero;
	}
	
	public override void InterpolateCamera(FlyingStruct flyingStruct, TransitionStruct transition)
	{
		InterpolateCamera(flyingStruct, transition, true);
	}
	
	/// <summary>
	/// Applies one frame of a flight to the moving camera, using the transition's eased time.
	/// Covers position, rotation, target, field of view, orthographic size, shadow and anaglyph
	/// values, clip planes, fog or the camera's own fog, projection and angle offset.
	/// </summary>
	public override void InterpolateCamera(FlyingStruct flyingStruct, TransitionStruct transition, bool interpolateFog)
	{
		float rawSmoothTime = transition.smoothTime;
		float smoothTime = GetSmoothTime(rawSmoothTime, transition.smoothCurve);
		UnityEngine.Vector3 position;
		UnityEngine.Quaternion rotation = default(UnityEngine.Quaternion);
		UnityEngine.Vector3 targetPosition;
		// Continuously updated or animated targets move during the flight, so the end pose and
		// target are re-read every frame instead of using the values captured at creation.
		if (flyingStruct.toCamera.HasFlag(CameraFlag.ContinuousUpdate) || flyingStruct.toCamera.HasFlag(CameraFlag.Animated))
		{
			flyingStruct.toCameraPosition = flyingStruct.toCamera.GetUpdatedOriginalPosition();
			flyingStruct.toCameraRotation = flyingStruct.toCamera.GetUpdatedOriginalRotation();
			if (flyingStruct.toCamera.target != null)
			{
				if (kGlobals.vr)
				{
					flyingStruct.toTargetPosition = flyingStruct.toCamera.GetOriginalTargetPosition();
				}
				else
				{
					flyingStruct.toTargetPosition = flyingStruct.toCamera.target.position;
				}
			}
		}
		if (flyingStruct.pathPoints.Length > 0)
		{
			// Path points take priority over direct interpolation between the two end positions.
			position = GetPathPoistion(flyingStruct.pathPoints, smoothTime);
		}
		else
		{
			if (flyingStruct.interpolation == FlyingInterpolation.Linear)
			{
				position = UnityEngine.Vector3.Lerp(flyingStruct.fromCameraPosition, flyingStruct.toCameraPosition, smoothTime);
			}
			else
			{
				// Vector3.Slerp treats the positions as vectors from the world origin, so the path
				// arcs around the origin rather than going straight.
				position = UnityEngine.Vector3.Slerp(flyingStruct.fromCameraPosition, flyingStruct.toCameraPosition, smoothTime);
			}
		}
		if (flyingStruct.pathPointTargets.Length > 0)
		{
			// The moving camera's target follows its own path, timed by the camera path's lengths,
			// so camera and target stay in step.
			flyingStruct.interpolatedCamera.target.position = GetPathPoistion(flyingStruct.pathPointTargets, flyingStruct.pathPoints, smoothTime);
			UnityEngine.Vector3 directionUp = UnityEngine.Vector3.Lerp(flyingStruct.fromDirectionUp, flyingStruct.toDirectionUp, smoothTime);
			rotation = UnityEngine.Quaternion.LookRotation(flyingStruct.interpolatedCamera.target.position - position, directionUp);
		}
		else
		{
			FlyingMethod method = flyingStruct.method;
			if (method == FlyingMethod.Simple)
			{
				if (flyingStruct.interpolation == FlyingInterpolation.Linear)
				{
					rotation = UnityEngine.Quaternion.Lerp(flyingStruct.fromCameraRotation, flyingStruct.toCameraRotation, smoothTime);
				}
				else
				{
					rotation = UnityEngine.Quaternion.Slerp(flyingStruct.fromCameraRotation, flyingStruct.toCameraRotation, smoothTime);
				}
			}
			else if (method == FlyingMethod.LookAtTarget)
			{
				if (flyingStruct.interpolation == FlyingInterpolation.Linear)
				{
					targetPosition = UnityEngine.Vector3.Lerp(flyingStruct.fromTargetPosition, flyingStruct.toTargetPosition, smoothTime);
				}
				else
				{
					targetPosition = UnityEngine.Vector3.Slerp(flyingStruct.fromTargetPosition, flyingStruct.toTargetPosition, smoothTime);
				}
				UnityEngine.Vector3 directionUp = UnityEngine.Vector3.Lerp(flyingStruct.fromDirectionUp, flyingStruct.toDirectionUp, smoothTime);
				// Rotation looks at an interpolated target with an interpolated up vector, which
				// keeps the subject framed during the move.
				rotation = UnityEngine.Quaternion.LookRotation(targetPosition - position, directionUp);
				// The moving camera's target is dragged along unless that camera updates
				// continuously, in which case it manages its own target.
				if (!flyingStruct.interpolatedCamera.HasFlag(CameraFlag.ContinuousUpdate) && flyingStruct.interpolatedCamera.target)
				{
					flyingStruct.interpolatedCamera.target.position = targetPosition;
				}
			}
		}
		// Roll is removed only when both end rotations report a z angle below 0.01°, the
		// transition has no bundle and VR is off. eulerAngles.z lies in 0 to 360, so a roll of -1°
		// reads 359 and keeps this step from running.
		if (!(flyingStruct.fromCameraRotation.eulerAngles.z >= 0.01F))
		{
			if (!(flyingStruct.toCameraRotation.eulerAngles.z >= 0.01F) && transition.flyingStructBundle.Length == 0 && !kGlobals.vr)
			{
				float zAngle = 0;
				UnityEngine.Vector3 euler = rotation.eulerAngles;
				euler.z = zAngle;
				rotation.eulerAngles = euler;
			}
		}
		flyingStruct.interpolatedCamera.transform.rotation = rotation;
		// Rotation is applied before position, and SetPosition is used for the position.
		flyingStruct.interpolatedCamera.SetPosition(position);
		flyingStruct.interpolatedCamera.GetComponent<UnityEngine.Camera>().fieldOfView = GetFieldOfView(flyingStruct, smoothTime);
		if (kService.anaglyph.activated && kService.anaglyph.GetLeftCamera() && kService.anaglyph.GetRightCamera())
		{
			// Anaglyph eye cameras are kept in step with the moving camera's field of view; the
			// same happens for orthographic size below.
			kService.anaglyph.GetLeftCamera().fieldOfView = flyingStruct.interpolatedCamera.GetComponent<UnityEngine.Camera>().fieldOfView;
			kService.anaglyph.GetRightCamera().fieldOfView = flyingStruct.interpolatedCamera.GetComponent<UnityEngine.Camera>().fieldOfView;
		}
		flyingStruct.interpolatedCamera.GetComponent<UnityEngine.Camera>().orthographicSize = UnityEngine.Mathf.Lerp(flyingStruct.fromOrthoSize, flyingStruct.toOrthoSize, smoothTime);
		if (kService.anaglyph.activated && kService.anaglyph.GetLeftCamera() && kService.anaglyph.GetRightCamera())
		{
			kService.anaglyph.GetLeftCamera().orthographicSize = flyingStruct.interpolatedCamera.GetComponent<UnityEngine.Camera>().orthographicSize;
			kService.anaglyph.GetRightCamera().orthographicSize = flyingStruct.interpolatedCamera.GetComponent<UnityEngine.Camera>().orthographicSize;
		}
		flyingStruct.interpolatedCamera.shadowDistance = UnityEngine.Mathf.Lerp(flyingStruct.fromShadowDistance, flyingStruct.toShadowDistance, smoothTime);
		flyingStruct.interpolatedCamera.anaglyphSettings.eyeDistance = UnityEngine.Mathf.Lerp(flyingStruct.fromEyeDistance, flyingStruct.toEyeDistance, smoothTime);
		flyingStruct.interpolatedCamera.anaglyphSettings.focalPointDistance = UnityEngine.Mathf.Lerp(flyingStruct.fromFocalPointDistance, flyingStruct.toFocalPointDistance, smoothTime);
		// MinMax uses the widest range of the two cameras for the whole flight, so neither end
		// clips geometry the other shows.
		if (flyingStruct.clipPlaneInterpolation == ClipPlaneInterpolation.MinMax)
		{
			if (flyingStruct.fromNearClipPlane != flyingStruct.toNearClipPlane)
			{
				flyingStruct.interpolatedCamera.GetComponent<UnityEngine.Camera>().nearClipPlane = UnityEngine.Mathf.Min(flyingStruct.fromNearClipPlane, flyingStruct.toNearClipPlane);
			}
			if (flyingStruct.fromFarClipPlane != flyingStruct.toFarClipPlane)
			{
				flyingStruct.interpolatedCamera.GetComponent<UnityEngine.Camera>().farClipPlane = UnityEngine.Mathf.Max(flyingStruct.fromFarClipPlane, flyingStruct.toFarClipPlane);
			}
		}
		if (flyingStruct.clipPlaneInterpolation == ClipPlaneInterpolation.Lerp)
		{
			if (flyingStruct.fromNearClipPlane != flyingStruct.toNearClipPlane)
			{
				flyingStruct.interpolatedCamera.GetComponent<UnityEngine.Camera>().nearClipPlane = UnityEngine.Mathf.Lerp(flyingStruct.fromNearClipPlane, flyingStruct.toNearClipPlane, smoothTime);
			}
			if (flyingStruct.fromFarClipPlane != flyingStruct.toFarClipPlane)
			{
				flyingStruct.interpolatedCamera.GetComponent<UnityEngine.Camera>().farClipPlane = UnityEngine.Mathf.Lerp(flyingStruct.fromFarClipPlane, flyingStruct.toFarClipPlane, smoothTime);
			}
		}
		// Bundled cameras skip fog here; UpdateTransitions interpolates fog once on the main
		// struct and copies it to them.
		if (interpolateFog)
		{
			InterpolateFog(flyingStruct, transition);
		}
		else
		{
			flyingStruct.interpolatedCamera.UpdateFogSettings();
		}
		// The projection matrix is blended only when one camera is orthographic and the other is
		// not; otherwise Unity keeps deriving it from field of view and orthographic size.
		if (flyingStruct.fromCamera.GetComponent<UnityEngine.Camera>().orthographic != flyingStruct.toCamera.GetComponent<UnityEngine.Camera>().orthographic)
		{
			flyingStruct.interpolatedCamera.GetComponent<UnityEngine.Camera>().projectionMatrix = Matrix4x4Lerp(flyingStruct.fromProjectionMatrix, flyingStruct.toProjectionMatrix, smoothTime, flyingStruct.toCamera.GetComponent<UnityEngine.Camera>().orthographic);
		}
		// Desired angle offsets are refreshed from each camera's live offset every frame, so the
		// blend follows offsets that change during the flight.
		flyingStruct.SetFromCameraAngleOffsetDesiredEuler(flyingStruct.fromCamera.GetCameraAngleOffsetEuler());
		flyingStruct.SetToCameraAngleOffsetDesiredEuler(flyingStruct.toCamera.GetCameraAngleOffsetEuler());
		if (flyingStruct.GetFromCameraAngleOffsetDesiredEuler() != UnityEngine.Vector3.zero || flyingStruct.GetToCameraAngleOffsetDesiredEuler() != UnityEngine.Vector3.zero)
		{
			flyingStruct.interpolatedCamera.ApplyCameraAngleOffset(UnityEngine.Vector3.Lerp(flyingStruct.GetFromCameraAngleOffsetDesiredEuler(), flyingStruct.GetToCameraAngleOffsetDesiredEuler(), smoothTime));
		}
	}
	
	/// <summary>
	/// With targets on both cameras, it interpolates the view height at the target and the distance
	/// separately, then converts back to an angle. This keeps the target's framing smooth. For
	/// example, height 10 held while the distance goes 10→20 gives 2·atan(10/30) ≈ 36.9° at the
	/// midpoint.
	/// </summary>
	public override float GetFieldOfView(FlyingStruct flyingStruct, float movementSmoothTime)
	{
		bool changeForLookAtTarget = true;
		float result;
		if (changeForLookAtTarget && flyingStruct.fromCamera.target && flyingStruct.toCamera.target)
		{
			float interpolatedViewHeight = UnityEngine.Mathf.Lerp(flyingStruct.fromViewHeight, flyingStruct.toViewHeight, movementSmoothTime);
			float fromDistance = UnityEngine.Vector3.Distance(flyingStruct.fromCameraPosition, flyingStruct.fromTargetPosition);
			float toDistance = UnityEngine.Vector3.Distance(flyingStruct.toCameraPosition, flyingStruct.toTargetPosition);
			float interpolatedDistance = UnityEngine.Mathf.Lerp(fromDistance, toDistance, movementSmoothTime);
			result = GetFieldOfViewByViewHeight(interpolatedViewHeight, interpolatedDistance);
		}
		else
		{
			// Without both targets, the field of view is blended linearly.
			result = UnityEngine.Mathf.Lerp(flyingStruct.fromFieldOfView, flyingStruct.toFieldOfView, movementSmoothTime);
		}
		return result;
	}
	
	public override float GetFieldOfViewByViewHeight(float desiredViewHeight, float distance)
	{
		// This inverts GetViewHeight: dividing by π/360 turns the half-angle into the full angle
		// in degrees.
		float valueFloat = UnityEngine.Mathf.Atan(desiredViewHeight / (2.0F * distance)) / 0.008726646F;
		return valueFloat;
	}
	
	public override float GetViewHeight(float fieldOfView, float distance)
	{
		// Height of the view at a given distance: 60° at 10 units gives 2·tan(30°)·10 ≈ 11.55.
		float valueFloat = 2.0F * UnityEngine.Mathf.Tan(fieldOfView * 0.5F * UnityEngine.Mathf.PI / 180) * distance;
		return valueFloat;
	}
	
	public override bool GetLoaderCameraScreenshotFade()
	{
		return loaderCameraScreenshotFade;
	}
	
	/// <summary>
	/// Writes interpolated fog into the moving camera's fogSettings and then applies them. A fader,
	/// when present, sets the fog's timing, so fog changes with the fade rather than with the
	/// flight.
	/// </summary>
	public override void InterpolateFog(FlyingStruct flyingStruct, TransitionStruct transition)
	{
		float rawSmoothTime = transition.smoothTime;
		float smoothTime = GetSmoothTime(rawSmoothTime, transition.smoothCurve);
		float fogTime;
		if (transition.fader)
		{
			fogTime = transition.fader.smoothTime;
		}
		else
		{
			fogTime = smoothTime;
		}
		// With fog on at both ends, only values that differ are blended, and override is switched
		// on only if something actually changed.
		if (flyingStruct.fromFog && flyingStruct.toFog)
		{
			bool hasChanges = false;
			if (flyingStruct.fromFogDensity != flyingStruct.toFogDensity)
			{
				flyingStruct.interpolatedCamera.fogSettings.fogDensity = UnityEngine.Mathf.Lerp(flyingStruct.fromFogDensity, flyingStruct.toFogDensity, fogTime);
				hasChanges = true;
			}
			if (flyingStruct.fromFogColor != flyingStruct.toFogColor)
			{
				flyingStruct.interpolatedCamera.fogSettings.fogColor = UnityEngine.Color.Lerp(flyingStruct.fromFogColor, flyingStruct.toFogColor, fogTime);
				hasChanges = true;
			}
			if (flyingStruct.fromLinearFogStart != flyingStruct.toLinearFogStart)
			{
				flyingStruct.interpolatedCamera.fogSettings.linearFogStart = UnityEngine.Mathf.Lerp(flyingStruct.fromLinearFogStart, flyingStruct.toLinearFogStart, fogTime);
				hasChanges = true;
			}
			if (flyingStruct.fromLinearFogEnd != flyingStruct.toLinearFogEnd)
			{
				flyingStruct.interpolatedCamera.fogSettings.linearFogEnd = UnityEngine.Mathf.Lerp(flyingStruct.fromLinearFogEnd, flyingStruct.toLinearFogEnd, fogTime);
				hasChanges = true;
			}
			if (hasChanges)
			{
				flyingStruct.interpolatedCamera.fogSettings.overrideRenderSettings = true;
				flyingStruct.interpolatedCamera.fogSettings.fog = true;
			}
		}
		else if (flyingStruct.fromFog && !flyingStruct.toFog)
		{
			flyingStruct.interpolatedCamera.fogSettings.overrideRenderSettings = true;
			flyingStruct.interpolatedCamera.fogSettings.fog = true;
			// Fog switching off is simulated by blending density down to 0 while keeping the
			// source colour and range.
			flyingStruct.interpolatedCamera.fogSettings.fogDensity = UnityEngine.Mathf.Lerp(flyingStruct.fromFogDensity, 0, fogTime);
			flyingStruct.interpolatedCamera.fogSettings.fogColor = flyingStruct.fromFogColor;
			flyingStruct.interpolatedCamera.fogSettings.linearFogStart = flyingStruct.fromLinearFogStart;
			flyingStruct.interpolatedCamera.fogSettings.linearFogEnd = flyingStruct.fromLinearFogEnd;
		}
		else if (!flyingStruct.fromFog && flyingStruct.toFog)
		{
			flyingStruct.interpolatedCamera.fogSettings.overrideRenderSettings = true;
			flyingStruct.interpolatedCamera.fogSettings.fog = true;
			// Fog switching on blends density up from 0 with the target's colour and range.
			flyingStruct.interpolatedCamera.fogSettings.fogDensity = UnityEngine.Mathf.Lerp(0, flyingStruct.toFogDensity, fogTime);
			flyingStruct.interpolatedCamera.fogSettings.fogColor = flyingStruct.toFogColor;
			flyingStruct.interpolatedCamera.fogSettings.linearFogStart = flyingStruct.toLinearFogStart;
			flyingStruct.interpolatedCamera.fogSettings.linearFogEnd = flyingStruct.toLinearFogEnd;
		}
		else
		{
			// With no fog at either end, fog is forced off through the override.
			flyingStruct.interpolatedCamera.fogSettings.overrideRenderSettings = true;
			flyingStruct.interpolatedCamera.fogSettings.fog = false;
		}
		flyingStruct.interpolatedCamera.UseFogSettings();
	}
	
	/// <summary>
	/// Blends two projection matrices entry by entry after remapping time with the curve for the
	/// direction of the change. A curve with fewer than two keys leaves time linear.
	/// </summary>
	public override UnityEngine.Matrix4x4 Matrix4x4Lerp(UnityEngine.Matrix4x4 from, UnityEngine.Matrix4x4 to, float time, bool transitionToOrtho)
	{
		UnityEngine.Matrix4x4 newMatrix = new UnityEngine.Matrix4x4();
		if (transitionToOrtho)
		{
			if (matrix4x4LerpToOrthoCurve.length >= 2)
			{
				time = matrix4x4LerpToOrthoCurve.Evaluate(time);
			}
		}
		else if (matrix4x4LerpToPerspectiveCurve.length >= 2)
		{
			time = matrix4x4LerpToPerspectiveCurve.Evaluate(time);
		}
		// The single-index Matrix4x4 indexer covers all 16 entries, so every element is blended
		// independently.
		for (int i = 0; i < 16; i++)
		{
			newMatrix[i] = UnityEngine.Mathf.Lerp(from[i], to[i], time);
		}
		return newMatrix;
	}
	
	/// <summary>
	/// For perspective cameras it returns the orthographic size that shows the same height: half
	/// the view height at the target distance, or at the far clip plane if the camera has no
	/// target. For example, 60° at 10 units gives about 5.77.
	/// </summary>
	public override float GetOrthographicSize(kCameraControl cameraControl)
	{
		float orthographicSize;
		if (cameraControl.GetComponent<UnityEngine.Camera>().orthographic)
		{
			orthographicSize = cameraControl.GetComponent<UnityEngine.Camera>().orthographicSize;
		}
		else
		{
			float distance;
			if (cameraControl.target)
			{
				distance = UnityEngine.Vector3.Distance(cameraControl.transform.position, cameraControl.target.position);
			}
			else
			{
				distance = cameraControl.GetComponent<UnityEngine.Camera>().farClipPlane;
			}
			float viewHeight = 2.0F * UnityEngine.Mathf.Tan(cameraControl.GetComponent<UnityEngine.Camera>().fieldOfView * 0.5F * UnityEngine.Mathf.PI / 180);
			viewHeight = viewHeight * distance;
			orthographicSize = viewHeight * 0.5F;
		}
		return orthographicSize;
	}
	
	public override float GetSmoothTime(float smoothTime)
	{
		return GetSmoothTime(smoothTime, null);
	}
	
	/// <summary>
	/// Uses the curve only when it has at least two keys; otherwise it uses Mathf.SmoothStep, which
	/// maps 0.25 to 0.15625 and 0.5 to 0.5.
	/// </summary>
	public override float GetSmoothTime(float smoothTime, UnityEngine.AnimationCurve smoothCurve)
	{
		return ((smoothCurve != null && smoothCurve.keys.Length >= 2) ? smoothCurve.Evaluate(smoothTime) : UnityEngine.Mathf.SmoothStep(0, 1.0F, smoothTime));
	}
	
	/// <summary>
	/// When a layer-mask change is already current, the new bits are OR-ed into its mask and
	/// applied at the end of the frame. Otherwise a new mask is built from the given original and
	/// set, with a fade only outside VR. For example, 0101 with 0010 gives 0111.
	/// </summary>
	public override IEnumerator AddToCameraLayerMask(kCameraControl cameraControl, int originalLayerMask, int differenceLayerMask, bool fadeIn)
	{
		currentTransition = GetCurrentTransition();
		if (currentTransition != null && currentTransition.transitionType == TransitionType.LayerMaskChange)
		{
			currentTransition.layerMask = currentTransition.layerMask | differenceLayerMask;
			yield return new UnityEngine.WaitForEndOfFrame();
			currentTransition.toCamera.GetComponent<UnityEngine.Camera>().cullingMask = currentTransition.layerMask;
		}
		else
		{
			int layerMask = originalLayerMask | differenceLayerMask;
			bool useFade = fadeIn;
			if (useFade)
			{
				useFade = !kGlobals.vr;
			}
			SetCameraLayerMask(cameraControl, layerMask, useFade);
		}
	}
	
	/// <summary>
	/// Mirrors AddToCameraLayerMask but clears bits: 0111 with 0010 removed gives 0101, either
	/// merged into a running layer change or set directly.
	/// </summary>
	public override IEnumerator SubtractFromCameraLayerMask(kCameraControl cameraControl, int originalLayerMask, int differenceLayerMask, bool fadeIn)
	{
		currentTransition = GetCurrentTransition();
		if (currentTransition != null && currentTransition.transitionType == TransitionType.LayerMaskChange)
		{
			currentTransition.layerMask = currentTransition.layerMask & ~differenceLayerMask;
			yield return new UnityEngine.WaitForEndOfFrame();
			currentTransition.toCamera.GetComponent<UnityEngine.Camera>().cullingMask = currentTransition.layerMask;
		}
		else
		{
			int layerMask = originalLayerMask & ~differenceLayerMask;
			bool useFade = fadeIn;
			if (useFade)
			{
				useFade = !kGlobals.vr;
			}
			SetCameraLayerMask(cameraControl, layerMask, useFade);
		}
	}
	
	public override void SetCameraLayerMask(kCameraControl cameraControl, int layerMask)
	{
		SetCameraLayerMask(cameraControl, layerMask, false);
	}
	
	/// <summary>
	/// Does nothing when the mask is already in place. With a fade outside VR, it creates a
	/// CameraView transition from the camera to itself, and DoCameraChange applies the mask on
	/// OnStart after the frame ends. Otherwise the mask is set at once.
	/// </summary>
	public override void SetCameraLayerMask(kCameraControl cameraControl, int layerMask, bool fadeIn)
	{
		if (cameraControl.GetComponent<UnityEngine.Camera>().cullingMask != layerMask)
		{
			if (fadeIn && !kGlobals.vr)
			{
				FadingStruct fadingStruct = CreateFadingStruct(cameraControl, cameraControl, FadingMethod.CameraView, cameraControl.fadingSpeed, null);
				TransitionStruct transition = CreateTransitionStruct(cameraControl, cameraControl, TransitionType.LayerMaskChange, fadingStruct, null);
				transition.layerMask = layerMask;
			}
			else
			{
				cameraControl.GetComponent<UnityEngine.Camera>().cullingMask = layerMask;
			}
		}
	}
	
	public override TransitionStruct CreateTransitionStruct(kCameraControl fromCamera, kCameraControl toCamera, TransitionType transitionType, float speed, FlyingInterpolation interpolation, FlyingMethod method, bool reversed)
	{
		return CreateTransitionStruct(fromCamera, toCamera, transitionType, speed, interpolation, method, reversed, null);
	}
	
	/// <summary>
	/// FadingMatch adds a CameraView fade at the source's fading speed and forces a reversed
	/// flight, so the target camera flies while the fade runs.
	/// </summary>
	public override TransitionStruct CreateTransitionStruct(kCameraControl fromCamera, kCameraControl toCamera, TransitionType transitionType, float speed, FlyingInterpolation interpolation, FlyingMethod method, bool reversed, TransitionFadeSettings fadeSettings)
	{
		FadingStruct fadingStruct = null;
		if (transitionType == TransitionType.FadingMatch)
		{
			fadingStruct = CreateFadingStruct(fromCamera, toCamera, FadingMethod.CameraView, fromCamera.fadingSpeed, null);
			reversed = true;
		}
		FlyingStruct flyingStruct = CreateFlyingStruct(fromCamera, toCamera, speed, interpolation, method, reversed);
		return CreateTransitionStruct(fromCamera, toCamera, transitionType, fadingStruct, flyingStruct, null, fadeSettings);
	}
	
	public override TransitionStruct CreateTransitionStruct(kCameraControl fromCamera, kCameraControl toCamera, TransitionType transitionType, FadingMethod method, float speed)
	{
		FadingStruct fadingStruct = CreateFadingStruct(fromCamera, toCamera, method, speed, null);
		return CreateTransitionStruct(fromCamera, toCamera, transitionType, fadingStruct, null);
	}
	
	public override TransitionStruct CreateTransitionStruct(kCameraControl fromCamera, kCameraControl toCamera, TransitionType transitionType, FadingStruct fadingStruct, FlyingStruct flyingStruct)
	{
		return CreateTransitionStruct(fromCamera, toCamera, transitionType, fadingStruct, flyingStruct, null, null);
	}
	
	public override TransitionStruct CreateTransitionStruct(kCameraControl fromCamera, kCameraControl toCamera, TransitionType transitionType, FadingStruct fadingStruct, FlyingStruct flyingStruct, FlyingStruct[] flyingStructBundle, TransitionFadeSettings fadeSettings)
	{
		return CreateTransitionStruct(fromCamera, toCamera, transitionType, fadingStruct, flyingStruct, flyingStructBundle, fadeSettings, null);
	}
	
	/// <summary>
	/// Builds the transition, with a fader when the fading method is not None. It then lets
	/// AddTransition decide whether it runs. A rejected transition is kept as already ended, and a
	/// quick CameraView fade toward the requested camera runs instead.
	/// </summary>
	public override TransitionStruct CreateTransitionStruct(kCameraControl fromCamera, kCameraControl toCamera, TransitionType transitionType, FadingStruct fadingStruct, FlyingStruct flyingStruct, FlyingStruct[] flyingStructBundle, TransitionFadeSettings fadeSettings, UnityEngine.AnimationCurve smoothCurve)
	{
		kCameraManager self = this;
		TransitionStruct transition = null;
		CameraFader fader = null;
		if (fadingStruct != null && fadingStruct.method != FadingMethod.None)
		{
			fader = CreateCameraFader();
			// The fader follows the source only for layer changes, and for CameraView switches
			// between two different cameras; every other type starts with it false.
			bool followSource = transitionType == TransitionType.LayerMaskChange;
			if (!followSource)
			{
				followSource = transitionType == TransitionType.Switch;
				if (transitionType == TransitionType.Switch)
				{
					followSource = fadingStruct.method == FadingMethod.CameraView;
				}
				if (followSource)
				{
					followSource = fromCamera != toCamera;
				}
			}
			fader.Setup(fadingStruct.fromCamera, fadingStruct.toCamera, fadingStruct.method, fadingStruct.speed);
			// For fading matches the fader is driven by flight progress instead of its own timer,
			// following the target on a reversed FadingMatch and the source on a
			// TransformedFadingMatch.
			if (transitionType == TransitionType.FadingMatch || transitionType == TransitionType.TransformedFadingMatch)
			{
				fader.freeInterpolation = false;
				if (transitionType == TransitionType.FadingMatch)
				{
					if (flyingStruct.reversed)
					{
						fader.followSourceCamera = false;
						fader.followTargetCamera = true;
					}
					else
					{
						// A FadingMatch is built as reversed, but CreateFlyingStruct turns
						// reversal off for identical cameras, which leads here.
						RenderSharp.Debug.LogWarning("baj.");
					}
				}
				else if (transitionType == TransitionType.TransformedFadingMatch)
				{
					fader.followSourceCamera = true;
					fader.followTargetCamera = false;
				}
			}
			else
			{
				fader.freeInterpolation = true;
				fader.followSourceCamera = followSource;
				// A free fade between different cameras follows exactly one of them; for a camera
				// fading into itself, followTargetCamera is left unset.
				if (fromCamera != toCamera)
				{
					fader.followTargetCamera = !followSource;
				}
			}
			fader.AlignToScreen();
			if (flyingStruct != null)
			{
				transition = new TransitionStruct(fromCamera, toCamera, transitionType, fader, fadingStruct, flyingStruct);
				if (flyingStructBundle != null && flyingStructBundle.Length > 0)
				{
					transition.flyingStructBundle = flyingStructBundle;
				}
				if (!(fadeSettings == null))
				{
					transition.fadeSettings = fadeSettings;
				}
			}
			else
			{
				transition = new TransitionStruct(fromCamera, toCamera, transitionType, fader, fadingStruct);
			}
			// The fader gets a link back to its transition, which OnFadedOut and OnFadedIn rely on
			// through GetTransition.
			fader.SetTransition(transition);
		}
		else if (flyingStruct != null)
		{
			transition = new TransitionStruct(fromCamera, toCamera, transitionType, flyingStruct);
		}
		else
		{
			transition = new TransitionStruct(fromCamera, toCamera, transitionType);
		}
		transition.smoothCurve = smoothCurve;
		// UpdateTransitions only advances smoothTime while IsInMotion reports true, and this
		// counter seeds that state.
		transition.SetInMotionCounter(5);
		if (AddTransition(transition))
		{
			// An accepted transition is appended and started. The OnStart step waits for the end
			// of the frame before switching cameras.
			transitions = ((TransitionStruct[]) (Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(TransitionStruct), transitions, new TransitionStruct[] {transition})));
			currentTransition = transition;
			StartCoroutine(self.DoCameraChange(TransitionState.OnStart, transition));
			return transition;
		}
		else
		{
			// The rejected request stays in the list, already ended, so the loops in this class
			// skip it.
			transition.transitionStarted = true;
			transition.transitionEnded = true;
			transitions = ((TransitionStruct[]) (Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(TransitionStruct), transitions, new TransitionStruct[] {transition})));
			// The substitute fade starts from whatever is actually rendering, falling back to the
			// current camera, so the picture does not jump.
			fromCamera = GetRenderingCamera();
			if (!fromCamera)
			{
				fromCamera = GetCurrentCamera();
			}
			fadingStruct = CreateFadingStruct(fromCamera, toCamera, FadingMethod.CameraView, fromCamera.fadingSpeed, null);
			fader = CreateCameraFader();
			fader.Setup(fadingStruct.fromCamera, fadingStruct.toCamera, fadingStruct.method, fadingStruct.speed);
			fader.SetSpeed(fadingStruct.fromCamera.fadingSpeed);
			fader.freeInterpolation = true;
			fader.followSourceCamera = true;
			fader.followTargetCamera = false;
			fader.AlignToScreen();
			// The fade is started immediately, with its temporary camera destroyed through a
			// coroutine, instead of waiting for OnStart.
			fader.DoFading();
			StartCoroutine(fader.DestroyTemporaryCamera());
			// When source and target are the same, the rejected transition is reused and gets this
			// fader.
			if (fromCamera != toCamera)
			{
				if (fader && fadingStruct != null)
				{
					transition = new TransitionStruct(fromCamera, toCamera, TransitionType.Switch, fader, fadingStruct);
				}
				else
				{
					transition = new TransitionStruct(fromCamera, toCamera, TransitionType.Switch);
				}
			}
			fader.SetTransition(transition);
			transitions = ((TransitionStruct[]) (Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(TransitionStruct), transitions, new TransitionStruct[] {transition})));
			currentTransition = transition;
			StartCoroutine(self.DoCameraChange(TransitionState.OnStart, transition));
			return transition;
		}
	}
	
	/// <summary>
	/// Runs before a new transition is accepted. It ends, speeds up or retargets the transitions
	/// still running, and returns false when the new one should not run on its own. Transitions
	/// already ended get their flight and fade flags closed so IsFlying and IsFading ignore them.
	/// </summary>
	public override bool AddTransition(TransitionStruct transition)
	{
		bool valueBool = true;
		for (int i = 0; i < transitions.Length; i++)
		{
			if (!transitions[i].transitionEnded)
			{
				bool endTransition = false;
				if (transitions[i].flying)
				{
					// Layer-mask changes never interrupt a flight.
					if (transition.transitionType != TransitionType.LayerMaskChange)
					{
						// Asking again for a flight to the same camera multiplies its speed by 1.5
						// (1, 1.5, 2.25, …) instead of starting a second flight.
						if (!transitions[i].flyingEnded && (transitions[i].toCamera == transition.toCamera))
						{
							transitions[i].speedMultiplier = transitions[i].speedMultiplier * 1.5F;
							valueBool = false;
						}
						else if (!transitions[i].flyingEnded && (transitions[i].transitionType == TransitionType.TransformedFadingMatch))
						{
							// A running TransformedFadingMatch is ended, and both its fader and
							// the new one are turned into free fades at the source camera's fading
							// speed.
							valueBool = false;
							endTransition = true;
							if (transitions[i].fader)
							{
								transitions[i].fader.SetSpeed(transitions[i].fromCamera.fadingSpeed);
								transitions[i].fader.followSourceCamera = false;
								transitions[i].fader.followTargetCamera = false;
								transitions[i].fader.freeInterpolation = true;
								transitions[i].fader.SetFading(true);
							}
							if (transition.fader)
							{
								transition.fader.SetSpeed(transition.fromCamera.fadingSpeed);
								transition.fader.followSourceCamera = false;
								transition.fader.followTargetCamera = false;
								transition.fader.freeInterpolation = true;
								transition.fader.SetFading(true);
							}
						}
						else
						{
							// Any other running flight is ended; its fader's temporary camera is
							// destroyed right away when the frame rate is low.
							if (transitions[i].fader && IsFPSTweakNeeded())
							{
								StartCoroutine(transitions[i].fader.DestroyTemporaryCamera());
							}
							endTransition = true;
						}
					}
				}
				else if (transitions[i].fading)
				{
					if (transitions[i].fadingStarted && transitions[i].fader && transition.transitionType != TransitionType.LayerMaskChange)
					{
						if (transitions[i].fader.method == FadingMethod.SolidColor || transitions[i].fader.method == FadingMethod.Texture)
						{
							// A solid-colour or texture fade that has not yet covered the screen
							// is retargeted to the new camera, and the new fade is dropped, so the
							// screen fades only once.
							if (!transitions[i].fadedOut && transition.fader != null)
							{
								if (transition.fader.method == FadingMethod.SolidColor || transition.fader.method == FadingMethod.Texture)
								{
									transitions[i].toCamera = transition.toCamera;
									valueBool = false;
								}
							}
						}
						else if (transitions[i].fader.method == FadingMethod.CameraView)
						{
							// A running CameraView fade is ended so the new transition can take
							// over; its temporary camera is dropped early only at low frame rates.
							if (!transitions[i].fadedIn && IsFPSTweakNeeded())
							{
								StartCoroutine(transitions[i].fader.DestroyTemporaryCamera());
							}
							endTransition = true;
						}
					}
				}
				else
				{
					// Transitions with neither flight nor fade are ended by any new request.
					endTransition = true;
				}
				// This writes false as well, so running fades that were neither retargeted nor
				// replaced, and flights met by a layer-mask change, keep running.
				transitions[i].transitionEnded = endTransition;
			}
			else
			{
				if (transitions[i].flying)
				{
					transitions[i].flyingEnded = true;
				}
				if (transitions[i].fading)
				{
					transitions[i].fadedIn = true;
				}
			}
		}
		return valueBool;
	}
	
	public override bool IsFPSTweakNeeded()
	{
		// True only when k.fps is present and its GetFPS result is below FPS_LOW_DESKTOP.
		return ((k.fps && !(k.fps.GetFPS() >= kConstants.FPS_LOW_DESKTOP)) ? true : false);
	}
	
	/// <summary>
	/// Per-frame step for all started transitions. It positions each fader by its alpha, advances
	/// flight time, interpolates cameras, starts arrival handling, frees faders of ended
	/// transitions, and gathers the layers of active faders into the fader render camera's mask.
	/// </summary>
	public override void UpdateTransitions()
	{
		kCameraManager self = this;
		int consumers = 0;
		for (int i = 0; i < transitions.Length; i++)
		{
			// Debug-mode flights are interpolated and drawn, but the arrival step below is skipped
			// for them, so they never finish on their own.
			if (transitions[i].debugMode && transitions[i].flying)
			{
				float distance = 1.0F;
				if (transitions[i].flyingStruct.fromCamera.target)
				{
					DrawDebugCross(transitions[i].flyingStruct.fromCamera.transform.position, transitions[i].flyingStruct.fromCamera.target.position, UnityEngine.Color.white);
					distance = UnityEngine.Vector3.Distance(transitions[i].flyingStruct.fromCamera.transform.position, transitions[i].flyingStruct.fromCamera.target.position);
				}
				if (transitions[i].flyingStruct.toCamera.target)
				{
					DrawDebugCross(transitions[i].flyingStruct.toCamera.transform.position, transitions[i].flyingStruct.toCamera.target.position, UnityEngine.Color.white);
					distance = UnityEngine.Vector3.Distance(transitions[i].flyingStruct.toCamera.transform.position, transitions[i].flyingStruct.toCamera.target.position);
				}
				if (transitions[i].flyingStructBundle.Length > 0)
				{
					for (int j = 0; j < transitions[i].flyingStructBundle.Length; j++)
					{
						InterpolateCamera(transitions[i].flyingStructBundle[j], transitions[i], false);
						DrawDebugArrow(transitions[i].flyingStructBundle[j].fromCameraPosition, transitions[i].flyingStructBundle[j].fromCameraPosition + transitions[i].flyingStructBundle[j].fromCameraRotation * UnityEngine.Vector3.forward * distance, UnityEngine.Color.red);
						DrawDebugArrow(transitions[i].flyingStructBundle[j].toCameraPosition, transitions[i].flyingStructBundle[j].toCameraPosition + transitions[i].flyingStructBundle[j].toCameraRotation * UnityEngine.Vector3.forward * distance, UnityEngine.Color.green);
					}
				}
				else
				{
					InterpolateCamera(transitions[i].flyingStruct, transitions[i]);
					DrawDebugArrow(transitions[i].flyingStruct.fromCameraPosition, transitions[i].flyingStruct.fromCameraPosition + transitions[i].flyingStruct.fromCameraRotation * UnityEngine.Vector3.forward * distance, UnityEngine.Color.red);
					DrawDebugArrow(transitions[i].flyingStruct.toCameraPosition, transitions[i].flyingStruct.toCameraPosition + transitions[i].flyingStruct.toCameraRotation * UnityEngine.Vector3.forward * distance, UnityEngine.Color.green);
				}
			}
			if (transitions[i].transitionStarted)
			{
				if (!transitions[i].transitionEnded)
				{
					// The flying flag is re-asserted every frame, since other code may clear it
					// while the transition is still running.
					if (transitions[i].flyingStruct != null && transitions[i].flyingStruct.interpolatedCamera)
					{
						transitions[i].flyingStruct.interpolatedCamera.SetFlying(true);
					}
					if (transitions[i].fader)
					{
						float zMultiplier;
						if (transitions[i].fader.method == FadingMethod.SolidColor || transitions[i].fader.method == FadingMethod.Texture)
						{
							zMultiplier = 2.0F;
						}
						else
						{
							zMultiplier = 1.0F;
						}
						// Depth grows as the fader becomes transparent: at alpha 0.25 it sits 0.75
						// behind CAMERA_FADER_DEPTH for CameraView fades and 1.5 behind for
						// solid-colour or texture fades.
						float z = kConstants.CAMERA_FADER_DEPTH + zMultiplier * (1.0F - transitions[i].fader.GetComponent<UnityEngine.GUITexture>().color.a);
						UnityEngine.Vector3 localPosition = transitions[i].fader.transform.localPosition;
						localPosition.z = z;
						transitions[i].fader.transform.localPosition = localPosition;
					}
					if (transitions[i].flying && !transitions[i].flyingEnded)
					{
						// Flight progress per frame is deltaTime × speed × 0.05. At 60 fps and
						// speed 20 that is about 0.0167, so a flight takes about one second at
						// speedMultiplier 1.
						float delta = UnityEngine.Time.deltaTime * transitions[i].flyingStruct.speed * 0.05F;
						if (transitions[i].IsInMotion())
						{
							transitions[i].smoothTime = transitions[i].smoothTime + delta * transitions[i].speedMultiplier;
						}
						if (transitions[i].fading && transitions[i].fader && !transitions[i].fader.freeInterpolation)
						{
							// A fader tied to the flight uses the same eased time, so the fade and
							// the movement finish together.
							transitions[i].UpdateFaderInterpolation(GetSmoothTime(transitions[i].smoothTime, transitions[i].smoothCurve));
						}
						if (transitions[i].flyingStructBundle.Length > 0)
						{
							// Bundled flights interpolate fog once on the main struct, then copy
							// those fog settings into every bundled camera.
							InterpolateFog(transitions[i].flyingStruct, transitions[i]);
							for (int j = 0; j < transitions[i].flyingStructBundle.Length; j++)
							{
								InterpolateCamera(transitions[i].flyingStructBundle[j], transitions[i], false);
								transitions[i].flyingStructBundle[j].interpolatedCamera.fogSettings = transitions[i].flyingStruct.interpolatedCamera.fogSettings;
							}
						}
						else
						{
							InterpolateCamera(transitions[i].flyingStruct, transitions[i]);
						}
						float toDistance = UnityEngine.Vector3.Distance(transitions[i].flyingStruct.interpolatedCamera.transform.position, transitions[i].flyingStruct.toCameraPosition);
						float fullDistance = UnityEngine.Vector3.Distance(transitions[i].flyingStruct.fromCameraPosition, transitions[i].flyingStruct.toCameraPosition);
						float toAngle = UnityEngine.Quaternion.Angle(transitions[i].flyingStruct.interpolatedCamera.transform.rotation, transitions[i].flyingStruct.toCameraRotation);
						// The flight ends once smoothTime passes 1. It can end earlier when it is
						// longer than the threshold distance and the camera is within that
						// distance and within the threshold angle of its end pose. Flights no
						// longer than the threshold end only by time.
						if (transitions[i].smoothTime > 1.0F || !(fullDistance <= transitions[i].flyingStruct.fromCamera.flyingThreshold.distance) && !(toDistance >= transitions[i].flyingStruct.fromCamera.flyingThreshold.distance) && !(toAngle >= transitions[i].flyingStruct.fromCamera.flyingThreshold.angle))
						{
							if (!transitions[i].debugMode)
							{
								// The arrival state has no yield, so the transition is ended
								// within this frame and this branch does not repeat.
								StartCoroutine(self.DoCameraChange(TransitionState.OnCameraArrival, transitions[i]));
							}
						}
					}
				}
				else if (transitions[i].fader)
				{
					// Faders of ended transitions are released to finish their fade on their own
					// timer without following any camera.
					transitions[i].fader.followSourceCamera = false;
					transitions[i].fader.followTargetCamera = false;
					transitions[i].fader.freeInterpolation = true;
					transitions[i].fader.SetFading(true);
				}
				if (transitions[i].fader && transitions[i].fader.IsFading())
				{
					// Each fader still fading adds its layer bit, so faders on layers 8 and 9
					// produce mask 768.
					consumers = consumers | (1 << (transitions[i].fader.gameObject.layer & 31));
				}
			}
		}
		if (faderRenderCamera)
		{
			faderRenderCamera.cullingMask = consumers;
		}
	}
	
	/// <summary>
	/// Returns line pairs for a cross at the end point, perpendicular to the line between the
	/// points and 10% of its length across. Equal points give no lines, since LookRotation needs a
	/// non-zero direction.
	/// </summary>
	public override UnityEngine.Vector3[] GetDebugCrossPoints(UnityEngine.Vector3 from, UnityEngine.Vector3 to)
	{
		UnityEngine.Vector3[] points = new UnityEngine.Vector3[0];
		if (from != to)
		{
			float percent = 0.1F;
			float size = UnityEngine.Vector3.Distance(from, to) * percent;
			UnityEngine.Quaternion rotate = UnityEngine.Quaternion.LookRotation(to - from);
			UnityEngine.Vector3 top = to + rotate * UnityEngine.Vector3.up * size * 0.5F;
			UnityEngine.Vector3 bottom = to + rotate * -UnityEngine.Vector3.up * size * 0.5F;
			UnityEngine.Vector3 right = to + rotate * UnityEngine.Vector3.right * size * 0.5F;
			UnityEngine.Vector3 left = to + rotate * -UnityEngine.Vector3.right * size * 0.5F;
			points = AddVectorPair(to, top, points);
			points = AddVectorPair(to, bottom, points);
			points = AddVectorPair(to, right, points);
			points = AddVectorPair(to, left, points);
		}
		return points;
	}
	
	/// <summary>
	/// Returns line pairs for an arrow: a square head base at 90% of the way, four lines to the
	/// tip, and the shaft from the start to the head base. Arrowhead size is 10% of the length.
	/// </summary>
	public override UnityEngine.Vector3[] GetDebugArrowPoints(UnityEngine.Vector3 from, UnityEngine.Vector3 to)
	{
		UnityEngine.Vector3[] points = new UnityEngine.Vector3[0];
		float percent = 0.1F;
		float size = UnityEngine.Vector3.Distance(from, to) * percent;
		UnityEngine.Vector3 edge = UnityEngine.Vector3.Lerp(from, to, 1.0F - percent);
		UnityEngine.Quaternion rotate = UnityEngine.Quaternion.LookRotation(to - from);
		UnityEngine.Vector3 top = edge + rotate * UnityEngine.Vector3.up * size * 0.5F;
		UnityEngine.Vector3 right = edge + rotate * UnityEngine.Vector3.right * size * 0.5F;
		UnityEngine.Vector3 bottom = edge + rotate * -UnityEngine.Vector3.up * size * 0.5F;
		UnityEngine.Vector3 left = edge + rotate * -UnityEngine.Vector3.right * size * 0.5F;
		points = AddVectorPair(to, top, points);
		points = AddVectorPair(to, right, points);
		points = AddVectorPair(to, bottom, points);
		points = AddVectorPair(to, left, points);
		points = AddVectorPair(top, right, points);
		points = AddVectorPair(right, bottom, points);
		points = AddVectorPair(bottom, left, points);
		points = AddVectorPair(left, top, points);
		points = AddVectorPair(from, edge, points);
		return points;
	}
	
	/// <summary>
	/// Appends two points, building a new array each time, so callers must keep the returned array.
	/// </summary>
	public override UnityEngine.Vector3[] AddVectorPair(UnityEngine.Vector3 vector1, UnityEngine.Vector3 vector2, UnityEngine.Vector3[] vectors)
	{
		vectors = ((UnityEngine.Vector3[]) (Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Vector3), vectors, new UnityEngine.Vector3[] {vector1})));
		vectors = ((UnityEngine.Vector3[]) (Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Vector3), vectors, new UnityEngine.Vector3[] {vector2})));
		return vectors;
	}
	
	public override void DrawDebugLines(UnityEngine.Vector3[] points, UnityEngine.Color color)
	{
		// Reads points in pairs; an odd count would index past the end on the last pair.
		for (int i = 0; i < points.Length; i = i + 2)
		{
			UnityEngine.Debug.DrawLine(points[i], points[i + 1], color);
		}
	}
	
	public override void DrawDebugCross(UnityEngine.Vector3 from, UnityEngine.Vector3 to, UnityEngine.Color color)
	{
		UnityEngine.Vector3[] points = GetDebugCrossPoints(from, to);
		DrawDebugLines(points, color);
	}
	
	public override void DrawDebugArrow(UnityEngine.Vector3 from, UnityEngine.Vector3 to)
	{
		DrawDebugArrow(from, to, UnityEngine.Color.white);
	}
	
	public override void DrawDebugArrow(UnityEngine.Vector3 from, UnityEngine.Vector3 to, UnityEngine.Color color)
	{
		UnityEngine.Vector3[] points = GetDebugArrowPoints(from, to);
		DrawDebugLines(points, color);
	}
	
	/// <summary>
	/// Shows all four text-manager groups when kGlobals.texts is set and
	/// k.control.HasExternalsBeenSet() returns true, and hides all four otherwise.
	/// </summary>
	public override void UpdateTextManager()
	{
		if (kGlobals.texts && k.control.HasExternalsBeenSet())
		{
			k.textManager.ActivateText2Ds();
			k.textManager.ActivateLines();
			k.textManager.ActivateText3Ds();
			k.textManager.ActivateObjects();
		}
		else
		{
			k.textManager.DeactivateText2Ds();
			k.textManager.DeactivateLines();
			k.textManager.DeactivateText3Ds();
			k.textManager.DeactivateObjects();
		}
	}
	
	/// <summary>
	/// Applies one stage of a transition. OnStart switches camera enablement and index after the
	/// frame ends. OnFadedOut swaps cameras under a solid-colour or texture fade. OnFadedIn
	/// completes switches. OnCameraArrival ends flights and makes the target the main camera.
	/// Events go out at each step.
	/// </summary>
	private IEnumerator DoCameraChange(TransitionState transitionState, TransitionStruct transition)
	{
		// Marked started before the ended check, so UpdateTransitions handles even a transition
		// that is already ended.
		transition.transitionStarted = true;
		if (!transition.transitionEnded)
		{
			if (transitionState == TransitionState.OnStart)
			{
				// Waiting for the end of the frame lets the current frame render before cameras
				// change.
				yield return new UnityEngine.WaitForEndOfFrame();
				bool onlyLayerChangeActive = false;
				bool gotLayerChange = transition.transitionType == TransitionType.LayerMaskChange;
				bool gotCameraChange = false;
				// Checks whether any unended transition other than a layer change exists, so the
				// text manager is updated only for a pure layer change.
				for (int i = 0; i < transitions.Length; i++)
				{
					if (transitions[i].transitionType != TransitionType.LayerMaskChange && !transitions[i].transitionEnded)
					{
						gotCameraChange = true;
						break;
					}
				}
				if (gotLayerChange)
				{
					transition.toCamera.GetComponent<UnityEngine.Camera>().cullingMask = transition.layerMask;
					bool layerChangeOnly = gotLayerChange;
					if (layerChangeOnly)
					{
						layerChangeOnly = !gotCameraChange;
					}
					onlyLayerChangeActive = layerChangeOnly;
					if (onlyLayerChangeActive)
					{
						UpdateTextManager();
					}
				}
				// Runs one transition update at once, so fader positions and the render camera
				// mask are correct before fading starts.
				UpdateTransitions();
				if (transition.fader)
				{
					transition.fader.DoFading();
				}
				kService.virtualJoystick.DetachFromCamera();
				if (transition.transitionType == TransitionType.Switch)
				{
					kService.events.DoBeforeCameraChange(transition.fromCamera, transition.toCamera, CameraChangeMethod.Switch, null, transition.fadingStruct);
					if (transition.fading)
					{
						transition.fromCamera.SetFading(true);
						if (transition.fader.method == FadingMethod.CameraView)
						{
							if (transition.fromCamera != transition.toCamera)
							{
								// For a CameraView switch, only the source's Camera component is
								// disabled. Its control stays enabled so the fader can keep
								// following it while the target takes over the index and fog.
								transition.fromCamera.GetComponent<UnityEngine.Camera>().enabled = false;
								transition.fromCamera.enabled = true;
								transition.toCamera.SetEnabled(true);
								transition.toCamera.ResetCamera();
								cameraIndex = GetCameraIndex(transition.toCamera);
								lastCameraIndex = cameraIndex;
								SetFog(transition.toCamera.fogSettings);
							}
							else if (transition.fromCamera.resetOnChange)
							{
								transition.fromCamera.ResetCamera();
							}
						}
					}
					else
					{
						// Without a fade, the switch completes immediately and the changed event
						// follows the before-change event in the same step.
						SetMainCamera(transition.toCamera, true);
						kService.events.DoCameraChanged(transition.fromCamera, transition.toCamera, CameraChangeMethod.Switch, null, transition.fadingStruct);
					}
				}
				else if (transition.transitionType == TransitionType.LayerMaskChange)
				{
					transition.fromCamera.SetFading(true);
					transition.toCamera.SetFading(true);
				}
				else
				{
					if (transition.transitionType == TransitionType.Match || transition.transitionType == TransitionType.FadingMatch)
					{
						// For matches the moving camera becomes the active one at once. It is the
						// source on normal flights and the target on reversed ones.
						if (transition.flyingStruct.fromCamera != transition.flyingStruct.interpolatedCamera)
						{
							transition.flyingStruct.fromCamera.GetComponent<UnityEngine.Camera>().enabled = false;
							transition.flyingStruct.interpolatedCamera.SetEnabled(true);
						}
						cameraIndex = GetCameraIndex(transition.flyingStruct.interpolatedCamera);
						lastCameraIndex = cameraIndex;
						SetFog(transition.flyingStruct.interpolatedCamera.fogSettings);
					}
					else if (transition.transitionType == TransitionType.TransformedFadingMatch)
					{
						transition.fromCamera.GetComponent<UnityEngine.Camera>().enabled = false;
						transition.fadingStruct.toCamera.SetEnabled(true);
						cameraIndex = GetCameraIndex(transition.toCamera);
						lastCameraIndex = cameraIndex;
						SetFog(transition.fromCamera.fogSettings);
					}
					kService.events.DoBeforeCameraChange(transition.fromCamera, transition.toCamera, CameraChangeMethod.Match, transition.flyingStruct, transition.fadingStruct);
				}
				if (transition.fading)
				{
					transition.fadingStarted = true;
				}
				if (transition.flying)
				{
					transition.flyingStarted = true;
				}
			}
			else if (transitionState == TransitionState.OnFadedOut)
			{
				if (transition.transitionType == TransitionType.Switch)
				{
					// Solid-colour and texture fades switch cameras while the screen is covered,
					// then announce the fade-in.
					if (transition.fader.method == FadingMethod.SolidColor || transition.fader.method == FadingMethod.Texture)
					{
						SetMainCamera(transition.toCamera, true);
						transition.toCamera.SetFading(true);
						kService.events.DoCameraFadedOut(transition.fromCamera, transition.toCamera, transition.fadingStruct);
						kService.events.DoCameraFadingIn(transition.fromCamera, transition.toCamera, transition.fadingStruct);
					}
				}
				if (transition.fading)
				{
					transition.fadedOut = true;
				}
			}
			else if (transitionState == TransitionState.OnFadedIn)
			{
				if (transition.transitionType == TransitionType.Switch)
				{
					if (transition.fader.method == FadingMethod.CameraView)
					{
						// The CameraView switch finishes without resetting the target, since it
						// was already reset on OnStart.
						SetMainCamera(transition.toCamera, false);
					}
					else if (transition.fader.method == FadingMethod.SolidColor || transition.fader.method == FadingMethod.Texture)
					{
						transition.toCamera.SetFading(false);
					}
					kService.events.DoCameraChanged(transition.fromCamera, transition.toCamera, CameraChangeMethod.Switch, null, transition.fadingStruct);
				}
				else if (transition.transitionType == TransitionType.FadingMatch)
				{
					transition.fromCamera.SetFading(false);
					transition.toCamera.SetFading(false);
				}
				else if (transition.transitionType == TransitionType.LayerMaskChange)
				{
					transition.fromCamera.SetFading(false);
					transition.toCamera.SetFading(false);
				}
				if (transition.fading)
				{
					transition.fadedIn = true;
				}
			}
			else if (transitionState == TransitionState.OnCameraArrival)
			{
				// Ended first, so IsFlying and IsFading stop reporting this transition right away.
				transition.transitionEnded = true;
				bool needReset = true;
				if (transition.flyingStruct.interpolatedCamera)
				{
					transition.flyingStruct.interpolatedCamera.SetFlying(false);
				}
				if (transition.transitionType == TransitionType.FadingMatch || transition.transitionType == TransitionType.Match)
				{
					// The target is reset to its originals and made the only enabled camera,
					// whichever camera actually flew.
					SetMainCamera(transition.toCamera, needReset);
				}
				else if (transition.transitionType == TransitionType.TransformedFadingMatch)
				{
					SetMainCamera(transition.toCamera, needReset);
				}
				if (transition.fader)
				{
					transition.fader.freeInterpolation = true;
					if (transition.fadingStarted)
					{
						transition.fadedIn = true;
					}
				}
				if (transition.flying)
				{
					transition.flyingEnded = true;
				}
				if (transition.flyingStruct.fromCamera.GetComponent<UnityEngine.Camera>().orthographic != transition.flyingStruct.toCamera.GetComponent<UnityEngine.Camera>().orthographic)
				{
					// After a projection-mode change, the final matrix is set and then reset, so
					// Unity derives it again from the camera's own settings.
					transition.flyingStruct.interpolatedCamera.GetComponent<UnityEngine.Camera>().projectionMatrix = transition.flyingStruct.toProjectionMatrix;
					transition.flyingStruct.interpolatedCamera.GetComponent<UnityEngine.Camera>().ResetProjectionMatrix();
				}
				kService.events.DoCameraChanged(transition.fromCamera, transition.toCamera, CameraChangeMethod.Match, transition.flyingStruct, null);
			}
		}
	}
	
	public override CameraFader CreateCameraFader()
	{
		// The index defaults to the number of transitions.
		return CreateCameraFader(transitions.Length);
	}
	
	/// <summary>
	/// Creates a fader object with a GUITexture, named from FADER_TEXTURE_OBJ, " #" and the index.
	/// It is parented under k.temporary.GetObject() and kept off-screen with zero scale until
	/// AlignToScreen places it.
	/// </summary>
	public override CameraFader CreateCameraFader(int index)
	{
		UnityEngine.GameObject faderObject = new UnityEngine.GameObject(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(kConstants.FADER_TEXTURE_OBJ, " #"), index));
		faderObject.AddComponent(typeof(UnityEngine.GUITexture));
		faderObject.AddComponent(typeof(CameraFader));
		faderObject.transform.parent = k.temporary.GetObject().transform;
		faderObject.transform.localPosition = new UnityEngine.Vector3(-100, -100, 0);
		faderObject.transform.localRotation = UnityEngine.Quaternion.identity;
		faderObject.transform.localScale = new UnityEngine.Vector3(0, 0, 1);
		((CameraFader) faderObject.GetComponent(typeof(CameraFader))).index = index;
		return (CameraFader) faderObject.GetComponent(typeof(CameraFader));
	}
	
	/// <summary>
	/// Looks up the transition that owns this fader and runs its faded-out step. A fader without a
	/// transition is ignored.
	/// </summary>
	public override void OnFadedOut(CameraFader fader)
	{
		kCameraManager self = this;
		TransitionStruct transition = GetTransition(fader);
		if (transition != null)
		{
			StartCoroutine(self.DoCameraChange(TransitionState.OnFadedOut, transition));
		}
	}
	
	/// <summary>
	/// Same as OnFadedOut, but for the faded-in step that completes switches and fading matches.
	/// </summary>
	public override void OnFadedIn(CameraFader fader)
	{
		kCameraManager self = this;
		TransitionStruct transition = GetTransition(fader);
		if (transition != null)
		{
			StartCoroutine(self.DoCameraChange(TransitionState.OnFadedIn, transition));
		}
	}
	
	public override void OnCameraArrival()
	{
	}
	
	/// <summary>
	/// Releases the camera's render texture, destroys it immediately and clears the reference, so
	/// the camera draws to the screen again.
	/// </summary>
	public override void DestroyTargetTexture(kCameraControl cam)
	{
		if (cam && cam.GetComponent<UnityEngine.Camera>() && cam.GetComponent<UnityEngine.Camera>().targetTexture)
		{
			cam.GetComponent<UnityEngine.Camera>().targetTexture.Release();
			UnityEngine.Object.DestroyImmediate(cam.GetComponent<UnityEngine.Camera>().targetTexture);
			cam.GetComponent<UnityEngine.Camera>().targetTexture = null;
		}
	}
	
	/// <summary>
	/// A camera that does not override render settings gets the scene's stored fog; null does
	/// nothing.
	/// </summary>
	public override void SetFog(FogStruct fogSettings)
	{
		if (fogSettings != null)
		{
			if (!fogSettings.overrideRenderSettings)
			{
				fogSettings = fogOriginals;
			}
			fogSettings.SetRenderSettings();
		}
	}
	
	public override TransitionStruct GetTransition(CameraFader fader)
	{
		for (int i = 0; i < transitions.Length; i++)
		{
			if (transitions[i].fader == fader)
			{
				return transitions[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Searches newest first and returns only an unended transition between exactly these two
	/// cameras.
	/// </summary>
	public override TransitionStruct GetTransition(kCameraControl fromCamera, kCameraControl toCamera)
	{
		for (int i = transitions.Length - 1; i >= 0; i--)
		{
			if (!transitions[i].transitionEnded && transitions[i].fromCamera == fromCamera && transitions[i].toCamera == toCamera)
			{
				return transitions[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// False at the first slot that is null or destroyed.
	/// </summary>
	private bool CheckCamerasAttached()
	{
		bool result = true;
		for (int i = 0; i < cameras.Length; i++)
		{
			if (!cameras[i])
			{
				result = false;
				break;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Compares names exactly, with case, skipping empty slots. It therefore misses names that
	/// differ only by case, which CompareCameraNames treats as equal.
	/// </summary>
	private bool CheckDuplicatedNames()
	{
		bool result = true;
		String[] names = new String[0];
		for (int i = 0; i < cameras.Length; i++)
		{
			if (cameras[i])
			{
				if (!Boo.Lang.Runtime.RuntimeServices.op_Member(cameras[i].gameObject.name, (System.Collections.IList) names))
				{
					names = ((String[]) (Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(String), names, new String[] {cameras[i].gameObject.name})));
				}
				else
				{
					result = false;
					break;
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// Enables one camera and clears its flying and fading flags. It can disable every other
	/// enabled camera and sets the zoom service to match the camera's zoom flags.
	/// </summary>
	private IEnumerator SetCameraEnabled(kCameraControl camera, bool _enabled, bool disableAllElse)
	{
		int i = 0;
		camera.SetEnabled(_enabled);
		camera.SetFlying(false);
		camera.SetFading(false);
		if (disableAllElse)
		{
			if (kService.anaglyph.activated)
			{
				// With anaglyph active, the other cameras stay enabled until the end of this
				// frame.
				yield return new UnityEngine.WaitForEndOfFrame();
			}
			// The loop's increment clears flying and fading on every camera after its body,
			// whether or not the body disabled it.
			for (i = 0; i < cameras.Length; cameras[i].SetFlying(false), cameras[i].SetFading(false), i++)
			{
				if (cameras[i] != camera && cameras[i].enabled)
				{
					cameras[i].SetEnabled(false);
				}
			}
		}
		// Zoom is enabled when the camera has any zoom flag; otherwise zoom is disabled and the
		// zoom bar hidden.
		if (kGlobals.zoomVisible)
		{
			if (camera.HasFlag(CameraFlag.PositionZoomable) || camera.HasFlag(CameraFlag.FieldOfViewZoomable) || camera.HasFlag(CameraFlag.OrthographicZoomable))
			{
				((kAsset) kService.zoom).SetEnabled(true);
			}
			else
			{
				((kAsset) kService.zoom).SetEnabled(false);
				kService.zoomBar.HideImmediate();
			}
		}
	}
	
	/// <summary>
	/// Makes a camera the only enabled one and points both indices and the scene fog at it,
	/// resetting it first when asked.
	/// </summary>
	private void SetMainCamera(kCameraControl camera, bool reset)
	{
		kCameraManager self = this;
		if (reset)
		{
			camera.ResetCamera();
		}
		StartCoroutine(self.SetCameraEnabled(camera, true, true));
		cameraIndex = GetCameraIndex(camera);
		lastCameraIndex = cameraIndex;
		SetFog(camera.fogSettings);
	}
	
	private void StoreFogOriginals()
	{
		fogOriginals.fog = UnityEngine.RenderSettings.fog;
		fogOriginals.fogColor = UnityEngine.RenderSettings.fogColor;
		fogOriginals.fogMode = UnityEngine.RenderSettings.fogMode;
		fogOriginals.fogDensity = UnityEngine.RenderSettings.fogDensity;
		fogOriginals.linearFogStart = UnityEngine.RenderSettings.fogStartDistance;
		fogOriginals.linearFogEnd = UnityEngine.RenderSettings.fogEndDistance;
	}
	
	/// <summary>
	/// Lists layers that no camera in this object's hierarchy renders and no renderer uses. Layer 3
	/// is never listed. If a renderer sits on layer 12 and no camera mask includes 12, layer 12 is
	/// still kept out.
	/// </summary>
	public override int[] GetUnrenderedLayers()
	{
		UnityEngine.Renderer[] renderers = (UnityEngine.Renderer[]) UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Renderer));
		int[] layers = new int[0];
		for (int i = 0; i < renderers.Length; i++)
		{
			if (!IsIntInArray(renderers[i].gameObject.layer, layers))
			{
				layers = ((int[]) (Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), layers, new int[] {renderers[i].gameObject.layer})));
			}
		}
		int[] unrenderedLayers = new int[0];
		UnityEngine.Camera[] childCameras = new UnityEngine.Camera[0];
		UnityEngine.Transform t = this.transform;
		// Climbs to the root transform, so cameras anywhere under the same root are checked,
		// including inactive ones.
		while (true)
		{
			if (t.parent != null)
			{
				t = t.parent;
				continue;
			}
			break;
		}
		if (t != null)
		{
			UnityEngine.Component[] foundChildCameras = t.gameObject.GetComponentsInChildren(typeof(UnityEngine.Camera), true);
			foreach (UnityEngine.Component childCamera in foundChildCameras)
			{
				childCameras = ((UnityEngine.Camera[]) (Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Camera), childCameras, new UnityEngine.Camera[] {(UnityEngine.Camera) childCamera})));
			}
		}
		for (int actLayer = 0; actLayer < 32; actLayer++)
		{
			bool isUnrendered = true;
			for (int c = 0; c < childCameras.Length; c++)
			{
				if (IsLayerOnLayerMask(actLayer, childCameras[c].cullingMask))
				{
					isUnrendered = false;
					break;
				}
			}
			if (isUnrendered && IsIntInArray(actLayer, layers))
			{
				isUnrendered = false;
			}
			if (isUnrendered && actLayer != 3)
			{
				unrenderedLayers = ((int[]) (Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), unrenderedLayers, new int[] {actLayer})));
			}
		}
		return unrenderedLayers;
	}
	
	public override bool IsIntInArray(int num, int[] array)
	{
		int i = 0;
		for (i = 0; i < array.Length; i++)
		{
			if (num == array[i])
			{
				return true;
			}
		}
		return false;
	}
	
	public override UnityEngine.Camera GetFaderRenderCamera()
	{
		// Creates a camera that draws only the first unrendered layer, where faders are placed, on
		// top of every other camera.
		UnityEngine.GameObject fadeCameraObject = new UnityEngine.GameObject(kConstants.FADER_RENDER_CAMERA_OBJ);
		fadeCameraObject.transform.parent = k.temporary.GetObject().transform;
		fadeCameraObject.transform.localPosition = UnityEngine.Vector3.zero;
		// It sits far below the scene and looks down, with a 0.3 to 0.31 frustum, so almost no
		// scene geometry can fall inside it.
		fadeCameraObject.transform.localPosition = new UnityEngine.Vector3(0, -10000, 0);
		fadeCameraObject.transform.localEulerAngles = new UnityEngine.Vector3(90, 0, 0);
		fadeCameraObject.AddComponent(typeof(UnityEngine.Camera));
		// The GUILayer component is what makes this camera draw GUITexture faders.
		fadeCameraObject.AddComponent(typeof(UnityEngine.GUILayer));
		UnityEngine.Camera fadeCamera = fadeCameraObject.GetComponent<UnityEngine.Camera>();
		fadeCamera = fadeCameraObject.GetComponent<UnityEngine.Camera>();
		fadeCamera.cullingMask = 1 << (GetFirstUnrenderedLayer() & 31);
		// Clearing only depth keeps the image of the cameras below and draws the faders over it.
		fadeCamera.clearFlags = UnityEngine.CameraClearFlags.Depth;
		fadeCamera.nearClipPlane = 0.3F;
		fadeCamera.farClipPlane = 0.31F;
		float depth = 0;
		UnityEngine.Camera[] cameras = (UnityEngine.Camera[]) UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Camera));
		for (int i = 0; i < cameras.Length; i++)
		{
			depth = UnityEngine.Mathf.Max(depth, cameras[i].depth);
		}
		// Depth ends up above every existing camera and above MAX_FADER_RENDER_CAMERA_DEPTH: with
		// a highest depth of 5 and a smaller constant, it is 5.1.
		depth = UnityEngine.Mathf.Max(depth, kConstants.MAX_FADER_RENDER_CAMERA_DEPTH);
		fadeCamera.depth = depth + 0.1F;
		return fadeCamera;
	}
	
	public override int GetFirstUnrenderedLayer()
	{
		// Falls back to layer 2 when no unrendered layer is known.
		return ((unrenderedLayers.Length <= 0) ? 2 : unrenderedLayers[0]);
	}
	
	public override void OnScreenResize(object[] @params)
	{
	}
	
	/// <summary>
	/// Created when first asked for and created again if it has been destroyed, since a destroyed
	/// Unity object compares equal to null.
	/// </summary>
	public override UnityEngine.Transform GetUnconstrainedTransform()
	{
		if (unconstrainedTransform == null)
		{
			unconstrainedTransform = new UnityEngine.GameObject("unconstrainedTransform").transform;
			k.temporary.Attach(unconstrainedTransform);
		}
		return unconstrainedTransform;
	}
	
	public override void Main()
	{
	}
}
