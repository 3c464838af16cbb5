/*
 * Pairs a single float offset, which defaults to zero, with an override flag.
 */
using System;

[Serializable]
public class TextSettingOffset
{
	public bool overrideProperty;
	public float offset;
}
