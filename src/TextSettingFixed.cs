/*
 * Pairs the fixed flag with an override flag, and both start false.
 */
using System;

[Serializable]
public class TextSettingFixed
{
	public bool overrideProperty;
	public bool @fixed;
}
