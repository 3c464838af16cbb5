/*
 * Loads the app's localized UI strings from per-language JSON texts held by internal data, caches
 * them as id/value pairs, and writes them into every text item under this GameObject. Awake reads
 * the supported-language list from the service file. InitLanguage then runs SetLanguage: GetJSON
 * picks the current or default language text and sets the RTL flag, SetLanguageItems rebuilds the
 * cache, and SetLanguageElements pushes strings to the UI and mirrors alignment. After that
 * InitLanguage builds the language picker. The change routines are guarded by changingLanguage,
 * store the new id in app.manager.languageId and rerun SetLanguage, while every lookup falls back
 * to the default language text when the current one lacks a key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class GalvoDexAppLang : MonoBehaviour
{
	/// <summary>
	/// Set in Awake from the GalvoDexAppController on the same GameObject.
	/// </summary>
	private GalvoDexAppController appController;
	
	/// <summary>
	/// Raw text of the selected language file, chosen by GetJSON. The lookup methods search it as a
	/// plain string before they query the parsed json, so GetJSON must run before any lookup.
	/// </summary>
	private string service;
	/// <summary>
	/// Raw text of the default language file and the fallback source for every lookup. Each
	/// fallback parses this text again from scratch.
	/// </summary>
	private string serviceDefault;
	/// <summary>
	/// Parsed form of service, rebuilt by each GetJSON call.
	/// </summary>
	private JsonData json;
	
	/// <summary>
	/// Cache of id/value pairs, rebuilt from empty by SetLanguageItems. Lookups scan it linearly
	/// and the first matching id wins, so a repeated id is answered by its earliest entry.
	/// </summary>
	private LanguageItem[] languageItems = new LanguageItem[ 0 ];
	
	/// <summary>
	/// Set while one of the change routines is running. A second change request that arrives during
	/// that time skips all the work and only clears the loading flag.
	/// </summary>
	private bool changingLanguage;
	
	/// <summary>
	/// Ids that are read from the "valdatroApp" section of the language text, in this order. Each
	/// id becomes one cache entry, even when neither file has a value for it.
	/// </summary>
	private string[] languageItemsArray =
	{
		"adv_guest_title",
		"adv_guest_desc",
		"adv_guest_bottom",
		"adv_user_title",
		"adv_user_desc",
		"adv_user_bottom",
		"adv_premium_title",
		"adv_premium_desc",
		"adv_premium_bottom",
		"adv_scene_number_premium",
		"adv_scene_number_user",
		"adv_free_number",
		"loading_error",
		"loading_reload",
		"load_more_big",
		"no_search_result",
		"header_title",
		"search_placeholder",
		"login_placeholder",
		"password_placeholder",
		"login_stay_logged_in",
		"login_button_text",
		"login_error",
		"create_account",
		"reload",
		"ALLText",
		"NEWText",
		"FAVText",
		"FOLText",
		"KEMText",
		"BIOText",
		"MATText",
		"FIZText",
		"TCHText",
		"TORText",
		"VIZText",
		"RECText",
		"register_username_placeholder",
		"register_email_placeholder",
		"register_email_confirm_placeholder",
		"register_password_placeholder",
		"register_password_info",
		"register_password_confirm_placeholder",
		"register_country_placeholder",
		"register_city_placeholder",
		"register_institution_placeholder",
		"register_neccesary",
		"register_create",
		"register_error",
		"register_error_panel",
		"registration_necessary",
		"register_country_pick",
		"sandwich_login",
		"sandwich_register",
		"sandwich_premium",
		"sandwich_app_tittle",
		"sandwich_publisher",
		"sandwich_subscribe",
		"sandwich_rate",
		"sandwich_about",
		"sandwich_elnono",
		"sandwich_settings",
		"sandwich_exit",
		"sandwich_go_back",
		"about_app_title",
		"about_publisher",
		"about_rights_reserved",
		"about_version",
		"about_legal",
		"about_eula",
		"about_send_feedback",
		"about_go_back",
		"about_contact",
		"container_free_reset_big",
		"container_free_reset_list",
		"profile_logout",
		"profile_buy_premium",
		"profile_profile",
		"profile_username",
		"profile_email",
		"profile_country",
		"profile_account",
		"profile_account_type",
		"profile_account_type",
		"details_extras_free",
		"details_extras_animation",
		"details_extras_narration",
		"details_extras_animnarr",
		"details_extras_vr",
		"details_extras_walk",
		"details_extras_exercises",
		"details_favorite",
		"details_share",
		"details_similiar",
		"details_all_category",
		"options_app_title",
		"options_app_publisher",
		"options_delete_favorites",
		"options_delete_recent",
		"options_stay_logged",
		"options_watch_premium",
		"options_restrict_data",
		"options_language",
		"options_go_back",
		"options_go_back_sub",
		"quit_title",
		"quit_question",
		"quit_yes",
		"quit_no",
		"register_star",
		"no_search_result",
		"suggested_category",
		"rate_title",
		"rate_desc",
		"rate_positive",
		"rate_neutral",
		"rate_negative",
		"login_toast",
		"login_no_fill",
		"logout",
		"register_success",
		"register_failure",
		"register_try_again",
		"register_error_email",
		"register_error_pass",
		"search_results",
		"profile_premium",
		"profile_free",
		"favorite_deleted",
		"recent_deleted",
		"language_english",
		"language_hungarian",
		"language_go_back",
		"feedback_message_placeholder",
		"feedback_email_placeholder",
		"feedback_send_button",
		"feedback_header",
		"feedback_success",
		"feedback_fail",
		"feedback_error_email_empty",
		"feedback_error_email_format",
		"feedback_error_message_empty",
		"share_promo_galvodex",
		"share_promo_website",
		"share_promo_text",
		"share_new_scenes",
		"share_new_month",
		"options_energy",
		"options_energy_enabled",
		"options_energy_disabled",
		"recent_empty",
		"favorites_empty",
		"SUGText",
		"options_choose_server",
		"options_server_pick",
		"options_us_server",
		"options_eu_server",
		"options_zh_server",
		"options_cl_server",
		"options_nl_server",
		"sandwich_share",
		"register_prepanel_age",
		"register_prepanel_under16",
		"register_prepanel_over16",
		"register_read_privacy",
		"register_button_info",
		"register_profiling_title",
		"register_profiling_description",
		"register_newsletter",
		"register_password_not_valid",
		"register_name_placeholder",
		"options_delete_user_data",
		"options_delete_user_data_pop",
		"transfer_data_yes",
		"transfer_data_no",
		"transfer_data_question",
		"transfer_data_title",
		"transfer_data_finished_popup",
		"net_yes",
		"net_question",
		"register_country_pick",
		"sandwich_qr",
		"qr_title",
		"qr_expired",
		"message_function_unavailable",
		"options_cache_size",
		"register_online",
		"registration_form_error_fullname",
		"message_no_internet_start",
		"subscribe_success",
		"subscripe_fail",
		"options_cache_megabyte",
		"registration_prepanel_under_16",
		"general_login_required",
		"login_error_email_unconfirmed",
		"login_forgotten_password",
		"login_forgotten_password_success",
		"login_forgotten_password_error",
		"login_forgotten_password_description",
		"login_forgotten_password_failure_description",
		"premium_warning",
		"offline_warning",
		"offline_download_category",
		"offline_download_category_empty",
		"offline_download",
		"offline_download_success",
		"offline_delete",
		"offline_delete_success",
		"offline_expired",
		"offline_not_available",
		"ios_limit_reached_dialog",
		"ios_free_open",
		"ios_register_new_account"
	};
	
	/// <summary>
	/// Filled in Awake and filled again in SetLanguagePicker from the "supportedLanguages" object
	/// of the service file. When that key is absent it holds a single default entry.
	/// </summary>
	public SupportedLanguageStruct[] supportedLanguages = new SupportedLanguageStruct[ 0 ];
	
	/// <summary>
	/// Set by GetJSON from the text direction of the current language. GetLanguageItem and
	/// SetLanguageElements read it to decide whether to convert text with kConverter.TextToRTL.
	/// </summary>
	public bool isRTL;
	public bool isRTLLayoutActive;	// Az éppen kiválasztott layer status-a az RTL-hez képest. Nem ugyanaz, mint az isRTL
	public GameObject[] keepRTLAlways;
	/// <summary>
	/// Becomes true at the end of InitLanguage. SetLanguage rescales tablet texts only when this is
	/// true, so the first load skips the rescale.
	/// </summary>
	public bool initialized;
	
	public string[] notUsedIds = new string[ 0 ];
	
	/// <summary>
	/// Runs before InitLanguage can start, so supportedLanguages is ready when GetJSON reads text
	/// directions. It parses the service text of the first InternalData found in the scene.
	/// </summary>
	public virtual void Awake()
	{
		this.appController = this.GetComponent<GalvoDexAppController>();
		
		// If the scene has no InternalData, FindObjectOfType returns null and the member access
		// throws.
		string serviceString = kJson.CleanJsonDataString(((InternalData)UnityEngine.Object.FindObjectOfType(typeof(InternalData))).internalFiles.service.text);
		JsonData serviceJSON = JsonMapper.ToObject<JsonData>(serviceString);
		this.supportedLanguages = this.GetSupportedLanguages(serviceJSON);
	}
	
	/// <summary>
	/// A coroutine, so the caller must start it. Strings are loaded before the picker is built
	/// because GetJSON may replace languageId with the default, and the picker uses that final id
	/// to choose which row is active. The loading flag tagged "InitLang" is cleared only after both
	/// steps finish.
	/// </summary>
	public virtual IEnumerator InitLanguage()
	{
		yield return StartCoroutine(this.SetLanguage());
		
		yield return StartCoroutine(this.SetLanguagePicker());
		
		app.manager.SetLoading(false, "InitLang");
		
		this.initialized = true;
	}
	
	/// <summary>
	/// Picks the language text and the RTL flag. The loop scans every entry of
	/// internalFiles.languages without breaking. An entry that matches the current id sets service,
	/// an entry that matches the default id sets serviceDefault, and if ids repeat, the last match
	/// wins.
	/// </summary>
	private IEnumerator GetJSON()
	{		
		InternalFileStruct iFiles = RenderPlayer.renderPlayer.internalDataService.internalFiles;
		// Cleared so that text from the previous language cannot survive when the new id has no
		// file.
		this.service = null;
		
		for (int i = 0; i < iFiles.languages.Length; i++)
		{
			// The id is normalized through LanguageData.GetUppercaseLanguageId before the
			// comparison, and the normalized form is written back to app.manager.
			app.manager.languageId = LanguageData.GetUppercaseLanguageId(app.manager.languageId);
			if (iFiles.languages[i].id == app.manager.languageId)
			{
				RenderSharp.Debug.Log("<color=#00FF00>" + iFiles.languages[ i ].id + "</color>");
				this.service = iFiles.languages[ i ].service.text;
			}
			if (iFiles.languages[i].id == app.manager.defaultLanguageId)
			{
				RenderSharp.Debug.Log("<color=#FF0000>" + iFiles.languages[ i ].id + "</color>");
				this.serviceDefault = iFiles.languages[ i ].service.text;
			}
		}
		
		// Runs when no file matched or the matched text was empty. In that case the default text
		// is used and languageId is rewritten to the default id, so the picker and later
		// comparisons see the language that was actually loaded.
		if (String.IsNullOrEmpty(this.service))
		{			
			this.service = this.serviceDefault;
			app.manager.languageId = app.manager.defaultLanguageId;
		}
		
		this.json = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(this.service));
		
		// An entry that does not match sets isRTL to false and the loop goes on; the matching
		// entry sets isRTL from its direction and breaks. Example: with the list [LTR language,
		// RTL language] and the current id equal to the second, i=0 sets false and i=1 sets true.
		// With no match the result is false, and with an empty list isRTL keeps its previous
		// value.
		for (int i = 0; i < this.supportedLanguages.Length; i++)
		{
			if (this.supportedLanguages[i].id == app.manager.languageId)
			{
			
				if(this.supportedLanguages[i].textDirection == TextDirection.RightToLeft)
				{
					this.isRTL = true;
					break;
				}
				else if(this.supportedLanguages[i].textDirection != TextDirection.RightToLeft)
				{
					this.isRTL = false;
					break;
				}
				
			}
			else
			{
				this.isRTL = false;
			}
		}
		
		// Yields once, so a caller that waits on this coroutine resumes one frame later.
		yield return null; 
	}
	
	/// <summary>
	/// Looks up an id in the "valdatroApp" section, trying the current language first and then the
	/// default. The result is the value, null, or "Missing text!".
	/// </summary>
	private string GetStringFromJSON(string id)
	{
		String result = null;
		// The raw file text is searched for the id as a plain substring before the parsed JSON is
		// read. A substring hit does not prove the key exists under "valdatroApp", so the lookup stays
		// inside try/catch and a failure leaves result null.
		if (service.Contains(id))
		{
			try
			{
				result  = kJson.JsonToString(json["valdatroApp"][id]);
			}
			catch (Exception)
			{
			}
		}

		// An empty translation counts as missing, so it falls back to the default text as well.
		if(String.IsNullOrEmpty(result))
		{
			// If the default text contains the id, it is parsed again on this call and any lookup
			// error leaves null. Otherwise CheckIdInDefaultService is reached; because its test is
			// the same one that just failed, it returns "Missing text!". Example: an id absent
			// from both files yields "Missing text!".
			if (serviceDefault != null && !String.IsNullOrEmpty(serviceDefault) && serviceDefault.Contains(id) )
			{
				try
				{
					JsonData serviceDefaultJSON = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(serviceDefault));
					result  = kJson.JsonToString(serviceDefaultJSON["valdatroApp"][id]);
				}
				catch (Exception)
				{
				}
			}
			else
			{
				result = this.CheckIdInDefaultService(id);
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Reads json["windows"][parent][id]. The substring test checks only the id, not the parent,
	/// and serviceDefault must be non-null here because it is used without a null check.
	/// </summary>
	private string GetStringFromJSONWithParent( string id, string parent )
	{
		string result = null;
		
		if ( this.service.Contains( id ) )
		{
			try
			{
                result = kJson.JsonToString(this.json["windows"][parent][id]);
			}
			catch ( Exception )
			{
				RenderSharp.Debug.Log( "catch" );
			}			
		}
		else
		{
			RenderSharp.Debug.Log("Nincs benne");
		}
		
		// The default text is parsed again on each fallback.
		if ( String.IsNullOrEmpty( result ) && this.serviceDefault.Contains( id ) )
		{
			try
			{
				JsonData serviceDefaultJSON = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(this.serviceDefault));
				result = kJson.JsonToString(serviceDefaultJSON["windows"][parent][id]);
			}
			catch ( Exception )
			{
				RenderSharp.Debug.Log( "catch" );
			}
		}
		
		// Returns null when neither file gives a value. SetLanguageItems stores that null, and
		// GetLanguageItem then returns null instead of the id.
		return result;
	}
	
	/// <summary>
	/// Same two-step lookup as GetStringFromJSONWithParent, but it reads a top-level section,
	/// json[parent][id]. SetLanguageItems uses it for the "pluginMessages" and "cnl" sections.
	/// </summary>
	private string GetStringFromJSONRoot( string id, string parent )
	{
		string result = null;
		
		if ( this.service.Contains( id ) )
		{
			try
			{
				result = kJson.JsonToString(this.json[parent][id]);
			}
			catch ( Exception )
			{
				RenderSharp.Debug.Log( "catch" );
			}			
		}
		
		if ( String.IsNullOrEmpty( result ) && this.serviceDefault.Contains( id ) )
		{
			try
			{
				JsonData serviceDefaultJSON = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(this.serviceDefault));
				result = kJson.JsonToString(serviceDefaultJSON[parent][id]);
			}
			catch ( Exception )
			{
				RenderSharp.Debug.Log( "catch" );
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Each key of "supportedLanguages" is a language id, and its value holds the caption, flags,
	/// order and text direction. An entry with a missing or mistyped field throws inside the try;
	/// that entry is logged and skipped while the rest continue. If the key exists but every entry
	/// fails, the result is an empty array, not the default entry.
	/// </summary>
	private SupportedLanguageStruct[] GetSupportedLanguages( JsonData _service )
	{	
		SupportedLanguageStruct[] result = null;
	
		if(_service != null && kJson.JsonContainsKey(_service, "supportedLanguages"))
		{
			result = new SupportedLanguageStruct[0];
			
			foreach(KeyValuePair<String, JsonData> itemPair in  _service["supportedLanguages"])
			{
				try
				{
					string key = itemPair.Key;
					JsonData thisLanguage = itemPair.Value;
					SupportedLanguageStruct supportedLanguage = new SupportedLanguageStruct();
					supportedLanguage.id = LanguageData.GetUppercaseLanguageId(kJson.JsonToString(key));
					supportedLanguage.caption = kJson.JsonToString(thisLanguage["caption"]);
					supportedLanguage.captionHu = kJson.JsonToString(thisLanguage["captionHu"]);
					supportedLanguage.isLatin = kJson.JsonToBoolean(thisLanguage["latin"]);
					supportedLanguage.arabNum = kJson.JsonToBoolean(thisLanguage["arNum"]);
					supportedLanguage.order = kJson.JsonToInt(thisLanguage["order"]);
					// The text direction is read before the caption conversion below, which
					// depends on it.
					supportedLanguage.textDirection = TextDirectionToEnumApp(kJson.JsonToString(thisLanguage["textDir"]));
					
					// Captions of right-to-left languages are converted with kConverter.TextToRTL
					// before being stored. Both branches append the entry, and each append builds
					// a new array one longer.
					if(supportedLanguage.textDirection == TextDirection.RightToLeft)
					{
						supportedLanguage.caption = kConverter.TextToRTL(supportedLanguage.caption);
						result = (SupportedLanguageStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(SupportedLanguageStruct), result, new SupportedLanguageStruct[] { supportedLanguage });
					}
					else
					{
						result = (SupportedLanguageStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(SupportedLanguageStruct), result, new SupportedLanguageStruct[] { supportedLanguage });
					}
					
					
				}
				catch(Exception ex)
				{
					RenderSharp.Debug.Log("<color=#FF00ff>" + ex + "</color>");
				}
			}
		}
		else
		{
			// Used when the service JSON is null or has no "supportedLanguages" key: a single
			// left-to-right entry built from the kConstants defaults.
			SupportedLanguageStruct supportedLanguage = new SupportedLanguageStruct();
			supportedLanguage.id = kConstants.LANGUAGE_DEFAULT;
			supportedLanguage.caption = kConstants.LANGUAGE_DEFAULT_CAPTION;
			supportedLanguage.captionHu = kConstants.LANGUAGE_DEFAULT_CAPTION;
			supportedLanguage.isLatin = true;
			supportedLanguage.arabNum = false;
			supportedLanguage.order = 0;
			supportedLanguage.textDirection = TextDirection.LeftToRight;
			
			result = new SupportedLanguageStruct[] { supportedLanguage };
		}
		
		return result;
	}
	
	/// <summary>
	/// Returns the first entry whose normalized id equals id, or null. The id argument is compared
	/// as given, so the caller must pass an already normalized id.
	/// </summary>
	private SupportedLanguageStruct GetSupportedLanguage(string id)
	{
		SupportedLanguageStruct result = null;
		
		foreach (SupportedLanguageStruct slxva in this.supportedLanguages)
		{
			if (LanguageData.GetUppercaseLanguageId(slxva.id) == id)
			{
				result = slxva;
				break;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// The input is trimmed and lowercased before it is compared with the constants. Any value that
	/// is not recognized, including an empty one, yields LeftToRight; a null input throws at Trim.
	/// </summary>
	private TextDirection TextDirectionToEnumApp(string directionString)
	{
		TextDirection result = TextDirection.LeftToRight;
		string temp = directionString.Trim().ToLower();
		if (temp == kConstants.TEXT_DIRECTION_LTR)
		{
			result = TextDirection.LeftToRight;
		}
		else if (temp == kConstants.TEXT_DIRECTION_RTL)
		{
			result = TextDirection.RightToLeft;
		}
		
		return result;
	}
	
	/// <summary>
	/// True if any entry of app.manager.appSupportedLanguages has a normalized id equal to _id.
	/// With an empty list the loop does not run and the result is false.
	/// </summary>
	private bool IsAppSupportLanguage(string _id)
	{
		bool result = false;
		for(int i = 0; i < app.manager.appSupportedLanguages.Length; i++)
		{
			if(LanguageData.GetUppercaseLanguageId(app.manager.appSupportedLanguages[i].id) == _id)
			{
				result = true;
				break;
			}
			else
			{
				result = false;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Returns the cached value of the first matching id, or the id itself when no entry exists.
	/// The RTL conversion applies to any non-empty result, so under RTL an unknown id comes back
	/// converted as well.
	/// </summary>
	public virtual string GetLanguageItem(string id)
	{
		string result = id;
		
		int i;
		for (i = 0; i < this.languageItems.Length; i++)
		{
			if (this.languageItems[i].translationId == id)
			{
				result = this.languageItems[i].translationValue;
				break;
			}
		}
		
		if (this.isRTL && !String.IsNullOrEmpty(result))
		{
			result = kConverter.TextToRTL(result);
		}
		
		return result;
	}
	
	public virtual string GetLanguageItem(string _id, Text _field)
	{
		return GetLanguageItem(_id, _field, true);
	}
	
	/// <summary>
	/// An id of the form "key&amp;A&amp;B" looks up "key" and then replaces A with B in the
	/// translation. There must be at least three parts: "key&amp;A" throws at helper[2], and any
	/// parts after the third are ignored.
	/// </summary>
	public virtual string GetLanguageItem(string _id, Text _field, bool fit)
	{
		string result = _id;
		
		string resultId = _id;
		string[] customWords = new string[0];
		if (resultId.Contains("&"))
		{
			// "&"[0] is the char '&', which the Split(char) overload needs.
			string[] helper = resultId.Split("&"[0]);
			resultId = helper[0];
			customWords = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), customWords, new string[] { helper[1] });
			customWords = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), customWords, new string[] { helper[2] });
		}
		
		int i;
		for (i = 0; i < this.languageItems.Length; i++)
		{
			if (this.languageItems[i].translationId == resultId)
			{
				result = this.languageItems[i].translationValue;
				break;
			}
		}
		
		// Logs when the result still equals _id, meaning no entry was found; for an "&" id this
		// means the whole compound string came back.
		if (_id == result)
		{
			Debug.Log("Missing translation for: " + _id);
		}
		
		GUIStyle guis = m3DStatic.GetDefaultStyle(_field);
		
		// The replacement happens before fitting, so the fitted text is measured with the
		// substituted words in place.
		if (customWords.Length > 1)
		{
			result = result.Replace(customWords[0], customWords[1]);
		}
		
		// With fit set, the RTL path converts the text using the field's rect width and default
		// style. The LTR path assigns the unfitted text to _field.text and then runs
		// m3DStatic.FitTextToRectWithSize, so the field is changed even if the caller ignores the
		// return value.
		if (fit && !String.IsNullOrEmpty(result))
		{
			if (this.isRTL)
			{
				result = kConverter.TextToRTL(result, _field.GetComponent<RectTransform>().rect.width, guis, false, false, true, _field.gameObject, false);
			}
			else
			{
				_field.text = result;
				result = m3DStatic.FitTextToRectWithSize(result, _field);
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Builds the picker rows only while "Language Picker Holder" has no children, so a later call
	/// does nothing. It parses the service file again, then creates one row per language that the
	/// app supports, provided the row prefab can be loaded.
	/// </summary>
	public virtual IEnumerator SetLanguagePicker()
	{
		GameObject languagePanel = m3DStatic.FindObject(this.gameObject, "Language Picker Holder");
		
		if(supportedLanguages != null && languagePanel.transform.childCount == 0)
		{
			string serviceString = kJson.CleanJsonDataString(((InternalData)UnityEngine.Object.FindObjectOfType(typeof(InternalData))).internalFiles.service.text);
			JsonData serviceJSON = JsonMapper.ToObject<JsonData>(serviceString);
			this.supportedLanguages = this.GetSupportedLanguages(serviceJSON);
			
			for(int i = 0; i < this.supportedLanguages.Length; i++)
			{
				// The prefab path is the literal "language_%id%", so every row is made from the
				// same prefab; the %id% token is replaced only in the instance name below.
				if(IsAppSupportLanguage(this.supportedLanguages[i].id) && Resources.Load("Prefabs/Picker/language_%id%", typeof(GameObject)))
				{
					GameObject thisLanguage = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Picker/language_%id%", typeof(GameObject)));
					GalvoDexAppLanguagePickerItem thisLanguageItem = thisLanguage.GetComponent<GalvoDexAppLanguagePickerItem>();
					thisLanguageItem.text.text = this.supportedLanguages[i].caption;
					
					// The flag texture is looked up by the language id. If there is none, the
					// prefab's own sprite is kept.
					Texture2D texture = (Texture2D)Resources.Load("Sprites/LanguageFlags/flag_" + this.supportedLanguages[i].id, typeof(Texture2D));
					if(texture != null)
					{
							
						// The sprite covers the whole texture and uses a centred pivot.
						thisLanguageItem.flagImage.sprite = UnityEngine.Sprite.Create(texture, new UnityEngine.Rect(0, 0, texture.width, texture.height), new UnityEngine.Vector2(0.5f, 0.5f));
					}
					
					
					// The clone name "language_%id%(Clone)" becomes "language_" plus the
					// normalized id. ChangeLanguageRoutine finds the current row by exactly this
					// name.
					thisLanguage.name = thisLanguage.name.Replace("%id%", LanguageData.GetUppercaseLanguageId(this.supportedLanguages[i].id));
					thisLanguage.name = thisLanguage.name.Replace("(Clone)", string.Empty);
					// worldPositionStays false keeps the prefab's local layout inside the holder.
					thisLanguage.transform.SetParent(languagePanel.transform, false);
					thisLanguageItem.id = LanguageData.GetUppercaseLanguageId(this.supportedLanguages[i].id);
					
					// A row with an empty caption is destroyed. Destroy takes effect at the end of
					// the frame, so the activation call below still runs on it.
					if(thisLanguageItem.text.text == string.Empty)
						UnityEngine.Object.Destroy(thisLanguage);
					
					if(thisLanguageItem.id == app.manager.languageId)
						thisLanguageItem.ActivateUI();
					else
						thisLanguageItem.DeactivateUI();
				}
			}
		}
		
		yield return null;
	}	
	
	/// <summary>
	/// Activates the row whose id equals the current languageId and deactivates all others,
	/// inactive rows included.
	/// </summary>
	public virtual void SetLanguagePickerElements()
	{
		GameObject languagePanel = m3DStatic.FindObject(this.gameObject, "Language Picker Holder");
		
		GalvoDexAppLanguagePickerItem[] elements = this.GetElements(languagePanel);
		
		foreach(GalvoDexAppLanguagePickerItem element in elements)
		{
			if(element.id != app.manager.languageId)
				element.DeactivateUI();
			else
				element.ActivateUI();
		}
	}
	
	/// <summary>
	/// GetComponentsInChildren(true) includes the parent itself and inactive children. Each match
	/// allocates a new array one longer.
	/// </summary>
	private GalvoDexAppLanguagePickerItem[] GetElements(GameObject parent)
	{
		GalvoDexAppLanguagePickerItem[] result = new GalvoDexAppLanguagePickerItem[0];
		
		Transform[] all = parent.GetComponentsInChildren<Transform>(true);
		foreach(Transform element in all)
		{
			if(element.gameObject.GetComponent<GalvoDexAppLanguagePickerItem>())
			{
				result = (GalvoDexAppLanguagePickerItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GalvoDexAppLanguagePickerItem), result, new GalvoDexAppLanguagePickerItem[] { element.gameObject.GetComponent<GalvoDexAppLanguagePickerItem>() });
			}
		}
		
		return result;
	}

    /// <summary>
    /// Starts the routine on this component without waiting for it. Unity stops the coroutine if
    /// this GameObject is deactivated.
    /// </summary>
    public virtual void ChangeLanguage( string id )
	{
		this.StartCoroutine(this.ChangeLanguageRoutine(id));
	}
	
	/// <summary>
	/// The order matters: show the loading state and wait for its panel, then set the guard,
	/// persist the choice, switch languageId, rebuild strings and download language elements, and
	/// clear the guard. The loading flag is cleared even when the request was ignored because a
	/// change was already running or the id matched the current one.
	/// </summary>
	public virtual IEnumerator ChangeLanguageRoutine(string id)
	{
		if (!this.changingLanguage && id != app.manager.languageId)
		{
			// Started without waiting, while the wait below is for WaitForLoadingPanel only.
			StartCoroutine(app.loading.SetBackgroundImmediate(true));
			app.manager.SetLoading("ChangeLanguage");
			yield return StartCoroutine(app.loading.WaitForLoadingPanel());
			app.header.ScrollToTop();
			this.changingLanguage = true;
			// Looks up the current row by the name that SetLanguagePicker gave it; if no such row
			// exists, the deactivation is skipped.
			if(GameObject.Find("language_" + app.manager.languageId))
				GameObject.Find("language_" + app.manager.languageId).GetComponent<GalvoDexAppLanguagePickerItem>().DeactivateUI();
			
			UserData userData = app.prefs.GetData();
			userData.language = id;
			app.prefs.SetData(userData);
			
			// When a named user changes language, the guest profile stored in prefs is updated to
			// the same language.
			if(userData.username != "guest")
			{
				UserData guestData = app.prefs.GetData("guest");
				guestData.language = id;
				app.prefs.SetData(guestData);
			}

			// The HTML URL is built from the RenderPlayer template by replacing its
			// LANGUAGETEMPLATE token with the normalized languageId.
			app.manager.htmlURL = ((RenderPlayer)UnityEngine.Object.FindObjectOfType(typeof(RenderPlayer))).galvoDexOpenUrlLangTemplate.Replace("LANGUAGETEMPLATE", LanguageData.GetUppercaseLanguageId(app.manager.languageId));
			app.manager.languageId = id;
			yield return StartCoroutine(this.SetLanguage());
			yield return StartCoroutine(app.model.DownloadOnlyLanguageElements());
			this.changingLanguage = false;
			// The no-results text is fetched through app.om and refreshed after the cache is
			// rebuilt. Both the object and its "text_Text" child are checked, so if either is
			// missing the update is skipped.
			if (app.om.GetObject("NoSearchResults") != null && app.om.GetObject("NoSearchResults").transform.Find("text_Text") != null)
			{
				Text text = app.om.GetObject("NoSearchResults").transform.Find("text_Text").gameObject.GetComponent<Text>();
				text.text = app.language.GetLanguageItem("no_search_result", text);
			}
		}
		
		app.manager.SetLoading(false, "ChangeLanguage");
		
		yield return null;
	}
	
	/// <summary>
	/// Variant used for a language taken from user data. It does not write prefs and does not wait
	/// for the loading panel, and it starts ReloadPage without waiting instead of downloading
	/// language elements, so the guard is cleared while the reload may still be running.
	/// </summary>
	public virtual IEnumerator ChangeLanguageFromUserData(string id)
	{
		if (!this.changingLanguage && id != app.manager.languageId)
		{
			app.manager.SetLoading("ChangeLanguage");
			
			app.header.ScrollToTop();
			this.changingLanguage = true;
			
			app.manager.htmlURL = ((RenderPlayer)UnityEngine.Object.FindObjectOfType(typeof(RenderPlayer))).galvoDexOpenUrlLangTemplate.Replace("LANGUAGETEMPLATE", LanguageData.GetUppercaseLanguageId(app.manager.languageId));
			app.manager.languageId = id;
			yield return StartCoroutine(this.SetLanguage());
			
			StartCoroutine(app.manager.ReloadPage());
			
			this.changingLanguage = false;
		}

		app.manager.SetLoading(false, "ChangeLanguage");
		
		yield return null;
	}

    /// <summary>
    /// Variant that neither reloads nor writes prefs nor scrolls. It waits for
    /// DownloadOnlyLanguageElements before clearing the guard.
    /// </summary>
    public virtual IEnumerator ChangeLanguageFromUserDataWithoutReload(string id)
    {
        if (!this.changingLanguage && id != app.manager.languageId)
        {
            app.manager.SetLoading("ChangeLanguage");

            RenderSharp.Debug.Log("SR");
            this.changingLanguage = true;

            app.manager.htmlURL = ((RenderPlayer)UnityEngine.Object.FindObjectOfType(typeof(RenderPlayer))).galvoDexOpenUrlLangTemplate.Replace("LANGUAGETEMPLATE", LanguageData.GetUppercaseLanguageId(app.manager.languageId));
            app.manager.languageId = id;

            yield return StartCoroutine(this.SetLanguage());

            yield return StartCoroutine(app.model.DownloadOnlyLanguageElements());

            this.changingLanguage = false;
        }

        app.manager.SetLoading(false, "ChangeLanguage");

        yield return null;
    }

	/// <summary>
	/// GetJSON must finish before SetLanguageItems, because every lookup reads service and json.
	/// SetLanguageItems in turn ends by running SetLanguageElements, so the UI is updated from the
	/// fresh cache.
	/// </summary>
	private IEnumerator SetLanguage()
	{		
		yield return StartCoroutine(this.GetJSON());
		yield return StartCoroutine(this.SetLanguageItems());
		if (this.initialized)
			Tablet.TabletMain.RescaleTextsOnLanguageChange();
		app.login.RefreshProfileText();
	}
	
	/// <summary>
	/// Rebuilds the cache from empty. First come the valdatroApp ids, then fixed entries whose
	/// cache id differs from their source. Example: the cache id "dialog_limit_title" is read from
	/// windows.galvodexFreeLimitReachedDialog.titleMessage.
	/// </summary>
	private IEnumerator SetLanguageItems()
	{
		this.languageItems = new LanguageItem[ 0 ];
		
		for (int i = 0; i < this.languageItemsArray.Length; i++)
		{
			this.AddToLanguageItems( this.languageItemsArray[ i ] );
		}
		
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("details_extras_game", this.GetStringFromJSONWithParent("title", "game")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("dialog_session_free_title", this.GetStringFromJSONWithParent("titleMessage", "galvodexOpenPremiumContentDialog")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("dialog_session_free_dialog", this.GetStringFromJSONWithParent("dialogMessage", "galvodexOpenPremiumContentDialog")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("dialog_session_free_yes", this.GetStringFromJSONWithParent("yesButton", "galvodexOpenPremiumContentDialog")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("dialog_session_free_no", this.GetStringFromJSONWithParent("noButton", "galvodexOpenPremiumContentDialog")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("dialog_registration_title", this.GetStringFromJSONWithParent("titleMessage", "galvodexRegisterNewAccountDialog")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("dialog_registration_dialog", this.GetStringFromJSONWithParent("dialogMessage", "galvodexRegisterNewAccountDialog")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("dialog_registration_yes", this.GetStringFromJSONWithParent("yesButton", "galvodexRegisterNewAccountDialog")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("dialog_registration_no", this.GetStringFromJSONWithParent("noButton", "galvodexRegisterNewAccountDialog")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("dialog_limit_title", this.GetStringFromJSONWithParent("titleMessage", "galvodexFreeLimitReachedDialog")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("dialog_limit_dialog", this.GetStringFromJSONWithParent("dialogMessage", "galvodexFreeLimitReachedDialog")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("dialog_limit_yes", this.GetStringFromJSONWithParent("yesButton", "galvodexFreeLimitReachedDialog")) });
		// "warning", "ok" and "net_no" are cache ids filled from dialog keys of other windows.
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("warning", this.GetStringFromJSONWithParent("titleMessage", "narrationLoadingDialog")) });
		// A top-level section, so this uses the Root lookup instead of the "windows" path.
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("no_internet_connection", this.GetStringFromJSONRoot("errorHostNotFound", "pluginMessages")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("ok", this.GetStringFromJSONWithParent("yesButton", "proxySettings")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("net_no", this.GetStringFromJSONWithParent("noButton", "proxySettings")) });
		
		// For "cnl" entries the source key and the cache id are the same, apart from book_page_or
		// below.
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("main_page_enter_book_code", this.GetStringFromJSONRoot("main_page_enter_book_code", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("cnl_app_title", this.GetStringFromJSONRoot("cnl_app_title", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("main_page_or", this.GetStringFromJSONRoot("main_page_or", "cnl")) });
		// "book_page_or" reuses the main_page_or text, so both ids always show the same string.
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("book_page_or", this.GetStringFromJSONRoot("main_page_or", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("header_title_first", this.GetStringFromJSONRoot("header_title_first", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("header_title_second", this.GetStringFromJSONRoot("header_title_second", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("main_page_scan_qr", this.GetStringFromJSONRoot("main_page_scan_qr", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("book_code_connect", this.GetStringFromJSONRoot("book_code_connect", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("book_code_help", this.GetStringFromJSONRoot("book_code_help", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("book_code_description", this.GetStringFromJSONRoot("book_code_description", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("book_code_title", this.GetStringFromJSONRoot("book_code_title", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("book_code_error_empty", this.GetStringFromJSONRoot("book_code_error_empty", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("book_code_error_general", this.GetStringFromJSONRoot("book_code_error_general", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("book_code_error_notexists", this.GetStringFromJSONRoot("book_code_error_notexists", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("book_code_error_outdated", this.GetStringFromJSONRoot("book_code_error_outdated", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("book_code_error_notbook", this.GetStringFromJSONRoot("book_code_error_notbook", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("book_code_error_accepted_again", this.GetStringFromJSONRoot("book_code_error_accepted_again", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("book_code_error_used", this.GetStringFromJSONRoot("book_code_error_used", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("book_code_success", this.GetStringFromJSONRoot("book_code_success", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("book_code_login_needed", this.GetStringFromJSONRoot("book_code_login_needed", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("main_page_scan_qr_activation_needed", this.GetStringFromJSONRoot("main_page_scan_qr_activation_needed", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("main_page_scan_qr_login_needed", this.GetStringFromJSONRoot("main_page_scan_qr_login_needed", "cnl")) });
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem("book_code_ocr_not_valid", this.GetStringFromJSONRoot("book_code_ocr_not_valid", "cnl")) });
		
		yield return StartCoroutine(this.SetLanguageElements());
	}
	
	/// <summary>
	/// Appends one entry per call by allocating a new array one longer. A lookup that finds nothing
	/// still adds an entry, holding null or "Missing text!".
	/// </summary>
	private void AddToLanguageItems( string s )
	{
		this.languageItems = (LanguageItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageItem), this.languageItems, new LanguageItem[] { new LanguageItem(s, this.GetStringFromJSON(s)) });
	}

    /// <summary>
    /// Walks every GalvoDexAppTextItem under this object, including inactive ones. Each one gets
    /// its translation and is registered with app.texts. A sizing pass runs afterwards, and
    /// alignment is mirrored only when the needed direction differs from isRTLLayoutActive, so
    /// repeated calls in the same direction do not flip it back.
    /// </summary>
    public virtual IEnumerator SetLanguageElements()
	{
		GalvoDexAppTextItem[] texts = this.gameObject.GetComponentsInChildren<GalvoDexAppTextItem>(true);
		for (int i = 0; i < texts.Length; i++)
		{
			// An empty translationID falls back to the GameObject name; an item on an object named
			// "quit_yes" reads the "quit_yes" entry.
			if (string.IsNullOrEmpty(texts[i].element.translationID))
			{
				texts[i].element.translationID = texts[i].gameObject.name;
			}
			
			// An item whose parent has a NativeEditBox also sets that box's placeholder to the
			// translation.
			if(texts[i].gameObject.transform.parent.GetComponent<NativeEdit.NativeEditBox>())
			{
				texts[i].gameObject.transform.parent.GetComponent<NativeEdit.NativeEditBox>().placeholder = this.GetTranslation(texts[i].element.translationID);
			}
			if (texts[i].element.field == null)
			{
				texts[i].element.field = texts[i].gameObject.GetComponent<UnityEngine.UI.Text>();
			}
			
			texts[i].element.value = this.GetTranslation(texts[i].element.translationID);
			
			// Under RTL the converted text is written straight to the field, using the field's
			// rect width. The other branch only sets value and does not change field.text here.
			if (this.isRTL)
			{
				GUIStyle guis = m3DStatic.GetDefaultStyle(texts[i].element.field);
				texts[i].element.field.text =  kConverter.TextToRTL(this.GetTranslation(texts[i].element.translationID), texts[i].element.field.GetComponent<RectTransform>().rect.width, guis, false, false, true, texts[i].element.field.gameObject);
				app.texts.AddToText(texts[i].element);
			}
			else
			{
				texts[i].element.value = this.GetTranslation(texts[i].element.translationID);
				app.texts.AddToText(texts[i].element);
			}
		}
		
		// Left-to-right runs app.texts.ProcessTexts, and RTL runs SetGroupSizes instead.
		if(!this.isRTL)
		{
			app.texts.ProcessTexts();
		}
		else
		{
			app.texts.SetGroupSizes(true, true);
		}

		if(this.isRTL && !this.isRTLLayoutActive)
		{
			this.SetLayout(true);
		}
		else if(!this.isRTL && this.isRTLLayoutActive)
		{
			this.SetLayout(false);
		}

		// Refreshes the version text after the strings change.
		app.utilities.SetVersion();
		yield break;
	}
	
	/// <summary>
	/// Unlike GetLanguageItem, it returns an empty string for an unknown id and does no RTL
	/// conversion, so an untranslated item shows blank rather than its id. A cached null comes back
	/// as null.
	/// </summary>
	private string GetTranslation(string translationID)
	{
		LanguageItem[] array = this.languageItems;

		for (int i = 0; i < array.Length; i++)
		{
			LanguageItem translation = array[i];

			if (translation.translationId == translationID)
			{
				return translation.translationValue;
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Only left-anchored alignments are mirrored to the right and back; centred text is unchanged.
	/// When switching back to left-to-right, texts marked with GalvoDexAppTextRightAlignedDummy
	/// keep their right alignment, because they are meant to stay right-aligned in both directions.
	/// </summary>
	public virtual void SetLayout(bool _isRTL)
	{
		// Collects every Text under this object, including inactive ones, so hidden panels are
		// mirrored as well.
		Text[] texts = this.FindAllText(this.gameObject);
		
		if(_isRTL)
		{
			foreach(Text element in texts)
			{
				TextAnchor alignment = element.alignment;
				if(alignment == TextAnchor.UpperLeft) element.alignment = TextAnchor.UpperRight;
				else if(alignment == TextAnchor.MiddleLeft) element.alignment = TextAnchor.MiddleRight;
				else if(alignment == TextAnchor.LowerLeft) element.alignment = TextAnchor.LowerRight;
			}
			
			// Records the applied direction; SetLanguageElements compares it with isRTL to decide
			// whether to call SetLayout again.
			this.isRTLLayoutActive = true;
		}
		else
		{
			foreach(Text element in texts)
			{
				GalvoDexAppTextRightAlignedDummy galvodexRightDummy = element.gameObject.GetComponent<GalvoDexAppTextRightAlignedDummy>();
				
				if(galvodexRightDummy == null)
				{
					TextAnchor alignment = element.alignment;
					if(alignment == TextAnchor.UpperRight) element.alignment = TextAnchor.UpperLeft;
					else if(alignment == TextAnchor.MiddleRight) element.alignment = TextAnchor.MiddleLeft;
					else if(alignment == TextAnchor.LowerRight) element.alignment = TextAnchor.LowerLeft;
				}
			}
			
			this.isRTLLayoutActive = false;
		}
		
		// After realignment the profile setup coroutine is started without waiting for it.
		StartCoroutine(app.login.SetProfile());
	}
	
	public virtual Text[] FindAllText (GameObject parent)
	{
		Text[] array = parent.GetComponentsInChildren<Text>(true);
		
		return array;
	}

	/// <summary>
	/// Returns the default-language value from the "valdatroApp" section, or "Missing text!" when
	/// the default text is null, empty or does not contain the id. There is no try/catch here, so a
	/// parse or lookup error reaches the caller.
	/// </summary>
	private string CheckIdInDefaultService(string id)
	{

		string xva = String.Empty;
		if (serviceDefault != null && !String.IsNullOrEmpty(serviceDefault) && serviceDefault.Contains(id) )
		{
			JsonData serviceDefaultJSON = JsonMapper.ToObject(kJson.CleanJsonDataString(serviceDefault));
			xva  = kJson.JsonToString(serviceDefaultJSON["valdatroApp"][id]);
		}
		else
		{
			xva = "Missing text!";
		}
		
		return xva;
		
	}

	public virtual void Main ()
	{
		
	}
}
