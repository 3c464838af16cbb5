/*
 * Wraps one text string for GUILayout drawing and caches a right-to-left conversion of it. The
 * cache is reused while the width and the style name stay the same. Render mirrors the style
 * alignment, draws the text GetText returns, and records the drawn rect. It also sends a
 * mouse-down inside that rect to text-to-speech, then refreshes textSize from the displayed text.
 * GetText calls CreateRTL only when the cache is empty or the width or style has changed.
 */
using UnityHelpers = UnityScript.Lang.UnityBuiltins;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class TextRenderData : GUIElementRenderData {
	
	public string text;
	public string textRTL;
	public int textWidth;
	public GUIStyle textStyle;
	public Rect usedTextRect;
	public Vector2 textSize = Vector2.zero;
	public bool multiLanguage;
	
	public TextRenderData(string _text) {

		this.text = _text;
		this.textRTL = "";
		this.textWidth = 0;
		this.textStyle = null;
		// With this constructor multiLanguage is true, so the text is eligible for RTL conversion.
		this.multiLanguage = true;
	}
	public TextRenderData(string _text, bool _multiLanguage) {
		this.text = _text;
		this.textRTL = "";
		this.textWidth = 0;
		this.textStyle = null;
		this.multiLanguage = _multiLanguage;
	}
	
	public virtual Rect Render(int width, GUIStyle style, GUILayoutOption[] layoutOptions, bool isRTL) {
	
		return Render(width, style, layoutOptions, isRTL, null);
	}
	
	public virtual Rect Render(int width, GUIStyle style, GUILayoutOption[] layoutOptions, bool isRTL, WindowBase window) {

		style.alignment = ConvertGUIElementAlignment(style.alignment, isRTL);
		
		string text = GetText(width, style);
		GUILayout.Label(text, style, layoutOptions);
		usedTextRect = GUILayoutUtility.GetLastRect();
						
		// Acts only when k.textToSpeech is set and the current event is a mouse-down inside the
		// drawn label. A given window receives this whole object; without one, the raw text goes
		// straight to k.textToSpeech.
		if (k.textToSpeech && Event.current.type == EventType.MouseDown) {
			if (usedTextRect.Contains(Event.current.mousePosition)) {
				if (window) {
					window.GetSpeech(this);
				}
				else {
					k.textToSpeech.GetSpeech(this.text);
				}
			}
		}
		
		// Measures the text that was displayed, which may be the RTL form, not this.text.
		textSize = GetSize(text, width, style);

		return usedTextRect;
	}		
	
	public virtual Vector2 GetSize(string wrappedText, int width, GUIStyle style) {
		
		Vector2 textSize = Vector2.zero;
		if (width > 0) {
			textSize = new Vector2(width , style.CalcHeight(new GUIContent(wrappedText), width));
		}
		else {
			textSize = style.CalcSize(new GUIContent(wrappedText));
		}
		// A positive width fixes the width and measures the wrapped height; otherwise the natural
		// size is used. A result of (0,0) or (1,1) counts as invalid, and the previous textSize is
		// kept instead.
		return (IsSizeValid(textSize) ? textSize : this.textSize);
	}
	
	protected virtual bool IsSizeValid(Vector2 textSize) {
		return textSize != Vector2.zero && textSize != Vector2.one;
	}
	
	public virtual string GetText(int width, GUIStyle style) {
	
		string result = String.Empty;	
		if (this.text != String.Empty) {	
			// Text equal to the triple-dots constant, and text with multiLanguage false, is
			// returned as stored.
			if (k.data.IsRightToLeft() && this.text != kConstants.STRING_TRIPLE_DOTS && multiLanguage) {
				
				bool widthIsNew = (width != textWidth) ? true : false;
				// Styles are compared by name only. A null style never counts as new.
				bool styleIsNew = (style != null && (this.textStyle == null || this.textStyle.name != style.name)) ? true : false;
					
				if (textRTL != String.Empty && widthIsNew == false && styleIsNew == false) {
					result = textRTL;
				}
				else {
					result = CreateRTL(width, style);
					
					textRTL = result;
					textWidth = width;
					textStyle = style;
					// Clears textSize so that GetSize's fallback cannot return a size measured for
					// the previous width or style.
					textSize = Vector2.zero;
				}	
			}
			else {
				result = this.text;
			}
		}		
		return result;
	}

	public virtual string GetRawText () {
	
		string result = String.Empty;	
		if (this.text != String.Empty) {		
			result = this.text;
		} 
		
		return result;
	}
	
	public virtual string CreateRTL(int width, GUIStyle style) {
	
		// With a positive width and a style, the width-aware conversion is used; otherwise the
		// plain one. Both receive the type name plus the text as an extra argument.
		return (width > 0 && style != null) ? kConverter.TextToRTL(this.text, (float)width, style, this.GetType().Name + this.text) : kConverter.TextToRTL(this.text, this.GetType().Name + this.text);
	}
}
