/*
 * Loads a scene's project data and turns relative paths into file or web URLs. Awake resets the
 * URLs, puts back stored lightmaps, finds the data components on the same GameObject, and in
 * Internal mode merges every InternalData found in the scene into internalFiles. Initialize starts
 * the service coroutine, and Update polls loadingState every frame: on error or timeout it stops
 * coroutines and disables itself, and once the default language data is ready it goes from
 * DbinitLang through Testing to Done and raises the loaded event. This class only sets those last
 * steps and Timeout itself; the earlier stages come in through SetLoadingState. The remaining
 * methods build URLs per platform and per bundle mode, and check whether every language's dbinit,
 * service, dataXML and flags are present in kData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Debug = RenderSharp.Debug;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Data/DataSource")]
public class kDataSource : kAsset
{
	
	 /// <summary>
	 /// In the editor outside a bundle scene, GetProjectRelativePath uses this to prefix paths with
	 /// a per-project folder; when it is empty, no prefix is added.
	 /// </summary>
	 public string projectId = String.Empty;
	
	 /// <summary>
	 /// Internal makes Awake gather and merge the InternalData objects it finds in the scene; other
	 /// modes skip that step.
	 /// </summary>
	 public DataAccessMode accessMode = DataAccessMode.External;
	
	 public string baseUrl = kConstants.DEFAULT_BASEURL;
	
	/// <summary>
	/// Awake copies baseUrl into this. GetAuthBaseUrl reads it only when the service settings have
	/// no authBaseUrl.
	/// </summary>
	private string authBaseUrl = kConstants.DEFAULT_BASEURL;
	
	 public string category = kConstants.DEFAULT_CATEGORY;
	
	 public string subcategory = kConstants.DEFAULT_SUBCATEGORY;
	
	 public string projectName = kConstants.DEFAULT_PROJECTNAME;
	
	 /// <summary>
	 /// Update compares this with Time.time - startTime, so it counts seconds since Awake or since
	 /// the last Initialize.
	 /// </summary>
	 public float loadTimeout = 999;
	
	 public float downloadTimeout = 999;
	
	 public InternalFileStruct internalFiles = new InternalFileStruct();
	
	 /// <summary>
	 /// GetLightMaps fills this from the current lightmaps, and Awake writes them back in the same
	 /// index order.
	 /// </summary>
	 public Texture2D[] bundleLightMaps;
	
	 /// <summary>
	 /// Holds every holder added so far. Update merges any with isLoaded still false, so one added
	 /// through AddInternalData is merged on the next frame.
	 /// </summary>
	 public InternalDataHolderStruct[] internalDataHolders = new InternalDataHolderStruct[0];
	
	 [HideInInspector()]
	 public ServiceData serviceData;
	
	 [HideInInspector()]
	 public DbInitData dbinitData;
	
	 [HideInInspector()]
	 public XMLData xmlData;
	
	 [HideInInspector()]
	 public ConfigData configData;
	
	 [HideInInspector()]
	 public LanguageData languageData;
	
	 /// <summary>
	 /// Update acts on this each frame. Only None lets Initialize start loading, and only the
	 /// states between None and Done can time out.
	 /// </summary>
	 private DataLoadingState loadingState = DataLoadingState.None;
	
	private int languageCounter;
	
	private int flagCounter;
	
	/// <summary>
	/// This is the timeout clock, set in Awake and set again when Initialize starts a load.
	/// </summary>
	private float startTime;

	private string projectWebUrl = string.Empty;
	
	/// <summary>
	/// A non-empty value makes IsBundleScene true, which sends relative paths through
	/// GetBundleExternalDataUrl.
	/// </summary>
	private string bundleUrl = string.Empty;
	
	private string onlineBundleUrl = string.Empty;
	
	private string bundleUrlPostFix = string.Empty;
	
	private bool hasGalvodexConnection = true;

	public override void  Awake ()
	{
		// Because baseUrl is empty here, PrepareWebUrl below leaves it empty (it only prefixes
		// non-empty strings), and GetBaseUrl later falls back to the service settings or
		// DEFAULT_BASEURL.
		baseUrl = string.Empty;
		authBaseUrl = string.Empty;
		loadTimeout = 999;
		downloadTimeout = 999;
		// Builds one LightmapData per stored texture, each used as lightmapFar, then replaces the
		// whole scene lightmap array at once.
		if (bundleLightMaps != null && bundleLightMaps.Length > 0) {
			LightmapData[] lightmaps = new LightmapData[bundleLightMaps.Length];
			for (int i = 0; i < bundleLightMaps.Length; i++) {
				LightmapData currentLightmap = new LightmapData();
				currentLightmap.lightmapFar = bundleLightMaps[i];
				lightmaps[i] = currentLightmap;
			}
			LightmapSettings.lightmaps = lightmaps;
		}
		startTime = Time.time;
		
		//if Editor is dataloaded from StreamingAssets so we have to walk back 2 level
		if (kPlatform.IsEditor ()) {
			// AddUpperDirToPath with count 2 turns a path such as "a/b" into "../../a/b".
			kConstants.DIRECTORY_SERVICE_MODIFIED = AddUpperDirToPath(kConstants.DIRECTORY_SERVICE_RELATIVE, 2);
		}
		
		//Set baseurls for authentication and data
		baseUrl = PrepareWebUrl(baseUrl);
		authBaseUrl = baseUrl;
		// baseUrl is empty at this point, so GetProjectWebUrl finds LastIndexOf("/") = -1 equal to
		// Length - 1 = -1 and adds no slash; the result is category/subcategory/projectName with
		// the http prefix.
		projectWebUrl = GetProjectWebUrl();
		
		// GetComponent returns null when a component is missing. Initialize, Update and
		// AllDataLoaded call serviceData, xmlData and dbinitData without checks, so those must sit
		// on this GameObject.
		serviceData = (ServiceData)GetComponent(typeof(ServiceData));
		dbinitData = (DbInitData)GetComponent(typeof(DbInitData));
		xmlData = (XMLData)GetComponent(typeof(XMLData));
		languageData = (LanguageData)GetComponent(typeof(LanguageData));
		configData = (ConfigData)GetComponent(typeof(ConfigData));
		
		//InternalDataHolder Setup
		if (accessMode == DataAccessMode.Internal) {
			// Each InternalData found is stored as a holder and merged at once. Merging sets
			// isLoaded, so Update will not merge it again.
			InternalData[] internalDatas = FindObjectsOfType<InternalData>() as InternalData[];
			foreach (InternalData internalData in internalDatas) {
				InternalDataHolderStruct internalDataHolderStruct = new InternalDataHolderStruct(internalData);
				// AddArrays returns a new array one element longer, so the field is replaced on
				// each append.
				internalDataHolders = (InternalDataHolderStruct[])RuntimeServices.AddArrays(typeof(InternalDataHolderStruct), internalDataHolders, new InternalDataHolderStruct[] {internalDataHolderStruct});
				MergeInternalData (internalDataHolderStruct);
			}
		}
	}
	
	[Boo.Lang.DuckTyped()]
	public override object DefaultLanguageDataLoaded ()
	{
		// When languageData is missing it returns that reference itself instead of false; Update
		// turns the result into a bool with RuntimeServices.ToBool.
		return (!languageData) ? (object)languageData : languageData.IsInitialized ();
	}
	
	public override void  Update ()
	{
		// The Error state is checked first and wins over every other check, including the timeout.
		if (loadingState == DataLoadingState.Error) {
			StopAllCoroutines();
			SetEnabled(false);
		} else {
			
			//Merge any internal data 
			for(int i=0; i < internalDataHolders.Length; i++)
				if(!internalDataHolders[i].isLoaded)
					MergeInternalData(internalDataHolders[i]);
			
			// Example: with startTime 2 and loadTimeout 999, the first frame with Time.time at
			// 1001 or later sets Timeout, stops coroutines, disables the component and raises the
			// timeout event.
			if (loadingState != DataLoadingState.None && loadingState != DataLoadingState.Done && Time.time - startTime >= loadTimeout) {
				loadingState = DataLoadingState.Timeout;
				StopAllCoroutines();
				SetEnabled(false);
				kService.events.DoDataLoadTimeout ();
				Debug.LogError (kLogMessages.ERR_DATA_LOADTIMEOUT, this);
			} else {
				if (loadingState == DataLoadingState.Service && serviceData.IsInitialized()) {
				}
				
				if (loadingState == DataLoadingState.DataXML && xmlData.IsInitialized ()) {
				}
				
				if (loadingState == DataLoadingState.Dbinit && dbinitData.IsInitialized ()) {
				}
				
				if (loadingState == DataLoadingState.DbinitLang && languageData && !languageData.InitializingInProgress ()) {
				}
				
				// This is the only way this class leaves DbinitLang: it waits for the default
				// language data to report initialized.
				if (loadingState == DataLoadingState.DbinitLang && RuntimeServices.ToBool(DefaultLanguageDataLoaded())) {
					loadingState = DataLoadingState.Testing;
				}
				
				// Testing becomes Done in the same frame, so the language is set and the loaded
				// event fires once; later frames see Done and do nothing here.
				if (loadingState == DataLoadingState.Testing) {
					loadingState = DataLoadingState.Done;
					k.control.SetLanguage(kData.defaultLanguage);
					StopAllCoroutines();
					k.events.DoDataLoaded ();
				}
			}
		}
	}
	
	/// <summary>
	/// Inits the data updater
	/// </summary>
	public override void Initialize ()
	{
		base.Initialize();
		// The guard means a second call during or after loading does nothing. The counters and
		// timeout clock are reset only when a load really starts.
		if (loadingState == DataLoadingState.None) {
			languageCounter = 0;
			flagCounter = 0;
			startTime = Time.time;
			
			// Only the service load is started here; the later stages have to be driven by other
			// code through SetLoadingState.
			StartCoroutine(serviceData.LoadService());
		}
	}
	
	/// <summary>
	/// Returns if the first service and it's first dependencies are loaded
	/// </summary>
	public override bool AllDataLoaded ()
	{
		// Each check runs only if the previous one passed, so the kData.dbinit lookups inside
		// AllLanguagesLoaded happen only after dbinitData reports initialized.
		bool result = serviceData.IsInitialized ();
		if (result) {
			result = dbinitData.IsInitialized ();
		}
		if (result) {
			result = AllLanguagesLoaded ();
		}
		if (result) {
			result = AllFlagsLoaded ();
		}
		if (result) {
			result = loadingState == DataLoadingState.Done;
		}
		return result;
	}
	
	public override DataLoadingState GetLoadingState ()
	{
		return loadingState;
	}
	
	public override void SetLoadingState (DataLoadingState _loadingState)
	{
		loadingState = _loadingState;
	}
	
	public override bool HasInternetConnection ()
	{
		return TestInternetConnection();
	}
	
	public override bool HasGalvodexConnection ()
	{
		bool result = hasGalvodexConnection;
		// The cached hasGalvodexConnection value is overwritten at once, so the result always comes
		// from RenderPlayer.
		result = RenderPlayer.renderPlayer.HasGalvodex();
		return result;
	}
	
	public override void TestGalvodexConnection ()
	{
	}
	
	public override TextAsset GetInternalConfigFile (string filename)
	{
		// If no name matches, a new empty TextAsset is returned instead of null; the first match
		// wins.
		var result = new TextAsset();
		foreach (TextAsset item in internalFiles.config) {
			if (kUtils.StringsEqual(filename, item.name, true)) {
				result = item;
				break;
			}
		}
		return result;
	}
	
	public override InternalFileLanguageStruct GetInternalLanguageFiles (string langId)
	{
		// Returns null when no entry has this id; the first match wins.
		InternalFileLanguageStruct result = null;
		for (int i = 0; i < internalFiles.languages.Length; i++) {
			if (kUtils.StringsEqual(langId, internalFiles.languages [i].id, false)) {
				result = internalFiles.languages [i];
				break;
			}
		}
		return result;
	}
	
	public override InternalFileSkinStruct GetInternalSkin (string skinId)
	{
		// Returns null when no skin has this id; the first match wins.
		InternalFileSkinStruct result = null;
						
		for (int i = 0; i < internalFiles.skins.Length; i++) {
			if (kUtils.StringsEqual(skinId, internalFiles.skins [i].id, false)) {
				result = internalFiles.skins [i];
				break;
			}
		}
		
		return result;
	}
	
	public override void AddInternalData (InternalData internalData)
	{
		// The holder is only appended here; Update merges it on its next frame because isLoaded is
		// still false.
		internalDataHolders = (InternalDataHolderStruct[])RuntimeServices.AddArrays(typeof(InternalDataHolderStruct), internalDataHolders, new InternalDataHolderStruct[] {new InternalDataHolderStruct(internalData)});
	}
	
	private void  MergeInternalData (InternalDataHolderStruct iHolder)
	{
		if (iHolder != null) {
			// The holder is marked loaded before its content is merged, so Update skips it from
			// then on.
			iHolder.isLoaded = true;
			InternalFileStruct mergedFiles = iHolder.internalData.internalFiles;
			
			//Service files
			if (mergedFiles.service)
				internalFiles.service = mergedFiles.service;
			if (mergedFiles.dbinit)
				internalFiles.dbinit = mergedFiles.dbinit;
			if (mergedFiles.dataXML)
				internalFiles.dataXML = mergedFiles.dataXML;
			
			//Service file types
			foreach (InternalFileSkinStruct item in mergedFiles.skins) {
				if (!IsInArray (internalFiles.skins, item))
					internalFiles.skins = (InternalFileSkinStruct[])RuntimeServices.AddArrays(typeof(InternalFileSkinStruct), internalFiles.skins, new InternalFileSkinStruct[] {item});
			}
			
			foreach (AudioClip item in mergedFiles.audio) {
				if (!IsInArray (internalFiles.audio, item))
					internalFiles.audio = (AudioClip[])RuntimeServices.AddArrays(typeof(AudioClip), internalFiles.audio, new AudioClip[] {item});
			}
			
			foreach (AudioClip item in mergedFiles.music) {
				if (!IsInArray (internalFiles.music, item))
					internalFiles.music = (AudioClip[])RuntimeServices.AddArrays(typeof(AudioClip), internalFiles.music, new AudioClip[] {item});
			}
			
			foreach (Texture2D item in mergedFiles.images) {
				if (!IsInArray (internalFiles.images, item))
					internalFiles.images = (Texture2D[])RuntimeServices.AddArrays(typeof(Texture2D), internalFiles.images, new Texture2D[] {item});
			}
			
			foreach (TextAsset item in mergedFiles.texts) {
				if (!IsInArray (internalFiles.texts, item))
					internalFiles.texts = (TextAsset[])RuntimeServices.AddArrays(typeof(TextAsset), internalFiles.texts, new TextAsset[] {item});
			}
			
			foreach (TextAsset item in mergedFiles.config) {
				if (!IsInArray (internalFiles.config, item))
					internalFiles.config = (TextAsset[])RuntimeServices.AddArrays(typeof(TextAsset), internalFiles.config, new TextAsset[] {item});
			}
			
			//Merge languages
			bool languageIdAlreadyExists = false;
			for (int i = 0; i < mergedFiles.languages.Length; i++) {
				languageIdAlreadyExists = false;
				//Find an existing language and merge it's elements and items
				foreach (InternalFileLanguageStruct item in internalFiles.languages) {
					// Ids are compared with ordinal ==, so "en" and "EN" are treated as different
					// languages.
					if (mergedFiles.languages [i].id == item.id) {
						languageIdAlreadyExists = true;
						//Merge language specific service files
						if (mergedFiles.languages [i].service)
							item.service = mergedFiles.languages [i].service;
						if (mergedFiles.languages [i].dbinit)
							item.dbinit = mergedFiles.languages [i].dbinit;
						if (mergedFiles.languages [i].dataXML)
							item.dataXML = mergedFiles.languages [i].dataXML;
						if (mergedFiles.languages [i].iconFlag)
							item.iconFlag = mergedFiles.languages [i].iconFlag;
						if (mergedFiles.languages [i].largeFlag)
							item.largeFlag = mergedFiles.languages [i].largeFlag;
						if (mergedFiles.languages [i].smallFlag)
							item.smallFlag = mergedFiles.languages [i].smallFlag;
						
						//Merge language specific service file types
						foreach (AudioClip subitem in mergedFiles.languages[i].audio) {
							if (!IsInArray(item.audio, subitem))
								item.audio = (AudioClip[])RuntimeServices.AddArrays(typeof(AudioClip), item.audio, new AudioClip[] {subitem});
						}
						foreach (AudioClip subitem in mergedFiles.languages[i].music) {
							if (!IsInArray(item.music, subitem))
								item.music = (AudioClip[])RuntimeServices.AddArrays(typeof(AudioClip), item.music, new AudioClip[] {subitem});
						}
						foreach (Texture2D subitem in  mergedFiles.languages[i].images) {
							if (!IsInArray(item.images, subitem))
								item.images = (Texture2D[])RuntimeServices.AddArrays(typeof(Texture2D), item.images, new Texture2D[] {subitem});
						}
						foreach (TextAsset subitem in mergedFiles.languages[i].texts) {
							if (!IsInArray(item.texts, subitem))
								item.texts = (TextAsset[])RuntimeServices.AddArrays(typeof(TextAsset), item.texts, new TextAsset[] {subitem});
						}
					}
				}
				//Add new language entry
				if (!languageIdAlreadyExists)
					internalFiles.languages = (InternalFileLanguageStruct[])RuntimeServices.AddArrays(typeof(InternalFileLanguageStruct), internalFiles.languages, new InternalFileLanguageStruct[] {mergedFiles.languages[i]});
			}
		}
	}
	
	public override bool IsInArray (Texture2D[] array, Texture2D item)
	{
		// A null array counts as not holding the item. Matching uses ==, so Unity object equality
		// applies.
		if (array != null) {
			foreach (Texture2D t in array) {
				if (t == item) {
					return true;
				}
			}
		} else {
			array = new Texture2D[0];
		}
		return false;
	}
	
	public override bool IsInArray (TextAsset[] array, TextAsset item)
	{
		if (array != null) {
			foreach (TextAsset t in array) {
				if (t == item) {
					return true;
				}
			}
		} else {
			array = new TextAsset[0];
		}
		return false;
	}
	
	public override bool IsInArray (AudioClip[] array, AudioClip item)
	{
		if (array != null) {
			foreach (AudioClip t in array) {
				if (t == item) {
					return true;
				}
			}
		} else {
			array = new AudioClip[0];
		}
		return false;
	}
	
	public override bool IsInArray (InternalFileSkinStruct[] array, InternalFileSkinStruct item)
	{
		if (array != null) {
			foreach (InternalFileSkinStruct t in array) {
				if (t == item) {
					return true;
				}
			}
		} else {
			array = new InternalFileSkinStruct[0];
		}
		return false;
	}
	
	public override string GetBundleExternalDataUrl (string relativePath)
	{
		return GetBundleExternalDataUrl(relativePath, false);
	}
	
	public override string GetBundleExternalDataUrl (string relativePath, bool useOnlineUrl)
	{
		var result = string.Empty;
		// The online URL is used only when it is asked for and is not empty. The base loses its
		// trailing slashes so exactly one "/" joins it to the path; for example, "bundle/" with
		// "img/a.png" gives "bundle/img/a.png", then the file prefix.
		if (useOnlineUrl && !kUtils.StringEmpty (onlineBundleUrl))
			result = PrepareFileUrl(onlineBundleUrl.TrimEnd('/') + "/" + relativePath);
		else
			result = PrepareFileUrl(bundleUrl.TrimEnd('/') + "/" + relativePath);
		return result;
	}
	
	public override string GetFileUrl (string relativePath, string langId)
	{
		return GetFileUrl (relativePath, langId, false);
	}
	
	public override string GetFileUrl (string relativePath, string langId, bool useOnlineUrl)
	{
		var result = string.Empty;
		
		// A null langId throws here. A blank one gives the plain path; any other id puts the path
		// under DIRECTORY_EXTERNAL_LANGUAGES/<uppercase id>/.
		langId = langId.Trim ().ToLower ();
		if (kUtils.StringEmpty (langId))
			result = GetFileUrl (relativePath, useOnlineUrl);
		else
			result = GetFileUrl (kConstants.DIRECTORY_EXTERNAL_LANGUAGES + "/" + LanguageData.GetUppercaseLanguageId (
                langId.Trim ()) + "/" + relativePath, useOnlineUrl);
		
		return result;
	}

	public override string GetFileUrl (string relativePath)
	{
		return GetFileUrl(relativePath, false);	
	}

    public override string GetFileUrl (string relativePath, bool useOnlineUrl)
    {
        var result = relativePath;
        var extRelativePath = string.Empty;

        // Each of the three platform branches treats a bundle scene the same way; they differ only
        // in how non-bundle paths are rooted. The editor roots them under
        // dataPath/DIRECTORY_EXTERNAL, and players root them under the parent of dataPath.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
            if (IsBundleScene ()) {
                if (!kUtils.HasProtocol (relativePath)) {
                    extRelativePath = GetBundleExternalDataUrl(relativePath, useOnlineUrl);
                } else {
                    extRelativePath = relativePath;
                }
            } else {
                extRelativePath = this.PrepareFileUrl(Application.dataPath + "/" + kConstants.DIRECTORY_EXTERNAL + "/" + relativePath);
            } 
        } else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsPlayer) {
            if (IsBundleScene ()) {
                if (!kUtils.HasProtocol (relativePath)) {
                    extRelativePath = GetBundleExternalDataUrl(relativePath, useOnlineUrl);
                } else {
                    extRelativePath = relativePath;
                }
            } else {
                if (kUtils.HasProtocol (relativePath))
                    extRelativePath = PrepareFileUrl (relativePath);
                else
                    extRelativePath = this.PrepareFileUrl(this.RemoveLastDirectoryFromPath(Application.dataPath) + "/" + relativePath);
            }
        } else {
            //Web player
            if (IsBundleScene ()) {
                if (!kUtils.HasProtocol (relativePath)) {
                    extRelativePath = GetBundleExternalDataUrl(relativePath, useOnlineUrl);
                } else {
                    extRelativePath = relativePath;
                }
            } else {
                if (kUtils.HasProtocol (relativePath)) {
                    // For the web player, a path that already has a protocol goes through
                    // PrepareWebUrl instead of PrepareFileUrl.
                    extRelativePath = PrepareWebUrl(relativePath);
                } else {
                    extRelativePath = PrepareFileUrl(this.RemoveLastDirectoryFromPath(Application.dataPath) + "/" + relativePath);
                }
            }
        }
        // Every result, from any branch, passes through these three kConverter steps in this
        // order.
        result = kConverter.ApplyParentsInUrl(kConverter.RemoveDoubleSlashes(kConverter.SpecialCharactersToASCII(extRelativePath)));
        return result;
    }

	public override string GetProjectRelativeFileUrl (string relativePath, string langId, bool useOnlineUrl)
	{
		var result = string.Empty;
		
		// Unlike GetFileUrl, the project prefix here wraps the whole language path, so the
		// language folder ends up inside the project folder.
		langId = langId.Trim ().ToLower ();
		if (kUtils.StringEmpty (langId))
			result = GetFileUrl (GetProjectRelativePath (relativePath), useOnlineUrl);
		else
			result = GetFileUrl (GetProjectRelativePath (kConstants.DIRECTORY_EXTERNAL_LANGUAGES + "/" + LanguageData.GetUppercaseLanguageId (
                langId.Trim ()) + "/" + relativePath), useOnlineUrl);
		
		return result;
	}

	public override string GetProjectRelativeFileUrl (string relativePath, string langId)
	{
		return GetProjectRelativeFileUrl(relativePath, langId, false);
	}
	
	public override string GetProjectRelativeFileUrl (string relativePath)
	{
		return GetProjectRelativeFileUrl(relativePath, string.Empty);
	}

    public override string GetProjectRelativePath (string relativePath)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
            // Example: with projectId "42", "img/a.png" becomes DIRECTORY_EXTERNAL_PROJECT_PREFIX
            // + " 42/img/a.png". On players and in bundle scenes the path is returned unchanged.
            if (!IsBundleScene () && !kUtils.StringEmpty (projectId))
                relativePath = kConstants.DIRECTORY_EXTERNAL_PROJECT_PREFIX + " " + projectId + "/" + relativePath;
        } 
        return relativePath;
    }

    public override string GetProjectWebUrl ()
    {
        var result = baseUrl;
        // A slash is added only when the last character is not "/"; "host" becomes
        // "host/cat/sub/name" before the protocol is added.
        if (result.LastIndexOf ("/") != (result.Length - 1)) result += "/";
        result += category + "/" + subcategory + "/" + projectName;
        return PrepareWebUrl (result);
    }
	
	/// <summary>
	/// The content server's address, without a trailing slash: settings/baseUrl of the service
	/// data once it is loaded, else the baseUrl field, else DEFAULT_BASEURL.
	/// </summary>
	public virtual string GetBaseUrl ()
	{
		string result = baseUrl;
		// Example: settings/baseUrl "host/" gives PROTOCOL_HTTP + "host", with the trailing slash
		// removed.
		if (kData.service != null && kJson.JsonContainsKey(kData.service, kConstants.JSON_SETTINGS_ID + "/baseUrl"))
			result = kJson.JsonToString(kData.service[kConstants.JSON_SETTINGS_ID]["baseUrl"]);
		if (kUtils.StringEmpty(result)) result = kConstants.DEFAULT_BASEURL;
		return PrepareWebUrl(result.Trim()).TrimEnd('/');
	}
	
	/// <summary>
	/// The sign-in server's address: settings/authBaseUrl, else the authBaseUrl field, else the
	/// content server's address.
	/// </summary>
	public virtual string GetAuthBaseUrl ()
	{
		string result = authBaseUrl;
		if (kData.service != null && kJson.JsonContainsKey(kData.service, kConstants.JSON_SETTINGS_ID + "/authBaseUrl"))
			result = kJson.JsonToString(kData.service[kConstants.JSON_SETTINGS_ID]["authBaseUrl"]);
		// An empty result hands over to GetBaseUrl, which already adds the protocol and trims the
		// slash.
		if (kUtils.StringEmpty(result)) return GetBaseUrl();
		return PrepareWebUrl(result.Trim()).TrimEnd('/');
	}
	
	public override void SetPassedDbinitString (string jsonString)
	{
		if (dbinitData)
			dbinitData.SetPassedDbinitString(jsonString);
	}
	
	public override string PrepareWebUrl (string url)
	{
		// Empty strings come back unchanged. A protocol found anywhere in the string, not only at
		// its start, stops the http prefix from being added.
		if (url.Length > 0 && url.IndexOf(kConstants.PROTOCOL_FILE) == -1 && url.IndexOf(kConstants.PROTOCOL_HTTP) == -1 && url.IndexOf(kConstants.PROTOCOL_HTTPS) == -1) {
			url = kConstants.PROTOCOL_HTTP + url;
		}
		return url;
	}
	
	public override string PrepareFileUrl (string url)
	{
		// Same rule as PrepareWebUrl, but a bare path gets the file prefix instead.
		if (url.Length > 0 && url.IndexOf(kConstants.PROTOCOL_FILE) == -1 && url.IndexOf(kConstants.PROTOCOL_HTTP) == -1 && url.IndexOf(kConstants.PROTOCOL_HTTPS) == -1) {
			url = kConstants.PROTOCOL_FILE + url;
		}
		return url;
	}
	
	public override string GetCurrentProjectId ()
	{
		return projectId;
	}
	
	public override string GetBundlePath ()
	{
		return bundleUrl;
	}
	
	public override void SetBundlePath (string _bundleUrl)
	{
		bundleUrl = _bundleUrl;
	}
	
	public override string GetOnlineBundlePath ()
	{
		return onlineBundleUrl;
	}
	
	public override void SetOnlineBundlePath (string _onlineBundleUrl)
	{
		onlineBundleUrl = _onlineBundleUrl;
	}
	
	public override string GetBundleUrlPostFix ()
	{
		return bundleUrlPostFix;
	}
	
	public override void SetBundleUrlPostFix (string postFix)
	{
		bundleUrlPostFix = postFix;
	}
	
	public override bool IsBundleScene ()
	{
		return !kUtils.StringEmpty (bundleUrl);
	}

    private bool AllDbinitLangLoaded ()
    {
        var allLanguageLoaded = true;
        // kData must hold exactly as many languages as dbinit settings/languages lists, and each
        // needs a non-blank id and a dbinit; for example, three listed and two present gives
        // false.
        if (kData.languages.Length != (kData.dbinit["settings"]["languages"].Count)) {
            allLanguageLoaded = false;
        } else {
            for (int i = 0; i < kData.languages.Length; i++) {
                if (kData.languages [i].id.Trim () == String.Empty || kData.languages [i].dbinit == null) {
                    allLanguageLoaded = false;
                    break;
                }
            }
        }
        return allLanguageLoaded;
    }

    private bool AllServiceLangLoaded ()
    {
        var allLanguageLoaded = true;
        // Same count rule as AllDbinitLangLoaded, but each language needs its service data
        // instead.
        if (kData.languages.Length != (kData.dbinit["settings"]["languages"].Count)) {
            allLanguageLoaded = false;
        } else {
            for (int i = 0; i < kData.languages.Length; i++) {
                if (kData.languages [i].id.Trim () == String.Empty || kData.languages [i].service == null) {
                    allLanguageLoaded = false;
                    break;
                }
            }
        }
        return allLanguageLoaded;
    }
	
    public override bool AllDataXMLLoaded ()
    {
        var allLanguageLoaded = true;
        // Unlike the two checks above, this one first checks for a null dbinit or a null language
        // list and returns false for them.
        if (kData.dbinit == null || kData.languages == null || kData.languages.Length != (kData.dbinit["settings"]["languages"].Count)) {
            allLanguageLoaded = false;
        } else {
            for (int i = 0; i < kData.languages.Length; i++) {
                if (kData.languages [i].id.Trim () == String.Empty || kData.languages [i].dataXML == null) {
                    allLanguageLoaded = false;
                    break;
                }
            }
        }
        return allLanguageLoaded;
    }

    public override bool AllFlagsLoaded ()
    {
        var allFlagLoaded = true;
        // With no languages the loop does not run and the result is true.
        for (int i = 0; i < kData.languages.Length; i++) {
            if (kData.languages [i].flags.large == null || kData.languages [i].flags.small == null) {
                allFlagLoaded = false;
                break;
            }
        }
        return allFlagLoaded;
    }
	
	private bool AllLanguagesLoaded ()
	{
		bool result = AllDbinitLangLoaded ();
		if (result) {
			result = AllServiceLangLoaded ();
		}
		if (result) {
			result = AllFlagsLoaded ();
		}
		return result;
	}
	
	private string RemoveLastDirectoryFromPath (string path)
	{
		string result = path;
		if (!kUtils.StringEmpty (result) && result.IndexOf ("/") > -1) {
			// Example: "/a/b/Data" has length 9 and its last "/" at index 4, so the tail is 4 and
			// Remove(4, 5) gives "/a/b". A path with no "/" is returned unchanged.
			int currentTailLength = result.Length - 1 - result.LastIndexOf ("/");
			result = result.Remove (result.LastIndexOf ("/"), currentTailLength + 1);
		}
		return result;
	}
	
	public override string AddUpperDirToPath (string relativePath, int count)
	{
		for (int i = 0; i < count; i++) {
			// A leading "/" gets only "..", so "/a" becomes "../a" and then "../../a" when count
			// is 2. A count of zero or less leaves the path unchanged.
			if (relativePath.IndexOf ("/") != 0)
				relativePath = "../" + relativePath;
			else
				relativePath = ".." + relativePath;
		}
		return relativePath;
	}
	
	private bool TestInternetConnection ()
	{
		// This checks only Unity's reachability flag; no request is made.
		return !(Application.internetReachability == NetworkReachability.NotReachable);
	}
	
	
	public override void GetLightMaps()
	{
		// Saves the far texture of each current lightmap, by index, for Awake to put back.
		bundleLightMaps = new Texture2D[LightmapSettings.lightmaps.Length];
		for (int i = 0; i < LightmapSettings.lightmaps.Length; i++) {
			bundleLightMaps [i] = LightmapSettings.lightmaps[i].lightmapFar;
		}
	}
	
	public override void OnSkinChanged ()
	{
		k.skinManager.UpdateLanguageIcons();
	}
	
	public override void Main ()
	{
	}
}
