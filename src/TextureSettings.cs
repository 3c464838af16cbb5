/*
 * Holds texture placement settings, with tesselation on auto at 20 and offsetZ at 0.02 by default.
 * Per axis, the background grows by -0.2 and the border by 0.7, and offsets and growth are
 * relative to text size by default.
 */
using System;
using UnityEngine;

[Serializable]
public class TextureSettings
{
	public TextureSettings()
	{
		autoTesselation = true;
		tesselation = 20;
		offsetXYRelativeToTextSize = true;
		offsetZ = 0.02f;
		growBackground = new Vector2(-0.2f, -0.2f);
		growBorder = new Vector2(0.7f, 0.7f);
		growRelativeToTextSize = true;
	}

	public bool autoTesselation;
	public int tesselation;
	public Vector2 offsetXY;
	public bool offsetXYRelativeToTextSize;
	public float offsetZ;
	public float shaderOffsetZ;
	public Vector2 growBackground;
	public Vector2 growBorder;
	public bool growRelativeToTextSize;
}
