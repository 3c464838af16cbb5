/*
 * Dialog window for editing proxy server, username and password in a two-column layout. Labels are
 * read once from the language service JSON during Update, and OnLanguageChanged clears the flag so
 * they reload. OnSkinChanged makes Content fetch the label style again. OK stores the values,
 * passes them to an available download manager, reloads the scene and hides the window; Cancel
 * only hides it.
 */
using UnityEngine;

[System.Serializable]
public class WindowProxySettings : kWindow {
	// protected variables
	protected GUIStyle windowStyle;
	protected int firstColumnMinWidth;
	protected bool updateGUIStyle = true;
	protected bool textsUpdated;

	// labels
	protected string labelServer = string.Empty;
	protected string labelUsername = string.Empty;
	protected string labelPassword = string.Empty;
	protected string labelButtonOk = string.Empty;
	protected string labelButtonCancel = string.Empty;

	// proxy settings
	protected string server = string.Empty;
	protected string username = string.Empty;
	protected string password = string.Empty;

	protected override void Content(Rect rect, bool isRTL, Event @event) {
		// update GUI style
		if (updateGUIStyle && GUI.skin) {
			// The style is re-fetched only when a skin exists, so the flag stays set until one
			// does.
			windowStyle = GUI.skin.GetStyle("Window Dialog Label");
			updateGUIStyle = false;
		}
		// determine first column width
		firstColumnMinWidth = (int) Mathf.Max(windowStyle.CalcSize(new GUIContent(labelServer)).x, windowStyle.CalcSize(new GUIContent(labelUsername)).x, windowStyle.CalcSize(new GUIContent(labelPassword)).x);
		if (windowStyle != null) {
			GUILayout.BeginVertical(windowStyle);
			// server
			GUILayout.BeginHorizontal();
			GUILayout.Label(labelServer, GUILayout.Width(firstColumnMinWidth));
			// The field fills the width left after the label column and the style padding; for
			// example 300 − 80 − 20 gives 200.
			server = GUILayout.TextField(server, GUILayout.Width(rect.width - firstColumnMinWidth - windowStyle.padding.horizontal));
			GUILayout.EndHorizontal();
			// username
			GUILayout.BeginHorizontal();
			GUILayout.Label(labelUsername, GUILayout.Width(firstColumnMinWidth));
			username = GUILayout.TextField(username, GUILayout.Width(rect.width - firstColumnMinWidth - windowStyle.padding.horizontal));
			GUILayout.EndHorizontal();
			// password
			GUILayout.BeginHorizontal();
			GUILayout.Label(labelPassword, GUILayout.Width(firstColumnMinWidth));
			// char.Parse("*") yields the single mask character shown in place of each typed one.
			password = GUILayout.PasswordField(password, char.Parse("*"), GUILayout.Width(rect.width - firstColumnMinWidth - windowStyle.padding.horizontal));
			GUILayout.EndHorizontal();
			// footer
			GUILayout.BeginHorizontal();
			// The settings are stored and applied before the scene reloads and the window hides.
			if (GUILayout.Button(labelButtonOk)) {
				SendProxySettings();
				ReloadScene();
				Hide();
			}
			if (GUILayout.Button(labelButtonCancel))
				Hide();
			GUILayout.EndHorizontal();

			GUILayout.EndVertical();
		}
		// update size
		if (@event.type == EventType.Repaint) {
			// After EndVertical this is the whole vertical group, and it is read only on Repaint,
			// so the window height follows the laid-out content.
			Rect lastRect = GUILayoutUtility.GetLastRect();
			ResizeToContentSize((int) rect.width, (int) lastRect.height);
		}
	}

	public override void Update() {
		base.Update();
		UpdateTexts();
	}

	protected virtual void UpdateTexts() {
		if (!textsUpdated && k.data && kData.language != null && kData.language.service != null) {
			// Without the key, labels keep their current text, yet the flag below is still set, so
			// nothing is retried until the language changes.
			if (kJson.JsonContainsKey(kData.language.service, "windows/proxySettings")) {
				LitJson.JsonData settings = kData.language.service["windows"]["proxySettings"];
				title           = kJson.JsonToString(settings["title"]);
				labelServer     = kJson.JsonToString(settings["server"]);
				labelUsername   = kJson.JsonToString(settings["username"]);
				labelPassword   = kJson.JsonToString(settings["password"]);
				labelButtonOk   = kJson.JsonToString(settings["yesButton"]);
				labelButtonCancel = kJson.JsonToString(settings["noButton"]);
			}
			textsUpdated = true;
		}
	}

	protected override void SendProxySettings() {
		// PlayerPrefs keep Base64-encoded strings, while the download manager gets the raw values.
		PlayerPrefs.SetString(kConstants.PLAYERPREFS_PROXY_SERVER, kConverter.EncodeBase64(server));
		PlayerPrefs.SetString(kConstants.PLAYERPREFS_PROXY_USERNAME, kConverter.EncodeBase64(username));
		PlayerPrefs.SetString(kConstants.PLAYERPREFS_PROXY_PASSWORD, kConverter.EncodeBase64(password));
		// k.downloadManager is preferred; if neither manager exists, only PlayerPrefs are updated.
		if (k.downloadManager != null)
			k.downloadManager.SetProxySettings(server, username, password);
		else if (RenderPlayer.downloadManager != null)
			RenderPlayer.downloadManager.SetProxySettings(server, username, password);
	}

	protected override void ReloadScene() {
		RenderPlayer.renderPlayer.ReloadScene();
	}

	// MARK: - events
	
	public override void OnSkinChanged (object[] @params) {
		updateGUIStyle = true;
	}

	public override void OnLanguageChanged(object[] @params) {
		textsUpdated = false;
	}
}
