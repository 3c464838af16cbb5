/*
 * Pairs the load-from-XML flag with an override flag, and both start false.
 */
using System;

[Serializable]
public class Text3DSettingLoadFromXML
{
	public bool overrideProperty;
	public bool loadFromXML;
}
