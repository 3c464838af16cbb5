/*
 * A Unity camera component that watches its Camera and its own settings (field of view,
 * orthographic size, culling mask, rendering path, background texture, fog, shadow distance) and
 * pushes each change on to QualitySettings, RenderSettings or the anaglyph left and right cameras.
 * Awake takes two snapshots of the camera: originals, which Update keeps in step with lasting
 * edits and ResetCamera restores, and permanentOriginals, which changes only on explicit request.
 * Update finds changes by polling each frame against the last* fields. The render callbacks swap
 * this camera's fog into RenderSettings around its own render, draw an optional clear-alpha quad
 * and run an optional contrast pass. Separate helpers compute a yaw offset from a side window and
 * handle zoom overflow events.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

using Random = UnityEngine.Random;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/CameraControl")]
[RequireComponent(typeof(GUILayer))]
[RequireComponent(typeof(Camera))]
public class kCameraControl : kModifiedInput
{
	/// <summary>
	/// Its eyeDistance and focalPointDistance are saved into the originals records and restored
	/// from them, together with the camera fields.
	/// </summary>
	public AnaglyphStruct anaglyphSettings = new AnaglyphStruct();

	/// <summary>
	/// OnPreRender blits this texture to the active render target before the scene is drawn. When
	/// this is the anaglyph reference camera, Update passes a new texture on to the anaglyph.
	/// </summary>
	public Texture2D backgroundTexture;
	public bool customChange;
	public bool freezed;
    public Color fadingColor = Color.black;
    public FadingMethod fadingMethod = FadingMethod.None;
    public float fadingSpeed = 1.0f;
    public Texture2D fadingTexture;
    public FlyingInterpolation flyingInterpolation = FlyingInterpolation.Linear;
    public FlyingMethod flyingMethod = FlyingMethod.LookAtTarget;
    public bool flyingReversed;
    public float flyingSpeed = 10;
    public FlyingThresholdStruct flyingThreshold = new FlyingThresholdStruct();
    public FogStruct fogSettings = new FogStruct();
    public bool resetOnChange = true;
    public float shadowDistance = 300.0f;
    public Transform target;

    public bool looksAtTargetInEditorMode = true;

    [HideInInspector]
    public Vector3 directionUp = Vector3.up;

	protected Material anaglyphMaterial;

    protected Material contrastMaterial;

    protected Material fadingMaterial;

    /// <summary>
    /// A small set kept as an array. AddFlag skips duplicates, RemoveFlag drops every match, and
    /// HasFlag scans it linearly.
    /// </summary>
    protected CameraFlag[] flags = new CameraFlag[0];

	/// <summary>
	/// Restored by ResetCamera. Update writes field of view, orthographic size, culling mask and
	/// shadow distance into it when they change outside a flight, so those edits survive a reset.
	/// </summary>
	protected CameraOriginalsStruct originals = new CameraOriginalsStruct();

	/// <summary>
	/// Changed only by Awake, UpdateCameraPermanentOriginals and SetPermanentOriginals.
	/// OnSetAnaglyph reads its field of view back when anaglyph is switched off in VR-visible mode.
	/// </summary>
	protected CameraOriginalsStruct permanentOriginals = new CameraOriginalsStruct();

	protected bool isFlying,isFading,isClearAlpha;

    /// <summary>
    /// The last* fields hold what Update saw on the previous frame. A difference from the live
    /// value is what triggers the propagation in Update.
    /// </summary>
    protected int lastCullingMask;

    protected float lastFieldOfView;

    protected RenderingPath lastRenderingPath;

    protected float lastOrthographicSize;

    protected Texture2D lastBackgroundTexture;

    protected FogStruct lastFogSettings = new FogStruct();

    protected float lastShadowDistance = 300.0f;

    protected Quaternion lastRotation = Quaternion.identity;

    protected bool clickOrTouch;

    protected bool freeInput;

    /// <summary>
    /// overflowTriggerScale is the share of the current zoom range that the zoom must pass beyond a
    /// limit for overflowProgress to reach 1. zoomRangeEpsilon is the share of the original range
    /// that counts as "at the limit".
    /// </summary>
    protected float currentFullDistance,overflowTriggerScale = 0.3f,zoomRangeEpsilon = 0.02f;

    /// <summary>
    /// Becomes true once the zoom rests at a limit without click or touch. The overflow events fire
    /// only while it is true.
    /// </summary>
    protected bool overflowReady;
    protected float overflowProgress;
    protected GameObject overflowMinEvent;
    protected GameObject overflowMaxEvent;
    protected Transform cameraInputTransform;
    protected bool usingCameraInputTransform;
    protected bool forceUsingCameraInputTransform;
    protected Transform unconstrainedTransform;
    /// <summary>
    /// GetFieldOfView, GetOriginalFieldOfView and OnSetAnaglyph use this in place of the camera's
    /// own field of view when VR applies.
    /// </summary>
    protected float vrFieldOfView;
    protected Material mat;
    protected CameraViewStruct cameraViewPortrait,cameraViewLandscape;
    protected float viewSize = 1;
    /// <summary>
    /// Set in Awake and reset from originals in ResetCamera. GetCurrentPosition and
    /// GetCurrentRotation return these values, not the live transform.
    /// </summary>
    protected Vector3 currentPosition;
    protected Quaternion currentRotation;
    /// <summary>
    /// OnPreRender stores the scene's RenderSettings fog here so that OnPostRender can put it back
    /// after this camera renders.
    /// </summary>
    protected bool globalFog;
    protected Color globalFogColor = new Color(0.5f, 0.5f, 0.5f);
    protected FogMode globalFogMode = FogMode.ExponentialSquared;
    protected float globalFogDensity = 0.01f;
    protected float globalLinearFogStart;
    protected float globalLinearFogEnd = 300.0f;
    /// <summary>
    /// The window whose width and side of the screen set the yaw in cameraAngleOffsetDesiredEuler.
    /// cameraAngleOffsetEuler eases toward that yaw.
    /// </summary>
    protected kCustomWindow cameraAngleOffsetWindow;
    protected Rect cameraAngleOffsetWindowRect;
    protected Vector3 cameraAngleOffsetDesiredEuler;
    protected Vector3 cameraAngleOffsetEuler;
    protected bool toggleOffsetByWindow;
    protected float cameraAngleOffsetDirection;

	public override void Awake()
	{
		this.lastFieldOfView = base.GetComponent<Camera>().fieldOfView;
		this.lastRenderingPath = base.GetComponent<Camera>().actualRenderingPath;
		this.lastOrthographicSize = base.GetComponent<Camera>().orthographicSize;
		this.lastCullingMask = base.GetComponent<Camera>().cullingMask;
		this.lastBackgroundTexture = this.backgroundTexture;
		this.lastShadowDistance = this.shadowDistance;
		// Taken before the fallback below can change fogSettings, so any field that the fallback
		// changes differs from this snapshot.
		this.UpdateFogSettings();
        if (k.anaglyph)
            k.anaglyph.SetFocalPointDistance(this);
		// If the component does not override fog yet, it adopts the scene's current RenderSettings
		// fog and turns override on. Later fog restores and per-render swaps then carry the
		// scene's values.
		if (!this.fogSettings.overrideRenderSettings)
		{
			this.fogSettings.overrideRenderSettings = true;
			this.fogSettings.fog = RenderSettings.fog;
			this.fogSettings.fogColor = RenderSettings.fogColor;
			this.fogSettings.fogMode = RenderSettings.fogMode;
			this.fogSettings.fogDensity = RenderSettings.fogDensity;
			this.fogSettings.linearFogStart = RenderSettings.fogStartDistance;
			this.fogSettings.linearFogEnd = RenderSettings.fogEndDistance;
		}
		// Both records start from the same state. originals then follows lasting edits, while
		// permanentOriginals stays fixed until it is updated explicitly.
		this.StoreCameraOriginals(this.originals);
		this.StoreCameraOriginals(this.permanentOriginals);
		if (this.target)
		{
			this.StoreTargetOriginals(this.originals);
			this.StoreTargetOriginals(this.permanentOriginals);
		}
		// Clears both Unity's axes and the base class's axes, so no input held from before starts
		// moving the camera.
		UnityEngine.Input.ResetInputAxes();
		base.ResetInputAxes();
		// Stops physics from rotating the camera when a Rigidbody is attached.
		if (base.GetComponent<Rigidbody>())
			base.GetComponent<Rigidbody>().freezeRotation = true;
		// The component and its Camera start off. Nothing updates or renders until
		// SetEnabled(true) turns both on.
		base.enabled = false;
		base.GetComponent<Camera>().enabled = false;
        if (k.cameraManager != null)
            this.unconstrainedTransform = k.cameraManager.GetUnconstrainedTransform();
		this.currentPosition = base.transform.position;
		this.currentRotation = base.transform.rotation;
	}

	/// <summary>
	/// After this copy, Update's CompareTo sees no change until fogSettings is edited again.
	/// </summary>
	public override void UpdateFogSettings()
	{
		fogSettings.CopyTo(this.lastFogSettings);
	}

	/// <summary>
	/// Pushes fog into RenderSettings only when override is on. Otherwise the scene fog is left
	/// alone.
	/// </summary>
	public override void UseFogSettings()
	{
		if ((bool)this.fogSettings.overrideRenderSettings)
		{
			this.fogSettings.SetRenderSettings();
		}
	}

	/// <summary>
	/// The materials are created only when kService.anaglyph is present. Otherwise they stay null,
	/// and OnPostRender and OnRenderImage skip the passes that need them.
	/// </summary>
	public override void Start()
	{
        if (typeof(kService) != null && kService.anaglyph)
		{
			this.anaglyphMaterial = kService.anaglyph.GetMaterial();
			this.contrastMaterial = kService.contrast.GetMaterial();
			this.fadingMaterial = new Material(Shader.Find(kConstants.SHADER_CLEARALPHA));
		}
	}

	public override void SetPosition(Vector3 position)
	{
		base.transform.position = position;
	}

	public override float GetZoom()
	{
		return 0;
    }

	public override void SetZoom(float _zoom)
	{
    }

	/// <summary>
	/// Changes are found by polling once per frame and comparing with the last* fields, not through
	/// events.
	/// </summary>
	public override void Update()
	{
        // The loader material is loaded once, only for the object with the loader camera name.
        // OnPreRender then uses it for the background blit.
        if (kUtils.StringsEqual(base.gameObject.name, kConstants.LOADER_CAMERA_OBJECT) && this.mat == null)
        {
            this.mat = (Material)Resources.Load("Materials/loaderCameraMaterial", typeof(Material));
        }
        // The input transform is used when VR is visible and the anaglyph is active, or whenever
        // SetForceUsingCameraInputTransform(true) was called.
        if (k.globals != null && k.anaglyph != null)
        {
            this.usingCameraInputTransform = kGlobals.vrVisible && k.anaglyph.activated;
            if (forceUsingCameraInputTransform)
                this.usingCameraInputTransform = true;
        }
		// While flying, these three properties are not compared and their last* values are not
		// updated. The first Update after SetFlying(false) therefore sees the value the flight
		// ended with and stores it into originals, unless a zoomable flag blocks that.
		if (!this.isFlying)
		{
			if (this.lastFieldOfView != base.GetComponent<Camera>().fieldOfView)
			{
                // The change is mirrored to the left and right eye cameras only when the anaglyph
                // is active and this camera is its reference camera.
                if (typeof(kService) != null && kService.anaglyph && kService.anaglyph.activated && kService.anaglyph.GetReferenceCamera() == this)
				{
                    kService.anaglyph.GetLeftCamera().fieldOfView = base.GetComponent<Camera>().fieldOfView;
                    kService.anaglyph.GetRightCamera().fieldOfView = base.GetComponent<Camera>().fieldOfView;
				}
				// A zoom on a FieldOfViewZoomable camera is treated as temporary and kept out of
				// originals, so ResetCamera returns to the field of view from before the zoom.
				if (!this.HasFlag(CameraFlag.FieldOfViewZoomable))
				{
					this.originals.fieldOfView = base.GetComponent<Camera>().fieldOfView;
				}
				this.lastFieldOfView = base.GetComponent<Camera>().fieldOfView;
			}
			if (this.lastOrthographicSize != base.GetComponent<Camera>().orthographicSize)
			{
				if (!this.HasFlag(CameraFlag.OrthographicZoomable))
				{
					this.originals.orthographicSize = base.GetComponent<Camera>().orthographicSize;
				}
				this.lastOrthographicSize = base.GetComponent<Camera>().orthographicSize;
			}
			if (this.lastCullingMask != base.GetComponent<Camera>().cullingMask)
			{
                if (typeof(kService) != null && kService.anaglyph && kService.anaglyph.activated && kService.anaglyph.GetReferenceCamera() == this)
				{
                    kService.anaglyph.GetLeftCamera().cullingMask = base.GetComponent<Camera>().cullingMask;
                    kService.anaglyph.GetRightCamera().cullingMask = base.GetComponent<Camera>().cullingMask;
				}
				// No flag applies here: every culling mask change seen outside a flight becomes
				// the new original.
				this.originals.cullingMask = base.GetComponent<Camera>().cullingMask;
				this.lastCullingMask = base.GetComponent<Camera>().cullingMask;
			}
		}
		// The rendering path is compared even during a flight.
		if (this.lastRenderingPath != base.GetComponent<Camera>().renderingPath)
		{
            if (typeof(kService) != null && kService.anaglyph && kService.anaglyph.activated && kService.anaglyph.GetReferenceCamera() == this)
			{
                kService.anaglyph.GetLeftCamera().renderingPath = base.GetComponent<Camera>().renderingPath;
                kService.anaglyph.GetRightCamera().renderingPath = base.GetComponent<Camera>().renderingPath;
			}
			this.lastRenderingPath = base.GetComponent<Camera>().renderingPath;
		}
		if (this.lastBackgroundTexture != this.backgroundTexture)
		{
            if (typeof(kService) != null && kService.anaglyph && kService.anaglyph.activated && kService.anaglyph.GetReferenceCamera() == this)
				kService.anaglyph.SetBackgroundTexture(this.backgroundTexture);
			this.lastBackgroundTexture = this.backgroundTexture;
		}
		// A fog edit refreshes the snapshot first, so the next frame sees no change, and then
		// applies the fog to RenderSettings.
		if (!this.lastFogSettings.CompareTo(this.fogSettings))
		{
			this.UpdateFogSettings();
			this.UseFogSettings();
		}
		// lastShadowDistance updates even during a flight. A change made while flying reaches
		// QualitySettings but never reaches originals.
		if (this.lastShadowDistance != this.shadowDistance)
		{
			this.lastShadowDistance = this.shadowDistance;
			this.SetShadowDistance(this.shadowDistance);
			if (!this.isFlying)
			{
				this.originals.shadowDistance = this.shadowDistance;
			}
		}
        // The window-driven yaw offset is recomputed only outside VR.
        if (!kGlobals.vr)
            this.UpdateCameraAngleOffset();
	}

	public override void SetCameraAngleOffsetWindow(kCustomWindow _cameraAngleOffsetWindow)
	{
		cameraAngleOffsetWindow = _cameraAngleOffsetWindow;
	}

	public override Vector3 GetCameraAngleOffsetDesiredEuler()
	{
		return cameraAngleOffsetDesiredEuler;
	}

	public override Vector3 GetCameraAngleOffsetEuler()
	{
		return cameraAngleOffsetEuler;
	}

	/// <summary>
	/// Skipped while flying, so the offset does not fight the flight's rotation.
	/// </summary>
	public override void ApplyCameraAngleOffset()
	{
		if (!isFlying)
			ApplyCameraAngleOffset(cameraAngleOffsetEuler);
	}

	/// <summary>
	/// With no window set, UpdateCameraAngleOffset does nothing until SetCameraAngleOffsetWindow is
	/// called again.
	/// </summary>
	public override void ResetCameraAngleOffset()
	{
		cameraAngleOffsetWindow = null;
		cameraAngleOffsetEuler = Vector3.zero;
		cameraAngleOffsetDesiredEuler = Vector3.zero;
	}

	/// <summary>
	/// The offset is multiplied on the right, so it turns the camera about its local axes. Each
	/// call adds the offset again on top of the current rotation.
	/// </summary>
	public override void ApplyCameraAngleOffset(Vector3 _cameraAngleOffsetEuler)
	{
		this.transform.rotation = this.transform.rotation*Quaternion.Euler(_cameraAngleOffsetEuler);
	}

	public override void UpdateCameraAngleOffset()
	{
		UpdateCameraAngleOffset(true);
	}

	/// <summary>
	/// Yaw comes from the share of the screen that the window covers, scaled by the field of view.
	/// Example: fov 60, Screen.width 1000, window 200 wide on the right gives 60/1000*200*1*0.75 =
	/// 9 degrees. With interpolation, each frame moves Time.deltaTime*10 of the remaining gap,
	/// about 17% at 60 fps.
	/// </summary>
	public override void UpdateCameraAngleOffset(bool interpolate)
	{
		if (this.cameraAngleOffsetWindow)
		{
			this.cameraAngleOffsetWindowRect = this.cameraAngleOffsetWindow.GetWindowRect();
			// When toggling by window, a disabled window counts as zero width, so the desired yaw
			// becomes 0 and the offset eases back.
			if (this.toggleOffsetByWindow)
            {
				if (this.cameraAngleOffsetWindow.enabled)
					this.cameraAngleOffsetWindowRect = this.cameraAngleOffsetWindow.GetWindowRect();
				else
				{
					this.cameraAngleOffsetWindowRect.x = 0;
					this.cameraAngleOffsetWindowRect.width = 0;
					this.cameraAngleOffsetDesiredEuler.y = 0;
				}
			}
			// Compares the window centre (x plus half the width) with the screen centre. A window
			// left of centre turns the camera left (-1), and anything else turns it right.
			if ((this.cameraAngleOffsetWindowRect.x + this.cameraAngleOffsetWindowRect.width*0.5f) < Screen.width*0.5f)
				this.cameraAngleOffsetDirection = -1;
			else
				this.cameraAngleOffsetDirection = 1;
            this.cameraAngleOffsetDesiredEuler.y = this.GetComponent<Camera>().fieldOfView/Screen.width*this.cameraAngleOffsetWindowRect.width*this.cameraAngleOffsetDirection*0.75f;
			if (interpolate)
				this.cameraAngleOffsetEuler = Vector3.Lerp(this.cameraAngleOffsetEuler, this.cameraAngleOffsetDesiredEuler, Time.deltaTime*10);
			else
				this.cameraAngleOffsetEuler = this.cameraAngleOffsetDesiredEuler;

		}
	}

	/// <summary>
	/// Fire1 pitches and yaws the input transform and Fire2 rolls it. Horizontal input is scaled by
	/// 180/Screen.width and vertical by -90/Screen.height, so an axis value equal to the full
	/// screen width gives 180 degrees of yaw.
	/// </summary>
	public override void UpdateCameraInputTransform()
	{
		if (this.cameraInputTransform != null)
		{
			if (Input.GetButton("Fire1"))
			{
				this.cameraInputTransform.Rotate(new Vector3(GetInputAxisY()*-1/Screen.height*90, GetInputAxisX()/Screen.width*180, 0), Space.Self);
			}
			if (Input.GetButton("Fire2"))
			{
				this.cameraInputTransform.Rotate(new Vector3(0, 0, GetInputAxisX()/Screen.width*180), Space.Self);
			}
			// After any drag the z euler angle is forced to 0, keeping the input transform free of
			// roll.
			if (Input.GetButton("Fire1") || Input.GetButton("Fire2"))
			{
				Vector3 eulerAngles = this.cameraInputTransform.eulerAngles;
				eulerAngles.z = 0;
				this.cameraInputTransform.eulerAngles = eulerAngles;
			}
			// Fetched lazily because k.cameraManager may not have been available in Awake.
			if (this.unconstrainedTransform == null)
                this.unconstrainedTransform = k.cameraManager.GetUnconstrainedTransform();
		}
	}

	/// <summary>
	/// Stops any flight or fade and clears input before restoring, so the restored pose is not
	/// moved again by leftover input. The current position and rotation are taken from originals,
	/// not from the transform.
	/// </summary>
	public override void ResetCamera()
	{
		this.isFlying = false;
		this.isFading = false;
		UnityEngine.Input.ResetInputAxes();
		base.ResetInputAxes();
		this.RestoreCameraOriginals(this.originals);
		if (this.target)
			this.RestoreTargetOriginals(this.originals);
		this.currentPosition = this.originals.cameraTransform.position;
		this.currentRotation = this.originals.cameraTransform.rotation;
	}

	/// <summary>
	/// Turning on attaches the active anaglyph and applies the shadow distance again. Turning off
	/// detaches it and calls ResetCamera, so any move or zoom made while on is undone.
	/// </summary>
	public override void SetEnabled(bool _enabled)
	{
		base.SetEnabled(_enabled);
		base.GetComponent<Camera>().enabled = _enabled;
		if ((bool)this.enabled)
		{
            if (typeof(kService) != null && kService.anaglyph && kService.anaglyph.activated)
                kService.anaglyph.AttachToCamera(this, true);
            this.SetShadowDistance(this.shadowDistance);
		}
        else
        {
            if (typeof(kService) != null && kService.anaglyph && kService.anaglyph.activated)
                kService.anaglyph.DetachFromCamera(true);
            this.ResetCamera();
        }
    }

	public override bool IsEnabled()
	{
		return this.enabled&&this.GetComponent<Camera>().enabled;
	}

	public override void SetCameraViewPortrait(CameraViewStruct cameraViewStruct)
	{
		this.cameraViewPortrait = new CameraViewStruct(cameraViewStruct);
	}

	public override void SetCameraViewLandscape(CameraViewStruct cameraViewStruct)
	{
		this.cameraViewLandscape = new CameraViewStruct(cameraViewStruct);
	}

	/// <summary>
	/// Does nothing until SetCameraViewPortrait has supplied a view.
	/// </summary>
	public override void ApplyCameraViewPortrait()
	{
		if (!(bool)RuntimeServices.EqualityOperator(this.cameraViewPortrait, null))
		{
			this.cameraViewPortrait.Apply();
		}
	}

	public override void ApplyCameraViewLandscape()
	{
		if (!(bool)RuntimeServices.EqualityOperator(this.cameraViewLandscape, null))
		{
			this.cameraViewLandscape.Apply();
		}
	}

	public override void SetFlying(bool flying)
	{
		this.isFlying = flying;
	}

	public override bool IsFlying()
	{
		return this.isFlying;
	}

	public override void SetFading(bool fading)
	{
		this.isFading = fading;
	}

	public override bool IsFading()
	{
		return this.isFading;
	}

	public override void SetClearAlpha(bool clear)
	{
		this.isClearAlpha = clear;
	}

	public override bool IsClearAlpha()
	{
		return this.isClearAlpha;
	}

	public override Vector3 GetCurrentPosition()
	{
		return this.currentPosition;
	}

	public override Quaternion GetCurrentRotation()
	{
		return this.currentRotation;
    }

	public override float GetViewSize()
	{
		return viewSize;
    }

	public override void SetViewSize(float _viewSize)
	{
		viewSize = _viewSize;
	}

	public override void SetOriginals(CameraOriginalsStruct _originals)
	{
		this.originals = new CameraOriginalsStruct(_originals);
	}

	public override CameraOriginalsStruct GetOriginals()
	{
		return this.originals;
	}

	/// <summary>
	/// In VR the stored vrFieldOfView is returned in place of the camera's value.
	/// </summary>
	public override float GetFieldOfView()
	{
		return !kGlobals.vr ? base.GetComponent<Camera>().fieldOfView : vrFieldOfView;
    }

	public override float GetOriginalFieldOfView()
	{
		return !kGlobals.vr ? this.originals.fieldOfView : vrFieldOfView;
	}

	public override Vector3 GetOriginalPosition()
	{
		return this.originals.cameraTransform.position;
	}

	public override Quaternion GetOriginalRotation()
	{
		return this.originals.cameraTransform.rotation;
	}

	public override float GetOriginalOrthographicSize()
	{
		return this.originals.orthographicSize;
	}

	/// <summary>
	/// A perspective camera returns half the frustum height at the target distance, or at the far
	/// plane when there is no target. Example: fov 60 at distance 10 gives 2*tan(30°)*10 ≈ 11.55,
	/// so the result is ≈ 5.77.
	/// </summary>
	public override float GetOrthographicSize()
	{
		float result;
		if (base.GetComponent<Camera>().orthographic)
		{
			result = base.GetComponent<Camera>().orthographicSize;
		}
		else
		{
			float viewDistance;
			viewDistance = ((!(bool)this.target) ? base.GetComponent<Camera>().farClipPlane : Vector3.Distance(this.transform.position, this.target.position));
			float viewHeightPerDistance = (float)(2*Mathf.Tan(base.GetComponent<Camera>().fieldOfView*0.5f*3.141593f/180));
			float viewHeight = viewHeightPerDistance*viewDistance;
			result = (float)(viewHeight*0.5);
		}
		return result;
	}

	public override Vector3 GetOriginalTargetPosition()
	{
		return this.originals.targetTransform.position;
	}

	public override void SetPermanentOriginals(CameraOriginalsStruct _originals)
	{
		this.permanentOriginals = new CameraOriginalsStruct(_originals);
	}

	public override CameraOriginalsStruct GetPermanentOriginals()
	{
		return this.permanentOriginals;
	}

	/// <summary>
	/// Returns the index of the lowest set bit of the culling mask, or -1 when the mask is 0.
	/// Example: mask 12 (binary 1100) gives 2, and Everything (-1) gives 0.
	/// </summary>
	public override int GetFirstCullingLayer()
	{
		int firstLayer = -1;
		for (int i = 0; i < 32; i++)
		{
			if (((base.GetComponent<Camera>().cullingMask >> i) & 1) == 1)
			{
				firstLayer = i;
				break;
			}
		}
		return firstLayer;
	}

	public override Vector3 GetUpdatedPosition()
	{
		return this.transform.position;
	}

	public override Quaternion GetUpdatedRotation()
	{
		return this.transform.rotation;
	}

	/// <summary>
	/// The "updated" originals are the same as the stored originals for this camera.
	/// </summary>
	public override Vector3 GetUpdatedOriginalPosition()
	{
		return this.GetOriginalPosition();
	}

	public override Quaternion GetUpdatedOriginalRotation()
	{
		return this.GetOriginalRotation();
	}

	public override Transform GetUnconstrainedTransform()
	{
		if (this.unconstrainedTransform == null)
            this.unconstrainedTransform = k.cameraManager.GetUnconstrainedTransform();
		return this.unconstrainedTransform;
	}

	public override void UpdateCameraPermanentOriginals()
	{
		this.StoreCameraOriginals(this.permanentOriginals);
	}

	public override void UpdateCameraOriginals()
	{
		this.StoreCameraOriginals(this.originals);
	}

	public override void UpdateTargetOriginals()
	{
		this.StoreTargetOriginals(this.originals);
	}

	public override void UpdateDesiredVariables()
	{
	}

	/// <summary>
	/// In VR, ContinuousUpdate counts as set even when it is not in the array.
	/// </summary>
	public override bool HasFlag(CameraFlag flag)
	{
		if (kGlobals.vr && flag == CameraFlag.ContinuousUpdate)
		{
			return true;
		}
		for (int i = 0; i < this.flags.Length; i++)
		{
			if (this.flags[i] == flag)
			{
				return true;
			}
		}
		return false;
	}

	public override string GetName()
	{
		return this.gameObject.name;
	}

    /// <summary>
    /// Copies each camera field and each fog field into the given record and leaves the target part
    /// alone. The record takes the live values at the time of the call.
    /// </summary>
    protected override void StoreCameraOriginals(CameraOriginalsStruct @struct)
	{
		@struct.SetCameraTransform(this.transform);
		@struct.fieldOfView = base.GetComponent<Camera>().fieldOfView;
		@struct.orthographicSize = base.GetComponent<Camera>().orthographicSize;
		@struct.cullingMask = base.GetComponent<Camera>().cullingMask;
		@struct.shadowDistance = this.shadowDistance;
		@struct.eyeDistance = this.anaglyphSettings.eyeDistance;
		@struct.focalPointDistance = this.anaglyphSettings.focalPointDistance;
		@struct.nearClipPlane = base.GetComponent<Camera>().nearClipPlane;
		@struct.farClipPlane = base.GetComponent<Camera>().farClipPlane;
		@struct.fogSettings.overrideRenderSettings = this.fogSettings.overrideRenderSettings;
		@struct.fogSettings.fog = this.fogSettings.fog;
		@struct.fogSettings.fogColor = this.fogSettings.fogColor;
		@struct.fogSettings.fogDensity = this.fogSettings.fogDensity;
		@struct.fogSettings.fogMode = this.fogSettings.fogMode;
		@struct.fogSettings.linearFogStart = this.fogSettings.linearFogStart;
		@struct.fogSettings.linearFogEnd = this.fogSettings.linearFogEnd;
		@struct.projectionMatrix = base.GetComponent<Camera>().projectionMatrix;
	}

	/// <summary>
	/// Builds a new record from the live state, with the target part filled in when a target
	/// exists. Neither stored record is changed.
	/// </summary>
	public override CameraOriginalsStruct ReadCameraOriginals()
	{
		CameraOriginalsStruct result;
		CameraOriginalsStruct cameraOriginalsStruct = new CameraOriginalsStruct();
		this.StoreCameraOriginals(cameraOriginalsStruct);
		this.StoreTargetOriginals(cameraOriginalsStruct);
		result = cameraOriginalsStruct;
		return result;
	}

	/// <summary>
	/// Each transform value is written in world space and then in local space, so the local values
	/// written last are what hold if the parent has moved since the snapshot.
	/// </summary>
	protected override void RestoreCameraOriginals(CameraOriginalsStruct @struct)
	{
		this.transform.position = @struct.cameraTransform.position;
		this.transform.localPosition = @struct.cameraTransform.localPosition;
		this.transform.rotation = @struct.cameraTransform.rotation;
		this.transform.localRotation = @struct.cameraTransform.localRotation;
		this.transform.eulerAngles = @struct.cameraTransform.eulerAngles;
		this.transform.localEulerAngles = @struct.cameraTransform.localEulerAngles;
		this.transform.localScale = @struct.cameraTransform.localScale;
		base.GetComponent<Camera>().fieldOfView = @struct.fieldOfView;
		base.GetComponent<Camera>().orthographicSize = @struct.orthographicSize;
		this.shadowDistance = @struct.shadowDistance;
		this.anaglyphSettings.eyeDistance = @struct.eyeDistance;
		this.anaglyphSettings.focalPointDistance = @struct.focalPointDistance;
		base.GetComponent<Camera>().nearClipPlane = @struct.nearClipPlane;
		base.GetComponent<Camera>().farClipPlane = @struct.farClipPlane;
		this.fogSettings.overrideRenderSettings = @struct.fogSettings.overrideRenderSettings;
		this.fogSettings.fog = @struct.fogSettings.fog;
		this.fogSettings.fogColor = @struct.fogSettings.fogColor;
		this.fogSettings.fogDensity = @struct.fogSettings.fogDensity;
		this.fogSettings.fogMode = @struct.fogSettings.fogMode;
		this.fogSettings.linearFogStart = @struct.fogSettings.linearFogStart;
		this.fogSettings.linearFogEnd = @struct.fogSettings.linearFogEnd;
		base.GetComponent<Camera>().projectionMatrix = @struct.projectionMatrix;
		// This makes the camera derive its projection from the restored field of view,
		// orthographic size and clip planes again.
		base.GetComponent<Camera>().ResetProjectionMatrix();
	}

	protected override void StoreTargetOriginals(CameraOriginalsStruct @struct)
	{
		if ((bool)this.target)
		{
			@struct.SetTargetTransform(this.target);
		}
	}

	/// <summary>
	/// Writes the target transform back only when a target exists. World values come first and
	/// local values last, as in RestoreCameraOriginals.
	/// </summary>
	protected override void RestoreTargetOriginals(CameraOriginalsStruct @struct)
	{
		if ((bool)this.target)
		{
			this.target.position = @struct.targetTransform.position;
			this.target.localPosition = @struct.targetTransform.localPosition;
			this.target.rotation = @struct.targetTransform.rotation;
			this.target.localRotation = @struct.targetTransform.localRotation;
			this.target.eulerAngles = @struct.targetTransform.eulerAngles;
			this.target.localEulerAngles = @struct.targetTransform.localEulerAngles;
			this.target.localScale = @struct.targetTransform.localScale;
		}
	}

	protected override void ClearFlags()
	{
		this.flags = new CameraFlag[0];
	}

	/// <summary>
	/// Appends the flag only if it is not already present, so each flag appears at most once.
	/// </summary>
	protected override void AddFlag(CameraFlag flag)
	{
		if (!(bool)RuntimeServices.op_Member(flag, this.flags))
		{
			this.flags = (CameraFlag[])RuntimeServices.AddArrays(typeof(CameraFlag), this.flags, new CameraFlag[1] { flag });
		}
	}

	/// <summary>
	/// Rebuilds the array without every entry equal to the flag. If the flag is absent, the array
	/// is kept as it is.
	/// </summary>
	protected override void RemoveFlag(CameraFlag flag)
	{
		CameraFlag[] remainingFlags = this.flags;
		if ((bool)RuntimeServices.op_Member(flag, this.flags))
		{
			remainingFlags = new CameraFlag[0];
			for (int i = 0; i < this.flags.Length; i++)
			{
				if (flag != this.flags[i])
				{
					remainingFlags = (CameraFlag[])RuntimeServices.AddArrays(typeof(CameraFlag), remainingFlags, new CameraFlag[1] { this.flags[i] });
				}
			}
		}
		this.flags = new CameraFlag[0];
		this.flags = remainingFlags;
	}

	/// <summary>
	/// Scales the shadow distance by performance level and rounds up. Example: 300 gives 30 on Low,
	/// 100 on Medium and 300 on High. Without the performance service, or for another level,
	/// QualitySettings stays unchanged.
	/// </summary>
	protected override void SetShadowDistance(float shadowDistance)
	{
        if (typeof(kService) != null && kService.performance)
		{
            PerformanceLevel performanceLevel = kService.performance.level;

            if (performanceLevel == PerformanceLevel.Low)
				QualitySettings.shadowDistance = Mathf.Ceil(shadowDistance/10);
            else if (performanceLevel == PerformanceLevel.Medium)
				QualitySettings.shadowDistance = Mathf.Ceil(shadowDistance/3);
            else if (performanceLevel == PerformanceLevel.High)
				QualitySettings.shadowDistance = shadowDistance;
		}
	}

	public override void ResetZoomOverflow()
	{
		this.overflowReady = false;
	}

	/// <summary>
	/// A desiredOverflow of 0 means no overflow: readiness is cleared and 0 is returned. Near a
	/// limit, within zoomRangeEpsilon of the original range, the value eases toward that limit.
	/// Elsewhere it follows desiredDistance. Example: original range 0..100 makes any value above
	/// 98 count as at the maximum.
	/// </summary>
	public override float UpdateZoomOverflow(float desiredOverflow, float desiredDistance, float zoomMaximum, float zoomMinimum, float originalZoomMaximum, float originalZoomMinimum)
	{
		currentFullDistance = zoomMaximum-zoomMinimum;
		if (desiredOverflow != 0)
		{
			if (desiredOverflow >= zoomMaximum-zoomRangeEpsilon*(originalZoomMaximum-originalZoomMinimum))
			{
				// Readiness is granted only when no click or touch is active. On the first ready
				// frame the value snaps exactly to the limit.
				if (!clickOrTouch)
				{
					if (!overflowReady)
						desiredOverflow = zoomMaximum;
					overflowReady = true;
				}
				desiredOverflow = Mathf.Lerp(desiredOverflow, zoomMaximum, Time.deltaTime);
			}
			else if (desiredOverflow <= zoomMinimum+zoomRangeEpsilon*(originalZoomMaximum-originalZoomMinimum))
			{
				if (!clickOrTouch)
				{
					if (!overflowReady)
						desiredOverflow = zoomMinimum;
					overflowReady = true;
				}
				desiredOverflow = Mathf.Lerp(desiredOverflow, zoomMinimum, Time.deltaTime);
			}
			else
			{
				overflowReady = false;
				desiredOverflow = desiredDistance;
			}
			// Progress is the distance past the nearer limit, divided by 30% of the current range
			// and clamped to 0..1. Example: range 10..110 with overflow 125 gives (125-110)/30 =
			// 0.5.
			if (Mathf.Abs(desiredOverflow-zoomMinimum) < Mathf.Abs(desiredOverflow-zoomMaximum))
				overflowProgress = (zoomMinimum-desiredOverflow)/(currentFullDistance*overflowTriggerScale);
			else
				overflowProgress = (desiredOverflow-zoomMaximum)/(currentFullDistance*overflowTriggerScale);
			overflowProgress = Mathf.Clamp(overflowProgress, 0, 1);
			// Only when the value is fully past the limit and ready is it clamped back into range
			// and the matching event object sent StartEvent with arguments {true, null}. No
			// receiver is required.
			if (desiredOverflow < zoomMinimum && overflowProgress >= 1 && overflowReady)
			{
				desiredOverflow = Mathf.Clamp(desiredOverflow, zoomMinimum, zoomMaximum);
                if (overflowMinEvent != null)
                    overflowMinEvent.SendMessage("StartEvent", new object[]{true, null}, SendMessageOptions.DontRequireReceiver);
			}
			if (desiredOverflow > zoomMaximum && overflowProgress >= 1 && overflowReady)
			{
				desiredOverflow = Mathf.Clamp(desiredOverflow, zoomMinimum, zoomMaximum);
                if (overflowMaxEvent != null)
                    overflowMaxEvent.SendMessage("StartEvent", new object[]{true, null}, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
			ResetZoomOverflow();
		return desiredOverflow;
	}

	public override void SetOverflowMinEvent(GameObject _overflowMinEvent)
	{
		overflowMinEvent = _overflowMinEvent;
	}

	public override void SetOverflowMaxEvent(GameObject _overflowMaxEvent)
	{
		overflowMaxEvent = _overflowMaxEvent;
	}

	public override bool UsingCameraInputTransform()
	{
		return this.usingCameraInputTransform;
	}

	public override void SetForceUsingCameraInputTransform(bool _forceUsingCameraInputTransform)
	{
		this.forceUsingCameraInputTransform = _forceUsingCameraInputTransform;
	}

	public override void SetCameraInputTransform(Transform _cameraInputTransform)
	{
		this.cameraInputTransform = _cameraInputTransform;
	}

	public override Transform GetCameraInputTransform()
	{
		return cameraInputTransform;
	}

	/// <summary>
	/// Publishes this camera's view matrices as global shader matrices before culling, for shaders
	/// that read _Camera2World and _World2Camera.
	/// </summary>
	public override void OnPreCull()
	{
		Shader.SetGlobalMatrix("_Camera2World", GetComponent<Camera>().cameraToWorldMatrix);
		Shader.SetGlobalMatrix("_World2Camera", GetComponent<Camera>().worldToCameraMatrix);
	}

    /// <summary>
    /// The background is drawn first so the scene renders over it. The fog swap below saves the
    /// scene fog and applies this camera's fog for this render only.
    /// </summary>
    public override void OnPreRender()
	{
		if ((bool)this.backgroundTexture)
			if (this.mat != null)
				Graphics.Blit(this.backgroundTexture, RenderTexture.active, this.mat);
			else
				Graphics.Blit(this.backgroundTexture, RenderTexture.active);
        if (kGlobals.useLocalFogSettings && this.fogSettings.overrideRenderSettings && this.GetComponent<Camera>().enabled)
		{
			this.globalFog = RenderSettings.fog;
			this.globalFogColor = RenderSettings.fogColor;
			this.globalFogMode = RenderSettings.fogMode;
			this.globalFogDensity = RenderSettings.fogDensity;
			this.globalLinearFogStart = RenderSettings.fogStartDistance;
			this.globalLinearFogEnd = RenderSettings.fogEndDistance;
			RenderSettings.fog = this.fogSettings.fog;
			RenderSettings.fogColor = this.fogSettings.fogColor;
			RenderSettings.fogMode = this.fogSettings.fogMode;
			RenderSettings.fogDensity = this.fogSettings.fogDensity;
			RenderSettings.fogStartDistance = this.fogSettings.linearFogStart;
			RenderSettings.fogEndDistance = this.fogSettings.linearFogEnd;
		}
	}

	/// <summary>
	/// Draws a full-screen quad with the clear-alpha material, using normalised 0..1 orthographic
	/// coordinates at depth 0.1.
	/// </summary>
	public override void OnPostRender()
	{
		if (this.isClearAlpha && (bool)this.fadingMaterial)
		{
			GL.PushMatrix();
			GL.LoadOrtho();
			this.fadingMaterial.SetPass(0);
			GL.Begin(GL.QUADS);
			GL.Vertex3(0, 0, 0.1f);
			GL.Vertex3(1, 0, 0.1f);
			GL.Vertex3(1, 1, 0.1f);
			GL.Vertex3(0, 1, 0.1f);
			GL.End();
			GL.PopMatrix();
		}
        // The same condition as in OnPreRender, so the fog saved there is written back here. Both
        // checks must stay identical for the save and the restore to pair up.
        if (kGlobals.useLocalFogSettings && this.fogSettings.overrideRenderSettings && this.GetComponent<Camera>().enabled)
		{
			RenderSettings.fog = this.globalFog;
			RenderSettings.fogColor = this.globalFogColor;
			RenderSettings.fogMode = this.globalFogMode;
			RenderSettings.fogDensity = this.globalFogDensity;
			RenderSettings.fogStartDistance = this.globalLinearFogStart;
			RenderSettings.fogEndDistance = this.globalLinearFogEnd;
		}
	}

	/// <summary>
	/// Without the contrast pass the image is still copied, so the destination always receives the
	/// frame.
	/// </summary>
	public virtual void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (kGlobals.contrastVisible && (bool)this.contrastMaterial)
			Graphics.Blit(source, destination, this.contrastMaterial);
		else
			Graphics.Blit(source, destination);
	}

	/// <summary>
	/// params[0] holds a boxed bool that turns the anaglyph on or off.
	/// </summary>
	public override void OnSetAnaglyph(object[] @params)
	{
		bool anaglyphOn = RuntimeServices.UnboxBoolean(@params[0]);
        if (typeof(k) != null && k.anaglyph)
            if (anaglyphOn)
                k.anaglyph.AttachToCamera(this);
            else
                k.anaglyph.DetachFromCamera();
        // In VR-visible mode the field of view switches to vrFieldOfView when the anaglyph is on
        // and back to the permanent original when it is off. The value is also stored in originals
        // so that a later reset keeps it.
        if (kGlobals.vrVisible)
        {
            originals.fieldOfView = !anaglyphOn ? permanentOriginals.fieldOfView : vrFieldOfView;
            GetComponent<Camera>().fieldOfView = originals.fieldOfView;
        }
	}

	/// <summary>
	/// Applies the shadow distance again so the new level's divisor takes effect.
	/// </summary>
	public override void OnPerformanceLevelChanged(object[] @params)
	{
		this.SetShadowDistance(this.shadowDistance);
	}

	/// <summary>
	/// Applies a view only when both views are set. Width below height counts as portrait, and a
	/// square screen counts as landscape.
	/// </summary>
	public override void OnScreenOrientationChanged(object[] @params)
	{
		if (!(bool)RuntimeServices.EqualityOperator(this.cameraViewPortrait, null)&&!(bool)RuntimeServices.EqualityOperator(this.cameraViewLandscape, null))
		{
			if (Screen.width < Screen.height)
			{
				this.ApplyCameraViewPortrait();
			}
			else
			{
				this.ApplyCameraViewLandscape();
			}
		}
	}

	public override void Main()
	{
	}
}
