/*
 * Chooses which backend server the app talks to, builds base URLs from it and tracks network
 * state. Start restores the saved server id, or "eu", as the active server. When download servers
 * are enabled, it then fetches a core id from the active server, maps it to a download server, and
 * pings that server and its neighbours, switching to any faster one. CreateUrl builds from
 * whichever of the active, download or forced core server applies. Update runs two timed jobs:
 * connectivity polling while a mobile-data dialog waits, and aborting neighbour pings that outlive
 * their timeout.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using LitJson;
using UnityScript.Lang;
using Debug = RenderSharp.Debug;

/* !!!! ********************
 * coreID-t nem használja sehol a program, csak core serverek meghatározásánál.
 * Egyszerűbb volt a listára felvenni azokat a szervereket, amik core-nak kellenek, ezért itt van felvéve coreID-ként, de nem használjuk.
 ****************************/

[Serializable]
public class Server{
	public string id;
	public string coreID;
	public bool serverActive;
	public string serverPrefix;
	public string serverPostfix;
	public bool useWWW;
	public bool inAppSubscribe;
	public bool isCoreAvaliable;
	public float responseTime;

	/// <summary>
	/// Ids of alternative servers pinged by CheckCoreNeighbour; each id resolves through GetServer.
	/// </summary>
	public string[] neighbour;


	public Server()
	{
		id = string.Empty;
		coreID = string.Empty;
		serverActive = true;
		useWWW = true;
		isCoreAvaliable = true;
		//ping-re alkalmas na
		responseTime = 9999;

		neighbour = new string[0];
	}

	/// <summary>
	/// True when the id is empty or prefix and postfix are both empty; CreateUrl and
	/// CheckCoreNeighbour then ignore the download server.
	/// </summary>
	public virtual bool IsNull ()
	{
		return id == string.Empty || (serverPostfix == string.Empty && serverPrefix == string.Empty);
	}
}

[Serializable]
public class InternetStatus{
	public InternetType internetType;
	public bool online = false;
	public bool @checked = false;
	public bool unlimitedDataUsage = false;

	// kell 1.3.5
	public virtual IEnumerator CheckStatus ()
	{
		// With no yield, the body runs as soon as the method is called and the returned enumerator
		// is empty, which lets CheckInternetConnection call it without StartCoroutine; it writes
		// to app.server.internet, not to this instance.
		if( app.server.IsMobileNetwork() ){
			app.server.internet.internetType = InternetType.mobile;
		} else {
			app.server.internet.internetType = InternetType.wifi;
		}
		return UnityRuntimeServices.EmptyEnumerator;

	}

	public virtual bool IsWifi(){
		return internetType == InternetType.wifi;
	}

	public virtual bool IsMobile(){
		return (internetType == InternetType.mobile || app.server.simulateCarrierNetwork);
	}

	/// <summary>
	/// Also needs the user's consent to data use; once this is true, Update stops polling.
	/// </summary>
	public virtual bool IsMobileAndPlay(){
		return ( (internetType == InternetType.mobile || app.server.simulateCarrierNetwork) && unlimitedDataUsage);
	}
}

/// <summary>
/// Watchdog entry for one neighbour ping; Update aborts the download once Time.time minus startTime
/// exceeds timeOut.
/// </summary>
[Serializable]
public class ServerTestStruct{
	public bool active;
	public DownloadStruct download;
	public float startTime;
	public float timeOut;

	public ServerTestStruct( DownloadStruct download, float timeOut){
		this.active = true;
		this.download = download;
		this.startTime = Time.time;
		this.timeOut = timeOut;
	}
}

[Serializable]
public class GalvoDexAppServer : MonoBehaviour{
	[Space(10)]
	public Server[] servers = new Server[0];
	public bool useDownloadServerGlobal = true;
	public string forcedCoreID = null;
	string coreServerID;

	// URL configs
	string urlWWW = "www.";
	string urlBody = "galvodex.";

	// Network simulations
	[Space(10)]
	public bool simulateCarrierNetwork = false;
	public bool simulateOfflineNetwork = false;

	// Mobile network callback

	bool watchConnection = false;
	GalvoDex3DContainer waitingContainer;

	public float pingTime = 0;
	public float pingTimeModifier = 5f;

	// Watch download tests
	ServerTestStruct[] downloadsToWatch = new ServerTestStruct[0];

	// INTERNET DATA MEASURE START
	public InternetStatus internet = new InternetStatus();

	Server activeServer;
	Server downloadServer;

	// FUNCTIONS
	public virtual void Start ()
	{
		// A stored id still goes through GetServer, so a server lock or an inactive id can replace
		// it before SetServer stores it again.
		UserData data = app.prefs.GetData();
		if(!string.IsNullOrEmpty(data.serverId)){
            SetServer(GetServer(data.serverId));
		} else {
			SetServer(GetServer("eu"));
		}
		if(app.manager.downloadServerEnabled){
			StartCoroutine( SetDownloadServer() );
		}
	}

	/* Set active server */
	public virtual void SetActiveServer(Server server)
	{
		// GetActiveServer first fills a null activeServer from "eu", so an id equal to that
		// default leaves the field unchanged.
		if( GetActiveServer() != null && GetActiveServer().id != server.id){
			Debug.Log("Setting active server to: " + server.id);
			activeServer = server;
		}
	}

	/* Get active server ( the url uses this server ) */
	public virtual Server GetActiveServer()
	{
		if( activeServer == null ){
			Debug.Log("Setting empty active server to " + GetServer("eu").id);
			activeServer = GetServer("eu");
		}
		return activeServer;
	}

	public virtual IEnumerator SetDownloadServer()
	{
		// The core id must arrive before a download server can be mapped, and the neighbour pings
		// time against that mapped server, so each step waits for the previous one.
		yield return StartCoroutine( GetCoreServer() );

		if( coreServerID != string.Empty ){
			downloadServer = GetServerByCoreID( coreServerID );
		} else {
			Debug.Log("Nem sikerült core id-t szerezni.");
		}

		StartCoroutine( TestServers() );
	}

	IEnumerator TestServers()
	{
		yield return StartCoroutine( CheckCoreNeighbour() );
	}

	public virtual void SetDownloadServer(Server s)
	{
		downloadServer = s;
		Debug.Log("Setting download server to: " + s.id);
	}

	/* Get Download server*/
	public virtual Server GetDownloadServer()
	{
		// Falls back to the activeServer field itself, so GetActiveServer's "eu" default is not
		// applied here.
		if(useDownloadServerGlobal && downloadServer != null ){
			return downloadServer;
		} else {
			return activeServer;
		}
	}

	IEnumerator GetCoreServer()
	{
		// Fetches the config from the active server and keeps the base server id up to its first
		// underscore, e.g. "abc_2" gives "abc"; on an error or empty body coreServerID keeps its
		// previous value.
		string url = CreateUrl() +"/"+"Mobile/api/mw_config";

		var data = RenderPlayer.downloadManager.CreateDownload( url, false );

		yield return StartCoroutine( data.WaitForDownload() );

		if( string.IsNullOrEmpty(data.error) && !kUtils.StringEmpty(data.text)){
			var dataJSON = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(data.text));
			if(kJson.JsonContainsKey(dataJSON, "base_server/id")){
				string tempCoreServerID = kJson.JsonToString(dataJSON["base_server"]["id"]);
				string[] parts = tempCoreServerID.Split("_"[0]);
				if( parts.Length > 0 ){
					coreServerID = parts[0];
				}
			}
		}
	}

	public virtual Server GetForcedCoreServer()
	{
		return forcedCoreID != string.Empty ? GetServer(forcedCoreID) : null;
	}

	/// <summary>
	/// Takes the first coreID match and re-resolves its id through GetServer, so lock and active
	/// rules still apply; null when nothing matches.
	/// </summary>
	public virtual Server GetServerByCoreID(string coreID)
	{
		for( int i = 0; i < servers.Length; i++) {
			if( servers[i].coreID == coreID){
				return GetServer( servers[i].id );
			}
		}
		return null;
	}

	/// <summary>
	/// A non-empty serverLock overrides the requested id; otherwise the first active server with
	/// that id wins. Either way the fallback is the first active server in array order, e.g. [eu
	/// inactive, us active] asked for "eu" returns us; null when none is active.
	/// </summary>
	public virtual Server GetServer(string id)
	{
		if(app.manager.serverLock != string.Empty){
			for(int i2 = 0; i2 < servers.Length; i2++){
				if(servers[i2].id == app.manager.serverLock){
					if(!servers[i2].serverActive){
						Debug.LogError("ServerLock nem aktiv szerveren, ez nem jó!");
					} else {
						return servers[i2];
					}
				}
			}
		} else {
			for( int x = 0; x < servers.Length; x++) {
				if(servers[x].id == id && servers[x].serverActive ){
					return servers[x];
				}
			}
		}

		for(int i = 0; i < servers.Length; i++) {
			if( servers[i].serverActive ){
				return servers[i];
			}
		}

		Debug.LogError("Nem sikerült semmilyen szervert találnunk, ez nem jó!");
		return null;
	}

	/* Set preferred server, ( "server_selector" stringtárelem, vagy ehhez hasonló )*/
	public virtual void SetServer( Server s)
	{
		// The stored id is read back from GetActiveServer, so it records the server actually
		// active after the call; a null server changes nothing.
		if( s != null ){
			UserData data = app.prefs.GetData();
			SetActiveServer(s);
			data.serverId = GetActiveServer().id;
			app.prefs.SetData(data);
		}
	}


	/* Creates an url string from active server */
	public virtual string CreateUrl(){
		return CreateUrl(false);
	}
	public virtual string CreateUrl(bool useDownloadServer){
		return CreateUrl(useDownloadServer, false);
	}
	/// <summary>
	/// The download server is used only when requested, not forced, globally enabled, set and not
	/// IsNull, otherwise the active server; forceCOM picks the forced core server instead.
	/// </summary>
	public virtual string CreateUrl(bool useDownloadServer, bool forceCOM){
		string _str = string.Empty;

		if(useDownloadServer && !forceCOM && useDownloadServerGlobal){
			if( downloadServer != null && !downloadServer.IsNull() ){
				_str = CreateUrlForServer(downloadServer);
			} else {
				_str = CreateUrlForServer(GetActiveServer());
			}
		} else if(forceCOM) {
			_str = CreateUrlForServer( GetForcedCoreServer() );
		} else {
			_str = CreateUrlForServer(GetActiveServer());
		}

		return _str;
	}
	public virtual string CreateUrlForServer(Server s)
	{
		string _str = string.Empty;
		if(s.useWWW) _str = "http://" + urlWWW + s.serverPrefix + urlBody + s.serverPostfix;
		else _str = "http://" + s.serverPrefix + urlBody + s.serverPostfix;
		return _str;
	}

	// SPECIAL FUNCTIONS
	public virtual void ServerLock(string id)
	{
		SetServer(GetServer(id));
	}

	public virtual bool IsMobileNetwork(){
		bool isMobile = false;

			string[] ipAddress = Network.player.ipAddress.Split("."[0]);
			if( ipAddress.Length > 0 && int.Parse(ipAddress[0]) == 100 ){
				isMobile = true;
			}

		if( simulateCarrierNetwork ){
			isMobile = true;
		}

		return isMobile;
	}

	public virtual void Update()
	{
		// Check connection
		if(internet.IsMobile() && !internet.IsMobileAndPlay() && watchConnection){
			if( Time.time > pingTime ){
				pingTime = Time.time + pingTimeModifier;
				StartCoroutine( CheckInternetConnection( app.server.CreateUrl() ) );
			}
		}

		// check servers
		if( downloadsToWatch.Length > 0 ){
			for(int i = 0; i < downloadsToWatch.Length; i++ ){
				if(downloadsToWatch[i].active){
					if( (Time.time - downloadsToWatch[i].startTime) > downloadsToWatch[i].timeOut || downloadsToWatch[i].download.isDone ){
						if( !downloadsToWatch[i].download.isDone ){
							downloadsToWatch[i].download.Abort();
						}
						downloadsToWatch[i].active = false;
					}
				}
			}
		}
	}

	// Network dialog
	public virtual void ShowNetDialog()
	{
		/* Hálózat figyelmeztető ablak Start-nál, inTouch miatt.. */
		DialogBoxButton[] buttons = new DialogBoxButton[0];
		buttons = buttons.Concat(new DialogBoxButton[]{ new DialogBoxButton("net_yes", "Net Yes", ButtonValue.positive) }).ToArray();
		buttons = buttons.Concat(new DialogBoxButton[]{ new DialogBoxButton("sandwich_exit", "Net Back", ButtonValue.negative) }).ToArray();
		GalvoDexAppDialog.CreateDialog("NetStart", "warning", "message_no_internet_start", DialogStyle.elnono, buttons, true );

	}

	/// <summary>
	/// Enables Update's polling until NetCallback clears it.
	/// </summary>
	public virtual void ShowNetDialog( GalvoDex3DContainer container)
	{
		watchConnection = true;
		waitingContainer = container;
		DialogBoxButton[] buttons = new DialogBoxButton[0];
		buttons = buttons.Concat(new DialogBoxButton[]{ new DialogBoxButton("net_yes", "Net Yes", ButtonValue.positive) }).ToArray();
		buttons = buttons.Concat(new DialogBoxButton[]{ new DialogBoxButton("net_no", "Net No", ButtonValue.negative) }).ToArray();
		GalvoDexAppDialog.CreateDialog("Net", "warning", "net_question", DialogStyle.android, buttons, true );
	}

	public virtual void NetCallback(ButtonValue _b){
		// Consent resumes the waiting container: non-MOZ categories pass the scene access check
		// first, MOZ loads directly. Any answer ends connection watching.
		if(_b == ButtonValue.positive){
			internet.unlimitedDataUsage = true;

			if(waitingContainer != null ){
				if(waitingContainer.category != CatType.MOZ){
					StartCoroutine( app.access.CheckSceneAccessForGalvodexApp(waitingContainer) );
				} else {
					StartCoroutine( app.manager.Load3D(waitingContainer) );
				}
			}

		}
		watchConnection = false;
	}

	public virtual void DialogCallbackNetStart(ButtonValue _b){

		// Only a negative answer quits; every other value accepts data use.
		if(_b == ButtonValue.positive){
			internet.unlimitedDataUsage = true;
		} else if(_b == ButtonValue.negative){
			app.utilities.QuitApplication();
		} else {
			internet.unlimitedDataUsage = true;
		}

	}

	public virtual IEnumerator CheckCoreNeighbour(){

		string post = "/ping.php";
		float startTime = Time.time;

		// download server
		if(useDownloadServerGlobal && downloadServer != null && !downloadServer.IsNull()){
			string testUrl = CreateUrlForServer(downloadServer) + post;
			var downloadServerDownload = RenderPlayer.downloadManager.CreateDownload(testUrl, false);
			float timeAtStart = Time.time;

			yield return StartCoroutine( downloadServerDownload.WaitForDownload() );
			if( string.IsNullOrEmpty( downloadServerDownload.error ) ){
				downloadServer.responseTime = Time.time - timeAtStart;
			}

			// The neighbour array is read once, so switching downloadServer inside the loop keeps
			// testing the original list while later comparisons and timeouts use the new server's
			// time.
			foreach (string neighbour in downloadServer.neighbour) {
				Debug.Log("Checking server neighbour: " + neighbour);
				var server = GetServer( neighbour );
				testUrl = CreateUrlForServer(server) + post;
				var download = RenderPlayer.downloadManager.CreateDownload(testUrl, false);
				timeAtStart = Time.time;
				// The timeout equals the current best time, e.g. 0.3 s; a slower ping is aborted
				// by Update and the 100 s penalty below rules it out.
				WaitForServerTestToFinish( download, downloadServer.responseTime);

				yield return StartCoroutine( download.WaitForDownload() );
				// The neighbour is timed on every ping; an errored or aborted ping is charged a
				// 100 second penalty; for example, an abort after 0.4 s records 100.4.
				if( string.IsNullOrEmpty( download.error ) && !download.GetIsAborted() ){
					server.responseTime = Time.time - timeAtStart;
				} else {
					server.responseTime = (Time.time - timeAtStart) + 100;
				}
				if( server.responseTime < downloadServer.responseTime ){
					SetDownloadServer(server);
				}
			}
		} else {
			Debug.Log("Nem használunk download servert");
		}

		if( downloadServer != null ){
			Debug.Log("Server picker by downloadManager, time taken: " + (Time.time - startTime) + ". Download server : " + downloadServer.id );
		}
	}


	public virtual void WaitForServerTestToFinish( DownloadStruct test, float timeOut )
	{
		downloadsToWatch = downloadsToWatch.Concat(new ServerTestStruct[]{ new ServerTestStruct(test,  timeOut) }).ToArray();
	}

	public virtual IEnumerator CheckInternetConnection( string _url )
	{
		string url = _url + "/ping.php";

		var download = RenderPlayer.downloadManager.CreateDownload( url, false );

		yield return StartCoroutine( download.WaitForDownload() );

		// simulateOfflineNetwork forces offline even after a successful ping; checked is set
		// either way.
		if( string.IsNullOrEmpty(download.error) && !simulateOfflineNetwork){
			internet.online = true;
			internet.@checked = true;
		} else {
			internet.online = false;
			internet.@checked = true;
		}

		internet.CheckStatus();
	}
}
