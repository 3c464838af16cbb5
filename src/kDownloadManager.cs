/*
 * Keeps the list of active DownloadStruct objects, polls the WWW-based ones every frame, and holds
 * the proxy and temporary download directory they use. CreateDownload normalizes the url's scheme
 * and returns a matching live download when reuse is allowed. Otherwise it constructs a new
 * DownloadStruct, which registers itself through AddDownload. The list is an array that is
 * replaced on each add or removal, never resized. Start must run before file downloads, since it
 * sets the directory they write to.
 */
using System;
using UnityEngine;
[System.Serializable]
[AddComponentMenu ("Teltatix Assets NG/Utils/DownloadManager")]
public class kDownloadManager : kAsset  {

	public DownloadStruct[] downloads = new DownloadStruct[] {};
	public bool useProxy = false;
	public EditorProxySettingsStruct editorProxySettings = new EditorProxySettingsStruct();
	
	/// <summary>
	/// Empty until Start sets it; it ends with a slash so a file name can be appended directly.
	/// </summary>
	private string downloadDirectory = string.Empty;
	
	private System.Net.ICredentials credentials;
	private System.Net.WebProxy proxy;
	
	private bool forceSecureProtocol = true;
	private bool cacheMaintanceNeeded = true;
	
	public override void SetCacheMaintanceNeeded (bool b)
	{
		cacheMaintanceNeeded = b;
	}
	
	public override void Start ()
	{
		downloadDirectory = Application.persistentDataPath+"/TempDownloadFiles/";
	}
	public override void Update () 
	{
		// Only UnityWWW downloads are polled; WebClient file downloads join once their completion
		// callback switches their method.
		foreach (DownloadStruct item in downloads)
		{
			if (item.GetDownloadMethod() == DownloadMethod.UnityWWW) item.UpdateFromWWW();
		}
	}
	public override string GetDownloadDirectory ()
	{
		return downloadDirectory;
	}
	public override bool UseProxy ()
	{
		return useProxy;
	}
	public override bool UseProxy (string _url)
	{
		// Localhost urls bypass the proxy, and a null url counts as proxied whenever a proxy is
		// on.
		return useProxy && (_url == null || _url.IndexOf("localhost:") < 0); 
	}
	public override System.Net.IWebProxy GetProxy ()
	{
		return proxy;
	}
	public override void SetProxySettings (string _server, string _username, string _password)
	{
		Debug.Log(_server+" "+_username);
		// Credentials are attached only when a username or password is given; the true argument
		// bypasses the proxy for local addresses.
		if (kUtils.StringEmpty(_username) && kUtils.StringEmpty(_password))
		{
			proxy = new System.Net.WebProxy(_server, true);
		}
		else
		{
			credentials = new System.Net.NetworkCredential(_username, _password);
			proxy = new System.Net.WebProxy(_server, true, null, credentials);
		}
		useProxy = true;
		RenderSharp.Debug.Log(">>> Using proxy...");
	}
	public override DownloadStruct CreateDownload (string _url)
	{
		return CreateDownload(_url, true);
	}
	public override DownloadStruct CreateDownload (string _url, string[] _downloadsToWait)
	{
		return CreateDownload(_url, true, _downloadsToWait);
	}
	public override DownloadStruct CreateDownload (string _url, bool _useExisting)
	{
		return CreateDownload(_url, _useExisting, new string[0]);
	}
	public override DownloadStruct CreateDownload (string _url, bool _useExisting, string[] _downloadsToWait)
	{
		return CreateDownload(_url, _useExisting, _downloadsToWait, DownloadMethod.UnityWWW);
	}
	public override DownloadStruct CreateDownload (string _url, bool _useExisting, DownloadMethod _method)
	{
		return CreateDownload(_url, _useExisting, new string[0], _method);
	}
	public override DownloadStruct CreateDownload (string _url, bool _useExisting, string[] _downloadsToWait, DownloadMethod _method)
	{
        bool doReplaceUrl = false;
        _url = kUtils.AddHttpProtocol(_url);
        // With a proxy, urls are forced to the non-secure scheme; otherwise, when forcing is on,
        // they are forced to the secure one. doReplaceUrl records whether that changed the url.
        if (UseProxy()) _url = kUtils.ForceNonSecureProtocol(_url);

        else if (forceSecureProtocol && !UseProxy(_url)){
            if (!kUtils.StringsEqual(_url, kUtils.ForceSecureProtocol(_url)))
                doReplaceUrl = true;
            _url = kUtils.ForceSecureProtocol(_url);
        }

		// Reuse needs an exact match on the final url and skips aborted or failed downloads.
		if (_useExisting)
		{
			for (int i = 0;i<downloads.Length;i++)
			{
				if (downloads[i].url == _url && !downloads[i].GetIsAborted() && string.IsNullOrEmpty(downloads[i].error))
				{
					return downloads[i];
				}
			}
		}
		// The constructor starts the request and adds it to the download list, so nothing is added
		// here.
		DownloadStruct dwn = new DownloadStruct(_url, _downloadsToWait, _method);
        dwn.SetForceSecureProtocol(doReplaceUrl);
		return dwn;
	}
	public override DownloadStruct CreateDownload (string _url, int _version, int _crc)
	{
		return CreateDownload(_url, _version, _crc, new string[0]);
	}
	public override DownloadStruct CreateDownload (string _url, int _version, int _crc, string[] _downloadsToWait)
	{
		bool doReplaceUrl = false;
        _url = kUtils.AddHttpProtocol(_url);
		if (UseProxy()) _url = kUtils.ForceNonSecureProtocol(_url);
		
        else if (forceSecureProtocol && !UseProxy(_url)){
            if (!kUtils.StringsEqual(_url, kUtils.ForceSecureProtocol(_url)))
                doReplaceUrl = true;
            _url = kUtils.ForceSecureProtocol(_url);
        }
        
		// This overload always tries reuse before creating a cached download.
		for (int i = 0;i<downloads.Length;i++)
		{
			if (downloads[i].url == _url && !downloads[i].GetIsAborted() && string.IsNullOrEmpty(downloads[i].error)) return downloads[i];
		}
		DownloadStruct dwn = new DownloadStruct(_url, _version, _crc, _downloadsToWait);
        dwn.SetForceSecureProtocol(doReplaceUrl);
		return dwn;
	}
	/// <summary>
	/// Posts the form (an empty one when none is given) to the url and calls back with the
	/// finished request, failed or not, in the frame it finishes. A caller that reads what the
	/// callback sets waits for the returned coroutine (RenderPlayer's versioning check reads
	/// openIsDenied); the frames go on meanwhile.
	/// </summary>
	public virtual Coroutine PostUrl (Action<UnityEngine.Networking.UnityWebRequest> _callback, string _url, WWWForm form = null)
	{
		return StartCoroutine(DoPostUrl(_callback, _url, form));
	}
	private System.Collections.IEnumerator DoPostUrl (Action<UnityEngine.Networking.UnityWebRequest> _callback, string _url, WWWForm form)
	{
		UnityEngine.Networking.UnityWebRequest request = UnityEngine.Networking.UnityWebRequest.Post(_url, form != null ? form : new WWWForm());
		yield return request.SendWebRequest();
		if (_callback != null) _callback(request);
	}
	
	public override void AddDownload (DownloadStruct _download)
	{
		bool isDownloadAvailable = false;
		
		// Duplicates are detected by reference, so adding the same object twice keeps one entry.
		foreach (DownloadStruct item in downloads) if (item == _download) isDownloadAvailable = true;
		
		if (!isDownloadAvailable) downloads = AppendDownload(downloads, _download);
	}
	public override void RemoveDownload (DownloadStruct _download)
	{
		DownloadStruct[] tempStructList = new DownloadStruct[0];
		// Removes every entry that refers to this object by rebuilding the array.
		foreach (DownloadStruct item in downloads) if (item != _download) tempStructList = AppendDownload(tempStructList, item);
		downloads = tempStructList;
	}
	public override void ClearDownloads ()
	{
		DownloadStruct[] tempStructList = new DownloadStruct[0];
		
		// Keeps only read-only downloads; the rest are dropped from the list without being
		// disposed.
		for (int i = 0;i<downloads.Length;i++)
		{
			if (downloads[i].IsReadOnly()) tempStructList = AppendDownload(tempStructList, downloads[i]);
		}
		downloads = tempStructList;
	}
	public override void DeleteDownloadedFiles ()
	{
		if (System.IO.Directory.Exists(downloadDirectory)) 
		{
			string[] files = System.IO.Directory.GetFiles(downloadDirectory);
			
			// Deletes only the files directly in the directory; subdirectories stay.
			foreach (string file in files) if (System.IO.File.Exists(file)) System.IO.File.Delete(file);
		}
	}
	public override void SetSecureProtocolForcing (bool _state)
	{
		forceSecureProtocol = _state;
	}
	public override void Main ()
	{
	}
	/// <summary>
	/// Copies into an array one longer; for example, a list of 3 gives a new array of 4 with the
	/// item at index 3.
	/// </summary>
	private static DownloadStruct[] AppendDownload (DownloadStruct[] _list, DownloadStruct _item)
	{
		DownloadStruct[] result = new DownloadStruct[_list.Length + 1];
		_list.CopyTo(result, 0);
		result[_list.Length] = _item;
		return result;
	}
}
