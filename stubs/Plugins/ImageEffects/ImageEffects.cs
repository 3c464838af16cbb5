// Stand-in for the Standard Assets image effects (BloomAndLensFlares, Vignetting, TiltShift, SunShafts): components that keep their settings and render nothing.
using UnityEngine;

/// <summary>The lens flare look of BloomAndLensFlares.</summary>
public enum LensflareStyle34
{
	Ghosting = 0,
	Anamorphic = 1,
	Combined = 2
}

/// <summary>Whether BloomAndLensFlares shows its basic or all settings.</summary>
public enum TweakMode34
{
	Basic = 0,
	Complex = 1
}

/// <summary>Whether the bloom works in HDR.</summary>
public enum HDRBloomMode
{
	Auto = 0,
	On = 1,
	Off = 2
}

/// <summary>How the bloom is blended onto the image.</summary>
public enum BloomScreenBlendMode
{
	Screen = 0,
	Add = 1
}

/// <summary>
/// Bloom and lens flares.
/// </summary>
public class BloomAndLensFlares : PostEffectsBase
{
	public TweakMode34 tweakMode = TweakMode34.Basic;
	public BloomScreenBlendMode screenBlendMode = BloomScreenBlendMode.Add;
	public HDRBloomMode hdr = HDRBloomMode.Auto;
	public float sepBlurSpread = 1.5f;
	public float useSrcAlphaAsMask = 0.5f;
	public float bloomIntensity = 1.0f;
	public float bloomThreshhold = 0.5f;
	public int bloomBlurIterations = 2;
	public bool lensflares = false;
	public int hollywoodFlareBlurIterations = 2;
	public LensflareStyle34 lensflareMode = LensflareStyle34.Anamorphic;
	public float hollyStretchWidth = 3.5f;
	public float lensflareIntensity = 0.75f;
	public float lensflareThreshhold = 0.5f;
}

/// <summary>
/// Darkens the image towards its corners.
/// </summary>
public class Vignetting : PostEffectsBase
{
	public float intensity = 0.375f;
}

/// <summary>
/// Blurs the image away from a focal distance.
/// </summary>
public class TiltShift : PostEffectsBase
{
	public float focalPoint = 30.0f;
	public float smoothness = 1.65f;
}

/// <summary>
/// Light shafts from a bright source.
/// </summary>
public class SunShafts : PostEffectsBase
{
}
