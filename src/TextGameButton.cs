/*
 * Stores one text button's raw text, one display string per state and its drag and layout data;
 * GetText returns the string for the current state. SetText must run before GetText, because the
 * constructor leaves every string empty. In right-to-left languages, SetText converts each state's
 * string with the given width and that state's skin style.
 */
using System;
using UnityEngine;

[Serializable]
public class TextGameButton
{
	public string textNormal;
	
	public string textSelected;
	
	public string textWrong;
	
	public string rawText;
	
	public TextGameButtonState state;
	
	public int height;
	
	public kText2D text2D;
	
	public kText3D text3D;
	
	public bool dragged;
	
	public Vector2 dragPosition;
	
	public Rect rect;
	
	public TextGameButton() : 
		base()
	{
		textNormal = string.Empty;
		textSelected = string.Empty;
		textWrong = string.Empty;
		rawText = string.Empty;
		state = TextGameButtonState.None;
	}
	
	public virtual void SetText(string _text, int width)
	{
		// rawText keeps the input exactly as passed, before newline removal or conversion.
		rawText = _text;
		_text = kUtils.RemoveNewlines(_text);
		textNormal = _text;
		textSelected = _text;
		textWrong = _text;
		if (k.data.IsRightToLeft())
		{
			GUISkin gUISkin = k.skinManager.GetCurrentGUISkin();
			// Without a skin, a single unstyled conversion is shared by all three states.
			if ((bool)gUISkin)
			{
				GUIStyle style = gUISkin.GetStyle("Text Game Button Normal");
				GUIStyle style2 = gUISkin.GetStyle("Text Game Button Selected");
				GUIStyle style3 = gUISkin.GetStyle("Text Game Button Wrong");
				textNormal = kConverter.TextToRTL(_text, (float)width, style);
				textSelected = kConverter.TextToRTL(_text, (float)width, style2);
				textWrong = kConverter.TextToRTL(_text, (float)width, style3);
			}
			else
			{
				textNormal = kConverter.TextToRTL(_text);
				textSelected = textNormal;
				textWrong = textNormal;
			}
		}
	}
	
	public virtual string GetText()
	{
		string result = string.Empty;
		// A state outside the three handled cases yields an empty string.
		switch (state)
		{
			case TextGameButtonState.None: result = textNormal; break;
			case TextGameButtonState.Selected: result = textSelected; break;
			case TextGameButtonState.Wrong: result = textWrong; break;
		}
		return result;
	}
	
	public virtual void SetState(TextGameButtonState _state)
	{
		state = _state;
	}
	
	public virtual bool IsSelected()
	{
		return state == TextGameButtonState.Selected;
	}
	
	public virtual bool IsWrong()
	{
		return state == TextGameButtonState.Wrong;
	}
}
