/*
 * Pairs a mode exclusion, which defaults to None, with an override flag.
 */
using System;

[Serializable]
public class TextSettingExcludedFrom
{
	public TextSettingExcludedFrom()
	{
		excludedFrom = TextModeExclusion.None;
	}

	public bool overrideProperty;
	public TextModeExclusion excludedFrom;
}
