/*
 * Pairs a Unity font style, which defaults to Normal, with an override flag.
 */
using System;
using UnityEngine;

[Serializable]
public class TextSettingFontStyle
{
	public TextSettingFontStyle()
	{
		fontStyle = FontStyle.Normal;
	}

	public bool overrideProperty;
	public FontStyle fontStyle;
}
