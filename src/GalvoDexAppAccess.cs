/*
 * Asks a server whether a 3D scene may be played, then either queues the scene to play or shows a
 * dialog explaining the access result. CheckSceneAccessForGalvodexApp drives the flow:
 * GetSceneAccess fills galvoDexSceneAccessData from the JSON reply, and EvaluateAccess reads it to
 * pick a path through OnInvalidAccess and ShowDialog, then resets it. Dialogs that need the scene
 * later store it in waitingContainer, and the three button callbacks consume it, clear it and
 * re-enable every play button. checkingInProgress blocks overlapping checks. The QR path fills a
 * separate field and never evaluates it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using LitJson;
using RenderSharp;
using Debug = RenderSharp.Debug;

/// <summary>
/// Keeps per-request access state between the fetch, the evaluation and the later dialog button
/// callbacks, so those calls must happen in that order on one instance.
/// </summary>
[Serializable]
public class GalvoDexAppAccess : MonoBehaviour {

    #region Variables

    /// <summary>
    /// Access result for the current play click: replaced before each fetch and again after each
    /// evaluation, so EvaluateAccess and the dialog texts in ShowDialog must read it in between.
    /// </summary>
    private GalvoDexSceneAccessDataStruct galvoDexSceneAccessData = new GalvoDexSceneAccessDataStruct();

    private string lexikonId = string.Empty;

    private string loginToken = string.Empty;

    private string sessionId = string.Empty;

    private bool useGalvodexApi = true;

    private GalvoDexAppController appController;

    /// <summary>
    /// Name of the last dialog chosen; CheckSceneAccessForGalvodexApp uses it with the absence of a
    /// "Dialog" object to detect that a shown dialog was closed.
    /// </summary>
    private string currentDialog = string.Empty;

    /// <summary>
    /// Scene held while a dialog is open; set by ShowDialog for the SessionFree and Registration
    /// dialogs and cleared by every callback.
    /// </summary>
    public GalvoDex3DContainer waitingContainer;

    /// <summary>
    /// Re-entry guard so a second play click does not start a second fetch while one is being
    /// handled.
    /// </summary>
    private bool checkingInProgress;

    /// <summary>
    /// Result of the QR access check, kept apart from galvoDexSceneAccessData so a QR lookup cannot
    /// change what a pending play click evaluates.
    /// </summary>
    public GalvoDexSceneAccessDataStruct galvoDexSceneAccessDataQR;
    #endregion

    // Use this for initialization
    public virtual void Start () {
        // FindObjectOfType returns null when no such component is in the scene.
        appController = (GalvoDexAppController) FindObjectOfType( typeof( GalvoDexAppController ) );
    }

    // Update is called once per frame
    public virtual void Update () {

    }

    /// <summary>
    /// Runs a full check for one container: fetch, hide any "Play" loading panel, then evaluate.
    /// Each step is awaited as a nested coroutine, so evaluation always sees the finished response.
    /// </summary>
    public virtual IEnumerator CheckSceneAccessForGalvodexApp(GalvoDex3DContainer _container) {

        // Replaced on every call, even when the check is skipped; only RegistrationCallback later
        // sets a real scene here.
        app.login.containerToPlay = new GalvoDex3DContainer ();

        if (!checkingInProgress) {
            checkingInProgress = true;

            // Read before any yield, so the id is the one the container held when the click
            // happened.
            string sceneId = _container.sceneId;
            //Get access for scene
            yield return StartCoroutine(GetSceneAccess (sceneId));
            //Evaluate access

            if (app.manager.IsLoading ("Play")) {
                // The loading indicator is switched off and its panel awaited first so any dialog
                // opened by the evaluation is not covered by it.
                app.manager.SetLoading (false, "Play");
                yield return StartCoroutine (app.loading.WaitForLoadingPanel ());
            }

            yield return StartCoroutine(EvaluateAccess(_container));



            // Reached only after EvaluateAccess finishes, so the guard stays set for the whole
            // fetch and evaluation.
            checkingInProgress = false;
        } else {
            Debug.Log ("Already checking");
            if (checkingInProgress) {
                // Recovery for a stuck guard: if a dialog was chosen earlier but no "Dialog"
                // object exists any more, the flag is cleared so the next click can start a check.
                if (GameObject.Find ("Dialog") == null && currentDialog != string.Empty) {
                    checkingInProgress = false;
                }
            }
        }
    }


    /// <summary>
    /// Evaluates the access based on the reponse of the access getter request
    /// and either opens the scene in a player window or opens a dialog box on
    /// the user interface.
    /// </summary>
    /// <param name="_container">Container.</param>
    public virtual IEnumerator EvaluateAccess(GalvoDex3DContainer _container) {
        // Open the scene in the player window
        if (galvoDexSceneAccessData != null) {
            // Decision table, traced: valid with reason "force" gives SessionFree; valid "session"
            // with a remaining limit above 0 and a username gives SessionFree; valid "session"
            // with 0 remaining gives SessionLimitReached; any other valid reply is queued to play.
            // For example valid, "session", remaining 2 and an empty username matches neither free
            // case nor the 0 check, so it reaches "Open".
            if (galvoDexSceneAccessData.valid) {
                if (kUtils.StringsEqual( galvoDexSceneAccessData.accessReason, "force" )) {
                    // Open the free dialog without further ado
                    currentDialog = "SessionFree";
                    ShowDialog ("SessionFree", _container);
                } else if (kUtils.StringsEqual( galvoDexSceneAccessData.accessReason, "session" ) && galvoDexSceneAccessData.limitRemaining > 0 && !String.IsNullOrEmpty(galvoDexSceneAccessData.username)) {
                    // Open the free dialog without further ado
                    currentDialog = "SessionFree";
                    ShowDialog ("SessionFree", _container);
                } else {
                    // Reached for a valid reply that matched neither free case, so the play queue
                    // is bypassed only when the session limit is exactly 0.
                    if (kUtils.StringsEqual( galvoDexSceneAccessData.accessReason, "session" ) && galvoDexSceneAccessData.limitRemaining == 0) {
                        StartCoroutine(OnInvalidAccess ("SessionLimitReached", _container));
                    } else {
                        // "Open" adds the container to the play queue without showing a dialog, so
                        // the guard is released at once.
                        currentDialog = "Open";
                        checkingInProgress = false;
                        ShowDialog("Open", _container);
                    }
                }
            } else if (!galvoDexSceneAccessData.valid) {
                // Open the dialog box describing the reason of invalid access
                if (kUtils.StringsEqual( galvoDexSceneAccessData.accessReason, "demo_limit_reached" ) || (kUtils.StringsEqual( galvoDexSceneAccessData.accessReason, "session" ) && galvoDexSceneAccessData.limitRemaining == 0)) {
                    // An invalid reply counts as a limit hit for reason "demo_limit_reached" or a
                    // "session" reason with 0 remaining; every other invalid reason asks the user
                    // to register.
                    StartCoroutine(OnInvalidAccess ("SessionLimitReached", _container));
                } else {
                    StartCoroutine(OnInvalidAccess ("Registration", _container));
                }
            }
        } else {
            // With no access data there is no "Error" branch in ShowDialog, so this only logs
            // there.
            ShowDialog("Error", _container);
        }

        /* Reset the galvoDexSceneAccessData */
        galvoDexSceneAccessData = new GalvoDexSceneAccessDataStruct();

        // Yields once so callers can await this method; the reset above has already run.
        yield return null;
    }

    /// <summary>
    /// When a user is logged in and the keyword is not the configured limit response, the login is
    /// reset and the Login panel opened instead of a dialog. In every other case the dialog is
    /// shown directly; because that path has no yield before ShowDialog, it runs inside the
    /// StartCoroutine call and still sees the access data before EvaluateAccess resets it.
    /// </summary>
    private IEnumerator OnInvalidAccess(string keyword, GalvoDex3DContainer container) {
        if (app.login.IsLoggedIn ()) {

            if (keyword != app.session_limit_reached_response) {
                Debug.Log ("RESET: " + keyword);

                // The panel change waits until the login reset completes.
                yield return StartCoroutine (app.login.ResetLogin ());
                app.panels.PanelTransitionByName ("Login");
            } else {
                currentDialog = keyword;
                ShowDialog(keyword, container);
            }
        } else {
            currentDialog = keyword;
            ShowDialog(keyword, container);
        }
    }

    /// <summary>
    /// Builds the buttons and message for one dialog key. An empty key does nothing and an unknown
    /// key only logs. The message strings join a text key, a placeholder and a value with '&amp;'.
    /// </summary>
    private void ShowDialog(string action, GalvoDex3DContainer _container) {
        if (action != string.Empty) {
            // Starts empty and is grown with UnionArrays, so the button order is the order of the
            // calls below.
            DialogBoxButton[] dialogButtons = new DialogBoxButton[0];

            if (action == "SessionFree") {
                // Kept for the button callback, which opens or pays for this scene after the user
                // answers.
                waitingContainer = _container;

                // Without subscriptions the positive button is replaced by a neutral back button,
                // so SessionFreeCallback does nothing for it beyond clearing state.
                if ( app.manager.isSubscriptionAllowed ) {
                    dialogButtons = UnionArrays (dialogButtons, new DialogBoxButton[]{new DialogBoxButton ("dialog_session_free_yes", "Session Free Yes", ButtonValue.positive)});
                    dialogButtons = UnionArrays (dialogButtons, new DialogBoxButton[]{new DialogBoxButton ("dialog_session_free_no", "Session Free No", ButtonValue.negative)});
                } else {
                    dialogButtons = UnionArrays (dialogButtons, new DialogBoxButton[]{new DialogBoxButton ("sandwich_go_back", "Session Free Back", ButtonValue.neutral)});
                    dialogButtons = UnionArrays (dialogButtons, new DialogBoxButton[]{new DialogBoxButton ("dialog_session_free_no", "Session Free No", ButtonValue.negative)});
                }

                if (RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Ios) {
                    // With limitRemaining 3 the message string ends in "&%remainingSceneNum%&3";
                    // the count is read here before EvaluateAccess resets the data.
                    GalvoDexAppDialog.CreateDialog ("SessionFree", "dialog_session_free_title", "ios_free_open&%remainingSceneNum%&" + galvoDexSceneAccessData.limitRemaining.ToString (), DialogStyle.elnono, dialogButtons, false);
                } else {
                    GalvoDexAppDialog.CreateDialog ("SessionFree", "dialog_session_free_title", "dialog_session_free_dialog&%remainingSceneNum%&" + galvoDexSceneAccessData.limitRemaining.ToString (), DialogStyle.elnono, dialogButtons, false);
                }
            } else if (action == "SessionLimitReached") {

                // Only one button is added in either branch, and SessionLimitReachedCallback acts
                // only on the positive one.
                if ( app.manager.isSubscriptionAllowed ) {
                    dialogButtons = UnionArrays (dialogButtons, new DialogBoxButton[]{new DialogBoxButton ("dialog_limit_yes", "Dialog Limit Yes", ButtonValue.positive)});
                } else {
                    dialogButtons = UnionArrays (dialogButtons, new DialogBoxButton[]{new DialogBoxButton ("sandwich_go_back", "Dialog Limit Back", ButtonValue.neutral)});
                }

                if (RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Ios) {
                    // Removes the "00:00:00" text from the reset date string, so a value carrying
                    // a midnight time shows only its date part.
                    GalvoDexAppDialog.CreateDialog ("SessionLimitReached", "dialog_limit_title", "ios_limit_reached_dialog&%limitResetDate%&" + galvoDexSceneAccessData.limitResetDate.ToString ().Replace("00:00:00", string.Empty), DialogStyle.elnono, dialogButtons, false);
                } else {
                    GalvoDexAppDialog.CreateDialog ("SessionLimitReached", "dialog_limit_title", "dialog_limit_dialog&%limitResetDate%&" + galvoDexSceneAccessData.limitResetDate.ToString ().Replace("00:00:00", string.Empty), DialogStyle.elnono, dialogButtons, false);
                }

            } else if (action == "Open") {
                // Appends rather than replaces, so scenes already queued keep their place ahead of
                // this one.
                app.manager.playQueue = UnionArrays (app.manager.playQueue, new GalvoDex3DContainer[]{_container});
            } else if (action == "Registration") {
                // RegistrationCallback passes this container to the login flow so the scene can be
                // played after signing in.
                waitingContainer = _container;

                dialogButtons = UnionArrays (dialogButtons, new DialogBoxButton[]{new DialogBoxButton ("dialog_registration_yes", "Registration Yes", ButtonValue.positive)});
                dialogButtons = UnionArrays (dialogButtons, new DialogBoxButton[]{new DialogBoxButton ("dialog_registration_no", "Registration No", ButtonValue.negative)});

                if (RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Ios) {
                    GalvoDexAppDialog.CreateDialog ("Registration", "dialog_registration_title", "ios_register_new_account", DialogStyle.elnono, dialogButtons, false);
                } else {
                    GalvoDexAppDialog.CreateDialog ("Registration", "dialog_registration_title", "dialog_registration_dialog", DialogStyle.elnono, dialogButtons, false);
                }


            } else {
                Debug.Log ("Error");
            }
        }
    }

    /// <summary>
    /// Returns a new array with all of first followed by all of second; duplicates are kept and
    /// neither input is changed. Lengths 2 and 1 give a length-3 result with second's item at index
    /// 2.
    /// </summary>
    private static T[] UnionArrays<T>(T[] first, T[] second) {
        T[] result = new T[first.Length + second.Length];
        first.CopyTo (result, 0);
        second.CopyTo (result, first.Length);
        return result;
    }

    /// <summary>
    /// Gets the scene access for the galvodex app.
    /// </summary>
    /// <returns>The scene access.</returns>
    /// <param name="sceneId">Scene identifier.</param>
    public virtual IEnumerator GetSceneAccess(string sceneId) {

        // Check the session id and get a new one if needed
        if (app.manager.GetSessionID () == string.Empty) {
            Debug.Log ("Setting session id from renderplayer");
            // Falls back to the render player's session id only when the manager has none, so an
            // existing id is never overwritten.
            app.manager.SetSessionID (RenderPlayer.renderPlayer.GetSessionID ());
        }

        string baseURL = app.server.CreateUrl ();

        //Declare request variables
        /* Reset the galvoDexSceneAccessData */
        JsonData json = null;
        // Cleared before the request, so a null or empty scene id, a download error or a parse
        // failure all leave a fresh default object rather than the previous scene's result. The
        // query string is the Base64 of a JSON object holding the session id and scene id.
        galvoDexSceneAccessData = new GalvoDexSceneAccessDataStruct();

        //Format the Scene Access url
        if (sceneId != null && !kUtils.StringEmpty(sceneId)) {
            /* Start Request */
            DownloadStruct lexikonWWW = RenderPlayer.downloadManager.CreateDownload( baseURL + kConstants.GALVODEX_SCENE_ACCESS_API_URL + "?" + kConverter.EncodeBase64( (string)("{\"session_id\":\"" + app.manager.GetSessionID() + "\",\"scene_id\":\"" + sceneId + "\"}" ) ), false );

            /*Post a GET http request using the www object */
            yield return StartCoroutine (lexikonWWW.WaitForDownload ());

            //Get JsonData from text response
            if (string.IsNullOrEmpty(lexikonWWW.error)) {
                Debug.Log (
                    "\n********************************* OPEN 3D *********************************\n" +
                    "Request:\n" +
                    baseURL + kConstants.GALVODEX_SCENE_ACCESS_API_URL +
                    "\n***************************************************************************\n" +
                    "Response:\n" +
                    lexikonWWW.text +
                    "\n***************************************************************************\n"
                );
                // Each field below is set only when its key is present; keys with '/' address
                // nested values. An exception stops parsing and leaves the fields set so far in
                // place.
                try {
                    json = JsonMapper.ToObject<JsonData> (kJson.CleanJsonDataString(lexikonWWW.text));

                    if (kJson.JsonContainsKey (json, "valid")) galvoDexSceneAccessData.valid = kJson.JsonToBoolean (kJson.JsonGetData (json, "valid"));                                                            // Scene access valid
                    if (kJson.JsonContainsKey (json, "access/show_dialog")) galvoDexSceneAccessData.showDialog = kJson.JsonToBoolean (kJson.JsonGetData (json, "access/show_dialog"));                    // Should show dialog box
                    if (kJson.JsonContainsKey (json, "access/reason")) galvoDexSceneAccessData.accessReason = kJson.JsonToString (kJson.JsonGetData (json, "access/reason"));								// Access reason
                    if (kJson.JsonContainsKey (json, "weekly_limit/remaining")) galvoDexSceneAccessData.limitRemaining = kJson.JsonToInt (kJson.JsonGetData (json, "weekly_limit/remaining"));				// Weekly limit remaining
                    if (kJson.JsonContainsKey (json, "weekly_limit/reset_date")) galvoDexSceneAccessData.limitResetDate = kJson.JsonToString (kJson.JsonGetData (json, "weekly_limit/reset_date"));			// Weekly limit reset date
                    if (kJson.JsonContainsKey (json, "weekly_limit/shop_link")) galvoDexSceneAccessData.shopUrl = kJson.JsonToString (kJson.JsonGetData (json, "weekly_limit/shop_link"));					// Weekly limit shop URL
                    if (kJson.JsonContainsKey (json, "username")) galvoDexSceneAccessData.username = kJson.JsonToString (kJson.JsonGetData (json, "username"));												// Username of the logged in user

                } catch (Exception e) {
                    // The exception is logged and not rethrown, so the caller cannot tell a failed
                    // parse from a reply that lacked fields.
                    Debug.Log (e);
                }

            } else {
                // A download error is only logged; the default access data then drives the
                // evaluation.
                Debug.Log ("Hiba történt a hozzáférési adatok letöltése közben.");
            }
            /* Finish Request */
        }
    }

    /// <summary>
    /// Looks up a text by category and id in the language service data and returns it, or an empty
    /// string when the path is missing or the value is empty.
    /// </summary>
    public virtual string GetLang(string textId, string catId) {
        //Search text string using the language id
        string text = string.Empty;
        // The nested path "catId/textId" is checked first so the two-level index below does not
        // run on a missing entry.
        if (kJson.JsonContainsKey (kData.language.service, catId + "/" + textId)) text = kJson.JsonToString (kData.language.service [catId] [textId]);                         // Language Text

        if (text != string.Empty) {
            //Return the text string
            return text;
        } else {
            Debug.Log ("Language set fail:" + textId);
            return text;
        }
    }

    /// <summary>
    /// Positive opens the payment web view for the waiting scene; negative polls every 0.3 seconds
    /// until no dialog is active, then opens the scene. Any other value only clears state.
    /// </summary>
    public virtual IEnumerator SessionFreeCallback(ButtonValue buttonValue) {
        if (buttonValue == ButtonValue.positive) {
            app.webview.ShowWebViewPayPal (waitingContainer);
        } else if (buttonValue == ButtonValue.negative) {
            if (waitingContainer != null) {								// Open 3D Scene
                // Waits for the dialog to be gone before opening the scene.
                while (GalvoDexAppDialog.activateDialog != null) {
                    yield return new WaitForSeconds (0.3f);
                }
                app.manager.OnClick3DSceneId (waitingContainer);
            }
        }

        // Runs after the wait loop, so waitingContainer stays set until the scene has been opened.
        waitingContainer = null;

        // Play buttons are re-enabled whatever the user chose.
        EnablePlayButtons ();
    }

    /// <summary>
    /// Only the positive button acts; every answer clears the waiting scene and re-enables play.
    /// </summary>
    public virtual void SessionLimitReachedCallback(ButtonValue buttonValue) {
        if (buttonValue == ButtonValue.positive) {
            app.webview.ShowWebViewPayPal (waitingContainer);
        }

        waitingContainer = null;

        EnablePlayButtons ();
    }

    public virtual void RegistrationCallback(ButtonValue buttonValue) {
        if (buttonValue == ButtonValue.positive) {
            // The scene is handed to the login flow before waitingContainer is cleared below.
            app.login.containerToPlay = waitingContainer;
            //Open the login panel
            app.panels.PanelTransitionByName("Login", true);
            //Show the keyboard for user interaction
            app.login.showKeyboard = true;
        } else if (buttonValue == ButtonValue.negative) {
            //Open the register panel
            app.panels.PanelTransitionByName("Register", true);
            //Show the keyboard for user interaction
            app.register.showKeyboard = true;
        }

        // Clearing here means a later callback cannot act on this scene again.
        waitingContainer = null;

        EnablePlayButtons ();
    }

    /// <summary>
    /// Makes the play button of every project object interactable again, caching a missing play
    /// reference on the project.
    /// </summary>
    private void EnablePlayButtons() {
        GalvoDexAppProject[] galvoDexAppProjects = ((GalvoDexAppProject[])FindObjectsOfType( typeof(GalvoDexAppProject) ));
        for (int i = 0; i < galvoDexAppProjects.Length; i++) {
            // Unity's object truthiness skips destroyed objects; the first branch needs the
            // project, its play object and a Button on that object's parent.
            if (galvoDexAppProjects [i] && galvoDexAppProjects [i].play && galvoDexAppProjects [i].play.transform.parent.GetComponent<Button> ()) {
                galvoDexAppProjects [i].play.transform.parent.GetComponent<Button> ().interactable = true;
            } else if (galvoDexAppProjects [i]) {
                // The play object is looked up by the child name "PlayButton" and stored on the
                // project, so later calls take the first branch.
                galvoDexAppProjects [i].play = m3DStatic.FindObject (galvoDexAppProjects [i].gameObject, "PlayButton");
                galvoDexAppProjects [i].play.transform.parent.GetComponent<Button> ().interactable = true;
            }
        }
    }

    /// <summary>
    /// Fills galvoDexSceneAccessDataQR instead of the data used for play clicks. It does not
    /// evaluate the result or show any dialog.
    /// </summary>
    public virtual IEnumerator CheckSceneAccesQR(string sceneID) {
        // Only fetches; callers read galvoDexSceneAccessDataQR after awaiting this.
        yield return StartCoroutine(GetSceneAccessQR (sceneID));
    }

    /// <summary>
    /// Same request and parsing as GetSceneAccess, but it writes only galvoDexSceneAccessDataQR and
    /// does not set the session id when the manager has none.
    /// </summary>
    private IEnumerator GetSceneAccessQR(string sceneID) {
        string baseURL = app.server.CreateUrl ();

        //Declare request variables
        /* Reset the galvoDexSceneAccessDataQR */
        JsonData json = null;
        // Reset before the request, so an empty id or a failed download leaves default QR data.
        galvoDexSceneAccessDataQR = new GalvoDexSceneAccessDataStruct();

        //Format the Scene Access url
        if (sceneID != null && !kUtils.StringEmpty(sceneID)) {
            /* Start Request */
            DownloadStruct lexikonWWW = RenderPlayer.downloadManager.CreateDownload( baseURL + kConstants.GALVODEX_SCENE_ACCESS_API_URL + "?" + kConverter.EncodeBase64( (string)("{\"session_id\":\"" + app.manager.GetSessionID() + "\",\"scene_id\":\"" + sceneID + "\"}" ) ), false );

            /*Post a GET http request using the www object */
            yield return StartCoroutine (lexikonWWW.WaitForDownload ());

            //Get JsonData from text response
            if (string.IsNullOrEmpty(lexikonWWW.error)) {
                Debug.Log (
                    "\n********************************* OPEN 3D *********************************\n" +
                    "Request:\n" +
                    baseURL + kConstants.GALVODEX_SCENE_ACCESS_API_URL + "?" + kConverter.EncodeBase64( (string)("{\"session_id\":\"" + sessionId + "\",\"scene_id\":\"" + sceneID + "\"}" ) ) +
                    "\n***************************************************************************\n" +
                    "Response:\n" +
                    lexikonWWW.text +
                    "\n***************************************************************************\n"
                );
                try {
                    // Each field is taken only when its key is present; a parse exception keeps
                    // the fields already set.
                    json = JsonMapper.ToObject<JsonData> (kJson.CleanJsonDataString(lexikonWWW.text));

                    if (kJson.JsonContainsKey (json, "valid")) galvoDexSceneAccessDataQR.valid = kJson.JsonToBoolean (kJson.JsonGetData (json, "valid"));                                                            // Scene access valid
                    if (kJson.JsonContainsKey (json, "access/show_dialog")) galvoDexSceneAccessDataQR.showDialog = kJson.JsonToBoolean (kJson.JsonGetData (json, "access/show_dialog"));                    // Should show dialog box
                    if (kJson.JsonContainsKey (json, "access/reason")) galvoDexSceneAccessDataQR.accessReason = kJson.JsonToString (kJson.JsonGetData (json, "access/reason"));								// Access reason
                    if (kJson.JsonContainsKey (json, "weekly_limit/remaining")) galvoDexSceneAccessDataQR.limitRemaining = kJson.JsonToInt (kJson.JsonGetData (json, "weekly_limit/remaining"));				// Weekly limit remaining
                    if (kJson.JsonContainsKey (json, "weekly_limit/reset_date")) galvoDexSceneAccessDataQR.limitResetDate = kJson.JsonToString (kJson.JsonGetData (json, "weekly_limit/reset_date"));			// Weekly limit reset date
                    if (kJson.JsonContainsKey (json, "weekly_limit/shop_link")) galvoDexSceneAccessDataQR.shopUrl = kJson.JsonToString (kJson.JsonGetData (json, "weekly_limit/shop_link"));					// Weekly limit shop URL
                    if (kJson.JsonContainsKey (json, "username")) galvoDexSceneAccessDataQR.username = kJson.JsonToString (kJson.JsonGetData (json, "username"));												// Username of the logged in user

                } catch (Exception e) {
                    // Logged only; the QR data keeps whatever was parsed before the failure.
                    Debug.Log (e);
                }

            } else {
                Debug.Log ("Hiba történt a hozzáférési adatok letöltése közben.");
            }
            /* Finish Request */
        }
    }
}
