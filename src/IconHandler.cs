/*
 * Shows one selectable atom-container type as a GUITexture icon with a GUIText label. Update
 * refreshes the label from the language XML each frame. OnGUI, on a mouse press over the icon or
 * the label, stores the type id in the ChemGame logic and asks text-to-speech to read the name.
 */
using System;
using UnityEngine;

[Serializable]
public class IconHandler : MonoBehaviour
{
	public int atomContainerTypeID;

	[HideInInspector]
	public ChemGame logic;

	public Color color;

	public bool visible;

	public string label;

	public string rawText;

	public Rect textRect;

	public IconHandler()
	{
		visible = true;
		rawText = string.Empty;
	}

	public virtual void OnGUI()
	{
		if ((bool)GetComponent<GUITexture>() && (bool)GetComponent<GUIText>() && (bool)logic)
		{
			if (visible)
			{
				Rect iconScreenRect = GetComponent<GUITexture>().GetScreenRect();
				// GUITexture rectangles measure y up from the bottom of the screen, while GUI
				// events measure y down from the top, so y is flipped: on a 600-high screen, y 100
				// with height 50 gives 450.
				Rect iconRect = new Rect(iconScreenRect.x, (float)Screen.height - iconScreenRect.y - iconScreenRect.height, iconScreenRect.width, iconScreenRect.height);
				Rect labelScreenRect = GetComponent<GUIText>().GetScreenRect();
				Rect labelRect = new Rect(labelScreenRect.x, (float)Screen.height - labelScreenRect.y - labelScreenRect.height, labelScreenRect.width, labelScreenRect.height);
				if (Event.current.type == EventType.MouseDown && (iconRect.Contains(Event.current.mousePosition) || labelRect.Contains(Event.current.mousePosition)))
				{
					logic.selectedTypeID = atomContainerTypeID;
					string text = rawText;
					// A name with a parenthesised part is read letter by letter: "Salt(nacl)"
					// becomes "Salt( N A C L ) "; only the text between the first and second '('
					// is kept.
					string[] nameParts = text.Split(new char[1] { '(' });
					if (nameParts.Length > 1)
					{
						string namePart = nameParts[0];
						string formulaPart = "(" + nameParts[1].ToUpper();
						string spacedFormula = string.Empty;
						int charIndex = 0;
						while (charIndex < formulaPart.Length)
						{
							spacedFormula += formulaPart[charIndex] + " ";
							charIndex++;
						}
						text = namePart + spacedFormula;
					}
					k.textToSpeech.GetSpeechByType(text, "ChemGame");
				}
			}
		}
	}

	public virtual void Update()
	{
		if (kData.language.dataXML != null)
		{
			// The type's name sits at child 3 + atomContainerTypeID of the game's XML node, so
			// type 2 reads child 5.
			rawText = kData.language.dataXML.children[logic.XMLChildNum].children[3 + atomContainerTypeID].attributes["name"];
			if (k.data.IsRightToLeft())
			{
				label = kConverter.TextToRTL(rawText, GetType().Name + rawText);
			}
			else
			{
				label = rawText;
			}
			// textRect is measured in bold, and then the label's own style is restored.
			FontStyle fontStyle = GetComponent<GUIText>().fontStyle;
			GetComponent<GUIText>().fontStyle = FontStyle.Bold;
			textRect = GetComponent<GUIText>().GetScreenRect();
			GetComponent<GUIText>().fontStyle = fontStyle;
		}
	}

	public virtual void Main()
	{
	}
}
