/*
 * Switches fog, field of view and water reflections depending on whether the active camera is
 * below the water surface. Awake saves the scene's fog settings. Every Update compares the camera
 * height with waterBaseLayer. It applies either the water settings or the saved ones.
 */
using System;
using UnityEngine;

[Serializable]
public class UnderWaterFog : MonoBehaviour
{
	private Color naturalFogColor;

	private float naturalFogDensity;

	private bool naturalFogEnabled;

	public Transform waterBaseLayer;

	public bool waterFogEnabled;

	public Color waterFogColor;

	public float waterFogDensity;

	public bool changeFOV;

	public float defaultFOV;

	public float underWaterFOV;

	public bool underWaterReflections;

	public bool defaultWaterReflections;

	public virtual void Awake()
	{
		// Captured once, so fog changes made later by other code are overwritten whenever the
		// camera is above water.
		naturalFogColor = RenderSettings.fogColor;
		naturalFogDensity = RenderSettings.fogDensity;
		naturalFogEnabled = RenderSettings.fog;
	}

	public virtual void Update()
	{
		Camera currentCamera = k.cameraManager.GetCurrentCamera().GetComponent<Camera>();
		if (currentCamera.transform.position.y < waterBaseLayer.position.y)
		{
			RenderSettings.fogColor = waterFogColor;
			RenderSettings.fogDensity = waterFogDensity;
			RenderSettings.fog = waterFogEnabled;
			if (changeFOV)
			{
				currentCamera.fieldOfView = underWaterFOV;
			}
			if (!underWaterReflections)
			{
				// Renderer.material gives this renderer its own material instance; _DoReflections
				// is set as 0 or 1.
				waterBaseLayer.GetComponent<Renderer>().material.SetFloat("_DoReflections", (float)0);
			}
			else
			{
				waterBaseLayer.GetComponent<Renderer>().material.SetFloat("_DoReflections", (float)1);
			}
		}
		else
		{
			RenderSettings.fogColor = naturalFogColor;
			RenderSettings.fogDensity = naturalFogDensity;
			RenderSettings.fog = naturalFogEnabled;
			// Above water the default field of view is applied even when changeFOV is off.
			currentCamera.fieldOfView = defaultFOV;
			// Reflections above water need both the flag and the High performance level.
			if (defaultWaterReflections && k.performance.level == PerformanceLevel.High)
			{
				waterBaseLayer.GetComponent<Renderer>().material.SetFloat("_DoReflections", (float)1);
			}
			else
			{
				waterBaseLayer.GetComponent<Renderer>().material.SetFloat("_DoReflections", (float)0);
			}
		}
	}
}
