/*
 * Pairs a visible flag, which defaults to true, with an override flag.
 */
using System;

[Serializable]
public class TextSettingVisible
{
	public TextSettingVisible()
	{
		visible = true;
	}

	public bool overrideProperty;
	public bool visible;
}
