/*
 * Pairs a fade speed, which defaults to 4, with an override flag.
 */
using System;

[Serializable]
public class TextSettingFadeSpeed
{
	public TextSettingFadeSpeed()
	{
		fadeSpeed = 4f;
	}

	public bool overrideProperty;
	public float fadeSpeed;
}
