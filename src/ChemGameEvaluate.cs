/*
 * Loads localized strings for the chemistry game evaluation window from the language service,
 * keeping each id's raw text and a display text that is converted to right-to-left when the
 * language needs it.
 */
using System;

[Serializable]
public class ChemGameEvaluate : WindowEvaluate
{
	public ChemGameEvaluate()
	{
	}

	public override void OnReady()
	{
		base.Reset();
		lastWidth = width;
		lastHeight = height;
	}

	protected override void AddText(string id)
	{
		// An empty id adds nothing; a missing key or a failed read stores the triple-dots
		// placeholder in both maps.
		if (!kUtils.StringEmpty(id))
		{
			if (kJson.JsonContainsKey(kData.language.service, "windows/chemGameEvaluate/" + id))
			{
				try
				{
					string text = kJson.JsonToString(kData.language.service["windows"]["chemGameEvaluate"][id]);
					rawTexts.Add(id, text);
					if (k.data.IsRightToLeft())
					{
						text = kConverter.TextToRTL(text);
					}
					texts.Add(id, text);
				}
				catch (Exception)
				{
					texts.Add(id, kConstants.STRING_TRIPLE_DOTS);
					rawTexts.Add(id, kConstants.STRING_TRIPLE_DOTS);
				}
			}
			else
			{
				texts.Add(id, kConstants.STRING_TRIPLE_DOTS);
				rawTexts.Add(id, kConstants.STRING_TRIPLE_DOTS);
			}
		}
	}
}
