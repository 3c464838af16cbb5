/*
 * Pairs a texture tint, which defaults to every channel 0.5, with an override flag.
 */
using System;
using UnityEngine;

[Serializable]
public class TextSettingTextureColor
{
	public TextSettingTextureColor()
	{
		textureColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public bool overrideProperty;
	public Color textureColor;
}
