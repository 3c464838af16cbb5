/*
 * Loads the scene's dbinit JSON and publishes it as kData.dbinit. In External access mode the file
 * is downloaded, and in Internal mode it comes from a bundled text asset. Additive JSON fragments
 * from assets, JsonData objects and strings are then layered over its "settings" and "controls".
 * Initialize starts the LoadDbinit coroutine, which reads a dbinit string passed earlier through
 * SetPassedDbinitString. When that string parses, MergeDbinit reconciles its startButton with the
 * file's, and the passed object becomes kData.dbinit. EndInitialization may fire a start or
 * narranim button action, sets the language, fades the loader camera and moves the loading state
 * to DbinitLang or Error.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using LitJson;

using Debug = RenderSharp.Debug;

[Serializable]
public class DbInitData : kAsset {
    
    #region Fields
    
    // Database files
    public TextAsset[] additiveDbInitFiles = new TextAsset[0];
    
    /// <summary>
    /// Appended to the fragment list as they are, without parsing; null entries are skipped.
    /// </summary>
    public JsonData[] additiveDbInitJsons = new JsonData[0];
    /// <summary>
    /// Each non-empty string is parsed as JSON; a string that fails to parse is logged and skipped
    /// while the rest are still merged.
    /// </summary>
    public string[] additiveDbInitStrings = new string[0];

    // Editor
    public DbInitDataEditorStruct editor = new DbInitDataEditorStruct();

    /// <summary>
    /// Must be set before Initialize, because LoadDbinit reads it as soon as the coroutine starts;
    /// empty means no passed dbinit.
    /// </summary>
    private string passedDbinitString = string.Empty;
    /// <summary>
    /// The loaded file after additive merging; it stays null when loading or parsing failed.
    /// </summary>
    private JsonData dbinit;
    /// <summary>
    /// Non-null only when the passed string parsed; together with a non-null dbinit it switches
    /// EndInitialization to the MergeDbinit path.
    /// </summary>
    private JsonData passedDbinit;
    /// <summary>
    /// Rebuilt on every MergeAdditiveDbInit call in the order files, JsonData objects, strings, so
    /// later fragments overwrite keys set by earlier ones.
    /// </summary>
    private JsonData[] allAdditiveDbInit;
    
    /// <summary>
    /// Read only in EndInitialization, so it must be set before loading finishes to take effect.
    /// </summary>
    private float loaderFadeOutDelay;
    
    /// <summary>
    /// Set when an additive fragment switches startButton to a different, existing controlButtons
    /// entry; EndInitialization then fires that button instead of searching for a narranim one.
    /// </summary>
    private bool startButtonChanged;
    
    #endregion
    
    #region Base Data Methods
    
    public override void Start() {}
    
    public override void Initialize() {
        base.Initialize();
        // A coroutine runs synchronously up to its first yield, and the Internal path never
        // yields, so there the whole load including EndInitialization finishes inside this call.
        StartCoroutine(LoadDbinit());
    }
    
    public override void Update() {}
    
    public override void SetPassedDbinitString(String jsonString) { passedDbinitString = jsonString; }
    
    #endregion
    
    
    // IEnumerator
    #region IEnumerator
    
    private IEnumerator LoadDbinit() {
        
        k.dataSource.SetLoadingState(DataLoadingState.Dbinit);
        
        IList langList = null;
        IList allowedLangList = null;
        
        // A passed string that fails to parse raises a load error, but loading still goes on below
        // with the file.
        if (!kUtils.StringEmpty(passedDbinitString)) {

            passedDbinit = GetDbinit(passedDbinitString);
            if (passedDbinit != null) {
                // Casting the JSON array to IList edits it in place, so with languages [ "en",
                // LANGUAGE_SR ] the array becomes [ "en", LANGUAGE_SR, LANGUAGE_SR_LA ].
                langList = (IList)passedDbinit["settings"]["languages"];
                if (langList.Contains(kConstants.LANGUAGE_SR)) {
                    langList.Add(kConstants.LANGUAGE_SR_LA);
                }
                // allowedLanguages is optional and only used when it is an array.
                if (kJson.JsonContainsKey(passedDbinit, "settings/allowedLanguages") && passedDbinit["settings"]["allowedLanguages"].IsArray) {
                    allowedLangList = (IList)passedDbinit["settings"]["allowedLanguages"];
                    if (allowedLangList.Contains(kConstants.LANGUAGE_SR)) {
                        allowedLangList.Add(kConstants.LANGUAGE_SR_LA);
                    }
                }
            } else {
                k.dataSource.SetLoadingState(DataLoadingState.Error);
                k.events.DoDataLoadError(string.Empty);
                Debug.LogError(kLogMessages.ERR_DATA_FORMATERROR_DBINIT, this);
            }
        }
        
        // Access modes other than External and Internal load nothing and never reach
        // EndInitialization.
        DataAccessMode accessMode = k.dataSource.accessMode;
        if (accessMode == DataAccessMode.External) {

            // Download dbinit json
            var url = k.dataSource.GetFileUrl(k.dataSource.GetProjectRelativePath(kConstants.FILENAME_DBINIT));
            var www = k.downloadManager.CreateDownload(url);

            // Wait for download
            yield return StartCoroutine(www.WaitForDownload());

            // An empty error string marks a successful download.
            if (String.IsNullOrEmpty(www.error)) {
                dbinit = GetDbinit(www.text);
                // MergeAdditiveDbInit hands back null unchanged, so the null check below covers
                // both an unparsable download and a failed merge.
                dbinit = MergeAdditiveDbInit(dbinit);
                if (dbinit != null) {
                    
                    langList = (IList)dbinit["settings"]["languages"];
                    
                    if (langList.Contains(kConstants.LANGUAGE_SR)) {
                        langList.Add(kConstants.LANGUAGE_SR_LA);
                    }
                    
                    if (kJson.JsonContainsKey(dbinit, "settings/allowedLanguages") && dbinit["settings"]["allowedLanguages"].IsArray) {
                        allowedLangList = (IList)dbinit["settings"]["allowedLanguages"];
                        if (allowedLangList.Contains(kConstants.LANGUAGE_SR)) {
                            allowedLangList.Add(kConstants.LANGUAGE_SR_LA);
                        }
                    } else if (kJson.JsonContainsKey(kData.service, "settings/allowedLanguages") && kData.service["settings"]["allowedLanguages"].IsArray) {
                        allowedLangList = (IList)kData.service["settings"]["allowedLanguages"];
                        if (allowedLangList.Contains(kConstants.LANGUAGE_SR)) {
                            allowedLangList.Add(kConstants.LANGUAGE_SR_LA);
                        }
                    }
                    
                    // The optional top-level "id" becomes the scene id.
                    if (kJson.JsonContainsKey(dbinit, "id")) {
                        k.data.SetSceneId(kJson.JsonToString(dbinit["id"]));
                    }
                    
                    EndInitialization();
                    
                } else {
                    k.dataSource.SetLoadingState(DataLoadingState.Error);
                    k.events.DoDataLoadError(url);
                    Debug.LogError(kLogMessages.ERR_DATA_FORMATERROR_DBINIT + " (" + url + ")", this);
                }
            } else {
                k.dataSource.SetLoadingState(DataLoadingState.Error);
                // Both the URL and the download error text are reported.
                k.events.DoDataLoadError(url, www.error);
                Debug.LogError(kLogMessages.ERR_DATA_LOADERROR_DBINIT + " (" + url + ")", this);
            }

        } else if (accessMode == DataAccessMode.Internal) {
                
            // Process dbinit json
            if (k.dataSource.internalFiles.dbinit != null) {
                dbinit = GetDbinit(k.dataSource.internalFiles.dbinit.text);
                dbinit = MergeAdditiveDbInit(dbinit);
                if (dbinit != null) {
                    
                    langList = (IList)dbinit["settings"]["languages"];
                    
                    // check for serbian latin as additional language
                    if (langList.Contains(kConstants.LANGUAGE_SR)) {
                        langList.Add(kConstants.LANGUAGE_SR_LA);
                    }

                    if (kJson.JsonContainsKey(dbinit, "settings/allowedLanguages") && dbinit["settings"]["allowedLanguages"].IsArray) {
                        allowedLangList = (IList)dbinit["settings"]["allowedLanguages"];
                        if (allowedLangList.Contains(kConstants.LANGUAGE_SR)) {
                            allowedLangList.Add(kConstants.LANGUAGE_SR_LA);
                        }
                    } else if (kJson.JsonContainsKey(kData.service, "settings/allowedLanguages") && kData.service["settings"]["allowedLanguages"].IsArray) {
                        allowedLangList = (IList)kData.service["settings"]["allowedLanguages"];
                        if (allowedLangList.Contains(kConstants.LANGUAGE_SR)) {
                            allowedLangList.Add(kConstants.LANGUAGE_SR_LA);
                        }
                    }
                    
                    if (kJson.JsonContainsKey(dbinit, "id")) {
                        k.data.SetSceneId(kJson.JsonToString(dbinit["id"]));
                    }
                    
                    EndInitialization();
                    
                } else {
                    k.dataSource.SetLoadingState(DataLoadingState.Error);
                    k.events.DoDataLoadError(string.Empty);
                    Debug.LogError(kLogMessages.ERR_DATA_FORMATERROR_DBINIT, this);
                }
            } else {
                k.dataSource.SetLoadingState(DataLoadingState.Error);
                k.events.DoDataLoadError(string.Empty);
                Debug.LogError(kLogMessages.ERR_DATA_LOADERROR_DBINIT, this);
            }
        }
    }
    
    
    /// <summary>
    /// Fragments are merged shallowly: each top-level key of a fragment's "settings" or "controls"
    /// replaces the whole value of that key in dbinit. For example, settings { "b": { "x": 1 } }
    /// merged with a fragment { "settings": { "b": { "y": 2 } } } leaves b as { "y": 2 }. Fragments
    /// are collected even when dbinit is null, which is then returned as null.
    /// </summary>
    protected override JsonData MergeAdditiveDbInit(JsonData dbinit) {
        
        var i = default(int);
        
        allAdditiveDbInit = new JsonData[0];
        
        JsonData json = null;

        foreach (var tA in additiveDbInitFiles) {
            // Unity's object truth test skips unassigned or destroyed assets.
            if (tA) {
                try {
                    json = JsonMapper.ToObject<JsonData>(tA.text);
                    if (json != null) {
                        allAdditiveDbInit = allAdditiveDbInit.Concat(new JsonData[] { json }).ToArray();
                    }
                } catch (Exception e) {
                    // Parse failures are logged and the asset is skipped; the loop continues with
                    // the next one.
                    Debug.Log("�rv�nytelen Json form�tum. MergeAdditiveDbInit");
                    Debug.Log(e);
                }
            }
        }
        
        foreach (var sJD in additiveDbInitJsons) {
            if (sJD != null) {
                allAdditiveDbInit = allAdditiveDbInit.Concat(new JsonData[] { sJD }).ToArray();
            }
        }
        
        foreach (var sA in additiveDbInitStrings) {
            if (!String.IsNullOrEmpty(sA)) {
                try {
                    json = JsonMapper.ToObject<JsonData>(sA);
                    if (json != null) {
                        allAdditiveDbInit = allAdditiveDbInit.Concat(new JsonData[] { json }).ToArray();
                    }
                } catch (Exception e) {
                    Debug.Log("�rv�nytelen Json form�tum. MergeAdditiveDbInit");
                    Debug.Log(e);
                }
            }
        }
        
        if (dbinit == null) {
            return dbinit;
        }
        
        var controls = dbinit["controls"];
        var settings = dbinit["settings"];
        // Fragments apply in collection order, so a key set by a later fragment wins.
        for (i=0; i<allAdditiveDbInit.Length; ++i) {
            if (kJson.JsonContainsKey(allAdditiveDbInit[i], "settings")) {
                foreach (KeyValuePair<string, JsonData> fromKvp in (IEnumerable)allAdditiveDbInit[i]["settings"]) {
                    MergeAdditiveJsonDataWithConditions(dbinit, settings, fromKvp);
                }
            }
            if (kJson.JsonContainsKey(allAdditiveDbInit[i], "controls")) {
                foreach (KeyValuePair<string, JsonData> fromKvp in (IEnumerable)allAdditiveDbInit[i]["controls"]) {
                    MergeAdditiveJsonDataWithConditions(dbinit, controls, fromKvp);
                }
            }
        }
        
        return dbinit;
        
    }
    
    /// <summary>
    /// Every key except startButton merges unconditionally. A startButton value is taken only when
    /// it is a non-empty string naming an existing controlButtons entry and differs from the
    /// current settings/startButton. For example, with current "play" and controlButtons.intro
    /// present, "intro" is merged and the flag is set, while "play" or an unknown name is ignored.
    /// This test runs for "controls" keys as well as "settings" keys.
    /// </summary>
    private void MergeAdditiveJsonDataWithConditions(JsonData dbinit, JsonData intoJson, KeyValuePair<string, JsonData> fromKvp) {
        if (fromKvp.Key == "startButton") { // kill existing interactions
            if (fromKvp.Value.IsString) {
                var startString = kJson.JsonToString(fromKvp.Value);
                if (startString != String.Empty && kJson.JsonContainsKey(dbinit, "controlButtons/"+startString)) {
                    if (!kJson.JsonContainsKey(dbinit, "settings/startButton") || kJson.JsonToString(kJson.JsonGetData(dbinit, "settings/startButton")) != startString) {
                        startButtonChanged = true;
                        MergeAdditiveJsonData(intoJson, fromKvp);
                    }
                }
            }
        } else {
            MergeAdditiveJsonData(intoJson, fromKvp);
        }
    }
    
    /// <summary>
    /// The key is added first so the indexer assignment targets an existing object member; the
    /// value is replaced as a whole, not merged deeply.
    /// </summary>
    private void MergeAdditiveJsonData(JsonData intoJson, KeyValuePair<string, JsonData> fromKvp) {
        AddJsonDictionaryKey(intoJson, fromKvp.Key);
        intoJson[fromKvp.Key] = fromKvp.Value;
    }
    
    /// <summary>
    /// Adds a null placeholder only when json is an object missing the key; existing keys and
    /// non-object JSON are left untouched.
    /// </summary>
    protected override void AddJsonDictionaryKey(JsonData json, string key) {
        if (json.GetJsonType() == JsonType.Object && !(json as IDictionary).Contains(key)) {
            (json as IDictionary).Add(key, null);
        }
    }
    
    
    /// <summary>
    /// Acts only when both the file and the passed dbinit define settings/startButton. A non-empty
    /// passed value that differs from the file's fires a button action for the passed value.
    /// Otherwise, in kids mode, the last visible controlButtons entry styled "narranim" is fired.
    /// The passed startButton is then overwritten with the file's value, and the passed object is
    /// returned in every case.
    /// </summary>
    protected override JsonData MergeDbinit(JsonData dbinit) {

        TemplateEventActionData buttonAction = null;

        // Compare start button
        if (kJson.JsonContainsKey(dbinit, "settings/startButton")) {
            var dbInitString = kJson.JsonToString(kJson.JsonGetData(dbinit, "settings/startButton"));
            
            if (kJson.JsonContainsKey(passedDbinit, "settings/startButton")) {
                var passedString = kJson.JsonToString(kJson.JsonGetData(passedDbinit, "settings/startButton"));
                if (!kUtils.StringEmpty(passedString) && dbInitString != passedString) {
                    buttonAction = new TemplateEventActionData(TemplateEventActionType.Button, passedString);
                    k.events.DoCreateTemplateEventAction(null, buttonAction);
                } else if (RenderPlayer.renderPlayer.GetKidsMode()) {
                    // do a narranim button
                    var narraString = String.Empty;
                    if (kJson.JsonContainsKey(dbinit, "controlButtons")) {
                        try {
                            // Errors during the scan are swallowed, keeping any match found so
                            // far; later matches overwrite earlier ones, so with visible narranim
                            // buttons a then b, b is chosen.
                            foreach (KeyValuePair<string, JsonData> controlButtonKvp in (IEnumerable)dbinit["controlButtons"]) {
                                var key = controlButtonKvp.Key;
                                var value = controlButtonKvp.Value;
                                if (kJson.JsonContainsKey(value, "style")) {
                                    var str = kJson.JsonToString(kJson.JsonGetData(value, "style"));
                                    var vis = kJson.JsonToBoolean(kJson.JsonGetData(value, "visible"));
                                    if (vis && kUtils.StringsEqual(str, "narranim"))
                                        narraString = key;
                                }
                            }
                        } catch {}
                    }
                    if (!kUtils.StringEmpty(narraString)) {
                        buttonAction = new TemplateEventActionData(TemplateEventActionType.Button, narraString);
                        k.events.DoCreateTemplateEventAction(null, buttonAction);
                    }
                }
                // JsonSetData's result is stored back into passedDbinit, which this method
                // returns.
                passedDbinit = kJson.JsonSetData(passedDbinit, "settings/startButton", dbInitString);
            }
        }

        return passedDbinit;

    }
    
    protected override void EndInitialization() {
        
        TemplateEventActionData buttonAction = null;
        
        // Both are non-null only when a passed string parsed and the file loaded; otherwise the
        // file's dbinit is used directly.
        if (dbinit != null && passedDbinit != null) {
            kData.dbinit = MergeDbinit(dbinit);
        } else {
            kData.dbinit = dbinit;
            // startButtonChanged is only checked on this path; when a passed dbinit exists,
            // MergeDbinit decides the button action instead.
            if (startButtonChanged && kJson.JsonContainsKey(dbinit, "settings/startButton")) {
                var str = kJson.JsonToString(kJson.JsonGetData(dbinit, "settings/startButton"));  
                // The button must still exist under controlButtons after merging before it is
                // fired.
                if (!kUtils.StringEmpty(str) && kJson.JsonContainsKey(dbinit, "controlButtons/"+str)) {
                    buttonAction = new TemplateEventActionData(TemplateEventActionType.Button, str);
                    k.events.DoCreateTemplateEventAction(null, buttonAction);
                }
            } else if (RenderPlayer.renderPlayer.GetKidsMode()) {
                var narraString = String.Empty;
                // Same narranim search as in MergeDbinit: the last visible entry with style
                // "narranim" wins, and scan errors are swallowed.
                if (kJson.JsonContainsKey(dbinit, "controlButtons")) {
                    try {
                        foreach (KeyValuePair<string, JsonData> controlButtonKvp in (IEnumerable)dbinit["controlButtons"]) {
                            var key = controlButtonKvp.Key;
                            var value = controlButtonKvp.Value;
                            if (kJson.JsonContainsKey(value, "style")) {
                                var str = kJson.JsonToString(kJson.JsonGetData(value, "style"));
                                var vis = kJson.JsonToBoolean(kJson.JsonGetData(value, "visible"));
                                if (vis && kUtils.StringsEqual(str, "narranim"))
                                    narraString = key;
                            }
                        }
                    } catch {}
                }
                if (!kUtils.StringEmpty(narraString)) {
                    buttonAction = new TemplateEventActionData(TemplateEventActionType.Button, narraString);
                    k.events.DoCreateTemplateEventAction(null, buttonAction);
                }
            }
        }
        
        // After Initialization
        kService.data.SetupDefaultLanguage();
        // SetupDefaultLanguage runs first because this call reads kData.defaultLanguage.
        k.control.SetLanguage(kData.defaultLanguage);
        // Uses the delay from SetLoaderFadeOutDelay, or 0 when it was never set.
        StartCoroutine(k.service.FadeOutLoaderCamera(loaderFadeOutDelay));
        
        // Checked on the final kData.dbinit, which is the passed object whenever one was merged.
        if (kJson.JsonContainsKey(kData.dbinit, "settings/languages")) {
            k.dataSource.SetLoadingState(DataLoadingState.DbinitLang);
        } else {
            Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT, this);
            k.dataSource.SetLoadingState(DataLoadingState.Error);
        }      
        base.EndInitialization();
    }
    #endregion
    
    // Public Methods
    public override void SetLoaderFadeOutDelay(float _delay) {
        // Stored for EndInitialization; in Internal mode that runs within Initialize, so this must
        // be called before it.
        loaderFadeOutDelay = _delay;
    }
    
    /// <summary>
    /// Returns null for empty input or when cleaning and parsing throws, so callers test for null
    /// instead of catching exceptions.
    /// </summary>
    public override JsonData GetDbinit(string dataString) {
        if (!kUtils.StringEmpty(dataString)) {
            try {
                return JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(dataString));
            } catch {}
        }
        return null;
    }
    
}
