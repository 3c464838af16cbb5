/*
 * Component listing global line settings, each pairing an overrideProperty flag with a value for
 * base and peak color, width, symbol and scale, and for tint, render queue and visibility. The
 * fields have no initializers, and Awake, Update and Main have empty bodies.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Accessories/Dummy/LineGlobalSettings")]
public class LineGlobalSettings : MonoBehaviour
{
	public LineColor baseColor;
	public LineWidth baseLineWidth;
	public LineSymbol baseSymbol;
	public LineSymbolScale baseSymbolScale;
	public LineColor peakColor;
	public LineWidth peakLineWidth;
	public LineSymbol peakSymbol;
	public LineSymbolScale peakSymbolScale;
	public LineSettingMaterialTintColor materialTintColor;
	public LineSettingRenderQueue renderQueue;
	public LineSettingVisible visible;

	public void Awake()
	{
	}

	public void Update()
	{
	}

	public void Main()
	{
	}
}
