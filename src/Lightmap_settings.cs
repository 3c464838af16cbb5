/*
 * Captures the scene's baked lighting state from LightmapSettings in the editor and writes it back
 * when the game runs. LightmapSettingsDataStruct holds one LightmapData's near and far textures in
 * serializable form. LightmapSettingsData runs in edit mode, so its first Start outside play mode
 * stores the lightmaps, mode, light probes and baked color space. It then sets initialized, so
 * later starts keep that snapshot. In play mode, Start applies the snapshot through UseSettings.
 */
using System;
using UnityEngine;

[Serializable]
public class LightmapSettingsDataStruct
{
	public Texture2D lightmapNear;
	public Texture2D lightmapFar;

	public LightmapSettingsDataStruct(LightmapData lightmapData)
	{
		lightmapNear = lightmapData.lightmapNear;
		lightmapFar = lightmapData.lightmapFar;
	}

	public virtual LightmapData GetLightmapData()
	{
		LightmapData result = new LightmapData();
		result.lightmapNear = lightmapNear;
		result.lightmapFar = lightmapFar;
		return result;
	}
}

[Serializable]
[ExecuteInEditMode]
public class LightmapSettingsData : MonoBehaviour
{
	public bool initialized;
	public LightmapSettingsDataStruct[] lightmapsData;
	public LightmapsMode lightmapsMode;
	public LightProbes lightProbes;
	public ColorSpace bakedColorSpace;

	public virtual void Start()
	{
		if (Application.isPlaying)
		{
			if (initialized)
			{
				UseSettings();
			}

		}
		else
		{
			if (!initialized)
			{
				StoreSettings();
			}
		}
	}

	public virtual void UseSettings()
	{
		if (initialized)
		{
			int i = 0;
			// The rebuilt array has one LightmapData per stored entry, in stored order.
			LightmapData[] lightmapArray = new LightmapData[lightmapsData.Length];
			for (i = 0; i < lightmapArray.Length; i++)
			{
				lightmapArray[i] = lightmapsData[i].GetLightmapData();
			}
			LightmapSettings.lightmaps = lightmapArray;
			LightmapSettings.lightmapsMode = lightmapsMode;
			LightmapSettings.lightProbes = lightProbes;
			LightmapSettings.bakedColorSpace = bakedColorSpace;
		}
	}

	public virtual void StoreSettings()
	{
		int i = 0;
		lightmapsData = new LightmapSettingsDataStruct[LightmapSettings.lightmaps.Length];
		for (i = 0; i < LightmapSettings.lightmaps.Length; i++)
		{
			lightmapsData[i] = new LightmapSettingsDataStruct(LightmapSettings.lightmaps[i]);
		}
		lightmapsMode = LightmapSettings.lightmapsMode;
		lightProbes = LightmapSettings.lightProbes;
		bakedColorSpace = LightmapSettings.bakedColorSpace;
		initialized = true;
	}

	public virtual void Main()
	{
	}
}
