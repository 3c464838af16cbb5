/*
 * Loads each configured language's resources one language at a time, driven by
 * UpdateLanguageDataLoad once per frame. Initialize creates one pending entry per language, plus
 * an order array with the default language first. The update pass advances only the first
 * unfinished entry in that order, through the dbinit, data XML, service and flag stages, each
 * served by a coroutine. The coroutines read either internal files or downloads. DoLoadLanguage
 * reorders the queue so a requested language loads next, and EndLanguageDataLoad applies the
 * queued language switch. Initialization ends once the default language is done, or once every
 * entry is done or failed.
 */
using System;
using RenderSharp;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[Serializable()]
public class LanguageData : kAsset {
	
	/// <summary>
	/// When set, finishing one entry grants the next load, so every language loads in turn. When
	/// clear, only the first entry loads at startup, and the rest load only when DoLoadLanguage
	/// requests them.
	/// </summary>
	public bool autoLoadNextLanguage;
	/// <summary>
	/// One entry per configured language, in config order. Each holds the stage and the download
	/// slots that the coroutines fill and the update pass polls.
	/// </summary>
	public PendingLanguageDataLoad[] pendingLanguageDataLoad;
	/// <summary>
	/// A permutation of indexes into pendingLanguageDataLoad. Its position decides load priority:
	/// UpdateLanguageDataLoad walks it front to back, and DoLoadLanguage swaps two of its slots to
	/// move a request forward.
	/// </summary>
	private int[] pendingLanguageDataLoadOrder;
	/// <summary>
	/// A one-shot grant: the update pass clears it as soon as it moves an entry out of None. That
	/// keeps loading serial.
	/// </summary>
	private bool doLoadNextLanguage;
	/// <summary>
	/// The primary language to switch to once its entry finishes. EndLanguageDataLoad consumes it
	/// and resets it to null.
	/// </summary>
	private string languageChangeId;
	private string secondaryLanguageChangeId;
	
	/// <summary>
	/// Starting with empty arrays lets the loops in UpdateLanguageDataLoad and DoLoadLanguage run
	/// zero times before Initialize fills them.
	/// </summary>
	public LanguageData() {
		this.pendingLanguageDataLoad = new PendingLanguageDataLoad[0];
		this.pendingLanguageDataLoadOrder = new int[0];
	}
	
	public override void Initialize() {
		base.Initialize();
		string id = null;
		this.pendingLanguageDataLoadOrder = new int[0];
		// The language list in the dbinit settings is read three times below. Each pass lowercases
		// the entry, so all three passes see the same ids.
		int max = ((int) kData.dbinit["settings"]["languages"].Count);
		for (int index = 0; index < max; index++) {
			// Concatenating with an empty string turns the config value into a string. Lowercasing
			// it means every later lookup and == comparison must use the lowercase form.
			id = RuntimeServices.op_Addition(String.Empty, ((object) kData.dbinit["settings"]["languages"][index])).ToLower();
			// Starts as the identity order, e.g. [0,1,2] for three languages.
			this.pendingLanguageDataLoadOrder = ((int[]) RuntimeServices.AddArrays(typeof(int), this.pendingLanguageDataLoadOrder, new int[]{index}));
			k.data.CreateLanguageStruct(id);
			k.popupMenu.AddPopupMenuLanguageItem(id);
			k.settingsPage.AddSettingsPageLanguageItem(id);
		}
		// Moves the default language to the front of the queue. Example: with languages en, de, fr
		// and default fr, the match is at index2 = 2, so slots 0 and 2 swap and [0,1,2] becomes
		// [2,1,0]. If the default is already first, or not in the list, the order stays as it is.
		for (int index2 = 0; index2 < max; index2++) {
			id = RuntimeServices.op_Addition(String.Empty, ((object) kData.dbinit["settings"]["languages"][index2])).ToLower();
			if (id == kData.@defaultLanguage) {
				if (index2 > 0) {
					int temp = this.pendingLanguageDataLoadOrder[0];
					this.pendingLanguageDataLoadOrder[0] = index2;
					this.pendingLanguageDataLoadOrder[index2] = temp;
				}
				break;
			}
		}
		// Entries are appended in config order, so the indexes stored in
		// pendingLanguageDataLoadOrder point at the matching entries.
		for (int index3 = 0; index3 < max; index3++) {
			id = RuntimeServices.op_Addition(String.Empty, ((object) kData.dbinit["settings"]["languages"][index3])).ToLower();
			this.pendingLanguageDataLoad = ((PendingLanguageDataLoad[]) RuntimeServices.AddArrays(typeof(PendingLanguageDataLoad), this.pendingLanguageDataLoad, new PendingLanguageDataLoad[]{new PendingLanguageDataLoad(id)}));
		}
		k.data.SortSupportedLanguages();
		// Grants the first load, which goes to the front of the order, normally the default
		// language.
		this.doLoadNextLanguage = true;
	}
	
	public override void Update() {
		this.UpdateLanguageDataLoad();
	}

	/// <summary>
	/// Uppercases the part after the first underscore and drops any parts after the second.
	/// Examples: "pt_br" becomes "pt_BR", "a_b_c" becomes "a_B", and "en" stays unchanged.
	/// </summary>
	public static string GetUppercaseLanguageId(string langId) {
		string[] langIdParts = langId.Split(new string[]{("_")}, StringSplitOptions.None);
		if (langIdParts.Length > 1) {
			langId = RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) (langIdParts[0])), ("_")), langIdParts[1].ToUpper());
		}
		return langId;
	}

	/// <summary>
	/// Normalises through GetUppercaseLanguageId, then maps LANGUAGE_SR_LA to LANGUAGE_SR. The
	/// loaders build file keys and paths with this id, so both ids read from the same files.
	/// </summary>
	public static string GetAlternateLanguageId(string langId) {
		langId = LanguageData.GetUppercaseLanguageId(langId);
		if (kUtils.StringsEqual(langId, kConstants.LANGUAGE_SR_LA)) {
			langId = kConstants.LANGUAGE_SR;
		}
		return langId;
	}

	public static bool IsAlternateLanguageId(string langId) {
		return kUtils.StringsEqual(langId, kConstants.LANGUAGE_SR_LA) ? true : false;
	}

	/// <summary>
	/// Converts Cyrillic text to Latin only while the active language is LANGUAGE_SR_LA. Otherwise
	/// the text comes back unchanged.
	/// </summary>
	public override string GetAlternateLanguageText(string _text) {
		if (kUtils.StringsEqual(kData.language.id, kConstants.LANGUAGE_SR_LA)) {
			_text = kConverter.SerbianCyrillicToLatin(_text);
		}
		return _text;
	}

	/// <summary>
	/// Same conversion, keyed on the id the caller passes. The loaders sometimes pass the
	/// uppercased id and sometimes the lowercased one, and conversion happens only when that form
	/// matches the constant.
	/// </summary>
	public override string GetAlternateLanguageText(string _langId, string _text) {
		if (kUtils.StringsEqual(_langId, kConstants.LANGUAGE_SR_LA)) {
			_text = kConverter.SerbianCyrillicToLatin(_text);
		}
		return _text;
	}

	public override void LoadSecondaryLanguage(string langId) {
		DoLoadLanguage(langId, false);
	}

	public override void LoadLanguage(string langId) {
		DoLoadLanguage(langId, true);
	}
	
	/// <summary>
	/// Makes langId the next entry to load. The pass finds the first entry in order still at None
	/// and swaps its order slot with the requested entry's slot. Example: order [2,1,0], entry 2
	/// done, entries 1 and 0 waiting, request entry 0: slots 1 and 2 swap, giving [2,0,1]. The
	/// match is exact ==, so langId must be in the stored lowercase form. A language already
	/// loading or done queues nothing and records no switch.
	/// </summary>
	public override void DoLoadLanguage(string langId, bool primaryLanguage) {
		string id = null;
		int pendingExistentIndex = -1;
		int pendingLoadIndex = -1;
		int pendingExistentOrderIndex = -1;
		int pendingLoadOrderIndex = -1;
		int index = default(int);
		int orderIndex = default(int);
		for (orderIndex = 0; orderIndex < this.pendingLanguageDataLoad.Length && orderIndex < this.pendingLanguageDataLoadOrder.Length; orderIndex++) {
			index = this.pendingLanguageDataLoadOrder[orderIndex];
			// Failed entries are put back to None here, so a later request retries them.
			if (this.pendingLanguageDataLoad[index].stage == PendingLanguageDataLoadStage.Error) {
				this.pendingLanguageDataLoad[index].stage = PendingLanguageDataLoadStage.None;
			}
			// Only the first waiting entry in order is recorded. That is the slot the request will
			// take over.
			if (this.pendingLanguageDataLoad[index].stage == PendingLanguageDataLoadStage.None && pendingLoadIndex == -1) {
				id = this.pendingLanguageDataLoad[index].langId;
				pendingLoadIndex = index;
				pendingLoadOrderIndex = orderIndex;
			}
			// Only entries still waiting can be picked. If the id appears more than once, the last
			// match in order wins.
			if (this.pendingLanguageDataLoad[index].langId == langId && this.pendingLanguageDataLoad[index].stage == PendingLanguageDataLoadStage.None) {
				pendingExistentIndex = index;
				pendingExistentOrderIndex = orderIndex;
			}
		}
		// Both must exist. Otherwise the order, the grant and the queued switch are all left
		// untouched.
		if (pendingLoadIndex > -1 && pendingExistentIndex > -1) {
			this.pendingLanguageDataLoadOrder[pendingExistentOrderIndex] = pendingLoadIndex;
			this.pendingLanguageDataLoadOrder[pendingLoadOrderIndex] = pendingExistentIndex;
			this.doLoadNextLanguage = true;
			if (primaryLanguage) {
				this.languageChangeId = this.pendingLanguageDataLoad[pendingExistentIndex].langId;
			}
			else {
				this.secondaryLanguageChangeId = this.pendingLanguageDataLoad[pendingExistentIndex].langId;
			}
		}
	}

	/// <summary>
	/// Loads and parses the service language file for one entry. Every failure path sets the
	/// loading state to Error, raises the load error event and logs the id or URL.
	/// </summary>
	private IEnumerator LoadServiceLang(PendingLanguageDataLoad pendingLanguageDataLoad) {
		string id = pendingLanguageDataLoad.langId;
		// With renderPlayer set, the internal files are used even when the access mode is
		// External. UpdateLanguageDataLoad checks the same condition to skip waiting on a
		// download.
		if (k.dataSource.accessMode == DataAccessMode.Internal || kGlobals.renderPlayer) {
			InternalFileLanguageStruct files = k.dataSource.GetInternalLanguageFiles(LanguageData.GetUppercaseLanguageId(LanguageData.GetAlternateLanguageId(id)));
			if (files != null && ((bool) files.service)) {
				// The first lookup is keyed by the uppercased alternate id, and the text is parsed
				// and stored under the uppercased id.
				if (!k.data.ParseServiceLang(LanguageData.GetUppercaseLanguageId(id), this.GetAlternateLanguageText(LanguageData.GetUppercaseLanguageId(id), files.service.text))) {
					k.dataSource.SetLoadingState(DataLoadingState.Error);
					k.events.DoDataLoadError(string.Empty);
					Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) kLogMessages.ERR_DATA_FORMATERROR_SERVICE_LANG), (" (")), LanguageData.GetUppercaseLanguageId(id)), (")")), this);
				}
			}
			else {
				// Fallback lookup keyed by GetAlternateLanguageId alone. Here parsing uses the
				// lowercased id.
				files = k.dataSource.GetInternalLanguageFiles(LanguageData.GetAlternateLanguageId(id));
				if (files != null && ((bool) files.service)) {
					if (!k.data.ParseServiceLang(id, this.GetAlternateLanguageText(id, files.service.text))) {
						k.dataSource.SetLoadingState(DataLoadingState.Error);
						k.events.DoDataLoadError(string.Empty);
						Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) kLogMessages.ERR_DATA_FORMATERROR_SERVICE_LANG), (" (")), id), (")")), this);
					}
				}
				else {
					k.dataSource.SetLoadingState(DataLoadingState.Error);
					kService.events.DoDataLoadError(string.Empty);
					Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) kLogMessages.ERR_DATA_LOADERROR_SERVICE_LANG), (" (")), id), (")")), this);
				}
			}
		}
		else if (k.dataSource.accessMode == DataAccessMode.External) {
			// Picks the relative service directory when a bundle path is set, otherwise the
			// modified one. The path ends in languages/<alternate id>/<service lang file>.
			string url = k.dataSource.GetFileUrl(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((!kUtils.StringEmpty(k.dataSource.GetBundlePath())) ? (kConstants.DIRECTORY_SERVICE_RELATIVE) : (kConstants.DIRECTORY_SERVICE_MODIFIED)), ("/")), kConstants.DIRECTORY_SERVICE_LANGUAGES), ("/")), LanguageData.GetAlternateLanguageId(id)), ("/")), kConstants.FILENAME_SERVICE_LANG));
			// The download is stored on the entry before the first yield. That lets the update
			// pass poll its progress and completion on its next call.
			pendingLanguageDataLoad.serviceData.SetDownload(k.downloadManager.CreateDownload(url));
			yield return this.StartCoroutine(pendingLanguageDataLoad.serviceData.GetDownload().WaitForDownload());
			if (string.IsNullOrEmpty(pendingLanguageDataLoad.serviceData.GetDownload().error)) {
				// A parse failure on the first download is not reported. The same file is fetched
				// again from the service directory beside Application.dataPath, and only that
				// second attempt's failure is reported.
				if (!k.data.ParseServiceLang(id, this.GetAlternateLanguageText(id, pendingLanguageDataLoad.serviceData.GetDownload().text))) {
					url = k.dataSource.PrepareFileUrl(kConverter.ApplyParentsInUrl(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(UnityEngine.Application.dataPath, ("/../")), kConstants.DIRECTORY_SERVICE), ("/")), kConstants.DIRECTORY_SERVICE_JS), ("/")), kConstants.DIRECTORY_SERVICE_LANGUAGES), ("/")), LanguageData.GetAlternateLanguageId(id)), ("/")), kConstants.FILENAME_SERVICE_LANG)));
					pendingLanguageDataLoad.serviceData.SetDownload(k.downloadManager.CreateDownload(url));
					// The retry replaces the stored download, so the update pass polls the new one
					// from here on.
					yield return this.StartCoroutine(pendingLanguageDataLoad.serviceData.GetDownload().WaitForDownload());
					if (string.IsNullOrEmpty(pendingLanguageDataLoad.serviceData.GetDownload().error)) {
						if (!k.data.ParseServiceLang(id, this.GetAlternateLanguageText(id, pendingLanguageDataLoad.serviceData.GetDownload().text))) {
							k.dataSource.SetLoadingState(DataLoadingState.Error);
							k.events.DoDataLoadError(url);
							Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) kLogMessages.ERR_DATA_FORMATERROR_SERVICE_LANG), (" (")), url), (")")), this);
						}
					}
					else {
						k.dataSource.SetLoadingState(DataLoadingState.Error);
						k.events.DoDataLoadError(url, pendingLanguageDataLoad.serviceData.GetDownload().error);
						Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) kLogMessages.ERR_DATA_LOADERROR_SERVICE_LANG), (" (")), url), (")")), this);
					}
				}
			}
			else {
				// A download error on the first URL triggers the same fallback location as a parse
				// failure.
				url = k.dataSource.PrepareFileUrl(kConverter.ApplyParentsInUrl(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(UnityEngine.Application.dataPath, ("/../")), kConstants.DIRECTORY_SERVICE), ("/")), kConstants.DIRECTORY_SERVICE_JS), ("/")), kConstants.DIRECTORY_SERVICE_LANGUAGES), ("/")), LanguageData.GetAlternateLanguageId(id)), ("/")), kConstants.FILENAME_SERVICE_LANG)));
				pendingLanguageDataLoad.serviceData.SetDownload(k.downloadManager.CreateDownload(url));
				yield return this.StartCoroutine(pendingLanguageDataLoad.serviceData.GetDownload().WaitForDownload());
				if (string.IsNullOrEmpty(pendingLanguageDataLoad.serviceData.GetDownload().error)) {
					if (!k.data.ParseServiceLang(id, this.GetAlternateLanguageText(id, pendingLanguageDataLoad.serviceData.GetDownload().text))) {
						k.dataSource.SetLoadingState(DataLoadingState.Error);
						k.events.DoDataLoadError(url);
						Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) kLogMessages.ERR_DATA_FORMATERROR_SERVICE_LANG), (" (")), url), (")")), this);
					}
				}
				else {
					k.dataSource.SetLoadingState(DataLoadingState.Error);
					k.events.DoDataLoadError(url, pendingLanguageDataLoad.serviceData.GetDownload().error);
					Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) kLogMessages.ERR_DATA_LOADERROR_SERVICE_LANG), (" (")), url), (")")), this);
				}
			}
		}
	}
	
	/// <summary>
	/// Loads and parses the dbinit language file. Unlike the service file, the External branch has
	/// no fallback URL.
	/// </summary>
	private IEnumerator LoadDbinitLang(PendingLanguageDataLoad pendingLanguageDataLoad) {
		string id = pendingLanguageDataLoad.langId;
		DataAccessMode accessMode = k.dataSource.accessMode;
		if (accessMode == DataAccessMode.External) {
			string url = k.dataSource.GetFileUrl(k.dataSource.GetProjectRelativePath(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) (kConstants.DIRECTORY_EXTERNAL_LANGUAGES)), ("/")), LanguageData.GetAlternateLanguageId(id)), ("/")), kConstants.FILENAME_DBINIT_LANG)));
			pendingLanguageDataLoad.dbinitData.SetDownload(k.downloadManager.CreateDownload(url));
			yield return this.StartCoroutine(pendingLanguageDataLoad.dbinitData.GetDownload().WaitForDownload());
			// The update pass sets this download to null after an error. In that case nothing is
			// parsed or reported here.
			if (!RuntimeServices.EqualityOperator(pendingLanguageDataLoad.dbinitData.GetDownload(), null)) {
				if (string.IsNullOrEmpty(pendingLanguageDataLoad.dbinitData.GetDownload().error)) {
					if (!k.data.ParseDbinitLang(id, this.GetAlternateLanguageText(id, pendingLanguageDataLoad.dbinitData.GetDownload().text))) {
						k.dataSource.SetLoadingState(DataLoadingState.Error);
						k.events.DoDataLoadError(url);
						Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) kLogMessages.ERR_DATA_FORMATERROR_DBINIT_LANG), (" (")), url), (")")), this);
					}
				}
				else {
					k.dataSource.SetLoadingState(DataLoadingState.Error);
					k.events.DoDataLoadError(url, pendingLanguageDataLoad.dbinitData.GetDownload().error);
					Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) kLogMessages.ERR_DATA_LOADERROR_DBINIT_LANG), (" (")), url), (")")), this);
				}
			}
		}
		else if (accessMode == DataAccessMode.Internal) {
			// Same two-key internal lookup as LoadServiceLang. The first key parses under the
			// uppercased id, the fallback under the lowercased id.
			InternalFileLanguageStruct files = k.dataSource.GetInternalLanguageFiles(LanguageData.GetUppercaseLanguageId(LanguageData.GetAlternateLanguageId(id)));
			if (files != null && ((bool) files.dbinit)) {
				if (!k.data.ParseDbinitLang(LanguageData.GetUppercaseLanguageId(id), this.GetAlternateLanguageText(LanguageData.GetUppercaseLanguageId(id), files.dbinit.text))) {
					k.dataSource.SetLoadingState(DataLoadingState.Error);
					k.events.DoDataLoadError(string.Empty);
					Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) kLogMessages.ERR_DATA_FORMATERROR_DBINIT_LANG), (" (")), LanguageData.GetUppercaseLanguageId(id)), (")")), this);
				}
			}
			else {
				files = k.dataSource.GetInternalLanguageFiles(LanguageData.GetAlternateLanguageId(id));
				if (files != null && ((bool) files.dbinit)) {
					if (!k.data.ParseDbinitLang(id, this.GetAlternateLanguageText(id, files.dbinit.text))) {
						k.dataSource.SetLoadingState(DataLoadingState.Error);
						k.events.DoDataLoadError(string.Empty);
						Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) kLogMessages.ERR_DATA_FORMATERROR_DBINIT_LANG), (" (")), id), (")")), this);
					}
				}
				else {
					k.dataSource.SetLoadingState(DataLoadingState.Error);
					k.events.DoDataLoadError(string.Empty);
					Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) kLogMessages.ERR_DATA_LOADERROR_DBINIT_LANG), (" (")), id), (")")), this);
				}
			}
		}
	}
	
	/// <summary>
	/// Loads the per-language data XML, which may be missing: a failed download or a missing file
	/// only logs a warning. The text then stays empty and is still passed to ParseDataXMLLang.
	/// </summary>
	private IEnumerator LoadDataXMLLang(PendingLanguageDataLoad pendingLanguageDataLoad) {
		string text = string.Empty;
		string id = pendingLanguageDataLoad.langId;
		bool xmlParseWasSuccessful = default(bool);
		DataAccessMode accessMode = k.dataSource.accessMode;
		if (accessMode == DataAccessMode.External) {
			string url = k.dataSource.GetFileUrl(k.dataSource.GetProjectRelativePath(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) (kConstants.DIRECTORY_EXTERNAL_LANGUAGES)), ("/")), LanguageData.GetAlternateLanguageId(id)), ("/")), ((object) (kConstants.DIRECTORY_EXTERNAL_DATA))), ("/")), kConstants.FILENAME_DATA_XML)));
			pendingLanguageDataLoad.xmlData.SetDownload(k.downloadManager.CreateDownload(url));
			yield return this.StartCoroutine(pendingLanguageDataLoad.xmlData.GetDownload().WaitForDownload());
			if (!RuntimeServices.EqualityOperator(pendingLanguageDataLoad.xmlData.GetDownload(), null)) {
				if (string.IsNullOrEmpty(pendingLanguageDataLoad.xmlData.GetDownload().error)) {
					// The first path uses the alternate id as GetAlternateLanguageId returns it.
					text = this.GetAlternateLanguageText(id, pendingLanguageDataLoad.xmlData.GetDownload().text);
				}
				else {
					// On a download error, retries with GetUppercaseLanguageId applied again to
					// the alternate id in the path.
					url = k.dataSource.GetFileUrl(k.dataSource.GetProjectRelativePath(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) (kConstants.DIRECTORY_EXTERNAL_LANGUAGES)), ("/")), LanguageData.GetUppercaseLanguageId(LanguageData.GetAlternateLanguageId(id))), ("/")), ((object) (kConstants.DIRECTORY_EXTERNAL_DATA))), ("/")), kConstants.FILENAME_DATA_XML)));
					pendingLanguageDataLoad.xmlData.SetDownload(k.downloadManager.CreateDownload(url));
					yield return this.StartCoroutine(pendingLanguageDataLoad.xmlData.GetDownload().WaitForDownload());
					if (string.IsNullOrEmpty(pendingLanguageDataLoad.xmlData.GetDownload().error)) {
						text = this.GetAlternateLanguageText(id, pendingLanguageDataLoad.xmlData.GetDownload().text);
					}
					else {
						Debug.LogWarning(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) kLogMessages.WRN_DATA_LOADERROR_DATA_XML), (" (")), url), (")")), this);
					}
				}
			}
			// Runs even when both downloads failed, so whether an empty text counts as an error is
			// up to ParseDataXMLLang.
			xmlParseWasSuccessful = kService.data.ParseDataXMLLang(id, text);
			if (xmlParseWasSuccessful) {
				// Languages are re-sorted after each successful parse, so a newly loaded language
				// takes its place in the list.
				k.data.SortLanguages();
			}
			else {
				k.dataSource.SetLoadingState(DataLoadingState.Error);
				k.events.DoDataLoadError(url);
				Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) kLogMessages.ERR_DATA_FORMATERROR_DATA_XML), (" (")), url), (")")), this);
				// Stops the coroutine after reporting. Whether the stage moves on is still decided
				// by the update pass from the download's isDone.
				yield break;
			}
		}
		else if (accessMode == DataAccessMode.Internal) {
			InternalFileLanguageStruct files = k.dataSource.GetInternalLanguageFiles(LanguageData.GetUppercaseLanguageId(LanguageData.GetAlternateLanguageId(id)));
			if (files != null && ((bool) files.dataXML)) {
				// When the first lookup finds the XML, the lookup below finds it again and
				// replaces this text.
				text = this.GetAlternateLanguageText(LanguageData.GetUppercaseLanguageId(id), files.dataXML.text);
			}
			else {
				files = k.dataSource.GetInternalLanguageFiles(LanguageData.GetAlternateLanguageId(id));
			}
			// Runs for whichever files were found, so the final text is always converted with the
			// lowercased id.
			if (files != null && ((bool) files.dataXML)) {
				text = this.GetAlternateLanguageText(id, files.dataXML.text);
			}
			xmlParseWasSuccessful = kService.data.ParseDataXMLLang(id, text);
			if (xmlParseWasSuccessful) {
				// Adds the popup menu item again after a successful internal parse. Initialize
				// already added one for every id.
				k.popupMenu.AddPopupMenuLanguageItem(id);
			}
			else {
				k.dataSource.SetLoadingState(DataLoadingState.Error);
				kService.events.DoDataLoadError(string.Empty);
				Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) kLogMessages.ERR_DATA_FORMATERROR_DATA_XML), (" (")), id), (")")), this);
				yield break;
			}
			// This warning comes after a successful parse of empty text.
			if (files == null || !((bool) files.dataXML)) {
				Debug.LogWarning(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) kLogMessages.WRN_DATA_LOADERROR_DATA_XML), (" (")), id), (")")), this);
			}
		}
	}
	
	/// <summary>
	/// Sets the large flag texture on the language struct. Every path that cannot load one falls
	/// back to the default flag resource.
	/// </summary>
	private IEnumerator LoadFlag(PendingLanguageDataLoad pendingLanguageDataLoad) {
		string id = pendingLanguageDataLoad.langId;
		LanguageStruct langStruct = k.data.GetLanguageStruct(id);
		// If no struct exists for the id, the coroutine sets nothing and starts no download.
		if (langStruct != null) {
			if (k.dataSource.accessMode == DataAccessMode.Internal || kGlobals.renderPlayer) {
				InternalFileLanguageStruct files = k.dataSource.GetInternalLanguageFiles(LanguageData.GetUppercaseLanguageId(LanguageData.GetAlternateLanguageId(id)));
				if (files != null && ((bool) files.largeFlag)) {
					langStruct.flags.large = files.largeFlag;
				}
				else {
					files = k.dataSource.GetInternalLanguageFiles(LanguageData.GetAlternateLanguageId(id));
					if (files != null && ((bool) files.largeFlag)) {
						langStruct.flags.large = files.largeFlag;
					}
					else {
						Debug.LogWarning(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) kLogMessages.WRN_FLAG_LARGE_LOADERROR), (" (")), id), (")")), this);
						langStruct.flags.large = (UnityEngine.Texture2D) RuntimeServices.Coerce(UnityEngine.Resources.Load(kConstants.FLAG_DEFAULT_LARGE, typeof(UnityEngine.Texture2D)), typeof(UnityEngine.Texture2D));
					}
				}
			}
			else if (k.dataSource.accessMode == DataAccessMode.External) {
				// Builds <service dir>/<large flags dir>/<FLAG_PREFIX><alternate
				// id>.<EXTENSION_FLAG>, using the same bundle-path test as LoadServiceLang.
				string urlLarge = k.dataSource.GetFileUrl(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((!kUtils.StringEmpty(k.dataSource.GetBundlePath())) ? (kConstants.DIRECTORY_SERVICE_RELATIVE) : (kConstants.DIRECTORY_SERVICE_MODIFIED)), ("/")), kConstants.DIRECTORY_SERVICE_FLAGS_LARGE), ("/")), kConstants.FLAG_PREFIX), LanguageData.GetAlternateLanguageId(id)), ((".")) + kConstants.EXTENSION_FLAG));
				pendingLanguageDataLoad.flagLargeData.SetDownload(k.downloadManager.CreateDownload(urlLarge));
				yield return this.StartCoroutine(pendingLanguageDataLoad.flagLargeData.GetDownload().WaitForDownload());
				// If the download is still not done after the wait, neither the downloaded flag
				// nor the default is set.
				if (pendingLanguageDataLoad.flagLargeData.GetDownload().isDone) {
					if (string.IsNullOrEmpty(pendingLanguageDataLoad.flagLargeData.GetDownload().error)) {
						langStruct.flags.large = pendingLanguageDataLoad.flagLargeData.GetDownload().texture;
					}
					else {
						Debug.LogWarning(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((object) kLogMessages.WRN_FLAG_LARGE_LOADERROR), (" (")), urlLarge), (")")), this);
						langStruct.flags.large = (UnityEngine.Texture2D) RuntimeServices.Coerce(UnityEngine.Resources.Load(kConstants.FLAG_DEFAULT_LARGE, typeof(UnityEngine.Texture2D)), typeof(UnityEngine.Texture2D));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Marks entry i finished and applies any queued language switch to it. A queued switch holds
	/// the requested id, so it is applied only when that entry finishes. The next load is granted
	/// only when autoLoadNextLanguage is set.
	/// </summary>
	private void EndLanguageDataLoad(int i) {
		this.pendingLanguageDataLoad[i].stage = PendingLanguageDataLoadStage.Done;
		// This label is for display only. Stage is the field the state machine reads.
		this.pendingLanguageDataLoad[i].name = RuntimeServices.op_Addition(this.pendingLanguageDataLoad[i].langId, (" - Done!"));
		if (this.languageChangeId != null && this.pendingLanguageDataLoad[i].langId == this.languageChangeId) {
			k.control.SetLanguage(this.pendingLanguageDataLoad[i].langId);
			this.languageChangeId = null;
		}
		if (this.secondaryLanguageChangeId != null && this.pendingLanguageDataLoad[i].langId == this.secondaryLanguageChangeId) {
			k.control.SetSecondaryLanguage(this.pendingLanguageDataLoad[i].langId);
			this.secondaryLanguageChangeId = null;
		}
		if (this.autoLoadNextLanguage) {
			this.doLoadNextLanguage = true;
		}
	}

	/// <summary>
	/// Called from Update each frame. Each call advances at most one entry: the first entry in
	/// order whose stage ranks below Error. An entry waiting at None with no grant blocks every
	/// entry behind it, which keeps loading strictly serial. After that pass, it checks whether
	/// initialization can end.
	/// </summary>
	public override void UpdateLanguageDataLoad() {
		int index = default(int);
		int orderIndex = default(int);
		bool overallLoadFinished = true;
		for (orderIndex = 0; orderIndex < this.pendingLanguageDataLoad.Length && orderIndex < this.pendingLanguageDataLoadOrder.Length; orderIndex++) {
			overallLoadFinished = false;
			index = this.pendingLanguageDataLoadOrder[orderIndex];
			// Entries whose stage ranks at or above Error are passed over here, so a failed entry
			// does not block the queue.
			if (((int) this.pendingLanguageDataLoad[index].stage) < ((int) PendingLanguageDataLoadStage.Error)) {
				// Consumes the grant. This is the only place an entry leaves None.
				if (this.pendingLanguageDataLoad[index].stage == PendingLanguageDataLoadStage.None && this.doLoadNextLanguage) {
					this.doLoadNextLanguage = false;
					this.pendingLanguageDataLoad[index].stage = PendingLanguageDataLoadStage.DbinitLang;
					this.pendingLanguageDataLoad[index].name = RuntimeServices.op_Addition(this.pendingLanguageDataLoad[index].langId, (" - Start!"));
				}
				else if (this.pendingLanguageDataLoad[index].stage == PendingLanguageDataLoadStage.DbinitLang) {
					// A non-null download means a coroutine has started an External load.
					// Otherwise the coroutine is started below.
					if (!RuntimeServices.EqualityOperator(this.pendingLanguageDataLoad[index].dbinitData.GetDownload(), null)) {
						this.pendingLanguageDataLoad[index].dbinitData.progress = this.pendingLanguageDataLoad[index].dbinitData.GetDownload().progress;
						if (this.pendingLanguageDataLoad[index].dbinitData.GetDownload().isDone) {
							// The dbinit and service stages fail on a non-null error. The XML
							// stage ignores errors, because that file is optional.
							if (this.pendingLanguageDataLoad[index].dbinitData.GetDownload().error == null) {
								this.pendingLanguageDataLoad[index].stage = PendingLanguageDataLoadStage.XMLDataLang;
							}
							else {
								this.pendingLanguageDataLoad[index].stage = PendingLanguageDataLoadStage.Error;
								// Clearing the download lets a retry through DoLoadLanguage start
								// a fresh coroutine instead of polling the old result.
								this.pendingLanguageDataLoad[index].dbinitData.SetDownload(null);
							}
						}
					}
					else {
						// The Internal branch of the coroutine runs to completion inside
						// StartCoroutine because it never yields, so the stage can move on at
						// once.
						this.StartCoroutine(this.LoadDbinitLang(this.pendingLanguageDataLoad[index]));
						if (k.dataSource.accessMode == DataAccessMode.Internal) {
							this.pendingLanguageDataLoad[index].stage = PendingLanguageDataLoadStage.XMLDataLang;
						}
					}
				}
				else if (this.pendingLanguageDataLoad[index].stage == PendingLanguageDataLoadStage.XMLDataLang) {
					if (!RuntimeServices.EqualityOperator(this.pendingLanguageDataLoad[index].xmlData.GetDownload(), null)) {
						this.pendingLanguageDataLoad[index].xmlData.progress = this.pendingLanguageDataLoad[index].xmlData.GetDownload().progress;
						// Advances without checking the error, since LoadDataXMLLang handles a
						// missing file with a warning.
						if (this.pendingLanguageDataLoad[index].xmlData.GetDownload().isDone) {
							this.pendingLanguageDataLoad[index].stage = PendingLanguageDataLoadStage.ServiceLang;
						}
					}
					else {
						this.StartCoroutine(this.LoadDataXMLLang(this.pendingLanguageDataLoad[index]));
						if (k.dataSource.accessMode == DataAccessMode.Internal) {
							this.pendingLanguageDataLoad[index].stage = PendingLanguageDataLoadStage.ServiceLang;
						}
					}
				}
				else if (this.pendingLanguageDataLoad[index].stage == PendingLanguageDataLoadStage.ServiceLang) {
					if (!RuntimeServices.EqualityOperator(this.pendingLanguageDataLoad[index].serviceData.GetDownload(), null)) {
						this.pendingLanguageDataLoad[index].serviceData.progress = this.pendingLanguageDataLoad[index].serviceData.GetDownload().progress;
						if (this.pendingLanguageDataLoad[index].serviceData.GetDownload().isDone) {
							if (this.pendingLanguageDataLoad[index].serviceData.GetDownload().error == null) {
								this.pendingLanguageDataLoad[index].stage = PendingLanguageDataLoadStage.Flag;
							}
							else {
								this.pendingLanguageDataLoad[index].stage = PendingLanguageDataLoadStage.Error;
								this.pendingLanguageDataLoad[index].serviceData.SetDownload(null);
							}
						}
					}
					else {
						this.StartCoroutine(this.LoadServiceLang(this.pendingLanguageDataLoad[index]));
						// Mirrors the branch in LoadServiceLang: with renderPlayer set, the
						// internal files were used, so there is no download to wait for.
						if (k.dataSource.accessMode == DataAccessMode.Internal || kGlobals.renderPlayer) {
							this.pendingLanguageDataLoad[index].stage = PendingLanguageDataLoadStage.Flag;
						}
					}
				}
				else if (this.pendingLanguageDataLoad[index].stage == PendingLanguageDataLoadStage.Flag) {
					if (!RuntimeServices.EqualityOperator(this.pendingLanguageDataLoad[index].flagLargeData.GetDownload(), null)) {
						this.pendingLanguageDataLoad[index].flagLargeData.progress = this.pendingLanguageDataLoad[index].flagLargeData.GetDownload().progress;
						if (this.pendingLanguageDataLoad[index].flagLargeData.GetDownload().isDone) {
							this.EndLanguageDataLoad(index);
						}
					}
					else {
						this.StartCoroutine(this.LoadFlag(this.pendingLanguageDataLoad[index]));
						// The same shortcut as the service stage, matching the internal branch in
						// LoadFlag.
						if (k.dataSource.accessMode == DataAccessMode.Internal || kGlobals.renderPlayer) {
							this.EndLanguageDataLoad(index);
						}
					}
				}
				overallLoadFinished = true;
				// Stops after the first unfinished entry, so later entries wait their turn.
				break;
			}
		}
		// Runs every frame until the base initialized flag is set.
		if (this.pendingLanguageDataLoad.Length > 0 && this.pendingLanguageDataLoadOrder.Length > 0) {
			if (!this.initialized) {
				bool initializeIfDone = true;
				bool initializeAfterDefaultLoad = false;
				for (int i = 0; i < this.pendingLanguageDataLoad.Length; i++) {
					// initializeIfDone stays true only if every entry is Done or Error. Example:
					// three entries with stages Done, Error, Done let initialization end.
					if (this.pendingLanguageDataLoad[i].stage != PendingLanguageDataLoadStage.Done && this.pendingLanguageDataLoad[i].stage != PendingLanguageDataLoadStage.Error) {
						initializeIfDone = false;
					}
					// A finished default language ends initialization on its own. Because
					// Initialize puts it first, this is normally true after the first load. The
					// loop breaks here, since no further check is needed.
					if (kUtils.StringsEqual(this.pendingLanguageDataLoad[i].langId, kData.@defaultLanguage) && this.pendingLanguageDataLoad[i].stage == PendingLanguageDataLoadStage.Done) { 
						initializeAfterDefaultLoad = true;
						break;
					}
				}
				if (initializeIfDone || initializeAfterDefaultLoad) {
					this.EndInitialization();
				}
			}
		}
	}
}
