/*
 * Gates the opening of scenes, related content and the 3D menu behind a per-scene access query,
 * and logs an open event when the player reports ready. Each Request* coroutine first puts the
 * target id in the shared sceneId field. It then runs GetSceneAccess, which fetches the access
 * answer and parses it into galvoDexSceneAccessData, and then calls HasSceneAccess, which either
 * returns true so the caller goes on or shows a dialog and returns false. Both requests send a
 * small JSON object, Base64-encoded into the query string, holding the login token if one is set
 * or else the session id, plus the scene id. LogOpenEvent retries until a reply carries a ret
 * flag, picks a big-screen dialog from the premium type and access reason, and freezes the game
 * when that flag is missing or false.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;

using Boo.Lang;
using Boo.Lang.Runtime;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

using RenderSharp;
using Debug = RenderSharp.Debug;

[System.Serializable]
public class GalvoDexSceneAccessManager : MonoBehaviour
{
    //######################################################################
    // VARIABLES ###########################################################
    //######################################################################

    private GalvoDexSceneAccessDataStruct galvoDexSceneAccessData = new GalvoDexSceneAccessDataStruct();

    private string lexikonId = string.Empty;

    /// <summary>
    /// Whatever SetLoginToken stores here lasts only until the next request, because LogOpenEvent
    /// and GetSceneAccess both reload it from the player first.
    /// </summary>
    private string loginToken = string.Empty;
    /// <summary>
    /// GetSceneAccess sends this value as it stands, while LogOpenEvent reloads it from the player,
    /// so it holds the latest SetSessionId or LogOpenEvent value.
    /// </summary>
    private string sessionId = string.Empty;
    /// <summary>
    /// Shared by every Request* coroutine and GetSceneAccess: each caller writes the target id
    /// here, then starts GetSceneAccess, which reads it and strips any '#' suffix.
    /// </summary>
    private string sceneId = string.Empty;
    /// <summary>
    /// Starts as true and is replaced with the player's setting in Awake.
    /// </summary>
    private bool useGalvodexApi = true;

    //######################################################################
    // FUNCTIONS ###########################################################
    //######################################################################

    public virtual void Awake()
    {
        // The initial API mode is copied from the player. It can later be changed through
        // SetUsingGalvodexApi.
        useGalvodexApi = RenderPlayer.renderPlayer.GetUsingGalvodexApi();
    }

    ////######################################################################
    //// PUBLIC STATIC FUNCTIONS ############################################
    ////######################################################################

    public static bool IsUrlExcluded(string _url)
    {
        // Returns true when _url is not an http or https address or when it contains any entry of
        // the exclusion list. _url must not be null.
        int i = 0;
        bool excluded = false;

        if (_url.IndexOf("http://") > -1 || _url.IndexOf("https://") > -1)
        {
            i = 0;

            while (i < UnityScript.Lang.Extensions.get_length(kConstants.GALVODEX_API_URL_EXCLUSIONS))
            {
                // Substring match, so an entry also excludes every longer URL that contains it;
                // the loop stops at the first match.
                if (_url.IndexOf(kConstants.GALVODEX_API_URL_EXCLUSIONS[i]) > -1)
                {
                    excluded = true;
                    break;
                }

                if (_url.IndexOf(kConstants.GALVODEX_API_URL_EXCLUSIONS[i].Replace("//", "//www.")) > -1)
                {
                    excluded = true;
                    break;
                }

                i++;
            }
        }
        else
        {
            excluded = true;
        }

        return excluded;
    }

    public virtual bool GetUsingGalvodexApi()
    {
        return useGalvodexApi;
    }

    public virtual void SetUsingGalvodexApi(bool _state)
    {
        useGalvodexApi = _state;
    }

    public virtual void SetUsingGalvodexApi(object[] _params)
    {
        // Parameter-array overload for message-style calls: only element 0 is read, and it must
        // unbox to a bool.
        bool _state = RuntimeServices.UnboxBoolean(_params[0]);

        useGalvodexApi = _state;
    }

    public virtual void SetLoginToken(string _loginToken)
    {
        loginToken = _loginToken;
    }

    public virtual void SetLexikonId(string _lexikonId)
    {
        lexikonId = _lexikonId;
    }

    public virtual void SetSessionId(string _sessionId)
    {
        sessionId = _sessionId;
    }

    public virtual string GetLexikonIdBySceneId(string _sceneId)
    {
        // Returns the given scene id unchanged.
        return _sceneId;
    }

    /// <summary>
    /// Each attempt rebuilds the request, so a token or session id that changes between retries is
    /// picked up.
    /// </summary>
    public virtual IEnumerator LogOpenEvent()
    {
        string wwwUrlParams = "";
        DownloadStruct www;

        bool response = false;
        string premiumType = string.Empty;
        string accessReason = string.Empty;

        float wwwLoadTime;
        float bundleLoadTime;

        LitJson.JsonData json = null;

        int retryCounter = 0;
        while (retryCounter < kConstants.GALVODEX_LOG_OPEN_EVENT_RETRY_COUNT)
        {
            sessionId = RenderPlayer.renderPlayer.GetSessionID();
            loginToken = RenderPlayer.renderPlayer.GetLoginToken();

            // With a token "abc" and scene "s1" this builds {"login_token":"abc","scene_id":"s1"}.
            // An empty token switches the first field to session_id.
            wwwUrlParams = "{" + ((!string.IsNullOrEmpty(loginToken)) ? "\"login_token\":\"" + loginToken : "\"session_id\":\"" + sessionId) + "\",\"scene_id\":\"" + kData.sceneId + "\"}";

            wwwLoadTime = RenderPlayer.renderPlayer.GetWwwLoadTime();
            bundleLoadTime = RenderPlayer.renderPlayer.GetBundleLoadTime();

            // Timings are added only when both are positive, by replacing the closing "\"}". With
            // 1.5 and 0.25 the body ends
            // ..."scene_id":"s1","download_time":1.5,"bundle_load_time":0.25}. InvariantCulture
            // keeps the decimal point a dot in every locale.
            if (wwwLoadTime > 0 && bundleLoadTime > 0)
                wwwUrlParams = wwwUrlParams.Replace("\"}", "\",\"download_time\":" + Convert.ToString(wwwLoadTime, CultureInfo.InvariantCulture) + ",\"bundle_load_time\":" + Convert.ToString(bundleLoadTime, CultureInfo.InvariantCulture) + "}");

            // The JSON is Base64-encoded and appended after '?' as the whole query string.
            www = k.downloadManager.CreateDownload(k.dataSource.GetAuthBaseUrl() + kConstants.GALVODEX_LOG_OPEN_EVENT_URL + "?" + kConverter.EncodeBase64(wwwUrlParams), false);
            yield return StartCoroutine(www.WaitForDownload());

            if (string.IsNullOrEmpty(www.error))
            {
                Debug.Log("\n******************************** LOG EVENT *******************************\nRequest:\n" + k.dataSource.GetAuthBaseUrl() + kConstants.GALVODEX_LOG_OPEN_EVENT_URL + "\n***************************************************************************\nResponse:\n" + www.text + "\n***************************************************************************\n");

                try
                {
                    json = JsonMapper.ToObject<LitJson.JsonData>(kJson.CleanJsonDataString(www.text));

                    if (kJson.JsonContainsKey(json, "access/reason"))
                        accessReason = kJson.JsonToString(kJson.JsonGetData(json, "access/reason"));

                    if (kJson.JsonContainsKey(json, "access/premium_type"))
                        premiumType = kJson.JsonToString(kJson.JsonGetData(json, "access/premium_type"));

                    // The loop ends early only when the reply has a ret key. A download error, a
                    // parse exception or a missing ret uses up one attempt and the request is sent
                    // again.
                    if (kJson.JsonContainsKey(json, "ret"))
                    {
                        response = kJson.JsonToBoolean(kJson.JsonGetData(json, "ret"));

                        break;
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log(ex);
                }
            }

            retryCounter++;
        }

        // An empty premium type becomes the literal "null", so the free-user branch below can
        // match users without any premium.
        if (kUtils.StringEmpty(premiumType))
            premiumType = "null";

        if (response)
        {
            // The big-screen dialogs are skipped for teacher and old premium types and for demo
            // access. Among the rest, a student type wins over the reason, and any other mix of
            // values shows no dialog.
            if (k.screen.HasBigScreen() && !kUtils.StringsEqual(premiumType, "teacher_premium") && !kUtils.StringsEqual(premiumType, "teacher_premium_pack") && !kUtils.StringsEqual(premiumType, "old_premium") && !kUtils.StringsEqual(premiumType, "old_premium_pack") && !kUtils.StringsEqual(accessReason, "demo"))
            {
                if (kUtils.StringsEqual(premiumType, "student_premium") || kUtils.StringsEqual(premiumType, "student_premium_pack"))
                {
                    k.windowDialogManager.ShowBigScreenStudentDialog();
                }
                else if (kUtils.StringsEqual(accessReason, "book_licence"))
                {
                    k.windowDialogManager.ShowBigScreenBookLicenceDialog();
                }
                else if (kUtils.StringsEqual(accessReason, "force") || kUtils.StringsEqual(accessReason, "session") || kUtils.StringsEqual(premiumType, "null"))
                {
                    k.windowDialogManager.ShowBigScreenFreeUserDialog();
                }
            }
        }
        else
        {
            Debug.Log("################################## NO RESPONSE - EXITING... ##################################");

            // Reached when no attempt produced a ret key, or ret was false.
            k.windowDialogManager.ShowAccessForbiddenDialog();

            // WaitForSeconds runs on scaled time, so the wait must come before timeScale is set to
            // 0 or it would never finish; it also gives the dialog a second to appear.
            yield return new WaitForSeconds(1.00f);

            Time.timeScale = 0;
        }

        yield break;
    }

    public virtual IEnumerator RequestOpenBundle(object[] _params)
    {
        // Element 1 is the scene id; the whole array is passed on unchanged to HasSceneAccess and
        // to the LoadBundle message.
        sceneId = (string)_params[1];

        yield return StartCoroutine(GetSceneAccess());

        if (HasSceneAccess(_params, SceneOpenMode.Default))
        {
            k.service.SendMessageToRenderPlayer("LoadBundle", _params);
        }
    }

    public virtual IEnumerator RequestOpenRelated(object[] _params)
    {
        // Element 0 must be a RelatedStruct; an optional element 1 gives a bundle path, and the
        // two-argument DoExecuteRelated is used only when that path is non-empty.
        RelatedStruct relatedData = (RelatedStruct)_params[0];
        string relatedBundlePath = string.Empty;

        if (UnityScript.Lang.Extensions.get_length(_params) > 1)
            relatedBundlePath = (string)_params[1];

        sceneId = relatedData.id;

        yield return StartCoroutine(GetSceneAccess());

        if (HasSceneAccess(_params, SceneOpenMode.Related))
        {
            if (kUtils.StringEmpty(relatedBundlePath))
                k.events.DoExecuteRelated(relatedData);
            else
                k.events.DoExecuteRelated(relatedData, relatedBundlePath);
        }

        yield break;
    }

    public virtual IEnumerator RequestOpen3DMenu(object[] _params)
    {
        // The 3D menu is checked under the fixed scene id "3dmenu".
        sceneId = "3dmenu";

        yield return StartCoroutine(GetSceneAccess());

        if (HasSceneAccess(_params, SceneOpenMode.Menu3D))
        {
            k.windowDialogManager.ShowNavigateToMenu3DDialog();
        }
    }

    public virtual IEnumerator RequestOpenFrom3DMenu(object[] _params)
    {
        string mainCategory = (string)_params[0];
        string subCategory = (string)_params[1];
        // Element 2 is the scene id; elements 0 and 1 must be strings or the casts throw.
        sceneId = (string)_params[2];

        yield return StartCoroutine(GetSceneAccess());

        if (HasSceneAccess(_params, SceneOpenMode.FromMenu3D))
        {
            // The event gets a one-element array whose element is null.
            k.events.DoCustomEvent("OnHasAccessToScene", new System.Object[1]);
        }
    }

    /// <summary>
    /// Waits for the loaded content's data service, then switches it to the player's preferable
    /// language.
    /// </summary>
    public virtual IEnumerator RequestLanguage()
    {
        // Polls once per frame and keeps waiting for as long as the data service is missing or
        // uninitialised.
        while (k.data == null || !k.data.IsInitialized())
            yield return null;
        k.data.SetLanguage(RenderPlayer.renderPlayer.GetPreferableLanguage());
    }

    /// <summary>
    /// Checks access to the scene of a load request (its lexikonID, else the last part of its
    /// bundleUrl) and, when it is granted, loads it through the player, telling it that this load's
    /// access is granted. When it is not, HasSceneAccess shows its dialog and nothing loads.
    /// </summary>
    public virtual IEnumerator RequestLoadFromMozajson(string _mozaJson)
    {
        LitJson.JsonData json = JsonMapper.ToObject(kJson.CleanJsonDataString(_mozaJson));
        string bundleUrl = kJson.JsonContainsKey(json, "bundleUrl") ? kJson.JsonToString(json["bundleUrl"]) : string.Empty;
        // Without lexikonID the id is the last path segment of bundleUrl: "a/b/scene42/" is
        // trimmed to "a/b/scene42", giving "scene42". A URL without '/' gives LastIndexOf -1, so
        // the whole string is used. An empty bundleUrl gives an empty id, GetSceneAccess then
        // sends nothing, and the check falls through to the dialogs.
        sceneId = kJson.JsonContainsKey(json, "lexikonID") ? kJson.JsonToString(json["lexikonID"]) : bundleUrl.TrimEnd('/').Substring(bundleUrl.TrimEnd('/').LastIndexOf('/') + 1);
        // Local copy of the id taken before GetSceneAccess strips any '#' part from the shared
        // field and before another request can overwrite it, so the dialogs receive the id as it
        // was read.
        string openedSceneId = sceneId;

        yield return StartCoroutine(GetSceneAccess());

        if (HasSceneAccess(new object[] { bundleUrl, openedSceneId }, SceneOpenMode.Default))
            yield return StartCoroutine(RenderPlayer.renderPlayer.LoadBundleFromTelriLia(_mozaJson, true));
    }

    /// <summary>
    /// Only returns true when the data is valid and the reason is neither force nor session, or is
    /// one of them with a remaining count that is neither positive nor zero. Every other case shows
    /// a dialog and returns false, and _params goes to the dialogs that can retry the open.
    /// </summary>
    public virtual bool HasSceneAccess(object[] _params, SceneOpenMode _sceneOpenMode)
    {
        if (galvoDexSceneAccessData != null)
        {
            if (galvoDexSceneAccessData.valid)
            {
                // Limited (force/session) access with views left: the caller does not open
                // directly; the premium-content dialog gets _params and the open mode so it can go
                // on with the open itself.
                if ((kUtils.StringsEqual(galvoDexSceneAccessData.accessReason, "force") || kUtils.StringsEqual(galvoDexSceneAccessData.accessReason, "session")) && galvoDexSceneAccessData.limitRemaining > 0)
                {
                    k.windowDialogManager.ShowGalvodexOpenPremiumContentDialog(_params, galvoDexSceneAccessData.limitRemaining, galvoDexSceneAccessData.shopUrl, _sceneOpenMode, galvoDexSceneAccessData.lexikon_id);
                }
                else if ((kUtils.StringsEqual(galvoDexSceneAccessData.accessReason, "force") || kUtils.StringsEqual(galvoDexSceneAccessData.accessReason, "session")) && galvoDexSceneAccessData.limitRemaining == 0)
                {
                    k.windowDialogManager.ShowGalvodexFreeLimitReachedDialog(galvoDexSceneAccessData.limitResetDate, galvoDexSceneAccessData.shopUrl, galvoDexSceneAccessData.lexikon_id);
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // Invalid data shows the limit dialog for a reached demo limit or an exhausted
                // force/session limit, and the register dialog otherwise, which includes a failed
                // request that left the fresh data untouched.
                if (kUtils.StringsEqual(galvoDexSceneAccessData.accessReason, "demo_limit_reached") || ((kUtils.StringsEqual(galvoDexSceneAccessData.accessReason, "force") || kUtils.StringsEqual(galvoDexSceneAccessData.accessReason, "session")) && galvoDexSceneAccessData.limitRemaining == 0))
                {
                    k.windowDialogManager.ShowGalvodexFreeLimitReachedDialog(galvoDexSceneAccessData.limitResetDate, galvoDexSceneAccessData.shopUrl, galvoDexSceneAccessData.lexikon_id);
                }
                else
                {
                    k.windowDialogManager.ShowGalvodexRegisterNewAccountDialog(_params, _sceneOpenMode, galvoDexSceneAccessData.lexikon_id);
                }
            }
        }

        return false;
    }

    public virtual IEnumerator GetSceneAccess()
    {
        LitJson.JsonData json = null;

        // Reset first so a failed or partial request never leaves the previous scene's answer
        // behind for HasSceneAccess.
        galvoDexSceneAccessData = new GalvoDexSceneAccessDataStruct();

        // Anything from the first '#' on is dropped, so "scene7#part" is queried as "scene7".
        sceneId = sceneId.Split('#')[0];

        if (sceneId != null && !kUtils.StringEmpty(sceneId))
        {
            // Only the login token is refreshed here; the session id is sent as stored.
            loginToken = RenderPlayer.renderPlayer.GetLoginToken();

            DownloadStruct lexikonWWW = k.downloadManager.CreateDownload(k.dataSource.GetAuthBaseUrl() + kConstants.GALVODEX_SCENE_ACCESS_API_URL + "?" + kConverter.EncodeBase64("{" + ((!string.IsNullOrEmpty(loginToken)) ? "\"login_token\":\"" + loginToken : "\"session_id\":\"" + sessionId) + "\",\"scene_id\":\"" + sceneId + "\"}"), false);
            yield return StartCoroutine(lexikonWWW.WaitForDownload());

            if(string.IsNullOrEmpty(lexikonWWW.error))
            {
                Debug.Log("\n********************************* OPEN 3D *********************************\nRequest:\n" + k.dataSource.GetAuthBaseUrl() + kConstants.GALVODEX_SCENE_ACCESS_API_URL + "\n***************************************************************************\nResponse:\n" + lexikonWWW.text + "\n***************************************************************************\n");

                try
                {
                    json = JsonMapper.ToObject<LitJson.JsonData>(kJson.CleanJsonDataString(lexikonWWW.text));

                    // Each field is set only when its key is present, so absent keys keep the
                    // fresh object's defaults. An exception part-way through keeps the fields
                    // already parsed and leaves the rest at their defaults.
                    if (kJson.JsonContainsKey(json, "valid"))
                        galvoDexSceneAccessData.valid = kJson.JsonToBoolean(kJson.JsonGetData(json, "valid"));

                    if (kJson.JsonContainsKey(json, "access/show_dialog"))
                        galvoDexSceneAccessData.showDialog = kJson.JsonToBoolean(kJson.JsonGetData(json, "access/show_dialog"));

                    if (kJson.JsonContainsKey(json, "access/reason"))
                        galvoDexSceneAccessData.accessReason = kJson.JsonToString(kJson.JsonGetData(json, "access/reason"));

                    if (kJson.JsonContainsKey(json, "weekly_limit/remaining"))
                        galvoDexSceneAccessData.limitRemaining = kJson.JsonToInt(kJson.JsonGetData(json, "weekly_limit/remaining"));

                    if (kJson.JsonContainsKey(json, "weekly_limit/reset_date"))
                        galvoDexSceneAccessData.limitResetDate = kJson.JsonToString(kJson.JsonGetData(json, "weekly_limit/reset_date"));

                    if (kJson.JsonContainsKey(json, "weekly_limit/shop_link"))
                        galvoDexSceneAccessData.shopUrl = kJson.JsonToString(kJson.JsonGetData(json, "weekly_limit/shop_link"));

                    if (kJson.JsonContainsKey(json, "username"))
                        galvoDexSceneAccessData.username = kJson.JsonToString(kJson.JsonGetData(json, "username"));

                    if (kJson.JsonContainsKey(json, "lexikon_id"))
                        galvoDexSceneAccessData.lexikon_id = kJson.JsonToString(kJson.JsonGetData(json, "lexikon_id"));
                }
                catch (Exception ex)
                {
                    Debug.Log(ex);
                }
            }
            else
            {
                Debug.Log("Hiba történt a hozzáférési adatok letöltése közben.");
            }
        }

        yield break;
    }

    //######################################################################
    // MESSAGES ############################################################
    //######################################################################

    public virtual void OnReady()
    {
        // The open event is logged only outside telrilia, with the API enabled and offline mode
        // off.
        if (!kGlobals.telrilia && useGalvodexApi && !kGlobals.offlineModeActive) StartCoroutine(LogOpenEvent());
    }
}
