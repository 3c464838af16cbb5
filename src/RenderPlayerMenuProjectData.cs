/*
 * Describes one project entry in the menu. It tracks whether the project is shown, which languages
 * and icons it has, its localized titles and keywords, and a thumbnail that is downloaded on
 * demand. Whenever serializedData is set, lookups use its arrays instead of the local ones; the
 * ignoreSerializedData overloads can skip that. The text getters run a chain of fallbacks: the
 * exact language, then "en" or a fixed priority list, then serializedData's own text getters. The
 * project also links to its main, sub and synthetic categories, and it unlinks itself from a
 * synthetic category on removal.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

[System.Serializable]
public class RenderPlayerMenuProjectData : RenderPlayerMenuData {
	public string id;
	public SerializableRenderPlayerMenuProjectData serializedData;
	public bool available;
	public RenderPlayerMenuProjectDataFilterState filterState;
	public GUITextData title;
	public Texture2D image;
	public RenderPlayerMenuProjectDataImageState imageState;
	public float imageLoadingPriority;
	public float priority;
	public string[] keywordList;
	public GUITextData keyword;
	public GUITextLanguageData[] titles;
	public string[] languages;
	public string[] icons;
	public GUITextLanguageData[] keywords;
	public RenderPlayerMenuMainCategoryData mainCategory;
	public RenderPlayerMenuSubCategoryData subCategory;
	public RenderPlayerMenuSyntheticCategoryData mainSyntheticCategory;
	public RenderPlayerMenuSyntheticCategoryData[] syntheticCategories;
	public WWW wwwImage;
	private DownloadStruct downloadImage;
	

	public RenderPlayerMenuProjectData () {
		imageLoadingPriority = -1;
		keywordList = new string[0];
		titles = new GUITextLanguageData[0];
		languages = new string[0];
		icons = new string[0];
		keywords = new GUITextLanguageData[0];
		syntheticCategories = new RenderPlayerMenuSyntheticCategoryData[0];
	}

	
	
	public override void Awake() {
		base.Awake();
	}

	public override void Start() {
		base.Start();
	}

	public override bool HasLanguage(string languageId) {
		// Membership uses plain string equality over whichever array is chosen; an empty array
		// yields false.
		if(serializedData) return HasLanguage(languageId, serializedData.languages);
		return HasLanguage(languageId, languages);
	}

	public override bool HasLanguage(string languageId, string[] _languages) {
		for(var i = 0; i < _languages.Length; i++) {
			if(_languages[i] == languageId) return true;
		}
		return false;
	}

	public override bool HasIcon(string iconId) {
		if(serializedData) return HasIcon(iconId, serializedData.icons);
		return HasIcon(iconId, icons);
	}

	public override bool HasIcon(string iconId, string[] _icons) {
		for(var i = 0; i < _icons.Length; i++) {
			if(_icons[i] == iconId) return true;
		}
		return false;
	}

	public override bool IsVisible() {
		// Both conditions are required, so an available project still stays hidden once filtering
		// marks it Denied.
		return available && filterState != RenderPlayerMenuProjectDataFilterState.Denied;
	}

	public override void SetImageLoadPriority(float priority) {
		// The call does nothing while imageLoadingPriority is -1. That is the value set by the
		// constructor, by SetImage and by a successful download, so only a priority already above
		// -1 gets replaced.
		if(imageLoadingPriority > -1) imageLoadingPriority = priority;
	}

	public override float GetImageLoadPriority() {
		return imageLoadingPriority;
	}

	public override void SetImage(Texture2D _image) {
		image = _image;
		// Resetting to -1 marks that no image load is pending for this project.
		imageLoadingPriority = -1;
	}

	public override void ResetText() {
		SetTitle();
		SetKeyword();
	}

	public override void AddKeyword(GUITextLanguageData _keyword) {	

		// Same replace-or-append rule as AddTitle: the first keyword with an equal id is
		// overwritten, otherwise a copy of the array is built with the keyword at the end.
		for(var i = 0; i < keywords.Length; i++) {
			if(keywords[i].id == _keyword.id) {
				keywords[i] = _keyword;
				return;
			}
		}
		keywords = keywords.Concat(new GUITextLanguageData[] { _keyword }).ToArray();
	}

	public override void AddTitle(GUITextLanguageData _title) {	

		for(var i = 0; i < titles.Length; i++) {
			if(titles[i].id == _title.id) {
				titles[i] = _title;
				return;
			}
		}
		titles = titles.Concat(new GUITextLanguageData[] { _title }).ToArray();
	}

	public override void SetTitle() {
		SetTitle(kGlobals.languageId);
	}

	public override void SetTitle(int index) {
		if(serializedData) SetTitle(index, serializedData.titles);
		else SetTitle(index, titles);
	}

	public override void SetTitle(int index, GUITextLanguageData[] _titles) {
		// An out-of-range index leaves title as it was.
		if(index >= 0 && index < _titles.Length) title = _titles[index].label;
	}

	public virtual GUITextData GetTitle(string langId) {
		return GetTitle(langId, false);
	}

	public override GUITextData GetTitle(string langId, bool ignoreSerializedData) {
		if(serializedData && !ignoreSerializedData) return GetTitle(langId, serializedData.titles);
		return GetTitle(langId, titles);
	}

	public override GUITextData GetTitle(string langId, GUITextLanguageData[] _titles) {	
		for(var i = 0; i < _titles.Length; i++) {
			// Entries with empty text are skipped, so a blank translation counts as missing.
			if(_titles[i].id == langId && _titles[i].label.text != string.Empty) {
				return _titles[i].label;
			}
		}
		// Falls back to English once. For example, "de" with no German text retries with "en", and
		// a missing "en" then returns null, since the retry's langId is "en".
		if(langId != "en") return GetTitle("en", _titles);
		return null;
	}

	public override GUITextData GetKeyword(string langId) {
		return GetKeyword(langId, false);
	}

	public override GUITextData GetKeyword(string langId, bool ignoreSerializedData) {
		if(serializedData && !ignoreSerializedData) return GetKeyword(langId, serializedData.keywords);
		return GetKeyword(langId, keywords);
	}

	public override GUITextData GetKeyword(string langId, GUITextLanguageData[] _keywords) {	
		// Unlike GetTitle, this takes only an exact id match, with no English fallback and no
		// check for empty text.
		for(var i = 0; i < _keywords.Length; i++) {
			if(_keywords[i].id == langId) {
				return _keywords[i].label;
			}
		}
		return null;
	}

	public override string GetTitleText() {
		return GetTitleText(kGlobals.languageId);
	}

	public override string GetTitleText(string langId) {
		return GetTitleText(langId, false);
	}

	public override string GetTitleText(string langId, GUIStyle labelStyle, int maxWidth) {
		return GetTitleText(langId, false, labelStyle, maxWidth);
	}

	public override string GetTitleText(string langId, bool ignoreSerializedData, GUIStyle labelStyle, int maxWidth) {		
		// Local titles are used when there is no serializedData or when they already hold
		// non-empty text for langId. Otherwise the title comes from serializedData and is appended
		// to titles under langId. That cached label may be the English fallback, so "de" can end
		// up storing English text.
		GUITextData text = (serializedData == null || titles.Any(t => t.id == langId && t.label.text != string.Empty)) ? GetTitle(langId, true) : null;
		if(text == null) {
			text = GetTitle(langId, false);
			if(text != null) titles = titles.Concat(new GUITextLanguageData[] { new GUITextLanguageData(langId, text) }).ToArray();
		}
		
		if(text != null) {
			// An empty result means no converted text is stored for this font size and width yet.
			var rtlText = text.GetText(labelStyle.fontSize, maxWidth);
			if(rtlText != string.Empty) return rtlText;
			else {
				// The raw text goes through kConverter.TextToRTL and is then stored on the label
				// under the same font size and width.
				rtlText = kConverter.TextToRTL(text.rawText, maxWidth, labelStyle);
				text.SetText(rtlText, labelStyle.fontSize, maxWidth);
				return rtlText;
			}
		}
		return string.Empty;
	}

	public override string GetTitleText(string langId, bool ignoreSerializedData) {
		var text = GetTitle(langId, ignoreSerializedData);
		if(text == null) {
			// Reached only when the chosen arrays have no usable title in langId or "en";
			// serializedData's own getter decides the text.
			if(serializedData != null) return serializedData.GetTitleText(langId);
			return string.Empty;
		}
		return text.GetText();
	}

	public override string GetKeywordText(string langId) {
		return GetKeywordText(langId, false);
	}

	public override string GetKeywordText(string langId, bool ignoreSerializedData) {
		var word = GetKeyword(langId, ignoreSerializedData);
		if(word == null) {
			if(serializedData != null) return serializedData.GetKeywordText(langId);
			return string.Empty;
		}
		// Keywords return raw text, whereas titles return GetText.
		return word.GetRawText();
	}

	public override void SetTitle(string langId) {
		if(serializedData) SetTitle(langId, serializedData.titles);
		else SetTitle(langId, titles);
	}

	/// <summary>
	/// An exact langId match is taken, then "", "en" and "hu" in that order. With no match, title
	/// stays as it was.
	/// </summary>
	public override void SetTitle(string langId, GUITextLanguageData[] _titles) {
		string[] allowedLangIds = new string[] { langId, "", "en", "hu" };
		for(var i=0; i < allowedLangIds.Length; i++) {
			for(var j=0; j < _titles.Length; j++) {
				if(kUtils.StringsEqual(_titles[j].id, allowedLangIds[i])) {
					title.Set(_titles[j].label);
					title.GetText();
					return;
				}
			}
		}
	}

	public override void SetKeyword() {
		SetKeyword(kGlobals.languageId);
	}

	public override void SetKeyword(string langId) {
		if(serializedData) SetKeyword(langId, serializedData.keywords);
		else SetKeyword(langId, keywords);
	}

	public override void SetKeyword(string langId, GUITextLanguageData[] _keywords) {
		// The lookup order matches the title lookup: exact langId, then "", "en" and "hu". With no
		// match, keyword and keywordList are left unchanged.
		string[] allowedLangIds = new string[] { langId, "", "en", "hu" };
		for(var i=0; i < allowedLangIds.Length; i++) {
			for(var j=0; j < _keywords.Length; j++) {
				if(kUtils.StringsEqual(_keywords[j].id, allowedLangIds[i])) {
					// keyword takes the entry's label object itself, and keywordList is rebuilt
					// from it right away.
					keyword = _keywords[j].label;
					SplitKeyword();
					return;
				}
			}
		}
	}

	public override void SplitKeyword() {
		// Splits on commas and trims each piece, so "red, blue ,green" becomes "red", "blue" and
		// "green". An empty rawText gives one empty entry.
		keywordList = keyword.rawText.Split(","[0]);
		for (var i = 0; i < keywordList.Length; i++) {
			keywordList[i] = keywordList[i].Trim();
		}
	}

	public override IEnumerator LoadImage(string imageUrl) {
		if(Application.isPlaying)
		{
			// A new download starts only when none is held, the URL has changed, or the last
			// attempt failed. The same URL with no error is not started again.
			if(downloadImage == null || downloadImage.url != imageUrl || !string.IsNullOrEmpty(downloadImage.error)) {
				imageState = RenderPlayerMenuProjectDataImageState.Downloading;
				downloadImage = k.downloadManager.CreateDownload(imageUrl);
				yield return StartCoroutine(downloadImage.WaitForDownload());
				if(string.IsNullOrEmpty(downloadImage.error)) {
					imageState = RenderPlayerMenuProjectDataImageState.Done;
					imageLoadingPriority = -1;
					image = downloadImage.texture;
					// Clearing the handle after success means a later call with the same URL
					// downloads again.
					downloadImage = null;
				}
				else {
					// The failed handle is kept with its error set, so the next call for any URL
					// starts a fresh download.
					imageState = RenderPlayerMenuProjectDataImageState.Error;
					Debug.Log(name + " image Load ERROR - " + imageUrl);
				}
			}
		}
		
	}

	public override string GetImagePath() {
		// The path is built only from id, so two projects with the same id resolve to the same
		// file.
		return "Assets/External/Textures/images_low/" + id + ".jpg";
	}

	public override void RemoveSyntheticCategory(RenderPlayerMenuSyntheticCategoryData syntheticCategory) {
		RenderPlayerMenuSyntheticCategoryData[] _syntheticCategories = new RenderPlayerMenuSyntheticCategoryData[0];
		for(var i = 0; i < syntheticCategories.Length; i++) {
			// Matching is by reference. Every matching slot is dropped and tells that category to
			// remove this project, and the others are copied into a new array that then replaces
			// syntheticCategories.
			if(syntheticCategories[i] == syntheticCategory) syntheticCategory.RemoveProject(this);
			else _syntheticCategories = _syntheticCategories.Concat(new RenderPlayerMenuSyntheticCategoryData[] { syntheticCategories[i] }).ToArray();
		}
		syntheticCategories = _syntheticCategories;
	}
}
