/*
 * Snapshots Unity's global RenderSettings (ambient light, flares, fog, halo, skybox) into
 * serialized fields and restores them later. In the editor, the first Awake copies the current
 * scene values in and sets initialized. In play mode, Awake writes the stored values back to
 * RenderSettings, so the captured look is reapplied at runtime.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class RenderSettingsData : MonoBehaviour {

	/// <summary>
	/// Set only by StoreSettings. It guards both the one-time capture and UseSettings, so unset
	/// defaults are never pushed to RenderSettings.
	/// </summary>
	public bool initialized;
	public Color ambientLight;
	public float flareFadeSpeed = 0.0f;
	public float flareStrength = 0.0f;
	public bool fog;
	public Color fogColor;
	public FogMode fogMode;
	public float fogDensity;
	public float fogStartDistance;
	public float fogEndDistance;
	public float haloStrength;
	public Material skybox;

	public void Awake() {
		if (Application.isPlaying) {
			if (initialized == true) UseSettings();
		}
		else {
			// Capturing only while uninitialized keeps later editor reloads from overwriting the
			// snapshot; call StoreSettings directly to recapture.
			if (initialized == false) StoreSettings();
		}
	}

	public void UseSettings() {
		if (initialized == true) {
			RenderSettings.ambientLight = ambientLight;
			RenderSettings.flareFadeSpeed = flareFadeSpeed;
			RenderSettings.flareStrength = flareStrength;
			RenderSettings.fog = fog;
			RenderSettings.fogColor = fogColor;
			RenderSettings.fogMode = fogMode;
			RenderSettings.fogDensity = fogDensity;
			RenderSettings.fogStartDistance = fogStartDistance;
			RenderSettings.fogEndDistance = fogEndDistance;
			RenderSettings.haloStrength = haloStrength;
			RenderSettings.skybox = skybox;
		}
	}

	public void StoreSettings() {
		ambientLight = RenderSettings.ambientLight;
		flareFadeSpeed = RenderSettings.flareFadeSpeed;
		flareStrength = RenderSettings.flareStrength;
		fog = RenderSettings.fog;
		fogColor = RenderSettings.fogColor;
		fogMode = RenderSettings.fogMode;
		fogDensity = RenderSettings.fogDensity;
		fogStartDistance = RenderSettings.fogStartDistance;
		fogEndDistance = RenderSettings.fogEndDistance;
		haloStrength = RenderSettings.haloStrength;
		skybox = RenderSettings.skybox;
		initialized = true;
	}

	public void Main() {

	}
}
