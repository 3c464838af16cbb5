/*
 * Shows a localized "load failed" dialog once a bundle fails to load. ShowError sets the error id
 * and language, then activates the object. Its OnEnable starts a setup coroutine that loads a
 * blank scene additively, applies database init overrides with a language setting, and initializes
 * services. The setup then raises a flag, and Update polls it each frame until the window dialog
 * manager is initialized. It then starts the show coroutine, which either opens the proxy window
 * or fills the dialog text and shows it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

[Serializable]
public class RenderPlayerBundleLoadFailed : MonoBehaviour
{
    public string           errorId;
    public string           errorMessage;
    public string           blankAssetSceneName = "BlankAssetScene";
    public TextAsset        dbinit;

    /// <summary>
    /// Set by the setup coroutine and cleared by the show coroutine, handing control from setup to
    /// Update.
    /// </summary>
    private bool            showLoadFailedDialog;
    private string          language = "en";
    private bool            showDetails;
    private WindowProxySettings windowProxy;

    public virtual void OnEnable()
    {
        // The lookup may find nothing, so later code tests windowProxy before using it.
        if (!(windowProxy))
            windowProxy = (WindowProxySettings) FindObjectOfType(typeof(WindowProxySettings));

        if (!showLoadFailedDialog)
            StartCoroutine_Auto(ShowLoadFailedDialogSetup());
    }

    public virtual void Update()
    {
        // The show coroutine clears the flag before its first yield, so only one show starts per
        // setup even though Update runs every frame.
        if (showLoadFailedDialog && k.windowDialogManager && k.windowDialogManager.initialized)
            StartCoroutine_Auto(ShowLoadFailedDialogShow());
    }

    public virtual void ShowDetails(bool _enabled)
    {
        showDetails = _enabled;
        // Rebuilds the dialog straight away rather than waiting for the flag.
        StartCoroutine_Auto(ShowLoadFailedDialogShow());
    }

    public virtual void ToggleDetails()
    {
        showDetails = !showDetails;
        StartCoroutine_Auto(ShowLoadFailedDialogShow());
    }

    public virtual IEnumerator ShowLoadFailedDialogSetup()
    {
        yield return new WaitForSeconds(0.5f);
        showLoadFailedDialog = true;
        Application.LoadLevelAdditive(blankAssetSceneName);

        // wait for the scene to load
        yield return new WaitForSeconds(0.1f);

        // apply the database init overrides and add the language setting
        RenderPlayer.renderPlayer.AddDBInitOverrides();

        if (k.dbinitData != null)
            k.dbinitData.additiveDbInitStrings = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), k.dbinitData.additiveDbInitStrings, new string[] {"{\"settings\":{\"language\":\"" + language + "\"}}"});

        // initialize services
        if (k.service != null)
            k.service.Initialize();
    }

    public virtual IEnumerator ShowLoadFailedDialogShow()
    {
        showLoadFailedDialog = false;
        yield return new WaitForSeconds(0.5f);

        JsonData service = kData.language.service;

        // Guarantees the message key exists before the assignment below writes to it.
        if (!((IDictionary) service["windows"]["loadFailedDialog"]).Contains(kConstants.WDIALOG_DIALOGMSG))
            ((IDictionary) service["windows"]["loadFailedDialog"]).Add(kConstants.WDIALOG_DIALOGMSG, string.Empty);

        if (string.IsNullOrEmpty(errorId))
            errorId = "errorUnknown";

        RenderSharp.Debug.Log("ShowLoadFailedDialogShow - errorId: " + errorId);

        // Proxy authentication failures open the proxy window only when one was found; a not-found
        // error is also routed there, when one was found, whenever downloads go through a proxy,
        // since a bad proxy can surface as a missing file.
        if ((kUtils.StringsEqual(errorId, "errorProxyAuthenticationRequired") && windowProxy) || (RenderPlayer.downloadManager.useProxy && kUtils.StringsEqual(errorId, "errorNotFound") && windowProxy))
            windowProxy.Show();
        else
        {
            // For errorNotFound with showDetails on and errorMessage "timeout", the text is the
            // plugin message followed by a newline and "timeout". Otherwise only the plugin
            // message is shown.
            service["windows"]["loadFailedDialog"][kConstants.WDIALOG_DIALOGMSG] = service["pluginMessages"][errorId] + (!string.IsNullOrEmpty(errorMessage.Trim()) && showDetails ? "\n" + errorMessage : string.Empty);
            k.windowDialogManager.ShowLoadFailedDialog();
        }
    }

    public virtual void RemoveJsonDictionaryKey(JsonData dictionary, string key)
    {
        ((IDictionary) dictionary).Remove(key);
    }

    public virtual void SetErrorMessage(string _errorMessage)
    {
        errorMessage = _errorMessage;
    }

    /// <summary>
    /// Activation runs OnEnable, which starts the setup sequence.
    /// </summary>
    public virtual void ShowError(string errorId)
    {
        language = "en";
        this.errorId = errorId;
        gameObject.SetActive(true);
    }

    public virtual void ShowError(string errorId, string lang)
    {
        // An empty lang falls back to "en".
        language = !kUtils.StringEmpty(lang) ? lang : "en";
        this.errorId = errorId;
        gameObject.SetActive(true);
    }
}
