/*
 * Captures a fog configuration that can be copied, compared and written to Unity's global
 * RenderSettings. Defaults are mid-grey exponential-squared fog at density 0.01, with a linear
 * range of 0 to 300.
 */
using UnityEngine;

[System.Serializable]
public class FogStruct
{
	public bool overrideRenderSettings;

	public bool fog;
	public Color fogColor = new Color (0.5f, 0.5f, 0.5f);
	public FogMode fogMode = FogMode.ExponentialSquared;

	public float fogDensity = 0.01f;
	public float linearFogStart;
	public float linearFogEnd = 300;
	
	public FogStruct ()
	{
	}
	
	public FogStruct (FogStruct _fogStruct)
	{
		overrideRenderSettings = _fogStruct.overrideRenderSettings;

		fog = _fogStruct.fog;
		fogColor = _fogStruct.fogColor;
		fogMode = _fogStruct.fogMode;

		fogDensity = _fogStruct.fogDensity;
		linearFogStart = _fogStruct.linearFogStart;
		linearFogEnd = _fogStruct.linearFogEnd;
	}
	
	/// <summary>
	/// Returns false for null; the float fields must match exactly, while fogColor uses Unity's
	/// Color equality.
	/// </summary>
	public virtual bool CompareTo (FogStruct @struct)
	{
		return @struct != null && overrideRenderSettings == @struct.overrideRenderSettings &&
			fog == @struct.fog &&
			fogColor == @struct.fogColor &&
			fogMode == @struct.fogMode &&
			fogDensity == @struct.fogDensity &&
			linearFogStart == @struct.linearFogStart &&
			linearFogEnd == @struct.linearFogEnd;
	}
	
	/// <summary>
	/// Writes all seven fields onto the given instance, overwriting whatever it held.
	/// </summary>
	public virtual void CopyTo (FogStruct @struct)
	{
		if (@struct == null)
		{
			@struct = new FogStruct ();
		}

		@struct.overrideRenderSettings = overrideRenderSettings;

		@struct.fog = fog;
		@struct.fogColor = fogColor;
		@struct.fogMode = fogMode;

		@struct.fogDensity = fogDensity;
		@struct.linearFogStart = linearFogStart;
		@struct.linearFogEnd = linearFogEnd;
	}

	public virtual void SetRenderSettings ()
	{
		// When kGlobals.useLocalFogSettings is true the method writes nothing, and the global fog
		// keeps its current values.
		if (!kGlobals.useLocalFogSettings)
		{
			RenderSettings.fog = fog;
			RenderSettings.fogColor = fogColor;
			RenderSettings.fogMode = fogMode;

			RenderSettings.fogDensity = fogDensity;
			RenderSettings.fogStartDistance = linearFogStart;
			RenderSettings.fogEndDistance = linearFogEnd;
		}
	}
}
