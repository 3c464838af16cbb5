/*
 * Collects every exportable text in the scene into one selectable list: control button labels,
 * then 2D and 3D texts with their hints, then quiz questions and answers, then info texts. Each
 * entry carries a translation id. The text entries have duplicate ids removed and are sorted by
 * that id. Content draws the list and tracks clicks so that only one item can be selected. Ctrl+C
 * copies the selected item as a small JSON object to the clipboard. GetDatas rebuilds the list
 * after initialization and after each language change.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[Serializable]
public class ExportPageItemStruct {
	public ExportPageItemType type;  
	public Rect rect;
	public bool clicked;
	public bool selected;
	public string text;
	public string rawText;
	public string translationId;
	public Vector2 mouseDownPosition;
	public Vector2 mouseUpPosition;
	
	public ExportPageItemStruct() {
		type = ExportPageItemType.None;
	}
}

[Serializable]
public class kExportPage : kPage {
	
	/// <summary>
	/// Grouped by type in the order GetDatas appends them; Content draws a separator wherever the
	/// type changes.
	/// </summary>
	private ExportPageItemStruct[] exportPageItems;
	
	private GUIStyle paragraphStyle;
	private GUIStyle paragraphSelectedStyle;
	private Texture2D selectedBackground;
	
	/// <summary>
	/// Latch that stops a held Ctrl+C from copying again on every repeated key event.
	/// </summary>
	private bool textCopiedToClipboard;
	
	/// <summary>
	/// Filled once in Awake; GetDatas takes quiz items only from entries whose exact type is
	/// WindowQuiz.
	/// </summary>
	private WindowQuiz[] windowQuiz;
	
	public kExportPage() {
		exportPageItems = new ExportPageItemStruct[0];
		windowQuiz = new WindowQuiz[0];
	}

	public override void Awake() {
		base.Awake();
		
		id = kConstants.PAGE_ID_EXPORT;
		
		windowQuiz = (WindowQuiz[]) UnityEngine.Object.FindObjectsOfType(typeof(WindowQuiz));
	}
	
	public override void Initialize() {
		base.Initialize();
		
		// The scroll or animation speed is copied from the info page so both pages behave alike.
		this.speed = k.infoPage.speed;
		
		StartCoroutine(GetDatas());
	}
	
	/// <summary>
	/// Selections are cleared each time the page opens, so nothing is preselected for export.
	/// </summary>
	public override IEnumerator Show() {
		StartCoroutine(base.Show());
		
		ClearSelections();
		
		yield break;
	}
	
	/// <summary>
	/// Pending clicks are dropped so that a click made just before hiding does not toggle a
	/// selection on the next draw.
	/// </summary>
	public override void Hide() {
		base.Hide();
		
		foreach(ExportPageItemStruct iiStruct in exportPageItems) {
			iiStruct.clicked = false;
		}
	}
	
	public override void HideImmediate() {
		base.HideImmediate();
		
		foreach(ExportPageItemStruct iiStruct in exportPageItems) {
			iiStruct.clicked = false;
		}
	}
	
	/// <summary>
	/// The skin style is copied before fixedWidth is set, so the shared skin style itself is not
	/// altered.
	/// </summary>
	public override GUIStyle GetPageStyle() {
		GUISkin guiSkin = k.skinManager.GetCurrentGUISkin();
		GUIStyle retVal = new GUIStyle(guiSkin.GetStyle(this.GetPageStylePrefix()));
		
		if(this.defaultWidth > -1) {
			retVal.fixedWidth = this.defaultWidth;
		}
		
		return retVal;
	}
	
	public override void ClearSelections() {
		for(var i=0; i<exportPageItems.Length; i++) {
			exportPageItems[i].selected = false;
		}
	}
	
	/// <summary>
	/// Exports only the first selected item; for sceneId "s1" and translationId
	/// "controlButtons.play" the result is
	/// {"trans_id":"s1.controlButtons.play","text":"&lt;rawText&gt;"}.
	/// </summary>
	public override void ExportDatas() {
		string retVal = string.Empty;
		
		for(var i=0; i<exportPageItems.Length; i++) {
			if(exportPageItems[i].selected) {
				retVal += "\"trans_id\":\"" + kData.sceneId + "." + exportPageItems[i].translationId + "\",";
				retVal += "\"text\":\"" + exportPageItems[i].rawText + "\"";
				
				break;
			}
		}
		
		// With nothing selected the string stays empty and the clipboard is left untouched.
		if(!kUtils.StringEmpty(retVal)) {
			retVal = "{" + retVal + "}";
			kUtils.CopyTextToClipboard(retVal);
		}
	}
	
	/// <summary>
	/// Runs as a coroutine and waits 0.7 seconds before reading the scene, then replaces
	/// exportPageItems entirely.
	/// </summary>
	public override IEnumerator GetDatas() {
		yield return new WaitForSeconds(0.7f);
		
		exportPageItems = new ExportPageItemStruct[0];
		
		// Only plain, fixed and stretched buttons are exported; other control button types are
		// skipped.
		for(var i=0; i<kControlButtons.buttons.Length; i++) {
			if(kControlButtons.buttons[i].type == ControlButtonType.Button || kControlButtons.buttons[i].type == ControlButtonType.ButtonFixed || kControlButtons.buttons[i].type == ControlButtonType.ButtonStretched) {
				ExportPageItemStruct iiStruct = new ExportPageItemStruct();
				iiStruct.rawText = kControlButtons.buttons[i].text;
				iiStruct.text = iiStruct.rawText;
				iiStruct.type = ExportPageItemType.Button;
				iiStruct.translationId = "controlButtons." + kControlButtons.buttons[i].id;
			
				exportPageItems = (ExportPageItemStruct[]) RuntimeServices.AddArrays(typeof(ExportPageItemStruct), exportPageItems, new ExportPageItemStruct[] { iiStruct });
			}
		}
		
		// 2D and 3D texts are collected separately so they can be deduplicated and sorted before
		// being appended after the buttons.
		ExportPageItemStruct[] sortedItems = new ExportPageItemStruct[0];
		
		// Each text yields a bold ".text" entry and, when it has a hint, a plain ".hint" entry
		// under the same id prefix.
		for(var i=0; i<k.textManager.text2Ds.Length; i++) {
			ExportPageItemStruct item2dStruct = new ExportPageItemStruct();
			item2dStruct.rawText = k.textManager.text2Ds[i].text;
			item2dStruct.text = "<b>" + k.textManager.text2Ds[i].text + "</b>";
			item2dStruct.type = ExportPageItemType.Text;
			item2dStruct.translationId = k.textManager.text2Ds[i].GetTranslationId() + ".text";
			sortedItems = (ExportPageItemStruct[]) RuntimeServices.AddArrays(typeof(ExportPageItemStruct), sortedItems, new ExportPageItemStruct[] { item2dStruct });
				
			if(!kUtils.StringEmpty(k.textManager.text2Ds[i].hint)) {
				item2dStruct = new ExportPageItemStruct();
				item2dStruct.rawText = k.textManager.text2Ds[i].hint;
				item2dStruct.text = k.textManager.text2Ds[i].hint;
				item2dStruct.type = ExportPageItemType.Text;
				item2dStruct.translationId = k.textManager.text2Ds[i].GetTranslationId() + ".hint";
				sortedItems = (ExportPageItemStruct[]) RuntimeServices.AddArrays(typeof(ExportPageItemStruct), sortedItems, new ExportPageItemStruct[] { item2dStruct });
			}
		}
		
		for(var i=0; i<k.textManager.text3Ds.Length; i++) {
			ExportPageItemStruct item3dStruct = new ExportPageItemStruct();
			item3dStruct.rawText = k.textManager.text3Ds[i].GetRawText();
			item3dStruct.text = "<b>" + k.textManager.text3Ds[i].GetRawText() + "</b>";
			item3dStruct.type = ExportPageItemType.Text;
			item3dStruct.translationId = k.textManager.text3Ds[i].GetTranslationId() + ".text";
			sortedItems = (ExportPageItemStruct[]) RuntimeServices.AddArrays(typeof(ExportPageItemStruct), sortedItems, new ExportPageItemStruct[] { item3dStruct });
				
			if(!kUtils.StringEmpty(k.textManager.text3Ds[i].hint)) {
				item3dStruct = new ExportPageItemStruct();
				item3dStruct.rawText = k.textManager.text3Ds[i].hint;
				item3dStruct.text = k.textManager.text3Ds[i].hint;
				item3dStruct.type = ExportPageItemType.Text;
				item3dStruct.translationId = k.textManager.text3Ds[i].GetTranslationId() + ".hint";
				sortedItems = (ExportPageItemStruct[]) RuntimeServices.AddArrays(typeof(ExportPageItemStruct), sortedItems, new ExportPageItemStruct[] { item3dStruct });
			}
		}
		
		// Remove duplicate items
		sortedItems = RemoveDuplicatesFromArray(sortedItems);
		
		// The sort runs after deduplication, so a text and its hint stay next to each other, with
		// text first.
		if(sortedItems.Length > 0) {	
			kUtils.QuickSort(sortedItems, 0, sortedItems.Length - 1, new Comparison<ExportPageItemStruct>(ExportPageItemCompareText));
		}
		
		for(var i=0; i<sortedItems.Length; i++) {
			exportPageItems = (ExportPageItemStruct[]) RuntimeServices.AddArrays(typeof(ExportPageItemStruct), exportPageItems, new ExportPageItemStruct[] { sortedItems[i] });
		}
		
		QuizItem[] quizItems = new QuizItem[0];
		
		// When several matching windows exist, the last one in the array supplies the quiz items.
		for(var i=0; i<windowQuiz.Length; i++) {
			if(windowQuiz[i] && kUtils.StringsEqual(windowQuiz[i].GetType().Name, "WindowQuiz")) {
				quizItems = windowQuiz[i].GetQuizItems();
			}
		}
		
		// Each question gets a ".kerdes" id and its answers are numbered from 1, so the first
		// answer gets ".valasz1".
		for(var i=0; i<quizItems.Length; i++) {
			ExportPageItemStruct iiStruct = new ExportPageItemStruct();
			iiStruct.rawText = quizItems[i].question;
			iiStruct.text = "<b>" + iiStruct.rawText + "</b>";
			iiStruct.type = ExportPageItemType.Quiz;
			iiStruct.translationId = quizItems[i].translationId + ".kerdes";
			exportPageItems = (ExportPageItemStruct[]) RuntimeServices.AddArrays(typeof(ExportPageItemStruct), exportPageItems, new ExportPageItemStruct[] { iiStruct });
			
			for(var answerIdx=0; answerIdx<quizItems[i].answers.Length; answerIdx++) {
				iiStruct = new ExportPageItemStruct();
				iiStruct.rawText = quizItems[i].answers[answerIdx];
				iiStruct.text = iiStruct.rawText;
				iiStruct.type = ExportPageItemType.Quiz;
				iiStruct.translationId = quizItems[i].translationId + ".valasz" + (answerIdx + 1);
				exportPageItems = (ExportPageItemStruct[]) RuntimeServices.AddArrays(typeof(ExportPageItemStruct), exportPageItems, new ExportPageItemStruct[] { iiStruct });
			}
		}
		
		string[] infoTexts = k.infoPage.GetInfoTexts();
		
		// rawText has the bold and italic tags stripped so the exported text has no markup, while
		// the drawn text keeps it.
		for(var i=0; i<infoTexts.Length; i++) {
			if(!string.IsNullOrEmpty(infoTexts[i])) {
				ExportPageItemStruct iiStruct = new ExportPageItemStruct();
				iiStruct.text = infoTexts[i];
				iiStruct.rawText = iiStruct.text.Replace("<b>", string.Empty).Replace("</b>", string.Empty).Replace("<i>", string.Empty).Replace("</i>", string.Empty);
				iiStruct.type = ExportPageItemType.Info;
				iiStruct.translationId = "infos." + k.controlButtons.GetCurrentButton().infoId + ".text";
			
				// Entries that are blank after trimming, or that come when the current button has
				// no infoId, are dropped because their translation id would be incomplete.
				if(!string.IsNullOrEmpty(iiStruct.rawText.Trim()) && !string.IsNullOrEmpty(k.controlButtons.GetCurrentButton().infoId)) {
					exportPageItems = (ExportPageItemStruct[]) RuntimeServices.AddArrays(typeof(ExportPageItemStruct), exportPageItems, new ExportPageItemStruct[] { iiStruct });
				}
			}
		}
	}
	
	/// <summary>
	/// Keeps the first item for each translationId; for ids [x, y, x, x], i=0 removes index 2, then
	/// index 2 again, leaving [x, y].
	/// </summary>
	public static ExportPageItemStruct[] RemoveDuplicatesFromArray(ExportPageItemStruct[] _array) {
		for(var i=0; i<_array.Length - 1; i++) {
			var j = i + 1;
		
			// j is stepped back after each removal because later items shift down one place into
			// the removed slot.
			for(j = j; j<_array.Length; j++) {
				if(_array[i].translationId == _array[j].translationId) {
					_array = RemoveItemFromArrayAtIndex(_array, j);
					j --;
				}
			}
		}
		
		return _array;
	}

	/// <summary>
	/// Returns a new array and leaves the input unchanged; an out-of-range index simply returns a
	/// copy.
	/// </summary>
	public static ExportPageItemStruct[] RemoveItemFromArrayAtIndex(ExportPageItemStruct[] _array, int _index) {
		ExportPageItemStruct[] retVal = new ExportPageItemStruct[0];
		
		for(var i=0; i<_array.Length; i++) {
			if(i != _index) {
				retVal = (ExportPageItemStruct[]) RuntimeServices.AddArrays(typeof(ExportPageItemStruct), retVal, new ExportPageItemStruct[] { _array[i] });
			}
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Compares dot-separated translation ids part by part; at the first differing part, "text"
	/// sorts before "hint", and any other pair goes by string.Compare.
	/// </summary>
	public static int ExportPageItemCompareText(ExportPageItemStruct i1, ExportPageItemStruct i2) {
		int retVal = 0;
		int idx;
		
		string[] i1TranslationParts = i1.translationId.Split("."[0]);
		string[] i2TranslationParts = i2.translationId.Split("."[0]);
		
		// On each step retVal is decreased for a part i1 has and increased for a part i2 has, so
		// it stays 0 only while both ids still have parts; for "a.b" against "a.b.c", step 2 gives
		// 1 and the longer id sorts first.
		for(idx = 0; idx < Mathf.Max(i1TranslationParts.Length, i2TranslationParts.Length); idx ++) {
			if(idx < i1TranslationParts.Length) retVal --;
			if(idx < i2TranslationParts.Length) retVal ++;
			
			// For "t1.text" against "t1.hint", step 0 compares equal and step 1 hits the text/hint
			// rule, returning -1.
			if(retVal == 0) {
				if(kUtils.StringsEqual(i1TranslationParts[idx], "text") && kUtils.StringsEqual(i2TranslationParts[idx], "hint")) {
					retVal = -1;
					break;
				} else if(kUtils.StringsEqual(i2TranslationParts[idx], "text") && kUtils.StringsEqual(i1TranslationParts[idx], "hint")) {
					retVal = 1;
					break;
				}
				
				// A non-zero result here ends the loop on the next step, because the balanced
				// decrement and increment leave it non-zero.
				retVal = string.Compare(i1TranslationParts[idx], i2TranslationParts[idx]);
			} else {
				break;
			}
		}
		
		return retVal;
	}
	
	protected override void Content(bool isRTL, Event _event) {
		base.Content(isRTL, _event);
		
		// Styles are built lazily here and set to null on skin or language changes, so they are
		// rebuilt with the current skin.
		if(this.paragraphStyle == null) {
			this.paragraphStyle = new GUIStyle((GUIStyle) "HTML p");
		}
		
		if(this.paragraphSelectedStyle == null) {
			this.paragraphSelectedStyle = new GUIStyle((GUIStyle) "HTML p");
			this.paragraphSelectedStyle.normal.background = this.selectedBackground;
			this.paragraphSelectedStyle.normal.textColor = Color.white;
		}
		
		GUIStyle paragraphStyle;
		
		// Starting at Button means no separator is drawn above the first group, which is normally
		// the buttons.
		ExportPageItemType lastType = ExportPageItemType.Button;
		
		if(exportPageItems.Length > 0) {
			for(var i=0; i<exportPageItems.Length; i++) {
				bool boolVal = false;
				
				if(exportPageItems[i] != null) {
					boolVal = exportPageItems[i].selected;
				}
			
				paragraphStyle = boolVal ? this.paragraphSelectedStyle : this.paragraphStyle;
				
				if(lastType != exportPageItems[i].type) {
					GUILayout.Box(string.Empty, (GUIStyle) "Help Separator");
				}
				
				GUILayout.Label(exportPageItems[i].text, paragraphStyle);				
				
				// Layout rects are only valid during Repaint, so the stored rect from the last
				// repaint is what the mouse events below test against.
				if(_event.type == EventType.Repaint) exportPageItems[i].rect = GUILayoutUtility.GetLastRect();
				
				if(_event.type == EventType.MouseDown && exportPageItems[i].rect.Contains(_event.mousePosition) && exportPageItems[i] != null) {
					exportPageItems[i].mouseDownPosition = _event.mousePosition;
					exportPageItems[i].mouseUpPosition = Vector2.zero;
				}
				
				// A click counts only if the button is released at exactly the spot where it was
				// pressed, so a drag does not select.
				if(_event.type == EventType.MouseUp && exportPageItems[i].rect.Contains(_event.mousePosition) && exportPageItems[i].type != ExportPageItemType.None && exportPageItems[i] != null) {
					exportPageItems[i].mouseUpPosition = _event.mousePosition;
					
					if(exportPageItems[i].mouseDownPosition == exportPageItems[i].mouseUpPosition) exportPageItems[i].clicked = true;
				}
				
				// ClearSelections also deselects this item, so the toggle always leaves this one
				// item selected and the list has a single selection.
				if(exportPageItems[i].clicked) {
					ClearSelections();
					exportPageItems[i].selected = !exportPageItems[i].selected;
					exportPageItems[i].clicked = false;
				}
				
				lastType = exportPageItems[i].type;
			}
		}
		
		// Any other key pressed while Ctrl is held resets the latch, allowing the next Ctrl+C to
		// copy again.
		if(_event.type == EventType.KeyDown && _event.control) {
			if (_event.keyCode == KeyCode.C) {
				if (!this.textCopiedToClipboard) {
					this.textCopiedToClipboard = true;
					ExportDatas();
				}
			} else {
				this.textCopiedToClipboard = false;
			}
		}
	}
	
	/// <summary>
	/// The selected-row background is reloaded from the new skin; the styles are rebuilt on the
	/// next Content call.
	/// </summary>
	public override void OnSkinChanged(object[] _params) {
		base.OnSkinChanged(_params);
		
		this.paragraphStyle = null;
		this.paragraphSelectedStyle = null;
		
		this.selectedBackground = k.skinManager.LoadTextureFromSkin("GUI Help Link");
	}
	
	/// <summary>
	/// The list is rebuilt because button labels, texts and quiz items come back in the new
	/// language.
	/// </summary>
	public override void OnLanguageChanged(object[] _params) {
		base.OnLanguageChanged(_params);
		
		this.paragraphStyle = null;
		this.paragraphSelectedStyle = null;
		
		StartCoroutine(GetDatas());
	}
}
