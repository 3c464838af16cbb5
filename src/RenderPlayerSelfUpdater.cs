/*
 * Checks a remote version file once per run and, when it offers a newer build this player may move
 * to, downloads an installer and starts it. OnReady passes the data source's base URL to
 * InitSelfUpdateWithBaseUrl. That method starts CheckForUpdates unless a disable.selfupdate file
 * sits beside the data folder or the URL is empty. CheckForUpdates parses the JSON into the static
 * versionObject and chains to DownloadUpdate, which writes updater.exe into the data folder and
 * hands it to DoUpdate. Values are read under a mode/platform/key path built from the player mode,
 * with a beta variant of the platform when beta testing is on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Diagnostics;
using LitJson;

public class RenderPlayerSelfUpdater : MonoBehaviour {

	/// <summary>
	/// Static, so the one-time check holds across every instance. It is set only when
	/// CheckForUpdates finishes, so a second call made while the first check is still downloading
	/// starts another check.
	/// </summary>
	[NonSerialized] public static bool updateChecked;
	/// <summary>
	/// Parsed version file shared by the ReadVersionFileValue overloads; null until a check has
	/// downloaded the file.
	/// </summary>
	[NonSerialized] public static JsonData versionObject;

	private string VERSION_FILE_SUBPATH = "/elnono3D/service_ng/install/update/version.txt";
	private string UPDATER_FILE_NAME = "/updater.exe";
	private string baseURL = String.Empty;
	private bool hasNewVersion;

	//*********************************************************************************************
	//	Public Methods (RenderPlayer)
	//*********************************************************************************************

	public virtual void InitSelfUpdateWithBaseUrl(string recievedBaseUrl) {
		if (!updateChecked) {
			baseURL = recievedBaseUrl;
			// Logs the URL before the enabled test, so it appears even when the update then turns
			// out to be disabled.
			RenderSharp.Debug.Log("Updater: Looking for version file ("+baseURL+VERSION_FILE_SUBPATH+")");
			if (IsUpdateEnabled() && !String.IsNullOrEmpty(baseURL)) {
				StartCoroutine(CheckForUpdates());
			} else {
				RenderSharp.Debug.Log("Updater: Disabled. (disable.selfupdate)");
			}
		}
	}

	public virtual bool IsUpdateEnabled() {
		return !File.Exists(Application.dataPath+"/../disable.selfupdate");
	}

	public virtual bool IsBetaTestingEnabled() {
		return PlayerPrefs.GetInt(kConstants.PLAYERPREFS_BETA_TEST) > 0;
	}

	//*********************************************************************************************
	//	Local Methods (RenderPlayerSelfUpdater)
	//*********************************************************************************************

	public virtual IEnumerator CheckForUpdates() {
		DownloadStruct www = RenderPlayer.downloadManager.CreateDownload(baseURL+VERSION_FILE_SUBPATH);
		www.SetReadOnly(true);
		yield return StartCoroutine(www.WaitForDownload());

		// An empty error string means the download succeeded; any other value skips parsing and
		// leaves versionObject as it was.
		if(String.IsNullOrEmpty(www.error)) {
			versionObject = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(www.text));
			// An update needs latest_version above the current build and the current build at
			// least minimum_version. Example: latest 120, minimum 100, build 110 updates; build 95
			// is too old and build 120 is current, so neither updates.
			if (kJson.JsonToInt(ReadVersionFileValue("latest_version")) > (kConverter.StringToInt(RenderPlayer.renderPlayer.buildNumber)) &&
					(kConverter.StringToInt(RenderPlayer.renderPlayer.buildNumber)) >= kJson.JsonToInt(ReadVersionFileValue("minimum_version"))) {
				string isBeta = (IsBetaTestingEnabled() ? "BETA " : String.Empty);
				RenderSharp.Debug.Log("Updater: new "+isBeta+"update available (v"+kJson.JsonToInt(ReadVersionFileValue("latest_version"))+")");
				hasNewVersion = true;
				StartCoroutine(DownloadUpdate());
			} else {
				RenderSharp.Debug.Log("Updater: No update available for this version.");
			}
		} else {
			RenderSharp.Debug.Log("Updater: Error during the download ("+www.error+")");
		}
		// Set whatever the outcome, so a failed or empty check is not retried in this run.
		updateChecked = true;
	}

	public virtual IEnumerator DownloadUpdate() {

		//Downloading

		string updateURL = kJson.JsonToString(ReadVersionFileValue("updater_url_"+RenderPlayer.renderPlayer.versionNumber));
		if (String.IsNullOrEmpty(updateURL)) {
			updateURL = kJson.JsonToString(ReadVersionFileValue("updater_url"));
		}
		updateURL = baseURL + updateURL;

		DownloadStruct www = RenderPlayer.downloadManager.CreateDownload(updateURL);
		www.SetReadOnly(true);
		yield return StartCoroutine(www.WaitForDownload());

		RenderSharp.Debug.Log("Updater: Downloading from: "+updateURL);

		if(String.IsNullOrEmpty(www.error)) {
			// Deletes any earlier updater before writing, so the bytes just downloaded replace it.
			if (File.Exists(Application.dataPath + UPDATER_FILE_NAME)) {
				File.Delete(Application.dataPath + UPDATER_FILE_NAME);
			}
			File.WriteAllBytes(Application.dataPath+UPDATER_FILE_NAME, www.bytes);
			RenderSharp.Debug.Log("Updater: Download completed.");
			// DoUpdate launches the file at the same data-folder path it was just written to.
			DoUpdate(Application.dataPath+UPDATER_FILE_NAME);
		} else {
			RenderSharp.Debug.Log("Updater: Error ("+www.error+")");
		}
	}

	public virtual void DoUpdate(string updateFile) {
		RenderSharp.Debug.Log("Updater: Install update.");
		if (IsItSafeToOverride()) {

			ProcessStartInfo updateProcess = new ProcessStartInfo();
			updateProcess.FileName = Application.dataPath + UPDATER_FILE_NAME;
			updateProcess.Arguments = "/S";
			// Process.Start returns at once; the player keeps running while the installer starts.
			Process.Start(updateProcess);
		}
	}

	/// <summary>
	/// Counts running processes with this player's process name but a different id; any such
	/// instance blocks the update. Processes that have exited, or that throw while being inspected,
	/// are skipped rather than counted.
	/// </summary>
	public virtual bool IsItSafeToOverride() {
		Process p1 = Process.GetCurrentProcess();
		string pname = p1.ProcessName;
		Process[] ps = Process.GetProcesses();
		int count = 0;
		foreach (Process p in ps) {
			try {
				if (p == null)
					continue;
				if (p.HasExited)
					continue;
				if (pname == p.ProcessName)
					if (p.Id != p1.Id)
						count++;
			} catch (InvalidOperationException) {
			} catch (System.ComponentModel.Win32Exception) {
			}
		}
		if (count > 0) {
			RenderSharp.Debug.Log("Updater: Multiple Player instances detected, update skipped. ");
			return false;
		} else {
			return true;
		}
	}

	public virtual JsonData ReadVersionFileValue(string key) {
		return ReadVersionFileValue(key, true);
	}

	/// <summary>
	/// Splits the player mode name at underscores: the first piece becomes the mode and the second
	/// plus "_updater" the platform. Example: a mode named A_B reads A/B_updater/key, or
	/// A/B_updater_beta/key with beta on. The mode name needs at least one underscore, and pieces
	/// after the second are ignored.
	/// </summary>
	public virtual JsonData ReadVersionFileValue(string key, bool useBeta) {
		string str = RenderPlayer.renderPlayer.playerMode.ToString();
		string[] strSplitted = str.Split("_"[0]);
		strSplitted[1] += "_updater";
		if (useBeta && IsBetaTestingEnabled()) {
			strSplitted[1] += "_beta";
		}
		return ReadVersionFileValue(strSplitted[0], strSplitted[1], key);
	}

	/// <summary>
	/// Returns null when the path is absent, which lets DownloadUpdate fall back from the
	/// version-specific URL key to the generic one.
	/// </summary>
	public virtual JsonData ReadVersionFileValue(string mode, string platform, string key) {
		if (kJson.JsonContainsKey(versionObject, mode+"/"+platform+"/"+key)) {
			return kJson.JsonGetData(versionObject, mode+"/"+platform+"/"+key);
		} else {
			return null;
		}
	}

	//*********************************************************************************************
	//	Event Methods
	//*********************************************************************************************

	public virtual void OnReady() {
		// Entry point: starts the update check with the base URL supplied by the data source.
		InitSelfUpdateWithBaseUrl(k.dataSource.GetBaseUrl());
	}

	//*********************************************************************************************
	//	Handler Methods
	//*********************************************************************************************

	public virtual void Main() {}

}
