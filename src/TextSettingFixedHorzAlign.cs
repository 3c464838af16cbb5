/*
 * Pairs a horizontal alignment, which defaults to Left, with an override flag.
 */
using System;

[Serializable]
public class TextSettingFixedHorzAlign
{
	public TextSettingFixedHorzAlign()
	{
		fixedHorzAlign = HorzAlign.Left;
	}

	public bool overrideProperty;
	public HorzAlign fixedHorzAlign;
}
