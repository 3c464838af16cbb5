/*
 * Pairs hint text, which defaults to an empty string, with an override flag.
 */
using System;

[Serializable]
public class TextSettingHint
{
	public TextSettingHint()
	{
		hint = string.Empty;
	}

	public bool overrideProperty;
	public string hint;
}
