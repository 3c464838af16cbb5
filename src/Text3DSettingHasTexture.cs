/*
 * Pairs a has-texture flag with an override flag, and both default to false.
 */
using System;

[Serializable]
public class Text3DSettingHasTexture
{
	public bool overrideProperty;
	public bool hasTexture;
}
