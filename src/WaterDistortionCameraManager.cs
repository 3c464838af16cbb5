/*
 * Keeps a distortion plane just in front of a distortion camera's near clip plane, and each frame
 * decides whether that camera should render on top. It renders when the current camera is listed
 * in cameraData and its predicted position is at or below the surface plane. Awake caches the
 * plane material's starting distortion value and color, and gathers GUILayers when
 * overrideGUILayer is set. Update then fits the plane to the camera, reads the active transition,
 * blends the material and fog during transitions, refreshes the below/above state and per-camera
 * fog, and finally enables the distortion camera and the surface triggers. The order matters:
 * cameraInTransition is cleared and set again by UpdateTransition, and activeCameraIsBelow comes
 * from UpdateCameraData of the same frame, before UpdateDistortPlane reads both.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

/*
Distortion camera handling
Water camera underwater handling
*/

[Serializable]
public class WaterDistortionCameraManager : MonoBehaviour
{
	/// <summary>
	/// Camera that draws the distortion plane over everything else; the plane is re-parented to it
	/// every frame.
	/// </summary>
	public Camera distortionCamera;

	/// <summary>
	/// When true, the distortion camera's GUILayer follows the camera's enabled state and the
	/// listed cameras' GUILayers are switched the opposite way.
	/// </summary>
	public bool overrideGUILayer;

	/// <summary>
	/// Its renderer's material receives the distortion float and color named below every frame.
	/// </summary>
	public GameObject distortionPlane;

	/// <summary>
	/// Its world y is the water height; without it the camera is always treated as below and the
	/// triggers are left untouched.
	/// </summary>
	public GameObject surfacePlane;

	public Renderer aboveSurfaceTrigger = null;

	public Renderer belowSurfaceTrigger = null;

	public string distortionFloatName = "_Distortion";

	public string distortionColorName = "_Color";

	/// <summary>
	/// Groups of cameras with their above/below fog; GetCameraData takes the first group that lists
	/// a camera, and a group with no cameras matches any camera there.
	/// </summary>
	public WaterDistortionCameraData[] cameraData = new WaterDistortionCameraData[0];

	/// <summary>
	/// Stays -1 when Awake could not read the material, and UpdateTransition then skips blending.
	/// </summary>
	private float planeDistortion = -1;

	private Color distortionColor = Color.clear;

	private kCameraControl renderingCamera = null;

	private float screenWidth = -1;

	private float screenHeight = -1;

	private float nearClippingPlaneHeight = new float();

	private float nearClippingPlaneWidth = new float();

	/// <summary>
	/// Reset at the start of each Update and set again by UpdateTransition while a transition
	/// involves a distorted camera.
	/// </summary>
	private bool cameraInTransition = new bool();

	private bool activeCameraIsBelow = new bool();

	/// <summary>
	/// Null when no transition is running.
	/// </summary>
	private TransitionStruct currentTransition = null;

	/// <summary>
	/// Fog last chosen from cameraData; it keeps its old value when no group matches.
	/// </summary>
	private FogStruct currentFog = null;

	private kCameraControl currentCamera = null;

	private GUILayer guiLayer = null;

	private GUILayer[] cameraGUILayers = new GUILayer[0];

	/// <summary>
	/// A zero vector means no earlier sample, so no extrapolation is done.
	/// </summary>
	private Vector3 previousCameraPosition = new Vector3();

	/// <summary>
	/// Current position pushed two frames of motion ahead; used for the below-surface test.
	/// </summary>
	private Vector3 extrapolatedCameraPosition = new Vector3();

	public virtual void Awake()
	{
		// Without both the camera and the plane, nothing is cached and planeDistortion keeps -1.
		if ((((bool)this.distortionCamera) && ((bool)this.distortionPlane)))
		{
			if ((((bool)this.distortionPlane.GetComponent<Renderer>()) && ((bool)this.distortionPlane.GetComponent<Renderer>().material)))
			{
				// The material's starting values are the full-strength targets that transitions
				// scale from and that UpdateDistortPlane restores.
				this.planeDistortion = this.distortionPlane.GetComponent<Renderer>().material.GetFloat(this.distortionFloatName);
				this.distortionColor = this.distortionPlane.GetComponent<Renderer>().material.GetColor(this.distortionColorName);
			}

			if (this.overrideGUILayer)
			{
				this.guiLayer = (GUILayer)this.distortionCamera.gameObject.GetComponent(typeof(GUILayer));
				// A GUILayer is added when the distortion camera has none, so SetGUILayerEnabled
				// always has one to switch.
				if (!((bool)this.guiLayer)) this.guiLayer = (GUILayer)this.distortionCamera.gameObject.AddComponent(typeof(GUILayer));
				GUILayer cameraGUILayer = null;
				this.cameraGUILayers = new GUILayer[0];
				int i = 0;
				int j = 0;
				for (i = 0; i < this.cameraData.Length; i++)
				{
					for (j = 0; j < this.cameraData[i].cameras.Length; j++)
					{
						// Null camera slots are skipped.
						if ((bool)this.cameraData[i].cameras[j])
						{
							cameraGUILayer = (GUILayer)(this.cameraData[i].cameras[j].gameObject.GetComponent(typeof(GUILayer)));
							// Each match is appended to a new, larger array; a camera listed in
							// two groups is added twice.
							if ((bool)cameraGUILayer) this.cameraGUILayers = (GUILayer[])(RuntimeServices.AddArrays(typeof(GUILayer), this.cameraGUILayers, new GUILayer[] { cameraGUILayer }));
						}

					}

				}

			}

		}

	}

	public virtual void Start()
	{
		// Only runs when the plane's parent has a Camera.
		if ((((bool)this.distortionPlane) && ((bool)this.distortionPlane.transform.parent) && ((bool)this.distortionPlane.transform.parent.gameObject.GetComponent<Camera>())))
		{
			MeshFilter meshFilter = (MeshFilter)(this.distortionPlane.GetComponent(typeof(MeshFilter)));
			if (((bool)meshFilter && meshFilter.mesh.name.IndexOf("Plane") > -1))
			{
				// A rotation of -90 about X turns a mesh's +Y face toward -Z, back at the parent
				// camera, and moves its Z extent into the vertical.
				this.distortionPlane.transform.localRotation = Quaternion.Euler(-90, 0, 0);
				float scale = 1f;
				Vector3 localScale = this.distortionPlane.transform.localScale;
				localScale.y = scale;
				this.distortionPlane.transform.localScale = localScale;
			}
			else
			{
				// Any other mesh is left as it is and only its name is printed.
				if ((bool)meshFilter && (bool)meshFilter.mesh) MonoBehaviour.print(meshFilter.mesh.name);
			}

		}

	}

	public virtual void Update()
	{
		WaterDistortionCameraManager manager = this;
		// The plane is parented and sized first, so the steps after it work on its current
		// placement.
		this.UpdateDistortPlane(this.distortionCamera, this.distortionPlane);
		this.cameraInTransition = false;
		// The transition is fetched again each frame; UpdateTransition does nothing when it is
		// null.
		this.currentTransition = k.cameraManager.GetCurrentTransition();
		this.UpdateTransition();
		manager.UpdateCameraData();
		this.UpdateDistortPlane();
		if (((bool)this.surfacePlane))
		{
			// Exactly one trigger renderer is enabled: the above one while the camera is above the
			// water, the below one while it is beneath.
			if (((bool)this.aboveSurfaceTrigger)) this.aboveSurfaceTrigger.enabled = !this.activeCameraIsBelow;
			if (((bool)this.belowSurfaceTrigger)) this.belowSurfaceTrigger.enabled = this.activeCameraIsBelow;
		}

	}

	public virtual void UpdateDistortPlane()
	{
		// With no rendering camera the distortion camera keeps its enabled state from the previous
		// frame.
		this.renderingCamera = k.cameraManager.GetRenderingCamera();
		if (((bool)this.renderingCamera))
		{
			if (this.cameraInTransition)
			{
				// During a transition UpdateTransition has already written the material, so only
				// the camera state is set here.
				if (this.activeCameraIsBelow)
				{
					this.UpdateDistortionCameraDepth();
					this.distortionCamera.enabled = true;
				}
				else
				{
					this.distortionCamera.enabled = false;
				}

			}
			else
			{
				// Outside a transition the cached base values are written back, undoing any blend
				// left by a finished transition.
				this.distortionPlane.GetComponent<Renderer>().material.SetFloat(this.distortionFloatName, this.planeDistortion);
				this.distortionPlane.GetComponent<Renderer>().material.SetColor(this.distortionColorName, this.distortionColor);
				// The camera must both count as distorted and be predicted below the surface.
				if ((this.IsDistortedCamera(this.renderingCamera) && this.activeCameraIsBelow))
				{
					this.UpdateDistortionCameraDepth();
					this.distortionCamera.enabled = true;
				}
				else
				{
					this.distortionCamera.enabled = false;
				}

			}

			if (this.overrideGUILayer)
			{
				if (this.distortionCamera.enabled) this.SetGUILayerEnabled(true); else this.SetGUILayerEnabled(false);
			}

		}

	}

	public virtual void SetGUILayerEnabled(bool _enabled)
	{
		if (((bool)this.guiLayer)) this.guiLayer.enabled = _enabled;
		int i = 0;
		// The listed cameras get the opposite state, so GUI draws either from the distortion
		// camera or from them, not both.
		for (i = 0; i < this.cameraGUILayers.Length; i++) this.cameraGUILayers[i].enabled = !_enabled;
	}

	public virtual void UpdateTransition()
	{
		if (this.currentTransition != null)
		{
			// Nothing happens unless at least one end of the transition is a distorted camera.
			bool fromIsDistorted = this.IsDistortedCamera(this.currentTransition.fromCamera);
			bool toIsDistorted = this.IsDistortedCamera(this.currentTransition.toCamera);
			if ((fromIsDistorted || toIsDistorted))
			{
				if (this.planeDistortion > -1)
				{
					float distortionFactor;
					Color distortionColor = this.distortionColor;
					float distortionFactorSmoothTime = this.currentTransition.smoothTime;
					// With a CameraView fader the fader's smoothTime drives the blend; with
					// another fader, fading in jumps to 1 and fading out to 0; without a fader the
					// transition's own smoothTime is used.
					if (((bool)this.currentTransition.fader)) if ((this.currentTransition.fader.method == FadingMethod.CameraView)) distortionFactorSmoothTime = this.currentTransition.fader.smoothTime; else if ((this.currentTransition.fader.state == FadingState.FadingIn)) distortionFactorSmoothTime = 1f; else if ((this.currentTransition.fader.state == FadingState.FadingOut)) distortionFactorSmoothTime = 0;
					if ((fromIsDistorted && !toIsDistorted))
					{
						// Leaving the water fades the effect out: with planeDistortion 0.5 and
						// smoothTime 0.25 this gives 0.375, and the color moves a quarter of the
						// way toward gray.
						distortionFactor = this.planeDistortion * (1 - distortionFactorSmoothTime);
						distortionColor = Color.Lerp(this.distortionColor, Color.gray, distortionFactorSmoothTime);
					}
					else if (!fromIsDistorted && toIsDistorted)
					{
						// Entering the water fades it in: the same numbers give 0.125.
						distortionFactor = this.planeDistortion * distortionFactorSmoothTime;
						distortionColor = Color.Lerp(Color.gray, this.distortionColor, distortionFactorSmoothTime);
					}
					else
					{
						// Between two distorted cameras the full values stay.
						distortionFactor = this.planeDistortion;
						distortionColor = this.distortionColor;
					}

					this.distortionPlane.GetComponent<Renderer>().material.SetFloat(this.distortionFloatName, distortionFactor);
					this.distortionPlane.GetComponent<Renderer>().material.SetColor(this.distortionColorName, distortionColor);
				}

				// This stops UpdateDistortPlane from writing the base values over the blend in
				// this frame.
				this.cameraInTransition = true;
				if ((((bool)this.surfacePlane) && this.currentTransition.flyingStruct != null))
				{
					// The clip planes start at their destination values, and the fog keeps its
					// starting values for the whole flight, so neither is interpolated across the
					// surface.
					this.currentTransition.flyingStruct.fromNearClipPlane = this.currentTransition.flyingStruct.toNearClipPlane;
					this.currentTransition.flyingStruct.fromFarClipPlane = this.currentTransition.flyingStruct.toFarClipPlane;
					this.currentTransition.flyingStruct.toFog = this.currentTransition.flyingStruct.fromFog;
					this.currentTransition.flyingStruct.toFogDensity = this.currentTransition.flyingStruct.fromFogDensity;
					this.currentTransition.flyingStruct.toFogColor = this.currentTransition.flyingStruct.fromFogColor;
					this.currentTransition.flyingStruct.toLinearFogStart = this.currentTransition.flyingStruct.fromLinearFogStart;
					this.currentTransition.flyingStruct.toLinearFogEnd = this.currentTransition.flyingStruct.fromLinearFogEnd;
					if (((bool)this.currentTransition.flyingStruct.interpolatedCamera) && this.currentFog != null)
					{
						// currentFog comes from the previous frame, because UpdateCameraData runs
						// after UpdateTransition in Update.
						this.currentTransition.flyingStruct.interpolatedCamera.fogSettings.fogDensity = this.currentFog.fogDensity;
						this.currentTransition.flyingStruct.interpolatedCamera.fogSettings.fogColor = this.currentFog.fogColor;
						this.currentTransition.flyingStruct.interpolatedCamera.fogSettings.linearFogStart = this.currentFog.linearFogStart;
						this.currentTransition.flyingStruct.interpolatedCamera.fogSettings.linearFogEnd = this.currentFog.linearFogEnd;
						this.currentTransition.flyingStruct.interpolatedCamera.UseFogSettings();
					}

				}

			}

		}

	}

	/// <summary>
	/// The distortion camera is placed one above the highest depth of all other cameras, and never
	/// below 1, so it renders on top.
	/// </summary>
	public virtual void UpdateDistortionCameraDepth()
	{
		if (((bool)this.distortionCamera))
		{
			UnityEngine.Camera[] cameras = (UnityEngine.Camera[])UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Camera));
			int i = 0;
			float depth = 0;
			// The distortion camera skips itself; otherwise its own depth would rise by one on
			// every call.
			for (i = 0; i < cameras.Length; i++) if (cameras[i] != this.distortionCamera) depth = Mathf.Max(depth, cameras[i].depth);
			this.distortionCamera.depth = depth + 1;
		}

	}

	public virtual void UpdateDistortPlane(Camera distortionCamera, GameObject distortionPlane)
	{
		this.screenWidth = Screen.width;
		this.screenHeight = Screen.height;
		Quaternion cameraRotation = distortionCamera.transform.rotation;
		// The plane sits 10% beyond the near clip plane so the camera does not clip it.
		float distance = distortionCamera.nearClipPlane * 1.1f;
		Vector3 nearClippingPlaneCenter = distortionCamera.transform.position + cameraRotation * Vector3.forward * distance;
		// Height of the view at that distance is 2·tan(fov/2)·distance: fov 60 and near 0.3 give
		// distance 0.33 and height about 0.381, and width about 0.677 at 16:9.
		this.nearClippingPlaneHeight = 2.0f * Mathf.Tan(distortionCamera.fieldOfView * 0.5f * Mathf.PI / 180) * distance;
		this.nearClippingPlaneWidth = this.nearClippingPlaneHeight * this.screenWidth / this.screenHeight;
		// Setting transform.parent keeps the world pose, so the local rotation is saved and put
		// back to stay aligned with the camera.
		Quaternion localRotation = distortionPlane.transform.localRotation;
		distortionPlane.transform.parent = distortionCamera.transform;
		distortionPlane.transform.localRotation = localRotation;
		int x = 0;
		Vector3 localPosition = distortionPlane.transform.localPosition;
		localPosition.x = x;
		distortionPlane.transform.localPosition = localPosition;
		int y = 0;
		localPosition = distortionPlane.transform.localPosition;
		localPosition.y = y;
		distortionPlane.transform.localPosition = localPosition;
		localPosition = distortionPlane.transform.localPosition;
		localPosition.z = distance;
		distortionPlane.transform.localPosition = localPosition;
		Vector3 localScale = distortionPlane.transform.localScale;
		// The size is scaled by 0.11 per axis; for a 10-unit mesh that covers 1.1 times the view.
		localScale.x = this.nearClippingPlaneWidth * 0.11f;
		distortionPlane.transform.localScale = localScale;
		localScale = distortionPlane.transform.localScale;
		localScale.z = this.nearClippingPlaneHeight * 0.11f;
		distortionPlane.transform.localScale = localScale;
		// The far plane becomes 1.2 times near (0.3 gives 0.36), just past the plane at 1.1 times
		// near, so this camera renders only a thin slab around it.
		distortionCamera.farClipPlane = distortionCamera.nearClipPlane + ((distance - distortionCamera.nearClipPlane) * 2);
	}

	private void UpdateCameraData()
	{
		WaterDistortionCameraManager manager = this;
		this.currentCamera = k.cameraManager.GetCurrentCamera();
		// Position plus twice the last frame's motion: previous y 1 and current y 0.5 give y -0.5,
		// so the camera counts as below before it crosses the surface.
		if (((Vector3)this.previousCameraPosition != Vector3.zero)) this.extrapolatedCameraPosition = (this.currentCamera.transform.position - this.previousCameraPosition) * 2f + this.currentCamera.transform.position; else this.extrapolatedCameraPosition = this.currentCamera.transform.position;
		// Red shows the extrapolated offset and yellow the last frame's motion in the Scene view.
		Debug.DrawLine(this.extrapolatedCameraPosition, this.currentCamera.transform.position, Color.red);
		Debug.DrawLine(this.previousCameraPosition, this.currentCamera.transform.position, Color.yellow);
		if (((bool)this.surfacePlane))
		{
			// Being exactly at surface height counts as below.
			if ((this.extrapolatedCameraPosition.y <= this.surfacePlane.transform.position.y)) this.activeCameraIsBelow = true; else this.activeCameraIsBelow = false;
			if ((((bool)this.currentCamera) && this.IsDistortedCamera(this.currentCamera)))
			{
				float normalizedCameraDepth = Mathf.Abs(this.extrapolatedCameraPosition.y - this.surfacePlane.transform.position.y);
				// The near clip plane is kept no farther than the surface, with a floor of 0.01:
				// original 0.3 and 0.1 from the surface give 0.1, and 0.005 gives 0.01; farther
				// away the original value is restored.
				if ((normalizedCameraDepth < this.currentCamera.GetOriginals().nearClipPlane)) ((Camera)this.currentCamera.GetComponent<Camera>()).nearClipPlane = Mathf.Max(normalizedCameraDepth, 0.01f); else ((Camera)this.currentCamera.GetComponent<Camera>()).nearClipPlane = Mathf.Max(this.currentCamera.GetOriginals().nearClipPlane, 0.01f);
				WaterDistortionCameraData currentData = manager.GetCameraData(this.currentCamera);
				// With no matching group, currentFog keeps its earlier value.
				if (currentData != null) if ((this.activeCameraIsBelow)) this.currentFog = currentData.fogBelow; else this.currentFog = currentData.fogAbove;
				// Fog is written only outside transitions; during one, UpdateTransition hands
				// currentFog to the interpolated camera.
				if ((this.currentTransition == null && ((bool)this.currentCamera) && (this.currentFog != null)))
				{
					this.currentCamera.fogSettings.overrideRenderSettings = true;
					this.currentCamera.fogSettings.fog = true;
					this.currentCamera.fogSettings.fogDensity = this.currentFog.fogDensity;
					this.currentCamera.fogSettings.fogColor = this.currentFog.fogColor;
					this.currentCamera.fogSettings.linearFogStart = this.currentFog.linearFogStart;
					this.currentCamera.fogSettings.linearFogEnd = this.currentFog.linearFogEnd;
				}

			}

		}
		else
		{
			// Without a surface plane the camera counts as below, so only IsDistortedCamera
			// decides.
			this.activeCameraIsBelow = true;
		}

		// Stored for the next frame's extrapolation.
		this.previousCameraPosition = this.currentCamera.transform.position;
	}

	private WaterDistortionCameraData GetCameraData(kCameraControl camera)
	{
		int i = 0;
		for (i = 0; i < this.cameraData.Length; i++)
		{
			WaterDistortionCameraData data = this.cameraData[i];
			// Groups are checked in array order, so a group with an empty camera list ends the
			// search and should come last.
			if ((this.IsCameraInArray(camera, data.cameras) || data.cameras.Length == 0))
			{
				return data;
			}

		}

		return null;
	}

	public virtual bool IsDistortedCamera(kCameraControl currentCamera)
	{
		int i = 0;
		for (i = 0; i < this.cameraData.Length; i++)
		{
			bool culledByCamera = new bool();
			// The test checks whether the camera's culling mask includes the surface plane's
			// layer, or the distortion plane's layer when there is no surface plane, and passes
			// when neither is set.
			if (((bool)this.surfacePlane)) culledByCamera = k.cameraManager.IsLayerOnLayerMask(this.surfacePlane.layer, currentCamera.GetComponent<Camera>().cullingMask); else if (((bool)this.distortionPlane)) culledByCamera = k.cameraManager.IsLayerOnLayerMask(this.distortionPlane.layer, currentCamera.GetComponent<Camera>().cullingMask); else culledByCamera = true;
			// Unlike GetCameraData, a group with no cameras never matches here.
			if ((this.IsCameraInArray(currentCamera, this.cameraData[i].cameras)))
			{
				if (culledByCamera)
				{
					return true;
				}

			}

		}

		return false;
	}

	public virtual bool IsCameraInArray(kCameraControl camera, kCameraControl[] array)
	{
		int j = 0;
		// Compares with ==, which for Unity objects treats destroyed objects as null.
		for (j = 0; j < array.Length; j++) if ((camera == array[j])) return true;
		return false;
	}

}
