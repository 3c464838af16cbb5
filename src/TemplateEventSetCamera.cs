/*
 * Event that applies serialized camera settings when started: freeze, fog, background texture,
 * clear flags, culling layer mask (set, add or subtract) and field of view. It applies them to
 * each listed camera, or to the camera manager's current camera when the list is empty. SetName
 * summarizes the enabled settings. In edit mode, Update copies a reference camera's culling mask
 * into the settings once. The per-mode hooks (orbit, surface and the rest) fetch their component
 * but change nothing.
 */
using System;
using UnityEngine;

[System.Serializable]

[ExecuteInEditMode]
public class TemplateEventSetCamera : TemplateEvent{
	/// <summary>
	/// When empty, SetCamera falls back to the camera manager's current camera.
	/// </summary>
	public Camera[] cameras = new Camera[0];
	public TemplateEventSetCameraCameraControl settings = new TemplateEventSetCameraCameraControl();

	public override void Awake(){
		base.Awake();
		color = new Color( (100f/255f), (150f/255f), (175f/255f), 0.50f);
	}

	public override void SetName(){
		this.gameObject.name = "[Set Camera] ";
		this.gameObject.name += " "+id;
		details = "";

		for(int i = 0; i < cameras.Length ; i++){
			details += " ";
			details += cameras[i].name;
		}

		if(settings.setFreezed == true){
			details += "|";
			details += "  "+"freezed <- "+( settings.freezed == false ? "false" : "true" )+" ";
		}
		if(settings.setFog == true){
			details += "|";
			details += "  "+"fog <- "+( settings.fog == false ? "false" : "true" )+" ";
		}
		if(settings.setBackgroundTexture == true){
			details += "|";
			details += "  "+"backgroundTexture <- ";
			// Uses Unity's object truth test, so a missing texture is shown as "null".
			if(settings.backgroundTexture) details += settings.backgroundTexture.name+" ";
			else details += "null "; 
		}
		if(settings.setClearFlags == true){
			details += "|";
			details += "  "+"clearFlags <- "+settings.clearFlags;
		}

		if(settings.setLayerMask == true){
			string layerNames = "";
			// Checks all 32 Unity layers. For example, a mask value of 5 sets bits 0 and 2, so the
			// names of layers 0 and 2 are listed.
			for(int i = 0; i < 32; i++) if(IsLayerOnLayerMask(i, settings.layerMask) != 0) layerNames += LayerMask.LayerToName(i)+" ";
			details += "|";
			details += "  "+"layerMask : "+settings.layerMaskMode+" { "+layerNames+"}";
		}
		if(settings.setFieldOfView == true){
			details += "|";
			details += "  "+"fieldOfView : "+settings.fieldOfView;
		}
	}

	public override void Start(){
		base.Start();
	}
	
	public override void Update () {
		base.Update();
		
		// Runs only outside play mode. Clearing the reference after the copy makes it a one-shot
		// import, so later edits to layerMask are not overwritten every frame.
		if( Application.isPlaying == false && settings.useCameraLayerMask ){
			settings.layerMask = settings.useCameraLayerMask.cullingMask;
			settings.useCameraLayerMask = null;
		}
	}

	public override void SetCamera(){
		if(cameras.Length > 0){
			for(int i = 0; i < cameras.Length; i++){
				// Null entries in cameras are skipped.
				if(cameras[i]){
					SetCameraControl(cameras[i]);
					SetCameraOrbit(cameras[i]);
					SetCameraSurface(cameras[i]);
					SetCameraFirstPerson(cameras[i]);
					SetCameraAnimated(cameras[i]);
					SetCameraFreeview(cameras[i]);
					SetCameraFixed(cameras[i]);
				}
			}

		} else {
			// Each hook is given the Camera component that sits on the current camera's
			// kCameraControl object.
			kCameraControl curCam = k.cameraManager.GetCurrentCamera();
			
			SetCameraControl(curCam.GetComponent<Camera>());
			SetCameraOrbit(curCam.GetComponent<Camera>());
			SetCameraSurface(curCam.GetComponent<Camera>());
			SetCameraFirstPerson(curCam.GetComponent<Camera>());
			SetCameraAnimated(curCam.GetComponent<Camera>());
			SetCameraFreeview(curCam.GetComponent<Camera>());
			SetCameraFixed(curCam.GetComponent<Camera>());
		}

	}

	/// <summary>
	/// Freeze, fog and background need the kCameraControl component. Clear flags, culling mask and
	/// field of view act on the Camera itself, so they still apply without it.
	/// </summary>
	public override void SetCameraControl(Camera camera){
		kCameraControl cam = (kCameraControl)camera.GetComponent(typeof(kCameraControl));
		if(settings.setFreezed == true && cam) cam.freezed = settings.freezed;
		if(settings.setFog == true && cam) cam.fogSettings.fog = settings.fog;
		// The background texture is only assigned when it is non-null, so the "null" case shown in
		// details leaves the camera's texture as it was.
		if(settings.setBackgroundTexture == true && settings.backgroundTexture && cam) cam.backgroundTexture = settings.backgroundTexture;
		if(settings.setClearFlags == true) camera.clearFlags = settings.clearFlags;

		if(settings.setLayerMask == true){
			int lm = 0;
			// When the control component is enabled, the change goes through the camera manager,
			// which also receives the fade flag; otherwise the mask is assigned directly.
			if( settings.layerMaskMode == TemplateEventSetCameraCameraControlLayerMaskMode.Set ){
				if(cam && cam.enabled == true) k.cameraManager.SetCameraLayerMask(cam, settings.layerMask, settings.createLayerMaskFade);
				else camera.cullingMask = settings.layerMask;
			} else if( settings.layerMaskMode == TemplateEventSetCameraCameraControlLayerMaskMode.Add ){
				// Add uses OR: a mask of 0b0011 with a settings mask of 0b0110 gives 0b0111. lm is
				// used only in the direct-assignment branch.
				lm = camera.cullingMask | settings.layerMask;
				if(cam && cam.enabled == true  ) StartCoroutine(k.cameraManager.AddToCameraLayerMask(cam, camera.cullingMask, settings.layerMask, settings.createLayerMaskFade));
				else camera.cullingMask = lm;
			} else if( settings.layerMaskMode == TemplateEventSetCameraCameraControlLayerMaskMode.Subtract ){
				// Subtract clears the given bits: 0b0011 & ~0b0110 gives 0b0001.
				lm = camera.cullingMask & ~settings.layerMask;
				if(cam && cam.enabled == true) StartCoroutine(k.cameraManager.SubtractFromCameraLayerMask(cam, camera.cullingMask, settings.layerMask, settings.createLayerMaskFade));
				else camera.cullingMask = lm;
			}
			
			// Runs after any layer-mask change, whichever mode was used.
			if(kGlobals.texts) ActivateTexts();
		}

		if(settings.setFieldOfView == true) camera.fieldOfView = settings.fieldOfView;
	}

	/// <summary>
	/// Calls the text manager's four activation methods in a fixed order: 2D texts, lines, 3D
	/// texts, then objects.
	/// </summary>
	public override void ActivateTexts(){
		k.textManager.ActivateText2Ds();
		k.textManager.ActivateLines();
		k.textManager.ActivateText3Ds();
		k.textManager.ActivateObjects();
	}

	/// <summary>
	/// Fetches the component but applies no settings; the other mode hooks below do the same.
	/// </summary>
	public override void SetCameraOrbit(Camera camera){
		kCameraOrbit cam = (kCameraOrbit)camera.GetComponent(typeof(kCameraOrbit));
	}

	public override void SetCameraSurface(Camera camera){
		kCameraSurface cam = (kCameraSurface)camera.GetComponent(typeof(kCameraSurface));
	}

	public override void SetCameraFirstPerson(Camera camera){
		kCameraFirstPerson cam = (kCameraFirstPerson)camera.GetComponent(typeof(kCameraFirstPerson));
	}

	public override void SetCameraAnimated(Camera camera){
		kCameraAnimated cam = (kCameraAnimated)camera.GetComponent(typeof(kCameraAnimated));
	}

	public override void SetCameraFreeview(Camera camera){
		kCameraFreeview cam = (kCameraFreeview)camera.GetComponent(typeof(kCameraFreeview));
	}

	public override void SetCameraFixed(Camera camera){
		kCameraFixed cam = (kCameraFixed)camera.GetComponent(typeof(kCameraFixed));
	}

	public override void StartEventSpecific(object[] @params){
		RegisterEventStart();
		SetCamera();
		RegisterEventEnd();
	}

	/// <summary>
	/// Returns the masked bit itself rather than 0 or 1. For example, layer 3 with mask 8 returns
	/// 8, which is why callers compare the result with 0.
	/// </summary>
	public override int IsLayerOnLayerMask(int layer, LayerMask layerMask){
		return layerMask.value & (1 << layer);
	}

	public override void Main(){

	}

}
