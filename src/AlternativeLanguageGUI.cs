/*
 * Draws a row of flag buttons to the left of a named toolbar button and highlights the current
 * language's flag. A clicked flag's language id is passed to the control object. Update waits
 * until the skin manager reports that it is initialized, then resolves the anchor button and loads
 * the flag textures from the language data. A click only records the wanted language in
 * SetLanguage, and a later Update sends it on. OnLanguageChanged, which OnReady calls with the
 * current global language id, decides which flag is shown as active.
 */
using System;

using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AlternativeLanguageGUI : MonoBehaviour
{
	public string anchorToolButtonName = "Volume";

	public ToolButtonStruct anchorToolButton;

	public int padding = 10;

	/// <summary>
	/// Inspector switch: when it is set, the next Update reloads the flag textures and clears it
	/// again.
	/// </summary>
	public bool load;

	/// <summary>
	/// One entry per language id. GetAlternativeLanguageIconData appends entries on demand, and
	/// OnGUI draws them from the last to the first.
	/// </summary>
	public AlternativeLanguageGUILanguageIconData[] languageIconData = new AlternativeLanguageGUILanguageIconData[0];

	public int depth = -300;

	private bool initialized;

	/// <summary>
	/// Size of the last icon drawn. OnGUI uses it on the next frame to place the first button, and
	/// both values are zero until an icon has been drawn.
	/// </summary>
	private int buttonHeight;

	private int buttonWidth;

	/// <summary>
	/// A value later than Time.time marks a pending language change, and Update resets it to -1
	/// once the change is sent.
	/// </summary>
	private float languageChangeTime;

	private float languageChangeDelay = 0.25f;

	private string desiredLanguage;

	public virtual void DoReady()
	{
		GetAnchor();
		Load();
	}

	public virtual void GetAnchor()
	{
		anchorToolButton = k.toolButtons.GetButton(anchorToolButtonName);
	}

	public virtual void Update()
	{
		if (load)
		{
			Load();
			load = false;
		}
		if (!initialized && k.skinManager)
		{
			if (k.skinManager.IsInitialized())
			{
				DoReady();
				initialized = true;
			}
		}
		// This holds while the stored time is still ahead of the clock, which is true on the first
		// Update after SetLanguage. Resetting to -1 stops the same change from being sent again.
		if (!(languageChangeTime <= Time.time))
		{
			k.control.SetLanguage(desiredLanguage, SenderType.Anything);
			languageChangeTime = -1f;
		}
	}

	/// <summary>
	/// Linear search by id. An unknown id gets a new entry appended by copying the array, so
	/// repeated calls with the same id reuse one entry.
	/// </summary>
	public virtual AlternativeLanguageGUILanguageIconData GetAlternativeLanguageIconData(string id)
	{
		for (int i = 0; i < languageIconData.Length; i++)
		{
			if (languageIconData[i].id == id)
			{
				return languageIconData[i];
			}
		}
		AlternativeLanguageGUILanguageIconData newIconData = new AlternativeLanguageGUILanguageIconData(id);
		languageIconData = (AlternativeLanguageGUILanguageIconData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(AlternativeLanguageGUILanguageIconData), languageIconData, new AlternativeLanguageGUILanguageIconData[1] { newIconData });
		return newIconData;
	}

	public virtual void Load()
	{
		// Only the plain icon is copied from the language data. iconEnabled must already be set on
		// the entry, or OnGUI skips it.
		for (int i = 0; i < kData.languages.Length; i++)
		{
			AlternativeLanguageGUILanguageIconData iconData = GetAlternativeLanguageIconData(kData.languages[i].id);
			iconData.icon = kData.languages[i].flags.icon;
		}
	}

	public virtual void SetLanguage(AlternativeLanguageGUILanguageIconData chosenLanguageIconData)
	{
		desiredLanguage = chosenLanguageIconData.id;
		languageChangeTime = Time.time + languageChangeDelay;
	}

	public virtual void OnReady()
	{
		// The first element is only a sender label; OnLanguageChanged converts it to a string and
		// does not use it further.
		string[] args = new string[3] { "dickbutt", kGlobals.languageId, null };
		OnLanguageChanged((object[])args);
	}

	public virtual void OnLanguageChanged(object[] @params)
	{
		object senderParam = @params[0];
		if (!(senderParam is string))
		{
			senderParam = Boo.Lang.Runtime.RuntimeServices.Coerce(senderParam, typeof(string));
		}
		string sender = (string)senderParam;
		object languageParam = @params[1];
		if (!(languageParam is string))
		{
			languageParam = Boo.Lang.Runtime.RuntimeServices.Coerce(languageParam, typeof(string));
		}
		string languageId = (string)languageParam;
		// Entries whose id matches become active and all others inactive. With no match, every
		// flag is drawn inactive.
		for (int i = 0; i < languageIconData.Length; i++)
		{
			if (languageIconData[i].id == languageId)
			{
				languageIconData[i].enabled = true;
			}
			else
			{
				languageIconData[i].enabled = false;
			}
		}
	}

	public virtual void OnGUI()
	{
		GUI.depth = depth;
		if (anchorToolButton != null)
		{
			// Starts just left of the anchor, leaving a scaled padding gap and the width of the
			// previous frame's icon. For example, anchor x 800, padding 10, skinSize 1 and width
			// 48 give x = 742.
			int x = (int)(anchorToolButton.rect.x - (float)((float)padding * kGlobals.skinSize) - (float)buttonWidth);
			// Centers the icon within the anchor's height, with the anchor's bottom taken at the
			// toolbar's visible height. For example, visible height 60, anchor height 50 and icon
			// height 40 give y = 60 - 40 - 5 = 15.
			int y = (int)((float)k.toolBar.GetVisibleHeight() - (float)buttonHeight - (anchorToolButton.rect.height - (float)buttonHeight) * 0.5f);
			for (int i = languageIconData.Length - 1; i >= 0; i--)
			{
				// An entry that lacks either texture is skipped and takes no space in the row.
				if (!languageIconData[i].icon || !languageIconData[i].iconEnabled)
				{
					continue;
				}
				buttonHeight = languageIconData[i].icon.height;
				buttonWidth = languageIconData[i].icon.width;
				Rect position = new Rect(x, y, languageIconData[i].icon.width, languageIconData[i].icon.height);
				// The active language shows its iconEnabled texture, and the others show their
				// plain icon.
				GUI.DrawTexture(position, (!languageIconData[i].enabled) ? languageIconData[i].icon : languageIconData[i].iconEnabled);
				if (position.Contains(Event.current.mousePosition) && Event.current.type == EventType.MouseUp)
				{
					SetLanguage(languageIconData[i]);
				}
				// Moves left by this icon's width plus the scaled padding for the next flag.
				x = (int)((float)x - (position.width + (float)((float)padding * kGlobals.skinSize)));
			}
		}
	}
}
