using System;
using System.IO;
using System.Text;

using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;

using System.Linq;

using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

using RenderSharp;
using Debug = RenderSharp.Debug;


[Serializable]
public partial class RenderPlayer : MonoBehaviour
{
    /// <summary>
    /// Set to this instance in Awake; CreateUrlSessionPostFix, GetBaseUrl and the version form in
    /// LoadBundleFromTelriLia read through it, so they depend on Awake having run first.
    /// </summary>
    [NonSerialized]
    public static RenderPlayer renderPlayer;
    /// <summary>
    /// Found in Awake with FindObjectOfType; Awake, ClearRunningScene and the load coroutines call
    /// into it without checking for null, so a RenderPlayerDevGUI is expected in the scene.
    /// </summary>
    [NonSerialized]
    public static RenderPlayerDevGUI devGUI;
    /// <summary>
    /// Start calls LoadOfflineBundleList on this, so it has to be assigned before Start runs;
    /// ClearRunningScene checks it before use.
    /// </summary>
    [NonSerialized]
    public static RenderPlayerOfflineBundleManager offlineBundleManager;
    /// <summary>
    /// EndSuccessfullBundleLoadProcess starts its FinishServiceDelayedCurrentProgress coroutine,
    /// and AddServiceInitDelayDummy adds the delay component to its GameObject.
    /// </summary>
    [NonSerialized]
    public static RenderPlayerLoadingProgress loadingProgress;
    [NonSerialized]
    public static RenderPlayerProjectFilter projectFilter;
    /// <summary>
    /// Every asset-loading route in LoadBundleFromTelriLia and LoadFromTestServer goes through this
    /// loader's LoadAssets with a success callback.
    /// </summary>
    [NonSerialized]
    public static RenderPlayerAssetBundleLoader assetBundleLoader;
    /// <summary>
    /// Drives every platform branch; IsInModeGroup tests this value against the modes listed for a
    /// group, so Unset belongs only to groups that list it.
    /// </summary>
    [HideInInspector]
    public RenderPlayerMode playerMode = RenderPlayerMode.Unset;

    /// <summary>
    /// Written to the log in Awake.
    /// </summary>
    [HideInInspector]
    public string
        versionID = string.Empty;
    /// <summary>
    /// Reported in the test-mode version notes next to the three version parts.
    /// </summary>
    public string scriptVersion = string.Empty;
    /// <summary>
    /// The prefix, number and build are joined as "prefix.number.build" for the session postfix,
    /// the versioning form and the test-mode notes.
    /// </summary>
    public string versionNumberPrefix = string.Empty;
    public string versionNumber = string.Empty;
    public string buildNumber = string.Empty;
    /// <summary>
    /// Copied to guiServerLoaderEnabled in Start; while true, this object's Camera is enabled and
    /// BundleLoadFailedDisplay does not show failures, except in load-failed test mode.
    /// </summary>
    public bool useGUIServerLoader = false;
    public bool ignoreStartupHelp = false;
    /// <summary>
    /// When on, Awake disables external communication and the GUI loader and shows the failure
    /// screen with loadFailedTestErrorId, and BundleLoadFailedDisplay shows every later failure.
    /// </summary>
    public bool loadFailedTestOn = false;
    public string loadFailedTestErrorId = "errorUnknown";
    /// <summary>
    /// Gates WriteLog; Debug.Log calls made directly are not affected.
    /// </summary>
    public bool debugMessages = false;
    public bool debugJsonConversion = false;

    [Space(10)]
    public bool returnToMenu3D = false;
    public string menu3DMainCategory = "MOZ";
    public string menu3DSubCategory = "tool";
    /// <summary>
    /// Compared with mainBundleName and previousProjectID to detect the 3D menu project, and passed
    /// as the project id when the menu is reopened.
    /// </summary>
    public string menu3DProjectID = "3dmenu";
    public string foldgombProjectID = "foldgomb";
    /// <summary>
    /// IsBundleTool treats a sub-category as a tool when it is in toolCategoryIDs or its lower-case
    /// form contains this text.
    /// </summary>
    public string toolCategoryIDPart = "tool";
    public string[] toolCategoryIDs = new string[] { "tool", "msTools" };
    /// <summary>
    /// Receives the previous mainBundleName in EndSuccessfullBundleLoadProcess, so it names the
    /// project shown before the current one.
    /// </summary>
    string previousProjectID = string.Empty;
    string currentMainCategory = string.Empty;
    string currentSubCategory = string.Empty;
    /// <summary>
    /// Polled in Update; while true, TurnOffIconsInMenu3D runs each frame until the control object
    /// reports its externals are set.
    /// </summary>
    bool needMenu3DIconHack = false;
    
    [Space(10)]
    public ServiceStartAction startAction = ServiceStartAction.Wait;
    public ServiceQuitAction quitAction = ServiceQuitAction.ExternalApplicationQuitEvent;
    public TelriLiaCommunicationMode telriLiaCommunicationMode = TelriLiaCommunicationMode.InternalService;
    public RuntimePlatform[] externalDataAccessModes = new RuntimePlatform[0];

    [Space(10)]
    public bool useBundleCaching = true;
    public int bundleCacheSizeInMB = 150;

    [Space(10)]
    public bool forceGalvoDexStandAloneOpenResolution = false;
    public int galvoDexStandAloneResWidth = 980;
    public int galvoDexStandAloneResHeight = 610;
    bool guiServerLoaderEnabled = false;
    /// <summary>
    /// Chosen by SetBundleLoadFailedErrorId from an error message and passed to
    /// BundleLoadFailedDisplay by OnDataLoadError.
    /// </summary>
    string bundleLoadFailedErrorId = string.Empty;
    /// <summary>
    /// Lets BundleLoadFailedDisplay reapply stored proxy settings and reload only once per run, so
    /// a wrong stored proxy cannot cause an endless reload loop.
    /// </summary>
    bool proxySettingsReapplied = false;

    [Space(10)]
    public TextAsset[] dbInitOverrides = new TextAsset[0];
    public TextAsset serviceJson;

    [Space(10)]
    public GameObject startupHelpPrefab;
    string[] startupHelpExclusions = new string[] {
        "christmas_2017"
    };

    /// <summary>
    /// Resources path of the viewer canvas prefab that ThereWasNoExternalOpen instantiates when no
    /// canvas is assigned.
    /// </summary>
    public string galvoDexFreeViewCanvasResourcePath = "RenderPlayer/Prefabs/galvoDexFreeViewCanvas";
    public GalvoDexFreeViewManager galvoDexFreeViewCanvas;
    public VirtualCameraMenu virtualCameraMenu;
    public RenderPlayerBundleLoadFailed bundleLoadFailedDisplay;
    public RenderPlayerExternalCommunication externalCommunication;
    public InternalData internalDataService;
    /// <summary>
    /// Root objects listed here survive ClearRunningScene; ThereWasNoExternalOpen appends the
    /// canvas it creates so it is not destroyed with the scene.
    /// </summary>
    public GameObject[] keepTheseObjects = new GameObject[0];
    /// <summary>
    /// Before each load every container is set up from the current bundleUrl by
    /// SetupAssetBundleContainer and given the load JSON as jsonSettings.
    /// </summary>
    public AssetBundleContainer[] customBundleLoading = new AssetBundleContainer[0];
    /// <summary>
    /// Filled through AddBundleWWW and reset to empty by ClearRunningScene; LoadNarration and the
    /// version and timestamp getters search it by bundle name or id.
    /// </summary>
    RenderPlayerBundleWWW[] bundles = new RenderPlayerBundleWWW[0];
    GameObject bundleGameObject;
    [HideInInspector]
    public bool loadingInProgress = false;
    string platformSpecificBundleExtension = string.Empty;
    [HideInInspector]
    public string platformDir = string.Empty;
    string mainBundleName = string.Empty;
    string currentLang = string.Empty;
    /// <summary>
    /// Changed through SetBundleRun, which also forwards the value to externalCommunication, so set
    /// it there rather than directly.
    /// </summary>
    [HideInInspector]
    public bool bundleRun = false;
    [HideInInspector]
    public string directory = string.Empty;


    [Space(10)]
    public string galvoDexOpenUrl = string.Empty;
    public string galvoDexOpenUrlLangTemplate = string.Empty;
    public bool useLanguageTemplate = true;
    /// <summary>
    /// OpenTimeStampChangedHandle compares the stored open timestamp at most once per this many
    /// real seconds, measured from galvoDexMultiAppTestDelta.
    /// </summary>
    public float galvoDexMultiAppTestInSeconds = 1f;
    float galvoDexMultiAppTestDelta = 0;
    string openTimeStamp = string.Empty;
    string bundleUrl = string.Empty;
    string onlineBundleUrl = string.Empty;
    /// <summary>
    /// Rebuilt by CreateUrlSessionPostFix whenever the login token or session id changes; appended
    /// to POST bodies and handed to the data source and bundle containers.
    /// </summary>
    string urlSessionPostFix = string.Empty;
    string loginToken = string.Empty;
    string sessionID = string.Empty;
    string lastSession = string.Empty;
    /// <summary>
    /// PlayerPrefs key holding the tick count of the latest start, used to notice when another
    /// launch has written a newer value.
    /// </summary>
    readonly string APP_OPEN_TIMESTAMP = "RENDERPLAYER_APPLICATION_OPEN_TIMESTAMP";

    [HideInInspector]
    public string FILE_PREFIX = "file://";
    [HideInInspector]
    public bool ignoreCachedBundleLoading = false;
    string bundleDir = kConstants.BUNDLE_SUB_DIR;
    [HideInInspector]
    public bool localDriveModeOn = false;
    [HideInInspector]
    public string localDriveModePath = string.Empty;

    [HideInInspector]
    public bool offlineModeOn = false;
    /// <summary>
    /// Component created by AddServiceInitDelayDummy that holds back the dbinit start-up step until
    /// EndServiceInitDelay is called.
    /// </summary>
    RenderPlayerServiceInitializationDelay serviceDelay = null;

    /// <summary>
    /// Request held while a loader fade-out runs; OnCameraChanged sends it to this GameObject once
    /// and clears it.
    /// </summary>
    GameObjectReSendMessageStruct pendingMessage;
    /// <summary>
    /// Set after an invalid-JSON retry or a wrong init JSON; in the denied-open branch of
    /// LoadBundleFromTelriLia it makes the JSON point at the streaming assets bundle and is then
    /// cleared.
    /// </summary>
    bool hasErrorId = false;

    /// <summary>
    /// The final JSON used by the latest LoadBundleFromTelriLia call, after its rewriting, replayed
    /// by ReloadScene.
    /// </summary>
    string lastTelriLiaJson = string.Empty;
    string lastBundleUrl = string.Empty;
    /// <summary>
    /// Entries are bundle addresses, optionally followed by "#" and a base64 JSON naming an init
    /// button; bundleUrlHistoryId indexes the entry now shown, and goingBackInHistory tells the
    /// next UpdateBundleUrlHistory to step back instead of adding.
    /// </summary>
    public string[] bundleUrlHistory = new string[0];
    int bundleUrlHistoryId = 0;
    bool goingBackInHistory = false;

    [NonSerialized]
    public static kDownloadManager downloadManager;

    kDrawTool drawToolLoader = null;

    string langId = string.Empty;
    string fallbackLangId = string.Empty;
    /// <summary>
    /// IsExternalDataMode returns the negation of this, so external data mode holds while it is
    /// false; ClearRunningScene resets it to false.
    /// </summary>
    bool forceInternalDataMode = false;
    bool useGalvodexApi = true;
    bool kioskMode = false;
    /// <summary>
    /// When not empty, GetBaseUrl returns it instead of reading the service JSON; it is filled from
    /// the versioning response header or from the service settings.
    /// </summary>
    string baseUrlFromParams = string.Empty;
    string authBaseUrlFromParams = string.Empty;
    string sceneId = string.Empty;
    bool hijacked = false;
    bool kidsMode = false;
    bool hasGalvodex = true;
    bool isExternalOpen = true;


    [HideInInspector]
    public SceneStateManager sceneStateManager;
    /// <summary>
    /// Stored by SetSpecialAccount and returned as a username, password pair by GetSpecialAccount.
    /// </summary>
    string specialAccountUsername = string.Empty;
    string specialAccountPassword = string.Empty;
    /// <summary>
    /// While false, every successful load asks the external side for its saved state with a
    /// GetSavedState message.
    /// </summary>
    bool hasSceneState = false;

    public bool useDevBaseUrl = false;


    RenderPlayerBundleWWW mainBundle;
    float wwwLoadTime = 0f;
    float bundleLoadTime = 0f;
    bool lastFocused = true;
    float timeScale = 1f;
    float fixedDeltaTime = 0.02f;

    Camera[] allActiveCameras = new Camera[0];

    bool telriliaMode = false;


    /// <summary>
    /// True only when the API flag is on, the mode is outside the Development group and neither the
    /// telrilia flag nor the TelriLia mode group applies.
    /// </summary>
    public virtual bool GetUsingGalvodexApi()
    {
        return (useGalvodexApi && !IsInModeGroup(RenderPlayerModeGroups.Development) && !GetTelriliaMode());
    }



    public virtual bool GetKioskMode()
    {
        return (kioskMode);
    }

    public virtual void SetKioskMode(bool _kioskMode)
    {
        kioskMode = _kioskMode;
    }

    public virtual bool GetKidsMode()
    {
        return (kidsMode);
    }

    public virtual void SetKidsMode(bool _kidsMode)
    {
        kidsMode = _kidsMode;
    }

    public virtual bool HasGalvodex()
    {
        return hasGalvodex;
    }

    /// <summary>
    /// Runs only when IsExternalDataMode is false, that is when internal data mode is forced; a
    /// download error switches the player to offline mode and clears devGUI.levelUpdated.
    /// </summary>
    public virtual IEnumerator TestInternet()
    {
        if (!IsExternalDataMode())
        {
            DownloadStruct test = downloadManager.CreateDownload("http://www.google.com");
            yield return StartCoroutine(test.WaitForDownload());
            if (!String.IsNullOrEmpty(test.error))
            {
                WriteLog("Nincs internet elérés offline mód, online módhoz újra kell indítani a programot!");
                offlineModeOn = true;
                devGUI.levelUpdated = false;
            }
        }
    }


    /// <summary>
    /// Runs its set-up only while playing, so editor-time instances do not register as the static
    /// instance or create helper objects.
    /// </summary>
    public virtual void Awake()
    {
        if (Application.isPlaying)
        {
            if (galvoDexFreeViewCanvas) galvoDexFreeViewCanvas.gameObject.SetActive(false);
            renderPlayer = this;

            // After one second this checks whether an Android GalvoDex build started without a
            // bundle and, if so, falls back through ThereWasNoExternalOpen.
            StartCoroutine(GalvodexAndroidNoRunningReturnToWebsite(true));

            // A SceneStateManager child is created only when none was assigned, so
            // ClearRunningScene can reset scene state unconditionally afterwards.
            if (sceneStateManager == null)
            {
                var gmo = new GameObject("sceneStateManager");
                gmo.transform.parent = this.transform;
                sceneStateManager = (SceneStateManager)gmo.AddComponent(typeof(SceneStateManager));
            }

            // Writing a fresh tick count here lets IsOpenTimeStampChanged in another running
            // instance see that a newer launch happened.
            UpdateOpenTimeStamp();

            devGUI = FindObjectOfType<RenderPlayerDevGUI>();
            downloadManager = FindObjectOfType<kDownloadManager>();

            try
            {
                // Any failure loading, instantiating or wiring the draw tool prefab is swallowed,
                // leaving drawToolLoader unusable; later uses test it with Unity's boolean check
                // first.
                drawToolLoader = ((GameObject)Instantiate((GameObject)Resources.Load("Prefabs/Draw Tool/DrawToolLoader", typeof(GameObject)))).GetComponent(typeof(kDrawTool)) as kDrawTool;
                drawToolLoader.transform.parent = transform;
            }
            catch (Exception){}

            Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;

            // Caching.maximumAvailableDiskSpace takes bytes, so the long cast comes before the
            // multiplications to keep the product in 64-bit range.
            ignoreCachedBundleLoading = !useBundleCaching;
            Caching.maximumAvailableDiskSpace = (long)bundleCacheSizeInMB * 1024 * 1024;

            localDriveModePath = Application.persistentDataPath;
            // The trailing slash is removed so that later path building can add its own separator.
            localDriveModePath = localDriveModePath.TrimEnd(new char[] { '/' });

            WriteLog("VERSION: " + versionID);

            WriteLog("localDriveModePath: " + localDriveModePath);

            // Bundle extension and directory use the standalone constants on every platform.
            FILE_PREFIX = "file:///";
            platformSpecificBundleExtension = kConstants.BUNDLE_EXT_STANDALONE;
            platformDir = kConstants.BUNDLE_DIRECTORY_STANDALONE;

            // The release-mode development base URL becomes the active one and is pushed to
            // external communication before any bundle loads.
            devGUI.developmentBundleBaseUrl = devGUI.developmentBundleBaseUrlReleaseMode;
            externalCommunication.SetDevelopmentBundleBaseUrl(devGUI.developmentBundleBaseUrl);


            // Test mode skips normal communication and shows the failure screen straight away with
            // the configured error id.
            if (loadFailedTestOn)
            {
                externalCommunication.enabled = false;
                useGUIServerLoader = false;


                BundleLoadFailedDisplay(true, loadFailedTestErrorId);
            }

        }
    }


    public virtual void Start()
    {
        if (Application.isPlaying)
        {
            // The configured GUI loader setting is captured once here, before any load can change
            // useGUIServerLoader.
            guiServerLoaderEnabled = useGUIServerLoader;
            offlineBundleManager.LoadOfflineBundleList();

            if (useGUIServerLoader)
                GetComponent<Camera>().enabled = true;


            // In development modes the download manager stops forcing the secure protocol, which
            // lets plain test-server addresses load.
            if (IsInModeGroup(RenderPlayerModeGroups.Development) && downloadManager != null) downloadManager.SetSecureProtocolForcing(false);
        }
    }

    /// <summary>
    /// Notifies the external side first, then saves window settings, starts scene clean-up and
    /// deletes downloaded files.
    /// </summary>
    public virtual void OnApplicationQuit()
    {
        if (externalCommunication) externalCommunication.OnSendJsonMsgToTelriLia(new string[] { "{\"OnUnityExit\":{}}" });

        SetResolutionSettingsBeforeClose();
        StartCoroutine(ClearRunningScene());

        if (downloadManager) downloadManager.DeleteDownloadedFiles();
    }

    /// <summary>
    /// _params[0] must be an ApplicationQuitEvent; mobile GalvoDex modes either confirm, quit or
    /// return to the in-app viewer depending on how the player was opened, while the other modes,
    /// except TelriLia_Windows, clear the scene or go back to the 3D menu.
    /// </summary>
    public virtual IEnumerator OnExternalApplicationQuit(object[] _params)
    {
        if (_params != null && _params.Length > 0)
        {
            ApplicationQuitEvent _event = (ApplicationQuitEvent)_params[0];


            if (playerMode == RenderPlayerMode.GalvoDex_Ios || playerMode == RenderPlayerMode.GalvoDex_Android || playerMode == RenderPlayerMode.GalvoDex_Android_Chinese)
            {
                // Opened from outside: the toolbar exit asks for confirmation, while Escape or a
                // confirmed dialog ends the application.
                if (externalCommunication.WasExternalOpening())
                {
                    if (_event == ApplicationQuitEvent.ToolBarExitButton)
                    {
                        if (k.windowDialogManager) k.windowDialogManager.ShowQuitWindowDialog();
                    }
                    else
                    {
                        if (_event == ApplicationQuitEvent.EscapeKeyCode || _event == ApplicationQuitEvent.QuitDialogWindowYes) Application.Quit();
                    }
                }
                else
                {
                    // Opened from the in-app viewer: the toolbar exit or Escape returns to the
                    // portrait viewer instead of quitting.
                    if (_event == ApplicationQuitEvent.ToolBarExitButton || _event == ApplicationQuitEvent.EscapeKeyCode)
                    {
                        Screen.orientation = ScreenOrientation.Portrait;
                        // Waiting until the end of the frame gives the orientation change time to
                        // apply before kScreen recomputes the resolution.
                        yield return new WaitForEndOfFrame();
                        UnityEngine.Object.FindObjectOfType<kScreen>().SetResolution();

                        StartCoroutine(ClearRunningScene());
                        if (galvoDexFreeViewCanvas != null)
                        {
                            galvoDexFreeViewCanvas.gameObject.SetActive(true);
                            galvoDexFreeViewCanvas.GetComponent<GalvoDexFreeViewManager>().OnExit3D();
                        }
                        SetVirtualCameraMenuVisible(false);
                    }
                }
            }
            else
            {
                if (playerMode != RenderPlayerMode.TelriLia_Windows)
                {
                    if (returnToMenu3D)
                    {
                        // Example: previousProjectID "3dmenu" and mainBundleName "abc" mean the
                        // project was started from the menu, so quitting reopens the menu rather
                        // than emptying the player.
                        if (mainBundleName != menu3DProjectID && previousProjectID == menu3DProjectID)
                        {
                            OnExternalExecuteMenu3D(new object[0]);
                        }
                        else
                        {
                            // Quitting the menu itself resets the development menu and clears
                            // kService.fromMenu3D before the names are reset and the scene
                            // cleared.
                            if (mainBundleName == menu3DProjectID)
                            {
                                devGUI.SetDevelopmentMenuToMain();
                                kService.fromMenu3D = false;
                            }

                            previousProjectID = string.Empty;
                            mainBundleName = string.Empty;
                            StartCoroutine(ClearRunningScene());
                        }
                    }
                    else
                        StartCoroutine(ClearRunningScene());
                }
            }
        }
        else
        {
            // Null or empty parameters only produce a log message.
            Debug.Log("FIGYELEM: OnExternalApplicationQuit(event : ApplicationQuitEvent) helytelen paraméterezés");
        }
    }

    /// <summary>
    /// Returns from a scene to the portrait viewer canvas, first initialising its language when it
    /// has not been initialised, otherwise passing _params to its quit handler.
    /// </summary>
    public virtual IEnumerator OnQuitToApp(object[] _params)
    {
        Screen.orientation = ScreenOrientation.Portrait;
        yield return new WaitForEndOfFrame();
        UnityEngine.Object.FindObjectOfType<kScreen>().SetResolution();
        StartCoroutine(ClearRunningScene());
        SetVirtualCameraMenuVisible(false);
        galvoDexFreeViewCanvas.gameObject.SetActive(true);
        // The placeholder loading object, when present, is destroyed after a three second delay.
        if (GameObject.Find("FakeUnityLoading")) Destroy(GameObject.Find("FakeUnityLoading"), 3f);
        if (!galvoDexFreeViewCanvas.initialized) StartCoroutine(galvoDexFreeViewCanvas.InitLangAndDoAction(GetPreferableLanguage(), _params, false));
        else StartCoroutine(galvoDexFreeViewCanvas.OnQuitFromScene(_params));
    }

    /// <summary>
    /// _params[0] must be a RelatedStruct whose category has at least two "/"-separated parts,
    /// which become the fade-out's main and sub category.
    /// </summary>
    public virtual void OnExecuteRelated(object[] _params)
    {
        RelatedStruct _related = (RelatedStruct)_params[0];
        LoaderObjectManager loaderObgManager = ((UnityEngine.Object)FindObjectOfType(typeof(LoaderObjectManager))) as LoaderObjectManager;

        if (loaderObgManager)
        {
            string[] _split = _related.category.Split(new char[] { '/' });
            loaderObgManager.DoFadeOut(_split[0], _split[1], _related.id);
            // The actual load is deferred: OnCameraChanged sends DoExecuteRelated once the loader
            // camera takes over.
            pendingMessage = new GameObjectReSendMessageStruct("DoExecuteRelated", _params);
        }
        else StartCoroutine(DoExecuteRelated(_params));
    }



    /// <summary>
    /// _params[0] is the related entry and the optional _params[1] an agent name used as the init
    /// button; development modes load from the test server, other modes build a load JSON.
    /// </summary>
    public virtual IEnumerator DoExecuteRelated(object[] _params)
    {
        RelatedStruct _related = (RelatedStruct)_params[0];
        string agent = string.Empty;
        if (_params.Length > 1) agent = (string)_params[1];

        yield return new WaitForEndOfFrame();

        if (IsInModeGroup(RenderPlayerModeGroups.Development))
        {
            directory = _related.category + "/";
            StartCoroutine(LoadFromTestServer(_related.id));
        }
        else
        {
            string skinType = string.Empty;
            // The related image address is taken from dbinit first and from the service JSON only
            // when dbinit lacks it; a value without a protocol is prefixed with the data source
            // base URL.
            if (kJson.JsonContainsKey(kData.dbinit, "settings/relatedImgAddress")) skinType = kJson.JsonToString(kData.dbinit["settings"]["relatedImgAddress"]);
            else if (kJson.JsonContainsKey(kData.service, "settings/relatedImgAddress")) skinType = kJson.JsonToString(kData.service["settings"]["relatedImgAddress"]);

            string baseUrl = k.dataSource.GetBaseUrl();
            if (!kUtils.HasProtocol(skinType)) skinType = baseUrl + skinType;

            // When the running bundle came from the development base URL, related bundles are
            // taken from there too, with its trailing slash removed before "/" is appended below.
            if (bundleUrl.StartsWith(devGUI.developmentBundleBaseUrl)) skinType = devGUI.developmentBundleBaseUrl.TrimEnd(new char[] { '/' });
            JsonData telriLiaInit = k.jsonDataConverter.ParseServiceStateIntoTelriLiaJson(kData.service, kData.dbinit, false, false);

            // An empty agent removes any init button from the generated JSON so the related scene
            // opens in its default state.
            if (kUtils.StringEmpty(agent))
                k.jsonDataConverter.RemoveInitButtonFromValdatroJson(telriLiaInit);
            else
                k.jsonDataConverter.SetInitButton(telriLiaInit, agent);

            string telriLiaJson = JsonMapper.ToJson(telriLiaInit);
            // The opening brace is dropped and the bundleUrl key put in front: {"a":1} with
            // address X, category "m/s" and id "p" becomes {"bundleUrl":"X/m/s/p","a":1}.
            telriLiaJson = "{\"bundleUrl\":\"" + skinType + "/" + _related.category + "/" + _related.id + "\"," + telriLiaJson.Substring(1, telriLiaJson.Length - 1);
            Debug.Log(telriLiaJson);


            StartCoroutine(LoadBundleFromTelriLia(telriLiaJson));
        }

        // Clearing devGUI.levelUpdated here happens as soon as the load coroutine is started, not
        // when it finishes.
        devGUI.levelUpdated = false;
    }



    /// <summary>
    /// Outside TelriLia, when the GalvoDex API is in use the access manager decides whether the
    /// bundle may open; otherwise LoadBundle runs directly.
    /// </summary>
    public virtual void CheckAccessAndLoadBundle(object[] _params)
    {
        if (!kGlobals.telrilia && k.galvoDexSceneAccessManager.GetUsingGalvodexApi())
            StartCoroutine(k.galvoDexSceneAccessManager.RequestOpenBundle(_params));
        else
            LoadBundle(_params);
    }

    /// <summary>
    /// _params[0] is the bundle address and _params[1] the bundle id; the two path segments before
    /// the id become the fade-out's directory and agent.
    /// </summary>
    public virtual void LoadBundle(object[] _params)
    {

        string _bundleUrl = (string)_params[0];
        string _id = (string)_params[1];

        LoaderObjectManager loaderObgManager = ((UnityEngine.Object)FindObjectOfType(typeof(LoaderObjectManager))) as LoaderObjectManager;
        if (loaderObgManager)
        {
            string _directory = string.Empty;
            string _agent = string.Empty;
            string[] _split = _bundleUrl.Split(new char[] { '/' });

            // Example: address "a/cat/sub/p" with id "p" gives directory "cat" and agent "sub"; an
            // id in the first two segments leaves both empty.
            for (int i = 0; i < _split.Length; i++)
            {
                if (kUtils.StringsEqual(_split[i], _id))
                    if (i >= 2) { _directory = _split[i - 2]; _agent = _split[i - 1]; }
            }

            loaderObgManager.DoFadeOut(_directory, _agent, _id);
            pendingMessage = new GameObjectReSendMessageStruct("DoLoadBundle", _params);
        }
        else StartCoroutine(DoLoadBundle(_params));

    }

    /// <summary>
    /// Example with no login token and session "S": "?PHPSESSID=S&amp;SID=S&amp;" plus the version
    /// key and "prefix.number.build"; with a token, "login_token=" comes first.
    /// </summary>
    public virtual string CreateUrlSessionPostFix()
    {
        string skinType = string.Empty;
        if (string.IsNullOrEmpty(loginToken)) skinType += "?PHPSESSID=" + sessionID + "&SID=" + sessionID;
        else skinType += "?login_token=" + loginToken + "&PHPSESSID=" + sessionID + "&SID=" + sessionID;
        skinType += "&" + kConstants.RENDERPLAYER_VERSION_ID + "=" + renderPlayer.versionNumberPrefix + "." + renderPlayer.versionNumber + "." + renderPlayer.buildNumber;
        return skinType;
    }



    public virtual string GetLoginToken()
    {
        return (loginToken);
    }

    /// <summary>
    /// Setting either the token or the session id rebuilds the stored postfix at once, so the two
    /// never go out of step.
    /// </summary>
    public virtual void SetLoginToken(string _loginToken)
    {
        loginToken = _loginToken;
        SetUrlSessionPostFix(CreateUrlSessionPostFix());
    }

    public virtual void SetSessionID(string _sessionID)
    {
        sessionID = _sessionID;
        SetUrlSessionPostFix(CreateUrlSessionPostFix());
    }

    public virtual string GetSessionID()
    {
        return (sessionID);
    }


    public virtual void SetSpecialAccount(object[] _params)
    {
        specialAccountUsername = (string)_params[0];
        specialAccountPassword = (string)_params[1];
    }


    public virtual string[] GetSpecialAccount()
    {
        return new string[] { specialAccountUsername, specialAccountPassword };
    }

    /// <summary>
    /// True when either the username or the password is non-empty.
    /// </summary>
    public virtual bool HasSpecialAccount()
    {
        return (!kUtils.StringEmpty(specialAccountUsername) || !kUtils.StringEmpty(specialAccountPassword));
    }


    /// <summary>
    /// _params[2], when present, is a base64 JSON whose locals/initButton selects the button the
    /// scene opens on; a decode or parse failure simply leaves the init button empty.
    /// </summary>
    public virtual IEnumerator DoLoadBundle(object[] _params)
    {
        string _bundleUrl = (string)_params[0];
        string _id = (string)_params[1];
        
        string encodedInit = string.Empty;
        if (_params.Length > 2)
            encodedInit = (string)_params[2];
        string initButton = string.Empty;

        if (!string.IsNullOrEmpty(encodedInit))
        {
            encodedInit = kConverter.DecodeBase64(encodedInit);

            JsonData json = null;

            try
            {
                json = JsonMapper.ToObject(kJson.CleanJsonDataString(encodedInit));
            }
            catch (Exception)
            { }

            if (json != null && kJson.JsonContainsKey(json, "locals/initButton"))
                initButton = kJson.JsonToString(json["locals"]["initButton"]);
        }

        yield return new WaitForEndOfFrame();

        // Development modes rebuild directory from the two segments before the id, with a trailing
        // slash, and load from the test server.
        if (IsInModeGroup(RenderPlayerModeGroups.Development))
        {
            string[] _words = _bundleUrl.Split(new char[] { '/' });
            int i = 0;
            for (; i < _words.Length; i++)
            {
                if (kUtils.StringsEqual(_words[i], _id))
                {
                    if (i >= 2)
                    {
                        directory = _words[i - 2] + "/" + _words[i - 1] + "/";
                    }
                }
            }
            StartCoroutine(LoadFromTestServer(_id));
        }
        else
        {
            // Other modes build the same load JSON as DoExecuteRelated, with the given address as
            // bundleUrl and the decoded init button.
            JsonData telriLiaInit = k.jsonDataConverter.ParseServiceStateIntoTelriLiaJson(kData.service, kData.dbinit, false, false);

            if (string.IsNullOrEmpty(initButton))
                k.jsonDataConverter.RemoveInitButtonFromValdatroJson(telriLiaInit);
            else
                k.jsonDataConverter.SetInitButton(telriLiaInit, initButton);

            string telriLiaJson = JsonMapper.ToJson(telriLiaInit);
            telriLiaJson = "{\"bundleUrl\":\"" + _bundleUrl + "\"," + telriLiaJson.Substring(1, telriLiaJson.Length - 1);
            Debug.Log(telriLiaJson);

            StartCoroutine(LoadBundleFromTelriLia(telriLiaJson));
        }

        devGUI.levelUpdated = false;
    }

    /// <summary>
    /// Splits the previous entry at "#"; the last path segment is the id and the last "#" part the
    /// encoded init state; goingBackInHistory makes UpdateBundleUrlHistory step back rather than
    /// append.
    /// </summary>
    public virtual void LoadPreviousBundle()
    {
        if (bundleUrlHistoryId > 0)
        {
            string[] arr = bundleUrlHistory[bundleUrlHistoryId - 1].Split(new char[] { '#' });
            string _bundleUrl = arr[0];
            string[] _split = _bundleUrl.Split(new char[] { '/' });
            string _id = _split[_split.Length - 1];
            string encodedInit = string.Empty;

            if (arr.Length > 1)
                encodedInit = arr[arr.Length - 1];

            object[] _params = { _bundleUrl, _id, encodedInit };
            goingBackInHistory = true;
            CheckAccessAndLoadBundle(_params);
        }
    }

    /// <summary>
    /// No flag is set here: UpdateBundleUrlHistory recognises that the loaded address matches the
    /// next entry and only advances the index, e.g. [A,B] at 0 loading B moves to 1.
    /// </summary>
    public virtual void LoadNextBundle()
    {
        if (bundleUrlHistoryId < (bundleUrlHistory.Length - 1))
        {
            string[] arr = bundleUrlHistory[bundleUrlHistoryId + 1].Split(new char[] { '#' });
            string _bundleUrl = arr[0];
            string[] _split = _bundleUrl.Split(new char[] { '/' });
            string _id = _split[_split.Length - 1];
            string encodedInit = string.Empty;

            if (arr.Length > 1)
                encodedInit = arr[arr.Length - 1];

            object[] _params = { _bundleUrl, _id, encodedInit };

            CheckAccessAndLoadBundle(_params);
        }
    }



    /// <summary>
    /// Waits five frames before passing the history length and current index to the toolbar.
    /// </summary>
    public virtual IEnumerator RequestForBundleHistory()
    {
        yield return StartCoroutine(kUtils.WaitFrames(5));

        k.toolBar.SetBundleHistory(bundleUrlHistory.Length, bundleUrlHistoryId);
    }

    public virtual void OnReady(object[] _params)
    {
    }

    /// <summary>
    /// _params carries five values in a fixed order; only the target camera is used, and when it is
    /// the loader camera the pending request is sent once and then cleared.
    /// </summary>
    public virtual void OnCameraChanged(object[] _params)
    {
        kCameraControl current = (kCameraControl)_params[0];
        kCameraControl future = (kCameraControl)_params[1];
        CameraChangeMethod changeMethod = (CameraChangeMethod)_params[2];
        FlyingStruct flying = (FlyingStruct)_params[3];
        FadingStruct fading = (FadingStruct)_params[4];


        if (future.name == kConstants.LOADER_CAMERA_OBJECT && pendingMessage != null)
        {
            gameObject.SendMessage(pendingMessage.functionName, pendingMessage.@params, SendMessageOptions.DontRequireReceiver);
            pendingMessage = null;
        }
    }

    /// <summary>
    /// _params[1] holds the error text; a failure screen is shown only before the scene has
    /// started, with the id mapped from the text or errorUnknown when it is empty.
    /// </summary>
    public virtual void OnDataLoadError(object[] _params)
    {
        string _loadError = (string)_params[1];


        if (!kGlobals.sceneStarted)
        {
            if (!kUtils.StringEmpty(_loadError))
            {
                SetBundleLoadFailedErrorIdFromWWWError(_loadError);
                BundleLoadFailedDisplay(false, bundleLoadFailedErrorId);
            }
            else
                BundleLoadFailedDisplay(false, "errorUnknown");
        }

        // The draw tool is closed on every load error, including after the scene started.
        if (drawToolLoader) drawToolLoader.Close();
    }

    /// <summary>
    /// Like OnExecuteRelated, waits for the loader fade-out when a LoaderObjectManager exists and
    /// otherwise opens the 3D menu at once.
    /// </summary>
    public virtual void OnExternalExecuteMenu3D(object[] _params)
    {
        LoaderObjectManager loaderObgManager = ((UnityEngine.Object)FindObjectOfType(typeof(LoaderObjectManager))) as LoaderObjectManager;

        if (loaderObgManager)
        {
            StartCoroutine(loaderObgManager.DoFadeOut("3dmenu"));
            pendingMessage = new GameObjectReSendMessageStruct("DoExternalExecuteMenu3D", _params);
        }
        else DoExternalExecuteMenu3D(_params);
    }

    /// <summary>
    /// Opens the 3D menu as a related entry built from the menu3D category fields, with the entry
    /// at index 0 of the parameters.
    /// </summary>
    public virtual void DoExternalExecuteMenu3D(object[] _params)
    {
        RelatedStruct related = new RelatedStruct();
        related.id = menu3DProjectID;
        related.category = menu3DMainCategory + "/" + menu3DSubCategory;
        StartCoroutine(DoExecuteRelated(new RelatedStruct[] { related }));
    }

    /// <summary>
    /// Resets scene state, then unloads and disposes every bundle download, destroys unkept root
    /// objects, resets run flags and downloads, and finally yields while unused assets are
    /// released.
    /// </summary>
    public virtual IEnumerator ClearRunningScene()
    {
        if (sceneStateManager) sceneStateManager.SetJson("{}");
        sceneId = string.Empty;

        // The address being left is kept as lastBundleUrl before anything is torn down.
        lastBundleUrl = bundleUrl;
        forceInternalDataMode = false;

        WriteLog("ClearRunningScene");
        devGUI.GiveConsoleLogHandlingToPlayer();

        if (bundleGameObject)
        {
            bundleGameObject.SetActive(false);
            DestroyImmediate(bundleGameObject);
        }
        RenderPlayerBundleWWW[] bundleWWWs = FindObjectsOfType(typeof(RenderPlayerBundleWWW)) as RenderPlayerBundleWWW[];
        foreach (RenderPlayerBundleWWW bundleWWW in bundleWWWs)
        {
            // Unload(true) also destroys objects instantiated from the bundle, so nothing from the
            // old scene keeps its assets alive.
            if (bundleWWW.assetBundle)
                bundleWWW.assetBundle.Unload(true);

            bundleWWW.GetDownload().Dispose();
            UnityEngine.Object.Destroy(bundleWWW);
        }
        System.GC.Collect();
        bundles = new RenderPlayerBundleWWW[0];

        var objects = FindObjectsOfType<GameObject>();
        var keep = false;
        // Only root objects are checked, since children go with their root; objects already
        // destroyed earlier in the loop test false and are skipped.
        for (int i = 0; i < objects.Length; i++)
            if (objects[i] && objects[i].transform.parent == null)
            {
                keep = false;

                for (int j = 0; j < keepTheseObjects.Length; j++)
                {
                    if (objects[i] == keepTheseObjects[j])
                    {
                        keep = true;
                        break;
                    }
                }

                if (!keep)
                    DestroyImmediate(objects[i]);
            }

        SetBundleRun(false);
        currentLang = string.Empty;

        // With the GUI loader, its camera comes back on and the project filter is cleared for the
        // next choice.
        if (useGUIServerLoader)
        {
            GetComponent<Camera>().enabled = true;
            projectFilter.SetProjectFilter(string.Empty);
        }
        if (offlineBundleManager) offlineBundleManager.DoClearOfflineBundlesOnNextAction();

        if (downloadManager != null) downloadManager.ClearDownloads();
        if (drawToolLoader) drawToolLoader.Close();

        // Marking cache maintenance after clearing downloads lets the download manager tidy its
        // cache before the next load.
        if (downloadManager != null) downloadManager.SetCacheMaintanceNeeded(true);

        yield return Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Clears the loading flag first so the guard at the top of LoadBundleFromTelriLia lets the
    /// replay of lastTelriLiaJson through.
    /// </summary>
    public virtual void ReloadScene()
    {
        loadingInProgress = false;
        SetBundleIsLoading(false);

        BundleLoadFailedHide();


        StartCoroutine(LoadBundleFromTelriLia(lastTelriLiaJson));
    }

    /// <summary>
    /// When the current history entry's last path segment, without any fragment, equals the current
    /// scene id and a button is selected, "#" plus base64 of {"locals":{"initButton":id}} is
    /// appended; LoadPrevious/NextBundle use the last "#" part, so the newest one wins.
    /// </summary>
    public virtual void AddCurrentButtonToHistory()
    {
        if (bundleUrlHistory.Length > bundleUrlHistoryId)
        {
            string[] _url = bundleUrlHistory[bundleUrlHistoryId].Split(new char[] { '/' });
            string _last = _url[_url.Length - 1].Split(new char[] { '#' })[0];
            if (kUtils.StringsEqual(_last, k.data.GetSceneId()) && k.controlButtons.GetCurrentButton() != null)
                bundleUrlHistory[bundleUrlHistoryId] += "#" + kConverter.EncodeBase64("{\"locals\":{\"initButton\":\"" + k.controlButtons.GetCurrentButton().id + "\"}}");
        }
    }

    /// <summary>
    /// Window diagonal in inches, with a reported dpi of 1 or less treated as 96: 1920 x 1080 at 96
    /// dpi gives about 2202.9 / 96, roughly 22.9.
    /// </summary>
    public virtual float CheckScreenPhysicalSize()
    {
        float _screenSize = 0;

        float diagonalPixels = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);

        _screenSize = diagonalPixels / ((Screen.dpi <= 1) ? 96f : Screen.dpi);

        return _screenSize;
    }


    /// <summary>
    /// Shows the loading logo, returns early while a load runs or when the access manager takes
    /// over, asks the server whether the open is allowed, then loads either the menu or a project
    /// bundle or finishes without loading when the open is denied.
    /// </summary>
    public virtual IEnumerator LoadBundleFromTelriLia(string telriLiaJson, bool sceneAccessGranted = false)
    {
        // The logo is shown before the in-progress check, so a rejected second call still shows
        // it.
        if (FindObjectOfType<kCameraLoader>())
        {
            SetBundleIsLoading(true);
            Resources.UnloadUnusedAssets();
            FindObjectOfType<kCameraLoader>().CreateLoadingLogo();
            FindObjectOfType<kCameraLoader>().EnableVisibility();
        }

        if (loadingInProgress == true)
        {
            Debug.Log("loadingInProgress == true return");
            yield break;
        }

        // Unless access was already granted, the access manager handles GalvoDex API loads while
        // online and this call ends; the rest runs only for TelriLia, non-API or offline loads or
        // with sceneAccessGranted set.
        if (!sceneAccessGranted && !kGlobals.telrilia && k.galvoDexSceneAccessManager.GetUsingGalvodexApi() && IsInternetConnectionAvailable())
        {
            yield return StartCoroutine(k.galvoDexSceneAccessManager.RequestLoadFromMozajson(telriLiaJson));
            yield break;
        }

        bool NetworkOpenIsDenied = false;
        // The versioning request is sent only online, outside development modes; the session id
        // goes in twice, the login token only when present, and the version field value itself
        // contains "key=prefix.number.build".
        if (!IsOffline() && !IsInModeGroup(RenderPlayerModeGroups.Development) && IsInternetConnectionAvailable())
        {
            WWWForm m_form = new WWWForm();
            string m_sessionID = GetSessionID();
            m_form.AddField(kConstants.RENDERPLAYER_URL_PARAMETER_SID, m_sessionID);
            m_form.AddField(kConstants.RENDERPLAYER_URL_PARAMETER_PHPSESSID, m_sessionID);

            string m_loginToken = GetLoginToken();
            if (!string.IsNullOrEmpty(m_loginToken)) m_form.AddField(kConstants.RENDERPLAYER_URL_PARAMETER_LOGINTOKEN, m_loginToken);

            string m_versionIdValue = renderPlayer.versionNumberPrefix + "." + renderPlayer.versionNumber + "." + renderPlayer.buildNumber;
            m_form.AddField(kConstants.RENDERPLAYER_URL_PARAMETER_VERSIONID, kConstants.RENDERPLAYER_VERSION_ID + "=" + m_versionIdValue);

            // NetworkOpenIsDenied is a local captured by the callback, so the branch after this
            // yield sees whatever value the callback left in it.
            yield return downloadManager.PostUrl(delegate (UnityWebRequest response)
            {
                ERR Err = new ERR();

                // A JSON response header can replace the base URL when its manualBaseUrl has a
                // protocol, add a player id, set the ping period (zero or less becomes 4) and deny
                // the open.
                if (!string.IsNullOrEmpty(response.GetResponseHeader(kConstants.OPEN_NETWORK)))
                {
                    kJson jsonResponseHeader = (kJson)Err.Try(delegate { return new kJson(response.GetResponseHeader(kConstants.OPEN_NETWORK)); });
                    if (!Err.happened && jsonResponseHeader != null)
                    { 
                        if (kUtils.HasProtocol(jsonResponseHeader.manualBaseUrl)) baseUrlFromParams = jsonResponseHeader.manualBaseUrl;
                        if (!string.IsNullOrEmpty(jsonResponseHeader.playerId)) k.systemInfo.AddSystemInfo("Player ID", jsonResponseHeader.playerId);
                        kConstants.REQUEST_INTERVAL = jsonResponseHeader.pingPeriod;
                        if (kConstants.REQUEST_INTERVAL <= 0) kConstants.REQUEST_INTERVAL = 4;

                        NetworkOpenIsDenied = jsonResponseHeader.openIsDenied;
                    }
                }

                if (!NetworkOpenIsDenied)
                {
                    string requestResponse = response.downloadHandler.text;
                    JsonData m_jsonData = (JsonData)Err.Try(delegate { return JsonMapper.ToObject(kJson.CleanJsonDataString(requestResponse)); });

                    var m_myUrl = m_jsonData != null ? kJson.JsonToString(m_jsonData["myUrl"]) : "";
                    Debug.Log("DownloadManager Response is:\n" + " uri: " + response.uri + "\nrequest: " + (requestResponse != "" ? requestResponse : "nem jött request") + "\nhash: " + (m_jsonData != null ? m_jsonData["hash"].ToString() : "nem jött hash") + "\nmyUrl: " + m_myUrl);

                    // A non-empty myUrl first makes sure a base URL is known, taken from the
                    // service settings when none came from the header, then forwards myUrl through
                    // GetSerializedObject.
                    if (!string.IsNullOrEmpty(m_myUrl))
                    {
                        if (string.IsNullOrEmpty(baseUrlFromParams))
                        {
                            JsonData serviceInit = JsonMapper.ToObject(kJson.CleanJsonDataString(internalDataService.internalFiles.service.text));
                            if (kJson.JsonContainsKey(serviceInit, "settings/baseUrl"))
                            {
                                try { baseUrlFromParams = kJson.JsonToString(serviceInit["settings"]["baseUrl"]); }
                                catch (Exception) { }
                            }
                        }
                        object[] myObject = { m_myUrl };
                        SendMessage("GetSerializedObject", myObject, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }, GetBaseUrl() + kConstants.RENDERPLAYER_URL_ENDPOINT_VERSIONING, form: m_form);
        }

        if (!NetworkOpenIsDenied)
        {
            // History is updated with the bundleUrl left by the previous load, since the new
            // address is parsed only below.
            loadingInProgress = true;
            UpdateBundleUrlHistory();
            byte[] bytes = null;

            // The address is the text between the first ":\"" and the first "\",", so bundleUrl
            // must be the first string value: {"bundleUrl":"X","a":1} yields X.
            if (telriLiaJson.IndexOf("bundleUrl") > -1)
            {
                int closing = telriLiaJson.IndexOf("\",");
                int opening = telriLiaJson.IndexOf(":\"") + 2;
                bundleUrl = telriLiaJson.Substring(opening, closing - opening);

                // A "/dive?id=" address takes the id after "?id=", rewrites "dive" to
                // "dive/contentline" and shrinks the JSON to the address alone.
                if (bundleUrl.IndexOf("/dive?id=") > -1)
                {
                    string postedID = bundleUrl.Substring(bundleUrl.IndexOf("?id=") + 4, bundleUrl.Length - (bundleUrl.IndexOf("?id=") + 4));
                    bundleUrl = bundleUrl.Replace("dive", "dive/contentline");
                    telriLiaJson = "{\"bundleUrl\":\"" + bundleUrl + "\"}}";
                    bytes = Encoding.UTF8.GetBytes("contentLine=" + postedID + GetUrlSessionPostFix());
                }
                else
                {
                    // Other addresses keep the rest of the JSON after the address, and the body
                    // becomes "content=" plus that JSON, "&debug=1" and the session postfix.
                    telriLiaJson = telriLiaJson.Substring(closing + 2);
                    telriLiaJson = "{\"bundleUrl\":\"" + bundleUrl + "\"," + telriLiaJson;
                    string _params = "content=" + telriLiaJson;
                    _params += "&debug=1";
                    _params += GetUrlSessionPostFix();
                    bytes = Encoding.UTF8.GetBytes(_params);
                }
            }

            Debug.Log("múszak hívás előtt" + bytes);


            // bytes stays null only when the JSON has no bundleUrl key, which is reported as a
            // data load error and ends the call.
            if (bytes == null)
            {
                OnDataLoadError(new object[] { null, "JSON: " + telriLiaJson });
                yield break;
            }

            hasGalvodex = true;

        }
        else
        {
            // Denied open: the player runs under the fixed name "runninvalid" and marks the bundle
            // as running without loading anything over the network.
            mainBundleName = "runninvalid";

            SetBundleRun(true);
            // After offline mode or an earlier error, a bundleUrl pointing into streaming assets
            // is put in front of the JSON and both flags are cleared; a JSON still lacking the key
            // gets the same address added.
            if (offlineModeOn || hasErrorId)
            {
                telriLiaJson = "{\"bundleUrl\":\"" + Application.streamingAssetsPath + "/" + mainBundleName + "\"," + telriLiaJson.Substring(1, telriLiaJson.Length - 1);
                offlineModeOn = false;
                hasErrorId = false;
            }
            IDictionary telriLiaInit = (IDictionary)JsonMapper.ToObject(telriLiaJson);
            if (!telriLiaInit.Contains("bundleUrl")) telriLiaInit.Add("bundleUrl", Application.streamingAssetsPath + "/" + mainBundleName);

            bundleUrl = telriLiaInit["bundleUrl"].ToString();
            hasGalvodex = false;

            // Flat skin selects brush colour index 1, any other skin index 0, with line width
            // index 1 in both cases.
            if (drawToolLoader)
            {
                string skin = GetSkinTypeFromConfigFiles();

                if (skin == "Flat") drawToolLoader.SetBrushColorByColorIndex(1);
                else drawToolLoader.SetBrushColorByColorIndex(0);

                drawToolLoader.SetBrushSizeByLineWidthIndex(1);
                drawToolLoader.DoSettingDrawMode(true);
            }
        }

        // Stored after all rewriting above, so ReloadScene replays the JSON as it was finally
        // used.
        lastTelriLiaJson = telriLiaJson;

        JsonData m_JsonData = JsonMapper.ToObject(kJson.CleanJsonDataString(telriLiaJson));
        string _bundleUrl = m_JsonData["bundleUrl"].ToString();
        Debug.Log(telriLiaJson);

        // Containers are set up before either load route so their URLs use the address and
        // language current at this point.
        for (int i = 0; i < customBundleLoading.Length; i++)
        {
            SetupAssetBundleContainer(customBundleLoading[i]);
        }


        if (devGUI && !NetworkOpenIsDenied)
        {
            foreach (AssetBundleContainer assetbundleContainer in customBundleLoading)
                assetbundleContainer.jsonSettings = m_JsonData.ToJson();

            // A "menu" key loads the menu bundle named by menu.id; otherwise the project branch
            // below runs.
            if (m_JsonData.Keys.Contains("menu"))
            {
                WriteLog("  <b>Run from TelriLia: menu</b>");
                BundleLoadFailedHide();
                mainBundleName = (string)m_JsonData["menu"]["id"];
                bundleUrl = (string)m_JsonData["bundleUrl"];

                assetBundleLoader.LoadAssets(GetMenuAssetBundleContainers(_bundleUrl, mainBundleName), delegate
                {
                    // The local copy reads the field when the callback runs, after any change made
                    // while loading.
                    string mainBundleName = this.mainBundleName;

                    kGlobals.telrilia = IsInModeGroup(RenderPlayerModeGroups.TelriLia);

                    if (!kGlobals.telrilia && k.galvoDexSceneAccessManager.GetUsingGalvodexApi())
                    {
                        // currentLang is set before the language request, so NarrationLoadHandler
                        // loads narration only if the global language later differs from it.
                        this.currentLang = GetPreferableLanguage();
                        StartCoroutine(k.galvoDexSceneAccessManager.RequestLanguage());
                    }

                    WriteLog("  <b>Menu bundle loaded.</b>");
                    EndSuccessfullBundleLoadProcess(bundleGameObject, mainBundleName);

                    needMenu3DIconHack = IsBundleTool();

                    // LoadLevelNoIntro is used only while the history has no entries; once it has
                    // any, LoadLevel runs with its intro.
                    if (bundleUrlHistory.Length == 0)
                    {

                        if (k.transition)
                            k.transition.LoadLevelNoIntro("Empty", false);
                    }
                    else
                    {
                        if (k.transition)
                            k.transition.LoadLevel("Empty", false);          // kijelzés nélkül kategória választása 3d menü
                    }

                }, delegate
                {


                    // A menu load failure in online development mode retries the same JSON with
                    // hasErrorId set; other modes show errorInvalidJson.
                    if (devGUI.developmentMenuAssetLoadMode == RenderPlayerDevelopmentMode.OnlineDevelopment)
                    {
                        hasErrorId = true;
                        StartCoroutine(LoadBundleFromTelriLia(telriLiaJson));
                    }
                    else BundleLoadFailedDisplay(true, "errorInvalidJson");
                });
            }
            else
            {


                foreach (AssetBundleContainer assetbundleContainer in customBundleLoading)
                    assetbundleContainer.jsonSettings = m_JsonData.ToJson();

                #region bundleUrl

                // The address is parsed again from the possibly rewritten JSON and chooses one of
                // three routes: dive content lines, "/projects/" directories, or a direct bundle
                // path.
                if (telriLiaJson.IndexOf("bundleUrl") > -1)
                {
                    int closing = telriLiaJson.IndexOf("\",");
                    int opening = telriLiaJson.IndexOf(":\"") + 2;
                    bundleUrl = telriLiaJson.Substring(opening, closing - opening);

                    if (bundleUrl.IndexOf("/dive?id=") > -1)
                    {
                        WWWForm form = new WWWForm();
                        // The contentLine field carries the id with the session postfix appended
                        // to it, and the reply's "url" becomes the bundle address.
                        form.AddField("contentLine", bundleUrl.Substring(bundleUrl.IndexOf("?id=") + 4, bundleUrl.Length - (bundleUrl.IndexOf("?id=") + 4)) + GetUrlSessionPostFix());

                        downloadManager.PostUrl(delegate (UnityWebRequest response)
                        {
                            Debug.Log(response.downloadHandler.text);
                            ERR Err = new ERR();
                            JsonData responseJson = (JsonData)Err.Try(delegate { return JsonMapper.ToObject(kJson.CleanJsonDataString(response.downloadHandler.text)); });
                            // A reply that fails to parse or carries an "error" key clears the
                            // loading flag and reports through OnDataLoadError instead of loading.
                            if (!Err.happened)
                            {
                                if (kJson.JsonContainsKey(responseJson, "error"))
                                {
                                    WriteLog("Wrong PostUrl request, probably content line closed.");
                                    loadingInProgress = false;
                                    OnDataLoadError(new object[] { null, "LoadBundle(WWW www): " + response.error + " | URL: " + response.uri });
                                    return;
                                }
                                bundleUrl = responseJson["url"].ToString();
                                assetBundleLoader.LoadAssets(GetProjectAssetBundleContainers(bundleUrl), delegate ()
                                {
                                    WriteLog("  <b>Project bundle loaded.</b>");
                                    EndSuccessfullBundleLoadProcess(bundleGameObject, mainBundleName);

                                    needMenu3DIconHack = IsBundleTool();
                                    if (bundleUrlHistory.Length == 0)
                                    {
                                        if (k.transition)
                                            k.transition.LoadLevelNoIntro(kConstants.EMPTY_SCENE_NAME, false);
                                    }
                                    else
                                    {
                                        if (k.transition)
                                            k.transition.LoadLevel(kConstants.EMPTY_SCENE_NAME, false);  // kijelzés nélkül kattegória választás
                                    }
                                });
                            }
                            else
                            {
                                loadingInProgress = false;
                                OnDataLoadError(new object[] { null, "LoadBundle(WWW www): " + response.error + " | URL: " + response.uri });
                            }
                        }, bundleUrl, form: form);
                    }
                    else if (bundleUrl.IndexOf("/projects/") == bundleUrl.Length - 10)
                    {
                        WWWForm form = new WWWForm();
                        // The directory address is sent escaped in projectsDir, and the reply's
                        // "url" is then loaded like a project bundle.
                        form.AddField("projectsDir", Uri.EscapeDataString(bundleUrl));
                        downloadManager.PostUrl(delegate (UnityWebRequest response)
                        {
                            Debug.Log(response.downloadHandler.text);
                            ERR Err = new ERR();
                            JsonData responseJson = (JsonData)Err.Try(delegate { return JsonMapper.ToObject(kJson.CleanJsonDataString(response.downloadHandler.text)); });
                            if (!Err.happened)
                            {
                                if (kJson.JsonContainsKey(responseJson, "error"))
                                {
                                    WriteLog("Wrong PostUrl request, probably content line closed.");
                                    loadingInProgress = false;
                                    OnDataLoadError(new object[] { null, "ProjectsDir returned an error: " + responseJson["error"] });
                                    return;
                                }
                                bundleUrl = responseJson["url"].ToString();
                                assetBundleLoader.LoadAssets(GetProjectAssetBundleContainers(bundleUrl), delegate ()
                                {
                                    WriteLog("  <b>Project bundle (as proj) loaded.</b>");
                                    EndSuccessfullBundleLoadProcess(bundleGameObject, mainBundleName);

                                    needMenu3DIconHack = IsBundleTool();
                                    if (bundleUrlHistory.Length == 0)
                                    {
                                        if (k.transition)
                                            k.transition.LoadLevelNoIntro(kConstants.EMPTY_SCENE_NAME);
                                    }
                                    else
                                    {
                                        if (k.transition)
                                            k.transition.LoadLevel(kConstants.EMPTY_SCENE_NAME);
                                    }
                                });
                            }
                            else
                            {
                                loadingInProgress = false;
                                OnDataLoadError(new object[] { null, "ProjectsDir: " + response.error + " | URL: " + response.uri });
                            }
                        }, bundleUrl, form: form);
                    }
                    else
                    {
                        Debug.Log(bundleUrl);
                        assetBundleLoader.LoadAssets(GetProjectAssetBundleContainers(bundleUrl), delegate ()
                        {
                            WriteLog("  <b>Project bundle loaded.</b>");
                            EndSuccessfullBundleLoadProcess(bundleGameObject, mainBundleName);

                            needMenu3DIconHack = IsBundleTool();
                            if (bundleUrlHistory.Length == 0)
                            {
                                if (k.transition)
                                    k.transition.LoadLevelNoIntro(kConstants.EMPTY_SCENE_NAME);
                            }
                            else
                            {
                                if (k.transition)
                                    k.transition.LoadLevel(kConstants.EMPTY_SCENE_NAME);
                            }
                        });
                    }
                }
                else
                {
                    // JSON without a bundleUrl key marks an error and shows errorWrongInitJson.
                    hasErrorId = true;
                    BundleLoadFailedDisplay(true, "errorWrongInitJson");
                }

                #endregion
            }
        }
        else
        {
            // Reached when the open was denied or devGUI is missing; without local drive mode the
            // load is finished at once with the current bundle object, otherwise loading goes to
            // platformDir plus mainBundleName on the local drive.
            if (!localDriveModeOn)
            {
                loadingInProgress = false;
                EndSuccessfullBundleLoadProcess(bundleGameObject, mainBundleName);
                needMenu3DIconHack = IsBundleTool();
                if (bundleUrlHistory.Length == 0)
                {
                    if (k.transition)
                        k.transition.LoadLevelNoIntro(kConstants.EMPTY_SCENE_NAME);
                }
                else
                    k.transition.LoadLevel(kConstants.EMPTY_SCENE_NAME);

            }
            else
            {
                LoadBundleFromLocalDrive(platformDir + mainBundleName);
            }
        }
        // Reached on every path that did not exit early, so the logo stays only after the
        // in-progress, access-manager and missing-address exits.
        if (FindObjectOfType<kCameraLoader>()) FindObjectOfType<kCameraLoader>().RemoveLoadingLogo();
        
        ExternalAudio[] externalAudios = FindObjectsOfType(typeof(ExternalAudio)) as ExternalAudio[];
        foreach (ExternalAudio externalAudio in externalAudios)
        {
            externalAudio.RefreshAudioHandler();
        }
    }

    /// <summary>
    /// Same diagonal calculation as CheckScreenPhysicalSize but from the screen's current
    /// resolution rather than the window size.
    /// </summary>
    public virtual float GetScreenPhysicalSize()
    {
        float _screenSize = 0;

        float diagonalPixels = Mathf.Sqrt(Screen.currentResolution.width * Screen.currentResolution.width + Screen.currentResolution.height * Screen.currentResolution.height);

        _screenSize = diagonalPixels / ((Screen.dpi <= 1) ? 96f : Screen.dpi);

        return _screenSize;
    }

    /// <summary>
    /// A device counts as a tablet when its diagonal is at least the tablet minimum size.
    /// </summary>
    public virtual bool IsDeviceTablet()
    {
        return !(GetScreenPhysicalSize() < kConstants.TABLET_MINIMUM_PHYSICAL_SCREEN_SIZE);
    }

    /// <summary>
    /// Takes the part after the first underscore and lower-cases it: GalvoDex_Android_Chinese gives
    /// "android", while a mode name without an underscore is lower-cased whole.
    /// </summary>
    public virtual string GetPlatformFromPlayerMode(RenderPlayerMode _playerMode)
    {
        string platform = _playerMode.ToString();
        string[] _split = platform.Split(new char[] { '_' });
        if (_split.Length > 1) platform = _split[1];
        platform = platform.ToLower();
        return platform;
    }

    /// <summary>
    /// Passes the session id to the access manager and the bundle address, online address, session
    /// postfix and access mode to the data source.
    /// </summary>
    public virtual void SetupDataSourceBundleUrl(string bundleUrl)
    {
        if (k.galvoDexSceneAccessManager && sessionID != null) k.galvoDexSceneAccessManager.SetSessionId(sessionID);
        if (k.dataSource)
        {
            k.dataSource.SetBundlePath(bundleUrl);
            if (!kUtils.StringEmpty(onlineBundleUrl)) k.dataSource.SetOnlineBundlePath(onlineBundleUrl);
            k.dataSource.SetBundleUrlPostFix(urlSessionPostFix);
            k.dataSource.accessMode = !IsExternalDataMode() ? DataAccessMode.Internal : DataAccessMode.External;
        }
    }

    public virtual void ClearBundleUrlHistory()
    {
        bundleUrlHistory = new string[0];
    }

    /// <summary>
    /// Only a non-empty bundleUrl changes the history; fragments after "#" are ignored when
    /// comparing addresses, and the back flag is cleared after each update.
    /// </summary>
    public virtual void UpdateBundleUrlHistory()
    {
        if (!kUtils.StringEmpty(bundleUrl))
        {
            if (bundleUrlHistory.Length == 0)
            {
                bundleUrlHistoryId = 0;
                // The first address starts the history at index 0.
                bundleUrlHistory = kUtils.ArrayConcat(bundleUrlHistory, new string[] { bundleUrl });
            }
            else if (goingBackInHistory && bundleUrlHistoryId > 0)
                bundleUrlHistoryId--;
            else if (kUtils.StringsEqual(bundleUrl.Split(new char[] { '#' })[0], bundleUrlHistory[bundleUrlHistoryId].Split(new char[] { '#' })[0]))
            {
                // The address is already the current entry (the second pass of a load): the history stays as it is.
            }
            else if (bundleUrlHistoryId == bundleUrlHistory.Length - 1 && !kUtils.StringsEqual(bundleUrl.Split(new char[] { '#' })[0], bundleUrlHistory[bundleUrlHistoryId].Split(new char[] { '#' })[0]))
            {
                // At the last entry a new address is appended: [A] at 0 loading C gives [A,C] at
                // 1.
                bundleUrlHistoryId++;
                bundleUrlHistory = kUtils.ArrayConcat(bundleUrlHistory, new string[] { bundleUrl });
            }
            else if (bundleUrlHistory.Length > bundleUrlHistoryId + 1 && !kUtils.StringsEqual(bundleUrl.Split(new char[] { '#' })[0], bundleUrlHistory[bundleUrlHistoryId + 1].Split(new char[] { '#' })[0]))
            {
                // In the middle, a new address that differs from the next entry drops everything
                // after the current one: [A,B,C] at 0 loading D gives [A,D] at 1.
                bundleUrlHistory = kUtils.SubArray(bundleUrlHistory, 0, bundleUrlHistoryId + 1);
                bundleUrlHistoryId++;
                bundleUrlHistory = kUtils.ArrayConcat(bundleUrlHistory, new string[] { bundleUrl });
            }
            else if (bundleUrlHistoryId < bundleUrlHistory.Length - 1)
                bundleUrlHistoryId++;

            goingBackInHistory = false;
        }
    }

    /// <summary>
    /// Finishes a load without extra dbinit JSON.
    /// </summary>
    public virtual void EndSuccessfullBundleLoadProcess(GameObject mainBundle, string bundleID)
    {
        EndSuccessfullBundleLoadProcess(mainBundle, bundleID, null);
    }

    /// <summary>
    /// Order matters: previousProjectID must take the old mainBundleName before it is replaced, and
    /// dbinit overrides are appended before the service is initialised.
    /// </summary>
    public virtual void EndSuccessfullBundleLoadProcess(GameObject mainBundle, string bundleID, JsonData additiveDbInitJson)
    {
        UpdateBundleUrlHistory();
        bundleGameObject = mainBundle;
        SetBundleRun(true);
        previousProjectID = mainBundleName;
        mainBundleName = bundleID;
        SetExternalAudioNarrsWaitBundleLoad();
        AddDBInitOverrides();
        if (additiveDbInitJson != null)
            k.dbinitData.additiveDbInitJsons = kUtils.ArrayConcat(k.dbinitData.additiveDbInitJsons, new JsonData[] { additiveDbInitJson });
        AddMenu3DDbinitOverride(bundleID, previousProjectID);
        SetupDataSourceBundleUrl(bundleUrl);

        if (k.testMode)
        {
            string loadedFrom = bundleUrl;
            if (loadedFrom.Contains("://"))
            {
                loadedFrom = loadedFrom.Substring(loadedFrom.IndexOf("://") + 3).TrimStart(new char[] { '/' }).Split(new char[] { '/' })[0];
                loadedFrom = bundleUrl.Substring(0, bundleUrl.IndexOf("://") + 3) + loadedFrom;
            }
            k.systemInfo.AddSystemInfo("Version", versionNumberPrefix + "." + versionNumber + "." + buildNumber);
            k.systemInfo.AddSystemInfo("Script version", scriptVersion);
            k.systemInfo.AddSystemInfo("LoadBundleFrom", loadedFrom);
            k.testMode.AddVersionNote(this, "RenderPlayer", "Version: " + versionNumberPrefix + "." + versionNumber + " Build: " + buildNumber + " SV: " + scriptVersion + " | ExternalDataMode: " + IsExternalDataMode() + " | LoadBundleFrom: " + loadedFrom);
            k.testMode.AddVersionNote(bundleGameObject, "BundleMainAssetVersion", GetBundleMainAssetVersion(bundleID) + " | TimeStamp: " + GetBundleTimestamp(bundleID));
        }

        if (k.toolBar && playerMode == RenderPlayerMode.TelriLia_Windows) k.toolBar.SetExitIconVisible(false);
        if (k.testMode && IsInModeGroup(RenderPlayerModeGroups.Development)) k.testMode.enabled = true;

        if (k.service)
        {
            // The service takes the player's start, quit and communication settings, and this
            // object is added as a broadcast receiver before Initialize runs.
            k.service.startAction = startAction;
            k.service.quitAction = quitAction;
            k.service.telriLiaCommunicationMode = telriLiaCommunicationMode;
            k.events.AddToReceivers(gameObject, MessageSendingMethod.Broadcast, false);
            k.service.Initialize();
        }

        if (!hasSceneState && k.events) k.events.DoSendJsonMsgToTelriLia("{\"GetSavedState\":{}}");

        AddServiceInitDelayDummy();
        StartCoroutine(loadingProgress.FinishServiceDelayedCurrentProgress());
        needMenu3DIconHack = IsBundleTool();
    }

    /// <summary>
    /// In mobile GalvoDex modes an inactive or missing viewer canvas means the open came from
    /// outside; otherwise the canvas is hidden and the open counts as internal, which
    /// CancelBundleLoading later checks.
    /// </summary>
    public virtual void RunAsValdatroApp(string passedDbInit)
    {
        if (playerMode == RenderPlayerMode.GalvoDex_Ios || playerMode == RenderPlayerMode.GalvoDex_Android || playerMode == RenderPlayerMode.GalvoDex_Android_Chinese)
        {
            if (galvoDexFreeViewCanvas == null || !galvoDexFreeViewCanvas.gameObject.activeInHierarchy)
                isExternalOpen = true;
            else if (galvoDexFreeViewCanvas != null)
            {
                galvoDexFreeViewCanvas.gameObject.SetActive(false);
                isExternalOpen = false;
            }
        }

        StartCoroutine(LoadBundleFromTelriLia(passedDbInit));
    }

    public virtual void ExecuteTelriLiaRequest(string json)
    {
        if (k.telriLiaJsonInspector) k.telriLiaJsonInspector.ExecuteRequestFunction(json);
    }

    /// <summary>
    /// Overrides are appended in array order to k.dbinitData's additive list, and only when a
    /// DbInitData object exists in the scene.
    /// </summary>
    public virtual void AddDBInitOverrides()
    {
        if (dbInitOverrides != null && dbInitOverrides.Length > 0)
        {
            DbInitData dbInitData = FindObjectOfType(typeof(DbInitData)) as DbInitData;
            if (dbInitData)
            {
                for (int i = 0; i < dbInitOverrides.Length; i++)
                {
                    k.dbinitData.additiveDbInitJsons = kUtils.ArrayConcat(k.dbinitData.additiveDbInitJsons, new JsonData[] { JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(dbInitOverrides[i].text)) });
                }
            }
        }
    }

    /// <summary>
    /// Opening the menu right after a different, named project adds
    /// {"settings":{"starterId":previous}}, e.g. starterId "abc" after project "abc".
    /// </summary>
    public virtual void AddMenu3DDbinitOverride(string projectID, string previousProjectID)
    {
        if (projectID == menu3DProjectID && previousProjectID != menu3DProjectID && previousProjectID != string.Empty)
        {
            k.dbinitData.additiveDbInitJsons = kUtils.ArrayConcat(k.dbinitData.additiveDbInitJsons, new JsonData[] { JsonMapper.ToObject<JsonData>("{\"settings\":{\"starterId\":\"" + previousProjectID + "\"}}") });
        }
    }

    /// <summary>
    /// Opens a scene chosen in the 3D menu straight through DoExecuteRelated, without waiting for a
    /// loader fade-out.
    /// </summary>
    public virtual void OpenSceneFrom3DMenu(string mainCategory, string subCategory, string bundleID)
    {
        RelatedStruct related = new RelatedStruct();
        LoaderObjectManager loaderObgManager = ((UnityEngine.Object)FindObjectOfType(typeof(LoaderObjectManager))) as LoaderObjectManager;
        related.id = bundleID;
        related.category = mainCategory + "/" + subCategory;

        StartCoroutine(DoExecuteRelated(new RelatedStruct[] { related }));
    }

    /// <summary>
    /// An empty skin is read from the config files; any skin containing "Flat" becomes "Flat" and
    /// anything else, null included, becomes "Default" before the loader is created.
    /// </summary>
    public virtual void Prepare3DLoading(string baseUrl, string skin, string projectId)
    {
        needMenu3DIconHack = false;

        if (string.IsNullOrEmpty(skin)) skin = GetSkinTypeFromConfigFiles();
        SetCurrentCategories(bundleUrl);

        //skin
        if (skin != null && skin.Contains("Flat")) skin = "Flat";
        else skin = "Default";

        // The last argument tells the loader whether this is the first load, that is whether the
        // history is still empty.
        loadingProgress.CreateLoader(skin, currentMainCategory, currentSubCategory, projectId, (bundleUrlHistory.Length == 0));

        if (drawToolLoader)
        {
            if (skin == "Default") drawToolLoader.SetBrushColorByColorIndex(0);
            else if (skin == "Flat") drawToolLoader.SetBrushColorByColorIndex(1);

            drawToolLoader.SetBrushSizeByLineWidthIndex(1);
            drawToolLoader.DoSettingDrawMode(true, false);
        }

        // This object's Camera is turned off once a loader has been created; ClearRunningScene
        // turns it back on in GUI loader mode.
        GetComponent<Camera>().enabled = false;
    }

    /// <summary>
    /// Loads the project from devGUI's development base URL plus directory and the bundle id, and
    /// always finishes with LoadLevel rather than the no-intro variant.
    /// </summary>
    public virtual IEnumerator LoadFromTestServer(string bundleID)
    {
        loadingInProgress = true;
        assetBundleLoader.LoadAssets(GetProjectAssetBundleContainers(devGUI.developmentBundleBaseUrl + directory + bundleID), delegate ()
        {
            WriteLog("  <b>Project bundle (test server) loaded.</b>");
            EndSuccessfullBundleLoadProcess(bundleGameObject, mainBundleName);

            needMenu3DIconHack = IsBundleTool();
            if (k.transition)
                k.transition.LoadLevel(kConstants.EMPTY_SCENE_NAME);
        });
        yield break;
    }

    /// <summary>
    /// A proxy authentication error with a stored server, username and password reapplies them and
    /// reloads once; otherwise the screen is cleared and the error shown in test mode or for failed
    /// GalvoDex or TelriLia loads without the GUI loader.
    /// </summary>
    public virtual void BundleLoadFailedDisplay(bool loadSuccess, string errorId)
    {
        string _proxyServer = kConverter.DecodeBase64(PlayerPrefs.GetString(kConstants.PLAYERPREFS_PROXY_SERVER));
        string _proxyUserName = kConverter.DecodeBase64(PlayerPrefs.GetString(kConstants.PLAYERPREFS_PROXY_USERNAME));
        string _proxyPassword = kConverter.DecodeBase64(PlayerPrefs.GetString(kConstants.PLAYERPREFS_PROXY_PASSWORD));

        if (!string.IsNullOrEmpty(errorId) && kUtils.StringsEqual(errorId, "errorProxyAuthenticationRequired") && !string.IsNullOrEmpty(_proxyServer) && !string.IsNullOrEmpty(_proxyUserName) && !string.IsNullOrEmpty(_proxyPassword) && !proxySettingsReapplied)
        {
            proxySettingsReapplied = true;
            downloadManager.SetProxySettings(_proxyServer, _proxyUserName, _proxyPassword);

            ReloadScene();
        }
        else if (loadFailedTestOn || (!loadSuccess && !useGUIServerLoader && (IsInModeGroup(RenderPlayerModeGroups.GalvoDex) || IsInModeGroup(RenderPlayerModeGroups.TelriLia))))
        {
            StartCoroutine(ClearRunningScene());
            bundleLoadFailedDisplay.ShowError(errorId, langId);
        }
    }

    public virtual void BundleLoadFailedHide()
    {
        bundleLoadFailedDisplay.gameObject.SetActive(false);
    }

    public virtual void LoadNarration(object[] _params)
    {
        StartCoroutine(LoadNarration((string)_params[0], (bool)_params[1]));
    }

    /// <summary>
    /// Looks for an already loaded narration bundle for the language, downloads it when absent, and
    /// on failure with useFallback tries each language listed under alternateNarrationLanguages for
    /// it, in order; external audio is reloaded at the end in every case.
    /// </summary>
    public virtual IEnumerator LoadNarration(string langIdToLoad, bool useFallback)
    {
        int i;
        string url = null;
        var found = false;

        RenderPlayerBundleWWW bundle = null;
        RenderPlayerBundleWWW narrBundle = null;
        foreach (RenderPlayerBundleWWW bundleWWW in bundles)
        {
            bundle = bundleWWW;

            if ((!bundle.loadFailed) && (bundle.assetBundle.mainAsset) && (bundle.assetBundle.mainAsset.name.Contains(kConstants.BUNDLE_LANGNARRS + langIdToLoad)))
            {
                found = true;
                break;
            }
        }

        if (!found)
        {
            // Narration URL: bundleUrl + bundle sub-directory + platform directory + narration
            // directory + "/" + mainBundleName + narration marker + language + platform extension.
            url = bundleUrl + bundleDir + platformDir + kConstants.BUNDLE_LANGNARRS_DIR + "/" + mainBundleName + kConstants.BUNDLE_LANGNARRS + langIdToLoad + platformSpecificBundleExtension;
            WriteLog(url);
            narrBundle = RenderPlayerBundleWWW.GetWWW(mainBundleName + kConstants.BUNDLE_LANGNARRS + langIdToLoad, url);
            
            yield return StartCoroutine(narrBundle.LoadRenderPlayerBundle(false));
            WriteLog(narrBundle.ResultLog());

            if (!narrBundle.loadFailed)
            {
                k.dataSource.AddInternalData(narrBundle.bundleInstance.GetComponent<InternalData>());
                // A successful narration bundle adds its InternalData to the data source, followed
                // by a short 0.1 second wait.
                yield return new WaitForSeconds(0.1f);
            }
            else if (useFallback && k.data && kData.service != null && kJson.JsonContainsKey(kData.service, "alternateNarrationLanguages"))
            {
                string alternateLanguage = string.Empty;

                foreach (KeyValuePair<string, JsonData> languageKvp in kData.service["alternateNarrationLanguages"])
                {
                    string currentLanguage = languageKvp.Key;
                    JsonData alternateLanguages = languageKvp.Value;

                    if (kUtils.StringsEqual(currentLanguage, langIdToLoad))
                    {
                        for (i = 0; i < alternateLanguages.Count; i++)
                        {
                            string alternateLangId = kJson.JsonToString(alternateLanguages[i]);

                            foreach (RenderPlayerBundleWWW bundleWWW in bundles)
                            {
                                bundle = bundleWWW;

                                if ((!bundle.loadFailed) && (bundle.assetBundle.mainAsset) && (bundle.assetBundle.mainAsset.name.Contains(kConstants.BUNDLE_LANGNARRS + alternateLangId)))
                                {
                                    found = true;
                                    break;
                                }
                            }
                            // found is not reset between alternates, so once one alternate is
                            // already loaded or loads, the remaining ones download nothing.
                            if (!found)
                            {
                                url = bundleUrl + bundleDir + platformDir + kConstants.BUNDLE_LANGNARRS_DIR + "/" + mainBundleName + kConstants.BUNDLE_LANGNARRS + alternateLangId + platformSpecificBundleExtension;
                                WriteLog(url);
                                narrBundle = RenderPlayerBundleWWW.GetWWW(mainBundleName + kConstants.BUNDLE_LANGNARRS + alternateLangId, url);

                                yield return StartCoroutine(narrBundle.LoadRenderPlayerBundle(false));
                                WriteLog(narrBundle.ResultLog());

                                if (!narrBundle.loadFailed)
                                {
                                    k.dataSource.AddInternalData(narrBundle.bundleInstance.GetComponent<InternalData>());
                                    yield return new WaitForSeconds(0.1f);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        LoadExternalAudioNarrs();
    }

    /// <summary>
    /// Loads narration for the given language with the alternate-language fallback enabled.
    /// </summary>
    public virtual void LoadNarration(string langIdToLoad)
    {
        StartCoroutine(LoadNarration(langIdToLoad, true));
    }

    /// <summary>
    /// Reloads narration for currentLang with fallback enabled.
    /// </summary>
    public virtual void LoadNarration()
    {
        StartCoroutine(LoadNarration(currentLang, true));
    }

    /// <summary>
    /// In internal data mode every audio-type ExternalAudio is told to wait for a bundle and marked
    /// as not yet loaded from one.
    /// </summary>
    private void SetExternalAudioNarrsWaitBundleLoad()
    {
        if (!IsExternalDataMode())
        {
            var externalAudios = FindObjectsOfType(typeof(ExternalAudio)) as ExternalAudio[];
            for (int j = 0; j < externalAudios.Length; j++)
                if ((externalAudios[j]) && (externalAudios[j].type == ExternalAudioType.Audio))
                {
                    externalAudios[j].SetWaitBundleLoad(true);
                    externalAudios[j].SetWasBundleLoad(false);
                }
        }
    }


    /// <summary>
    /// For audio-type ExternalAudio, the wait flag is lifted only around Load(true) and set again
    /// afterwards, and the bundle-loaded flag is set.
    /// </summary>
    private void LoadExternalAudioNarrs()
    {
        var externalAudios = FindObjectsOfType(typeof(ExternalAudio)) as ExternalAudio[];
        for (int j = 0; j < externalAudios.Length; j++)
            if ((externalAudios[j]) && (externalAudios[j].type == ExternalAudioType.Audio))
            {
                externalAudios[j].SetWaitBundleLoad(false);
                externalAudios[j].Load(true);
                externalAudios[j].SetWaitBundleLoad(true);
                externalAudios[j].SetWasBundleLoad(true);
            }
    }

    /// <summary>
    /// Polled every frame: once a bundle runs and its scene has started, a change of the global
    /// language in internal mode triggers one narration load, since currentLang is updated first.
    /// </summary>
    private void NarrationLoadHandler()
    {
        if ((bundleRun) && (kGlobals.sceneStarted))
            if ((kGlobals.languageId != currentLang) && (!IsExternalDataMode()))
            {
                SetExternalAudioNarrsWaitBundleLoad();
                currentLang = kGlobals.languageId;
                LoadNarration();
            }
    }

    /// <summary>
    /// Shows the viewer canvas in portrait, only in mobile GalvoDex modes and only when a canvas is
    /// assigned.
    /// </summary>
    public virtual void ShowElnono3DApp()
    {
        if (galvoDexFreeViewCanvas)
        {
            if (playerMode == RenderPlayerMode.GalvoDex_Android || playerMode == RenderPlayerMode.GalvoDex_Android_Chinese || playerMode == RenderPlayerMode.GalvoDex_Ios)
            {
                galvoDexFreeViewCanvas.gameObject.SetActive(true);
                Screen.orientation = ScreenOrientation.Portrait;
            }
        }
    }

    /// <summary>
    /// Does nothing unless mainBundle is set; otherwise disposes its download, clears the scene,
    /// and returns to the viewer when the open was internal or quits the application when it was
    /// external.
    /// </summary>
    public virtual void CancelBundleLoading()
    {
        if (mainBundle)
        {
            mainBundle.GetDownload().Dispose();

            // In development, cancelling switches back to the GUI loader and marks the level for
            // update.
            if (IsInModeGroup(RenderPlayerModeGroups.Development) && devGUI)
            {
                useGUIServerLoader = true;
                devGUI.levelUpdated = false;
            }

            previousProjectID = string.Empty;
            mainBundleName = string.Empty;
            StartCoroutine(ClearRunningScene());

            if (!isExternalOpen && galvoDexFreeViewCanvas)
            {
                galvoDexFreeViewCanvas.gameObject.SetActive(true);
                galvoDexFreeViewCanvas.GetComponent<GalvoDexFreeViewManager>().OnExit3D();
                Screen.orientation = ScreenOrientation.Portrait;
            }
            else
                Application.Quit();


            loadingInProgress = false;
            SetBundleIsLoading(false);
            SetVirtualCameraMenuVisible(false);
        }
    }

    public virtual void SetVirtualCameraMenuVisible(bool _visible)
    {
        if (virtualCameraMenu != null) virtualCameraMenu.transform.parent.gameObject.SetActive(_visible);
    }


    public virtual void Update()
    {
        // Escape cancels a running load only when a viewer canvas exists or the mode is a
        // development one.
        if (loadingInProgress && Input.GetKeyDown(KeyCode.Escape))
            if (galvoDexFreeViewCanvas != null || IsInModeGroup(RenderPlayerModeGroups.Development))
                CancelBundleLoading();

        NarrationLoadHandler();

        if (IsInModeGroup(RenderPlayerModeGroups.GalvoDex))
            OpenTimeStampChangedHandle();

        // The 3D menu icons are turned off from Update, since TurnOffIconsInMenu3D has to wait
        // until the control object reports its externals set.
        if (needMenu3DIconHack) TurnOffIconsInMenu3D();
    }

    /// <summary>
    /// Runs when a GalvoDex player has no bundle: mobile builds open the in-app viewer, other
    /// builds open the website when no address is known, and desktop or ChromeOS builds quit;
    /// TelriLia modes show errorNotFound instead.
    /// </summary>
    public virtual void ThereWasNoExternalOpen()
    {
        if (IsInModeGroup(RenderPlayerModeGroups.GalvoDex) && !bundleRun)
        {
            string _preferableLanguage = GetPreferableLanguage();

            if ((playerMode == RenderPlayerMode.GalvoDex_Ios || playerMode == RenderPlayerMode.GalvoDex_Android || playerMode == RenderPlayerMode.GalvoDex_Android_Chinese) && !AndroidPlatformDetector.IsChromeOS())
            {
                if (galvoDexFreeViewCanvas == null && IsInModeGroup(RenderPlayerModeGroups.GalvoDex))
                {
                    galvoDexFreeViewCanvas = ((GameObject)Instantiate((GameObject)Resources.Load(galvoDexFreeViewCanvasResourcePath, typeof(GameObject)))).GetComponent<GalvoDexFreeViewManager>();
                    galvoDexFreeViewCanvas.gameObject.name = "galvoDexFreeViewCanvas";
                    // The created canvas is added to keepTheseObjects so ClearRunningScene does
                    // not destroy it.
                    keepTheseObjects = kUtils.ArrayConcat(keepTheseObjects, new GameObject[] { galvoDexFreeViewCanvas.gameObject });
                }    

                Debug.Log("RENDER PLAYER LANGUAGE: " + (!kUtils.StringEmpty(_preferableLanguage) ? _preferableLanguage : "en"));

                
                if (galvoDexFreeViewCanvas != null)
                {
                    galvoDexFreeViewCanvas.gameObject.SetActive(true);
                    if (GameObject.Find("FakeUnityLoading")) Destroy(GameObject.Find("FakeUnityLoading"), 3f);
                    // An unrecognised system language falls back to "en".
                    StartCoroutine(galvoDexFreeViewCanvas.InitLang(!kUtils.StringEmpty(_preferableLanguage) ? _preferableLanguage : "en"));
                }
            }
            else if (playerMode != RenderPlayerMode.GalvoDex_Ios &&
                (playerMode != RenderPlayerMode.GalvoDex_Android && playerMode != RenderPlayerMode.GalvoDex_Android_Chinese || AndroidPlatformDetector.IsChromeOS()))
            {
                if (bundleUrl == null || kUtils.StringEmpty(bundleUrl))
                {
                    // With the template on and a known language, LANGUAGETEMPLATE in the template
                    // URL is replaced by the two-letter code, e.g. "hu".
                    if (useLanguageTemplate)
                    {
                        if (kUtils.StringEmpty(_preferableLanguage))
                            Application.OpenURL(galvoDexOpenUrl);
                        else
                            Application.OpenURL(galvoDexOpenUrlLangTemplate.Replace("LANGUAGETEMPLATE", _preferableLanguage));
                    }
                    else
                        Application.OpenURL(galvoDexOpenUrl);

                    Application.Quit();
                }
            }

            // These modes quit after the checks above even when a bundle address is known.
            if (playerMode == RenderPlayerMode.GalvoDex_Windows ||
                playerMode == RenderPlayerMode.GalvoDex_Mac ||
                playerMode == RenderPlayerMode.GalvoDex_Linux ||
                AndroidPlatformDetector.IsChromeOS())
            {
                Application.Quit();
            }
        }

        if (IsInModeGroup(RenderPlayerModeGroups.TelriLia) && !bundleRun)
            BundleLoadFailedDisplay(false, "errorNotFound");
    }

    public virtual void WriteLog(string log)
    {
        if (debugMessages)
            Debug.Log(log);
    }

    public virtual string GetLocalDriveModePath()
    {
        return (localDriveModePath);
    }

    public virtual string GetPlatformExt()
    {
        return (platformSpecificBundleExtension);
    }

    /// <summary>
    /// True when the postfix contains either a login token or a PHP session id parameter.
    /// </summary>
    public virtual bool HasUrlSessionIdInPostFix()
    {
        return (urlSessionPostFix.IndexOf("login_token=") > -1 || urlSessionPostFix.IndexOf("PHPSESSID=") > -1);
    }

    public virtual string GetUrlSessionPostFix()
    {
        return (urlSessionPostFix);
    }

    public virtual void SetUrlSessionPostFix(string _text)
    {
        urlSessionPostFix = _text;
    }

    public virtual bool GetOfflineModeOn()
    {
        return (offlineModeOn);
    }

    public virtual bool GetIgnoreCachedBundleLoading()
    {
        return (ignoreCachedBundleLoading);
    }

    public virtual string GetCurrent3DMainCategory()
    {
        return(currentMainCategory);
    }

    public virtual string GetCurrent3DSubCategory()
    {
        return(currentSubCategory);
    }

    public virtual string GetCurrentBundleId()
    {
        return(sceneId);
    }

    /// <summary>
    /// Returns the main asset version of the last loaded bundle with a matching id and bundle info,
    /// or "Unavailable" when none matches.
    /// </summary>
    public virtual string GetBundleMainAssetVersion(object bundleID)
    {
        string result = "Unavailable";
        for (int i = 0; i < bundles.Length; i++)
        {
            if (object.Equals(bundles[i].bundleID, bundleID))
                if (bundles[i].bundleInfo != null) result = bundles[i].bundleInfo.mainAssetVersion;
        }
        return result;
    }

    /// <summary>
    /// The timestamp is formatted under the hu-HU culture and the thread's previous culture is
    /// restored before returning.
    /// </summary>
    public virtual string GetBundleTimestamp(object bundleID)
    {
        string result = "Unavailable";
        System.Globalization.CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("hu-HU");
        for (int i = 0; i < bundles.Length; i++)
        {
            if (object.Equals(bundles[i].bundleID, bundleID))
                if (bundles[i].bundleInfo != null) result = bundles[i].bundleInfo.timeStamp.ToString();
        }
        Thread.CurrentThread.CurrentCulture = currentCulture;
        return result;
    }

    /// <summary>
    /// The system language name is matched against each culture's English name up to "(", spaces
    /// removed: "Chinese (Simplified, China)" compares as "Chinese", and Hungarian yields "hu"; the
    /// first match in GetCultures order wins, and no match gives an empty string.
    /// </summary>
    public virtual string GetPreferableLanguage()
    {
        System.Globalization.CultureInfo[] _cultures = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures);
        var _prefLanguage = Application.systemLanguage.ToString();
        if (_prefLanguage == "Hugarian") _prefLanguage = "Hungarian";

        System.Globalization.CultureInfo _culture = null;
        foreach (System.Globalization.CultureInfo _element in _cultures)
        {
            string _compareTestLang = _element.EnglishName.Split(new char[] { '(' })[0];
            _compareTestLang = _compareTestLang.Replace(" ", string.Empty);

            if (_compareTestLang == _prefLanguage)
            {
                _culture = _element;
                break;
            }
        }

        if (_culture != null)
            return _culture.TwoLetterISOLanguageName;
        else
            return string.Empty;
    }

    public virtual string GetFallbackLanguage()
    {
        return (fallbackLangId);
    }

    /// <summary>
    /// A base URL from parameters wins; mobile GalvoDex modes with an active viewer canvas ask
    /// app.server for it; otherwise the service JSON is parsed on each call and settings/baseUrl
    /// used, or an empty string.
    /// </summary>
    public virtual string GetBaseUrl()
    {
        string baseUrl = string.Empty;
        if (baseUrlFromParams != string.Empty) baseUrl = baseUrlFromParams;
        else
        {
            if (playerMode == RenderPlayerMode.GalvoDex_Android || playerMode == RenderPlayerMode.GalvoDex_Android_Chinese || playerMode == RenderPlayerMode.GalvoDex_Ios)
            {

                if (galvoDexFreeViewCanvas && galvoDexFreeViewCanvas.gameObject.activeInHierarchy)
                {
                    baseUrl = app.server.CreateUrl(true);
                    return (baseUrl);
                }
            }
            
            string _raw = renderPlayer.internalDataService.internalFiles.service.text;
            JsonData _init = JsonMapper.ToObject(kJson.CleanJsonDataString(_raw));

            if (kJson.JsonContainsKey(_init, "settings/baseUrl")) baseUrl = kJson.JsonToString(_init["settings"]["baseUrl"]);

        }
        return (baseUrl);
    }

    /// <summary>
    /// Same order of sources as GetBaseUrl, but for settings/authBaseUrl and app.server.CreateUrl
    /// without an argument.
    /// </summary>
    public virtual string GetAuthBaseUrl()
    {
        string authBaseUrl = string.Empty;

        if (authBaseUrlFromParams != string.Empty) authBaseUrl = authBaseUrlFromParams;
        else
        {
            if (playerMode == RenderPlayerMode.GalvoDex_Android || playerMode == RenderPlayerMode.GalvoDex_Android_Chinese || playerMode == RenderPlayerMode.GalvoDex_Ios)
            {
                if (galvoDexFreeViewCanvas && galvoDexFreeViewCanvas.gameObject.activeInHierarchy)
                {
                    authBaseUrl = app.server.CreateUrl();
                    return (authBaseUrl);
                }
            }

            string _raw = renderPlayer.internalDataService.internalFiles.service.text;
            JsonData _init = JsonMapper.ToObject(kJson.CleanJsonDataString(_raw));

            if (kJson.JsonContainsKey(_init, "settings/authBaseUrl")) authBaseUrl = kJson.JsonToString(_init["settings"]["authBaseUrl"]);
        }
        return (authBaseUrl);
    }

    /// <summary>
    /// Base URL followed by the service JSON's relatedImgAddress, or the bare base URL when that
    /// key is absent.
    /// </summary>
    public virtual string GetBundlePath()
    {
        string bundlePath = string.Empty;
        string _raw = renderPlayer.internalDataService.internalFiles.service.text;
        JsonData _init = JsonMapper.ToObject(kJson.CleanJsonDataString(_raw));
        if (kJson.JsonContainsKey(_init, "settings/relatedImgAddress")) bundlePath = kJson.JsonToString(_init["settings"]["relatedImgAddress"]);
        return (GetBaseUrl() + bundlePath);
    }


    public virtual void AddBundleWWW(RenderPlayerBundleWWW bundle)
    {
        bundles = kUtils.ArrayConcat(bundles, new RenderPlayerBundleWWW[] { bundle });
    }

    /// <summary>
    /// Makes sure a base URL is known, offers it to InitSelfUpdateWithBaseUrl receivers, closes the
    /// draw tool, then maps the error text to an error id.
    /// </summary>
    public virtual void SetBundleLoadFailedErrorIdFromWWWError(string wwwError)
    {
        if (string.IsNullOrEmpty(baseUrlFromParams))
        {
            string _raw = renderPlayer.internalDataService.internalFiles.service.text;
            JsonData _init = JsonMapper.ToObject(kJson.CleanJsonDataString(_raw));
            if (kJson.JsonContainsKey(_init, "settings/baseUrl"))
            {
                try { baseUrlFromParams = kJson.JsonToString(_init["settings"]["baseUrl"]); }
                catch (Exception) { }
            }
        }

        SendMessage("InitSelfUpdateWithBaseUrl", baseUrlFromParams, SendMessageOptions.DontRequireReceiver);

        if (drawToolLoader) drawToolLoader.Close();


        SetBundleLoadFailedErrorId(wwwError, string.Empty);
    }

    /// <summary>
    /// Checks run in order and later matches overwrite earlier ones: a message containing both
    /// "404" and "408" ends as errorTimeout; when nothing matches, the previous error id is kept.
    /// </summary>
    public virtual void SetBundleLoadFailedErrorId(string errorMessage, string errorId)
    {
        if (bundleLoadFailedDisplay != null) bundleLoadFailedDisplay.SetErrorMessage(errorMessage);


        if (string.IsNullOrEmpty(errorId))
        {
            if (errorMessage.Contains("403") || errorMessage.Contains("ForbiddenException")) bundleLoadFailedErrorId = "errorForbidden";
            if (errorMessage.Contains("404") || errorMessage.Contains("FileNotFoundException")) bundleLoadFailedErrorId = "errorNotFound";
            if (errorMessage.Contains("407")) bundleLoadFailedErrorId = "errorProxyAuthenticationRequired";
            if (errorMessage.Contains("408") || errorMessage.Contains("TimeoutException")) bundleLoadFailedErrorId = "errorTimeout";
            if (errorMessage.Contains("Could not resolve host") || errorMessage.Contains("Couldn't resolve host") || errorMessage.Contains("UnknownHostException")) bundleLoadFailedErrorId = "errorHostNotFound";
        }
        else
            bundleLoadFailedErrorId = errorId;

        if (errorMessage.Contains("NullReferenceException"))
            Debug.Log("---------------------- NullReferenceException ----------------------\nBundleId: " + sceneId + "\nError message:\n" + errorMessage + "\n--------------------------------------------------------------------");
        
        WriteLog("LoadFailedWWWError: " + errorMessage + " selected errorId: " + bundleLoadFailedErrorId);
    }

    /// <summary>
    /// Keeps the local flag and the external side's run state the same.
    /// </summary>
    public virtual void SetBundleRun(bool bundleRun)
    {
        this.bundleRun = bundleRun;
        externalCommunication.SetBundleRun(bundleRun);
    }

    public virtual void SetBundleIsLoading(bool bundleIsLoading)
    {
        externalCommunication.SetBundleIsLoading(bundleIsLoading);
    }

    /// <summary>
    /// True when playerMode is among the modes RenderPlayerModeGroup lists for the group.
    /// </summary>
    public virtual bool IsInModeGroup(RenderPlayerModeGroups group)
    {
        return ((IList)RenderPlayerModeGroup.GetModes(group)).Contains(playerMode);
    }

    public virtual bool IsExternalDataMode()
    {
        return (!forceInternalDataMode);
    }

    /// <summary>
    /// The tick count of this start is stored both here and in PlayerPrefs for the multi-instance
    /// check.
    /// </summary>
    public virtual void UpdateOpenTimeStamp()
    {
        openTimeStamp = DateTime.Now.Ticks.ToString();
        PlayerPrefs.SetString(APP_OPEN_TIMESTAMP, openTimeStamp);
    }

    /// <summary>
    /// Compares at most once per interval; while a change is seen, the interval start is not moved,
    /// so the comparison repeats every frame.
    /// </summary>
    public virtual void OpenTimeStampChangedHandle()
    {
        if ((Time.realtimeSinceStartup - galvoDexMultiAppTestDelta) > galvoDexMultiAppTestInSeconds)
        {
            if (IsOpenTimeStampChanged()) return;
            galvoDexMultiAppTestDelta = Time.realtimeSinceStartup;
        }
    }

    public virtual bool IsOpenTimeStampChanged()
    {
        return (PlayerPrefs.GetString(APP_OPEN_TIMESTAMP) != openTimeStamp);
    }

    public virtual bool IsProjectRun()
    {
        return (bundleRun);
    }

    public virtual void SetDrawToolLoaderVisible(bool _visible)
    {
        if (drawToolLoader)
        {
            if (_visible) drawToolLoader.DoSettingDrawMode(true, false);
            else drawToolLoader.Close();
        }
    }

    public virtual float GetWwwLoadTime()
    {
        return wwwLoadTime;
    }

    public virtual void SetWwwLoadTime(float _wwwLoadTime)
    {
        wwwLoadTime = _wwwLoadTime;
    }

    public virtual float GetBundleLoadTime()
    {
        return bundleLoadTime;
    }

    public virtual void SetBundleLoadTime(float _bundleLoadTime)
    {
        bundleLoadTime = _bundleLoadTime;
    }

    /// <summary>
    /// Losing focus saves the window settings; in TelriLia the focus state is sent as "true" or
    /// "false" in an OnActivate message.
    /// </summary>
    public virtual void OnApplicationFocus(bool focused)
    {
        if (!focused) SetResolutionSettingsBeforeClose();
        if (kGlobals.telrilia) k.events.DoSendJsonMsgToTelriLia("{\"OnActivate\":{\"activate\":\"" + focused.ToString().ToLower() + "\"}}");
    }

    /// <summary>
    /// Rebuilds the service's start-up list with a delay step inserted before each step targeting
    /// k.dbinitData and adds the delay to that step's wait queue: [A, D, B] becomes [A, Delay, D,
    /// B].
    /// </summary>
    public virtual void AddServiceInitDelayDummy()
    {
        if (k.service)
        {
            var newProcessData = new InitializationProcess[0];

            for (var i = 0; i < k.service.initializationProcessData.Length; i++)
            {
                if (k.service.initializationProcessData[i].target != k.dbinitData) newProcessData = kUtils.ArrayConcat(newProcessData, new InitializationProcess[] { k.service.initializationProcessData[i] });
                else
                {
                    serviceDelay = loadingProgress.gameObject.AddComponent<RenderPlayerServiceInitializationDelay>();
                    newProcessData = kUtils.ArrayConcat(newProcessData, new InitializationProcess[] { new InitializationProcess(serviceDelay, new kAsset[0], new kAsset[0]) });
                    newProcessData = kUtils.ArrayConcat(newProcessData, new InitializationProcess[] { k.service.initializationProcessData[i] });
                    k.service.initializationProcessData[i].waitQueue = kUtils.ArrayConcat(k.service.initializationProcessData[i].waitQueue, new kAsset[] { serviceDelay as kAsset });
                }
            }

            k.service.initializationProcessData = newProcessData;
        }
    }

    /// <summary>
    /// Ends the inserted delay, letting the waiting dbinit step continue, then destroys the
    /// component and forgets it.
    /// </summary>
    public virtual void EndServiceInitDelay()
    {
        if (serviceDelay)
        {
            serviceDelay.EndInitialization();
            DestroyImmediate(serviceDelay);
            serviceDelay = null;
        }
    }

    /// <summary>
    /// After one second, an Android GalvoDex player that still has no running or loading bundle
    /// falls back through ThereWasNoExternalOpen.
    /// </summary>
    public virtual IEnumerator GalvodexAndroidNoRunningReturnToWebsite(bool focused)
    {
        yield return new WaitForSeconds(1);

        if (focused)
            if (playerMode == RenderPlayerMode.GalvoDex_Android || playerMode == RenderPlayerMode.GalvoDex_Android_Chinese)
                if (!bundleRun && !loadingInProgress)
                    ThereWasNoExternalOpen();
    }

    /// <summary>
    /// Takes the third- and second-to-last path segments as main and sub category: "a/MAIN/SUB/id"
    /// gives MAIN and SUB; with fewer than three segments the previous values stay.
    /// </summary>
    public virtual void SetCurrentCategories(string url)
    {
        if (url.EndsWith("/")) url = url.Substring(0, url.Length - 2);
        string[] words = url.Split(new char[] { '/' });

        if (words.Length >= 3)
        {
            currentMainCategory = words[words.Length - 3];
            currentSubCategory = words[words.Length - 2];
        }
    }

    /// <summary>
    /// True when telrilia mode was switched on or the player mode is in the TelriLia group.
    /// </summary>
    public virtual bool GetTelriliaMode()
    {
        return (telriliaMode || IsInModeGroup(RenderPlayerModeGroups.TelriLia));
    }

    public virtual void SetTelriliaMode(bool _state)
    {
        telriliaMode = _state;
    }

    public virtual void SwitchToTelriliaMode()
    {
        SetTelriliaMode(true);
    }

    /// <summary>
    /// Only TelriLia_Android quits when sent to the background.
    /// </summary>
    public virtual void SentAppToBackGround()
    {
        if (playerMode == RenderPlayerMode.TelriLia_Android) Application.Quit();
    }

    /// <summary>
    /// Override files are checked from last to first, then serviceJson; the first non-empty skin
    /// wins, and null means none was found.
    /// </summary>
    public virtual string GetSkinTypeFromConfigFiles()
    {
        for (int i = dbInitOverrides.Length - 1; i >= 0; i--)
        {
            string skinType = ExtractSkinTypeFromJson(dbInitOverrides[i].text);
            if (!string.IsNullOrEmpty(skinType)) return skinType; 
        }
        string skinTypeFromServiceJson = ExtractSkinTypeFromJson(serviceJson.text);
        return string.IsNullOrEmpty(skinTypeFromServiceJson) ? null : skinTypeFromServiceJson;
    }

    /// <summary>
    /// Splits the text after "skin" at quotes: `"skin": "Flat", "x": 1` gives [": ", "Flat", ", ",
    /// "x", ": 1"], so "Flat" is returned; fewer than four parts, an empty value, or the key at
    /// index 0 give null.
    /// </summary>
    public virtual string ExtractSkinTypeFromJson(string json)
    {
        string skinFieldName = "\"skin\"";
        int ind = json.IndexOf(skinFieldName);
        string[] skins = null;
        if (ind > 0)
        {
            skins = json.Substring(ind + skinFieldName.Length).Split(new char[] { '\"' });
            if (skins.Length > 3 && skins[1] != "") return skins[1];
        }
        return null;
    }

    /// <summary>
    /// Only standalone GalvoDex modes with the forced resolution flag write the windowed 980 x 610
    /// settings.
    /// </summary>
    public virtual void SetResolutionSettingsBeforeClose()
    {
        if (playerMode == RenderPlayerMode.GalvoDex_Windows || playerMode == RenderPlayerMode.GalvoDex_Mac || playerMode == RenderPlayerMode.GalvoDex_Linux)
        {
            if (forceGalvoDexStandAloneOpenResolution)
            {
                PlayerPrefs.SetInt("Screenmanager Resolution Width", galvoDexStandAloneResWidth);
                PlayerPrefs.SetInt("Screenmanager Resolution Height", galvoDexStandAloneResHeight);
                PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", 0);
            }
        }
    }

    /// <summary>
    /// A sub-category counts as a tool when listed in toolCategoryIDs or when its lower-case form
    /// contains "tool": "msTools" and "powerTools" both qualify.
    /// </summary>
    public virtual bool IsBundleTool()
    {
        return (kUtils.IsStringInArray(currentSubCategory, toolCategoryIDs, false) || currentSubCategory.ToLower().IndexOf(toolCategoryIDPart) > -1);
    }

    /// <summary>
    /// Hides the 3D menu and related icons once the control object reports its externals set, and
    /// clears the flag so Update stops calling this.
    /// </summary>
    public virtual void TurnOffIconsInMenu3D()
    {
        if (IsBundleTool() && k.control)
            if (k.control.HasExternalsBeenSet())
            {
                WriteLog("TurnOffIconsInMenu3D");

                needMenu3DIconHack = false;
                k.control.SetMenu3DVisible(false, true);
                k.control.SetRelatedVisible(false, true);
                
            }
    }

    /// <summary>
    /// Non-custom containers get bundleId = id + type postfix (plus currentLang for narration
    /// bundles) and a URL of bundleUrl + sub-directory + platform directory + type directory + "/"
    /// + bundleId + extension; every container gets the session postfix and is marked set up.
    /// </summary>
    public virtual void SetupAssetBundleContainer(AssetBundleContainer container)
    {
        if (container.type != AssetBundleType.CustomSetup)
        {
            container.bundleId = container.id + AssetBundleTypeSubNames.GetFilePostFix(container.type);
            if (container.type == AssetBundleType.ProjectBundleNarr) container.bundleId += currentLang;
            container.bundleUrl = bundleUrl + kConstants.BUNDLE_SUB_DIR + platformDir + AssetBundleTypeSubNames.GetSubDir(container.type) + "/" + container.bundleId;
            container.bundleUrl += platformSpecificBundleExtension;
        }

        container.urlPostFix = urlSessionPostFix;
        container.setupDone = true;
    }

    /// <summary>
    /// Missing keys are stored as the base64 of an empty string; the settings are applied at once
    /// and are what BundleLoadFailedDisplay reads back for its one proxy retry.
    /// </summary>
    public virtual void SetRenderPlayerProxySettings(string _settings)
    {
        JsonData _dSettings = JsonMapper.ToObject(kJson.CleanJsonDataString(_settings));
        string _server = string.Empty;
        string _username = string.Empty;
        string _password = string.Empty;

        if (kJson.JsonContainsKey(_dSettings, "server")) _server = kJson.JsonToString(kJson.JsonGetData(_dSettings, "server"));
        if (kJson.JsonContainsKey(_dSettings, "username")) _username = kJson.JsonToString(kJson.JsonGetData(_dSettings, "username"));
        if (kJson.JsonContainsKey(_dSettings, "password")) _password = kJson.JsonToString(kJson.JsonGetData(_dSettings, "password"));


        PlayerPrefs.SetString(kConstants.PLAYERPREFS_PROXY_SERVER, kConverter.EncodeBase64(_server));
        PlayerPrefs.SetString(kConstants.PLAYERPREFS_PROXY_USERNAME, kConverter.EncodeBase64(_username));
        PlayerPrefs.SetString(kConstants.PLAYERPREFS_PROXY_PASSWORD, kConverter.EncodeBase64(_password));

        downloadManager.SetProxySettings(_server, _username, _password);
    }
}
