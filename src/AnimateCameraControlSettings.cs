/*
 * Applies animatable fields to a kCameraControl and to the Camera on the same object, acting only
 * in play mode or when editMode is set. Update compares each field with a private copy of the last
 * value it applied and pushes only the fields that changed. While updateFogSettings or
 * updateCullingMaskValue is ticked, the matching values are pushed every frame. Several float
 * fields are indices into preset arrays, so an animation curve can step between presets. A fog
 * preset chosen by fogSettingIndex is copied into the fog fields, and the per-field fog checks
 * push those fields on a later Update.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Animate camera control settings background texture state.
/// </summary>
[Serializable]
public class AnimateCameraControlSettingsBackgroundTextureState {
	/// <summary>
	/// One background texture preset, picked by the rounded backgroundTexture index.
	/// </summary>
	public Texture2D backgroundTexture;
}

/// <summary>
/// Animate camera control settings fog setting state.
/// </summary>
[Serializable]
public class AnimateCameraControlSettingsFogSettingState {
	
	/// <summary>
	/// One fog preset; UseFogSettings copies these values into the component's own fog fields.
	/// </summary>
	public bool fog;
	public Color fogColor;
	public float fogDensity;
	public float linearFogStart;
	public float linearFogEnd;
}

/// <summary>
/// Animate camera control settings clear flags state.
/// </summary>
[Serializable]
public class AnimateCameraControlSettingsClearFlagsState {
	/// <summary>
	/// One clear-flags preset, picked by the rounded clearFlags index.
	/// </summary>
	public CameraClearFlags clearFlags;
}

/// <summary>
/// Animate camera control settings.
/// </summary>
[ExecuteInEditMode()]
[Serializable]
public class AnimateCameraControlSettings : MonoBehaviour {

	//Variables
	public bool editMode;
	
	public kCameraControl cameraControl;
	public float eyeDistance;
	public float focalPointDistance;
	public bool fog;
	public Color fogColor;
	public float fogDensity;
	public float linearFogStart;
	public float linearFogEnd;
	/// <summary>
	/// Float index into backgroundTextureStates, rounded before use so that an animation curve can
	/// drive it.
	/// </summary>
	public float backgroundTexture;
	public AnimateCameraControlSettingsBackgroundTextureState[] backgroundTextureStates = new AnimateCameraControlSettingsBackgroundTextureState[0];
	/// <summary>
	/// Float index into clearFlagsStates, rounded before use.
	/// </summary>
	public float clearFlags;
	public AnimateCameraControlSettingsClearFlagsState[] clearFlagsStates = new AnimateCameraControlSettingsClearFlagsState[0];
	public bool updateCullingMaskValue;
	/// <summary>
	/// Floored to an int bitmask: for example 5.7 becomes 5, which is layers 0 and 2.
	/// </summary>
	public float cullingMaskValue;
	public LayerMask[] layerMasks = new LayerMask[0];
	/// <summary>
	/// Floored index into layerMasks. Both this and cullingMaskValue write cullingMask, and this
	/// check runs second, so it wins when both change in the same frame.
	/// </summary>
	public float layerMaskIndex;
	public bool updateFogSettings;
	public AnimateCameraControlSettingsFogSettingState[] fogSettings = new AnimateCameraControlSettingsFogSettingState[0];
	public float fogSettingIndex;
	
	/// <summary>
	/// The last-applied copies start at their defaults (0, false, the default Color), so a field
	/// that still equals its default is not pushed on the first Update.
	/// </summary>
	private float lastEyeDistance;
	private float lastFocalPointDistance;
	private bool lastFog;
	private Color lastFogColor;
	private float lastFogDensity;
	private float lastLinearFogStart;
	private float lastLinearFogEnd;
	private float lastBackgroundTexture;
	private float lastClearFlags;
	private float lastCullingMaskValue;
	private float lastLayerMaskIndex;
	private float lastFogSettingIndex;

	/// <summary>
	/// Falls back to a kCameraControl on the same object when none is assigned.
	/// </summary>
	public virtual void Awake () {
		if(Application.isPlaying || editMode) {
			if(!cameraControl) { cameraControl = gameObject.GetComponent<kCameraControl>(); }
		}
	}

	/// <summary>
	/// Lets other code force an update under the same play-mode or editMode gate.
	/// </summary>
	public virtual void DoUpdate () {
		if(Application.isPlaying || editMode) {
			Update ();
		}
	}

	public virtual void Update () {

		if(Application.isPlaying || editMode) {
			if(cameraControl) {
				if(eyeDistance != lastEyeDistance) {
					cameraControl.anaglyphSettings.eyeDistance = eyeDistance;
					lastEyeDistance = eyeDistance;
				}
				if(focalPointDistance != lastFocalPointDistance) {
					cameraControl.anaglyphSettings.focalPointDistance = focalPointDistance;
					lastFocalPointDistance = focalPointDistance;
				}
				if(fog != lastFog || updateFogSettings) {
					cameraControl.fogSettings.fog = fog;
					lastFog = fog;
				}
				if(fogColor != lastFogColor || updateFogSettings) {
					cameraControl.fogSettings.fogColor = fogColor;
					lastFogColor = fogColor;
				}
				if(fogDensity != lastFogDensity || updateFogSettings) {
					cameraControl.fogSettings.fogDensity = fogDensity;
					lastFogDensity = fogDensity;
				}
				if(linearFogStart != lastLinearFogStart || updateFogSettings) {
					cameraControl.fogSettings.linearFogStart = linearFogStart;
					lastLinearFogStart = linearFogStart;
				}
				if(linearFogEnd != lastLinearFogEnd || updateFogSettings) {
					cameraControl.fogSettings.linearFogEnd = linearFogEnd;
					lastLinearFogEnd = linearFogEnd;
				}
				if(cullingMaskValue != lastCullingMaskValue || updateCullingMaskValue) {
					if(GetComponent<Camera>()) {
						// For example, a curve value of 3.9 gives a mask of 3 (layers 0 and 1).
						GetComponent<Camera>().cullingMask = (int)Mathf.Floor(cullingMaskValue);
					}
					lastCullingMaskValue = cullingMaskValue;
				}
				if(layerMaskIndex != lastLayerMaskIndex || updateCullingMaskValue) {
					// Negative indices and indices at or past the array length are skipped.
					if(GetComponent<Camera>() && Mathf.Floor(layerMaskIndex) >= 0 && Mathf.Floor(layerMaskIndex) < layerMasks.Length) {
						GetComponent<Camera>().cullingMask = layerMasks[(int)Mathf.Floor(layerMaskIndex)].value;
					}
					lastLayerMaskIndex = layerMaskIndex;
				}
				if(fogSettingIndex != lastFogSettingIndex || updateFogSettings) {
					if(GetComponent<Camera>() && Mathf.Floor(fogSettingIndex) >= 0 && Mathf.Floor(fogSettingIndex) < fogSettings.Length) {
						UseFogSettings(fogSettings[(int)Mathf.Floor(fogSettingIndex)]);
					}
					lastFogSettingIndex = fogSettingIndex;
				}
				// These two run every frame, but each acts only when its rounded index changes.
				UpdateBackgroundTexture ();
				UpdateClearFlags ();
			}
		}

	}

	/// <summary>
	/// Uses the fog settings.
	/// </summary>
	/// <param name="fogSetting">Fog setting.</param>
	public virtual void UseFogSettings (AnimateCameraControlSettingsFogSettingState fogSetting) {
		// These fields are the source values, so the fog checks in Update send them to
		// cameraControl.fogSettings on a later frame.
		fog = fogSetting.fog;
		fogColor = fogSetting.fogColor;
		fogDensity = fogSetting.fogDensity;
		linearFogStart = fogSetting.linearFogStart;
		linearFogEnd = fogSetting.linearFogEnd;
		if(cameraControl) {
			// cameraControl is called straight away only when the component or its camera is
			// enabled.
			if(cameraControl.enabled || cameraControl.GetComponent<Camera>().enabled) {
				cameraControl.UseFogSettings ();
			}
		}
	}

	public virtual void UpdateBackgroundTexture () {
		// Mathf.Round maps 1.6 to 2. Only the upper bound is tested. Because the last value starts
		// at 0, index 0 is not applied until another index has been used first.
		float index = Mathf.Round(backgroundTexture);
		if(index != lastBackgroundTexture) {
			if(cameraControl && (index < backgroundTextureStates.Length)) {
				cameraControl.backgroundTexture = backgroundTextureStates[(int)index].backgroundTexture;
			}
			lastBackgroundTexture = index;
		}
	}

	public virtual void UpdateClearFlags () {
		// Same rounding and bounds rule as the background texture. The flags go to the Camera on
		// cameraControl's object.
		float index = Mathf.Round(clearFlags);
		if(index != lastClearFlags) {
			if(cameraControl && (index < clearFlagsStates.Length)) {
				cameraControl.GetComponent<Camera>().clearFlags = clearFlagsStates[(int)index].clearFlags;
			}
			lastClearFlags = index;
		}
	}

	/// <summary>
	/// Gets the index of the layer mask for the camera culling mask value.
	/// </summary>
	/// <returns>The index of layer mask for the camera culling mask value.</returns>
	/// <param name="_cullingMaskValue">Culling mask value.</param>
	public virtual int GetLayerMaskIndex (int _cullingMaskValue) {
		// Linear search by mask value, returning the first matching index.
		int i = 0;
		for(i = 0; i<layerMasks.Length; i++) {
			if(layerMasks[i].value == _cullingMaskValue) {
				return i;
			}
		}
		// If no mask matches, the value is converted to a LayerMask and appended, so a later call
		// with the same value finds it and reuses its index.
		layerMasks = layerMasks.Concat(new LayerMask[] { _cullingMaskValue }).ToArray();
		return layerMasks.Length-1;
	}
}
