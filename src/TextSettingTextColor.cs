/*
 * Pairs a text color, which defaults to opaque white, with an override flag.
 */
using System;
using UnityEngine;

[Serializable]
public class TextSettingTextColor
{
	public TextSettingTextColor()
	{
		textColor = new Color(1f, 1f, 1f, 1f);
	}

	public bool overrideProperty;
	public Color textColor;
}
