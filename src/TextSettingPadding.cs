/*
 * Pairs padding, built from the values 8, 8, 8 and 9, with an override flag.
 */
using System;

[Serializable]
public class TextSettingPadding
{
	public TextSettingPadding()
	{
		padding = new TextPadding(8, 8, 8, 9);
	}

	public bool overrideProperty;
	public TextPadding padding;
}
