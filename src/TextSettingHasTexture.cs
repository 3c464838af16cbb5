/*
 * Pairs a has-texture flag, which defaults to true, with an override flag.
 */
using System;

[Serializable]
public class TextSettingHasTexture
{
	public TextSettingHasTexture()
	{
		hasTexture = true;
	}

	public bool overrideProperty;
	public bool hasTexture;
}
