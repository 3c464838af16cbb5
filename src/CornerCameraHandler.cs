/*
 * Drives a set of picture-in-picture camera views during play. Each entry in cameras pairs host
 * cameras with a render camera, whose output goes either into a render texture shown by a GUI
 * texture or straight into a viewport rect. Update runs a fixed sequence each frame (visibility,
 * per-entry update, texture resize, transition, render-camera enabling, mode switch, viewport
 * placement) and then passes the resulting screen rect to k.windowManager.SetWindowRect.
 * Camera-change events record the from and to entries, and the transition step fades, swaps or
 * re-layers them as smoothTime advances. In edit mode only size and sizeVector are kept in step.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
[ExecuteInEditMode]
public class CornerCameraHandler  : MonoBehaviour {
	[System.NonSerialized]
	public static string version = "1.0.6";
	
	public bool visible = true;
	public Color borderColor = new Color(0.7764706f, 0.9019608f, 0.99607843f, 0.5f);
	public float borderSize = 2.0f;
	public Vector2 fixScreenSize = new Vector2(kConstants.DEFAULT_WINDOW_WIDTH,kConstants.DEFAULT_WINDOW_HEIGHT);
	
	public float size = 0.2f; //old
	
	public bool fixSize = false;
	public Vector2 sizeVector = new Vector2(0.2f, 0.2f);
	
	public Vector2 offsetVector = new Vector2(20, 10);
	
	public HorizontalAlign horizontalAlign = HorizontalAlign.Right;
	public VerticalAlign verticalAlign = VerticalAlign.Top;

	public CornerCameraClass[] cameras = new CornerCameraClass[1];
	
	[HideInInspector]
	public float defaultScreenRatio;
	[HideInInspector]
	public Vector2 pixelSizeVector = Vector2.zero;
	[HideInInspector]
	public Vector2 lastPixelSizeVector = Vector2.zero;
	[HideInInspector]
	public float fadingSpeed = 4.0f;
	[HideInInspector]
	public float MAX_ALPHA = 0.5f;
	
	/// <summary>
	/// OnBeforeCameraChange sets cameraInTransition; OnCameraChanged or the halfway swap clears it.
	/// onCameraTransitionEnd makes the next Update run SwitchCornerCamera exactly once.
	/// </summary>
	bool onCameraTransitionEnd = false;
	bool cameraInTransition = false;
		
	TransitionStruct currentTransition;
		
	private kCameraControl cameraFrom;
	private kCameraControl cameraTo;		
	private CameraChangeMethod changeMethod;
	private FlyingStruct flyingStruct;
	private FadingStruct fadingStruct;
			
	bool dragAndDropState = false;
	
	/// <summary>
	/// Edit-mode copies that let UpdateEditor tell whether size or sizeVector was changed in the
	/// inspector.
	/// </summary>
	float lastSize = 0;
	Vector2 lastSizeVector;

	CornerCameraClass cameraDataFrom;
	CornerCameraClass cameraDataTo;
	
	Vector2 originalSizeVector;
	
	/// <summary>
	/// Distinct render cameras, each listed once; renderCameraStates is rebuilt in parallel every
	/// frame.
	/// </summary>
	Camera[] renderCameras = new Camera[0];
	bool[] renderCameraStates = new bool[0];
	
	/// <summary>
	/// Screen rect of the last entry processed by UpdateRencerCameraViewPortRect, with y flipped to
	/// a top origin.
	/// </summary>
	Rect rect;
	
	[HideInInspector]
	public HorzAlign horzAlign = HorzAlign.Right;
	[HideInInspector]
	public VertAlign vertAlign = VertAlign.Top;
	[HideInInspector]
	public bool updateDeprecatedDone = false;
	
	public virtual void Awake () {
		// Kept as the base for OnSkinChanged, so repeated skin changes scale from it instead of
		// compounding.
		originalSizeVector = sizeVector;
		
		if (Application.isPlaying) {
			SetHandler();
				
			SetLayer();
			CreateRenderGUITexture(this.gameObject);
			
			renderCameras = new Camera[0];
			
			// A render camera shared by several entries is added only once, so UpdateCameraState
			// toggles it by a single index.
			foreach (CornerCameraClass cornerCamerasItem in cameras) {
				cornerCamerasItem.enabled = true;
				if (cornerCamerasItem.renderCamera && IsCameraInArray(cornerCamerasItem.renderCamera, renderCameras) == false) {
					renderCameras = (Camera[])RuntimeServices.AddArrays(typeof(Camera), renderCameras, (new Camera[]{cornerCamerasItem.renderCamera}));
				}
			}
			
			fadingSpeed = 4.0f;
			MAX_ALPHA = 0.5f;
			
		} else {
			//update deprecated variable
			UpdateDeprecated();
			
			// Seeding the last values stops UpdateEditor from treating the first edit-mode frame
			// as a change.
			lastSize = size;
			lastSizeVector = sizeVector;
		}
		
	}
	
	public virtual void Update () {
		if (Application.isPlaying) {
			UpdateVisibilityState();
			UpdateCameras();
			UpdateRenderTexture();
			
			UpdateCameraTransition();
			
			// Runs after the visibility and transition steps so that render-camera enabling
			// reflects this frame's entry states.
			UpdateCameraState();

			// SetUseRenderTexture only stores the flag; the switch is applied here, once per
			// change.
			if (useRenderTexture != lastUseRenderTexture) {
				SwitchRenderTextureMode(useRenderTexture);
				lastUseRenderTexture = useRenderTexture;
			}

			UpdateRencerCameraViewPortRect();

			k.windowManager.SetWindowRect(this.gameObject, rect);
		} else {
			UpdateEditor();	
		}
	}
	
	public virtual void UpdateEditor () {
		// size wins when both changed. Setting size from 0.2 to 0.3 makes sizeVector (0.3, 0.3)
		// and updates lastSizeVector, so the second check sees no change. Editing sizeVector to
		// (0.4, 0.25) copies its y, 0.25, into size.
		if (lastSize != size) {
			sizeVector = new Vector2(size, size);
			lastSizeVector = sizeVector;
			lastSize = size;
		}
		
		if (lastSizeVector != sizeVector) {
			size = sizeVector.y;
			lastSize = size;
			lastSizeVector = sizeVector;
		}
	}
	
	public virtual void UpdateVisibilityState () {
		int i = 0;
		
		CornerCameraClass currentCornerCameraData = GetCurrentCornerCameraData();
		
		foreach (CornerCameraClass cornerCamerasItem in cameras) {
			// Entries are hidden while drag-and-drop state is on, whatever visible says.
			cornerCamerasItem.SetVisible(visible && dragAndDropState == false);
			
			bool active = false;
			
			if (currentCornerCameraData != null) {
				// An entry is active when it shares at least one host camera with the current
				// camera's entry; if the current camera has no entry, every entry is deactivated.
				for (i=0; i<currentCornerCameraData.hostCameras.Length; i++) if (IsCameraInArray(currentCornerCameraData.hostCameras[i], cornerCamerasItem.hostCameras)) {
					active = true;
					break;
				}
			}
			
			if (active) {
				cornerCamerasItem.SetActive(true);
				if (useRenderTexture) cornerCamerasItem.renderCamera.GetComponent<Camera>().targetTexture = cornerCamerasItem.renderTexture;
			} else {
				cornerCamerasItem.SetActive(false);
			}
		}
	}

	public virtual void SetVisible(object[] @params) {
		visible = RuntimeServices.UnboxBoolean(@params[0]);
	}

	public virtual CornerCameraClass GetCurrentCornerCameraData() {
		return GetCornerCameraData(k.cameraManager.GetCurrentCamera());
	}
	
	public virtual CornerCameraClass GetCornerCameraData(kCameraControl currentCamera) {		
		return GetCornerCameraData(currentCamera.GetComponent<Camera>());
	}	
	
	public virtual CornerCameraClass GetCornerCameraData(Camera currentCamera) {
		// Returns the first entry whose hosts contain the camera, or null.
		foreach (CornerCameraClass cornerCamerasItem in cameras) if (IsCameraInArray(currentCamera,cornerCamerasItem.hostCameras)) {
			return cornerCamerasItem;
		}	
		
		return null;
	}

	public virtual void SwitchCornerCamera() {
		if (cameraDataFrom != null) cameraDataFrom.Hide();
		if (cameraDataTo != null && visible) cameraDataTo.Show();
	}

	public virtual void UpdateCornerCameraTransition() {
		// Mathf.Lerp clamps t to 0..1. At smoothTime 0.25 fadeOut is 0.5 and fadeIn is -0.5, which
		// clamps to 0; at 0.75 fadeOut is 0 and fadeIn is 0.5. The old view is gone by the
		// midpoint, before the new one appears.
		float fadeOutValue = Mathf.Clamp(Mathf.Lerp(1,-1, currentTransition.smoothTime),0,1);
		float fadeInValue = Mathf.Clamp(Mathf.Lerp(-1,1, currentTransition.smoothTime),0,1);
		
		if (cameraDataFrom != null && cameraDataFrom.visibleFlyingFrom) cameraDataFrom.SetAlpha(fadeOutValue);
		if (cameraDataTo != null && cameraDataTo.visibleFlyingTo) cameraDataTo.SetAlpha(fadeInValue);
		
		// Without a fading struct, both flying entries are moved each frame to the layer used by
		// the current camera.
		if (currentTransition.fadingStruct == null) {
			if (cameraDataFrom != null && cameraDataFrom.visibleFlyingFrom) cameraDataFrom.SetLayer(GetUsedLayer(k.cameraManager.GetCurrentCamera().GetComponent<Camera>()));
			if (cameraDataTo != null && cameraDataTo.visibleFlyingTo) cameraDataTo.SetLayer(GetUsedLayer(k.cameraManager.GetCurrentCamera().GetComponent<Camera>()));
		}
	}

	public virtual void UpdateCameraTransition(){
		// Solid-colour and texture fades swap the entries once, when smoothTime reaches 0.5, and
		// clear the flag so the swap isn't repeated. Camera-view fades and fadeless transitions
		// cross-fade every frame instead.
		if (cameraInTransition && cameraFrom != cameraTo) {
			currentTransition = k.cameraManager.GetCurrentTransition();
			
			if (currentTransition != null) {
				if (currentTransition.fadingStruct != null) {
					if (currentTransition.fadingStruct.method == FadingMethod.SolidColor || currentTransition.fadingStruct.method == FadingMethod.Texture) {
						if (currentTransition.smoothTime >= 0.5f) {
							SwitchCornerCamera();
							cameraInTransition = false;
						}
					} else if  (currentTransition.fadingStruct.method == FadingMethod.CameraView) {
						UpdateCornerCameraTransition();	
					}
				} else {
					UpdateCornerCameraTransition();
				}
			}
		}else if (onCameraTransitionEnd) {
			// Reached on the first Update after OnCameraChanged; the flag clears so the swap
			// happens once.
			SwitchCornerCamera();
			
			onCameraTransitionEnd = false;
		}
	}
	
	public virtual void UpdateCameraState(){
		int i;
		
		// A new all-false array each frame, so a render camera stays disabled unless some entry
		// marks it.
		renderCameraStates = new bool[renderCameras.Length];
		
		foreach (CornerCameraClass cornerCamerasItem in cameras) {
			if (cornerCamerasItem.IsAbsoluteVisible()) {
				// A shared render camera is enabled if any entry using it is absolutely visible.
				for(i=0; i<renderCameras.Length; i++) if (renderCameras[i] == cornerCamerasItem.renderCamera) {
					renderCameraStates[i] = true;
					break;
				}
			}
		}
		
		for(i=0; i<renderCameras.Length && i<renderCameraStates.Length; i++) {
			renderCameras[i].enabled = renderCameraStates[i];
		}
	}
	
	/*Event*/
	public virtual void OnBeforeCameraChange(object[] @params) {
		cameraDataFrom = null;
		cameraDataTo = null;
		
		// params must hold, in order: from camera, to camera, change method, flying struct and
		// fading struct.
		cameraFrom = ((kCameraControl)@params[0]);
		cameraTo = ((kCameraControl)@params[1]);
		changeMethod = ((CameraChangeMethod)@params[2]);
		flyingStruct = ((FlyingStruct)@params[3]);
		fadingStruct = ((FadingStruct)@params[4]);
				
		cameraInTransition = true;
		onCameraTransitionEnd = false;
		
		foreach (CornerCameraClass cornerCamerasItem in cameras) {
			// Later entries overwrite earlier ones, so the last entry hosting each camera is
			// chosen, unlike GetCornerCameraData, which returns the first.
			if (IsCameraInArray(cameraFrom,cornerCamerasItem.hostCameras)) cameraDataFrom = cornerCamerasItem;
			if (IsCameraInArray(cameraTo,cornerCamerasItem.hostCameras)) cameraDataTo = cornerCamerasItem;
		}
		
		// The old entry fades out early only when it isn't shown while flying, the cameras differ
		// and the fade isn't solid colour; solid colour relies on the halfway swap instead.
		if (cameraDataFrom != null ) {
			if (cameraDataFrom.visibleFlyingFrom == false) {
				if (cameraFrom != cameraTo) {
					if (fadingStruct == null || (fadingStruct != null && fadingStruct.method != FadingMethod.SolidColor )) {
						cameraDataFrom.FadeOut();
					}
				}
			}
		}
	}
	
	/*Event*/
	public virtual void OnCameraChanged(object[] @params) {
		cameraInTransition = false;
		onCameraTransitionEnd = true;
		
		// Layers are reassigned for the new current camera before the new entry fades in.
		SetLayer();
		
		if (cameraDataTo != null) {
			if (cameraDataTo.visibleFlyingTo == false) {
				if (visible) cameraDataTo.FadeIn();
			}
		}
	}

	public virtual void UpdateRenderTexture(){
		if (lastPixelSizeVector != pixelSizeVector){
			CreateRenderTexture();
			lastPixelSizeVector = pixelSizeVector;
		}
	}
	
	public virtual void CreateRenderTexture() {
		foreach (CornerCameraClass cornerCamerasItem in cameras) {
			if (cornerCamerasItem.renderTexture != null) {
				// The camera's target is detached before the old texture is released and
				// destroyed.
				if (cornerCamerasItem.renderCamera != null && cornerCamerasItem.renderCamera.targetTexture == cornerCamerasItem.renderTexture) cornerCamerasItem.renderCamera.targetTexture = null;
				cornerCamerasItem.renderTexture.Release();
				Destroy(cornerCamerasItem.renderTexture);
			}
			// Size is truncated to whole pixels, with a 24-bit depth buffer.
			cornerCamerasItem.renderTexture = new RenderTexture((int)pixelSizeVector.x, (int)pixelSizeVector.y, 24, RenderTextureFormat.Default);
			cornerCamerasItem.renderTexture.antiAliasing = 8;
			
			if (cornerCamerasItem.renderTexture != null && cornerCamerasItem.renderCamera != null) {
				if (useRenderTexture) {
					// Viewport width becomes the image aspect, never below 1: 320×160 gives 2, and
					// 160×320 gives 1.
					float imageRatio = Mathf.Max(1.0f,pixelSizeVector.x/pixelSizeVector.y);
					Rect cameraRect = cornerCamerasItem.renderCamera.rect;
					cameraRect.width  = imageRatio;	
					cornerCamerasItem.renderCamera.rect = cameraRect;
				}
			
				// Name format: render camera, width, height, then the entry name in brackets.
				cornerCamerasItem.renderTexture.name = cornerCamerasItem.renderCamera.name + "_" + pixelSizeVector.x+ "_" + pixelSizeVector.y +" ("+ cornerCamerasItem.name+ ")";
				cornerCamerasItem.renderGUITexture.texture = cornerCamerasItem.renderTexture;
				
				if (useRenderTexture) cornerCamerasItem.renderCamera.GetComponent<Camera>().targetTexture = cornerCamerasItem.renderTexture;
			}
		}
	}
	
	public virtual void UpdateRencerCameraViewPortRect() {
		foreach (CornerCameraClass cornerCamerasItem in cameras) {
			UpdateRencerCameraViewPortRect(cornerCamerasItem);
		}
	}
	
	public virtual void UpdateRencerCameraViewPortRect(CornerCameraClass camerasItem) {
		Rect cameraRect;
		
		// Entries without a render camera skip viewport placement but still set rect below.
		if (camerasItem.renderCamera == null) {
		} else if (useRenderTexture) {
			// Texture mode renders from the origin at full height, with width = height × max(1,
			// x/y), matching CreateRenderTexture.
			cameraRect = camerasItem.renderCamera.rect;
			cameraRect.x = 0;
			camerasItem.renderCamera.rect = cameraRect;
			
			cameraRect = camerasItem.renderCamera.rect;
			cameraRect.y = 0;
			camerasItem.renderCamera.rect = cameraRect;
			
			cameraRect = camerasItem.renderCamera.rect;
			cameraRect.height = 1.0f;
			camerasItem.renderCamera.rect = cameraRect;
			
			cameraRect = camerasItem.renderCamera.rect;
			cameraRect.width = camerasItem.renderCamera.rect.height * Mathf.Max(1.0f,pixelSizeVector.x/pixelSizeVector.y);
			camerasItem.renderCamera.rect = cameraRect;
		} else {            
			cameraRect = camerasItem.renderCamera.rect;
			// Direct mode places the viewport over the GUI texture's pixel inset, as a fraction of
			// the screen.
			cameraRect.x = (camerasItem.renderGUITexture.pixelInset.x + 0)/ Screen.width;
			camerasItem.renderCamera.rect = cameraRect;
			
			cameraRect = camerasItem.renderCamera.rect;
			cameraRect.y = (camerasItem.renderGUITexture.pixelInset.y + 0)/ Screen.height;
			camerasItem.renderCamera.rect = cameraRect;
			
			cameraRect = camerasItem.renderCamera.rect;
			cameraRect.height = (camerasItem.renderGUITexture.pixelInset.height + 0)/ Screen.height;
			camerasItem.renderCamera.rect = cameraRect;
			
			cameraRect = camerasItem.renderCamera.rect;
			// Aspect correction: a 16:9 fixScreenSize on a 4:3 screen gives (16/9)/(4/3) ≈ 1.333,
			// so with a square sizeVector the width is 1.333 × height.
			cameraRect.width = ((((float)fixScreenSize.x) / ((float)fixScreenSize.y)) / (((float)Screen.width + 0) / ((float)Screen.height)) * (sizeVector.x/sizeVector.y)) * camerasItem.renderCamera.rect.height;
			camerasItem.renderCamera.rect = cameraRect;

			// The upper bounds are clamped first and the lower bounds last, so a viewport larger
			// than the screen ends pinned at 0.
			if (camerasItem.renderCamera.rect.y + camerasItem.renderCamera.rect.height > 1.0f) {
				cameraRect = camerasItem.renderCamera.rect;
				cameraRect.y = 1.0f - camerasItem.renderCamera.rect.height;
				camerasItem.renderCamera.rect = cameraRect;
			}
			if (camerasItem.renderCamera.rect.x + camerasItem.renderCamera.rect.width > 1.0f) {
				cameraRect = camerasItem.renderCamera.rect;
				cameraRect.x = 1.0f - camerasItem.renderCamera.rect.width;
				camerasItem.renderCamera.rect = cameraRect;
			}
			
			if (camerasItem.renderCamera.rect.y < 0) {
				cameraRect = camerasItem.renderCamera.rect;
				cameraRect.y = 0;
				camerasItem.renderCamera.rect = cameraRect;
			}
			if (camerasItem.renderCamera.rect.x < 0) {
				cameraRect = camerasItem.renderCamera.rect;
				cameraRect.x = 0;
				camerasItem.renderCamera.rect = cameraRect;
			}
		}
			
		
		// Overwritten per entry, so the last entry wins. Inset y 10 with height 100 on a
		// 1080-pixel screen gives a top-origin y of 970.
		rect = camerasItem.renderGUITexture.pixelInset;
		rect.y = Screen.height - (rect.y + rect.height);
	}		
	
	public virtual void SetUseRenderTexture(bool _useRenderTexture) {
		useRenderTexture = _useRenderTexture;
	}	
	
	/// <summary>
	/// Both start true, so no switch happens on the first frame.
	/// </summary>
	private bool useRenderTexture = true;
	private bool lastUseRenderTexture = true;
	
	public virtual void SwitchRenderTextureMode(bool _useRenderTexture, CornerCameraClass camerasItem) {
		if (_useRenderTexture) {
			// Texture mode restores the entry's own clear flags and shows its GUI texture. Direct
			// mode clears depth only, so the view draws over the image already on screen.
			camerasItem.renderCamera.clearFlags = camerasItem.GetRenderCameraClearFlags();
			camerasItem.renderCamera.GetComponent<Camera>().targetTexture = camerasItem.renderTexture;
			camerasItem.SetGUITextureActive(true);
		} else {
			camerasItem.renderCamera.clearFlags = CameraClearFlags.Depth;
			camerasItem.renderCamera.GetComponent<Camera>().targetTexture = null;
			camerasItem.SetGUITextureActive(false);
		}
		
		// Recomputes viewports for all entries, so the list overload runs this once per entry.
		UpdateRencerCameraViewPortRect();
	}
	
	public virtual void SwitchRenderTextureMode(bool _useRenderTexture) {
		foreach (CornerCameraClass cornerCamerasItem in cameras) {
			SwitchRenderTextureMode(_useRenderTexture, cornerCamerasItem);
		}
	}
	
	public virtual void UpdateCameras() {
		foreach (CornerCameraClass cornerCamerasItem in cameras) {
			cornerCamerasItem.Update();
		}	
	}
	
	public virtual void UpdateRenderGUITexture() {
		foreach (CornerCameraClass cornerCamerasItem in cameras) {
			cornerCamerasItem.UpdateRenderGUITexture();
		}	
	}
	
	public virtual void UpdateFade() {
		foreach (CornerCameraClass cornerCamerasItem in cameras) {
			cornerCamerasItem.UpdateFade();
		}	
	}

	public virtual void SetEnabled(object[] _params) {
 		// params[0] is the enabled flag and params[1] an index, which must lie within cameras.
 		bool active = RuntimeServices.UnboxBoolean(_params[0]);
 		int index = RuntimeServices.UnboxInt32(_params[1]);
 		
		cameras[index].SetEnabled(active);
	}
	
	public virtual void SetHandler() {
		foreach (CornerCameraClass cornerCamerasItem in cameras) {
			cornerCamerasItem.SetHandler(this);
		}
	}
	
	public virtual void SetLayer() {
		// Host choice: the only host; otherwise the first host without kCameraAnimated; otherwise
		// the first host. Entries with no hosts get layer 0.
		int i = 0;
		foreach (CornerCameraClass cornerCamerasItem in cameras) {
			int usedLayer = 0;
			kCameraControl cornerCamera = null;			
						
			if (cornerCamerasItem.hostCameras.Length > 0) {
				if (cornerCamerasItem.hostCameras.Length == 1) {
					cornerCamera = cornerCamerasItem.hostCameras[0];
				} else {
					for(i=0; i<cornerCamerasItem.hostCameras.Length; i++) {
						if (cornerCamerasItem.hostCameras[i].gameObject.GetComponent(typeof(kCameraAnimated)) == null) {
							cornerCamera = cornerCamerasItem.hostCameras[i];
							break;
						}
					}
					
					if (!cornerCamera) cornerCamera = cornerCamerasItem.hostCameras[0];
				}
			}
			
			if (cornerCamera) usedLayer = GetUsedLayer(cornerCamera.GetComponent<Camera>());
			
			cornerCamerasItem.SetLayer(usedLayer);
		}
	}
	
	public virtual int GetUsedLayer(Camera camera) {
		CornerCameraClass cornerCamerasItem = GetCornerCameraData(camera);
		
		if (cornerCamerasItem != null) {
			// SpecificLayer needs usedLayer above -1; FirstSeenLayer uses the lowest culling
			// layer; every other case returns 0.
			if (cornerCamerasItem.layerUsage == CornerCameraTextureLayerUsage.SpecificLayer && cornerCamerasItem.usedLayer > -1) {
				return cornerCamerasItem.usedLayer;
			} else if (cornerCamerasItem.layerUsage == CornerCameraTextureLayerUsage.FirstSeenLayer) {
				return GetFirstSeenLayer(camera);
			}
		}
		
		return 0;
	}
	
	public virtual int GetFirstSeenLayer(Camera camera) {
		int i = 0;
		if (camera) {
			// The lowest layer in the culling mask: a mask with layers 3 and 8 gives 3. A null
			// camera or an empty mask gives 0.
			for (i=0; i<32; i++) {
				if (k.cameraManager.IsLayerOnLayerMask(i, camera.cullingMask))
					return i;
			}
		}	
		
		return 0;
	}			
	
	public virtual void CreateRenderGUITexture(GameObject temporaryParent) {
		foreach (CornerCameraClass cornerCamerasItem in cameras) {
			cornerCamerasItem.CreateRenderGUITexture(temporaryParent, cornerCamerasItem.localZ);
		}
	}
	
	public virtual bool IsCameraInArray(Camera camera, Camera[] array) {
		foreach (Camera cameraItem in array) {
			if (cameraItem == camera) return true;
		}

		return false;
	}
	
	public virtual bool IsCameraInArray(Camera camera, kCameraControl[] array) {
		foreach (kCameraControl cameraItem in array) {
			if (cameraItem.GetComponent<Camera>() == camera) return true;
		}

		return false;
	}
	
	public virtual bool IsCameraInArray(kCameraControl cameraControl, kCameraControl[] array) {
		foreach (kCameraControl cameraItem in array) {
			if (cameraItem == cameraControl) return true;
		}

		return false;
	}
	
	public virtual void UpdateDeprecated() {
		// Runs only once per component, guarded by the serialized updateDeprecatedDone flag.
		// Alignment values that match no case map to None.
		if (updateDeprecatedDone == false) {
			
			if (this.horzAlign == HorzAlign.Left) {
				horizontalAlign = HorizontalAlign.Left;
			} else if (this.horzAlign == HorzAlign.Right) {
				horizontalAlign = HorizontalAlign.Right;
			} else if (this.horzAlign == HorzAlign.Center) {
				horizontalAlign = HorizontalAlign.Center;
			} else {
				horizontalAlign = HorizontalAlign.None;
			}
		
			if (this.vertAlign == VertAlign.Top) {
				verticalAlign = VerticalAlign.Top;
			} else if (this.vertAlign == VertAlign.Bottom) {
				verticalAlign = VerticalAlign.Bottom;
			} else if (this.vertAlign == VertAlign.Center) {
				verticalAlign = VerticalAlign.Center;
			} else {
				verticalAlign = VerticalAlign.None;
			}
			
			foreach (CornerCameraClass cornerCamerasItem in cameras) {
				if (cornerCamerasItem != null && cornerCamerasItem.attachedTo != null) {
					// attachedTo is appended to hostCameras and then cleared, so a later pass
					// can't add it twice.
					cornerCamerasItem.hostCameras = (kCameraControl[])RuntimeServices.AddArrays(typeof(kCameraControl), cornerCamerasItem.hostCameras, new kCameraControl[]{cornerCamerasItem.attachedTo});
					cornerCamerasItem.attachedTo = null;
				}
			}
			
			updateDeprecatedDone = true;
		}
	}
	
	/*Event*/
	public virtual void OnReady() {
		// Builds textures at the current pixelSizeVector, replacing any built earlier.
		CreateRenderTexture();
	}
		
	public virtual void OnSkinChanged() {
		// Scales from the captured original: (0.2, 0.2) with skinSize 1.5 gives (0.3, 0.3).
		if (fixSize) sizeVector = originalSizeVector * kGlobals.skinSize;
	}

	public virtual void OnScreenResize(object[] @params) {
		// Rebuilds only when the fourth parameter is true.
		if (RuntimeServices.UnboxBoolean(@params[3])) {
			CreateRenderTexture();
		}
	}
		
	/*event*/
	public virtual void OnToolButtonDragDropClick(object[] @params) {
		ToolButtonStruct toolButtonStruct = ((ToolButtonStruct)@params[0]);
		
		// UpdateVisibilityState hides all entries while this state is true.
		dragAndDropState = toolButtonStruct.state;		
	}
	
	/* GET / SET */
	
	public virtual GUITexture GetRenderGUITexture(int index) {
		GUITexture guiTexture = null;
		
		// An out-of-range index returns null.
		if (index >= 0 && index < cameras.Length) {
			guiTexture = cameras[index].renderGUITexture;
		}
		
		return guiTexture;
	}
	
	private Rect windowRect = new Rect(0,0,0,0);

	public virtual Rect GetRect() {
		// Only x and width are set; y and height keep their initial 0. 0.2 × 1920 gives width 384,
		// and right alignment with offset 20 gives x = 1516.
		windowRect.width = sizeVector.x * Screen.width; 
		
		if (horizontalAlign == HorizontalAlign.Left || horizontalAlign == HorizontalAlign.None) windowRect.x = offsetVector.x ;
		if (horizontalAlign == HorizontalAlign.Right) windowRect.x = Screen.width - windowRect.width - offsetVector.x ;
		// Center zeroes both x and width.
		if (horizontalAlign == HorizontalAlign.Center) {
			windowRect.x = 0;
			windowRect.width = 0;
		}
		
		return windowRect;
	}
}
