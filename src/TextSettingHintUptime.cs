/*
 * Pairs a float hint uptime, which defaults to zero, with an override flag.
 */
using System;

[Serializable]
public class TextSettingHintUptime
{
	public bool overrideProperty;
	public float hintUptime;
}
