using RenderSharp;
using UnityEngine;

using System;
using LitJson;



/// <summary>
/// Allows the rendering of the stereo anaglyph.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Camera/Anaglyph")]
public class kAnaglyph : kAsset {

	#region Public variables
	/// <value>True if the anaglyph is activated.</value>
	public bool activated;

	/// <value>True if the script automatically adjusts the stereo view (interaxial distance and focal point).</value>
	public bool autoAdjust = true;

	/// <value>True if the script logs the eyeDistance and focalPointDistance settings.</value>
	public bool logSettings = true;

	/// <value>Maximal distance of orthogonal interaxial distance to focal point distance.</value>
	public float minimumInteraxialScale = 30;

	/// <value>True if the script keeps the interaxial distance whenever the setting is greater than the focal point distance.</value>
	public bool fixInteraxialDistance = true;

	/// <value>True if the script must process the keyboard to adjust the stereo view.</value>
	public bool setWithKeyboard = true;

	#endregion

	#region Private variables
	/// <value>The anaglyph material.</value>
	private Material anaglyphMaterial;

	/// <value>The camera to be applied the stereo view.</value>
	private kCameraControl cameraToAttach;

	/// <value>Variable to check if the activated variable was changed.</value>
	private bool lastActivated;

	/// <value>The texture that represents the left camera view.</value>
	private RenderTexture leftTexture;

	/// <value>The texture that represents the right camera view.</value>
	private RenderTexture rightTexture;

	/// <value>The left camera.</value>
	private GameObject leftCamera;

	/// <value>The right camera.</value>
	private GameObject rightCamera;

	/// <value>The render camera.</value>
	private GameObject renderCamera;

	/// <value>Storage variable used to recover the original eye setting of the cameras being controlled.</value>
	private AnaglyphCameraData[] cameraData = new AnaglyphCameraData[0];

	/// <value>Quality divisor for horizontal textures.</value>
	private float horizontalDivisor = 1f;

	/// <value>Quality divisor for vertical textures.</value>
	private float verticalDivisor = 1f;

	/// <value>The field of view of the attached camera.</value>
	private float fov = 50f;

	#endregion


	#region Unity methods

	public override void Awake() {
		// Starts inactive whatever the inspector value was, and keeps lastActivated equal so the
		// first Update does not run the activation branch.
		activated = false;
		lastActivated = activated;
		// Render textures must exist before CreateMaterial, which binds them to the shader as
		// _LeftTex and _RightTex.
		CreateRenderTextures();
		CreateMaterial();
	}

	public override void Start() {
		// Runs in Start rather than Awake so the camera manager's camera list is filled before it
		// is read.
		AddEyeDistanceData();
	}

	#endregion



	#region Methods for Anaglyph control

	/// <summary>
	/// Returns whether or not the anaglyph is activated.
	/// </summary>
	/// <returns><c>true</c> if activated; otherwise, <c>false</c>.</returns>
	public override bool IsActivated() {
		return activated;
	}

	/// <summary>
	/// Activates or deactivates the anaglyph.
	/// </summary>
	/// <param name="_activated">If set to <c>true</c> _activated.</param>
	public override void SetActivated(bool _activated) {
		activated = _activated;
	}

	#endregion



	#region Methods that adds a camera to the control list

	/// <summary>
	/// Add current cameras of the Camera Manager asset to the local cameras control list.
	/// </summary>
	public override void AddEyeDistanceData() {
		for (int i=0; i<k.cameraManager.cameras.Length; i++)
			AddEyeDistanceData (k.cameraManager.cameras[i]);
	}
	
	/// <summary>
	/// Add the specified camera to the local cameras control list.
	/// </summary>
	public override void AddEyeDistanceData(kCameraControl camera) {
		// Duplicates are ignored, so each camera keeps the eye distance it had the first time it
		// was registered. Entries whose camera was destroyed are skipped and never removed.
		for (int i=0; i < cameraData.Length; i++) {
			if ((cameraData[i].camera) && (camera == cameraData[i].camera))
				return;
		}
		// The array grows by one slot per new camera; registration is expected to be rare, so the
		// copy cost is accepted.
		Array.Resize(ref cameraData, cameraData.Length + 1);
		cameraData[cameraData.Length - 1] = new AnaglyphCameraData(camera);
	}

	#endregion



	#region Methods that restore properties of some camera

	/// <summary>
	/// Restores the original eye distance of the specified anaglyph camera.
	/// </summary>
	/// <returns>The original eye distance.</returns>
	/// <param name="camera">The anaglyph camera.</param>
	public override float GetOriginalEyeDistance(kCameraControl camera) {
		// Returns the eye distance stored at registration, not the current value that auto adjust
		// or the keyboard may have changed.
		for (int i=0; i < cameraData.Length; i++) {
			if ((cameraData[i].camera) && (camera == cameraData[i].camera))
				return cameraData[i].eyeDistance;
		}
		// An unregistered camera falls back to its live setting, so no restore happens for it.
		return camera.anaglyphSettings.eyeDistance;	// default value
	}

	#endregion



	#region Main methods

	public override void DoCheck() {
		// Forces lastActivated to differ from activated so the next Update reapplies the full
		// activation branch even when the state did not change.
		lastActivated = !activated;
		Update();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public override void Update() {
		if (lastActivated != activated) {
			// Split mode takes the whole screen: the joystick is detached from a first person
			// camera, pages and non player windows are hidden, and the menu bar is hidden until
			// deactivation.
			if (kGlobals.split) {
				if ((k.cameraManager.GetCurrentCamera() as kCameraFirstPerson) != null)
					if (activated)
						k.virtualJoystick.DetachFromCamera();
					else
						k.virtualJoystick.AttachToCamera(k.cameraManager.GetCurrentCamera());
				if (activated) {
					k.control.SetFullScreen(true);
					if (k.pageManager.GetCurrentPage())
						k.pageManager.GetCurrentPage().Hide();
					kCustomWindow[] windows = k.windowManager.GetActiveWindows();
					for (int i = 0; i < windows.Length; i++)
						if ((windows[i] as kPlayer) == null)
				    		windows[i].Hide();
					k.menuButtonBar.Hide();
					} else
						k.menuButtonBar.Show();

			} else{
				// Outside split mode the joystick is attached again on deactivation, or on
				// activation while the anaglyph flag is set.
				if ((!activated) || ( (activated) && (kGlobals.anaglyph) ))
					if ((k.cameraManager.GetCurrentCamera() as kCameraFirstPerson) != null)
							k.virtualJoystick.AttachToCamera(k.cameraManager.GetCurrentCamera());
			}

			kCameraControl cam = k.cameraManager.GetCurrentCamera();
			if(cam)
				k.events.DoSetAnaglyph(cam.gameObject, activated);

			// Set before the control calls below so that any event they raise which calls Update
			// again sees no change and does not loop.
			lastActivated = activated;

			// Only one of the two modes is reported to the control, following the global flags;
			// with neither flag set both are forced off.
			if ((!kGlobals.split) && (!kGlobals.anaglyph)) {
				k.control.SetAnaglyph(false, SenderType.Value);
				k.control.SetSplit(false, SenderType.Value);
			} else if (kGlobals.anaglyph)
				k.control.SetAnaglyph(activated, SenderType.Value);
			else 
				k.control.SetSplit(activated, SenderType.Value);
		}
		
		if ( (activated) && (cameraToAttach) ) {

			// The field of view is copied every frame because the attached camera can zoom while
			// the stereo cameras stay attached.
			fov = cameraToAttach.GetFieldOfView();
			
			renderCamera.GetComponent<Camera>().fieldOfView = fov;
			leftCamera.GetComponent<Camera>().fieldOfView = fov;
			rightCamera.GetComponent<Camera>().fieldOfView = fov;
		}
		
		if (( (setWithKeyboard) && (activated) ) && (cameraToAttach))
		{
			float eyeDistanceSpeed = 0.01f;
			// Each key press moves the eye distance by 0.01 units. Nothing stops it from going to
			// zero or below, which would swap the left and right views.
			if (Input.GetKeyDown(KeyCode.P)) {
				cameraToAttach.anaglyphSettings.eyeDistance += eyeDistanceSpeed;
				LogSettings();

			} else if (Input.GetKeyDown(KeyCode.O)) {
				cameraToAttach.anaglyphSettings.eyeDistance -= eyeDistanceSpeed;
				LogSettings();

			}
			// Each key press moves the focal distance by 0.5 units. Auto adjust overwrites the
			// value in the next LateUpdate unless the camera is flying or has no target.
			float focalPointDistanceSpeed = 0.5f;
			if (Input.GetKeyDown(KeyCode.L)) {
				cameraToAttach.anaglyphSettings.focalPointDistance += focalPointDistanceSpeed;
				LogSettings();

			} else if (Input.GetKeyDown(KeyCode.K)) {
				cameraToAttach.anaglyphSettings.focalPointDistance -= focalPointDistanceSpeed;
				LogSettings();

			}	
		}
		
	}

	#endregion



	#region Camera update methods

	public override void LateUpdate() {
		// Runs in LateUpdate so the eye cameras follow the attached camera after it has moved this
		// frame.
		UpdateCameras();
	}

	/// <summary>
	/// Update the cameras.
	/// </summary>
	public override void UpdateCameras() {
		if ( (activated) && (leftCamera) && (rightCamera) )
		{
			// Auto focus is held while the camera is flying, so the values reached at the start of
			// the flight stay fixed until it ends.
			if (autoAdjust)
				if (cameraToAttach)
					if (!cameraToAttach.IsFlying())
						SetFocalPointDistance(cameraToAttach);
			
			// The eyes sit at plus and minus eyeDistance along the camera's local X axis, so their
			// total separation is twice eyeDistance.
			leftCamera.transform.position = cameraToAttach.transform.position + cameraToAttach.transform.TransformDirection(-cameraToAttach.anaglyphSettings.eyeDistance, 0, 0);
			rightCamera.transform.position = cameraToAttach.transform.position + cameraToAttach.transform.TransformDirection(cameraToAttach.anaglyphSettings.eyeDistance, 0, 0);
			
			// Clip planes, culling mask, projection and clear settings are copied every frame so
			// changes made to the attached camera reach both eyes.
			leftCamera.GetComponent<Camera>().nearClipPlane = cameraToAttach.GetComponent<Camera>().nearClipPlane;
			rightCamera.GetComponent<Camera>().nearClipPlane = cameraToAttach.GetComponent<Camera>().nearClipPlane;
			
			leftCamera.GetComponent<Camera>().cullingMask = cameraToAttach.GetComponent<Camera>().cullingMask;
			rightCamera.GetComponent<Camera>().cullingMask = cameraToAttach.GetComponent<Camera>().cullingMask;
			
			leftCamera.GetComponent<Camera>().farClipPlane = cameraToAttach.GetComponent<Camera>().farClipPlane;
			rightCamera.GetComponent<Camera>().farClipPlane = cameraToAttach.GetComponent<Camera>().farClipPlane;

			leftCamera.GetComponent<Camera>().orthographicSize = cameraToAttach.GetComponent<Camera>().orthographicSize;
			rightCamera.GetComponent<Camera>().orthographicSize = cameraToAttach.GetComponent<Camera>().orthographicSize;

			leftCamera.GetComponent<Camera>().orthographic = cameraToAttach.GetComponent<Camera>().orthographic;
			rightCamera.GetComponent<Camera>().orthographic = cameraToAttach.GetComponent<Camera>().orthographic;
			
			leftCamera.GetComponent<Camera>().clearFlags = cameraToAttach.GetComponent<Camera>().clearFlags;
			rightCamera.GetComponent<Camera>().clearFlags = cameraToAttach.GetComponent<Camera>().clearFlags;
			
			leftCamera.GetComponent<Camera>().backgroundColor = cameraToAttach.GetComponent<Camera>().backgroundColor;
			rightCamera.GetComponent<Camera>().backgroundColor = cameraToAttach.GetComponent<Camera>().backgroundColor;
			
			if (cameraToAttach.GetComponent<Camera>().orthographic)
			{
				// Orthographic eyes look straight ahead, parallel to each other, because
				// converging rays would tilt an orthographic view without adding depth.
				leftCamera.transform.LookAt(leftCamera.transform.position + cameraToAttach.transform.TransformDirection(Vector3.forward) * cameraToAttach.anaglyphSettings.focalPointDistance, leftCamera.transform.up);
				rightCamera.transform.LookAt(rightCamera.transform.position + cameraToAttach.transform.TransformDirection(Vector3.forward) * cameraToAttach.anaglyphSettings.focalPointDistance, rightCamera.transform.up);
			}
			else
			{
				// Perspective eyes converge (toe in) on a point focalPointDistance ahead of the
				// center camera, where the two views line up and the scene appears at screen
				// depth.
				leftCamera.transform.LookAt(cameraToAttach.transform.position + cameraToAttach.transform.TransformDirection(Vector3.forward) * cameraToAttach.anaglyphSettings.focalPointDistance, leftCamera.transform.up);
				rightCamera.transform.LookAt(cameraToAttach.transform.position + cameraToAttach.transform.TransformDirection(Vector3.forward) * cameraToAttach.anaglyphSettings.focalPointDistance, rightCamera.transform.up);
			}
					
			
		}	

	}

	/// <summary>
	/// Updates the anaglyph focal point setting.
	/// </summary>
	/// <param name="cameraToAttach">Camera to attach.</param>
	public override void SetFocalPointDistance(kCameraControl cameraToAttach) {
		// works with kCameraFirstPerson and kCameraChaseCam.
		if (cameraToAttach.target) {

			// Sets based on the distance of the camera to the target
			float currentDistance = Vector3.Distance(cameraToAttach.transform.position, cameraToAttach.target.position);

			// An explicit focal point transform in the camera settings takes priority over the
			// camera target.
			Transform focalPointTransform = null;
			if (cameraToAttach.anaglyphSettings.focalPointTransform)
				focalPointTransform = cameraToAttach.anaglyphSettings.focalPointTransform;
			else if (cameraToAttach.target)
				focalPointTransform = cameraToAttach.target;
			
			// sets focal point distance and interaxial distance
			if ((cameraToAttach) && (focalPointTransform) && (!cameraToAttach.GetComponent<Camera>().orthographic)) {
				
				float distance = Vector3.Distance(cameraToAttach.transform.position, focalPointTransform.position);
				
				float _minimumInteraxialScale = minimumInteraxialScale;
				// A positive scale on the camera overrides the component's scale; zero or a
				// negative value falls back to it.
				if (cameraToAttach.anaglyphSettings.minimumInteraxialScale>0)
					_minimumInteraxialScale = cameraToAttach.anaglyphSettings.minimumInteraxialScale;
				
				if (fixInteraxialDistance) {
					// defines eyeDistance based on focal point distance of the camera.
					cameraToAttach.anaglyphSettings.focalPointDistance = distance;
					// Eye distance scales with the focal distance. For example, a focal point 15
					// units away with a scale of 30 gives an eye distance of 0.5.
					cameraToAttach.anaglyphSettings.eyeDistance = distance / _minimumInteraxialScale;
					
				}
				else {
					// The focal distance is never allowed to fall below the scale times the
					// original eye distance. This is computed before the restore, so it uses the
					// value currently held.
					float proportionalEyeDistance = cameraToAttach.anaglyphSettings.eyeDistance * _minimumInteraxialScale;
					cameraToAttach.anaglyphSettings.eyeDistance = GetOriginalEyeDistance(cameraToAttach);
					cameraToAttach.anaglyphSettings.focalPointDistance = Mathf.Max(proportionalEyeDistance, distance);
				}
				
			}
			
		}
		
	}
	#endregion



	#region Methods for camera management (attach/create/remove/restore)

	/// <summary>
	/// Attaches to the specified camera.
	/// </summary>
	/// <param name="cam">Camera.</param>
	public override void AttachToCamera (kCameraControl cam)
	{
		AttachToCamera(cam, false);
	}

	/// <summary>
	/// Attaches to the specified camera.
	/// </summary>
	/// <param name="cam">Camera.</param>
	public override void AttachToCamera (kCameraControl cam, bool reAttach)
	{
		// A plain attach always rebuilds the cameras. A reattach rebuilds them only when a camera
		// or texture is missing, for example after a destroy.
		if ( (!reAttach) || ((!leftCamera) || (!rightCamera) || (!renderCamera) || (!leftTexture) || (!rightTexture)) ) // first instance - Best check to ensure that the last status of the camera is active.
			CreateCameras(cam);
		// linking the new camera.
		// This is called each time an attachment is needed, and preferably when the camera is in motion.
		SetupCameras(cam);
	}

	/// <summary>
	/// Creates the cameras.
	/// </summary>
	/// <param name="cam">Camera.</param>
	public override void CreateCameras (kCameraControl cam)
	{
		// Destroys any previous eye cameras and restores the old camera before new ones are
		// created, so stale cameras are not left in the scene.
		DetachFromCamera();
		
		cameraToAttach = cam;
		if (cameraToAttach) {			
			leftCamera = new GameObject("leftCamera", typeof(Camera));
			rightCamera = new GameObject("rightCamera", typeof(Camera));
			renderCamera = new GameObject("renderCamera", typeof(Camera));

			// The render camera draws nothing itself (culling mask 0 is set in SetupCameras). Its
			// AnaglyphRenderCamera component combines the two eye textures through the material.
			renderCamera.GetComponent<Camera>().CopyFrom(cameraToAttach.GetComponent<Camera>());
			renderCamera.AddComponent (typeof(AnaglyphRenderCamera));
			renderCamera.AddComponent (typeof(GUILayer));
			((AnaglyphRenderCamera) renderCamera.GetComponent (typeof(AnaglyphRenderCamera))).SetAnaglyphMaterial (anaglyphMaterial);

			// The eye cameras start as copies of the attached camera, and UpdateCameras keeps
			// selected properties in sync afterwards.
			leftCamera.GetComponent<Camera>().CopyFrom(cameraToAttach.GetComponent<Camera>());
			rightCamera.GetComponent<Camera>().CopyFrom(cameraToAttach.GetComponent<Camera>());
			
			leftCamera.AddComponent (typeof(kAnaglyphCamera));
			rightCamera.AddComponent (typeof(kAnaglyphCamera));
			
			leftCamera.AddComponent (typeof(GUILayer));
			rightCamera.AddComponent (typeof(GUILayer));
			
			LogSettings();
		}
	}

	/// <summary>
	/// Setups the cameras.
	/// </summary>
	/// <param name="cam">Camera.</param>
	public override void SetupCameras (kCameraControl cam)
	{
		// Restores the previous camera before the reference is switched, otherwise it could stay
		// disabled.
		RestoreAttachedCamera();
		
		cameraToAttach = cam;
		if (cameraToAttach) {

			// The source camera stops rendering, and the render camera, which shares its position,
			// draws the combined image in its place.
			cameraToAttach.GetComponent<Camera>().enabled = false;
			
			// set the parent to the attached camera as well as the transform
			cameraToAttach.transform.localScale = Vector3.one;

			// With culling mask 0 and depth-only clear, the render camera draws no geometry and
			// leaves the color buffer for the combined output.
			renderCamera.GetComponent<Camera>().cullingMask = 0;
			renderCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;

			renderCamera.transform.parent = cameraToAttach.transform;
			renderCamera.transform.position = cameraToAttach.transform.position;
			renderCamera.transform.rotation = cameraToAttach.transform.rotation;

			leftCamera.GetComponent<Camera>().targetTexture = leftTexture;
			rightCamera.GetComponent<Camera>().targetTexture = rightTexture;
			
			// The left eye renders at depth minus 2 and the right at minus 1, so both textures are
			// finished before the render camera, which copied the source camera's depth.
			leftCamera.GetComponent<Camera>().depth = cameraToAttach.GetComponent<Camera>().depth - 2;
			rightCamera.GetComponent<Camera>().depth = cameraToAttach.GetComponent<Camera>().depth - 1;

			leftCamera.transform.position = cameraToAttach.transform.position + cameraToAttach.transform.TransformDirection(-cameraToAttach.anaglyphSettings.eyeDistance, 0, 0);
			rightCamera.transform.position = cameraToAttach.transform.position + cameraToAttach.transform.TransformDirection(cameraToAttach.anaglyphSettings.eyeDistance, 0, 0);
			
			leftCamera.transform.rotation = cameraToAttach.transform.rotation;
			rightCamera.transform.rotation = cameraToAttach.transform.rotation;

			// Uses the converging look-at even for orthographic cameras; UpdateCameras, called at
			// the end of this method, corrects that case.
			leftCamera.transform.LookAt(cameraToAttach.transform.position + cameraToAttach.transform.TransformDirection(Vector3.forward) * cameraToAttach.anaglyphSettings.focalPointDistance, leftCamera.transform.up);
			rightCamera.transform.LookAt(cameraToAttach.transform.position + cameraToAttach.transform.TransformDirection(Vector3.forward) * cameraToAttach.anaglyphSettings.focalPointDistance, rightCamera.transform.up);

			// Parented after placement, so the eyes then follow the camera through the transform
			// hierarchy between updates.
			leftCamera.transform.parent = cameraToAttach.transform;
			rightCamera.transform.parent = cameraToAttach.transform;
			
			SetBackgroundTexture(cameraToAttach.backgroundTexture);

			UpdateCameras();
		}
	}

	/// <summary>
	/// Detachs from camera.
	/// </summary>
	public override void DetachFromCamera() {
		DetachFromCamera(false);
	}

	/// <summary>
	/// Detachs from camera.
	/// </summary>
	public override void DetachFromCamera(bool reAttach) {
		RestoreAttachedCamera();
		
		// A reattach keeps the cameras and textures and only restores the source camera. A full
		// detach destroys the eye cameras and frees the texture memory.
		if ( (cameraToAttach) && (!reAttach) )	// realy detachs.
		{
			UnityEngine.Object.Destroy(leftCamera);
			UnityEngine.Object.Destroy(rightCamera);
			UnityEngine.Object.Destroy(renderCamera);
			
			// Release frees GPU memory but keeps the objects. Unity recreates them when they are
			// next rendered to, so the material bindings stay valid.
			leftTexture.Release();
			rightTexture.Release();
			
			leftCamera = null;
			rightCamera = null;
			renderCamera = null;

			cameraToAttach = null;
		}
	}

	/// <summary>
	/// Restores the attached camera.
	/// </summary>
	public override void RestoreAttachedCamera() {
		if ((cameraToAttach)) {
			// While still active the source camera stays disabled, so a reattach does not flash
			// the mono view for a frame.
			if (!activated)
				cameraToAttach.GetComponent<Camera>().enabled = true;
		}
	}

	#endregion



	#region Get methods

	/// <summary>
	/// Gets the left camera.
	/// </summary>
	/// <returns>The left camera.</returns>
	public override Camera GetLeftCamera() {
		return ((!leftCamera) ? null : leftCamera.GetComponent<Camera>());
	}

	/// <summary>
	/// Gets the right camera.
	/// </summary>
	/// <returns>The right camera.</returns>
	public override Camera GetRightCamera() {
		return ((!rightCamera) ? null : rightCamera.GetComponent<Camera>());
	}

	/// <summary>
	/// Gets the render camera.
	/// </summary>
	/// <returns>The render camera.</returns>
	public override Camera GetRenderCamera() {
		return ((!renderCamera) ? null : renderCamera.GetComponent<Camera>());
	}

	/// <summary>
	/// Gets the reference camera.
	/// </summary>
	/// <returns>The reference camera.</returns>
	public override kCameraControl GetReferenceCamera() {
		return cameraToAttach;
	}

	/// <summary>
	/// Gets the material.
	/// </summary>
	/// <returns>The material.</returns>
	public override Material GetMaterial() {
		return anaglyphMaterial;
	}

	#endregion



	#region Set methods

	/// <summary>
	/// Sets the background texture of the anaglyph cameras.
	/// </summary>
	/// <param name="texture">Texture.</param>
	public override void SetBackgroundTexture (Texture2D texture) {
		// Requires both eye cameras to exist; calling this before CreateCameras dereferences null
		// objects.
		kAnaglyphCamera cam0 = leftCamera.GetComponent (typeof(kAnaglyphCamera)) as kAnaglyphCamera;
		kAnaglyphCamera cam1 = rightCamera.GetComponent (typeof(kAnaglyphCamera)) as kAnaglyphCamera;
	
		if (cam0)
			cam0.SetBackgroundTexture(texture);
		if (cam1)
			cam1.SetBackgroundTexture(texture);
	}
	
	/// <summary>
	/// Creates the render textures.
	/// </summary>
	public override void CreateRenderTextures () {
		float width = Screen.width;
		float height = Screen.height;
		
		// forces landscape textures when the VR view is visible.
		if (kGlobals.vrVisible) {
			// The longer screen side becomes the width, so a portrait device still gets landscape
			// eye textures.
			width = (Screen.width > Screen.height) ? Screen.width : Screen.height;
			height = (Screen.width > Screen.height) ? Screen.height : Screen.width;
		}
		
		// The divisors lower texture resolution for performance. For example, a 1920 by 1080
		// screen with a divisor of 2 gives 960 by 540 textures, each with a 24 bit depth buffer.
		leftTexture = new RenderTexture((int)(width/horizontalDivisor), (int)(height/verticalDivisor), 24);
		rightTexture = new RenderTexture((int)(width/horizontalDivisor), (int)(height/verticalDivisor), 24);
	}
	
	/// <summary>
	/// Creates the material.
	/// </summary>
	public override void CreateMaterial () {
		Texture2D lensMask = (Texture2D) Resources.Load (kConstants.VR_MASK_TEXTURE, typeof (Texture2D));	
		
		if (kGlobals.vrVisible) {
			// The shader is chosen once in Awake from the global flags, so changing the VR or
			// split mode later does not swap the material.
			anaglyphMaterial = new Material (Shader.Find(kConstants.SHADER_ANAGLYPH_MOBILE));
			if (lensMask as Texture2D != null)
				anaglyphMaterial.SetTexture ("_LensMask", (Texture2D)lensMask);
		} else {
			if (kGlobals.split)
				anaglyphMaterial = new Material (Shader.Find(kConstants.SHADER_ANAGLYPH_3DTV));
			else
				anaglyphMaterial = new Material (Shader.Find(kConstants.SHADER_ANAGLYPH));
		}
		
		anaglyphMaterial.SetTexture ("_LeftTex", leftTexture);
		anaglyphMaterial.SetTexture ("_RightTex", rightTexture);
	}

	#endregion



	#region Utilities methods

	/// <summary>
	/// Logs the settings.
	/// </summary>
	private void LogSettings() {
		if ((logSettings) && (cameraToAttach))
			RenderSharp.Debug.Log ("eyeDistance : " + cameraToAttach.anaglyphSettings.eyeDistance.ToString("f3") + 
			           "  -  focalPointDistance : " + cameraToAttach.anaglyphSettings.focalPointDistance.ToString("f3"), this);
	}

	#endregion



	#region Methods used for textures resizing and render texture quality setting

	/// <summary>
	/// Resizes the textures.
	/// </summary>
	/// <param name="width">Width to be considered.</param>
	/// <param name="height">Height to be considered.</param>
	public override void ResizeTextures (int width, int height) {	
		// The same divisors as CreateRenderTextures are applied, so a resize keeps the quality
		// setting.
		width = (int) (width/horizontalDivisor);	// horizontal divisor
		height = (int) (height/verticalDivisor);	// vertical divisor
		
		// A RenderTexture's size can only be changed while it is released, so Release must come
		// before the width and height are set.
		leftTexture.Release();
		leftTexture.width  = width; 
		leftTexture.height = height;
		
		rightTexture.Release();
		rightTexture.width  = width; 
		rightTexture.height = height;
		
		anaglyphMaterial.SetTexture ("_LeftTex", leftTexture);
		anaglyphMaterial.SetTexture ("_RightTex", rightTexture);
		
		// saves the current camera being controlled.
		kCameraControl attachedCamera = cameraToAttach;
		// be careful with conflicts, since this texture resetting process is attached to some event calls.
		DetachFromCamera(activated);
		AttachToCamera(attachedCamera, activated);
	}

	#endregion



	#region Event methods

	/// <summary>
	/// Called whenever the screen is resized.
	/// </summary>
	/// <param name="params">Parameters ((float)ratio, (int)width, (int)height, (bool)fullscreen)</param>
	public override void OnScreenResize(System.Object[] @params) {
		// Expects the parameter array in the order (rect, width, height, physicalScreenChanged),
		// as kEvents.DoScreenResize sends it; width and height come as floats.
		int width = (int)(float)@params[1];
		int height = (int)(float)@params[2];
		
		// these parameters allows internal texture resize.
		bool doResize = (bool)@params[3];
		if (doResize)
			ResizeTextures(width, height);
	}
	
	/// <summary>
	/// Called whenever the performance level is changed.
	/// </summary>
	/// <param name="params">Parameters (null)</param>
	public override void OnPerformanceLevelChanged(System.Object[] @params) {
		SetRenderTextureDivisors();
	}
	
	/// <summary>
	/// OnSetAnaglyph is called whenever the anaglyph variable is set true.
	/// </summary>
	/// <param name="params">Expected parameter (GameObject) - unused.</param>
	public override void OnSetAnaglyph(System.Object[] @params) {
		SetRenderTextureDivisors();
	}

	/// <summary>
	/// Sets the render texture divisors based on preference settings.
	/// </summary>
	public override void SetRenderTextureDivisors() {
		
	}

	#endregion


}
