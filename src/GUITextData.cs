/*
 * Stores a display string and its raw form, plus a cache of wrapped variants keyed by font size
 * and width. Every setter marks the state Updated, and only SetState or ResetState move it
 * elsewhere, so a consumer can check the state for changes and then reset it.
 */
using UnityEngine;

[System.Serializable]
public class GUITextData {
	public string				text;
	public string				rawText;
	public GUITextDataState		state;
	public GUIWrappedTextData[]	wrappedTextData;
	
	public GUITextData() {
		text				= string.Empty;
		rawText				= string.Empty;
		state				= GUITextDataState.None;
		wrappedTextData		= new GUIWrappedTextData[0];
	}
	
	/// <summary>
	/// Copies only text and rawText; the source's wrapped entries are not carried over.
	/// </summary>
	public virtual void Set(GUITextData guiTextData) {
		text	= guiTextData.text;
		rawText	= guiTextData.rawText;
		state	= GUITextDataState.Updated;
	}
	
	/// <summary>
	/// Leaves the state and the wrapped entries unchanged.
	/// </summary>
	public virtual void Reset() {
		text	= string.Empty;
		rawText	= string.Empty;
	}

	public virtual string GetText() {
		return text;
	}

	public virtual string GetText(int fontSize, int width) {
		// Loop to find wrappedText with correct fontSize and width.
		for(int i = 0; i < wrappedTextData.Length; i++) {
			// Both keys must match exactly: an entry for size 12 and width 200 does not answer a
			// request for width 201.
			if(wrappedTextData[i].fontSize == fontSize && wrappedTextData[i].width == width) {
				return wrappedTextData[i].text;
				
			}
		}
		return string.Empty;
	}

	public virtual void SetText(string _text, int fontSize, int width) {
		// The loop does not break, so every matching entry gets the new text.
		bool wrappedTextDateAlreadyExist	= false;
		
		// Loop to try to find current wrappedTextData.
		for(int i = 0; i < wrappedTextData.Length; i++) {
			
			// If current wrappedTextData exist, update text.
			if(wrappedTextData[i].fontSize == fontSize && wrappedTextData[i].width == width) {
				wrappedTextData[i].text	= _text;
				wrappedTextDateAlreadyExist	= true;
			}
		}
		
		// If current wrappedTextData was not found, create a new one and add it to the array.
		if(!wrappedTextDateAlreadyExist) {
			// Concatenates into a new array, so each new size and width pair grows it by one.
			wrappedTextData	= (GUIWrappedTextData[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GUIWrappedTextData), wrappedTextData, new GUIWrappedTextData[]{ new GUIWrappedTextData(_text, fontSize, width) });
		}
		
		// Finally, update state.
		state	= GUITextDataState.Updated;
	}

	public virtual string GetRawText() {
		return rawText;
	}

	public virtual void SetText(string _text) {
		text = _text;
		state = GUITextDataState.Updated;
	}

	public virtual void SetRawText(string _rawText) {
		rawText = _rawText;
		state = GUITextDataState.Updated;
	}

	public virtual void SetText(string _text, string _rawText) {
		text	= _text;
		rawText	= _rawText;
		state = GUITextDataState.Updated;
	}
	
	public virtual void SetState(GUITextDataState _state) {
		state = _state;
	}
	
	public virtual void ResetState() {
		state = GUITextDataState.None;
	}
}
