/*
 * Pairs a TextureSettings object with an override flag, and neither is initialized here.
 */
using System;

[Serializable]
public class Text3DSettingTextureSettings
{
	public bool overrideProperty;
	public TextureSettings textureSettings;
}
