/*
 * Drives QR scanning: scanning is switched on and off by messages to a camera object, and each
 * scanned URL goes through ScanQR. ScanQR either opens a promo video webview, or looks up the
 * code's scene ID in the QR data, checks access, and then launches the bundle through
 * OpenBundleFromQRUrl or sends the user to the login or book-code panel through ScanFail. The QR
 * data is either downloaded once into qrData by LoadQRData or read from an internal text file.
 * When login is needed the URL is kept in waitingUrl, and CallbackFromLogin retries it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using RenderSharp;
using Debug = RenderSharp.Debug;

[Serializable]
public class GalvoDexAppQR : MonoBehaviour {
	/// <summary>
	/// GetPromoPath2019 picks between these two bases according to useTestForPromo.
	/// </summary>
	public string promoPath2019Test = "http://devapps.example/devapps/";
	public string promoPath2019 = "https://www.promo.example/hu/";

	public bool useTestForPromo = false;
		
	/// <summary>
	/// Target of the scan on/off messages; when unassigned, SetScanEnabled searches for a scene
	/// object named "RenderCamera" on every call.
	/// </summary>
	public GameObject switchObject;
	
	public GameObject easyARObject;
	
	/// <summary>
	/// Parsed QR lookup table keyed by the URL remainder after the QR host prefix; entries hold
	/// categoryPath, sceneId and an optional startButton. While this is null, lookups read the
	/// internal QR text file instead.
	/// </summary>
	public JsonData qrData;
	/// <summary>
	/// URL held for retry after login; an empty string means nothing is pending.
	/// </summary>
	public string waitingUrl = string.Empty;

	// Belső változók
	private bool qrDataLoaded = false;
	
	public bool callbackAfterLogin = false;
	
	/// <summary>
	/// Gates the invalid-code toast so it cannot be shown again during the 3 seconds it stays
	/// visible.
	/// </summary>
	private bool isQrAllowedToPop = true;

	public bool showQrPop = false;

	/// <summary>
	/// Set while an access check is awaited so that a second scan does not start another check; it
	/// is cleared at the end of every ScanQR run.
	/// </summary>
	private bool accessCheckRunning = false;

	public RawImage backgroundImage;

	public virtual string GetPromoPath2019(){
		return (!useTestForPromo) ? promoPath2019 : promoPath2019Test;
	}
	
	public virtual void Start(){
		// rawimage amin a kamera látható
		if(backgroundImage.texture == null)
			backgroundImage.texture  = Resources.Load("render_texture") as RenderTexture;
	}
	
	public virtual void SetScanEnabled(bool b){
		
		GameObject easyARBase = switchObject;
		if(easyARBase == null)
			easyARBase = GameObject.Find("RenderCamera");
		
		if(easyARBase != null){
			// DontRequireReceiver means no error is raised if no script on the object handles the
			// message.
			if(b)
				easyARBase.SendMessage("ScanEnabledOn", SendMessageOptions.DontRequireReceiver);
			else
				easyARBase.SendMessage("ScanEnabledOff", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual void CallbackFromLogin (){
		
		// Reset first so the same login callback is not acted on twice.
		callbackAfterLogin = false;
		
		Debug.Log("Callback from login " + waitingUrl);
		
		// A pending scan is retried; otherwise the book code panel opens with QRMain recorded as
		// its parent in the history.
		if(waitingUrl != string.Empty)
			StartCoroutine(ScanQR(waitingUrl));
		else{
			app.bookcode.BookCodePanel();
			app.panels.AddToHistoryStackAsParent("QRMain");
		}
		
	}

	public virtual void InitQRMain()
	{
		if (easyARObject.activeInHierarchy)
			SetScanEnabled(true);
	}
	
	public virtual void CloseQRMain()
	{
		if (easyARObject.activeInHierarchy)
			SetScanEnabled(false);
	}
	
	public virtual IEnumerator TransitionInFinishedQRMain()
	{
		// Runs only until a download succeeds, because qrDataLoaded is set only on success, so a
		// failed load is retried on the next transition in.
		if (!qrDataLoaded)
			yield return StartCoroutine(LoadQRData());

		if (easyARObject && !easyARObject.activeInHierarchy) {
			// The camera object is activated with scanning off; InitQRMain or Restart turns
			// scanning on.
			easyARObject.SetActive(true);
			SetScanEnabled(false);
		} else if (!easyARObject) {
			Debug.LogError("Nincs meg az EasyAR object");
		}

	}

	public virtual void TransitionOutFinishedQRMain()
	{
		bool kikapcs = true;

		if (easyARObject && (easyARObject.activeInHierarchy == kikapcs))
			easyARObject.SetActive(false);
		else if (!easyARObject)
			Debug.LogError("Nincs meg az EasyAR object");
	}

	public virtual void OpenBundleFromQRUrl(string _url)
	{
		
		// Both prefixes are stripped to leave the lookup key, e.g. ".../qr/abc" becomes "abc", and
		// then "abc/sceneId" is read.
		_url = _url
			.Replace("http://qr.example/qr/", string.Empty)
			.Replace("https://qr.example/qr/", string.Empty);

		string categoryPath = string.Empty;
		string sceneID = string.Empty;
		
		string baseUrl = RenderPlayer.renderPlayer.GetBaseUrl();
		
		string globalLocals = string.Empty;
		string localLocals = string.Empty;
		string zipUrl = RenderPlayer.renderPlayer.GetBundlePath();
		
		// External data takes priority. The internal path parses every text file whose name equals
		// FILENAME_QR_DATA without ".txt", so a later match overwrites earlier values.
		if (qrData != null) {
			
			Debug.Log("<color=#00FF00>" + "EXTERNAL QR" + "</color>");
			
			if (kJson.JsonContainsKey(qrData, _url)){
				categoryPath = kJson.JsonToString(kJson.JsonGetData(qrData, _url+"/categoryPath"));
				sceneID = kJson.JsonToString(kJson.JsonGetData(qrData, _url+"/sceneId"));
				
				if(kJson.JsonContainsKey(qrData, _url+"/startButton"))
					localLocals = ",\"locals\":{\"initButton\":\"" + kJson.JsonToString((JsonData)(kJson.JsonGetData(qrData, _url+"/startButton") + "\"}"));
			}
			
		} else {
			
			Debug.Log("<color=#FF0000>" + "INTERNAL QR" + "</color>");
			
			for(int i = 0; i < RenderPlayer.renderPlayer.internalDataService.internalFiles.texts.Length; i++)
				if (kUtils.StringsEqual(RenderPlayer.renderPlayer.internalDataService.internalFiles.texts[i].name, kConstants.FILENAME_QR_DATA.Replace(".txt", string.Empty))){
					
					JsonData temp = JsonMapper.ToObject<JsonData>(RenderPlayer.renderPlayer.internalDataService.internalFiles.texts[i].text);
					
					if (kJson.JsonContainsKey(temp, _url)){
						categoryPath = kJson.JsonToString(kJson.JsonGetData(temp, _url+"/categoryPath"));
						sceneID = kJson.JsonToString(kJson.JsonGetData(temp, _url+"/sceneId"));
						
						if(kJson.JsonContainsKey(temp, _url+"/startButton"))
							localLocals = ",\"locals\":{\"initButton\":\"" + kJson.JsonToString((JsonData)(kJson.JsonGetData(temp, _url+"/startButton") + "\"}"));
					}
					
				}
			
		}
		
		// Launch JSON: bundleUrl is zipUrl/categoryPath/sceneID/, e.g. "z", "c", "s" give
		// "z/c/s/". The globals carry the language and baseUrl, and localLocals is appended when
		// startButton exists. When either value is missing, the scanner is restarted instead.
		if (!kUtils.StringEmpty(categoryPath) && !kUtils.StringEmpty(sceneID))
			RenderPlayer.renderPlayer.RunAsValdatroApp("{\"bundleUrl\":\"" + zipUrl + "/" + categoryPath + "/" + sceneID + "/" + "\",\"globals\":{\"language\":\"" + app.manager.languageId + "\",\"baseUrl\":\"" + baseUrl + "\"}" + localLocals + "}"); 
		else if (typeof(app) != null && app.qr)
			app.qr.Restart();
		
	}
	
	/// <summary>
	/// Same lookup as OpenBundleFromQRUrl, but it returns only the sceneId, or an empty string when
	/// the key is not found.
	/// </summary>
	public virtual string ExtractBundleIdFromQRUrl(string _url)
	{
		_url = _url
			.Replace("http://qr.example/qr/", string.Empty)
			.Replace("https://qr.example/qr/", string.Empty);
		
		string sceneID = string.Empty;
		
		if (qrData != null) {
			
			Debug.Log("<color=#00FF00>" + "EXTERNAL QR" + "</color>");
			
			if (kJson.JsonContainsKey(qrData, _url)){
				sceneID = kJson.JsonToString(kJson.JsonGetData(qrData, _url+"/sceneId"));
			}
			
		} else {
			
			Debug.Log("<color=#FF0000>" + "INTERNAL QR" + "</color>");
			
			for(int i = 0; i < RenderPlayer.renderPlayer.internalDataService.internalFiles.texts.Length; i++)
				if (kUtils.StringsEqual(RenderPlayer.renderPlayer.internalDataService.internalFiles.texts[i].name, kConstants.FILENAME_QR_DATA.Replace(".txt", string.Empty))){
					
					JsonData temp = JsonMapper.ToObject<JsonData>(RenderPlayer.renderPlayer.internalDataService.internalFiles.texts[i].text);
					
					if (kJson.JsonContainsKey(temp, _url)){
						sceneID = kJson.JsonToString(kJson.JsonGetData(temp, _url+"/sceneId"));
					}
					
				}
			
		}
		
		return sceneID;
	}
	
	public virtual IEnumerator LoadQRData()
	{
		// The URL is built from GetBundlePath plus the service directories and the QR data
		// filename.
		string url = GetBundlePath() + "/" + kConstants.DIRECTORY_SERVICE + "/" + kConstants.DIRECTORY_SERVICE_JS + "/" + kConstants.FILENAME_QR_DATA;
		
		DownloadStruct www = RenderPlayer.downloadManager.CreateDownload(url);
		
		yield return StartCoroutine(www.WaitForDownload());
		
		if (string.IsNullOrEmpty(www.error))
		{
			ParseQRData(www.text);

			qrDataLoaded = true;
		}
		else
		{
			Debug.LogError("QRData loading error!", this);
		}
	}
	
	//Returns the content URI
	public virtual string GetBundlePath()
	{		
		// relatedImgAddress comes from settings in the service JSON; if it is absent, the result
		// is just the server URL.
		string service = string.Empty;
		string relatedImgAddress = string.Empty;
		
		service = RenderPlayer.renderPlayer.internalDataService.internalFiles.service.text;
		JsonData s = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(service));
		if (kJson.JsonContainsKey(s, "settings/relatedImgAddress"))
			relatedImgAddress = kJson.JsonToString(s["settings"]["relatedImgAddress"]);
		
		return app.server.CreateUrl(false, true) + relatedImgAddress;
	}
	
	public virtual bool ParseQRData(string qrString)
	{
		
		bool parsingSuccess = false;
		
		// On empty input or a parse exception, qrData stays as the cleared object rather than
		// null, so later lookups find nothing instead of falling back to the internal file.
		if (qrData != null)
			qrData.Clear();
		
		if (!kUtils.StringEmpty(qrString))
		{
			
			try
			{
				
				qrData = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(qrString));
				parsingSuccess = true;
				
			} catch (Exception){}

		}
		
		return parsingSuccess;
		
	}	
		
	public virtual string GetVideoFromParam(string url){
		
		// Splits on '#' and maps the first suffix to a folder name, e.g. "...#b" gives "allatok".
		// No '#' or an unknown suffix yields an empty string.
		string[] coll = url.Split("#"[0]);
		
		if(coll.Length > 1){
			string suffix = coll[1];
			switch(suffix){
				case "a":
					return "technika";
				case "b":
					return "allatok";
				case "c":
					return "ember";
				case "d":
					return "tortenelem";
			}
		}
		
		return string.Empty;
	}
	
	private IEnumerator ScanFail(string url){
		// While login is still authenticating, the URL is stored for retry after login; scanning
		// the same URL again clears it. Otherwise the code waits for panel transitions, then shows
		// the activation-needed book code panel.
		if (app.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.authenticating) {

			if(waitingUrl != url)
				waitingUrl = url;
			else
				waitingUrl = string.Empty;

			callbackAfterLogin = true;
			app.panels.PanelTransitionByName ("Login", "main_page_scan_qr_login_needed");

		} else {

			yield return StartCoroutine(app.panels.WaitForPanelTransitions());
			app.bookcode.BookCodePanel("main_page_scan_qr_activation_needed");
			app.panels.AddToHistoryStackAsParent ("QRMain");
		}
	}

	/// <summary>
	/// Valid data grants access unless the reason is "session" or "force"; invalid or missing data
	/// always gives false. The data is replaced afterwards so the next scan starts from a fresh
	/// struct.
	/// </summary>
	private bool EvaluateAccessForQR(){

		bool access = false;

		if (app.access.galvoDexSceneAccessDataQR != null) {

			if (app.access.galvoDexSceneAccessDataQR.valid) {

				if (kUtils.StringsEqual (app.access.galvoDexSceneAccessDataQR.accessReason, "book_licence"))
					access = true;
				else if (kUtils.StringsEqual (app.access.galvoDexSceneAccessDataQR.accessReason, "session") ||
				kUtils.StringsEqual (app.access.galvoDexSceneAccessDataQR.accessReason, "force"))
					access = false;
				else
					access = true;

			} else {

				if ((kUtils.StringsEqual (app.access.galvoDexSceneAccessDataQR.accessReason, "demo_limit_reached")) ||
				(kUtils.StringsEqual (app.access.galvoDexSceneAccessDataQR.accessReason, "session") && app.access.galvoDexSceneAccessDataQR.limitRemaining == 0))
					access = false;
				else
					access = false;

			}

		} else {
			access = false;
		}
		
		app.access.galvoDexSceneAccessDataQR = new GalvoDexSceneAccessDataStruct();

		return access;

	}

	public virtual IEnumerator ScanQR(string url)
	{
        Debug.Log(url);
		
		
		// Promo URLs bypass the lookup and access check entirely.
		if(url.Contains("http://promo.example/3d")){
			ShowPromoVideoPlayer(url);
		} else {

			string sceneID = ExtractBundleIdFromQRUrl(url);
			
			// Codes not found in the QR data, and scans made while a check is running, fall
			// through to the toast branch.
			if(!string.IsNullOrEmpty(sceneID) && !accessCheckRunning){

				accessCheckRunning = true;
				
				yield return StartCoroutine(app.access.CheckSceneAccesQR(sceneID));
				
				if((app.access.galvoDexSceneAccessDataQR != null) && app.access.galvoDexSceneAccessDataQR.valid){
					
					bool access = EvaluateAccessForQR();
					
					
					Debug.Log("Access: " + access);
					
					if(access){

						// Makes sure QRMain is active and its transition is finished before the
						// bundle is launched.
						if(!app.panels.IsPanelActive("QRMain")){
							app.panels.PanelTransitionByName("QRMain");
							yield return StartCoroutine(app.panels.WaitForPanelTransitions());
						}

						waitingUrl = string.Empty;
						
						Debug.Log("Hozzáfér");
						OpenBundleFromQRUrl(url);
					} else {
						// ScanFail is started without waiting, so scanning is re-enabled below
						// straight away.
						StartCoroutine(ScanFail(url));
					}
				} else {
					StartCoroutine(ScanFail(url));
				}
			} else {
				if(isQrAllowedToPop && showQrPop){
					isQrAllowedToPop = false;
					app.utilities.PopToast("book_code_ocr_not_valid", 3);
					yield return new WaitForSeconds(3f); // amíg a toast üzenet látszik addig nem írja újra
					isQrAllowedToPop = true;
				}
				
				Debug.LogError("Nem megfelelő QR kód");
			}
		}
				
		// Reached on every path, so scanning always resumes after a scan is handled.
		SetScanEnabled(true);
		accessCheckRunning = false;
	}
	
	public virtual void Restart()
	{
		SetScanEnabled(true);
	}	
	
	// segédvideó
	public virtual void ShowPromoVideoPlayer(string url){
		// When GetVideoFromParam returns empty, the video parameter ends at "2019_app_promo/".
		WebviewParameters parameters = new WebviewParameters(GetPromoPath2019() + "elnono3D/service_ng/online/videoPlayer.html?v=" + "2019_app_promo/" + GetVideoFromParam(url),
                                                             null, false, false, false, true, false);

		app.webviewController.SetSpecial(GetVideoFromParam(url));
		app.webview.ShowWebViewOther(parameters);
	}

}
