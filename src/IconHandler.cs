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

	/// <summary>
	/// Selects this atom type on a click over either the icon or its label and speaks the name.
	/// </summary>
	public virtual void OnGUI()
	{
		if ((bool)(UnityEngine.Object)((Component)this).GetComponent<GUITexture>() && (bool)(UnityEngine.Object)((Component)this).GetComponent<GUIText>() && (bool)(UnityEngine.Object)logic)
		{
			if (visible)
			{
				Rect screenRect = ((GUIElement)((Component)this).GetComponent<GUITexture>()).GetScreenRect();
				// GetScreenRect has its origin at the bottom, while GUI mouse positions start at
				// the top, so y is flipped: y' = Screen.height - y - height.
				Rect rect = new Rect(screenRect.x, (float)Screen.height - screenRect.y - screenRect.height, screenRect.width, screenRect.height);
				Rect screenRect2 = ((GUIElement)((Component)this).GetComponent<GUIText>()).GetScreenRect();
				Rect rect2 = new Rect(screenRect2.x, (float)Screen.height - screenRect2.y - screenRect2.height, screenRect2.width, screenRect2.height);
				if (Event.current.type == EventType.MouseDown && (rect.Contains(Event.current.mousePosition) || rect2.Contains(Event.current.mousePosition)))
				{
					logic.selectedTypeID = atomContainerTypeID;
					string text = rawText;
					// Text after the first '(' is upper-cased and spaced letter by letter, e.g.
					// "Water(h2o)" becomes "Water( H 2 O ) " so each symbol is read separately;
					// text after a second '(' is dropped.
					string[] array = text.Split(new char[1] { '(' });
					if (array.Length > 1)
					{
						string text2 = array[0];
						string text3 = "(" + array[1].ToUpper();
						string text4 = string.Empty;
						int num = 0;
						while (num < text3.Length)
						{
							text4 += text3[num] + " ";
							num++;
						}
						text = text2 + text4;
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
			// The name comes from the child at 3 + atomContainerTypeID, so type 0 reads child
			// index 3.
			rawText = kData.language.dataXML.children[logic.XMLChildNum].children[3 + atomContainerTypeID].attributes["name"];
			if (k.data.IsRightToLeft())
			{
				label = kConverter.TextToRTL(rawText, GetType().Name + rawText);
			}
			else
			{
				label = rawText;
			}
			// The label rectangle is measured in bold, then the previous style is restored, giving
			// the bold extent without changing how the text draws.
			FontStyle fontStyle = ((Component)this).GetComponent<GUIText>().fontStyle;
			((Component)this).GetComponent<GUIText>().fontStyle = FontStyle.Bold;
			textRect = ((GUIElement)((Component)this).GetComponent<GUIText>()).GetScreenRect();
			((Component)this).GetComponent<GUIText>().fontStyle = fontStyle;
		}
	}

	public virtual void Main()
	{
	}
}
