/*
 * Pairs the hintShowWhenAnimated flag, which defaults to true, with an override flag.
 */
using System;

[Serializable]
public class TextSettingHintShowWhenAnimated
{
	public TextSettingHintShowWhenAnimated()
	{
		hintShowWhenAnimated = true;
	}

	public bool overrideProperty;
	public bool hintShowWhenAnimated;
}
