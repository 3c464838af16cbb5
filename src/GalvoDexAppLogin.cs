/*
 * Handles account login for the app. It reads credentials from the login panel or from saved
 * prefs, sends them to the server's auth endpoint, and turns the JSON reply into the shared login
 * and profile info on app.manager. It then updates prefs, options, ads, buttons, panels and the
 * profile screen. Login is the central coroutine: SetupLogin, InitAutoLogin, RetryLogin,
 * LoginFromSavedLogin and RefreshLogin all end up in it, and it reads the loginSuccesfull result
 * that CheckUserLicenses leaves behind. When the core option is on, Login also advances the
 * coreLoading flags across repeated calls and switches the active server along the way; Logout,
 * RefreshLogin and the back key reset that state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using LitJson;
using System.IO;



/// <summary>
/// The fields fall into three groups: inspector switches, core-probe state that is kept between
/// Login calls, and login panel widgets.
/// </summary>
[Serializable]
public class GalvoDexAppLogin : MonoBehaviour {
	
	/// <summary>
	/// Content to open after a Normal login. When it is null or empty, Login reloads the page
	/// instead. CloseLogin replaces it with a fresh container.
	/// </summary>
	public GalvoDex3DContainer containerToPlay = new GalvoDex3DContainer();
	/// <summary>
	/// When true, Init never tries the saved-credential login, even if prefs say to stay logged in.
	/// </summary>
	public bool skipAutologin = false;
	/// <summary>
	/// True only while RefreshLogin runs. It makes Logout keep the login info and options, and it
	/// keeps Login from running the core probe.
	/// </summary>
	public bool refreshLogin = false;

	[Space(10)]
	public bool useValdatroCore = false;
	/// <summary>
	/// When set, every %40 in the finished auth URL is turned back into a literal @ before the
	/// request goes out.
	/// </summary>
	public bool unEscapeAtInLoginURL = false;
	/// <summary>
	/// GetCoreData fills this with the part of the config id before the first underscore. Login
	/// switches to the matching server when it differs from the active server's coreID.
	/// </summary>
	public string coreServerID = string.Empty;
	/// <summary>
	/// Holds the base_server info from the last error reply that carried it. Login uses its id to
	/// choose the next server, and clears it after a successful login.
	/// </summary>
	CoreData lastCoreData = null;
	/// <summary>
	/// Progress flags of the core probe. They persist across Login calls, and assigning a new
	/// instance restarts the probe.
	/// </summary>
	CoreLoadingProccess coreLoading = new CoreLoadingProccess();
	/// <summary>
	/// The server that was active when a login attempt began, so a failed probe can switch back to
	/// it. It is cleared whenever the attempt ends.
	/// </summary>
	Server startingServer = null;

	[HideInInspector]
	public GameObject loginErrorText = null;
	[HideInInspector]
	public GameObject loginButton = null;

	[HideInInspector]
	public GameObject profileButton = null;

	[HideInInspector]
	public InputField llogin = null;
	[HideInInspector]
	public InputField lpassword = null;

	GUIStyle style = null;
	GalvoDexAppState state;

	/// <summary>
	/// Stays None until CheckUserLicenses decides. It becomes True for a parsed reply with no error
	/// key, and False for every other outcome.
	/// </summary>
	TriBool loginSuccesfull = TriBool.None;
	/// <summary>
	/// Set when the license page is opened. OnApplicationFocus consumes it to retry the login once
	/// the user comes back.
	/// </summary>
	bool isLicensePrompted = false;
	string personalLicenseUrl = string.Empty;
	/// <summary>
	/// Nothing in this class resets it, so the license page opens at most once per component
	/// lifetime.
	/// </summary>
	bool alreadyPrompted = false;
	/// <summary>
	/// True only while Login runs up to its last step, so Escape cancels only a login that is in
	/// flight.
	/// </summary>
	bool allowBackPress = false;
	public bool showKeyboard = false;
	/// <summary>
	/// Translation id chosen by IsResponseContainsError. SetupLogin clears it before each button
	/// login, and Login shows it when it skips the request.
	/// </summary>
	string lastLoginError = string.Empty;

	/// <summary>
	/// Counts as logged in only when login info exists, has left the authenticating state and holds
	/// a non-empty username. A missing manager or missing info gives false.
	/// </summary>
	public virtual bool IsLoggedIn() {

		if (app.manager && app.manager.galvodexLoginInfo != null)
		{
			if (app.manager.galvodexLoginInfo.subscriptionType != SubscriptionType.authenticating)
				return !string.IsNullOrEmpty(app.manager.galvodexLoginInfo.username);

		}

		return false; 
	}


	public virtual void Awake(){
		style = m3DStatic.GetDefaultStyle(loginErrorText.GetComponent<Text>());
	}

	/// <summary>
	/// Escape cancels only when a Login is running, the Login loading key is set and the Login
	/// panel is visible, all at once.
	/// </summary>
	public virtual void Update(){

		// Backpress from Login
		if (Input.GetKeyDown(KeyCode.Escape) && allowBackPress && app.manager.IsLoading("Login") && app.panels.IsPanelActive("Login"))
			OnBackPressedOnLogin();

	}

	/// <summary>
	/// Only clears the showKeyboard request once the LLogin field is found. The local llogin hides
	/// the field of the same name.
	/// </summary>
	public virtual void TransitionInFinishedLogin(){

		InputField llogin = m3DStatic.FindObject(gameObject, "LLogin").GetComponent<InputField>();
		if (llogin && showKeyboard)
		{
			showKeyboard = false;
		}
	}

	/// <summary>
	/// Wraps startup in the AutoLogin loading key. Prefs have to be loaded from PlayerPrefs before
	/// HasStayLoggedIn can be checked, and the key is cleared even when no auto login runs.
	/// </summary>
	public virtual IEnumerator Init(){

		app.manager.SetLoading(true, "AutoLogin");

		yield return StartCoroutine(app.prefs.LoadDataFromPlayerPrefs());

		// Check Saved whether it is logged in
		if (!skipAutologin && app.prefs.HasStayLoggedIn())
		{
			Debug.Log("Init auto login");
			yield return StartCoroutine(InitAutoLogin());
		}

		app.manager.SetLoading(false, "AutoLogin");
		
	}

	/// <summary>
	/// Tries a SemiSilent login with the saved credentials. If the login info still reports
	/// authenticating afterwards, that counts as a failure and stayLoggedIn is switched off, so the
	/// next start does not retry.
	/// </summary>
	IEnumerator InitAutoLogin(){
		
		UserData userData = app.prefs.GetHasStayLoggedIn(); // Loadback user data
		if (userData != null && userData.username != string.Empty && userData.password != string.Empty)
		{
			// While this flag is up, LoginFromSavedLogin refuses to start a second login.
			app.controller.isLoginInProgress = true;
			yield return StartCoroutine(Login(userData.username, userData.password, LoginMethod.SemiSilent));

			// Login failed
			if (app.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.authenticating)
			{
				userData.stayLoggedIn = false;
				app.prefs.SetData(userData);
			}
			
		}
		
		app.controller.isLoginInProgress = false;
		yield return null;
		
	}

	/// <summary>
	/// Writes the given credentials straight into the panel's login and password fields.
	/// </summary>
	public virtual IEnumerator PrefillLogin(string _username, string _password){

		InputField llogin = m3DStatic.FindObject(gameObject, "LLogin").GetComponent<InputField>();
		InputField lpassword = m3DStatic.FindObject(gameObject, "LPassword").GetComponent<InputField>();
		llogin.text = _username;
		lpassword.text = _password;

		yield break;

	}

	/// <summary>
	/// Drops the pending content and the webview-after-login request, then resets the panel through
	/// ClearLogin.
	/// </summary>
	public virtual void CloseLogin(){
		
		containerToPlay = new GalvoDex3DContainer();
		app.webviewController.webviewAfterLogin = false;
		ClearLogin();
	}

	/// <summary>
	/// Coming back to the app after the license page retries the login: through the button path if
	/// the login panel is open, otherwise through a full refresh.
	/// </summary>
	public virtual void OnApplicationFocus(bool hasFocus){
		if (hasFocus && isLicensePrompted){

			isLicensePrompted = false;
			if (app.panels.IsPanelActive("Login"))
				LoginFromButton();
			else
				StartCoroutine(RefreshLogin());

		}
	}

	/// <summary>
	/// Runs a Silent login with the original credentials held in s; b is not read. It does nothing
	/// but log while an auto login holds isLoginInProgress.
	/// </summary>
	public virtual IEnumerator LoginFromSavedLogin(bool b, GalvodexLoginInfo s){

		if (!app.controller.isLoginInProgress)
			yield return StartCoroutine(Login(s.GetOriginalUsername(), s.GetOriginalPassword(), LoginMethod.Silent));
		else
			RenderSharp.Debug.Log("Login in progress");

	}

	/// <summary>
	/// Rejects only values that are exactly empty strings; a null value passes this check.
	/// </summary>
	public virtual bool ValidateLogin(string log, string pass){

		if (log == string.Empty || pass == string.Empty)
			return false;
		else 
			return true;

	}

	/// <summary>
	/// Sends the stored username and password to the auth endpoint and turns the reply into
	/// loginSuccesfull, the login token, the subscription, the profile and the license state.
	/// Success requires no download error, parsable JSON, no redirect text and no error key. Every
	/// failure clears the login info and passes the reply to IsResponseContainsError.
	/// </summary>
	public virtual IEnumerator CheckUserLicenses(){

		if (app.manager.galvodexLoginInfo != null)
		{
			GalvodexLoginInfo currentLoginInfo = app.manager.galvodexLoginInfo;
			
			// Set login free user by default
			currentLoginInfo.subscriptionType = SubscriptionType.freeUser;

			// Create login URL
			string loginUrl = app.server.CreateUrl() + "/" + "Mobile/api/auth";
			// The credentials are added to the query by plain string concatenation.
			loginUrl += "?loginname=" + currentLoginInfo.username + "&password=" + currentLoginInfo.password;
			if (unEscapeAtInLoginURL)
				loginUrl = loginUrl.Replace("%40", "@");
			
			DownloadStruct loginData = RenderPlayer.downloadManager.CreateDownload( loginUrl, false, DownloadMethod.WebRequest );
			yield return StartCoroutine( loginData.WaitForDownload() );

			// The session id from the response is stored before parsing. A session_id in the JSON
			// body that differs from it replaces it further down.
			app.manager.SetSessionID(loginData.GetSessionID());

			// Login data exists
			bool loginParsed = false;
			if (!kUtils.StringEmpty(loginData.text))
			{
				try
				{
					// A parse failure is swallowed: loginParsed stays false, and the reply is then
					// handled as a failed login.
					currentLoginInfo.loginJSON = JsonMapper.ToObject(kJson.CleanJsonDataString(loginData.text));
					loginParsed = true;
				}
				catch (Exception)
				{
					RenderSharp.Debug.Log("Login response is not JSON");
				}
			}

			// Check if there is no download error
			if (string.IsNullOrEmpty(loginData.error))
			{
				// A reply containing the temporary-redirect text counts as a failure even if it
				// parsed.
				if (loginParsed && loginData.text.Contains("307 Temporary Redirect") == false)
				{
					if (kJson.JsonContainsKey(currentLoginInfo.loginJSON, "session_id") && kJson.JsonToString(currentLoginInfo.loginJSON["session_id"]) != app.manager.GetSessionID())
						app.manager.SetSessionID(kJson.JsonToString(currentLoginInfo.loginJSON["session_id"]));

					if (!kJson.JsonContainsKey(currentLoginInfo.loginJSON, "error"))
					{

						loginSuccesfull = TriBool.True;
						currentLoginInfo.loginToken = kJson.JsonToString(currentLoginInfo.loginJSON["login_token"]);

						if (kJson.JsonToString(currentLoginInfo.loginJSON["premium"]) == "1")
						{
							currentLoginInfo.subscriptionType = SubscriptionType.premiumUser;
							
							// Parse and set the expiration date 	
							currentLoginInfo.subscriptionExpirationDateText = kJson.JsonToString(currentLoginInfo.loginJSON["premiumExpirationDate"]).Split(" "[0])[0];
							currentLoginInfo.subscriptionExpirationDate = DateTime.Parse(currentLoginInfo.subscriptionExpirationDateText);
							
							// Premium Method
							currentLoginInfo.subscriptionMethod = currentLoginInfo.DeterminateSubscriptionMethod(kJson.JsonToString(currentLoginInfo.loginJSON["premiumMethod"]));
						}
						
						// Profile
						string _username = kJson.JsonToString(currentLoginInfo.loginJSON["loginname"]);
						string _fullname = kJson.JsonToString(currentLoginInfo.loginJSON["userNev"]);
						string _email = kJson.JsonToString(currentLoginInfo.loginJSON["userEmail"]);
						string _country = kJson.JsonToString(currentLoginInfo.loginJSON["country_code"]);
						
						// Check License
						app.manager.galvodexLoginInfo.isLicenseAccepted = m3DStatic.StringToBoolean(kJson.JsonToString(currentLoginInfo.loginJSON["legal_notice_status"]));
						
						// Get personal license url if exist
						personalLicenseUrl = kJson.JsonToString(currentLoginInfo.loginJSON["legal_notice_url"]);
						
						// The profile, including the avatar download, is built only when the
						// license is accepted. Otherwise galvodexProfileInfo keeps whatever it
						// held before.
						if (m3DStatic.StringToBoolean(kJson.JsonToString(currentLoginInfo.loginJSON["legal_notice_status"])))
						{						
							
							app.manager.galvodexProfileInfo = new GalvodexProfileInfo(_username, _fullname,  _email, _country);
							app.manager.galvodexProfileInfo.isLicenseAccepted = app.manager.galvodexLoginInfo.isLicenseAccepted;
							
							if (kJson.JsonToString(currentLoginInfo.loginJSON["avatar"]) != string.Empty)
								yield return StartCoroutine(GetProfileImage(app.server.CreateUrl() + "/" + kJson.JsonToString(currentLoginInfo.loginJSON["avatar"])));
						}
						else
							RenderSharp.Debug.Log("Nincs elfogadva licence");
						
					}
					else
					{
						loginSuccesfull = TriBool.False;
						app.manager.galvodexLoginInfo.Clear();

						// Unity runs a started coroutine up to its first yield immediately. Both
						// error paths set their values before yielding, so lastLoginError and
						// lastCoreData are already set when Login reads them.
						StartCoroutine(IsResponseContainsError(currentLoginInfo.loginJSON, loginData.text));
						
					}
				}
				else
				{
					loginSuccesfull = TriBool.False;
					app.manager.galvodexLoginInfo.Clear();
					
					StartCoroutine(IsResponseContainsError(currentLoginInfo.loginJSON, loginData.text));
				}
			}
			else
			{
				loginSuccesfull = TriBool.False;
				app.manager.galvodexLoginInfo.Clear();
				
				StartCoroutine(IsResponseContainsError(currentLoginInfo.loginJSON, loginData.text));
				
			}
			
		}
	}

	/// <summary>
	/// Sorts an error reply. A reply carrying base_server feeds the core probe. Otherwise
	/// login_failed and email_unconfirmed map to translation ids, and any other error leaves
	/// lastLoginError unchanged.
	/// </summary>
	IEnumerator IsResponseContainsError(JsonData data, string text){

		if (kJson.JsonContainsKey(data, "error"))
		{
			
			if (kJson.JsonContainsKey(data, "base_server"))
			{
				yield return StartCoroutine(GetCoreDataFromLoginResponse(text));
			}
			else {

				if (kJson.JsonToString(data["error"]) == "login_failed")
					lastLoginError = "login_error";
				else if (kJson.JsonToString(data["error"]) == "email_unconfirmed")
					lastLoginError = "login_error_email_unconfirmed";
			}
		}
	}

	/// <summary>
	/// Builds lastCoreData from the base_server object only while the core option is on, the active
	/// server supports core, and the probe has neither finished nor already received core data. In
	/// every other case lastCoreData is reset to null. Nested keys are checked with slash-separated
	/// paths into base_server.
	/// </summary>
	public virtual IEnumerator GetCoreDataFromLoginResponse(string loginData){

		RenderSharp.Debug.Log("Got core data: " + loginData);
		if (!string.IsNullOrEmpty(loginData) && app.server.GetActiveServer().isCoreAvaliable && useValdatroCore && !coreLoading.isDone && !coreLoading.coreDataRecived)
		{
			CoreData newCoreData = new CoreData();
			JsonData data = JsonMapper.ToObject(kJson.CleanJsonDataString(loginData));
			
			if (kJson.JsonContainsKey(data, "base_server/id"))
			{
				newCoreData.id = kJson.JsonToString(data["base_server"]["id"]);
				string csid = kJson.JsonToString(data["base_server"]["id"]);

				// Parsing _ out
				string[] newParts = csid.Split("_"[0]);
				if (newParts.Length > 0) 
					newCoreData.id = newParts[0];
			}
			if (kJson.JsonContainsKey(data, "base_server/url"))
				newCoreData.url = kJson.JsonToString(data["base_server"]["url"]);
			if (kJson.JsonContainsKey(data, "base_server/countryCode"))
				newCoreData.countryCode = kJson.JsonToString(data["base_server"]["countryCode"]);
			if (kJson.JsonContainsKey(data, "base_server/downloadURL"))
				newCoreData.downloadURL = kJson.JsonToString(data["base_server"]["downloadURL"]);
			if (kJson.JsonContainsKey(data, "base_server/name_en"))
				newCoreData.name_en = kJson.JsonToString(data["base_server"]["name_en"]);
			if (kJson.JsonContainsKey(data, "base_server/experimental"))
				newCoreData.experimental = kJson.JsonToBoolean(data["base_server"]["experimental"]);
			
			// lastCoreData is given a copy built through the CoreData constructor, not the parsed
			// object itself.
			lastCoreData = new CoreData(newCoreData);

		}
		else
			lastCoreData = null;

		yield break;

	}

	public virtual void LoginFromButton(){

		StartCoroutine(SetupLogin(LoginMethod.Normal));

	}

	/// <summary>
	/// Reads both values through the InputField on each native box. Only the username is trimmed,
	/// so spaces in the password are kept.
	/// </summary>
	public virtual IEnumerator SetupLogin(LoginMethod method){
		
		NativeEdit.NativeEditBox usernameNative = m3DStatic.FindObject(gameObject, "LLogin").GetComponent<NativeEdit.NativeEditBox>();
		NativeEdit.NativeEditBox passwordNative = m3DStatic.FindObject(gameObject, "LPassword").GetComponent<NativeEdit.NativeEditBox>();

		string username = null, password = null;

		username = app.utilities.TrimSpaces(usernameNative.gameObject.GetComponent<InputField>().text);
		password = passwordNative.gameObject.GetComponent<InputField>().text;

		// Cleared so that an earlier error message is not shown for this attempt.
		lastLoginError = string.Empty;

		yield return StartCoroutine(Login(username, password, method));
	}

	/// <summary>
	/// Main login flow, shared by every entry point. It validates the input, may advance the core
	/// probe, runs CheckUserLicenses, and then acts on loginSuccesfull and license acceptance.
	/// Silent skips the ads, buttons and state. Only Normal closes panels, opens pending content
	/// and shows errors.
	/// </summary>
	public virtual IEnumerator Login(string username, string password, LoginMethod method){
		
		// Captured only when empty, so a nested RetryLogin keeps the server from the first
		// attempt.
		if (startingServer == null)
			startingServer = app.server.GetActiveServer();

		bool skipLogin = false;

		app.manager.SetLoading("Login");

		allowBackPress = true;
		loginSuccesfull = TriBool.None;

		bool reload = false;

		if (ValidateLogin(username, password))
		{

			coreLoading.IsDone();

			// Core data that arrived from an error reply is tested once, on the next login. If the
			// probe then reports done, the request is skipped.
			if (coreLoading.coreDataRecived && !coreLoading.coreDataTested){
				coreLoading.coreDataTested = true;

				if (coreLoading.IsDone()){
					skipLogin = true;
				}
			}			

			// Core probe, run only on a manual login with the option on and outside a refresh.
			// Each call advances one step. The first call fetches the config and switches to its
			// server. Later calls move to the server named by lastCoreData, else try eu once, else
			// mark the probe done. A failed request retries through RetryLogin, so the steps
			// follow one another.
			if (useValdatroCore && !app.prefs.HasStayLoggedIn() && !refreshLogin) {
				if (!coreLoading.isDone){
					if (!coreLoading.configDataRecived){
						coreLoading.configDataRecived = true;
						yield return StartCoroutine(GetCoreData());

						// If the config came from eu, that server is already counted as tried.
						if (app.server.GetActiveServer().id == "eu")
							coreLoading.euTested = true;

						if (!string.IsNullOrEmpty(coreServerID) && coreServerID != app.server.GetActiveServer().coreID){
							app.server.SetServer(app.server.GetServerByCoreID(coreServerID));
							RenderSharp.Debug.Log("Recived server from core config.");
						}


					} else {
						if (lastCoreData != null && lastCoreData.id != string.Empty) {
							RenderSharp.Debug.Log("Recived Core data, testing server");
							coreLoading.coreDataRecived = true;
							// Switches only when the server mapped from the core id differs from
							// the active one.
							if (lastCoreData.id != null && app.server.GetActiveServer().id != app.server.GetServerByCoreID(lastCoreData.id).id){
								app.server.SetServer(app.server.GetServer(app.server.GetServerByCoreID(lastCoreData.id).id));
							}
						} else if (!coreLoading.euTested) {
							RenderSharp.Debug.Log("Testing eu server");
							coreLoading.euTested = true;
							if ("eu" != app.server.GetActiveServer().id){
								app.server.SetServer(app.server.GetServer("eu"));
							}
						} else {
							// Reached after eu has been tried with no core data left. The probe
							// ends and the request is skipped, so a Normal login shows
							// lastLoginError.
							if (coreLoading.euTested && (lastCoreData == null || lastCoreData.id == string.Empty)){
								coreLoading.isDone = true;
								skipLogin = true;
							} else {
								RenderSharp.Debug.Log("Core Loading Finished");
								coreLoading.isDone = true;
								if (IsLoggedIn()){
									skipLogin = true;
								}
							}
						}
					}
				} else { 
					// The probe has already finished and someone is logged in, so no new request
					// is sent.
					if (useValdatroCore && coreLoading.isDone && IsLoggedIn()){
						skipLogin = true;
					}
				}
			} 

			if (!skipLogin){
				// A fresh login info object replaces the shared one, and CheckUserLicenses fills
				// it in.
				app.manager.galvodexLoginInfo = new GalvodexLoginInfo(username, password);
				yield return StartCoroutine(CheckUserLicenses());

				// Any decided result with an accepted license takes this branch. The branches
				// after it handle a False result and a license that was not accepted.
				if (loginSuccesfull != TriBool.None && app.manager.galvodexLoginInfo.isLicenseAccepted)
				{
					// Cleared so the next probe does not start from this login's core data.
					lastCoreData = null;
					allowBackPress = false;
					UserData userData = app.prefs.GetData(username);
					// Records the server this login used in the user's prefs.
					userData.serverId = app.server.GetActiveServer().id;
					app.prefs.SetData(userData);
					
					if (userData.language != app.manager.languageId || app.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.premiumUser){
						if (containerToPlay.IsNullOrEmpty()){
							reload = true;
						}
					}
					
					UserData setUserData = null;
					
					// The profile object exists here, because CheckUserLicenses builds it whenever
					// the license is accepted.
					app.manager.galvodexProfileInfo.isLoggedIn = true;
					
					// Save login to prefs
					if (app.options.isStayLoggedIn)
					{
						userData.stayLoggedIn = true;
						app.prefs.SetData((UserData)userData);
						
						// Not null or not guest override prefs
						if (!app.prefs.NullOrGuest(userData))
						{
							userData.username = username;
							userData.password = password;
							app.prefs.SetData(userData);
							setUserData = userData;
						}
						else // UserData is null try to create it
						{
							app.prefs.SetData(new UserData(username, password, true, app.server.GetActiveServer().id, app.manager.languageId));
							setUserData = app.prefs.GetData(username);
							
						}
						
					}
					else
						setUserData = userData;
					
					// With pending content, SetOptions is given false as its second argument;
					// otherwise it uses its default.
					if (containerToPlay != null && !containerToPlay.IsNullOrEmpty())
						StartCoroutine(app.controller.SetOptions(setUserData, false));
					else
						StartCoroutine(app.controller.SetOptions(setUserData));
					
					// Set advertisement based on userType
					if (method != LoginMethod.Silent && app.controller.GetAdvertisementType() != AdvertisementType.none){
						
						if (app.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.premiumUser)
							app.controller.SetAdvertisementContainer(AdvertisementType.premium);
						else 
							app.controller.SetAdvertisementContainer(AdvertisementType.user);
						
					}
					
					if (method != LoginMethod.Silent){
						
						// The state is saved here, and SetState is called later only when pending
						// content exists.
						app.state.SaveState();
						
						loginButton.SetActive(false);
						profileButton.SetActive(true);
						
						if (method == LoginMethod.Normal){
							
							// Both values are copied before the panel transitions yield, so the
							// code after them uses the values as they were at login.
							GalvoDex3DContainer tempContainer = containerToPlay;
							bool webviewAfterLogin = app.webviewController.webviewAfterLogin;
							
							yield return StartCoroutine(app.panels.PanelTransitionAllOut());
							yield return StartCoroutine(app.panels.WaitForPanelTransitions());
							
							// If container is null or empty then we have to refresh the page.
							if (tempContainer.IsNullOrEmpty()){
								yield return StartCoroutine(app.manager.ReloadPage());
							}
							
							if (tempContainer != null && !tempContainer.IsNullOrEmpty()){
								app.state.SetState();
							}else{
								app.header.ScrollToTop();
							}
							
							if (loginErrorText){
								loginErrorText.GetComponent<Text>().text = string.Empty;
								loginErrorText.transform.parent.gameObject.SetActive(false);
							}


							// Priority after login: webview first, then pending content, then a
							// waiting QR callback. If none of these applies, the panels are simply
							// closed.
							if (webviewAfterLogin)
							{
								app.webviewController.webviewAfterLogin = false;
								StartCoroutine(app.panels.PanelTransitionAllOut());
								app.webview.WebViewAfterLogin();
							}
							else if (!tempContainer.IsNullOrEmpty())
							{
								StartCoroutine(app.panels.PanelTransitionAllOut());
								// The access check starts 0.35 seconds after the transition is
								// started, without waiting for the transition to finish.
								yield return new WaitForSeconds(0.35f);
								StartCoroutine(app.access.CheckSceneAccessForGalvodexApp(tempContainer));
							}
							else
							{
								if (app.qr.callbackAfterLogin)
									app.qr.CallbackFromLogin();
								else
									StartCoroutine(app.panels.PanelTransitionAllOut());

							}
							app.utilities.PopToast("login_toast", 3);

							startingServer = null;
						}
					}

				} else if (loginSuccesfull == TriBool.False) {

					// Reloading core data
					coreLoading.IsDone();

					// While the probe is not done and no saved login exists, the failure moves the
					// probe forward by logging in again. The nested call always uses the Normal
					// method, and its own final steps run before this call's.
					if (!coreLoading.IsDone() && !app.prefs.HasStayLoggedIn()){
						RenderSharp.Debug.Log("Retrying login");
						yield return StartCoroutine(RetryLogin(username, password));
					} else {
						
						if (method == LoginMethod.Normal){
							ShowNativeFields(true, true);
							LoginError("login_error");
						}
						
						// Once retries are over, the active server goes back to the one where the
						// attempt started.
						if (startingServer != null){
							app.server.SetServer(startingServer);
							startingServer = null;
						}
						startingServer = null;
					}
					
				} else if (!app.manager.galvodexLoginInfo.isLicenseAccepted) {
					
					// Opens the license page. OnApplicationFocus retries the login when the user
					// returns.
					StartCoroutine(LicenseNotAccepted());
					
				}
			} else if (method == LoginMethod.Normal) {
				ShowNativeFields(true, true);
				// The request was skipped. An empty lastLoginError falls back to login_error in
				// LoginError.
				LoginError(lastLoginError);
			}
		} else { 

			if (method == LoginMethod.Normal)
			{
				ShowNativeFields(true, true);
				LoginError("login_no_fill");	
			}

		}

		// Final bookkeeping. Once the probe is done or someone is logged in, a login that still
		// failed returns to the starting server and restarts the probe, and a successful one marks
		// the probe done.
		if (coreLoading.isDone || IsLoggedIn()){
			if (!IsLoggedIn()){

				if (startingServer != null && startingServer.id != string.Empty)
					app.server.SetServer(startingServer);

				CoreLoginFailed();
				startingServer = null;

			} else 
				coreLoading.isDone = true;
		}
		
		// The Login loading key stays set only when the core probe is still running after a
		// successful request.
		if (!useValdatroCore || ((useValdatroCore && coreLoading.isDone) || loginSuccesfull != TriBool.True)){
			
			app.manager.SetLoading(false, "Login");
		}
		
		allowBackPress = false;

		yield return null;
	}

	/// <summary>
	/// An empty id falls back to login_error. The label's parent is shown, and the text is
	/// translated through app.language.
	/// </summary>
	void LoginError(string errorTranslationId){

		if (errorTranslationId == string.Empty)
			errorTranslationId = "login_error";

		loginErrorText.transform.parent.gameObject.SetActive(true);
		loginErrorText.GetComponent<Text>().text = app.language.GetLanguageItem(errorTranslationId);
	}

	IEnumerator LicenseNotAccepted(){
		
		// Prompt license from galvodex app based on license type
		if (!alreadyPrompted)
		{
			isLicensePrompted = true;
			alreadyPrompted = true;

			// Check license on web
			if (!string.IsNullOrEmpty(personalLicenseUrl))
				app.webview.OpenURL(personalLicenseUrl, true);
			
		}
		
		yield break;

	}

	/// <summary>
	/// Replaces the probe flags, so the next Login starts the core probe from its first step.
	/// </summary>
	void CoreLoginFailed(){
		coreLoading = new CoreLoadingProccess();
		RenderSharp.Debug.Log("CoreLoginFailed");
	}

	/// <summary>
	/// Always uses the Normal method, whatever method the failed attempt used.
	/// </summary>
	public virtual IEnumerator RetryLogin(string username, string password){

		yield return StartCoroutine(Login(username, password, LoginMethod.Normal));
	}

	public virtual void CallLogout(){

		StartCoroutine(Logout(false));

	}

	/// <summary>
	/// Logs out through the API and then resets local state. The guest prefs inherit the current
	/// language first. The reset branch runs only when the login info reports authenticating after
	/// the API call, and it is skipped during a refresh.
	/// </summary>
	public virtual IEnumerator Logout(bool silent){

		Debug.Log("Logout");
		
		app.manager.SetLoading("Logout");
		
		// Save username before cleaning GalvodexLoginInfo
		string savedUsername = app.manager.galvodexLoginInfo.GetOriginalUsername();
		
		// Save Language on logout
		UserData tempData = app.prefs.GetData();
		UserData guestData = app.prefs.GetData("guest");
		guestData.language = tempData.language;
		app.prefs.SetData(guestData);

		yield return StartCoroutine(LogoutAPICall());
		
		// Reset login
		if (app.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.authenticating && !refreshLogin)
		{
			// After a logout, the active server always goes back to eu.
			app.server.SetServer(app.server.GetServer("eu"));
			startingServer = null;
			
			// Remove current login info
			app.manager.galvodexLoginInfo.Clear();
			
			// Update user data
			UserData userData = app.prefs.GetData(savedUsername);
			userData.stayLoggedIn = false;
			app.prefs.SetData((UserData)userData);
			
			if (!silent)
			{
				loginButton.SetActive(true);
				profileButton.SetActive(false);
				
				yield return StartCoroutine(app.manager.ReloadMainPage());
				app.controller.SetAdvertisementContainer(AdvertisementType.guest);
				StartCoroutine(app.panels.PanelTransitionAllOut());
				
				app.utilities.PopToast("logout", 3);
			}
			
		}

		// Restarts the core probe, even during a refresh.
		coreLoading = new CoreLoadingProccess();
		
		// Skipped during a refresh. Otherwise options are reloaded from prefs, with the second
		// argument true unless the logout is silent.
		if (!refreshLogin)
			StartCoroutine(app.controller.SetOptions(app.prefs.GetData(), !silent));
		
		app.manager.SetLoading(false, "Logout");
		
		yield return null;
	}

	/// <summary>
	/// Sends the login token to the logout endpoint. Local data is cleared only when the reply
	/// holds success set to true. On a network error or any other reply, the login info stays as it
	/// was.
	/// </summary>
	IEnumerator LogoutAPICall(){
		// Create logout URL
		string url = app.server.CreateUrl() + "/" + "Mobile/api/logout?login_token=" + app.manager.galvodexLoginInfo.loginToken;

		DownloadStruct data = RenderPlayer.downloadManager.CreateDownload(url, false);
		yield return StartCoroutine( data.WaitForDownload() );

		// Server response
		if (string.IsNullOrEmpty(data.error) && !kUtils.StringEmpty(data.text)){
			
			// Parse data
			JsonData dataJSON = JsonMapper.ToObject(kJson.CleanJsonDataString(data.text));
			if (kJson.JsonContainsKey(dataJSON, "success") && kJson.JsonToBool(dataJSON["success"]))
				yield return StartCoroutine(ClearUserData());
			
		}
		
		yield return null;
	}

	/// <summary>
	/// Clears the login info and profile info, and also empties the session id.
	/// </summary>
	IEnumerator ClearUserData(){

		app.manager.galvodexLoginInfo.Clear();
		app.manager.galvodexProfileInfo.Clear();
		app.manager.SetSessionID(string.Empty);

		yield break;
	}

	/// <summary>
	/// Fills the profile panel from the shared profile and login info. For right-to-left languages
	/// it mirrors the layout by moving the Data and profile children to fixed x positions. If the
	/// login is still authenticating, it waits for that to end before choosing the subscription
	/// text.
	/// </summary>
	public virtual IEnumerator SetProfile(){

		if (IsLoggedIn())
		{
			GameObject dataHolder = m3DStatic.FindObject(gameObject, "DataHolder");
			GameObject[] dataItems = m3DStatic.GetChildGameObjectsByName(dataHolder, "Data", true);
			GameObject[] uiItems = m3DStatic.GetChildGameObjectsByName(dataHolder, "profile", true);
			
			m3DStatic.FindObject(gameObject, "ProfileFullName").GetComponent<Text>().text = (app.manager.galvodexProfileInfo.fullname);

			if (app.language.isRTL)
			{
				
				for (int i = 0; i < dataItems.Length; i++)
				{
					Vector3 position = dataItems[i].transform.localPosition;
					position.x = -278.7499f;
					dataItems[i].transform.localPosition = position;
				}
				
				for (int i = 0; i < uiItems.Length; i++)
				{
					Vector3 position = uiItems[i].transform.localPosition;
					position.x = 350f;
					uiItems[i].transform.localPosition = position;
				}
				
			}
			else
			{
				
				for (int i = 0; i < dataItems.Length; i++)
				{
					Vector3 position = dataItems[i].transform.localPosition;
					position.x = 188.75f;
					dataItems[i].transform.localPosition = position;
				}
				
				for (int i = 0; i < uiItems.Length; i++)
				{
					Vector3 position = uiItems[i].transform.localPosition;
					position.x = -326.7499f;
					uiItems[i].transform.localPosition = position;
				}
				

			}

			string premium = null;
			
			if (app.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.authenticating)
				yield return StartCoroutine(WaitForAuthentication());
			
			if (app.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.premiumUser)
			{
				// GetLanguageItem also receives the typeData Text. The returned string is written
				// to that Text at the end, and converted first for RTL.
				premium = app.language.GetLanguageItem("profile_premium", m3DStatic.GetObjectFromArrayByName(dataItems, "typeData").GetComponent<Text>());
				
				m3DStatic.FindObject(gameObject, "Buy Premium Button").SetActive(false);
				m3DStatic.GetObjectFromArrayByName(dataItems, "typeDataDate").GetComponent<Text>().text = m3DStatic.FormatDate(app.manager.galvodexLoginInfo.subscriptionExpirationDateText, true);
			}
			else 
			{	
				
				m3DStatic.FindObject(gameObject, "Buy Premium Button").SetActive(true);
				
				premium = app.language.GetLanguageItem("profile_free", m3DStatic.GetObjectFromArrayByName(dataItems, "typeData").GetComponent<Text>());
				
				m3DStatic.GetObjectFromArrayByName(dataItems, "typeDataDate").GetComponent<Text>().text = string.Empty;
			}
			
			
			m3DStatic.GetObjectFromArrayByName(dataItems, "usernameData").GetComponent<Text>().text = app.manager.galvodexProfileInfo.username;
			m3DStatic.GetObjectFromArrayByName(dataItems, "emailData").GetComponent<Text>().text = app.manager.galvodexProfileInfo.email;
			m3DStatic.GetObjectFromArrayByName(dataItems, "countryData").GetComponent<Text>().text = app.manager.galvodexProfileInfo.country;
			
			if (app.language.isRTL)
				m3DStatic.GetObjectFromArrayByName(dataItems, "typeData").GetComponent<Text>().text = kConverter.TextToRTL(premium, m3DStatic.FindObject(gameObject, "typeData").GetComponent<Text>().rectTransform.rect.width, m3DStatic.GetDefaultStyle(m3DStatic.FindObject(gameObject, "typeData").GetComponent<Text>()), false, false, true, null);
			else
				m3DStatic.GetObjectFromArrayByName(dataItems, "typeData").GetComponent<Text>().text = premium;
			
			if (app.manager.galvodexProfileInfo.avatar != null)
				m3DStatic.FindObject(gameObject, "ProfileImage").GetComponent<Image>().sprite = Sprite.Create(app.manager.galvodexProfileInfo.avatar, new Rect(0, 0, app.manager.galvodexProfileInfo.avatar.width, app.manager.galvodexProfileInfo.avatar.height), new Vector2(0, 0));


		}
		
	}

	/// <summary>
	/// Polls once per frame with no time limit, so it never ends if the state stays authenticating.
	/// </summary>
	public virtual IEnumerator WaitForAuthentication(){
		while (app.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.authenticating)
			yield return null;

	}

	/// <summary>
	/// The avatar is replaced only when the download has no error and produced a texture; otherwise
	/// the previous avatar stays.
	/// </summary>
	public virtual IEnumerator GetProfileImage(string url){
		
		DownloadStruct imageDownload = RenderPlayer.downloadManager.CreateDownload( url );
		yield return StartCoroutine( imageDownload.WaitForDownload() );
		yield return new WaitForEndOfFrame();

		if (string.IsNullOrEmpty(imageDownload.error))
			if (imageDownload.texture)
				app.manager.galvodexProfileInfo.avatar = imageDownload.texture;
			

	}

	/// <summary>
	/// Resets the login panel. It cancels a pending QR callback if nobody is logged in, masks the
	/// password again, and empties both fields and the error label.
	/// </summary>
	void ClearLogin(){

		// Stop qr login if user login is cancelled after qr code scan
		if (app.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.authenticating)
			app.qr.callbackAfterLogin = false;

		InputField llogin = m3DStatic.FindObject(gameObject, "LLogin").GetComponent<InputField>();
		InputField lpassword = m3DStatic.FindObject(gameObject, "LPassword").GetComponent<InputField>();

		// Resets the show-password toggle, so the next time the panel opens the password is masked
		// and the eye icon is grey.
		if (lpassword.inputType == InputField.InputType.Standard)
		{
			m3DStatic.FindObject(gameObject, "Eye").GetComponent<Image>().color = app.grey;
			lpassword.contentType = InputField.ContentType.Password;
		}

		llogin.text = string.Empty;
		lpassword.text = string.Empty;

		Text loginError = m3DStatic.FindObject(gameObject, "login_error").GetComponent<Text>();
		loginError.text = string.Empty;
		loginError.transform.parent.gameObject.SetActive(false);
	}


	public virtual void CallRefreshLogin(){

		StartCoroutine(RefreshLogin());
	}

	/// <summary>
	/// Logs in again with the current credentials. It copies the login info, logs out silently
	/// while refreshLogin is set, then logs in silently from the copy. If the result is still
	/// authenticating, the login panel is opened. When nobody is logged in it does nothing, apart
	/// from clearing refreshLogin.
	/// </summary>
	public virtual IEnumerator RefreshLogin(){
		
		refreshLogin = true;

		if (app.manager.galvodexLoginInfo.subscriptionType != SubscriptionType.authenticating){
			GalvodexLoginInfo savedLogin = new GalvodexLoginInfo(app.manager.galvodexLoginInfo);

			app.manager.SetPromise("Login");
			yield return StartCoroutine(app.login.Logout(true));
			yield return StartCoroutine(app.login.LoginFromSavedLogin(false, savedLogin));

			if (app.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.authenticating && !app.panels.IsPanelActive("Login")){

				loginButton.SetActive(true);
				profileButton.SetActive(false);
				app.panels.PanelTransitionByName("Login", true);
			}
		}

		refreshLogin = false;


	}
	/// <summary>
	/// Updates only the subscription texts. Login info that is neither free nor premium leaves them
	/// unchanged.
	/// </summary>
	public virtual void RefreshProfileText(){
		
		if (app.manager.galvodexLoginInfo.IsAuthenticating() != true)
		{
			
			Text subscriptionDate = m3DStatic.FindObject(gameObject, "typeDataDate").GetComponent<Text>();
			Text subscriptionValue = m3DStatic.FindObject(gameObject, "typeData").GetComponent<Text>();
			
			if (app.manager.galvodexLoginInfo.IsFreeUser() == true)
			{
				app.language.GetLanguageItem("profile_free", subscriptionValue);
				subscriptionDate.text = string.Empty;
			}
			else if (app.manager.galvodexLoginInfo.IsPremiumUser() == true)
			{
				app.language.GetLanguageItem("profile_premium", subscriptionValue);
				subscriptionDate.text = m3DStatic.FormatDate(app.manager.galvodexLoginInfo.subscriptionExpirationDateText, true);
			}
		}
		
	}


	/// <summary>
	/// Fetches the config endpoint and stores the id prefix in coreServerID. On a download error,
	/// an empty reply or a missing id, the previous value is kept.
	/// </summary>
	public virtual IEnumerator GetCoreData(){

		
		// Set download url
		string url = app.server.CreateUrl() + "/" + "Mobile/api/mw_config";

		// Set download path & create download
		DownloadStruct data = RenderPlayer.downloadManager.CreateDownload( url, false );
		yield return StartCoroutine( data.WaitForDownload() );

		RenderSharp.Debug.Log (data.text);
		
		// Server response
		if (string.IsNullOrEmpty(data.error) && !kUtils.StringEmpty(data.text)){

			// Parse data
			JsonData dataJSON = JsonMapper.ToObject(kJson.CleanJsonDataString(data.text));

			// Add user data
			if (kJson.JsonContainsKey(dataJSON, "id"))
			{
				string tempCoreServerID = kJson.JsonToString(dataJSON["id"]);

				// Parsing _ out
				string[] parts = tempCoreServerID.Split("_"[0]);
				if (parts.Length > 0) 
					coreServerID = parts[0];

			}
			
		}

		yield break;

	}

	public virtual IEnumerator ResetLogin(){
		yield return StartCoroutine(Logout(false));
	}

	/// <summary>
	/// StopAllCoroutines stops every coroutine on this component, including Login itself, so
	/// Login's final cleanup never runs. This method repeats that cleanup: loading key off, login
	/// info cleared, probe restarted and server set back to eu.
	/// </summary>
	public virtual void OnBackPressedOnLogin(){

		StopAllCoroutines();
		ShowNativeFields(true, true);
		startingServer = null;
		app.server.SetServer(app.server.GetServer("eu"));
		app.manager.galvodexLoginInfo.Clear();
		coreLoading = new CoreLoadingProccess();
		app.manager.SetLoading(false, "Login");
	}

	void ShowNativeFields(bool show, bool focus){

	}

	public virtual void ForgotPassword(){
		
		StartCoroutine(DoForgotPassword());
		
	}

	/// <summary>
	/// Sends the trimmed email field as the auth_name parameter. A sent email shows a success toast
	/// and goes back in the panel history. A user that was not found shows an error toast, and any
	/// other reply shows nothing. A network failure and an empty field each get their own toast.
	/// </summary>
	IEnumerator DoForgotPassword(){

		// Get Fields
		NativeEdit.NativeEditBox fieldNative = m3DStatic.FindObject(gameObject, "InputField - forgotten_password_email").GetComponent<NativeEdit.NativeEditBox>();

		string username = string.Empty;
		username = app.utilities.TrimSpaces(fieldNative.gameObject.GetComponent<InputField>().text);
		
		if (!string.IsNullOrEmpty(username))
		{

			ParameterObject[] activeInputs = new ParameterObject[0];
			// Appends one parameter to the empty array, which gives a one-element array.
			activeInputs = (ParameterObject[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(ParameterObject), (System.Array) activeInputs, (System.Array) new[] { new ParameterObject("auth_name", username) });
			string url = GalvoDexAppUtils.EscapeURL(app.server.CreateUrl() + "/" + "Mobile/api/forgotten_password", activeInputs);

			DownloadStruct response = RenderPlayer.downloadManager.CreateDownload( url, false );
			yield return StartCoroutine( response.WaitForDownload() );

			if (string.IsNullOrEmpty(response.error) && !kUtils.StringEmpty(response.text))
			{

				JsonData json = JsonMapper.ToObject(kJson.CleanJsonDataString(response.text));

				if (kJson.JsonContainsKey(json, "email.sent") && kJson.JsonToBool(json["email.sent"]))
				{
					app.utilities.PopToast("login_forgotten_password_success", 3);
					app.panels.PanelHistory();
				}
				else if (kJson.JsonContainsKey(json, "user.found") && !kJson.JsonToBool(json["user.found"]))
					app.utilities.PopToast("login_forgotten_password_error", 3);

			}
			else  
				app.utilities.PopToast("book_code_error_general", 3);

		}
		else
			app.utilities.PopToast("book_code_error_empty", 3);

			
	}	


}
