using System;

/// <summary>
/// Binds one of AniMat's 32 Vector4 curves (curveID) to a property of the material at
/// materialID on the renderer. materialPropertyTypeActiveItem picks how the vector is written:
/// 0 colour RGBA, 1 colour RGB, 2 colour alpha, 3 texture tiling and offset, 4 tiling,
/// 5 offset, 6 float from x.
/// </summary>
[Serializable]
public class MaterialPropertyControlItem
{
	public bool AniMatCurveEnabled = true;
	public int curveID = 0;
	public int materialID = 0;
	public int materialPropertyTypeActiveItem = 0;
	public string materialPropertyName = "_Color";
}
