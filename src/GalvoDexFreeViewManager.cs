/*
 * Drives a paged list of 3D scene tiles. It fetches scene lists, favorites or recent items from
 * the server API and turns the JSON items into GalvoDex3DContainer entries in containers. It then
 * instantiates a tile per entry, downloads its thumbnail, and hands a chosen scene to
 * RenderPlayer. Named work is tracked in loadingProcesses through SetLoading, and isLoading, the
 * play queue and deferred quit actions all wait on that list. LoadMainPage resets paging, runs
 * BeforeDownload, fetches by category, runs LoadImages and ends in AfterDownload, which reports
 * "MainPage" finished. LoadMore3D widens maxTile by one page and repeats the fetch and image
 * steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using Debug = RenderSharp.Debug;

[Serializable]
public class GalvoDexFreeViewManager : MonoBehaviour
{
    /// <summary>
    /// Set to true by InitLang; nothing in this class reads it.
    /// </summary>
    public bool initialized;
    /// <summary>
    /// Filled by InitLangAndDoAction once InitLang has finished. Update then starts OnQuitFromScene
    /// with it on the first frame IsLoading() is false, and clears it in the same frame so the
    /// action runs once. OnQuitFromScene reads index 2 as a KeyValuePair&lt;string,string&gt;
    /// action and index 3 as a lexikon id.
    /// </summary>
    private object[] onQuitFromSceneParams;
    
    [Space(10.0f)]
    public bool downloadServerEnabled = false;
    
    [Space(10.0f)]
    public bool isSubscriptionAllowed = true;
    
    /// <summary>
    /// Awake passes a non-empty value to app.server.ServerLock when a GalvoDexAppServer exists in
    /// the scene; otherwise it logs an error and nothing is locked.
    /// </summary>
    public string serverLock = string.Empty;
    
    public bool isPlayStoreAllowed = true;
    
    [Space(10.0f)]
    private bool isLoading = false;
    
    [Space(10.0f)]
    public string[] loadingProcesses = new string[0];
    
    public bool logLoadings = true;
    
    /// <summary>
    /// Grows by one line per logged start, finish or "all finished" event through AddToLog; this
    /// class only appends to it.
    /// </summary>
    public string loadingLog;
    
    /// <summary>
    /// When false, processes whose name contains "Promise" are still tracked in loadingProcesses
    /// but produce no log lines.
    /// </summary>
    public bool logPromises = true;
    
    /// <summary>
    /// Set by GetList, GetFavorites or GetRecent when a fetch yields no containers where some were
    /// expected. LoadMainPage then skips LoadImages and stores mainPageRequest, and Update retries
    /// through RestartLoading once nothing is loading.
    /// </summary>
    private bool mainPageLoadingError = false;
    
    /// <summary>
    /// URL and search flag of the last main-page load that failed; LoadMainPage clears it at the
    /// start of every online call and sets it again only on another failure.
    /// </summary>
    private MainPageRequest mainPageRequest = null;
    
    [Space(10.0f)]
    public int numberOfTilesPerPage;
    
    /// <summary>
    /// Exclusive upper bound on the containers index that LoadImages instantiates tiles for; it can
    /// be smaller than containers.Length when more items were fetched than are shown.
    /// </summary>
    public int maxTile;
    
    /// <summary>
    /// LoadImages divides the number of tiles in the current batch by this to pick the index at
    /// which the loading background is dropped and scrolling re-enabled. With 12 tiles and 4, that
    /// is three tiles into the batch.
    /// </summary>
    public int visibleDivider = 4;
    
    /// <summary>
    /// Index where the next LoadImages run starts. It is set to the last index a tile was created
    /// for, and Reset returns it to 0.
    /// </summary>
    public int imageArrayPosition = 0;
    
    /// <summary>
    /// Counted up by LoadImage for each non-stack tile that got its image. Update compares it with
    /// containers.Length - containerLoadTreshold to decide when to run SetContainers.
    /// </summary>
    public int imageLoadedCount = 0;
    
    public int pageNumber = 1;
    
    /// <summary>
    /// Set by GetList from the server's number_of_pages. It is combined with containers.Length &gt;
    /// maxTile to decide whether LoadMore3D may run and whether the more button is shown.
    /// </summary>
    public bool isLastPage = false;
    
    /// <summary>
    /// Scenes currently listed. GetList appends entries m3DStatic.ArrayContains does not find,
    /// while GetFavorites and GetRecent replace the whole array; LoadMainPage empties it before
    /// each new load.
    /// </summary>
    public GalvoDex3DContainer[] containers = new GalvoDex3DContainer[0];
    
    /// <summary>
    /// Set by BeforeDownload after the model has pushed scenes, so the next GetList call keeps
    /// pageNumber and its stack instead of resetting them; GetList clears it after that one use.
    /// </summary>
    public bool ignoreReset;
    
    [Space(10.0f)]
    public GalvodexLoginInfo galvodexLoginInfo = new GalvodexLoginInfo();
    
    public GalvodexProfileInfo galvodexProfileInfo = null;
    
    [Space(10.0f)]
    public string languageId = String.Empty;
    
    [Tooltip("Fallback nyelv ha egy serviceben nem található a fordítás.")]
    public string defaultLanguageId = "en";
    
    [Space(10.0f)]
    public bool showNetDialogOnStart = false;
    
    /// <summary>
    /// Earliest Time.time at which Update may start another connection check while offline.
    /// </summary>
    public float pingTime;
    
    /// <summary>
    /// Seconds between offline connection checks; with 5, Update starts
    /// app.server.CheckInternetConnection at most once per 5 s of game time.
    /// </summary>
    public float pingTimeModifier = 5f;
    
    /// <summary>
    /// Lets Init run app.login.Init only the first time a session is still authenticating; later
    /// Init calls skip login.
    /// </summary>
    private bool autoLogin = true;
    
    public int buildNumber = 1;
    
    [Space(10.0f)]
    public GameObject pageScroll = null;
    
    public GameObject pageHolder = null;
    
    public GameObject pageState = null;
    
    public bool isLoadingActive;
    
    public GameObject loadingScreen = null;
    
    public GameObject errorImage = null;
    
    public GameObject restartButton = null;
    
    public string searchText;
    
    [Space(10.0f)]
    public bool updatePages;
    
    public bool fadeInPage = false;
    
    /// <summary>
    /// Turned false at the start of a main-page load and true after its images. Update uses it to
    /// gate the fade-in, the play queue and SetContainers; clicks are queued while it is false.
    /// </summary>
    public bool doneLoading = false;
    
    /// <summary>
    /// Set by Update's timeout check and cleared by ResetLoading. While true it blocks fadeInPage
    /// from being set.
    /// </summary>
    public bool error = false;
    
    public string categoryFilter = String.Empty;
    
    public Transform sceneTilePrefab = null;
    
    public GameObject moreButton = null;
    
    /// <summary>
    /// Slack before SetContainers runs. With 20 containers and 3, Update calls it once
    /// imageLoadedCount reaches 17.
    /// </summary>
    public int containerLoadTreshold = 3;
    
    public Image profileImage = null;
    
    public bool watchSwipe = true;
    
    private bool wwwError;
    
    /// <summary>
    /// Update's timeout compares Time.realtimeSinceStartup minus this value with timeOut (30 s).
    /// </summary>
    private float timeSinceLastStart;
    
    /// <summary>
    /// Parent object of the VirtualCameraMenu. InitLang deactivates it and Load3D activates it
    /// again before a scene starts.
    /// </summary>
    private GameObject virtualCM = null;
    
    private CanvasGroup pageStateGroup = null;
    
    public string htmlURL = string.Empty;
    
    private bool invalidHTML = false;
    
    private bool isAlreadyTimedOut = false;
    
    private int timeOut = 30;
    
    private Image profileImg = null;
    
    private string backupWebSessionID = String.Empty;
    
    /// <summary>
    /// "No results" tile made by GetList when a search returns no items; the next GetList,
    /// GetFavorites or GetRecent run destroys it.
    /// </summary>
    private GameObject noSearchResultsMsg = null;
    
    private GalvoDexSceneAccessDataStruct galvoDexSceneAccessData = new GalvoDexSceneAccessDataStruct();
    
    public string lexikonId = String.Empty;
    
    public string loginToken = String.Empty;
    
    private string sessionId = String.Empty;
    
    public bool addedToRecivers = false;
    
    public bool callingMainPageAtStartup = true;
    
    public bool initProjects = false;
    
    public bool containersSet = false;
    
    private string[] _screenshotTitleArray = new string[3];
    
    public TextAsset testHTML = null;
    
    public SupportedLanguage[] appSupportedLanguages = new SupportedLanguage[0];
    
    public bool randomizeList = false;
    
    public int randomizeHead;
    
    /// <summary>
    /// Containers clicked before doneLoading. Each Update call, once loading is done and no process
    /// is running, launches the first one and removes it from the queue.
    /// </summary>
    public GalvoDex3DContainer[] playQueue;
    
    private Vector2 lastScreenSize;
    
    private ScreenOrientation lastOrientation;
    
    /// <summary>
    /// LoadImages appends the sceneId of each container for which app.model.AlreadyExist reports an
    /// existing project, instead of creating a second tile.
    /// </summary>
    public string[] alreadyExist = new string[0];
    
    public bool randomizeCallback;
    
    public bool randomizeCallbackNeeded;
    
    /// <summary>
    /// Registers "Promise " plus the name. SetLoading removes that entry as soon as the named
    /// process itself is started or finished, so isLoading stays true across the gap between the
    /// two calls. Init uses this for "MainPage".
    /// </summary>
    public virtual void SetPromise(string procces)
    {
        this.SetLoading(true, String.Concat("Promise ", procces));
    }
    
    private void AddToLog(string s)
    {
        this.loadingLog = String.Concat(this.loadingLog, String.Concat(s, "\n"));
    }
    
    public virtual void SetLoading(string process)
    {
        this.SetLoading(true, process);
    }
    
    /// <summary>
    /// Starts (true) or finishes (false) a named process, logging both unless logging is off or the
    /// name contains "Promise" while logPromises is false. Afterwards it recomputes isLoading, and
    /// any pending promise for the same name is dropped.
    /// </summary>
    public virtual void SetLoading(bool _isLoading, string process)
    {
        GalvoDexFreeViewManager galvoDexFreeViewManager = this;
        // A start for a name that is already listed changes nothing here and falls through to the
        // empty-list check.
        if (!m3DStatic.ArrayContains(this.loadingProcesses, process) && Convert.ToBoolean(_isLoading))
        {
            if (!Convert.ToBoolean(process.Contains("Promise")) || Convert.ToBoolean(this.logPromises))
            {
                if (this.logLoadings)
                {
                    Debug.Log(String.Concat(String.Concat("<color=#F38120><----Starting loading: ", process), "----></color>"));
                    galvoDexFreeViewManager.AddToLog(String.Concat(String.Concat("<----Starting loading: ", process), "---->"));
                }
            }
            this.loadingProcesses = ((string[])RuntimeServices.AddArrays(typeof(string), this.loadingProcesses, new string[] { process }));
        }
        else if (!Convert.ToBoolean(_isLoading))
        {
            if (!Convert.ToBoolean(process.Contains("Promise")) || Convert.ToBoolean(this.logPromises))
            {
                if (this.logLoadings)
                {
                    Debug.Log(String.Concat(String.Concat("<color=green><----Finished loading: ", process), "----></color>"));
                    galvoDexFreeViewManager.AddToLog(String.Concat(String.Concat("<----Finished loading: ", process), "---->"));
                }
            }
            // A finish removes the name. Finishing a name that was never started leaves the list
            // as is but still runs the checks below.
            this.loadingProcesses = m3DStatic.RemoveFromArray(this.loadingProcesses, process);
        }
        // Whenever a call leaves the list empty, isLoading turns false and
        // app.state.RefreshCurrentState runs, even if the list was already empty before the call.
        if (((string[])this.loadingProcesses).Length == 0)
        {
            if (!Convert.ToBoolean(process.Contains("Promise")) || Convert.ToBoolean(this.logPromises))
            {
                if (this.logLoadings)
                {
                    Debug.Log("<color=#FF0000><----All loading finished----></color>");
                    galvoDexFreeViewManager.AddToLog("<----All loading finished---->");
                }
            }
            this.isLoading = false;
            app.state.RefreshCurrentState();
        }
        else
            this.isLoading = true;
        
        // Releases a matching promise. SetLoading(true, "MainPage") while "Promise MainPage" is
        // listed removes the promise; the recursive call looks for "Promise Promise MainPage",
        // finds nothing and stops.
        if (Convert.ToBoolean(this.IsLoading(String.Concat("Promise ", process))))
            this.SetLoading(false, String.Concat("Promise ", process));
        
    }
    
    public virtual bool IsLoading()
    {
        return this.isLoading;
    }
    
    /// <summary>
    /// True when the given name is listed in loadingProcesses.
    /// </summary>
    public virtual bool IsLoading(string process)
    {
        return Convert.ToBoolean((!m3DStatic.ArrayContains(this.loadingProcesses, process) ? 0 : 1));
    }
    
    /// <summary>
    /// Returns the first listed process name while isLoading is true and the list is non-empty,
    /// otherwise an empty string. The bool argument only selects this overload.
    /// </summary>
    public virtual string IsLoading(bool returnLoadingName)
    {
        return !Convert.ToBoolean(this.isLoading && Convert.ToInt32(((string[])this.loadingProcesses).Length) > 0) ? String.Empty : this.loadingProcesses[0];
    }
    
    /// <summary>
    /// Drops every process at once, without log lines and without app.state.RefreshCurrentState,
    /// unlike finishing them through SetLoading.
    /// </summary>
    public virtual void ClearLoadings()
    {
        this.loadingProcesses = new string[0];
        this.isLoading = false;
    }
    
    public virtual string GetSessionID()
    {
        return this.sessionId;
    }
    
    /// <summary>
    /// Keeps the id here for Load3D's launch JSON and also passes it to RenderPlayer, so both hold
    /// the same value.
    /// </summary>
    public virtual void SetSessionID(string s)
    {
        if (string.IsNullOrEmpty(s))
            Debug.Log("Setting SessionID to empty");
        else
            Debug.Log(String.Concat("Setting SessionID to ", s));
        
        this.sessionId = s;
        RenderPlayer.renderPlayer.SetSessionID(s);
    }
    
    public virtual int GetRandomizeHead()
    {
        return this.randomizeHead;
    }
    
    public virtual void SetRandomizeHead(int i)
    {
        this.randomizeHead = i;
    }
    
    public virtual void Setup(string serverLock, bool isSubscriptionAllowed, bool isPlayStoreAllowed)
    {
        this.serverLock = serverLock;
        this.isSubscriptionAllowed = isSubscriptionAllowed;
        this.isPlayStoreAllowed = isPlayStoreAllowed;
    }
    
    /// <summary>
    /// Sets maxTile to one page and fetches app.controller from this GameObject. Update and most
    /// loaders call app.controller, so they depend on that component being present.
    /// </summary>
    public virtual void Awake()
    {
        if (!Convert.ToBoolean(this.logLoadings))
            Debug.Log("<color=#FF0000><----Loading Log Disabled----></color>");
        
        if (this.serverLock != String.Empty)
        {
            GalvoDexAppServer galvoDexAppServer = (GalvoDexAppServer)GameObject.FindObjectOfType(typeof(GalvoDexAppServer));
            if (galvoDexAppServer)
                app.server.ServerLock(this.serverLock);
            else
                Debug.LogError("Nem sikerült aktiválni a server lock-ot!");
        }
        this.maxTile = this.numberOfTilesPerPage;
        app.controller = ((GalvoDexAppController)base.GetComponent(typeof(GalvoDexAppController)));
    }
    
    /// <summary>
    /// pageState must carry a CanvasGroup; its alpha is set to 0 so the page state starts hidden.
    /// </summary>
    public virtual void Start()
    {
        this.pageStateGroup = ((CanvasGroup)this.pageState.GetComponent(typeof(CanvasGroup)));
        this.pageStateGroup.alpha = 0;
    }
    
    /// <summary>
    /// Repeats the last failed main-page request with its original URL and search flag. It does
    /// nothing when no failure was recorded.
    /// </summary>
    public virtual void RestartLoading()
    {
        if (this.mainPageRequest != null)
            this.StartCoroutine(this.LoadMainPage(this.mainPageRequest.htmlUrl, this.mainPageRequest.isSearchResultPage));
        
    }
    
    public virtual void Update()
    {
        // Online branch. The "Internet" process that the offline branch added is finished here on
        // the first online frame.
        if (Convert.ToBoolean(app.server.internet.online))
        {
            if (this.IsLoading("Internet"))
                this.SetLoading(false, "Internet");
            
            // Equivalent to: no net dialog was requested, or the connection is not mobile, or
            // mobile data is unlimited. Otherwise ShowNetDialog is called on every online frame
            // until showNetDialogOnStart is cleared.
            if (Convert.ToBoolean((Convert.ToBoolean((Convert.ToBoolean(this.showNetDialogOnStart) && Convert.ToBoolean(app.server.internet.IsMobile()) && Convert.ToBoolean(app.server.internet.unlimitedDataUsage)))) || (!Convert.ToBoolean(this.showNetDialogOnStart) || !Convert.ToBoolean(app.server.internet.IsMobile()))))
            {
                this.showNetDialogOnStart = false;
                // Marks a load as failed once it runs longer than timeOut seconds. Example: with
                // the default 0 start time and timeOut 30, a load still not done 31 s after
                // startup sets error.
                if (!Convert.ToBoolean(this.doneLoading) && !Convert.ToBoolean(this.error) && !((Time.realtimeSinceStartup - this.timeSinceLastStart) <= this.timeOut) && !Convert.ToBoolean(this.isAlreadyTimedOut))
                {
                    this.error = true;
                }
                if (Convert.ToBoolean(this.doneLoading) && !Convert.ToBoolean(this.error))
                {
                    this.fadeInPage = true;
                }
                // Plays at most one queued click per frame and only when loading is complete. The
                // slot is nulled before m3DStatic.CleanArray runs, so the same entry is not picked
                // again.
                if (Convert.ToBoolean(Convert.ToBoolean((Convert.ToBoolean(Convert.ToInt32(((GalvoDex3DContainer[])this.playQueue).Length) > 0) && Convert.ToBoolean(this.doneLoading)) && !Convert.ToBoolean(this.isLoading))))
                {
                    GalvoDex3DContainer galvoDex3DContainer = this.playQueue[0];
                    this.playQueue[0] = null;
                    this.playQueue = (GalvoDex3DContainer[])m3DStatic.CleanArray(this.playQueue);
                    this.OnClick3DSceneId(galvoDex3DContainer);
                }
                // Init runs once, on the first online frame where no login is in progress and the
                // view is set (its tiles are made from the view's container). The flag is cleared
                // before the coroutine starts so later frames do not start it again.
                if (Convert.ToBoolean(Convert.ToBoolean(!Convert.ToBoolean(app.controller.isLoginInProgress)) && Convert.ToBoolean(this.callingMainPageAtStartup)) && !this.IsLoading("View"))
                {
                    this.callingMainPageAtStartup = false;
                    this.StartCoroutine(this.Init());
                }
                // Runs SetContainers once nearly all tiles have images, login is over and no app
                // error is flagged. containersSet keeps it from running twice for the same load.
                if (this.doneLoading && this.imageLoadedCount >= this.containers.Length - this.containerLoadTreshold && !app.controller.isLoginInProgress && !app.controller.appError && !this.containersSet)
                {
                    this.SetContainers();
                    if (Convert.ToBoolean(this.containersSet))
                    {
                        this.isLoadingActive = false;
                        app.controller.ScrollToggle(true);
                    }
                }
            }
            else
                app.server.ShowNetDialog();
            
            // Retry path: once no process is running and the last main-page load failed,
            // RestartLoading is attempted each frame until a load succeeds and clears
            // mainPageLoadingError.
            if (Convert.ToBoolean(!Convert.ToBoolean(this.IsLoading()) && Convert.ToBoolean(this.mainPageLoadingError)))
            {
                this.RestartLoading();
            }
         }
        else if (!Convert.ToBoolean(app.offline.IsOfflineModeActivated()))
        {
            // Offline and not in offline mode: forces the background on and keeps "Internet"
            // listed. SetLoading ignores the repeated start, so the name is listed once however
            // many frames pass.
            this.StartCoroutine(app.loading.SetBackgroundImmediate(true));
            this.SetLoading("Internet");
            // Throttles connection checks. With pingTimeModifier 5, a check starts, the next one
            // waits until 5 s later, and so on while still offline.
            if (!Convert.ToBoolean((Time.time <= this.pingTime)))
            {
                this.pingTime = (Time.time + this.pingTimeModifier);
                this.StartCoroutine(app.server.CheckInternetConnection(app.server.CreateUrl()));
            }
        }
        // In energy-save mode the frame rate drops to 25 while the scroll view is still and
        // returns to 70 during vertical scrolling; without it the rate stays 70.
        if (Convert.ToBoolean(app.options.isSaveEnergy))
        {
            if (!(Mathf.Abs(app.scrollRect.velocity.y) <= 0))
                Application.targetFrameRate = 70;
            else
                Application.targetFrameRate = 25;
            
        }
        else
            Application.targetFrameRate = 70;
        
        // Deferred action from InitLangAndDoAction. It waits until no process is listed, so it
        // runs after the language setup and any loads it triggered.
        if (Convert.ToBoolean(Convert.ToBoolean(!Convert.ToBoolean(RuntimeServices.EqualityOperator(this.onQuitFromSceneParams, null))) && !Convert.ToBoolean(this.IsLoading())))
        {
            this.StartCoroutine(this.OnQuitFromScene(this.onQuitFromSceneParams));
            this.onQuitFromSceneParams = null;
        }
    }
    
    /// <summary>
    /// Startup or full-reload entry. The promise keeps isLoading true until LoadMainPage registers
    /// "MainPage". LoadMainPage is started rather than awaited; because it registers "MainPage"
    /// before its first yield (when online and not already loading), the process list does not go
    /// empty in between.
    /// </summary>
    public virtual IEnumerator Init()
    {
        this.SetPromise("MainPage");
        // Only a session still authenticating runs the login and applies stored options; other
        // subscription types go straight to the list.
        if (Convert.ToBoolean(RuntimeServices.EqualityOperator(this.galvodexLoginInfo.subscriptionType, SubscriptionType.authenticating)))
        {
            if (Convert.ToBoolean(this.autoLogin))
            {
                this.autoLogin = false;
                yield return StartCoroutine(app.login.Init());
            }
            this.StartCoroutine(app.controller.SetOptions(app.prefs.GetData(), false));
        }
        app.category.currentCategory = CatType.ALL;
        this.searchText = String.Empty;
        // Premium users start in suggestions mode and load the page as search results; everyone
        // else loads the plain main page.
        if (!Convert.ToBoolean(RuntimeServices.EqualityOperator(this.galvodexLoginInfo.subscriptionType, SubscriptionType.premiumUser)))
        {
            this.StartCoroutine(this.LoadMainPage(this.htmlURL));
        }
        else
        {
            yield return StartCoroutine(this.SetSuggestionsMode());
            this.StartCoroutine(this.LoadMainPage(this.htmlURL, true));
        }
    }
    
    /// <summary>
    /// Switches the list to suggested content: searchText becomes app.SUGGESTED_TAG, the more
    /// button is shown, and the next GetList shuffles its results through randomizeList.
    /// </summary>
    public virtual IEnumerator SetSuggestionsMode()
    {
        this.searchText = app.SUGGESTED_TAG;
        app.controller.ShowMore(true);
        this.randomizeList = true;
        
        yield return null;
    }
    
    /// <summary>
    /// Same as the other overload, and it also sets categoryFilter to "SUG".
    /// </summary>
    public virtual IEnumerator SetSuggestionsMode(string cat)
    {
        this.searchText = app.SUGGESTED_TAG;
        this.categoryFilter = "SUG";
        app.controller.ShowMore(true);
        this.randomizeList = true;
        
        yield return null;
    }
    
    public virtual IEnumerator InitLang(string languageId)
    {
        yield return StartCoroutine(this.InitLang(languageId, true));
    }
    
    /// <summary>
    /// When autoLoginEnabled is false, app.login.skipAutologin is set. A language already stored in
    /// preferences wins over _languageId; on a first run the argument is used and stored in
    /// uppercase form. Existing VirtualCameraMenu parents are hidden until Load3D.
    /// </summary>
    public virtual IEnumerator InitLang(string _languageId, bool autoLoginEnabled)
    {
        app.login.skipAutologin = !Convert.ToBoolean(autoLoginEnabled);
        Debug.Log("INIT LANG");
        this.initialized = true;
        this.SetLoading("InitLang");
        UserData userData = app.prefs.GetData();
        if (UnityEngine.Object.FindObjectOfType(typeof(VirtualCameraMenu)))
        {
            this.virtualCM = ((GameObject)((VirtualCameraMenu)UnityEngine.Object.FindObjectOfType(typeof(VirtualCameraMenu))).gameObject.transform.parent.gameObject);
            this.virtualCM.SetActive(false);
        }
        if (Convert.ToBoolean(string.IsNullOrEmpty(userData.language)))
        {
            this.languageId = _languageId;
            userData.language = LanguageData.GetUppercaseLanguageId(this.languageId);
            app.prefs.SetData(userData);
        }
        else
            this.languageId = userData.language;
        
        Debug.Log(String.Concat(String.Concat(String.Concat("INIT LANG LANGUAGE_ID: ", _languageId), " => "), this.languageId));
        yield return StartCoroutine(app.language.InitLanguage());
        // After language setup htmlURL is empty, so later LoadMainPage(htmlURL + categoryFilter)
        // calls use only the filter.
        this.htmlURL = String.Empty;
    }
    
    public virtual IEnumerator InitLangAndDoAction(string preferableLanguage, object[] @params, bool enableAutoLogin)
    {
        RenderPlayer.renderPlayer.ClearBundleUrlHistory();
        app.loading.ForceBackgrounUntilAllLoadingFinished();
        yield return StartCoroutine(this.InitLang(preferableLanguage, enableAutoLogin));
        this.onQuitFromSceneParams = @params;
    }

    /// <summary>
    /// Returns from a 3D scene. It leaves offline mode, re-initialises projects when a profile is
    /// loaded, and drops every loading process. Toast animations left running are finished by their
    /// "Toast_Prefab(Clone)" callback object name, and QR scanning is re-enabled when a scanner
    /// exists.
    /// </summary>
    public virtual void OnExit3D()
    {
        kGlobals.offlineModeActive = false;
        RenderPlayer.renderPlayer.ClearBundleUrlHistory();
        if (Convert.ToBoolean(!Convert.ToBoolean(RuntimeServices.EqualityOperator(this.galvodexProfileInfo, null))))
            this.SetContainers();
        
        if (app.controller)
            app.controller.RateOnExit();
        
        this.ClearLoadings();
        GalvoDexAppAnimation[] galvoDexAppAnimations = (GalvoDexAppAnimation[])UnityEngine.Object.FindObjectsOfType(typeof(GalvoDexAppAnimation));
        for (int i = 0; i < Convert.ToInt32(((GalvoDexAppAnimation[])galvoDexAppAnimations).Length); i++)
        {
            if (galvoDexAppAnimations[i] && galvoDexAppAnimations[i].callbackObject && galvoDexAppAnimations[i].callbackObject.name == "Toast_Prefab(Clone)")
                GalvoDexAppToast.ToastFinished(((GalvoDexAppAnimation)galvoDexAppAnimations[i]).callbackObject);
            
        }
        if (app.qr)
            app.qr.SetScanEnabled(true);
        
    }
    
    /// <summary>
    /// Ignored while anything is loading, so repeated taps during a load start no second
    /// LoadMore3D.
    /// </summary>
    public virtual void LoadMore()
    {
        GalvoDexFreeViewManager galvoDexFreeViewManager = this;
        if (!Convert.ToBoolean(this.IsLoading()))
            this.StartCoroutine(galvoDexFreeViewManager.LoadMore3D());
        
    }
    
    /// <summary>
    /// Shows one more page of tiles. It runs when the server has more pages or already-fetched
    /// containers exceed maxTile, and never in the SUG category. Example: 12 per page, 30
    /// containers, maxTile 24 and isLastPage true; maxTile becomes 36, nothing is fetched, and
    /// LoadImages creates tiles for indices from imageArrayPosition up to 29.
    /// </summary>
    private IEnumerator LoadMore3D()
    {
        if ((!this.isLastPage || this.containers.Length > this.maxTile) && !Convert.ToBoolean(RuntimeServices.EqualityOperator(app.category.currentCategory, CatType.SUG)))
        {
            this.maxTile = (this.maxTile + this.numberOfTilesPerPage);
            this.isLoadingActive = true;
            app.loading.LoadMore(true);
            app.controller.ScrollToggle(false);
            // Only a server with more pages is asked again: favorites, a search page or a category
            // page depending on the current mode.
            if (!Convert.ToBoolean(Convert.ToInt32(Convert.ToInt32(this.isLastPage))))
            {
                if (Convert.ToBoolean(RuntimeServices.EqualityOperator(app.category.currentCategory, CatType.FAV)))
                {
                    yield return StartCoroutine(this.GetFavorites());
                }
                else if (Convert.ToBoolean(app.controller.searchActive))
                {
                    yield return StartCoroutine(this.GetList(this.categoryFilter, false, true));
                }
                else
                    yield return StartCoroutine(this.GetList(this.categoryFilter, false, false));
                
            }
            yield return StartCoroutine(this.LoadImages());
            this.doneLoading = true;
            this.isLoadingActive = false;
            app.loading.LoadMore(false);
            // Fades out the object named "MoreHolder". The more button is hidden when
            // app.prefs.IsThereMoreInSpecialCategory reports nothing further.
            m3DStatic.FindObject("MoreHolder").GetComponent<GalvoDexAndroidFade>().FadeOutWithWait();
            if (!Convert.ToBoolean(app.prefs.IsThereMoreInSpecialCategory()))
                app.controller.ShowMore(false);
            
        }
        app.views.SetScrollBasedOnHeader();
    }
    
    /// <summary>
    /// Restores the state popped from history: a category status reopens the picker with its saved
    /// value, a search status repeats the search, and anything else reloads the main page.
    /// </summary>
    public virtual void LoadFromStatusHistory(AppStatus lastAppStatus)
    {
        Debug.Log(String.Concat(String.Concat(String.Concat("Loading last app status: ", ((MainActivity)lastAppStatus.activity).ToString()), " with parameters : "), lastAppStatus.extra));
        if (Convert.ToBoolean(RuntimeServices.EqualityOperator(lastAppStatus.activity, MainActivity.Category)))
        {
            app.category.CallCategoryPicker(lastAppStatus.extra);
        }
        else if (Convert.ToBoolean(RuntimeServices.EqualityOperator(lastAppStatus.activity, MainActivity.Search)))
        {
            this.StartCoroutine(app.search.Search(lastAppStatus.extra));
        }
        else
            this.StartCoroutine(this.ReloadMainPage());
        
    }
    
    /// <summary>
    /// Stores the category name as the filter, records it for the back button, clears search, and
    /// loads htmlURL with the name appended.
    /// </summary>
    public virtual void SetCategoryFilter(CatType catID)
    {
        this.categoryFilter = string.Empty;
        this.categoryFilter = ((CatType)catID).ToString();
        app.category.currentCategory = catID;
        app.backButton.Push(new AppStatus(MainActivity.Category, ((CatType)catID).ToString()));
        app.search.ResetSearch();
        this.StartCoroutine(this.LoadMainPage(String.Concat(this.htmlURL, this.categoryFilter)));
    }
    
    public virtual void SetCategoryFilter(string catID)
    {
        this.categoryFilter = string.Empty;
        this.categoryFilter = catID;
        // Enum.Parse throws when catID is not a CatType member name, before anything is pushed or
        // loaded.
        app.category.currentCategory = (CatType)Enum.Parse(typeof(CatType), this.categoryFilter);
        app.backButton.Push(new AppStatus(MainActivity.Category, catID));
        app.search.ResetSearch();
        this.StartCoroutine(this.LoadMainPage(String.Concat(this.htmlURL, this.categoryFilter)));
    }
    
    /// <summary>
    /// Records the search for the back button and turns spaces into '+', so "red cell" is sent as
    /// "red+cell". After the search-results load it reports "Search" finished.
    /// </summary>
    public virtual IEnumerator DoSearch(string _searchText)
    {
        app.backButton.Push(new AppStatus(MainActivity.Search, _searchText));
        app.controller.searchActive = true;
        this.searchText = _searchText.Replace(" ", "+");
        yield return StartCoroutine(this.LoadMainPage(string.Empty, true));
        app.manager.SetLoading(false, "Search");
    }
    
    public virtual IEnumerator LoadMainPage()
    {
        yield return StartCoroutine(this.LoadMainPage(this.htmlURL, false));
    }

    public virtual IEnumerator LoadMainPage(bool _isSearchResultsPage)
    {
        yield return StartCoroutine(this.LoadMainPage(this.htmlURL, _isSearchResultsPage));
    }
    
    public virtual IEnumerator LoadMainPage(string _htmlURL)
    {
        yield return StartCoroutine(this.LoadMainPage(_htmlURL, false));
    }
    
    /// <summary>
    /// Main list load. When online and "MainPage" is not already running, it empties containers and
    /// paging, may switch into suggestions mode, clears tiles, and fetches by category. It then
    /// creates tiles or records the failure, updates the more button, and runs AfterDownload, which
    /// finishes "MainPage". A call while "MainPage" is running still clears downloads and search
    /// state but fetches nothing.
    /// </summary>
    public virtual IEnumerator LoadMainPage(string _htmlURL, bool _isSearchResultsPage)
    {
        if (Convert.ToBoolean(app.server.internet.online))
        {
            // In the big view with no advertisement container yet, one is chosen by subscription:
            // premium, registered user, or guest for any other type.
            if (Convert.ToBoolean(RuntimeServices.EqualityOperator(app.views.activeView.type, ViewType.big) && RuntimeServices.EqualityOperator(app.controller.GetAdvertisementType(), AdvertisementType.none)))
            {
                if (Convert.ToBoolean(RuntimeServices.EqualityOperator(app.manager.galvodexLoginInfo.subscriptionType, SubscriptionType.premiumUser)))
                    app.controller.SetAdvertisementContainer(AdvertisementType.premium);
                else if (Convert.ToBoolean(RuntimeServices.EqualityOperator(app.manager.galvodexLoginInfo.subscriptionType, SubscriptionType.freeUser)))
                    app.controller.SetAdvertisementContainer(AdvertisementType.user);
                else
                    app.controller.SetAdvertisementContainer(AdvertisementType.guest);
                
            }
            RenderPlayer.downloadManager.ClearDownloads();
            this.mainPageRequest = null;
            this.mainPageLoadingError = false;
            app.search.EnableSearch();
            app.controller.searchActive = _isSearchResultsPage;
            if (!Convert.ToBoolean(this.IsLoading("MainPage")))
            {
                this.SetLoading(true, "MainPage");
                this.containers = new GalvoDex3DContainer[0];
                this.maxTile = this.numberOfTilesPerPage;
                this.pageNumber = 1;
                this.randomizeHead = 0;
                this.containersSet = false;
                this.imageLoadedCount = 0;
                // Plain loads forget the old search text here, before suggestions mode may set it
                // again.
                if (!Convert.ToBoolean(_isSearchResultsPage))
                    this.searchText = string.Empty;
                
                bool isSearchResultsPage = _isSearchResultsPage;
                // Logged-in users on the ALL category get suggestions instead. searchText becomes
                // app.SUGGESTED_TAG and the page is treated as search results, so GetList sends a
                // "search" parameter.
                if (Convert.ToBoolean((Convert.ToBoolean(RuntimeServices.EqualityOperator(this.galvodexLoginInfo.subscriptionType, SubscriptionType.freeUser)) || Convert.ToBoolean(RuntimeServices.EqualityOperator(this.galvodexLoginInfo.subscriptionType, SubscriptionType.premiumUser)))) && Convert.ToBoolean(RuntimeServices.EqualityOperator(app.category.currentCategory, CatType.ALL)))
                {
                    yield return StartCoroutine(this.SetSuggestionsMode());
                    isSearchResultsPage = true;
                }
                else
                    this.randomizeList = false;
                
                if (!Convert.ToBoolean(isSearchResultsPage))
                    app.controller.searchActive = false;
                
                // containers was emptied above, so Reset has no tiles to destroy by array; the
                // cloned project objects are removed by HardReset inside it.
                yield return StartCoroutine(this.Reset());
                this.doneLoading = false;
                this.fadeInPage = false;
                // Search pages drop the category filter so GetList queries by text only.
                this.categoryFilter = ((Convert.ToBoolean(isSearchResultsPage) ? String.Empty : this.categoryFilter));
                // Only a plain ALL or None page becomes a MainPage history entry; searches and
                // categories are recorded elsewhere.
                if (Convert.ToBoolean(Convert.ToInt32(this.searchText == string.Empty)))
                {
                    if (Convert.ToBoolean((Convert.ToBoolean(RuntimeServices.EqualityOperator(app.category.currentCategory, CatType.ALL)) || Convert.ToBoolean(RuntimeServices.EqualityOperator(app.category.currentCategory, CatType.None)))))
                    {
                        app.backButton.Push(new AppStatus(MainActivity.MainPage, string.Empty));
                    }
                }
                SceneResults getSceneResults = new SceneResults();
                yield return StartCoroutine(this.BeforeDownload());
                // Favorites and recent items are fetched by id from stored lists, SUG and other
                // categories from the list API. The offline category is started without waiting,
                // so LoadImages may run before its content arrives.
                if (Convert.ToBoolean(RuntimeServices.EqualityOperator(app.category.currentCategory, CatType.FAV)))
                {
                    yield return StartCoroutine(this.GetFavorites());
                }
                else if (Convert.ToBoolean(RuntimeServices.EqualityOperator(app.category.currentCategory, CatType.REC)))
                {
                    yield return StartCoroutine(this.GetRecent());
                }
                else if (Convert.ToBoolean(RuntimeServices.EqualityOperator(app.category.currentCategory, CatType.SUG)))
                {
                    this.StartCoroutine(this.SetSuggestionsMode("SUG"));
                    yield return StartCoroutine(this.GetList(this.categoryFilter, true, true));
                }
                else if (Convert.ToBoolean(RuntimeServices.EqualityOperator(app.category.currentCategory, CatType.OFF)))
                {
                    this.StartCoroutine(app.offline.LoadOfflineMainPage(false));
                }
                else
                    yield return StartCoroutine(this.GetList(this.categoryFilter, true, isSearchResultsPage));
                
                // On failure no tiles are built; a connection check starts and the request is kept
                // so Update can repeat it.
                if (!Convert.ToBoolean(this.mainPageLoadingError))
                {
                    yield return StartCoroutine(this.LoadImages());
                }
                else
                {
                    this.StartCoroutine(app.server.CheckInternetConnection(app.server.CreateUrl()));
                    this.mainPageRequest = new MainPageRequest(_htmlURL, _isSearchResultsPage);
                }
                this.doneLoading = true;
                // The more button is shown when further pages or unshown containers exist, outside
                // SUG, and when app.prefs.IsThereMoreInSpecialCategory allows it.
                if ((!this.isLastPage || this.containers.Length > this.maxTile) && !Convert.ToBoolean(RuntimeServices.EqualityOperator(app.category.currentCategory, CatType.SUG)) && Convert.ToBoolean(app.prefs.IsThereMoreInSpecialCategory()))
                {
                    app.controller.ShowMore(true);
                }
                else
                {
                    app.controller.ShowMore(false);
                }
                yield return StartCoroutine(this.AfterDownload());
            }
        }
        else
            Debug.LogError("Nincs internet, nem tudjuk betölteni a kért tartalmat.");
        
    }
    
    /// <summary>
    /// Rebuilds the current page behind the loading background and keeps "ReloadPage" listed until
    /// the inner load finishes.
    /// </summary>
    public virtual IEnumerator ReloadPage()
    {
        yield return StartCoroutine(app.loading.SetBackgroundImmediate(true));
        this.SetLoading("ReloadPage");
        // m3DStatic.DestroyAllChildren gets 1 as its second argument in the big view and 0
        // otherwise.
        if (Convert.ToBoolean(RuntimeServices.EqualityOperator(app.views.activeView.type, ViewType.big)))
            m3DStatic.DestroyAllChildren(this.pageHolder, 1, 0);
        else
            m3DStatic.DestroyAllChildren(this.pageHolder, 0, 0);
        
        // Reloads as a search when there is a real search text, or when the suggested tag is used
        // inside the SUG category. The suggested tag elsewhere reloads as a plain main page, which
        // LoadMainPage may turn back into suggestions.
        if (this.searchText != string.Empty && (this.searchText != app.SUGGESTED_TAG || Convert.ToBoolean(RuntimeServices.EqualityOperator(app.category.currentCategory, CatType.SUG))))
        {
            yield return StartCoroutine(this.LoadMainPage(true));
        }
        else
        {
            yield return StartCoroutine(this.LoadMainPage());
        }
        this.SetLoading(false, "ReloadPage");
    }
    
    /// <summary>
    /// Like ReloadPage but synchronous: a non-empty _searchText loads search results, otherwise
    /// _category goes through SetCategoryFilter. "ReloadPage" is finished right after the load is
    /// started, while "MainPage" keeps the list non-empty.
    /// </summary>
    public virtual void DirectReloadPage(string _category, string _searchText)
    {
        app.manager.SetLoading("ReloadPage");
        if (Convert.ToBoolean(RuntimeServices.EqualityOperator(app.views.activeView.type, ViewType.big)))
            m3DStatic.DestroyAllChildren(this.pageHolder, 1, 0);
        else
            m3DStatic.DestroyAllChildren(this.pageHolder, 0, 0);
        
        if (Convert.ToBoolean(_searchText != string.Empty))
            this.searchText = _searchText;
        else
            this.searchText = _searchText;
        
        if (Convert.ToBoolean(this.searchText != string.Empty))
            this.StartCoroutine(this.LoadMainPage(string.Empty, true));
        else
            this.SetCategoryFilter(_category);
        
        app.manager.SetLoading(false, "ReloadPage");
    }
    
    /// <summary>
    /// Clears search, category, filter and paging state as LoadMainPage does, but fetches nothing.
    /// A list view is toggled back first.
    /// </summary>
    public virtual IEnumerator ResetWithoutLoad()
    {
        app.search.ResetSearch();
        this.searchText = string.Empty;
        app.category.CategoryReset();
        app.category.currentCategory = CatType.None;
        app.category.previousCategory = CatType.None;
        this.categoryFilter = string.Empty;
        if (Convert.ToBoolean(RuntimeServices.EqualityOperator(app.views.activeView.type, ViewType.list)))
            yield return StartCoroutine(app.views.SetViewToggle());
        
        this.mainPageRequest = null;
        this.mainPageLoadingError = false;
        this.maxTile = this.numberOfTilesPerPage;
        this.pageNumber = 1;
        this.randomizeHead = 0;
        this.containersSet = false;
        this.imageLoadedCount = 0;
    }
    
    /// <summary>
    /// Full reset to the start page: clears search and category state, leaves list view, then
    /// reruns Init, including its promise and subscription-based choice of page.
    /// </summary>
    public virtual IEnumerator ReloadMainPage()
    {
        yield return StartCoroutine(app.loading.SetBackgroundImmediate(true));
        this.SetLoading("ReloadMainPage");
        app.search.ResetSearch();
        this.searchText = string.Empty;
        app.category.CategoryReset();
        app.category.currentCategory = CatType.None;
        app.category.previousCategory = CatType.None;
        this.categoryFilter = string.Empty;
        if (Convert.ToBoolean(RuntimeServices.EqualityOperator(app.views.activeView.type, ViewType.list)))
            yield return StartCoroutine(app.views.SetViewToggle());
        
        yield return StartCoroutine(this.Init());
        app.manager.SetLoading(false, "ReloadMainPage");
    }
    
    public virtual int GetNumberOfTiles()
    {
        return Convert.ToInt32(((GalvoDex3DContainer[])this.containers).Length);
    }

    /// <summary>
    /// Clears the error and done flags so Update's timeout and fade-in start fresh, then removes
    /// tiles through Reset.
    /// </summary>
    public virtual IEnumerator ResetLoading()
    {
        this.error = false;
        this.doneLoading = false;
        this.fadeInPage = false;
        
        yield return StartCoroutine(this.Reset());
    }
    
    public virtual void CallReloadPage()
    {
        this.StartCoroutine(this.ReloadPage());
    }
    
    /// <summary>
    /// Calls InitProject on every GalvoDexAppProject in the scene, then marks containers as set so
    /// Update does not repeat it for this load.
    /// </summary>
    public virtual void SetContainers()
    {
        GalvoDexAppProject[] galvoDexAppProjects = (GalvoDexAppProject[])UnityEngine.Object.FindObjectsOfType(typeof(GalvoDexAppProject));
        for (int i = 0; i < Convert.ToInt32(((GalvoDexAppProject[])galvoDexAppProjects).Length); i++)
        {
            ((GalvoDexAppProject)galvoDexAppProjects[i]).InitProject();
        }
        this.containersSet = true;
    }
    
    public virtual IEnumerator Reset()
    {
        yield return StartCoroutine(this.Reset(false));
    }
    
    /// <summary>
    /// Destroys each container's tile object immediately, resets the image position, and removes
    /// cloned projects. containers itself is emptied only when clearContainers is true.
    /// </summary>
    public virtual IEnumerator Reset(bool clearContainers)
    {
        int i;
        i = 0;
        for (; Convert.ToInt32(i) < Convert.ToInt32(Convert.ToInt32(((GalvoDex3DContainer[])this.containers).Length)); i++)
        {
            UnityEngine.Object.DestroyImmediate(this.containers[i].obj);
        }
        this.imageArrayPosition = 0;
        yield return StartCoroutine(this.HardReset());
        if (Convert.ToBoolean(clearContainers))
            this.containers = new GalvoDex3DContainer[0];
        
    }
    
    /// <summary>
    /// Unity names instantiated copies with "(Clone)", so this removes every project created at
    /// runtime and keeps projects placed in the scene.
    /// </summary>
    public virtual IEnumerator HardReset()
    {
        GalvoDexAppProject[] projects = (GalvoDexAppProject[])UnityEngine.Object.FindObjectsOfType(typeof(GalvoDexAppProject));
        for (int i = 0; i < projects.Length; i++)
        {
            if (projects[i].gameObject.name.Contains("Clone"))
                UnityEngine.Object.DestroyImmediate(projects[i].gameObject);
        }
        yield return null;
    }
    
    /// <summary>
    /// Fetches into a fresh stack first. Empty results on a non-search page mark a load error.
    /// Otherwise results are shuffled when randomizeList is set and appended to containers,
    /// skipping ones m3DStatic.ArrayContains finds, so a loaded page adds only new scenes.
    /// </summary>
    private IEnumerator GetList(string category, bool reset, bool isSearchResultsPage)
    {
        GalvoDex3DContainerStack cs = new GalvoDex3DContainerStack();
        yield return StartCoroutine(this.GetList(cs, category, reset, isSearchResultsPage));
        if (Convert.ToBoolean((Convert.ToInt32(((GalvoDex3DContainer[])cs.containers).Length) == 0)) && Convert.ToBoolean(!Convert.ToBoolean(isSearchResultsPage)))
        {
            Debug.LogError("Lista betöltése nem sikerült.");
            this.mainPageLoadingError = true;
        }
        else
        {
            if (Convert.ToBoolean(this.randomizeList))
                cs = m3DStatic.RandomizeContainerStack(cs);
            
            int i;
            i = 0;
            GalvoDex3DContainer[] list = cs.containers;
            for (; Convert.ToInt32(i) < Convert.ToInt32(Convert.ToInt32(((GalvoDex3DContainer[])list).Length)); i++)
            {
                if (!Convert.ToBoolean(m3DStatic.ArrayContains(this.containers, list[i])))
                    this.containers = ((GalvoDex3DContainer[])RuntimeServices.AddArrays(typeof(GalvoDex3DContainer), this.containers, new GalvoDex3DContainer[] { list[i] }));
                
            }
        }
    }
    
    /// <summary>
    /// Requests one or more list pages from CreateUrl(true)/&lt;LANG&gt;/Media/api/list. Search
    /// pages send the text, category pages send subject_id and items_per_page, and all requests
    /// send the player version, type 7 and the current page. Results go into cs, isLastPage follows
    /// the server's page count, and pageNumber moves on after each request.
    /// </summary>
    private IEnumerator GetList(GalvoDex3DContainerStack cs, string cat, bool reset, bool isSearchResultsPage)
    {
        bool isMainPageFromSearch = false;
        if (Convert.ToBoolean(this.searchText == app.SUGGESTED_TAG))
            isMainPageFromSearch = true;
        
        if (this.noSearchResultsMsg)
        {
            UnityEngine.Object.DestroyImmediate(this.noSearchResultsMsg);
            this.noSearchResultsMsg = null;
        }
        // The one-time skip set by BeforeDownload keeps scenes the model pushed just before this
        // call.
        if (Convert.ToBoolean(!Convert.ToBoolean(this.ignoreReset)))
        {
            if (Convert.ToBoolean(reset))
            {
                this.pageNumber = 1;
                cs.containers = new GalvoDex3DContainer[0];
            }
        }
        else
            this.ignoreReset = false;
        
        int iteration;
        iteration = 1;
        
        int l;
        l = 1;
        // For suggestions on ALL as a search page, iteration grows while the server reports more
        // pages. With number_of_pages 3: pass 1 raises it to 2, pass 2 to 3, pass 3 stops, so
        // pages 1 to 3 are fetched in one call.
        for (; Convert.ToInt32(l) <= Convert.ToInt32(iteration); l++)
        {
            ParameterObject[] @params = new ParameterObject[0];
            @params = ((ParameterObject[])RuntimeServices.AddArrays(typeof(ParameterObject),  @params, new ParameterObject[] { new ParameterObject("m3dplayer_version", String.Concat("1.", RenderPlayer.renderPlayer.versionNumber.ToString())) }));
            @params = ((ParameterObject[])RuntimeServices.AddArrays(typeof(ParameterObject),  @params, new ParameterObject[] { new ParameterObject("type", "7") }));
            if (Convert.ToBoolean(isSearchResultsPage))
            {
                @params = ((ParameterObject[])RuntimeServices.AddArrays(typeof(ParameterObject),  @params, new ParameterObject[] { new ParameterObject("search", this.searchText) }));
            }
            else
            {
                @params = ((ParameterObject[])RuntimeServices.AddArrays(typeof(ParameterObject),  @params, new ParameterObject[] { new ParameterObject("subject_id", cat) }));
                @params = ((ParameterObject[])RuntimeServices.AddArrays(typeof(ParameterObject),  @params, new ParameterObject[] { new ParameterObject("items_per_page", this.numberOfTilesPerPage.ToString()) }));
            }
            @params = ((ParameterObject[])RuntimeServices.AddArrays(typeof(ParameterObject),  @params, new ParameterObject[] { new ParameterObject("page", this.pageNumber.ToString()) }));
            string listUrl = GalvoDexAppUtils.EscapeURL(String.Concat(String.Concat(String.Concat(app.server.CreateUrl(true), "/"), LanguageData.GetUppercaseLanguageId(this.languageId)), "/Media/api/list"), @params);
            DownloadStruct listData = RenderPlayer.downloadManager.CreateDownload(listUrl, true);
            yield return StartCoroutine(listData.WaitForDownload());
            // The double negation means the session id is taken from the response only when the
            // active server is the download server.
            if (!Convert.ToBoolean(!Convert.ToBoolean(RuntimeServices.EqualityOperator(app.server.GetActiveServer(), app.server.GetDownloadServer()))))
                this.SetSessionID(listData.GetSessionID());
            
            if (Convert.ToBoolean(string.IsNullOrEmpty(listData.error)) && Convert.ToBoolean(!Convert.ToBoolean(kUtils.StringEmpty(listData.text))))
            {
                LitJson.JsonData listJSON = LitJson.JsonMapper.ToObject<LitJson.JsonData>(kJson.CleanJsonDataString(listData.text));
                if (Convert.ToBoolean(kJson.JsonContainsKey(listJSON,"data/number_of_pages")))
                {
                    int number = kJson.JsonToInt(listJSON["data"]["number_of_pages"]);
                    if (Convert.ToBoolean(this.searchText == app.SUGGESTED_TAG) && Convert.ToBoolean(RuntimeServices.EqualityOperator(app.category.currentCategory, CatType.ALL)))
                    {
                        if (Convert.ToBoolean(isSearchResultsPage) && Convert.ToBoolean(number > iteration))
                        {
                            iteration++;
                        }
                    }
                    // SUG is one page; suggestions on ALL or None always allow more; otherwise
                    // more pages exist while pageNumber is below number_of_pages. Example: page 2
                    // of 3 leaves isLastPage false, page 3 of 3 sets it.
                    if (Convert.ToBoolean(RuntimeServices.EqualityOperator(app.category.currentCategory, CatType.SUG)))
                        this.isLastPage = true;
                    else
                    {
                        if (Convert.ToBoolean(RuntimeServices.EqualityOperator(app.manager.searchText, app.SUGGESTED_TAG)) && (Convert.ToBoolean(RuntimeServices.EqualityOperator(app.category.currentCategory, CatType.ALL)) || Convert.ToBoolean(RuntimeServices.EqualityOperator(app.category.currentCategory, CatType.None))))
                        {
                            this.isLastPage = false;
                        }
                        else
                        {
                            if (Convert.ToBoolean(Convert.ToInt32(this.pageNumber < number)))
                                this.isLastPage = false;
                            else
                                this.isLastPage = true;
                        }
                    }
                }
                if (Convert.ToBoolean(kJson.JsonContainsKey(listJSON,"data/items")))
                {
                    LitJson.JsonData itemsJSON = kJson.JsonGetData(listJSON,"data/items");
                    this.GetScenesFromJSON(cs, itemsJSON);
                    // The result count toast appears only for a typed search on its first page,
                    // not for suggestions or later pages.
                    if (Convert.ToBoolean((Convert.ToBoolean(isSearchResultsPage) && Convert.ToBoolean(Convert.ToInt32(Convert.ToInt32(!Convert.ToBoolean(isMainPageFromSearch)))) && Convert.ToBoolean(this.pageNumber == 1))))
                    {
                        int numberOfItems = kJson.JsonToInt(listJSON["data"]["number_of_items"]);
                        app.utilities.PopToast("search_results", 3, numberOfItems.ToString());
                    }
                }
                else if (Convert.ToBoolean(isSearchResultsPage))
                {
                    // A search with no items shows a text tile named "NoSearchResults" in
                    // pageHolder, with the localized "no_search_result" text when its text_Text
                    // child has a Text component.
                    GameObject _prefab = (GameObject)Resources.Load(String.Concat("Prefabs/Containers/", "projectContainer_list_text"), typeof(GameObject));
                    this.noSearchResultsMsg = (GameObject)UnityEngine.Object.Instantiate(_prefab);
                    this.noSearchResultsMsg.name = "NoSearchResults";
                    this.noSearchResultsMsg.transform.SetParent(this.pageHolder.transform, false);
                    this.noSearchResultsMsg.transform.localScale = new Vector3(1, 1, 1);
                    Text _text = ((Text)this.noSearchResultsMsg.transform.Find("text_Text").gameObject.GetComponent(typeof(Text)));
                    if (_text != null)
                        _text.text = app.language.GetLanguageItem("no_search_result", _text);
                    
                }
            }
            // pageNumber advances even when the request failed, so the next call asks for the
            // following page.
            this.pageNumber = this.pageNumber + 1;
        }
        if ((!this.isLastPage || this.containers.Length > this.maxTile) && !Convert.ToBoolean(RuntimeServices.EqualityOperator(app.category.currentCategory, CatType.SUG)) && Convert.ToBoolean(app.prefs.IsThereMoreInSpecialCategory()))
        {
            app.controller.ShowMore(true);
        }
        else
        {
            app.controller.ShowMore(false);
        }
    }
    
    /// <summary>
    /// Reports an error only when favorites are stored but none loaded. Otherwise containers is
    /// replaced, even with an empty array, and a FAV history entry is pushed.
    /// </summary>
    private IEnumerator GetFavorites()
    {
        GalvoDex3DContainerStack cs = new GalvoDex3DContainerStack(new GalvoDex3DContainer[0]);
        yield return StartCoroutine(this.GetFavorites(cs));
        if (Convert.ToBoolean((Convert.ToInt32(app.prefs.FavoritesCount()) != 0)) && Convert.ToBoolean((Convert.ToInt32(((GalvoDex3DContainer[])cs.containers).Length) == 0)))
        {
            Debug.LogError("Kedvencek betöltése nem sikerült.");
            this.mainPageLoadingError = true;
        }
        else
        {
            this.containers = cs.containers;
            app.backButton.Push(new AppStatus(MainActivity.Category, "FAV"));
        }
    }
    
    /// <summary>
    /// The favorites string holds space-separated ids. Entries that m3DStatic.ValidateFullId
    /// accepts and that are new are kept in order; other non-empty entries are cut from the string,
    /// which is saved to preferences before details are fetched for the kept ones.
    /// </summary>
    private IEnumerator GetFavorites(GalvoDex3DContainerStack cs)
    {
        if (Convert.ToBoolean(string.IsNullOrEmpty(app.controller.favorites)))
        {
            app.views.DestroyHoldersChildrens();
            app.utilities.PopToast("favorites_empty", 5);
        }
        else
        {
            if (this.noSearchResultsMsg)
            {
                UnityEngine.Object.DestroyImmediate(this.noSearchResultsMsg);
                this.noSearchResultsMsg = null;
            }
            string[] arr = new string[0];
            app.controller.favorites = ((string)m3DStatic.TrimExtraSpaces(app.controller.favorites));
            string[] temp = ((string)app.controller.favorites).Split(' ');
            int i;
            i = 0;
            string[] it = temp;
            for (; Convert.ToInt32(i) < Convert.ToInt32(Convert.ToInt32(((string[])it).Length)); i++)
            {
                if (Convert.ToBoolean((m3DStatic.ValidateFullId(it[i]) && Convert.ToBoolean(!Convert.ToBoolean(m3DStatic.ArrayContains(arr, it[i]))))))
                    arr = ((string[])RuntimeServices.AddArrays(typeof(string), arr, new string[] { it[i] }));
                else if (it[i] != string.Empty)
                    app.controller.favorites = app.controller.favorites.Replace(it[i], string.Empty);
                
            }
            UserData userData = app.prefs.GetData();
            userData.favorites = app.controller.favorites;
            app.prefs.SetData(userData);
            yield return StartCoroutine(this.GetJSONFromArray(cs, arr));
        }
    }
    
    /// <summary>
    /// Same outcome rules as GetFavorites, using the recent list and a REC history entry.
    /// </summary>
    private IEnumerator GetRecent()
    {
        GalvoDex3DContainerStack cs = new GalvoDex3DContainerStack(new GalvoDex3DContainer[0]);
        yield return StartCoroutine(this.GetRecent(cs));
        if (Convert.ToBoolean((Convert.ToInt32(app.prefs.RecentsCount()) != 0)) && Convert.ToBoolean((Convert.ToInt32(((GalvoDex3DContainer[])cs.containers).Length) == 0)))
        {
            Debug.LogError("Előzmények betöltése nem sikerült.");
            this.mainPageLoadingError = true;
        }
        else
        {
            this.containers = cs.containers;
            app.backButton.Push(new AppStatus(MainActivity.Category, "REC"));
        }
    }
    
    /// <summary>
    /// The played string uses the same "sceneId#lexikonId" entries separated by spaces; after
    /// cleaning it is saved to preferences and the kept entries are fetched.
    /// </summary>
    private IEnumerator GetRecent(GalvoDex3DContainerStack cs)
    {
        if (Convert.ToBoolean(string.IsNullOrEmpty(app.controller.played)))
        {
            app.views.DestroyHoldersChildrens();
            app.utilities.PopToast("recent_empty", 5);
        }
        else
        {
            if (this.noSearchResultsMsg)
            {
                UnityEngine.Object.DestroyImmediate(this.noSearchResultsMsg);
                this.noSearchResultsMsg = null;
            }
            string[] arr = new string[0];
            app.controller.played = ((string)m3DStatic.TrimExtraSpaces(app.controller.played));
            string[] temp = ((string)app.controller.played).Split(' ');
            int i;
            i = 0;
            string[] it = temp;
            for (; Convert.ToInt32(i) < Convert.ToInt32(Convert.ToInt32(((string[])it).Length)); i++)
            {
                // Entries are kept only when valid and not seen before. A rejected entry is cut by
                // rebuilding the string from the kept entries and those not yet checked, so a
                // replayed scene loses only its later occurrence.
                if (Convert.ToBoolean((m3DStatic.ValidateFullId(it[i]) && Convert.ToBoolean(!Convert.ToBoolean(m3DStatic.ArrayContains(arr, it[i]))))))
                    arr = ((string[])RuntimeServices.AddArrays(typeof(string), arr, new string[] { it[i] }));
                else
                    app.controller.played = String.Concat(String.Join(" ", arr), " ", String.Join(" ", it, i + 1, it.Length - i - 1)).Trim();
                
            }
            UserData userData = app.prefs.GetData();
            userData.played = app.controller.played;
            app.prefs.SetData(userData);
            yield return StartCoroutine(this.GetJSONFromArray(cs, arr));
        }
    }
    
    /// <summary>
    /// Fetches one detail record per "sceneId#lexikonId" entry, one request after another. For
    /// example "123#456" asks for lexikon_id 456 and tags the container with sceneId 123. Failed or
    /// empty responses are logged and skipped; a null or empty array fetches nothing.
    /// </summary>
    public virtual IEnumerator GetJSONFromArray(GalvoDex3DContainerStack containerStack, string[] arr)
    {
        if (arr == null || ((string[])arr).Length == 0)
        {
        }
        else
        {
            string detailsApiUrl = String.Concat(String.Concat(String.Concat(app.server.CreateUrl(true), "/"), LanguageData.GetUppercaseLanguageId(this.languageId)), "/Media/api/detail?lexikon_id=");
            for (int i = 0; Convert.ToInt32(i) < Convert.ToInt32(Convert.ToInt32(((string[])arr).Length)); i++)
            {
                if (Convert.ToBoolean(Convert.ToInt32(Convert.ToInt32(((string)arr[i]).Length)) > 0))
                {
                    string lexikonID = ((string)((string)arr[i]).Split('#')[1]);
                    string sceneId = ((string)((string)arr[i]).Split('#')[0]);
                    DownloadStruct sceneData = RenderPlayer.downloadManager.CreateDownload(String.Concat(detailsApiUrl, lexikonID));
                    yield return StartCoroutine(sceneData.WaitForDownload());
                    if (Convert.ToBoolean(string.IsNullOrEmpty(sceneData.error)) && Convert.ToBoolean(!Convert.ToBoolean(kUtils.StringEmpty(sceneData.text))))
                    {
                        LitJson.JsonData sceneJson = LitJson.JsonMapper.ToObject<LitJson.JsonData>(kJson.CleanJsonDataString(sceneData.text));
                        // The first '/' segment of the category path must be a CatType name, since
                        // Enum.Parse below throws otherwise; the full path builds the scene
                        // folder.
                        string category = kJson.JsonToString(sceneJson["data"]["item"]["category"]).Split('/') [0];
                        string categoryPath = kJson.JsonToString(sceneJson["data"]["item"]["category"]);
                        string sceneFolder = String.Concat(String.Concat(String.Concat("elnono3D/", categoryPath), "/"), sceneId);
                        containerStack.containers = ((GalvoDex3DContainer[])RuntimeServices.AddArrays(typeof(GalvoDex3DContainer), containerStack.containers, new GalvoDex3DContainer[] { new GalvoDex3DContainer(kJson.JsonToString(sceneJson["data"]["item"]["url"]), kJson.JsonToString(sceneJson["data"]["item"]["title"]), kJson.JsonToString(sceneJson["data"]["item"]["description"]), true, kJson.JsonToBoolean(sceneJson["data"]["item"]["isFree"]), sceneFolder, lexikonID) }));
                        containerStack.containers[((GalvoDex3DContainer[])containerStack.containers).Length - 1].sceneId = sceneId;
                        containerStack.containers[((GalvoDex3DContainer[])containerStack.containers).Length - 1].categoryInString = category;
                        containerStack.containers[((GalvoDex3DContainer[])containerStack.containers).Length - 1].category = (CatType)Enum.Parse(typeof(CatType), category);
                        containerStack.containers[((GalvoDex3DContainer[])containerStack.containers).Length - 1].categoryPath = categoryPath;
                    }
                    else
                        Debug.LogError("Üres vagy hibás SceneData");
                }
            }
        }
    }
    public virtual void GetScenesFromJSON(GalvoDex3DContainerStack containerStack, LitJson.JsonData json)
    {
        this.GetScenesFromJSON(containerStack, json, -1);
    }

    /// <summary>
    /// Reads each key/value pair of the items JSON into a container, up to maxScenes when it is
    /// zero or more, or all items when negative. An exception stops parsing silently and keeps the
    /// containers added so far.
    /// </summary>
    public virtual void GetScenesFromJSON(GalvoDex3DContainerStack containerStack, LitJson.JsonData json, int maxScenes)
    {
        try
        {
            LitJson.JsonData items = json;
            KeyValuePair<string, LitJson.JsonData> item;
            item = new KeyValuePair<string, LitJson.JsonData>();
            int counter = 0;
            IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(items);
            while (enumerator.MoveNext())
            {
                item = (KeyValuePair<string, LitJson.JsonData>)enumerator.Current;
                if (Convert.ToBoolean(Convert.ToInt32((Convert.ToBoolean((maxScenes < 0)) || Convert.ToBoolean((Convert.ToInt32(counter) < Convert.ToInt32(maxScenes)))))))
                {
                    // The lexikon id is the last '-' separated part of the item url, so
                    // ".../cell-model-456" gives "456".
                    string value = ((string)kJson.JsonToString(item.Value["url"]).Split('-') [((string[])kJson.JsonToString(item.Value["url"]).Split('-')).Length - 1]);
                    UnityScript.Lang.UnityRuntimeServices.Update(enumerator, item);
                    string category = ((string)kJson.JsonToString(item.Value["category"]).Split('/') [0]);
                    UnityScript.Lang.UnityRuntimeServices.Update(enumerator, item);
                    string categoryPath = ((string)kJson.JsonToString(item.Value["category"]));
                    UnityScript.Lang.UnityRuntimeServices.Update(enumerator, item);
                    // The scene folder is "elnono3D/" plus the full category path plus the item
                    // key, e.g. "elnono3D/BIO/Cell/123".
                    string sceneFolder = String.Concat(String.Concat(String.Concat("elnono3D/", categoryPath), "/"), kJson.JsonToString(item.Key));
                    UnityScript.Lang.UnityRuntimeServices.Update(enumerator, item);
                    containerStack.containers = ((GalvoDex3DContainer[])RuntimeServices.AddArrays(typeof(GalvoDex3DContainer), containerStack.containers, new GalvoDex3DContainer[] { new GalvoDex3DContainer(kJson.JsonToString(item.Value["url"]), kJson.JsonToString(item.Value["title"]), kJson.JsonToString(item.Value["description"]), true, kJson.JsonToBoolean(item.Value["isFree"]), sceneFolder, value) }));
                    UnityScript.Lang.UnityRuntimeServices.Update(enumerator, item);
                    containerStack.containers[((GalvoDex3DContainer[])containerStack.containers).Length - 1].sceneId = kJson.JsonToString(item.Key);
                    UnityScript.Lang.UnityRuntimeServices.Update(enumerator, item);
                    containerStack.containers[((GalvoDex3DContainer[])containerStack.containers).Length - 1].categoryInString = category;
                    containerStack.containers[((GalvoDex3DContainer[])containerStack.containers).Length - 1].category = (CatType)Enum.Parse(typeof(CatType), category);
                    containerStack.containers[((GalvoDex3DContainer[])containerStack.containers).Length - 1].categoryPath = categoryPath;
                    // With no session id yet, it is cut from the item's fileUrl, from "PHPSESSID"
                    // up to the first '&' (or '#' when there is no '&') and then after '='. So
                    // "...?PHPSESSID=abc&x=1" yields "abc". After that the id is set and later
                    // items skip this.
                    if (this.GetSessionID() == String.Empty)
                    {
                        Debug.Log("Kiszedjük a Session ID-t a datából mert jelenleg üres, és cookie-ben nem kaptunk");
                        string fileUrl = ((string)kJson.JsonToString(item.Value["fileUrl"]));
                        UnityScript.Lang.UnityRuntimeServices.Update(enumerator, item);
                        string splitChar = String.Empty;
                        if (Convert.ToBoolean(fileUrl.Contains("&")))
                            splitChar = "&";
                        else if (Convert.ToBoolean(fileUrl.Contains("#")))
                            splitChar = "#";
                        
                        string sessionStartID = fileUrl.Substring(fileUrl.IndexOf("PHPSESSID"), fileUrl.IndexOf(splitChar) - fileUrl.IndexOf("PHPSESSID"));
                        sessionStartID = ((string)sessionStartID.Substring(sessionStartID.IndexOf("=") + 1));
                        this.SetSessionID(sessionStartID);
                    }
                    counter++;
                }
            }
        }
        catch (Exception)
        {
        }
    }
    
    /// <summary>
    /// Creates tiles for containers from imageArrayPosition up to maxTile or the end of containers,
    /// waiting for each image in turn. Containers that app.model.AlreadyExist reports get no new
    /// tile.
    /// </summary>
    public virtual IEnumerator LoadImages()
    {
        int i;
        i = 0;
        // Number of tiles this batch covers, e.g. maxTile 24 and position 12 gives 12.
        int thisLoadTileNumber = this.maxTile - this.imageArrayPosition;
        int imageArrayStartPosition = this.imageArrayPosition;
        i = Convert.ToInt32(this.imageArrayPosition);
        for (; i < this.containers.Length && i < this.maxTile; i++)
        {
            // Fires at start + batch/visibleDivider, or once imageArrayPosition is within
            // visibleDivider of the batch size. With batch 12, start 0 and divider 4 it fires at
            // index 3 and again from position 8 on, since 12 - (8 + 1) = 3 is below 4.
            if (Convert.ToBoolean((Convert.ToInt32(i) == Convert.ToInt32((imageArrayStartPosition + (thisLoadTileNumber / Convert.ToInt32(this.visibleDivider))))) || Convert.ToInt32((thisLoadTileNumber - (this.imageArrayPosition + 1))) < Convert.ToInt32(this.visibleDivider)))
            {
                // During a main-page load the background is dropped early, except on tablets with
                // tablet mode enabled.
                if (Convert.ToBoolean(this.IsLoading("MainPage")))
                {
                    if (!app.views.IsDeviceTablet() || !app.views.tabletModeEnabled)
                        app.loading.SetBackground(false);
                    
                }
                if (this.IsLoading("LoadMore") || (!this.IsLoading() && !app.controller.GetScrollToggle()))
                    app.controller.ScrollToggle(true);
                
            }
            // The project list is re-read for every container, so tiles created earlier in this
            // loop count as existing.
            GalvoDexAppProject[] projects = (GalvoDexAppProject[])UnityEngine.Object.FindObjectsOfType(typeof(GalvoDexAppProject));
            if (!Convert.ToBoolean(app.model.AlreadyExist((GalvoDex3DContainer)this.containers[i], (GalvoDexAppProject[])projects)))
            {
                this.containers[i].obj = ((GameObject)UnityEngine.Object.Instantiate(app.views.activeView.container)).gameObject;
                this.containers[i].obj.transform.SetParent(this.pageHolder.transform, false);
                // Setting the sibling index to the child count places the new tile after all
                // existing tiles, keeping list order.
                this.containers[i].obj.transform.SetSiblingIndex(this.pageHolder.transform.childCount);
                this.containers[i].obj.transform.localScale = new Vector3(1, 1, 1);
                // The big view loads the small image and the list or tablet view the icon; the
                // image coroutine is awaited, so tiles appear one by one.
                if (app.views && app.views.activeView != null && app.views.activeView.type == ViewType.big)
                    yield return StartCoroutine(this.LoadImage(this.containers[i], false, ImageType.small));
                else if ((app.views && app.views.activeView != null && app.views.activeView.type == ViewType.list) || app.views.activeView.type == ViewType.tablet)
                    yield return StartCoroutine(this.LoadImage(this.containers[i], false, ImageType.icon));
                
                // The next LoadImages run starts again at this index, the last one a tile was
                // created for.
                this.imageArrayPosition = i;
            }
            else
                this.alreadyExist = ((string[])RuntimeServices.AddArrays(typeof(string), this.alreadyExist, new string[] { this.containers[i].sceneId }));
            
        }
    }
    
    /// <summary>
    /// Scrolls to the top, then lets the model push content ahead of the list. Free users on ALL
    /// get free scenes and premium users on SUG the 3D menu. Either case sets ignoreReset so the
    /// next GetList keeps what was pushed.
    /// </summary>
    public virtual IEnumerator BeforeDownload()
    {
        app.header.ScrollToTop();
        if (RuntimeServices.EqualityOperator(this.galvodexLoginInfo.subscriptionType, SubscriptionType.freeUser) && RuntimeServices.EqualityOperator(app.category.currentCategory, CatType.ALL))
        {
            yield return StartCoroutine(app.model.PushFreeScenes());
            this.ignoreReset = true;
        }
        if (RuntimeServices.EqualityOperator(this.galvodexLoginInfo.subscriptionType, SubscriptionType.premiumUser) && RuntimeServices.EqualityOperator(app.category.currentCategory, CatType.SUG))
        {
            yield return StartCoroutine(app.model.Push3DMenu());
            this.ignoreReset = true;
        }
        yield return null;
    }

    /// <summary>
    /// Ends a main-page load. Logged-in users leave shuffle mode, free users on ALL get the free
    /// scenes pushed again after the list, and "MainPage" is finished after the frame ends. Options
    /// are applied with true when the stored language differs from languageId.
    /// </summary>
    public virtual IEnumerator AfterDownload()
    {
        if (RuntimeServices.EqualityOperator(this.galvodexLoginInfo.subscriptionType, SubscriptionType.freeUser) || RuntimeServices.EqualityOperator(this.galvodexLoginInfo.subscriptionType, SubscriptionType.premiumUser))
        {
            if (this.randomizeList)
                this.randomizeList = false;
            
        }
        if (RuntimeServices.EqualityOperator(this.galvodexLoginInfo.subscriptionType, SubscriptionType.freeUser) && RuntimeServices.EqualityOperator(app.category.currentCategory, CatType.ALL))
            yield return StartCoroutine(app.model.PushFreeScenes());            
        
        yield return new WaitForEndOfFrame();
        this.SetLoading(false, "MainPage");
        if (Convert.ToBoolean(RuntimeServices.EqualityOperator(app.prefs.GetData().language, this.languageId)))
        {
            this.StartCoroutine(app.controller.SetOptions(app.prefs.GetData(), false));
        }
        else
            this.StartCoroutine(app.controller.SetOptions(app.prefs.GetData(), true));
        app.views.SetScrollBasedOnHeader();
    }
    
    /// <summary>
    /// Downloads the icon, small or full image for a container's tile and shows it. A tile without
    /// a GalvoDexAppProject component is left as is. Any download error or missing texture destroys
    /// the tile and sets app.controller.appError, which stops Update from running SetContainers.
    /// </summary>
    public virtual IEnumerator LoadImage(GalvoDex3DContainer container, bool isStack, ImageType imageType)
    {
        Texture2D texture = default(Texture2D);
        GalvoDexAppProject project = container.obj.GetComponent<GalvoDexAppProject>();
        if (project != null)
        {
            if (app.controller == null)
                app.controller = ((GalvoDexAppController)UnityEngine.Object.FindObjectOfType(typeof(GalvoDexAppController)));
            
            string imgUrl = string.Empty;
            if (imageType == ImageType.icon)
            {
                imgUrl = container.iconImageUrl;
            }
            else if (imageType == ImageType.small)
            {
                imgUrl = container.smallImageUrl;
            }
            else if (imageType == ImageType.full)
            {
                imgUrl = container.fullImageUrl;
            }
            DownloadStruct dl = RenderPlayer.downloadManager.CreateDownload(imgUrl);
            yield return StartCoroutine(dl.WaitForDownload());
            yield return new WaitForEndOfFrame();
            if (string.IsNullOrEmpty(dl.error))
            {
                if (dl.texture)
                {
                    // Clamp wrapping keeps edge pixels from blending across the sprite border.
                    texture = ((Texture2D)dl.texture);
                    ((Texture)texture).wrapMode = TextureWrapMode.Clamp;
                }
                else
                    app.controller.appError = true;
                
                if (container != null && texture)
                {
                    // Small images use the whole texture. Icons take a centred square of side
                    // equal to the height, so a 400×300 texture gives the rect x 50, y 0, 300×300.
                    if (imageType == ImageType.small)
                        container.smallImage = Sprite.Create(texture, new Rect(0, 0, ((Texture)texture).width, ((Texture)texture).height), new Vector2(0.5f, 0.5f));
                    else if (imageType == ImageType.icon)
                        container.iconImage = Sprite.Create(texture, new Rect((((Texture)texture).width - ((Texture)texture).height) / 2, 0, ((Texture)texture).height, ((Texture)texture).height), new Vector2(0.5f, 0.5f));
                    
                    if (container.obj)
                    {
                        // Stack tiles only get their thumbnail; list tiles are also activated,
                        // have title and description fitted (converted for right-to-left
                        // languages), are linked to their container, and raise imageLoadedCount.
                        if (!isStack)
                        {
                            container.obj.SetActive(true);
                            if (Convert.ToBoolean(app.language.isRTL))
                            {
                                m3DStatic.RevereseTextAlignment(((Text)container.obj.transform.Find("Title").GetComponent(typeof(Text))));
                                m3DStatic.RevereseTextAlignment(((Text)container.obj.transform.Find("Description").GetComponent(typeof(Text))));
                                GUIStyle style = m3DStatic.GetDefaultStyle(((Text)container.obj.transform.Find("Description").GetComponent(typeof(Text))));
                                ((Text)container.obj.transform.Find("Title").GetComponent(typeof(Text))).text = kConverter.TextToRTL(container.title, ((Text)container.obj.transform.Find("Title").GetComponent(typeof(Text))).rectTransform.rect.width, style, false, false, true, null);
                                ((Text)container.obj.transform.Find("Description").GetComponent(typeof(Text))).text = kConverter.TextToRTL(container.description, ((Text)container.obj.transform.Find("Description").GetComponent(typeof(Text))).rectTransform.rect.width, style, false, false, true, null);
                            }
                            else
                            {
                                m3DStatic.RevereseTextAlignment(((Text)container.obj.transform.Find("Title").GetComponent(typeof(Text))));
                                m3DStatic.RevereseTextAlignment(((Text)container.obj.transform.Find("Description").GetComponent(typeof(Text))));
                                ((Text)container.obj.transform.Find("Title").GetComponent(typeof(Text))).text = m3DStatic.FitTextToRectWithDots(container.title, ((Text)container.obj.transform.Find("Title").GetComponent(typeof(Text))));
                                ((Text)container.obj.transform.Find("Description").GetComponent(typeof(Text))).text = m3DStatic.FitTextToRectWithDots(container.description, ((Text)container.obj.transform.Find("Description").GetComponent(typeof(Text))));
                            }
                            ((GalvoDexAppProject)container.obj.GetComponentInChildren(typeof(GalvoDexAppProject))).container = container;
                            this.imageLoadedCount++;
                        }
                        // The thumbnail sprite matches the view: small or full image in the big
                        // view, icon in list and tablet views.
                        if (app.views.activeView.type == ViewType.big && imageType == ImageType.small)
                            project.thumbnail.sprite = container.smallImage;
                        else if (app.views.activeView.type == ViewType.big && imageType == ImageType.full)
                            project.thumbnail.sprite = container.fullImage;
                        else if ((app.views.activeView.type == ViewType.list && imageType == ImageType.icon) || (app.views.activeView.type == ViewType.tablet && imageType == ImageType.icon))
                            project.thumbnail.sprite = container.iconImage;
                        
                    }
                }
                else
                {
                    UnityEngine.Object.Destroy(container.obj);
                    app.controller.appError = true;
                }
            }
            else
            {
                UnityEngine.Object.Destroy(container.obj);
                app.controller.appError = true;
            }
        }
    }
    
    /// <summary>
    /// Starts every container whose lexikonID matches, but only after loading is done; clicks
    /// before that are ignored here, unlike OnClick3DSceneId, which queues them.
    /// </summary>
    public virtual void OnClick3D(string lexikonID)
    {
        int i;
        i = 0;
        for (; i < this.containers.Length; i++)
        {
            if (this.doneLoading && RuntimeServices.EqualityOperator(this.containers[i].lexikonID, lexikonID))
            {
                this.watchSwipe = false;
                this.StartCoroutine(this.Load3D(this.containers[i]));
            }
        }
    }

    
    /// <summary>
    /// Starts the scene at once when loading is done; otherwise appends it to playQueue for Update
    /// to start later.
    /// </summary>
    public virtual void OnClick3DSceneId(GalvoDex3DContainer _container)
    {
        if (Convert.ToBoolean(this.doneLoading))
        {
            this.watchSwipe = false;
            this.StartCoroutine(this.Load3D(_container));
        }
        else
        {
            this.playQueue = ((GalvoDex3DContainer[])RuntimeServices.AddArrays(typeof(GalvoDex3DContainer), this.playQueue, new GalvoDex3DContainer[] { _container }));
        }
    }
    
    /// <summary>
    /// For a scene not yet in the played list, tiles under this object holding that container swap
    /// their "Play" marker for "Played". The entry "sceneId#lexikonID" is appended and saved unless
    /// it is already the last one. Example: "1#10 2#20" plus 1#10 becomes "1#10 2#20 1#10", while
    /// playing 2#20 again changes nothing.
    /// </summary>
    public virtual IEnumerator AddtoPlayed(GalvoDex3DContainer _container)
    {
        if (!Convert.ToBoolean((m3DStatic.ArrayContains(app.controller.played.Split(' '), _container.sceneId + "#" + _container.lexikonID))))
        {
            GalvoDexAppProject[] trs = base.gameObject.GetComponentsInChildren<GalvoDexAppProject>(true);
            for (int i = 0; Convert.ToInt32(i) < Convert.ToInt32(Convert.ToInt32(((GalvoDexAppProject[])trs).Length)); i++)
            {
                if (RuntimeServices.EqualityOperator(((GalvoDexAppProject)((GalvoDexAppProject)trs[i]).gameObject.GetComponent(typeof(GalvoDexAppProject))).container, _container))
                {
                    GameObject play = m3DStatic.FindObject(((GalvoDexAppProject)trs[i]).gameObject, "Play");
                    GameObject played = m3DStatic.FindObject(((GalvoDexAppProject)trs[i]).gameObject, "Played");
                    play.SetActive(false);
                    played.SetActive(true);
                }
            }
        }
        string[] playedArray = ((string)app.controller.played).Split(' ');
        if (Convert.ToBoolean(!Convert.ToBoolean((playedArray[((string[])playedArray).Length - 1] == String.Concat(String.Concat(_container.sceneId, "#"), _container.lexikonID)))))
        {
            app.controller.played = String.Concat(app.controller.played, String.Concat(String.Concat(String.Concat(" ", _container.sceneId), "#"), _container.lexikonID));
            app.controller.played = ((string)app.controller.played.Trim());
            UserData userData = app.prefs.GetData();
            userData.played = app.controller.played;
            app.prefs.SetData(userData);
        }
        yield return null;
    }
    
    /// <summary>
    /// Records the play, closes open dialogs, shows the virtual camera menu, builds the launch data
    /// and sends it to RenderPlayer's "RunAsValdatroApp".
    /// </summary>
    public virtual IEnumerator Load3D(GalvoDex3DContainer container)
    {
        yield return StartCoroutine(this.AddtoPlayed(container));
        GalvoDexAppDialogEntity[] dialogs = UnityEngine.Object.FindObjectsOfType<GalvoDexAppDialogEntity>();
        for (int i = 0; i < ((GalvoDexAppDialogEntity[])dialogs).Length; i++)
            UnityEngine.Object.DestroyImmediate(((Component) dialogs[i]).gameObject);
        
        if (this.virtualCM)
            this.virtualCM.SetActive(true);
        
        string baseURL = null;
        string authBaseUrl = null;
        string bundleURL = null;
        string jsonText = null;
        // Online without offline access, the bundle comes from
        // <server>/elnono3D/<categoryPath>/<sceneId>. With offline access, a file-protocol local
        // path with backslashes turned to '/' is used and offline mode is set. Otherwise all URLs
        // stay null.
        if (app.server.internet.online && !app.offline.HasAccess(container))
        {
            baseURL = app.server.CreateUrl(true);
            authBaseUrl = app.server.CreateUrl();
            bundleURL = String.Concat(String.Concat(String.Concat(String.Concat(baseURL, "/elnono3D/"), container.categoryPath), "/"), container.sceneId);
        }
        else if (Convert.ToBoolean((Convert.ToInt32(app.offline.HasAccess(container)))))
        {
            kGlobals.offlineModeActive = true;
            bundleURL = kConstants.PROTOCOL_FILE;
            bundleURL = String.Concat(bundleURL, String.Concat(app.offline.GetBundleUrl(container).Replace("\\", "/"), "/"));
        }
        // Builds "internals={...}" with the lexikon id, bundle URL, session id and a globals
        // object of language, base URL and auth base URL. String.Concat turns null URLs into empty
        // strings.
        jsonText = String.Concat(String.Concat(String.Concat(String.Concat(String.Concat(String.Concat(String.Concat(String.Concat(String.Concat(String.Concat(String.Concat(String.Concat("internals={\"lexikonID\":\"", container.lexikonID), "\",\"bundleUrl\":\""), bundleURL), "\",\"webSessionID\":\""), this.sessionId), "\",\"globals\":{\"language\":\""), LanguageData.GetUppercaseLanguageId(this.languageId)), "\",\"baseUrl\":\""), baseURL), "\",\"authBaseUrl\":\""), authBaseUrl), "\"}}");
        Debug.Log(String.Concat(String.Concat(bundleURL, " "), jsonText));
        RenderPlayer.renderPlayer.SendMessage("RunAsValdatroApp", jsonText);
    }
    
    /// <summary>
    /// Asks the model for the container with this lexikon id and stores the first result, or the
    /// default when none is returned, as app.login.containerToPlay. An empty id only logs a message
    /// and leaves containerToPlay unchanged.
    /// </summary>
    public virtual IEnumerator SetContainerToPlay(string lexikonID)
    {
        GalvoDex3DContainer container = default(GalvoDex3DContainer);
        if (Convert.ToBoolean(!Convert.ToBoolean(string.IsNullOrEmpty(lexikonID))))
        {
            ContainerInfo[] infos = new ContainerInfo[0];
            infos = ((ContainerInfo[])RuntimeServices.AddArrays(typeof(ContainerInfo), infos, new ContainerInfo[] { new ContainerInfo(string.Empty, lexikonID) }));
            yield return StartCoroutine(app.model.GetContainers(infos, this.languageId));
            if (Convert.ToBoolean((Convert.ToInt32(Convert.ToInt32(Convert.ToInt32(!Convert.ToBoolean(RuntimeServices.EqualityOperator(app.model.containerStack, null))))) == 1)) && Convert.ToBoolean(Convert.ToInt32(Convert.ToInt32(((GalvoDex3DContainer[])app.model.containerStack.containers).Length)) > 0))
            {
                container = app.model.containerStack.containers[0];
            }
            app.login.containerToPlay = container;
        }
        else
            Debug.Log("Nem tudtam beállítani a lejátszandó konténert, mert a lexikonID üres");
    }
    
    public virtual IEnumerator OnQuitFromScene(object[] @params)
    {
        RenderPlayer.renderPlayer.ClearBundleUrlHistory();
        GalvoDexAppAnimation[] animations = (GalvoDexAppAnimation[])UnityEngine.Object.FindObjectsOfType(typeof(GalvoDexAppAnimation));
        for (int i = 0; i < animations.Length; i++)
        {
            if (animations[i] && animations[i].callbackObject && animations[i].callbackObject.name == "Toast_Prefab(Clone)")
                GalvoDexAppToast.ToastFinished(animations[i].callbackObject);
        }
        if (app.qr)
            app.qr.SetScanEnabled(true);
        
        KeyValuePair<string, string> action = (KeyValuePair<string, string>)@params[2];
        if (@params != null && @params.Length > 0)
        {
            object containerParam = @params[3];
            if (!(containerParam is string))
                containerParam = RuntimeServices.Coerce(containerParam, typeof(string));
            
            yield return StartCoroutine(app.manager.SetContainerToPlay((string)containerParam));
            if (action.Value == "REGISTRATION")
            {
                app.panels.PanelTransitionByName("Register", true);
            }
            else if (action.Value == "LOGIN")
            {
                UserData userData = app.prefs.GetHasStayLoggedIn();
                if (!RuntimeServices.EqualityOperator(userData, null) && !userData.IsNull())
                {
                    UnityEngine.Debug.Log(userData.username);
                    yield return StartCoroutine(app.login.PrefillLogin(userData.username, userData.password));
                }
                app.panels.PanelTransitionByName("Login", true);
            }
            else if (action.Value == "PURCHASE" && RenderPlayer.renderPlayer.playerMode != RenderPlayerMode.GalvoDex_Ios)
            {
                app.webview.ShowWebViewPayPal();
            }
            else if (action.Value == "PURCHASE" && RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Ios && !app.login.containerToPlay.IsNullOrEmpty())
            {
                yield return StartCoroutine(app.access.CheckSceneAccessForGalvodexApp(app.login.containerToPlay));
            }
        }
    }
}
