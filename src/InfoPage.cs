/*
 * Renders a help page from an HTML-like string. SetInfo parses the string into blocks and keeps a
 * parallel array of per-block click and selection state. The text is then word-wrapped for
 * right-to-left or LANGUAGE_JA/LANGUAGE_ZH output, and image textures are resolved from external
 * loads or internal files. Each GUI pass in Content draws headings, paragraphs, images and
 * captions with layout calls. Clicking a paragraph toggles its selection, which feeds
 * exercise-export readiness and Ctrl+C copying. InfoStruct holds an info id with its localized
 * text.
 */
using UnityEngine;
using System;
using System.Linq;
using LitJson;

// Help window.
[System.Serializable()]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/InfoPage")]
public class kInfoPage : kPage {
	
	// Css stylable content of the rich text.
	public GUIStyle paragraphStyle;
	public GUIStyle paragraphSelectedStyle;
	public Texture2D selectedBackground;
	
	/// <summary>
	/// Displayed blocks, whose text may be rewritten by WordWrapBlocks; index i here matches index
	/// i in infoPageBlockStates and unwrappedHtmlBlocks, and every loop relies on that.
	/// </summary>
	private HTMLBlock[] htmlBlocks = new HTMLBlock[0];
	private InfoPageBlockState[] infoPageBlockStates = new InfoPageBlockState[0];
	/// <summary>
	/// Same array instance as htmlBlocks unless right-to-left, where it is a separate non-RTL
	/// parse; it is the wrap source and what the getters read.
	/// </summary>
	private HTMLBlock[] unwrappedHtmlBlocks = new HTMLBlock[0];
	
	/// <summary>
	/// Null when the page was set from a raw string, which makes HasInfo false even with blocks
	/// present.
	/// </summary>
	private InfoStruct currentInfo = null;
	
	/// <summary>
	/// Latch so a held Ctrl+C copies once; cleared by any event that is not a Control KeyDown.
	/// </summary>
	public bool textCopiedToClipboard = false;
	
	public override void Awake() {
		base.Awake();
		id = kConstants.PAGE_ID_INFO;
	}
	
	public override void Initialize() {
		// The info registry is initialized only on this page's first initialization, before
		// base.Initialize runs.
		if (!initialized) kService.infos.Initialize();
		base.Initialize();
	}
	
	/// <summary>
	/// A null info is ignored, so the previous content and currentInfo stay.
	/// </summary>
	public override void SetInfo(InfoStruct info) {
		if (info != null) {
			SetHtmlText(info.text);
			currentInfo = info;
			guiUpdated = false;
		}
	}
	/// <summary>
	/// Leaves currentInfo null, so a later UpdateTexts falls back to the current control button's
	/// infoId.
	/// </summary>
	public override void SetInfo(string htmlString) {
		SetHtmlText(htmlString);
		currentInfo = null;
		guiUpdated = false;
	}
	
	// Erases the current html text.
	public override void ClearInfo() {
		htmlBlocks = new HTMLBlock[0];
		// Both references point to the same empty array, as in the non-RTL case.
		unwrappedHtmlBlocks = htmlBlocks;
		infoPageBlockStates = new InfoPageBlockState[0];
		currentInfo = null;
		
		ResetScrollPosition();
	}
	
	// Check if we have info.
	public override bool HasInfo() {
		// True only when an InfoStruct was set and parsing produced at least one block.
		bool result = (currentInfo != null);
		if (result)
			result = (htmlBlocks.Length > 0);
		return result;
	}
	
	// Updates the info texts depending on the new language.
	public override void UpdateTexts() {
		
		// Refreshes all info texts for the language, then re-fetches the shown info by id; if none
		// is found, an empty string clears the page.
		if (kService.infos.initialized) {
			kService.infos.UpdateTexts();
			
			InfoStruct info = null;
			if (currentInfo != null) // already set?
				info = kService.infos.GetInfo(currentInfo.id);
			else
				info = k.infos.GetInfo(k.controlButtons.GetCurrentButton().infoId);
			
			if (info != null)
				SetInfo(info);
			else
				SetInfo(String.Empty);
		}
	}
	
	// fades slowly out
	public override void Hide() {
		base.Hide();
		// Selection is dropped on hide, so the page reopens with nothing selected.
		foreach (InfoPageBlockState b in infoPageBlockStates) {
			b.clicked = false;
			b.selected = false;
		}
	}
	// hides immidiatly
	public override void HideImmediate() {
		base.HideImmediate();
		foreach (InfoPageBlockState b in infoPageBlockStates) {
			b.clicked = false;
			b.selected = false;
		}
	}
	
	// sets the default width for the GUI (backwards comp)
	public override void SetDefaultWidth(object[] @params) {
		// Only the first parameter is used, converted to int.
		int _defaultWidth = Convert.ToInt32(@params[0]);
		SetDefaultWidth(_defaultWidth);
	}

	public override void SetDefaultWidth(int _defaultWidth) {
		defaultWidth = _defaultWidth;
		// A currentPositionX of 0 or less is left as it is.
		if (currentPositionX > 0) 
			currentPositionX = defaultWidth;
	}

	// Returns the GUIStyle for the info page.
	public override GUIStyle GetPageStyle() {
		GUISkin skin = kService.skinManager.GetCurrentGUISkin();
		// A copy, so setting fixedWidth does not change the skin's own style; a defaultWidth below
		// 0 keeps the skin's width.
		GUIStyle newStyle = new GUIStyle(skin.GetStyle(GetPageStylePrefix()));
		if (defaultWidth > -1) newStyle.fixedWidth = defaultWidth;
		return newStyle;
	}

	// Hides the info page (DEPRECATED)
	public override void HideInfoPage() {
		HideImmediate();
	}
	
	// Parses the html string to htmltext blocks and updates the GUI.
	private void SetHtmlText(string htmlString) {
		// ClearInfo resets all block arrays, so an empty string leaves an empty page.
		ClearInfo();
		if (!kUtils.StringEmpty(htmlString)) {
			
			// The RTL flag is passed to the parser; the blocks array and the states built below
			// have one entry per block in parse order.
			htmlBlocks = kHTML.Parse(htmlString, k.data.IsRightToLeft());
			if (k.data.IsRightToLeft()) // RTL parser REMOVES punctation etc. so we need another false parse for non-wordwrapped texts
				unwrappedHtmlBlocks = kHTML.Parse(htmlString, false);
			else
				unwrappedHtmlBlocks = htmlBlocks;
				
			infoPageBlockStates = new InfoPageBlockState[0];
			foreach (HTMLBlock b in htmlBlocks)
				infoPageBlockStates = infoPageBlockStates.Concat(new InfoPageBlockState[] { new InfoPageBlockState(b) }).ToArray();
			
			// Wrapping must follow the parse, since it reads the unwrapped array at the same
			// indices.
			WordWrapBlocks();
			LoadExternalImages();
			
			ResetScrollPosition();
		}
	}
	
	// word-wraps the HTML blocks.
	// checks the GUI skin for the linewidth and sets the word-wrap.
	private void WordWrapBlocks() {
		// Only heading, text and caption blocks are rewritten, matched by exact type so subclasses
		// are skipped. In RTL mode TextToRTL rebuilds the text; for LANGUAGE_JA or LANGUAGE_ZH
		// WordWrap does. Other languages are left untouched. Headings use "HTML h" plus their
		// level, e.g. level 2 looks up "HTML h2". Nothing happens without a current skin.
		GUISkin skin = kService.skinManager.GetCurrentGUISkin();
		bool rtl = kService.data.IsRightToLeft();

		if (skin) {
			var width = GetContentMaxWidth();
			for (int i = 0; i < htmlBlocks.Length; i++) {
				System.Type type = htmlBlocks[i].GetType();
				if (type == typeof(HTMLHeading)) {
					HTMLHeading h = htmlBlocks[i] as HTMLHeading;
					HTMLHeading u = unwrappedHtmlBlocks[i] as HTMLHeading;
					if (rtl)
						h.text = kConverter.TextToRTL(u.text, width, skin.GetStyle("HTML h" + u.level));
					else
						if (kService.data.languageId == kConstants.LANGUAGE_JA || kService.data.languageId == kConstants.LANGUAGE_ZH)
							h.text = kConverter.WordWrap(u.text, width, skin.GetStyle("HTML h" + u.level));
					htmlBlocks[i] = h as HTMLBlock;
				} else if (type == typeof(HTMLText)) {
					HTMLText t = htmlBlocks[i] as HTMLText;
					HTMLText u = unwrappedHtmlBlocks[i] as HTMLText;
					if (rtl)
						t.text = kConverter.TextToRTL(u.text, width, skin.GetStyle("HTML p"));
					else
						if (kService.data.languageId == kConstants.LANGUAGE_JA || kService.data.languageId == kConstants.LANGUAGE_ZH)
							t.text = kConverter.WordWrap(u.text, width, skin.GetStyle("HTML p"));
					htmlBlocks[i] = t as HTMLBlock;
				} else if (type == typeof(HTMLImageCaption)) {
					HTMLImageCaption t = htmlBlocks[i] as HTMLImageCaption;
					HTMLImageCaption u = unwrappedHtmlBlocks[i] as HTMLImageCaption;
					if (rtl)
						t.text = kConverter.TextToRTL(u.text, width, skin.GetStyle("HTML p lex-kep"));
					else
						if (kService.data.languageId == kConstants.LANGUAGE_JA || kService.data.languageId == kConstants.LANGUAGE_ZH)
							t.text = kConverter.WordWrap(u.text, width, skin.GetStyle("HTML p lex-kep"));
					htmlBlocks[i] = t as HTMLBlock;
				}
			}
		}
	}
	
	// Loads external images listed in the translation files.
	private void LoadExternalImages() {
		// External mode uses an already loaded texture or requests a load, keyed by src; that
		// texture arrives later through OnExternalLoaded. Internal mode looks the extracted name
		// up in the shared internal files, then in the current language's files. With no texture
		// found, the block's image stays unset and Content draws no box for it.
		for (int i = 0; i < htmlBlocks.Length; i++) {			
			if (htmlBlocks[i].GetType() == typeof(HTMLImage)) {
				HTMLImage htmlImage = htmlBlocks[i] as HTMLImage;
				
				switch (kService.dataSource.accessMode) {
					case DataAccessMode.External:
					
						string fileName = htmlImage.src;
						if (kService.external.IsLoaded(fileName))
							htmlImage.image = kExternal.files[fileName].texture;
						else 
							kService.external.LoadTexture(fileName, fileName);
						break;
						
					case DataAccessMode.Internal:
						var name = kUtils.ExtractName(htmlImage.src);
						Texture2D tex = kService.dataSource.internalFiles.GetImage(name);
						if (!tex) {
							InternalFileLanguageStruct ilf = kService.dataSource.GetInternalLanguageFiles(kData.language.id);
							if (ilf != null)
								tex = ilf.GetImage(name);
						}
						
						if (tex) htmlImage.image = tex;
						break;						
				}
			}
		}
	}
	
	/// <summary>
	/// _index counts only text blocks. For example, with heading, text, image, text, an _index of 1
	/// selects block 3. If _index is out of range, the first text block is selected, if any.
	/// </summary>
	public override void SelectInfoPageBlockText(int _index) {
		int i = 0;
		int j = -1;
		int index = -1;
		for (i = 0; i < infoPageBlockStates.Length; i++) {
			if (infoPageBlockStates[i].htmlBlock.GetType() == typeof(HTMLText)) {
				j++;
				// The first text block is taken until the asked one is found.
				if (j == 0 || j == _index)
					index = i;
			}
		}
		// Other blocks' selection is not cleared, so this adds to any existing selection.
		if (index >= 0)
			infoPageBlockStates[index].selected = true;
	}
	
	// Click-function for Skill Tutorial
	public override void SelectInfoPageBlockTextWithBoldTag() {
		// Selects only the first HTMLText whose text contains a literal "<b>".
		for (int i = 0; i < htmlBlocks.Length; i++) {
			if ((htmlBlocks[i] as HTMLText != null) && (htmlBlocks[i] as HTMLText).text.IndexOf("<b>") > -1) {
				infoPageBlockStates[i].selected = true;
				break;
			}
		}
	}
	
	// checks if any of the blocks is selected
	public override bool HasSelectedInfoPageBlock() {
		bool result = false;
		for (int i = 0; i < infoPageBlockStates.Length; i++) {
			if (infoPageBlockStates[i].selected) { result = true; break; }
		}
		return result;
	}
	
	// Checks to see if this has a bold tag
	public override bool HasBoldTagInSelected() {
		bool result = false;
		for (int i = 0; i < htmlBlocks.Length; i++) {
			// True if any selected block's text contains "<b>"; the methods here set selection
			// only on HTMLText blocks.
			if (infoPageBlockStates[i].selected && (htmlBlocks[i] as HTMLText).text.IndexOf("<b>") > -1)
				result = true;
		}
		return result;
	}
	
	// Updates if the exercise's ready
	public override void UpdateExerciseReady() {
		// Readiness is pushed only when the export type is Complete; other types leave it
		// unchanged.
		if (k.windowExerciseExport.GetSelectedType() == ExerciseExportType.Complete)
			k.windowExerciseExport.SetReady(HasBoldTagInSelected());
	}
	
	// Checks to see if the first element in the text is an <i> tag, so it should use the special style
	private bool IsItalic(string _text) {
		bool result = false;
		
		_text = _text.Trim();
		// After trimming, the text must be longer than 6 characters, start with "<i>" and end with
		// "</i>"; e.g. "  <i>Photo</i> " trims to 12 characters and passes.
		if (_text.Length > 6 && _text.Substring(0,3) == "<i>" && _text.Substring(_text.Length-4,4) == "</i>")
			result = true;
		
		return result;
	}
	
	// parses the html text.
	protected override void Content(bool isRTL, Event @event) {
		// The paragraph styles are created lazily from the current skin's "HTML p"; skin and
		// language changes null them so they are rebuilt here.
		base.Content(isRTL, @event);
		
		// set css styles
		if (paragraphStyle == null)
			paragraphStyle = new GUIStyle("HTML p");
		if (paragraphSelectedStyle == null) {
			paragraphSelectedStyle = new GUIStyle("HTML p");
			paragraphSelectedStyle.normal.background = selectedBackground;
			paragraphSelectedStyle.normal.textColor = Color.white;
		}
			
		if (htmlBlocks.Length > 0) {
			// css style variable for inner use
			GUIStyle tempStyle = null;
			GUIStyle imgStyle = GUI.skin.GetStyle("HTML img");
			GUIStyle imageCaptionStyle = GUI.skin.GetStyle("HTML p lex-kep");
			
			for (int i = 0; i < htmlBlocks.Length; i++) {
				
				System.Type type = htmlBlocks[i].GetType();
				
				// headings
				if (type == typeof(HTMLHeading))
					GUILayout.Label((htmlBlocks[i] as HTMLHeading).text, "HTML h"+(htmlBlocks[i] as HTMLHeading).level);
					
				// texts
				else if (type == typeof(HTMLText)) {
					
					bool selected = false;
					if (infoPageBlockStates[i] != null)
						selected = infoPageBlockStates[i].selected;
					
					// An italic paragraph right after an image is drawn in caption style;
					// otherwise the selected or normal style is copied fresh for each block, so
					// the margin edits below never touch the shared styles.
					if (i > 0 && htmlBlocks[i-1].GetType() == typeof(HTMLImage) && IsItalic((htmlBlocks[i] as HTMLText).text))
						tempStyle = new GUIStyle("HTML p lex-kep");
					else
						tempStyle = new GUIStyle(!selected ? paragraphStyle : paragraphSelectedStyle);

					// paragraph margin/spacing
					if ((htmlBlocks[i] as HTMLText).type == HTMLTextType.ParagraphBegin) {
						tempStyle.margin.bottom = 0;
					} else if ((htmlBlocks[i] as HTMLText).type == HTMLTextType.ParagraphMiddle) {
						tempStyle.margin.bottom = 0;
						tempStyle.margin.top = 0;
					} else if ((htmlBlocks[i] as HTMLText).type == HTMLTextType.ParagraphEnd) {
						tempStyle.margin.top = 0;
					}		
					
					// draw the text
					GUILayout.Label((htmlBlocks[i] as HTMLText).text, tempStyle);
					
					// store the rect
					Rect r = GUILayoutUtility.GetLastRect();
					
					// Skips the layout pass, where the last rect is only a placeholder.
					if (r.width > 1 && r.height > 1) { // get the correct text under the mousecursor
						if (Event.current.type == EventType.MouseDown) {
							if (r.Contains(Event.current.mousePosition) && infoPageBlockStates[i] != null) {
								infoPageBlockStates[i].mouseDownPosition = Event.current.mousePosition;
								infoPageBlockStates[i].mouseUpPosition = Vector2.zero;
							}
						}
						if (Event.current.type == EventType.MouseUp) {
							if (r.Contains(Event.current.mousePosition) && infoPageBlockStates[i] != null) {
								infoPageBlockStates[i].mouseUpPosition = Event.current.mousePosition;
								// A click counts only when mouse down and up happen at the same
								// position inside this block; a drag does not count.
								if (infoPageBlockStates[i].mouseDownPosition == infoPageBlockStates[i].mouseUpPosition)
									infoPageBlockStates[i].clicked = true;
							}
						}
						
						// select text behaviour
						if (infoPageBlockStates[i].clicked) {
							// Toggles selection, but an empty text can never become selected;
							// clicked is reset so each click toggles once.
							infoPageBlockStates[i].selected = !infoPageBlockStates[i].selected && !kUtils.StringEmpty((htmlBlocks[i] as HTMLText).text);
							UpdateExerciseReady();
							infoPageBlockStates[i].clicked = false;
						}
					}
				}
				
				// images
				else if (type == typeof(HTMLImage)) {
					imgStyle = GUI.skin.GetStyle("HTML img");
					
					HTMLImage img = htmlBlocks[i] as HTMLImage;
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					if (img.image) {
						// A width or height of 0 or less falls back to the texture's size. The
						// width is scaled by skinSize and capped at the scroll area, and the
						// height keeps the aspect ratio. E.g. 400x200, skinSize 1.5, scroll width
						// 500: wmax=min(600,500)=500, hmax=250.
						var width = (img.width <= 0) ? img.image.width : img.width;
						var height = (img.height <= 0) ? img.image.height : img.height;
						var wmax = Mathf.Min(width * kGlobals.skinSize, contentScrollRect.width);
						var hmax = wmax * ((float)height / (float)width);
						
						// The skin's shared "HTML img" style gets the texture only for this box
						// and is cleared right after.
						imgStyle.normal.background = img.image;
						GUILayout.Box("", imgStyle, GUILayout.Width(wmax), GUILayout.Height(hmax));
						imgStyle.normal.background = null;
					}
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
				}
				
				// imagecaptions
				else if (type == typeof(HTMLImageCaption)) {
					imageCaptionStyle = GUI.skin.GetStyle("HTML p lex-kep");
					GUILayout.Label((htmlBlocks[i] as HTMLImageCaption).text, imageCaptionStyle);
				}
			}
		}
		
		// select & copy text
		Event currentEvent = Event.current;
		// Copies only when no text hint is showing. Tags are stripped from the selected text
		// before it goes to the clipboard.
		if (currentEvent.type == EventType.KeyDown && currentEvent.control) {
			if (currentEvent.keyCode == KeyCode.C && ((kHint)k.textHint).GetHint() == null) {
				if (!textCopiedToClipboard) {
					textCopiedToClipboard = true;
					kUtils.CopyTextToClipboard( kConverter.RemoveTags(GetSelectedText()) );
				}
			}
		} else {
			textCopiedToClipboard = false;
		}
	}
	
	// reloads all changed external files
	public override void OnExternalLoaded(object[] @params) {
		// Expects the file name at index 0, FileType at 2 and the loaded file at 3; every image
		// block with a matching src gets the texture.
		string fileName = (string)@params[0];
		FileType fileType = (FileType)@params[2];
		ExternalFileStruct fileObject = @params[3] as ExternalFileStruct;
		
		if (fileType == FileType.Texture) {
			for (int i = 0; i < htmlBlocks.Length; i++) {			
				if (htmlBlocks[i].GetType() == typeof(HTMLImage) && fileName == (htmlBlocks[i] as HTMLImage).src)
					(htmlBlocks[i] as HTMLImage).image = fileObject.texture;
			}
		}
	}
	
	public override void OnSkinChanged(object[] @params) {
		base.OnSkinChanged(@params);
		// Styles are rebuilt on the next draw, and the blocks are rewrapped against the new skin's
		// styles.
		paragraphStyle = null;
		paragraphSelectedStyle = null;
		selectedBackground = k.skinManager.LoadTextureFromSkin("GUI Help Link");
		WordWrapBlocks();
	}
	
	public override void OnLanguageChanged(object[] @params) {
		base.OnLanguageChanged(@params);
		paragraphStyle = null;
		paragraphSelectedStyle = null;
	}
	
	protected override void OnScrollableChanged(bool _scrollable) {
		// Reparses and rewraps the current info through UpdateTexts.
		UpdateTexts();
	}
	
	////////////////////////////////////////////////////
	// GETTERS
	
	// returns the full text of all infos
	public override string GetInfo() {
		// Headings and captions end with ". ", paragraphs with " ", and images are skipped; e.g.
		// heading "Intro" then text "Hi" gives "Intro. Hi ".
		string text = String.Empty;
		int i = 0;
		for (i = 0; i < unwrappedHtmlBlocks.Length; i++) {
			System.Type type = unwrappedHtmlBlocks[i].GetType();
			if (type == typeof(HTMLHeading)) {
				HTMLHeading h = unwrappedHtmlBlocks[i] as HTMLHeading;
				text += h.text+". ";
			} else if (type == typeof(HTMLText)) {
				HTMLText t = unwrappedHtmlBlocks[i] as HTMLText;
				text += t.text+" ";
			} else if (type == typeof(HTMLImageCaption)) {
				HTMLImageCaption ic = unwrappedHtmlBlocks[i] as HTMLImageCaption;
				text += ic.text+". ";
			}
		}

		return text;
	}
	
	// returns an array of all paragraph texts of this info page
	public override string[] GetInfoTexts() {
		string[] texts = new string[0];
		// Empty unless HasInfo, so a page set from a raw string returns no texts.
		if (HasInfo()) {
			int i = 0;
			for (i = 0; i < unwrappedHtmlBlocks.Length; i++) {
				if (unwrappedHtmlBlocks[i].GetType() == typeof(HTMLText)) {
					HTMLText t = unwrappedHtmlBlocks[i] as HTMLText;
					texts = texts.Concat(new string[] { t.text }).ToArray();
				}
			}
		}
		return texts;
	}
	
	// returns the selected texts of this infopage
	public override string GetSelectedText() {
		string text = String.Empty;
		int i = 0;
		for (i = 0; i < unwrappedHtmlBlocks.Length; i++) {
			if (unwrappedHtmlBlocks[i].GetType() == typeof(HTMLText)) {
				if ((infoPageBlockStates[i] != null) && infoPageBlockStates[i].selected) {
					// Selected texts are joined by a blank line, each followed by a space before
					// the final Trim; e.g. "A","B" gives "A \n\nB".
					text += (!kUtils.StringEmpty(text) ? "\n\n"+(unwrappedHtmlBlocks[i] as HTMLText).text : (unwrappedHtmlBlocks[i] as HTMLText).text)+" ";
				}
			}
		}
		
		return text.Trim();
	}
	
	// returns the selected text paragraph ids of this infopage
	public override int[] GetSelectedTextParagraphIds() {
		int[] ids = new int[0];
		int i = 0;
		for (i = 0; i < unwrappedHtmlBlocks.Length; i++) {
			if (unwrappedHtmlBlocks[i].GetType() == typeof(HTMLText) && 
			(infoPageBlockStates[i] != null) && 
			infoPageBlockStates[i].selected) {
				// Ids are indices into the full block array, not the text-only count that
				// SelectInfoPageBlockText uses.
				ids = ids.Concat(new int[] { i }).ToArray();
			}
		}
		return ids;
	}
}

/// <summary>
/// Text stays empty until SetText is called; kInfos fills it from the language data.
/// </summary>
[System.Serializable()]
public class InfoStruct {
	
	public string id;
	public string text;
	
	public InfoStruct() {
		id = String.Empty;
		text = String.Empty;
	}
	
	/// <summary>
	/// Only stores the id, and only when jsonData is not null; the text is not read here.
	/// </summary>
	public virtual void JsonToObject(string _id, JsonData jsonData) {
		if (jsonData != null) {
			try {
				id = _id;
			} catch (System.Exception) {
				RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT_LANG);
			}
		}
	}
	
	public virtual void SetText(string _text) {
		text = _text;
	}
	
	public virtual bool HasText() {
		return !kUtils.StringEmpty(text);
	}
}
