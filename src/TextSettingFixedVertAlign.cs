/*
 * Pairs a vertical alignment, which defaults to Top, with an override flag.
 */
using System;

[Serializable]
public class TextSettingFixedVertAlign
{
	public TextSettingFixedVertAlign()
	{
		fixedVertAlign = VertAlign.Top;
	}

	public bool overrideProperty;
	public VertAlign fixedVertAlign;
}
