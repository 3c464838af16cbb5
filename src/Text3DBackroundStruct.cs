/*
 * Serializable bundle of background settings: tesselation with an auto flag, XY and Z offsets, a
 * shader Z offset, and grow amounts for background and border.
 */
using UnityEngine;

using Boo.Lang;

using System;

[System.Serializable]
public class Text3DBackroundStruct
{
	public bool autoTesselation = true;
	
	public int tesselation = 20;
	
	public Vector2 offsetXY = new Vector2(0, -0.2f);
	public bool offsetXYRelativeToTextSize = true;
	
	public float offsetZ = 0.02f;
	
	public float shaderOffsetZ = 0;
	
	public Vector2 growBackground = new Vector2(-0.2f, -0.2f);
	
	public Vector2 growBorder = new Vector2(0.7f, 0.7f);
	public bool growRelativeToTextSize = true;
}
