/*
 * Pairs a font size, which defaults to 22, with an override flag.
 */
using System;

[Serializable]
public class TextSettingFontSize
{
	public TextSettingFontSize()
	{
		fontSize = 22;
	}

	public bool overrideProperty;
	public int fontSize;
}
