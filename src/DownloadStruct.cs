/*
 * Runs a single download that starts inside its constructor and then exposes the result as text,
 * bytes, texture, audio, movie or asset bundle. Every constructor goes through Initialize, which
 * rewrites the URL with account or session parameters, picks a content type from the file
 * extension, registers with the shared download manager, and fetches through a WebClient, Unity's
 * WWW or a blocking WebRequest. For WWW-based downloads, isDone only advances when UpdateFromWWW
 * is called again and again. UpdateFromWWW copies the results out and can refresh the player's
 * session postfix from cookies. WebClient file downloads are saved to a local file, which
 * UpdateFromWWW reopens through WWW once the completion callback has fired.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using Debug = RenderSharp.Debug;
/// <summary>
/// Serializable holder for a proxy server and its login; each field starts as an empty string
/// rather than null.
/// </summary>
[System.Serializable]
public class EditorProxySettingsStruct  {

	public string server = "";
	public string username = "";
	public string password = "";
}
[System.Serializable]
public class DownloadStruct  {

	[HideInInspector]public string name;
	public AssetBundle assetBundle;
	public AudioClip audioClip;
	[HideInInspector]public byte[] bytes;
	public string error;
	public bool isDone;
	public MovieTexture movie;
	public float progress;
	[HideInInspector]public string text;
	public Texture2D texture;
	public string url;
	protected DownloadMethod downloadMethod = DownloadMethod.UnityWWW;
	protected float startTime;
	protected float timeTaken;
	protected DownloadType downloadType = DownloadType.Text;
	protected kDownloadManager downloadManager;
	protected string localFilePath = "";
	protected bool readOnly;
	/// <summary>
	/// Set by DownloadFileCallback; together with a null www it tells UpdateFromWWW to open the
	/// local file.
	/// </summary>
	protected bool fileDownloaded;
	/// <summary>
	/// True when this download carried the special account login, so UpdateFromWWW captures the
	/// session id it returns even if the postfix already has one.
	/// </summary>
	protected bool useSpecialAccount;
	protected string[] downloadsToWait = new string[] {};
	protected bool forceSecureProtocol = true;
	/// <summary>
	/// True only for the version/crc constructors, and only when the URL is neither a file URL nor
	/// a localhost URL.
	/// </summary>
	protected bool useCache;
	protected WWW www;	protected int cacheVersion;	protected int cacheCrc;
	protected WebClient client;
	protected bool isAborted;
	/// <summary>
	/// Constructors without a method default to UnityWWW; those without version and crc disable the
	/// cache.
	/// </summary>
	public DownloadStruct (string _url) : this(_url, DownloadMethod.UnityWWW)
	{
	}
	public DownloadStruct (string _url, DownloadMethod downloadMethod) 
	{
		Initialize(_url, 0, 0, false, new string[0], downloadMethod);	
	}
	public DownloadStruct (string _url, string[] _downloadsToWait) 
	{
		Initialize(_url, 0, 0, false, _downloadsToWait, DownloadMethod.UnityWWW);
	}
	public DownloadStruct (string _url, string[] _downloadsToWait, DownloadMethod _method) 
	{
		Initialize(_url, 0, 0, false, _downloadsToWait, _method);
	}
	public DownloadStruct (string _url, int _version, int _crc) 
	{
		Initialize(_url, _version, _crc, true, new string[0], DownloadMethod.UnityWWW);
	}
	public DownloadStruct (string _url, int _version, int _crc, string[] _downloadsToWait) 
	{
		Initialize(_url, _version, _crc, true, _downloadsToWait, DownloadMethod.UnityWWW);
	}
	public DownloadStruct (string _url, int _version, int _crc, string[] _downloadsToWait, DownloadMethod downloadMethod) 
	{
		Initialize(_url, _version, _crc, true, _downloadsToWait, downloadMethod);
	}
	public virtual bool GetIsAborted ()
	{
		return isAborted;
	}
	public virtual void SetIsAborted (bool isAborted)
	{
		this.isAborted = isAborted;
	}
	public virtual WWW GetWWW ()
	{
		return www;
	}
	public virtual void SetWWW (WWW www)
	{
		this.www = www;
	}
	public virtual DownloadType GetDownloadType ()
	{
		return downloadType;
	}
	public virtual void SetDownloadType (DownloadType downloadType)
	{
		this.downloadType = downloadType;
	}
	public virtual DownloadMethod GetDownloadMethod ()
	{
		return downloadMethod;
	}
	public virtual void SetTime ()
	{
		// Elapsed game time since Initialize recorded startTime.
		timeTaken = Time.time - startTime;	
	}
	public virtual void SetDownloadManager ()
	{
		downloadManager = RenderPlayer.downloadManager;
	}
	public virtual void Initialize (string _url, int _version, int _crc, bool _fromCache, string[] _downloadsToWait, DownloadMethod downloadMethod)
	{
		isDone = false;
		this.downloadMethod = downloadMethod;
		
		_url = _url.Replace("file://jar:", "jar:file://");
		
		// The special account login replaces any query or fragment on the URL. The stored account
		// is then cleared, so only this one download uses it.
		if (RenderPlayer.renderPlayer.HasSpecialAccount() && _url.IndexOf("text2speech") == -1)
		{
			useSpecialAccount = true;
			string[] account = RenderPlayer.renderPlayer.GetSpecialAccount();
			// "?"[0] is the char '?', so this keeps only the part before the first question mark.
			if (_url.IndexOf("?")>-1) _url = _url.Split("?"[0])[0];
			if (_url.IndexOf("#")>-1) _url = _url.Split("#"[0])[0];
			
			_url = _url + "?loginname=" + WWW.EscapeURL(account[0]) + "&password=" + WWW.EscapeURL(account[1]);
			
			string[] emptyAccount = new string[] {string.Empty,string.Empty};
			RenderPlayer.renderPlayer.SetSpecialAccount(emptyAccount);
		}
		else if (_url.IndexOf("PHPSESSID=")==-1 && 
					_url.IndexOf("login_token=")==-1 && 
					!IsSessionAlreadyEncoded(_url) && 
					_url.IndexOf("text2speech") == -1 &&
					_url.IndexOf(kConstants.PROTOCOL_FILE)==- 1 &&
					_url.IndexOf("localhost:")==- 1 )
		{
			// The session postfix is added only when the URL has no session or token yet and is
			// not a file or localhost URL. The postfix is treated as starting with '?', so
			// "a.php?x=1" plus "?PHPSESSID=s" gives "a.php?x=1&PHPSESSID=s".
			if (_url.IndexOf("?") == - 1) _url = _url + RenderPlayer.renderPlayer.GetUrlSessionPostFix();
			else _url = _url + RenderPlayer.renderPlayer.GetUrlSessionPostFix().Replace("?", "&");
		}
		// Removes empty session parameters, for example "q?PHPSESSID=&SID=&v=1" becomes
		// "q?SID=&v=1" and then "q?v=1"; the next lines strip empty ones left at the end.
		_url = _url.Replace("PHPSESSID=&", string.Empty).Replace("SID=&", string.Empty).Replace("login_token=&", string.Empty);
		_url = kUtils.TrimEnd(_url, "PHPSESSID=");
		_url = kUtils.TrimEnd(_url, "SID=");
		_url = kUtils.TrimEnd(_url, "login_token=");
		
		// Local file and localhost URLs lose their whole query string.
		if (_url.IndexOf(kConstants.PROTOCOL_FILE) > -1 || _url.IndexOf("localhost:") > -1) if (_url.IndexOf("?")>-1) _url = _url.Substring(0, _url.IndexOf("?"));
		useCache = _fromCache && _url.IndexOf(kConstants.PROTOCOL_FILE)==-1 && _url.IndexOf("localhost:")==-1;
			
		cacheVersion = _version;
		cacheCrc = _crc;
		
		string path = kUtils.ExtractDirectory(kUtils.ClearUrlParameterListFromEnd(_url));
		string file = kUtils.ExtractFileName(kUtils.ClearUrlParameterListFromEnd(_url));
		
		name = file;
		// The type must be known before fetching, because it decides between a string download and
		// a file download, and which WWW result is copied.
		SetDownloadType(_url);
		if (downloadManager == null) SetDownloadManager();
		// The download is registered with the manager before any fetch starts, so even downloads
		// that finish at once are tracked.
		downloadManager.AddDownload(this);
		url = _url;
		
		startTime = Time.time;
		
		// Any URL the manager proxies is forced onto WebClient, whatever method was requested.
		if (downloadManager.UseProxy(url) || downloadMethod == DownloadMethod.UnityWebClient)
		{
			this.downloadMethod = DownloadMethod.UnityWebClient;
			client = new WebClient();
			client.Encoding = System.Text.Encoding.UTF8;
			
			Debug.Log(">>> Getting proxy: "+url.Split("?"[0])[0]);
			if (downloadManager.UseProxy(_url))
			{
				client.Proxy = downloadManager.GetProxy();
				client.Headers[HttpRequestHeader.UserAgent] = "Elnono3D_UnityPlayer_Proxy";
			}
			//SSL projects pass get request over SSL.
			ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(MyRemoteCertificateValidationCallback);
			// Text goes through the blocking DownloadString, so the download is complete when the
			// constructor returns, with error set if it failed.
			if (downloadType == DownloadType.Text)
			{
				try {
					text = client.DownloadString(_url);
				}
				catch (System.Exception e)
				{
					Debug.LogError("************************** Download Exception **************************\n"+e+"\n************************************************************************");
					error = e.ToString();
				}
				isDone = true;
				SetTime();
				progress = 1.0f;
			}
			else
			{
				//File letöltése...
				if (!System.IO.Directory.Exists(downloadManager.GetDownloadDirectory())) System.IO.Directory.CreateDirectory(downloadManager.GetDownloadDirectory());
				
				try {
					//file cachet itt még nem töröljük...
					localFilePath = downloadManager.GetDownloadDirectory()+file;
					// Avoids overwriting an existing file: if "a.png" exists it tries "a_1.png",
					// then "a_2.png", and so on until a name is free.
					if (System.IO.File.Exists(localFilePath)) {
						string name = downloadManager.GetDownloadDirectory()+kUtils.ExtractName(file);
						string extension = kUtils.ExtractExtension(file);
						int i = 1;
						while (System.IO.File.Exists(localFilePath)){
							localFilePath = name+"_"+i+"."+extension;
							i++;
						}
					}
					
					Uri uri = new Uri(_url);
					client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadProgressChanged);
					client.DownloadFileCompleted += new AsyncCompletedEventHandler(DownloadFileCallback);
					// Asynchronous: isDone stays false here until UpdateFromWWW opens the saved
					// file after DownloadFileCallback runs.
					client.DownloadFileAsync(uri, localFilePath);
				}
				catch (System.Exception e)
				{
					Debug.LogError("************************** Download Exception **************************\n"+e+"\n************************************************************************");
					error = e.ToString();
					isDone = true;
					SetTime();
					progress = 1.0f;
				}
			}
		}
		else if (downloadMethod == DownloadMethod.UnityWWW) 
		{
			// Only bundles can come from the cache; it is keyed by the version and crc.
			if (useCache && downloadType == DownloadType.Bundle) www = WWW.LoadFromCacheOrDownload(_url, _version, (uint)_crc);
			else www = new WWW(_url);
			
			// Polls once right away; later calls to UpdateFromWWW complete it.
			UpdateFromWWW();
		}
		else if (downloadMethod == DownloadMethod.WebRequest) 
		{
			try 
			{
				ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(MyRemoteCertificateValidationCallback);
				// GetResponse blocks. Only Text is handled; other types only log a warning and
				// leave isDone false.
				WebRequest item = WebRequest.Create (url);
				WebResponse response = item.GetResponse();
				if (downloadType == DownloadType.Text)
				{
					StreamReader reader = new StreamReader (response.GetResponseStream());
					text = reader.ReadToEnd();
					isDone = true;
					SetTime();
					progress = 1.0f;
				}
				else Debug.LogWarning("A donwloadType nincs implementálva a WebRequest download methodhoz!");
			} 
			catch (WebException e)
			{
				// For HTTP error responses the body is still read into text, next to the exception
				// in error.
				if (e.Response != null)
				{
					StreamReader reader = new StreamReader (e.Response.GetResponseStream());
					text = reader.ReadToEnd();
				}
				error = e.ToString();
				isDone = true;
				SetTime();
				progress = 1.0f;				
			}
		}
		
		if (forceSecureProtocol) Debug.Log("Forcing secure protocol: "+_url.Split("?"[0])[0]);
	}
	public virtual bool MyRemoteCertificateValidationCallback(
	System.Object sender,
	X509Certificate certificate,
	X509Chain chain,
	SslPolicyErrors sslPolicyErrors)
	{
	  // A certificate is accepted only when there are no SSL policy errors at all.
	  return sslPolicyErrors == SslPolicyErrors.None;
	}
	public virtual void SetDownloadType (string _url)
	{
		string extension = kUtils.ExtractExtension(kUtils.ClearUrlParameterListFromEnd(_url)).ToLower();
		// A URL with no extension counts as Text; an extension not listed keeps the current
		// downloadType, which defaults to Text.
		if (extension == "txt" || extension == "xml" || extension == "php" || extension == string.Empty) downloadType = DownloadType.Text;
		else if (extension == "png" || extension == "jpg" || extension == "jpeg") downloadType = DownloadType.Image;
		else if (extension == "mpg" || extension == "mpeg") downloadType = DownloadType.Movie;
		else if (extension == "ogg" || extension == "mp3") downloadType = DownloadType.Audio;
		else if (extension == "zip") downloadType = DownloadType.Raw;
		else if (extension == "d3d" || extension == "a3d" || extension == "i3d" || extension == "w3d") downloadType = DownloadType.Bundle;
	}
	public virtual void DownloadProgressChanged (object sender,  DownloadProgressChangedEventArgs e)
	{
		float received;
		float.TryParse(e.BytesReceived.ToString(), out received);
		float total;
		float.TryParse(e.TotalBytesToReceive.ToString(), out total);
		// Fraction of the file received, for example 512 of 2048 bytes gives 0.25.
		progress = received/total;
	}

	public virtual void DownloadFileCallback (object sender,  AsyncCompletedEventArgs e)
	{
		// Switching back to UnityWWW makes GetSessionID and the rest of the code treat the saved
		// file as a WWW download.
		downloadMethod = DownloadMethod.UnityWWW;
		fileDownloaded = true;
	}
	
	public virtual IEnumerator WaitForDownload ()
	{
		while (!isDone)
		{
			yield return null;
		}
		// Proxied non-text downloads leave a temporary local file, which is deleted once the
		// download is done.
		if (downloadManager.UseProxy(url) && downloadType != DownloadType.Text) DeleteLocalFile();
	}
	public virtual void DeleteLocalFile ()
	{
		if (!kUtils.StringEmpty(localFilePath) && System.IO.File.Exists(localFilePath)) System.IO.File.Delete(localFilePath);
	}
	public virtual void Dispose ()
	{
		if (downloadManager == null) SetDownloadManager();
		// Abort only marks the download done with an "Aborted" error; www is disposed below.
		if (!isDone) Abort();
		downloadManager.RemoveDownload(this);
		if (www != null) www.Dispose();
	}
	public virtual AudioClip GetAudioClip (bool _threeD)
	{
		// These methods need www to be set, which is not the case for WebClient text downloads or
		// WebRequest downloads.
		return www.GetAudioClip(_threeD);
	}
	public virtual AudioClip GetAudioClip (bool _threeD, bool _stream)
	{
		return www.GetAudioClip(_threeD, _stream);
	}
	public virtual AudioClip GetAudioClip (bool _threeD, bool _stream, AudioType _audioType)
	{
		return www.GetAudioClip(_threeD, _stream, _audioType);
	}
	public virtual void LoadImageIntoTexture (Texture2D _texture)
	{
		_texture = texture;
	}
	public virtual Texture2D GetTexture ()
	{
		return texture;
	}
	public virtual string GetSessionID ()
	{
		string sessionID = string.Empty; 
		if (downloadMethod == DownloadMethod.UnityWWW || downloadMethod == DownloadMethod.UnityWebClient)
		{
			// Session cookies are read from the WWW response headers.
			Dictionary<string, string> cookies = UnityCookies.ParseCookies(www);
			if (cookies.ContainsKey("PHPSESSID")) sessionID = cookies["PHPSESSID"];
		}
		return sessionID;
	}
	public virtual void SetReadOnly (bool _state)
	{
		readOnly = _state;
	}
	public virtual bool IsReadOnly ()
	{
		return readOnly;
	}
	public virtual bool IsSessionAlreadyEncoded (string _url)
	{
		 return _url.Contains(kConstants.GALVODEX_SCENE_ACCESS_API_URL) || _url.Contains(kConstants.GALVODEX_LOG_OPEN_EVENT_URL) || _url.Contains(kConstants.GALVODEX_INIT_M3D_APP_URL);
	}

	public virtual void SetForceSecureProtocol (bool _state)
	{
		forceSecureProtocol = _state;
	}
	public virtual bool GetForceSecureProtocol ()
	{
		return forceSecureProtocol;
	}
	public virtual void Abort ()
	{
		SetIsAborted(true);
		error = "Aborted";
		isDone = true;
		SetTime();
		Debug.Log("Download aborted.");
	}
	public virtual void UpdateFromWWW ()
	{
		if (fileDownloaded && www == null) {
			// Opens the saved local file through WWW with the file protocol prefix, using the
			// cache for bundles exactly as a direct download would.
			if (useCache && downloadType == DownloadType.Bundle) www = WWW.LoadFromCacheOrDownload(kConstants.PROTOCOL_FILE+"/"+WWW.UnEscapeURL(localFilePath), cacheVersion, (uint)cacheCrc);
			else www = new WWW(kConstants.PROTOCOL_FILE+"/"+WWW.UnEscapeURL(localFilePath));
		}
		if (www != null && !isDone)
		{
			if (www.isDone)
			{
				url = www.url;
				error = www.error;
				// The session id is taken from cookies only when the player's postfix has no
				// session id yet, or right after a special account login.
				if (!RenderPlayer.renderPlayer.HasUrlSessionIdInPostFix() || useSpecialAccount)
				{
					string sessionID = GetSessionID();
					if (!kUtils.StringEmpty(sessionID)) 
					{
						RenderPlayer.renderPlayer.SetSessionID(sessionID);
						if (RenderPlayer.renderPlayer.GetUrlSessionPostFix().IndexOf("telrilia_query=") > -1)
							RenderPlayer.renderPlayer.SetUrlSessionPostFix(RenderPlayer.renderPlayer.GetUrlSessionPostFix()+"&PHPSESSID="+sessionID+"&SID="+sessionID+"&"+kConstants.RENDERPLAYER_VERSION_ID+"="+RenderPlayer.renderPlayer.versionNumberPrefix+"."+RenderPlayer.renderPlayer.versionNumber);
						else RenderPlayer.renderPlayer.SetUrlSessionPostFix("?PHPSESSID="+sessionID+"&SID="+sessionID+"&"+kConstants.RENDERPLAYER_VERSION_ID+"="+RenderPlayer.renderPlayer.versionNumberPrefix+"."+RenderPlayer.renderPlayer.versionNumber);
						useSpecialAccount = false;
					}
				}
				if (string.IsNullOrEmpty(www.error))
				{
					if (downloadType != DownloadType.Bundle)
					{
						bytes = www.bytes;
					}
					if (downloadType == DownloadType.Bundle) assetBundle = www.assetBundle;
					if (downloadType == DownloadType.Text) text = www.text;
					// A texture of exactly 8 by 8 pixels is treated as no image and leaves texture
					// null.
					if (downloadType == DownloadType.Image) if (www.texture && www.texture.width == 8 && www.texture.height == 8) texture = null; else texture = www.texture;
					if (downloadType == DownloadType.Movie) movie = www.movie;
					// Audio streams when the file name contains "music"; ".mp3" decodes as MPEG
					// and any other extension as Ogg Vorbis.
					if (downloadType == DownloadType.Audio) audioClip = www.GetAudioClip(false, name.IndexOf("music")>-1, kUtils.ExtractExtension(name).ToLower() == "mp3" ? AudioType.MPEG : AudioType.OGGVORBIS);
				}
			}
			if (downloadManager == null) SetDownloadManager();
			// Proxied downloads skip this because their progress comes from the WebClient progress
			// event.
			if (!downloadManager.UseProxy(url)) progress = www.progress;
			// isDone simply follows www, so the results above are copied on the same call that
			// marks the download done.
			isDone = www.isDone;
			SetTime();
		}
	}
}
