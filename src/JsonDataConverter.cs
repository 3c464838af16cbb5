/*
 * Converts, using LitJson, between an external JSON with globals, locals and additional sections
 * and the service JSON used here, in both directions. Awake loads two JSON templates from
 * Resources, and both parse methods read those templates' text, so they depend on Awake having
 * run. ParseTelriLiaJsonIntoService fills a fresh copy of the service template from the incoming
 * JSON and removes each handled template key the input does not supply.
 * ParseServiceStateIntoTelriLiaJson fills a fresh copy of the other template from dbinit, the
 * service JSON and runtime values in kGlobals. Scene state travels as base64 text in locals and is
 * applied through a SceneStateManager found in the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
using System.Text;
using Debug = RenderSharp.Debug;

public  class JsonDataConverter : MonoBehaviour
{
    /// <summary>
    /// When true, each parse method logs its name plus its input and output JSON, pretty-printed,
    /// through PrintDebugLogJsonData.
    /// </summary>
    public bool printDebugMode;
    /// <summary>
    /// Public, but Awake replaces it with the asset loaded from Resources, so any value set in the
    /// Inspector is overwritten.
    /// </summary>
    public TextAsset passedTelriLiaJsonTemplate;
    public TextAsset passedTelriLiaJsonServiceTemplate;

    /// <summary>
    /// Cached scene lookups, filled lazily from the scene the first time an incoming initButton or
    /// sceneState needs them.
    /// </summary>
    private SceneStateContainer sceneStateContainer;
    private SceneStateManager sceneStateManager;

    public void Awake()
    {
        // Both templates are loaded once here; each parse call re-parses the template text, so the
        // method always edits a fresh object and never the shared asset.
        passedTelriLiaJsonTemplate = Resources.Load(kConstants.JSONDATACONVERTER_PASSED_TELRILIAJSON_TEMPLATE, typeof(TextAsset)) as TextAsset;
        passedTelriLiaJsonServiceTemplate = Resources.Load(kConstants.JSONDATACONVERTER_PASSED_TELRILIAJSON_SERVICE_TEMPLATE, typeof(TextAsset)) as TextAsset;
        // A missing template is only logged, and a later parse call would then fail when it reads
        // the template's text.
        if (!passedTelriLiaJsonTemplate) Debug.Log("Fájl nem található: Resources/" + kConstants.JSONDATACONVERTER_PASSED_TELRILIAJSON_TEMPLATE);
        if (!passedTelriLiaJsonServiceTemplate) Debug.Log("Fájl nem található: Resources/" + kConstants.JSONDATACONVERTER_PASSED_TELRILIAJSON_SERVICE_TEMPLATE);
    }

    public  JsonData ParseTelriLiaJsonIntoService(JsonData telriLiaJson, string servicetxt)
    {
        JsonData serviceJson = JsonMapper.ToObject<JsonData>(passedTelriLiaJsonServiceTemplate.text);
        // The passed service text is used only as a reference of what is allowed: its
        // settings/fontSizes list and its skins keys.
        JsonData servicePassed = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(servicetxt));
        JsonData settings = serviceJson["settings"] as JsonData;
        JsonData json = telriLiaJson as JsonData;
        IDictionary dict = json as IDictionary;
        IDictionary globalsDict = null;
        IDictionary localsDict = null;
        IDictionary additionalDict = null;
        string strtemp = null;
        int tempi;
        JsonData data;
        bool flag1;

        if (printDebugMode) Debug.Log("ParseTelriLiaJsonIntoService");
        PrintDebugLogJsonData(telriLiaJson);

        // SETTINGS
        if (dict.Contains("bundleUrl")) serviceJson["bundleUrl"] = (JsonData)dict["bundleUrl"]; else return string.Empty;

        // globals
        if (dict.Contains("globals")) globalsDict = dict["globals"] as IDictionary;
        // Incoming volume is on a 0–10 scale and settings use 0–1, so 7 becomes 0.7;
        // ParseServiceStateIntoTelriLiaJson multiplies by 10 to go back.
        if (globalsDict is not null && globalsDict.Contains("volume")) settings["volume"] = 0 + kJson.JsonToFloat((JsonData)globalsDict["volume"]) / 10f; else RemoveJsonDictionaryKey(settings, "volume");
        if (globalsDict is not null && globalsDict.Contains("available_langs"))
        {
            data = (JsonData)globalsDict["available_langs"];
            if (data.IsArray && data.Count > 0) settings["allowedLanguages"] = data; else RemoveJsonDictionaryKey(settings, "allowedLanguages");
        }
        else
        {
            RemoveJsonDictionaryKey(settings, "allowedLanguages");
        }
        // The literal string "undefined" counts as absent, so the template's language key is
        // removed rather than set to that text.
        if (globalsDict is not null && globalsDict.Contains("language") && kJson.JsonToString((JsonData)globalsDict["language"]) != "undefined") settings["language"] = (JsonData)globalsDict["language"]; else RemoveJsonDictionaryKey(settings, "language");
        // The secondary language falls back to the primary language when no usable dictionary is
        // given; it is removed only when neither is present.
        if (globalsDict is not null && globalsDict.Contains("dictionary") && kJson.JsonToString((JsonData)globalsDict["dictionary"]) != "undefined") settings["secondaryLanguage"] = (JsonData)globalsDict["dictionary"]; else if (kJson.JsonContainsKey(settings, "language")) settings["secondaryLanguage"] = settings["language"]; else RemoveJsonDictionaryKey(settings, "secondaryLanguage");
        // A font size is accepted only if it appears in the service's fontSizes list; any other
        // value becomes 100. For example, with fontSizes [80, 100, 120], an incoming 110 is stored
        // as 100.
        if (globalsDict is not null && globalsDict.Contains("fontSize") && kJson.JsonContainsKey(servicePassed, "settings/fontSizes"))
        {
            data = servicePassed["settings"]["fontSizes"];
            tempi = kJson.JsonToInt((JsonData)globalsDict["fontSize"]);
            flag1 = false;

            for (int i = 0; i < data.Count; i++)
            {
                if (kJson.JsonToInt(data[i]) == tempi)
                {
                    settings["fontSize"] = (JsonData)globalsDict["fontSize"];
                    flag1 = true;
                    break;
                }
            }

            if (!flag1) settings["fontSize"] = (JsonData)100;
        }
        else
        {
            RemoveJsonDictionaryKey(settings, "fontSize");
        }
        if (globalsDict is not null && globalsDict.Contains("navigatorAlign"))
        {
            tempi = kJson.JsonToInt((JsonData)globalsDict["navigatorAlign"]);
            // Maps 0, 1 and 2 to left, center and right; any other number removes the key instead
            // of guessing an alignment.
            if (tempi == 0) settings["joystickAlign"] = (JsonData)"left"; else if (tempi == 1) settings["joystickAlign"] = (JsonData)"center"; else if (tempi == 2) settings["joystickAlign"] = (JsonData)"right"; else RemoveJsonDictionaryKey(settings, "joystickAlign");
        }
        else
        {
            RemoveJsonDictionaryKey(settings, "joystickAlign");
        }
        if (globalsDict is not null && globalsDict.Contains("dragDropEnabled")) settings["dragDrop"] = (JsonData)globalsDict["dragDropEnabled"]; else RemoveJsonDictionaryKey(settings, "dragDrop");
        if (globalsDict is not null && globalsDict.Contains("exerciseEnabled")) settings["exercise"] = (JsonData)globalsDict["exerciseEnabled"]; else RemoveJsonDictionaryKey(settings, "exercise");
        // Every trailing slash is trimmed, so "base/" and "base//" both become "base".
        if (globalsDict is not null && globalsDict.Contains("baseUrl")) settings["baseUrl"] = (JsonData)kJson.JsonToString((JsonData)globalsDict["baseUrl"]).TrimEnd('/'); else RemoveJsonDictionaryKey(settings, "baseUrl");
        if (globalsDict is not null && globalsDict.Contains("skin") && kJson.JsonContainsKey(servicePassed, "skins") && k.skinManager)
        {
            // The incoming skin is reduced to its base id, which is kept only if the service lists
            // a skin under that id; if skinManager is missing, the skin key is removed.
            strtemp = k.skinManager.GetSkinBaseId(kJson.JsonToString((JsonData)globalsDict["skin"]));

            if (kJson.JsonContainsKey(servicePassed, "skins/" + strtemp))
            {
                settings["skin"] = (JsonData)strtemp;
            }
            else
            {
                RemoveJsonDictionaryKey(settings, "skin");
            }
        }
        else
        {
            RemoveJsonDictionaryKey(settings, "skin");
        }
        if (globalsDict is not null && globalsDict.Contains("guiscale")) settings["skinSize"] = (JsonData)globalsDict["guiscale"]; else RemoveJsonDictionaryKey(settings, "skinSize");
        if (globalsDict is not null && globalsDict.Contains("music")) settings["music"] = (JsonData)globalsDict["music"]; else RemoveJsonDictionaryKey(settings, "music");
        if (globalsDict is not null && globalsDict.Contains("vr")) settings["vr"] = (JsonData)globalsDict["vr"]; else RemoveJsonDictionaryKey(settings, "vr");

        // controls
        flag1 = false;

        if (globalsDict is not null && globalsDict.Contains("related") && kJson.JsonToString((JsonData)globalsDict["related"]) != "undefined")
        {
            serviceJson["controls"]["related"] = (JsonData)globalsDict["related"];
            flag1 = true;
        }
        else
        {
            RemoveJsonDictionaryKey(serviceJson["controls"], "related");
        }

        if (globalsDict is not null && globalsDict.Contains("help") && kJson.JsonToString((JsonData)globalsDict["help"]) != "undefined")
        {
            serviceJson["controls"]["help"] = (JsonData)globalsDict["help"];
            flag1 = true;
        }
        else
        {
            RemoveJsonDictionaryKey(serviceJson["controls"], "help");
        }

        if (globalsDict is not null && globalsDict.Contains("menu3D") && kJson.JsonToString((JsonData)globalsDict["menu3D"]) != "undefined")
        {
            serviceJson["controls"]["menu3D"] = (JsonData)globalsDict["menu3D"];
            flag1 = true;
        }
        else
        {
            RemoveJsonDictionaryKey(serviceJson["controls"], "menu3D");
        }

        // Unlike related, help and menu3D, screenshot has no "undefined" check, so any value
        // present is copied.
        if (globalsDict is not null && globalsDict.Contains("screenshot"))
        {
            serviceJson["controls"]["screenshot"] = (JsonData)globalsDict["screenshot"];
            flag1 = true;
        }
        else
        {
            RemoveJsonDictionaryKey(serviceJson["controls"], "screenshot");
        }

        if (!flag1) RemoveJsonDictionaryKey(serviceJson, "controls");


        // locals
        if (dict.Contains("locals")) localsDict = dict["locals"] as IDictionary;
        // initButton may carry a scene state name after a semicolon. "btn3;stateA" gives
        // startButton "btn3" and applies the stored state "stateA". "btn3;" keeps the whole text,
        // semicolon included, as startButton, because the semicolon is the last character.
        if (localsDict is not null && localsDict.Contains("initButton") && !kUtils.StringEmpty(kJson.JsonToString((JsonData)localsDict["initButton"])))
        {
            string initButton = kJson.JsonToString((JsonData)localsDict["initButton"]);
            int cPos = initButton.IndexOf(";");
            
            if (cPos > -1 && cPos < initButton.Length - 1)
            {
                settings["startButton"] = initButton.Substring(0, cPos);

                // The container is looked up again on every initButton with a state, while the
                // manager is looked up only when not yet cached.
                sceneStateContainer = (SceneStateContainer)FindObjectOfType(typeof(SceneStateContainer));
                if (sceneStateManager == null)
                    sceneStateManager = (SceneStateManager)FindObjectOfType(typeof(SceneStateManager));
                if (sceneStateManager != null && sceneStateContainer != null)
                {
                    // The named state is fetched from the container's serialized data and applied
                    // at once; nothing is applied if either the manager or the container is
                    // missing.
                    sceneStateManager.SetJson(sceneStateContainer.serializedData.GetData(initButton.Substring(cPos + 1)));
                    sceneStateManager.ApplyState();
                }
                

            }
            else
            {
                settings["startButton"] = (JsonData)localsDict["initButton"];
            }
        }
        else
        {
            RemoveJsonDictionaryKey(settings, "startButton");
        }
        if (localsDict is not null)
        {
            // This runs after any initButton state, so when both are given, the sceneState data is
            // applied second.
            if (localsDict.Contains("sceneState") && !kUtils.StringEmpty(kJson.JsonToString((JsonData)localsDict["sceneState"])))
            {
                if (sceneStateManager == null)
                    sceneStateManager = (SceneStateManager)FindObjectOfType(typeof(SceneStateManager));
                // Applies only in a scene that keeps states (one with a SceneStateContainer), with or
                // without a named state in initButton.
                if (sceneStateContainer == null)
                    sceneStateContainer = (SceneStateContainer)FindObjectOfType(typeof(SceneStateContainer));
                if (sceneStateManager != null && sceneStateContainer != null){

                    // The base64 text is decoded and wrapped as the body of a sceneState object
                    // before being handed to the manager.
                    sceneStateManager.SetJson("{\"sceneState\":{" + kConverter.DecodeBase64(kJson.JsonToString((JsonData)localsDict["sceneState"])) + "}}");
                    sceneStateManager.ApplyState();
                }
            }

        }

        if (localsDict is not null && localsDict.Contains("contrast")) settings["contrast"] = (JsonData)localsDict["contrast"]; else RemoveJsonDictionaryKey(settings, "contrast");
        // The whole button_titles value is copied into settings as texts, by path lookup rather
        // than through localsDict.
        if (kJson.JsonContainsKey(json, "locals/button_titles")) settings["texts"] = kJson.JsonGetData(json, "locals/button_titles"); else RemoveJsonDictionaryKey(settings, "texts");

        // additional
        if (dict.Contains("additional")) additionalDict = dict["additional"] as IDictionary;
        if (additionalDict is not null && additionalDict.Contains("starterSceneCategory")) settings["starterCategoryId"] = (JsonData)additionalDict["starterSceneCategory"]; else RemoveJsonDictionaryKey(settings, "starterCategoryId");
        // starterScene uses the same "undefined" check as the language fields;
        // starterSceneCategory has none.
        if (additionalDict is not null && additionalDict.Contains("starterScene") && kJson.JsonToString((JsonData)additionalDict["starterScene"]) != "undefined") settings["starterId"] = (JsonData)additionalDict["starterScene"]; else RemoveJsonDictionaryKey(settings, "starterId");

        // If no setting survived, the settings object is dropped entirely instead of being sent
        // empty.
        if (settings.Count == 0) RemoveJsonDictionaryKey(serviceJson, "settings");

        PrintDebugLogJsonData(serviceJson);

        return serviceJson;
    }

    /// <summary>
    /// Builds the outgoing JSON from the other template. Where a value exists in several places,
    /// dbinit settings or controls win, the service JSON is checked next where it is consulted, and
    /// kGlobals runtime values come last.
    /// </summary>
    public  JsonData ParseServiceStateIntoTelriLiaJson(JsonData service, JsonData dbinit, bool addInitButton, bool includeSceneState)
    {
        JsonData json = JsonMapper.ToObject<JsonData>(passedTelriLiaJsonTemplate.text);
        // dbinit is expected to have a settings object; every later lookup in settings reads from
        // it.
        JsonData settings = dbinit["settings"] as JsonData; 
        JsonData globals = json["globals"] as JsonData;
        JsonData locals = json["locals"] as JsonData;

        if (printDebugMode) Debug.Log("ParseServiceStateIntoTelriLiaJson");
        PrintDebugLogJsonData(dbinit);

        // globals
        if (kJson.JsonContainsKey(settings, "allowedLanguages")) globals["available_langs"] = settings["allowedLanguages"]; else globals["available_langs"] = (JsonData)"all";
        globals["language"] = (JsonData)kGlobals.languageId;
        if (!string.IsNullOrEmpty(kGlobals.secondaryLanguageId) && kGlobals.secondaryLanguageId != string.Empty) globals["dictionary"] = (JsonData)kGlobals.secondaryLanguageId; else globals["dictionary"] = (JsonData)kGlobals.languageId;
        // Scales are converted back and floored: a volume of 0.7 is written as 7, and a skinSize
        // of 1.25 is written as guiscale 125.
        globals["volume"] = (JsonData)Mathf.FloorToInt(kGlobals.volume * 10);
        globals["fontSize"] = (JsonData)Mathf.FloorToInt(kGlobals.fontSize);
        // If joystickAlign is none of the three values, navigatorAlign keeps whatever the template
        // holds.
        if (kGlobals.joystickAlign == JoystickHorizontalAlign.Left) globals["navigatorAlign"] = (JsonData)0; else if (kGlobals.joystickAlign == JoystickHorizontalAlign.Center) globals["navigatorAlign"] = (JsonData)1; else if (kGlobals.joystickAlign == JoystickHorizontalAlign.Right) globals["navigatorAlign"] = (JsonData)2;
        if (kJson.JsonContainsKey(settings, "dragDrop")) globals["dragDropEnabled"] = (JsonData)settings["dragDrop"]; else globals["dragDropEnabled"] = (JsonData)kGlobals.dragDrop;
        if (kJson.JsonContainsKey(settings, "exercise")) globals["exerciseEnabled"] = (JsonData)settings["exercise"]; else globals["exerciseEnabled"] = (JsonData)kGlobals.exercise;
        if (kJson.JsonContainsKey(dbinit, "controls/screenshot")) globals["screenshot"] = (JsonData)dbinit["controls"]["screenshot"]; else globals["screenshot"] = (JsonData)kGlobals.screenshotVisible;
        // If neither dbinit nor the service has a baseUrl, the template's value is left unchanged.
        if (kJson.JsonContainsKey(settings, "baseUrl")) globals["baseUrl"] = (JsonData)settings["baseUrl"]; else if (kJson.JsonContainsKey(service["settings"], "baseUrl")) globals["baseUrl"] = (JsonData)service["settings"]["baseUrl"];
        globals["skin"] = (JsonData)k.skinManager.GetSkinBaseId(kGlobals.skinId);
        globals["guiscale"] = (JsonData)Mathf.FloorToInt(kGlobals.skinSize * 100);
        globals["music"] = (JsonData)kGlobals.music;
        globals["vr"] = (JsonData)kGlobals.vr;

        if (kJson.JsonContainsKey(dbinit, "controls/related")) globals["related"] = (JsonData)dbinit["controls"]["related"]; 
        else if (kJson.JsonContainsKey(service, "controls/related")) globals["related"] = (JsonData)service["controls"]["related"];
        else globals["related"] = (JsonData)kGlobals.relatedVisible;

        if (kJson.JsonContainsKey(dbinit, "controls/menu3D")) globals["menu3D"] = (JsonData)dbinit["controls"]["menu3D"]; 
        else if (kJson.JsonContainsKey(service, "controls/menu3D")) globals["menu3D"] = (JsonData)service["controls"]["menu3D"]; 
        else globals["menu3D"] = (JsonData)kGlobals.menu3DVisible;

        if (kJson.JsonContainsKey(dbinit, "controls/help")) globals["help"] = (JsonData)dbinit["controls"]["help"]; 
        else if (kJson.JsonContainsKey(service, "controls/help")) globals["help"] = (JsonData)service["controls"]["help"]; 
        else globals["help"] = (JsonData)kGlobals.helpVisible;


        // locals
        if (addInitButton && k.controlButtons && k.controlButtons.GetCurrentButton() != null) locals["initButton"] = (JsonData)k.controlButtons.GetCurrentButton().id; else RemoveJsonDictionaryKey(locals, "initButton");
        if (includeSceneState)
        {
            if (RenderPlayer.renderPlayer.sceneStateManager != null)
            {
                // SetState is called before reading so the encoded JSON holds the scene's present
                // state; the result is then base64-encoded for transport.
                RenderPlayer.renderPlayer.sceneStateManager.SetState();
                locals["sceneState"] = (JsonData)kConverter.EncodeBase64(RenderPlayer.renderPlayer.sceneStateManager.GetJsonContent());
            }
        }
        locals["button_titles"] = (JsonData)kGlobals.texts;
        locals["contrast"] = (JsonData)(kGlobals.contrast);

        PrintDebugLogJsonData(json);

        return json;
    }

    /// <summary>
    /// Deletes locals.initButton when it is present; input that is null, not an object, or has no
    /// locals is left as it is.
    /// </summary>
    public  void RemoveInitButtonFromValdatroJson(JsonData json)
    {
        JsonData localsData = null;

        if (json is not null && json.IsObject && ((IDictionary)json).Contains("locals"))
        {
            localsData = json["locals"];
            if (localsData is not null && localsData.IsObject && ((IDictionary)localsData).Contains("initButton"))
            {
                RemoveJsonDictionaryKey(localsData, "initButton");
            }
        }
    }

    /// <summary>
    /// Sets or overwrites locals.initButton, but only when json already has a locals object; it
    /// never creates locals.
    /// </summary>
    public  void SetInitButton(JsonData json, String startButton)
    {
        JsonData localsData = null;

        if (json is not null && json.IsObject && ((IDictionary)json).Contains("locals"))
        {
            localsData = json["locals"];
            if (localsData is not null && localsData.IsObject) localsData["initButton"] = startButton;
        }
    }

    /// <summary>
    /// Casts to IDictionary, so the argument must be a LitJson object; it is used both for settings
    /// keys and for whole sections such as controls.
    /// </summary>
    public  void RemoveJsonDictionaryKey(JsonData dictionary, string key)
    {
        ((IDictionary)dictionary).Remove(key);
    }

    /// <summary>
    /// Nothing is built unless printDebugMode is on, so the parse methods can call this
    /// unconditionally without the cost of serialising.
    /// </summary>
    public  void PrintDebugLogJsonData(JsonData json)
    {
        if (printDebugMode)
        {   
            StringBuilder ouput = new StringBuilder();
            JsonWriter writer = new JsonWriter(ouput);
            writer.PrettyPrint = true;
            JsonMapper.ToJson(json, writer);
            Debug.Log(ouput.ToString());
        }
    }
}
