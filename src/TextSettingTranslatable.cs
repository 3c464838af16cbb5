/*
 * Pairs a translatable flag, which defaults to true, with an override flag.
 */
using System;

[Serializable]
public class TextSettingTranslatable
{
	public TextSettingTranslatable()
	{
		translatable = true;
	}

	public bool overrideProperty;
	public bool translatable;
}
