/*
 * Pairs an integer XMLChildren1 value, which defaults to zero, with an override flag.
 */
using System;

[Serializable]
public class TextSettingXMLChildren1
{
	public bool overrideProperty;
	public int XMLChildren1;
}
