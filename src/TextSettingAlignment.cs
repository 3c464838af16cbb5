/*
 * Pairs a text alignment, which defaults to centered, with an override flag.
 */
using System;
using UnityEngine;

[Serializable]
public class TextSettingAlignment
{
	public TextSettingAlignment()
	{
		alignment = TextAlignment.Center;
	}

	public bool overrideProperty;
	public TextAlignment alignment;
}
