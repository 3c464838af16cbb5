/*
 * Pairs a hint width limit, which defaults to 350, with an override flag.
 */
using System;

[Serializable]
public class TextSettingHintMaxWidth
{
	public TextSettingHintMaxWidth()
	{
		hintMaxWidth = 350f;
	}

	public bool overrideProperty;
	public float hintMaxWidth;
}
