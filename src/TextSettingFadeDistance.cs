/*
 * Pairs a FadeDistance value with an override flag, and neither is set here.
 */
using System;

[Serializable]
public class TextSettingFadeDistance
{
	public bool overrideProperty;
	public FadeDistance fadeDistance;
}
