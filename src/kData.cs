/*
 * Holds the application's parsed configuration and language data in static fields, and switches
 * the active primary and secondary language. Raw JSON and XML strings are parsed into service,
 * dbinit and dataXML. Per-language JSON and XML parts are merged into one LanguageStruct per
 * trimmed lowercase id in languages, and an id is accepted only when it is listed in
 * supportedLanguages. SetupSupportedLanguages reads service, so ParseService has to run before it;
 * SetupDefaultLanguage reads both service and dbinit to pick defaultLanguage. Changes to the
 * inspector language fields are detected in Update and applied through SetLanguage, which
 * refreshes the page and screen layout and notifies the control and event components.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using RenderSharp;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Data/Data")]
public class kData : kAsset
{
	/// <summary>
	/// Inspector-editable id of the primary language. Update compares it with lastLanguageId and
	/// applies any difference through SetLanguage.
	/// </summary>
	public string languageId = String.Empty;
	public string secondaryLanguageId = String.Empty;
	/// <summary>
	/// When true, IsRightToLeft() and IsRightToLeft(id) report right-to-left whatever the language
	/// is; the TextLanguageMode overload does not read this flag.
	/// </summary>
	public bool forceRightToLeft = false;

	[NonSerialized]
	public static JsonData service = null;

	[NonSerialized]
	public static JsonData dbinit = null;

	[NonSerialized]
	public static ConfigStruct config = new ConfigStruct();

	[NonSerialized]
	public static XMLNode dataXML = null;

	[NonSerialized]
	public static LanguageStruct language = new LanguageStruct();

	[NonSerialized]
	public static LanguageStruct secondaryLanguage = new LanguageStruct();

	[NonSerialized]
	public static LanguageStruct[] languages = new LanguageStruct[]{};

	[NonSerialized]
	public static SupportedLanguageStruct[] supportedLanguages = new SupportedLanguageStruct[]{};

	[NonSerialized]
	public static String defaultLanguage = String.Empty;

	[NonSerialized]
	public static String sceneId = String.Empty;

	/// <summary>
	/// Ids last applied by SetLanguage and SetSecondaryLanguage. They stay unchanged when the
	/// requested language is not yet available.
	/// </summary>
	private String lastLanguageId = String.Empty;
	private String lastSecondaryLanguageId = String.Empty;
	/// <summary>
	/// Scratch reference reused by the id-based IsLatin, HasArabNumbers and IsRightToLeft overloads
	/// and by the Add...ToLanguages and CreateLanguageStruct methods.
	/// </summary>
	private LanguageStruct languageStruct;


	/// <summary>
	/// Resets the shared static data so a new instance starts empty, then queues the saved or
	/// system-language override into the additive dbinit data. sceneId is not reset here.
	/// </summary>
	public override void Awake()
	{
		service = null;
		dbinit = null;
		config = new ConfigStruct();
		dataXML = null;
		language = new LanguageStruct();
		languages = new LanguageStruct[]{};
		secondaryLanguage = new LanguageStruct();
		languages = new LanguageStruct[]{};
		supportedLanguages = new SupportedLanguageStruct[]{};
		defaultLanguage = String.Empty;
		AddDbinitDataPlayerPrefsOverride();
	}

	public override void Update()
	{
		// An id that is empty after trimming is ignored, so clearing the field in the inspector
		// leaves the current language in place.
		if (languageId.Trim() != String.Empty && lastLanguageId != languageId)
		{
			SetLanguage(languageId);
		}

		if (secondaryLanguageId.Trim() != String.Empty && lastSecondaryLanguageId != secondaryLanguageId)
		{
			SetSecondaryLanguage(secondaryLanguageId);
		}
	}

	/// <summary>
	/// True only when id is supported and also has an entry in languages. Both sides are trimmed
	/// and lowercased, so " EN" matches "en".
	/// </summary>
	public override bool IsLanguageDefined(String id)
	{
		bool result = false;

		if (IsLanguageSupported(id))
		{
			for (int i = 0, length = languages.Length; i < length; i++)
			{
				if (id.Trim().ToLower() == languages[i].id.Trim().ToLower())
				{
					result = true;
					break;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Like IsLanguageDefined, but also requires the dbinit and service parts to be loaded; dataXML
	/// is not checked.
	/// </summary>
	public override bool IsLanguageAvailable(String id)
	{
		bool result = false;

		if (IsLanguageSupported(id))
		{
			for (int i = 0, length = languages.Length; i < length; i++)
			{
				if (id.Trim().ToLower() == languages[i].id.Trim().ToLower() && languages[i].dbinit != null && languages[i].service != null)
				{
					result = true;
					break;
				}
			}
		}

		return result;
	}

	public override bool IsLanguageSupported(String id)
	{
		bool result = false;

		for (int i = 0, length = supportedLanguages.Length; i < length; i++)
		{
			if (id.Trim().ToLower() == supportedLanguages[i].id.Trim().ToLower())
			{
				result = true;
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// Returns null when no entry matches.
	/// </summary>
	public override LanguageStruct GetLanguageStruct(String id)
	{
		LanguageStruct result = null;

		for (int i = 0, length = languages.Length; i < length; i++)
		{
			if (id.Trim().ToLower() == languages[i].id.Trim().ToLower())
			{
				result = languages[i];
				break;
			}
		}

		return result;
	}

	public override SupportedLanguageStruct GetSupportedLanguageStruct(String id)
	{
		SupportedLanguageStruct result = null;

		for (int i = 0, length = supportedLanguages.Length; i < length; i++)
		{
			if (id.Trim().ToLower() == supportedLanguages[i].id.Trim().ToLower())
			{
				result = supportedLanguages[i];
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// The id is normalized to trimmed lowercase before it is compared with lastLanguageId.
	/// Example: with "en" active, an inspector value of "EN " normalizes to "en", takes the else
	/// branch and rewrites languageId to "en".
	/// </summary>
	public override void SetLanguage(String id, bool forceSecondaryChange, bool updateDbInit)
	{
		id = id.Trim().ToLower();

		if (id != lastLanguageId)
		{
			// Only a language with both its dbinit and service parts loaded is applied. Otherwise
			// loading is requested from k.languageData and no state changes here.
			if (IsLanguageAvailable(id))
			{
				// The previous id is captured before it is overwritten, so the changed event can
				// report both the old and the new id.
				String currentId = lastLanguageId;
				languageId = id;
				lastLanguageId = id;
				language = GetLanguageStruct(id);
				
				// These steps run after language has been replaced, so any of them that reads
				// language or IsRightToLeft() sees the new language.
				kPage page = k.pageManager.GetCurrentPage();
				
				if (page) {
					page.UpdateRects();
				}
				
				k.screen.UpdateVirtualScreenRect();
				
				k.control.SetLanguage(id, SenderType.Value, updateDbInit);

				kConverter.ClearRTLCache();
				
				// The event fires only once the scene has started; earlier switches update state
				// without notifying listeners.
				if (kGlobals.sceneStarted) {
					k.events.DoLanguageChanged(currentId, id);
				}
				
				if (forceSecondaryChange) {
					SetSecondaryLanguage(id);
				}
			} else {
				k.languageData.LoadLanguage(id);
			}
		} else {
			languageId = lastLanguageId;
		}
	}

	/// <summary>
	/// Passes true for updateDbInit to k.control.SetLanguage.
	/// </summary>
	public override void SetLanguage(String id, bool forceSecondaryChange)
	{
		SetLanguage(id, forceSecondaryChange, true);
	}

	/// <summary>
	/// Also moves the secondary language to the same id.
	/// </summary>
	public override void SetLanguage(String id)
	{
		SetLanguage(id, true);
	}

	/// <summary>
	/// Follows the same flow as SetLanguage, but does no layout refresh, and it notifies
	/// kService.control and kService.events only after the scene has started.
	/// </summary>
	public override void SetSecondaryLanguage(String id)
	{
		id = id.Trim().ToLower();

		if (id != lastSecondaryLanguageId)
		{
			if (IsLanguageAvailable(id))
			{
				String currentId = lastSecondaryLanguageId;
				secondaryLanguageId = id;
				lastSecondaryLanguageId = id;
				secondaryLanguage = GetLanguageStruct(id);

				if (kGlobals.sceneStarted) {
					kService.control.SetSecondaryLanguage(id, SenderType.Value);
					kService.events.DoSecondaryLanguageChanged(currentId, id);
				}
			} else {
				k.languageData.LoadSecondaryLanguage(id);
			}
		} else {
			secondaryLanguageId = lastSecondaryLanguageId;
		}
	}

	/// <summary>
	/// Returns false for an id that has no entry in languages.
	/// </summary>
	public override bool IsLatin(String id)
	{
		bool result = false;

		languageStruct = GetLanguageStruct(id);

		if (languageStruct != null) {
			result = languageStruct.isLatin;
		}

		return result;
	}

	public override bool IsLatin()
	{
		bool result = false;

		if (language != null) {
			result = language.isLatin;
		}

		return result;
	}

	/// <summary>
	/// Any mode other than Primary or Secondary yields false.
	/// </summary>
	public override bool IsLatin(TextLanguageMode languageMode)
	{
		bool result = false;

		switch (languageMode)
		{
			case TextLanguageMode.Primary:
			{
				if (language != null) {
					result = language.isLatin;
				}

				break;
			}
			case TextLanguageMode.Secondary:
			{
				if (secondaryLanguage != null) {
					result = secondaryLanguage.isLatin;
				}

				break;
			}
		}

		return result;
	}

	public override bool HasArabNumbers(String id)
	{
		bool result = false;

		languageStruct = GetLanguageStruct(id);

		if (languageStruct != null) {
			result = languageStruct.arabNum;
		}

		return result;
	}

	public override bool HasArabNumbers()
	{
		bool result = false;

		if (language != null) {
			result = language.arabNum;
		}

		return result;
	}

	public override bool HasArabNumbers(TextLanguageMode languageMode)
	{
		bool result = false;

		switch (languageMode)
		{
			case TextLanguageMode.Primary:
			{
				if (language != null) {
					result = language.arabNum;
				}

				break;
			}
			case TextLanguageMode.Secondary:
			{
				if (secondaryLanguage != null) {
					result = secondaryLanguage.arabNum;
				}

				break;
			}
		}

		return result;
	}

	/// <summary>
	/// forceRightToLeft is checked first; otherwise an unknown id gives false.
	/// </summary>
	public override bool IsRightToLeft(String id)
	{
		languageStruct = GetLanguageStruct(id);

		bool result = forceRightToLeft;

		if (!result) {
			result = languageStruct != null;

			if (result) {
				result = languageStruct.textDirection == TextDirection.RightToLeft;
			}
		}

		return result;
	}

	public override bool IsRightToLeft()
	{
		bool result = forceRightToLeft;

		if (!result) {
			result = language != null;

			if (result) {
				result = language.textDirection == TextDirection.RightToLeft;
			}
		}

		return result;
	}

	/// <summary>
	/// Unlike the other two overloads, this one does not consult forceRightToLeft.
	/// </summary>
	public override bool IsRightToLeft(TextLanguageMode languageMode)
	{
		bool result = false;

		switch (languageMode)
		{
			case TextLanguageMode.Primary:
			{
				if (language != null) {
					result = language.textDirection == TextDirection.RightToLeft;
				}

				break;
			}
			case TextLanguageMode.Secondary:
			{
				if (secondaryLanguage != null) {
					result = secondaryLanguage.textDirection == TextDirection.RightToLeft;
				}

				break;
			}
		}

		return result;
	}

	/// <summary>
	/// Returns false on empty input or a parse failure. In that case service keeps its previous
	/// object, which was cleared at the start, or stays null.
	/// </summary>
	public override bool ParseService(String dataString)
	{
		bool result = false;

		if (service != null) {
			service.Clear();
		}

		if (!kUtils.StringEmpty(dataString))
		{
			try {
				service = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(dataString));

				// When the player supplies a fallback language, each list under
				// alternateNarrationLanguages and fallbackLanguages is reordered to start with it.
				// Example: fallback "de" and list ["en","de","fr"] becomes ["de","en","fr"].
				string fallbackLanguage = RenderPlayer.renderPlayer.GetFallbackLanguage();
				if (!string.IsNullOrEmpty(fallbackLanguage))
				{
					try
					{
						foreach (KeyValuePair<string, JsonData> entry in service["alternateNarrationLanguages"])
						{
							string id = entry.Key;
							JsonData item1 = entry.Value;

							// The entries are copied out first because the same list is cleared
							// and refilled below.
							string[] arrayItem1 = new string[0];
						
							for (int i = 0; (i < item1.Count); ++i)
							{
								arrayItem1 = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), arrayItem1, new string[] {kJson.JsonToString(item1[i])});
							}

							IList listItem1 = item1;
							listItem1.Clear();
							listItem1.Add(fallbackLanguage);
							for (int i = 0; (i < arrayItem1.Length); ++i)
							{
								// Skipping entries equal to the fallback keeps it from appearing
								// twice.
								if (!kUtils.StringsEqual(fallbackLanguage, arrayItem1[i])) {
									listItem1.Add(arrayItem1[i]);
								}
							}
						}
					}
					catch(Exception exc)
					{
						RenderSharp.Debug.Log(exc);
					}
					// Applies the same reordering to fallbackLanguages, which SetupDefaultLanguage
					// consults later.
					try
					{
						foreach (KeyValuePair<string, JsonData> entry in service["fallbackLanguages"])
						{
							string id = entry.Key;
							JsonData item1 = entry.Value;

							string[] arrayItem1 = new string[0];
						
							for (int i = 0; (i < item1.Count); ++i)
							{
								arrayItem1 = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), arrayItem1, new string[] {kJson.JsonToString(item1[i])});
							}

							IList listItem1 = item1;
							listItem1.Clear();
							listItem1.Add(fallbackLanguage);
							for (int i = 0; (i < arrayItem1.Length); ++i)
							{
								if (!kUtils.StringsEqual(fallbackLanguage, arrayItem1[i])) {
									listItem1.Add(arrayItem1[i]);
								}
							}
						}
					}
					catch(Exception exc)
					{
						RenderSharp.Debug.Log(exc);
					}
				}

				result = true;
			} catch (Exception) {
			}
		}

		return result;
	}

	/// <summary>
	/// Empty input or a parse failure returns false, leaving dbinit as its cleared previous object
	/// or null.
	/// </summary>
	public override bool ParseDbinit(String dataString)
	{
		bool result = false;

		if (dbinit != null) {
			dbinit.Clear();
		}

		if (!kUtils.StringEmpty(dataString))
		{
			try {
				dbinit = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(dataString));
				result = true;
			} catch (Exception) {
			}
		}

		return result;
	}

	/// <summary>
	/// Unlike the JSON parsers, empty input counts as success and yields an empty XMLNode. On a
	/// parse failure dataXML is left as it was.
	/// </summary>
	public override bool ParseDataXML(String dataString)
	{
		bool result = false;

		if (!kUtils.StringEmpty(dataString))
		{
			try {
				dataXML = kXML.Parse(dataString);
				result = true;
			} catch (Exception) {
			}
		} else {
			dataXML = new XMLNode();
			result = true;
		}

		return result;
	}

	/// <summary>
	/// Stores the parsed JSON as the service part of language id. If id is not in
	/// supportedLanguages, the supported lookup in AddServiceLangToLanguages returns null, reading
	/// its fields throws, and false is returned.
	/// </summary>
	public override bool ParseServiceLang(String id, String dataString)
	{
		bool result = false;

		id = id.Trim().ToLower();

		if (!kUtils.StringEmpty(dataString))
		{
			try {
				JsonData jsonData;

				jsonData = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(dataString));
				AddServiceLangToLanguages(id, jsonData);
				result = true;
			} catch (Exception) {
			}
		}

		return result;
	}

	/// <summary>
	/// Same as ParseServiceLang, but stores the dbinit part.
	/// </summary>
	public override bool ParseDbinitLang(String id, String dataString)
	{
		bool result = false;

		id = id.Trim().ToLower();

		if (!kUtils.StringEmpty(dataString))
		{
			try {
				JsonData jsonData;

				jsonData = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(dataString));
				AddDbinitLangToLanguages(id, jsonData);
				result = true;
			} catch (Exception) {
			}
		}

		return result;
	}

	/// <summary>
	/// Empty input attaches an empty XMLNode and succeeds, as in ParseDataXML.
	/// </summary>
	public override bool ParseDataXMLLang(String id, String dataString)
	{
		bool result = false;

		id = id.Trim().ToLower();

		if (!kUtils.StringEmpty(dataString))
		{
			try {
				XMLNode dataXMLNode;

				dataXMLNode = kXML.Parse(dataString);
				AddDataXMLToLanguages(id, dataXMLNode);
				result = true;
			} catch (Exception) {
			}
		} else {
			XMLNode dataXMLNode = new XMLNode();
			AddDataXMLToLanguages(id, dataXMLNode);
			result = true;
		}

		return result;
	}

	/// <summary>
	/// Rebuilds supportedLanguages from the object under service's supportedLanguages key, which is
	/// keyed by language id.
	/// </summary>
	public override void SetupSupportedLanguages()
	{
		if (service != null && kJson.JsonContainsKey(service, "supportedLanguages"))
		{
			supportedLanguages = new SupportedLanguageStruct[]{};

			foreach (KeyValuePair<string, JsonData> entry in service["supportedLanguages"])
			{
				String id;
				bool contains = true;
				JsonData data;
				SupportedLanguageStruct supported;
				
				// Each entry has its own try, so an entry with a missing field or a failed
				// conversion is skipped while the others are still added.
				try {
					id = entry.Key;
					// In offline mode only the language currently being played is kept.
					if (kGlobals.offlineModeActive) {
						contains = app.offline.GetCurrentlyPlayedLanguageID() == id;
					}
					if (contains) {
						data = entry.Value;
						supported = new SupportedLanguageStruct();
						supported.id = kJson.JsonToString(id);
						supported.caption = kJson.JsonToString(data["caption"]);
						supported.captionHu = kJson.JsonToString(data["captionHu"]);
						supported.isLatin = kJson.JsonToBoolean(data["latin"]);
						supported.arabNum = kJson.JsonToBoolean(data["arNum"]);
						supported.order = kJson.JsonToInt(data["order"]);
						supported.textDirection = TextDirectionToEnum(kJson.JsonToString(data["textDir"]));
				
						// Captions of right-to-left languages are converted here, so any reader of
						// caption gets the converted text.
						if (supported.textDirection == TextDirection.RightToLeft) {
							supported.caption = kConverter.TextToRTL(supported.caption);
						}
						supportedLanguages = (SupportedLanguageStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(SupportedLanguageStruct), supportedLanguages, new SupportedLanguageStruct[] {supported});
					}
				} catch (Exception) {
				}
			}
		} else {
			// Without supportedLanguages in service, one default left-to-right Latin entry is
			// provided, so supported lookups can still find one id.
			SupportedLanguageStruct supported = new SupportedLanguageStruct();
			supported.id = kConstants.LANGUAGE_DEFAULT;
			supported.caption = kConstants.LANGUAGE_DEFAULT_CAPTION;
			supported.captionHu = kConstants.LANGUAGE_DEFAULT_CAPTION;
			supported.isLatin = true;
			supported.arabNum = false;
			supported.order = 0;
			supported.textDirection = TextDirection.LeftToRight;

			supportedLanguages = new SupportedLanguageStruct[] {supported};
		}
	}

	/// <summary>
	/// Builds {"settings":{"language":"xx"}} from the user's saved choice, or from the system
	/// language when nothing is saved, and appends it to k.dbinitData.additiveDbInitJsons. When
	/// neither is available the string stays "{}" and nothing is appended.
	/// </summary>
	public override void AddDbinitDataPlayerPrefsOverride()
	{
		String dataString = "{";
		String langString = null;

		if (PlayerPrefs.HasKey(kConstants.PLAYERPREFS_USER_SELECTED_LANG)) {
			String selectedLang = PlayerPrefs.GetString(kConstants.PLAYERPREFS_USER_SELECTED_LANG);
			langString = "\"settings\":{\"language\":\"" + selectedLang + "\"}";
			dataString = dataString + langString;
		} else if (!kUtils.StringEmpty(GetPreferableLanguage())) {
			langString = "\"settings\":{\"language\":\"" + GetPreferableLanguage() + "\"}";
			dataString = dataString + langString;
		}

		dataString = dataString + "}";

		try
		{
			// A saved value that breaks the JSON syntax makes parsing throw; the message is logged
			// and nothing is appended.
			if (dataString != "{}") k.dbinitData.additiveDbInitJsons = (JsonData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(JsonData), k.dbinitData.additiveDbInitJsons, new JsonData[] {JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(dataString))});
		}
		catch(Exception exc)
		{
			RenderSharp.Debug.Log("Figyelem: Érvénytelen Json: AddDbinitDataPlayerPrefsOverride");
		}
	}
	
	/// <summary>
	/// Maps Unity's system language name to a two-letter ISO code by matching it against culture
	/// English names. Returns an empty string when no culture matches, and the first matching
	/// culture wins.
	/// </summary>
	public override String GetPreferableLanguage()
	{
		CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.AllCultures);
		String systemLang = Application.systemLanguage.ToString();

		// Szerintem ez itten a fejlesztők eltépéséből ered :)
		if (systemLang == "Hugarian") systemLang = "Hungarian";

		CultureInfo culture = null;
		for (int i = 0, length = cultures.Length; i < length; i++)
		{
			CultureInfo cultureItem = cultures[i];
			// Only the text before the first parenthesis is kept, with all spaces removed.
			// Example: "Hungarian (Hungary)" becomes "Hungarian", which equals the system language
			// name, so the result is "hu".
			String engName = cultureItem.EnglishName.Split("("[0])[0].Replace(" ", string.Empty);
			if (engName == systemLang)
			{
				culture = cultureItem;
				break;
			}
		}

		return (culture != null) ? culture.TwoLetterISOLanguageName : string.Empty;;
	}

	/// <summary>
	/// The requested id comes from dbinit settings/language, else from service. When dbinit has
	/// settings/languages, the requested id is kept only if it is allowed. Otherwise it is replaced
	/// by the first match, in order: its fallbackLanguages entry, the player fallback, LANGUAGE_EN,
	/// LANGUAGE_DEFAULT, the first allowed key, then LANGUAGE_EN, LANGUAGE_DEFAULT and the first
	/// entry of the full list. Without that list the requested id is kept unchanged.
	/// </summary>
	public override void SetupDefaultLanguage()
	{
		String defLang = String.Empty;
		JsonData allowedLangs = null;
		String[] langKeys = new String[] { };
		bool finish = false;

		if (dbinit != null && kJson.JsonContainsKey(dbinit, "settings/language")) {
			defLang = kJson.JsonToString((JsonData)dbinit["settings"]["language"]);
		} else if (service != null && kJson.JsonContainsKey(service, "settings/language"))  {
			defLang = kJson.JsonToString((JsonData)service["settings"]["language"]);
		}

		if (kJson.JsonContainsKey(dbinit, "settings/languages")) {
			allowedLangs = (JsonData)dbinit["settings"]["languages"];
		}

		if (allowedLangs != null) {
			int i;
			int j;

			// langKeys is settings/languages filtered by allowedLanguages, with dbinit's filter
			// taking precedence over service's. An array keeps the listed ids in
			// settings/languages order, the string "all" keeps every id, and any other value
			// leaves langKeys empty. Example: ["en","de","fr"] filtered by ["fr","de"] gives
			// ["de","fr"].
			if (kJson.JsonContainsKey(dbinit, "settings/allowedLanguages")) {
				if (((JsonData)dbinit["settings"]["allowedLanguages"]).IsArray && ((JsonData)dbinit["settings"]["allowedLanguages"]).Count > 0) {
					for (i = 0; i < allowedLangs.Count; i++) {
						foreach (var key in (JsonData)dbinit["settings"]["allowedLanguages"]) {
							if (kUtils.StringsEqual(kJson.JsonToString((JsonData)allowedLangs[i]), kJson.JsonToString((JsonData)key))) {
								langKeys = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), langKeys, new string[] {kJson.JsonToString((JsonData)key)});
							}
						}
					}
				} else if (((JsonData)dbinit["settings"]["allowedLanguages"]).IsString && kUtils.StringsEqual(kJson.JsonToString((JsonData)dbinit["settings"]["allowedLanguages"]), "all")) {
					for (i = 0; i < allowedLangs.Count; i++) {
						langKeys = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), langKeys, new string[] {kJson.JsonToString((JsonData)allowedLangs[i])});
					}
				}
			} else if (kJson.JsonContainsKey(service, "settings/allowedLanguages")) {
				if (((JsonData)service["settings"]["allowedLanguages"]).IsArray && ((JsonData)service["settings"]["allowedLanguages"]).Count > 0) {
					for (i = 0; i < allowedLangs.Count; i++) {
						foreach (var key in (JsonData)service["settings"]["allowedLanguages"]) {
							if (kUtils.StringsEqual(kJson.JsonToString((JsonData)allowedLangs[i]), kJson.JsonToString((JsonData)key))) {
								langKeys = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), langKeys, new string[] {kJson.JsonToString((JsonData)key)});
							}
						}
					}
				} else if (((JsonData)service["settings"]["allowedLanguages"]).IsString && kUtils.StringsEqual(kJson.JsonToString((JsonData)service["settings"]["allowedLanguages"]), "all")) {
					for (i = 0; i < allowedLangs.Count; i++) {
						langKeys = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), langKeys, new string[] {kJson.JsonToString((JsonData)allowedLangs[i])});
					}
				}
			} else {
				for (i = 0; i < allowedLangs.Count; i++) {
					langKeys = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), langKeys, new string[] {kJson.JsonToString((JsonData)allowedLangs[i])});
				}
			}

			for (i = 0; i < langKeys.Length; i++) {
				if (kUtils.StringsEqual(langKeys[i], defLang)) {
					finish = true;
					break;
				}
			}

			String histId = string.Empty;

			// Example: a requested "hu" is not in ["de","fr"]; with fallbackLanguages
			// {"hu":["fr","de"]}, "fr" is scanned first, found in langKeys, and chosen.
			if (!finish && service != null && kJson.JsonContainsKey(service, "fallbackLanguages")) {
				foreach (KeyValuePair<string, JsonData> entry in service["fallbackLanguages"])
				{
					try {
						String id = entry.Key;
						JsonData hist = entry.Value;

						if (kUtils.StringsEqual(id, defLang)) {
							for (j = 0; j < hist.Count; j++) {
								for (i = 0; i < langKeys.Length; i++) {
									if (kUtils.StringsEqual(kJson.JsonToString((JsonData)langKeys[i]), kJson.JsonToString((JsonData)hist[j]))) {
										histId = kJson.JsonToString((JsonData)hist[j]);
										finish = true;
										break;
									}
								}
								if (finish) {
									break;
								}
							}
						}
					} catch (Exception) {
					}
				}

				if (!kUtils.StringEmpty(histId)) defLang = histId;
			}

			String fallbackLanguage = RenderPlayer.renderPlayer.GetFallbackLanguage();
			if (!finish && !string.IsNullOrEmpty(fallbackLanguage))
			{
				for (i = 0; i < langKeys.Length; i++) {
					if (kUtils.StringsEqual(kJson.JsonToString((JsonData)langKeys[i]), fallbackLanguage)) {
						defLang = fallbackLanguage;
						finish = true;
						break;
					}
				}
			}
			
			if (!finish) {
				for (i = 0; i < langKeys.Length; i++) {
					if (kUtils.StringsEqual(kJson.JsonToString((JsonData)langKeys[i]), kConstants.LANGUAGE_EN)) {
						defLang = kConstants.LANGUAGE_EN;
						finish = true;
						break;
					}
				}
			}

			if (!finish) {
				for (i = 0; i < langKeys.Length; i++) {
					if (kUtils.StringsEqual(kJson.JsonToString((JsonData)langKeys[i]), kConstants.LANGUAGE_DEFAULT)) {
						defLang = kConstants.LANGUAGE_DEFAULT;
						finish = true;
						break;
					}
				}
			}

			// When no preferred id matched, the first allowed key is taken.
			if (!finish && langKeys.Length > 0) {
				defLang = kJson.JsonToString((JsonData)langKeys[0]);
				finish = true;
			}

			// Reached only when langKeys is empty; the unfiltered settings/languages list is
			// searched instead.
			if (!finish) {
				for (i = 0; i < allowedLangs.Count; i++) {
					if (kUtils.StringsEqual(kJson.JsonToString((JsonData)allowedLangs[i]), kConstants.LANGUAGE_EN)) {
						defLang = kConstants.LANGUAGE_EN;
						finish = true;
					}
				}
			}

			if (!finish) {
				for (i = 0; i < allowedLangs.Count; i++) {
					if (kUtils.StringsEqual(kJson.JsonToString((JsonData)allowedLangs[i]), kConstants.LANGUAGE_DEFAULT)) {
						defLang = kConstants.LANGUAGE_DEFAULT;
						finish = true;
					}
				}
			}

			if (!finish && allowedLangs.Count > 0) {
				defLang = kJson.JsonToString((JsonData)allowedLangs[0]);
				finish = true;
			}
		}

		// Stored lowercase, matching the normalized ids used in languages.
		defaultLanguage = defLang.ToLower();
	}

	/// <summary>
	/// Sorts in ascending order of the order field.
	/// </summary>
	public override void SortSupportedLanguages()
	{
		kUtils.SelectionSort(supportedLanguages, CompareSupportedLanguageOrders);
	}

	/// <summary>
	/// The language menu and the settings group entries are sorted by their own order fields, using
	/// the same ascending rule.
	/// </summary>
	public override void SortLanguages()
	{
		kUtils.SelectionSort(languages, CompareLanguageOrders);
		kUtils.SelectionSort(k.popupMenu.GetLanguagesMenu().submenu, ComparePopupMenuLanguageOrders);
		kUtils.SelectionSort(k.settingsPage.GetLanguagesGroup().settings, CompareSettingsPageLanguageOrders);
	}

	public override String GetSceneId()
	{
		return sceneId;
	}

	public override void SetSceneId(String _sceneId)
	{
		sceneId = _sceneId;
	}

	/// <summary>
	/// Each comparator returns -1, 0 or 1 on the order fields. Example: orders 2 and 5 give -1, so
	/// the smaller order sorts first.
	/// </summary>
	System.Comparison<object> ComparePopupMenuLanguageOrders = delegate(object item1, object item2) {
		return ((SubmenuItemStruct)item1).order >= ((SubmenuItemStruct)item2).order ? (((SubmenuItemStruct)item1).order <= ((SubmenuItemStruct)item2).order ? 0 : 1) : -1;
	};

	System.Comparison<object> CompareSettingsPageLanguageOrders = delegate(object item1, object item2) {
		return ((SettingStruct)item1).order >= ((SettingStruct)item2).order ? (((SettingStruct)item1).order <= ((SettingStruct)item2).order ? 0 : 1) : -1;
	};

	System.Comparison<object> CompareSupportedLanguageOrders = delegate(object item1, object item2) {
		return ((SupportedLanguageStruct)item1).order >= ((SupportedLanguageStruct)item2).order ? (((SupportedLanguageStruct)item1).order <= ((SupportedLanguageStruct)item2).order ? 0 : 1) : -1;
	};

	System.Comparison<object> CompareLanguageOrders = delegate(object item1, object item2) {
		return ((LanguageStruct)item1).order >= ((LanguageStruct)item2).order ? (((LanguageStruct)item1).order <= ((LanguageStruct)item2).order ? 0 : 1) : -1;
	};

	/// <summary>
	/// Attaches the dbinit JSON to an existing entry, or creates a new entry with display
	/// attributes copied from the supported entry. Unlike CreateLanguageStruct, this path does not
	/// assign visible.
	/// </summary>
	private void AddDbinitLangToLanguages(String id, JsonData jsonData)
	{
		id = id.Trim().ToLower();

		if (IsLanguageDefined(id)) {
			languageStruct = GetLanguageStruct(id);
			if (languageStruct != null) languageStruct.dbinit = jsonData;
			return;
		}

		SupportedLanguageStruct supported = GetSupportedLanguageStruct(id);

		languageStruct = new LanguageStruct();
		languageStruct.id = id;
		languageStruct.caption = supported.caption;
		languageStruct.captionHu = supported.captionHu;
		languageStruct.isLatin = supported.isLatin;
		languageStruct.arabNum = supported.arabNum;
		languageStruct.order = supported.order;
		languageStruct.textDirection = supported.textDirection;

		languageStruct.dbinit = jsonData;
		languageStruct.service = null;
		languageStruct.dataXML = null;

		languages = (LanguageStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageStruct), languages, new LanguageStruct[] {languageStruct});
	}

	/// <summary>
	/// Same as AddDbinitLangToLanguages, but for the service part.
	/// </summary>
	private void AddServiceLangToLanguages(String id, JsonData jsonData)
	{
		id = id.Trim().ToLower();

		if (IsLanguageDefined(id)) {
			languageStruct = GetLanguageStruct(id);
			if (languageStruct != null) languageStruct.service = jsonData;
			return;
		}

		SupportedLanguageStruct supported = GetSupportedLanguageStruct(id);

		languageStruct = new LanguageStruct();
		languageStruct.id = id;
		languageStruct.caption = supported.caption;
		languageStruct.captionHu = supported.captionHu;
		languageStruct.isLatin = supported.isLatin;
		languageStruct.arabNum = supported.arabNum;
		languageStruct.order = supported.order;
		languageStruct.textDirection = supported.textDirection;

		languageStruct.dbinit = null;
		languageStruct.service = jsonData;
		languageStruct.dataXML = null;

		languages = (LanguageStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageStruct), languages, new LanguageStruct[] {languageStruct});
	}

	/// <summary>
	/// New entries go through CreateLanguageStruct, which also sets visible.
	/// </summary>
	private void AddDataXMLToLanguages(String id, XMLNode xmlNode)
	{
		id = id.Trim().ToLower();

		if (IsLanguageDefined(id)) {
			languageStruct = GetLanguageStruct(id);
			if (languageStruct != null) languageStruct.dataXML = xmlNode;
			return;
		}

		SupportedLanguageStruct supported = GetSupportedLanguageStruct(id);
		CreateLanguageStruct(id, supported, xmlNode);
	}

	/// <summary>
	/// Creates an entry with no parts attached. The id must be supported.
	/// </summary>
	public override void CreateLanguageStruct(String id)
	{
		SupportedLanguageStruct supported = GetSupportedLanguageStruct(id);
		CreateLanguageStruct(id, supported, null);
	}

	public override void CreateLanguageStruct(String id, SupportedLanguageStruct supported)
	{
		CreateLanguageStruct(id, supported, null);
	}

	/// <summary>
	/// When id is unsupported or already defined, the method logs a message and adds nothing.
	/// </summary>
	public override void CreateLanguageStruct(String id, SupportedLanguageStruct supported, XMLNode xmlNode)
	{
		id = id.Trim().ToLower();

		if (IsLanguageSupported(id)) {
			if (!IsLanguageDefined(id)) {
				languageStruct = new LanguageStruct();
				languageStruct.id = id;
				languageStruct.caption = supported.caption;
				languageStruct.captionHu = supported.captionHu;
				languageStruct.isLatin = supported.isLatin;
				languageStruct.arabNum = supported.arabNum;
				languageStruct.order = supported.order;
				languageStruct.textDirection = supported.textDirection;

				languageStruct.dbinit = null;
				languageStruct.service = null;
				languageStruct.dataXML = xmlNode;
				languageStruct.visible = IsLanguageAllowed(id);

				languages = (LanguageStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageStruct), languages, new LanguageStruct[] {languageStruct});
			} else {
				RenderSharp.Debug.Log("Ez a nyelv már létezik: " + id);
			}
		} else {
			RenderSharp.Debug.Log("Ezt a nyelvet nem támogatja a szervíz: " + id);
		}
	}

	/// <summary>
	/// Returns true when allowedLanguages is missing, is not an array, or is an empty array;
	/// otherwise only when _langId is listed. dbinit's list takes precedence over service's.
	/// </summary>
	public override bool IsLanguageAllowed(String _langId)
	{
		int i;
		bool result;

		JsonData langs = null;

		if (kJson.JsonContainsKey(dbinit, "settings/allowedLanguages")) {
			langs = (JsonData)dbinit["settings"]["allowedLanguages"];
		} else if (kJson.JsonContainsKey(service, "settings/allowedLanguages"))  {
			langs = (JsonData)service["settings"]["allowedLanguages"];
		}

		if (langs != null && langs.IsArray) {
			if (langs.Count == 0) {
				result = true;
			} else {
				result = false;

				for (i = 0; i < langs.Count; i++) {
					if (kUtils.StringsEqual(kJson.JsonToString((JsonData)langs[i]), _langId)) {
						result = true;
						break;
					}
				}
			}
		} else {
			result = true;
		}

		return result;
	}

	/// <summary>
	/// Unrecognized strings give left-to-right. The input is trimmed and lowercased, but the
	/// constants are compared as stored.
	/// </summary>
	private TextDirection TextDirectionToEnum(String directionString)
	{
		TextDirection result = TextDirection.LeftToRight;
		String str = directionString.Trim().ToLower();

		if (str == kConstants.TEXT_DIRECTION_LTR) {
			result = TextDirection.LeftToRight;
		} else if (str == kConstants.TEXT_DIRECTION_RTL) {
			result = TextDirection.RightToLeft;
		}

		return result;
	}

	/// <summary>
	/// A static reset like Awake, but it leaves languages and sceneId unchanged and queues no
	/// override.
	/// </summary>
	public static void ResetDefault()
	{
		service = null;
		dbinit = null;
		config = new ConfigStruct();
		dataXML = null;
		language = new LanguageStruct();
		secondaryLanguage = new LanguageStruct();
		supportedLanguages = new SupportedLanguageStruct[]{};
		defaultLanguage = string.Empty;
	}

	public override void Main()
	{
	}
}
