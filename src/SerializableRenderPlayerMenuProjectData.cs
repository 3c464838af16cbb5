/*
 * ScriptableObject snapshot of a project's per-language titles, languages, icons and keywords,
 * filled from a RenderPlayerMenuProjectData by Setup. The text lookups return the label for an
 * exact language id match, or an empty string when none exists.
 */
using UnityEngine;

[System.Serializable]
public class SerializableRenderPlayerMenuProjectData :ScriptableObject
{
	public GUITextLanguageData[] titles = new GUITextLanguageData[0];
	public string[] languages = new string[0];
	public string[] icons = new string[0];
	public GUITextLanguageData[] keywords = new GUITextLanguageData[0];

	//==============================================================
	public virtual string GetTitleText (string langId)
	{
		string text = string.Empty;

		for (int j = 0; j < titles.Length; j++) {
			if (titles[j].id == langId) {
				text = titles[j].label.GetText();
				break;
			}
		}
		return text;
	}

	//==============================================================
	public virtual string GetKeywordText (string langId)
	{
		string text = string.Empty;
		
		for (int j = 0; j < keywords.Length; j++) {
			if (keywords[j].id == langId) {
				text = keywords[j].label.GetText();
				break;
			}
		}
		return text;
	}

	//==============================================================
	public virtual void Setup (RenderPlayerMenuProjectData @object)
	{
		// Leaves the source's arrays in place.
		Setup (@object, false);
	}

	//==============================================================
	public virtual void Setup (RenderPlayerMenuProjectData @object, bool destroySource)
	{
		// Array references are shared with the source, not cloned, so later edits to the elements
		// show in both.
		this.titles = @object.titles;
		this.languages = @object.languages;
		this.icons = @object.icons;
		this.keywords = @object.keywords;
		
		// With destroySource, the source gets fresh empty arrays, leaving this asset as the only
		// holder of the data.
		if (destroySource) {
			@object.titles = new GUITextLanguageData[0];
			@object.languages = new string[0];
			@object.icons = new string[0];
			@object.keywords = new GUITextLanguageData[0];
		}
	}

	//==============================================================
	public virtual void Apply (RenderPlayerMenuProjectData @object)
	{
	}
}
