/*
 * Builds and runs the startup of a Unity scene service and then serves as its runtime hub. In
 * Awake it finds or adds components under named child objects, stores them in static fields,
 * mirrors them into k, creates helper objects and logs version and legacy-component warnings.
 * Start or an outside call then builds a dependency list of InitializationProcess entries, which
 * Update advances each frame until every target reports initialized. EndInitialization then queues
 * four control setup calls that UpdateFunctionQueue runs one per frame. The loader camera's change
 * or fade-out ends startup through DoReady, and the quit and messaging methods pick their path
 * from quitAction and telriLiaCommunicationMode.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using LitJson;

/// <summary>
/// Main initialization logic class for Service
/// </summary>
[AddComponentMenu("Teltatix Assets NG/Service/Main/Service")]
public class kService : kAsset {

	/// <summary>
	/// Name, version, date and optional note that LogVersionInfo joins into versionString and that
	/// GetVersionInfo reports.
	/// </summary>
	public static String ASSETS_NAME = "Main Assets NG";
	public static String ASSETS_VERSION = "1.1.51";
	public static String ASSETS_DATE = "2019-07-19";
	public static String ASSETS_NOTE = string.Empty;

	/// <summary>
	/// Serialized in the scene, but Initialize empties it whenever the data access mode is not
	/// NoData, and CreateInitializationProcessData only fills it while it is empty.
	/// </summary>
	public InitializationProcess[] initializationProcessData = new InitializationProcess[0];

	/// <summary>
	/// With any value other than Start, Unity's Start does nothing here, and Initialize has to be
	/// called from elsewhere.
	/// </summary>
	public ServiceStartAction startAction = ServiceStartAction.Start;
	/// <summary>
	/// Read by ApplicationQuitRequest; in the TelriLia_Android player mode it is overwritten with
	/// QuitImmediatelly on every request.
	/// </summary>
	public ServiceQuitAction quitAction = ServiceQuitAction.QuitImmediatelly;
	/// <summary>
	/// Chooses whether SendMsgToTelriLia passes a parameter array (ExternalService) or a JSON
	/// string (InternalService); Off makes both send methods do nothing.
	/// </summary>
	public TelriLiaCommunicationMode telriLiaCommunicationMode = TelriLiaCommunicationMode.ExternalService;

	/// <summary>
	/// This and the static references below are filled by CreateScriptReferences during Awake and
	/// copied into k by CreateQuickReferences. NonSerialized keeps Unity from saving them, and
	/// because they are static, a reference whose child object is missing keeps the value from any
	/// earlier assignment.
	/// </summary>
	[NonSerialized]
	public static kService self;

	[NonSerialized]
	public static kAnaglyph anaglyph;

	[NonSerialized]
	public static kAnimations animations;

	[NonSerialized]
	public static kAudioListener audioListener;

	[NonSerialized]
	public static kCameraManager cameraManager;

	[NonSerialized]
	public static CameraSensorInterface cameraSensorInterface;

	[NonSerialized]
	public static kConstants constants;

	[NonSerialized]
	public static kContrast contrast;

	[NonSerialized]
	public static kContrastBar contrastBar;

	[NonSerialized]
	public static kControl control;

	[NonSerialized]
	public static kControlBar controlBar;

	[NonSerialized]
	public static kControlButtons controlButtons;

	[NonSerialized]
	public static kControlIcons controlIcons;

	[NonSerialized]
	public static kConverter converter;

	[NonSerialized]
	public static kData data;

	[NonSerialized]
	public static ServiceData serviceData;

	[NonSerialized]
	public static DbInitData dbinitData;

	[NonSerialized]
	public static XMLData xmlData;

	[NonSerialized]
	public static ConfigData configData;

	[NonSerialized]
	public static LanguageData languageData;

	[NonSerialized]
	public static kDataSource dataSource;

	[NonSerialized]
	public static kDownloadManager downloadManager;

	[NonSerialized]
	public static kDragDrop dragDrop;

	[NonSerialized]
	public static kDrawTool drawTool;

	[NonSerialized]
	public static kEvents events;

	[NonSerialized]
	public static kExecuteInEditMode executeInEditMode;

	[NonSerialized]
	public static kExportPage exportPage;

	[NonSerialized]
	public static kExternal external;

	[NonSerialized]
	public static kFps fps;

	[NonSerialized]
	public static kFpsClickArrow fpsClickArrow;

	[NonSerialized]
	public static kGlobals globals;

	[NonSerialized]
	public static kGUIManager guiManager;

	[NonSerialized]
	public static JsonDataConverter jsonDataConverter;

	[NonSerialized]
	public static kHacks hacks;

	[NonSerialized]
	public static kHelpPage helpPage;

	[NonSerialized]
	public static kHTML html;

	[NonSerialized]
	public static kImageDrop imageDrop;

	[NonSerialized]
	public static kInfos infos;

	[NonSerialized]
	public static kInfoPage infoPage;

	[NonSerialized]
	public static kInput input;

	[NonSerialized]
	public static kJson json;

	[NonSerialized]
	public static LanguageElementConnections languageElementConnections;

	[NonSerialized]
	public static kLinks links;

	[NonSerialized]
	public static kLoader loader;

	[NonSerialized]
	public static kLog log;

	[NonSerialized]
	public static kLogMessages logMessages;

	[NonSerialized]
	public static kLogProjectData logProjectData;

	[NonSerialized]
	public static kLogUsers logUsers;

	[NonSerialized]
	public static TelriLiaJsonInspector telriLiaJsonInspector;

	[NonSerialized]
	public static GalvoDexSceneAccessManager galvoDexSceneAccessManager;

	[NonSerialized]
	public static kMenuButton menuButton;

	[NonSerialized]
	public static kMenuButtonBar menuButtonBar;

	[NonSerialized]
	public static kObjects objects;

	[NonSerialized]
	public static kPageManager pageManager;

	[NonSerialized]
	public static kPerformance performance;

	[NonSerialized]
	public static kPlatform platform;

	[NonSerialized]
	public static kPopupMenu popupMenu;

	[NonSerialized]
	public static kRelatedPage relatedPage;

	[NonSerialized]
	public static kRender render;

	[NonSerialized]
	public static kScenes scenes;

	[NonSerialized]
	public static kScreen screen;

	[NonSerialized]
	public static kScreenshotTool screenshotTool;

	/// <summary>
	/// Set by LogVersionInfo during Awake.
	/// </summary>
	[NonSerialized]
	public static string versionString = string.Empty;

	[NonSerialized]
	public static kSettingsPage settingsPage;

	[NonSerialized]
	public static kSiteLock siteLock;

	[NonSerialized]
	public static kSkinManager skinManager;

	[NonSerialized]
	public static kSounds sounds;

	[NonSerialized]
	public static kSubmenu submenu;

	[NonSerialized]
	public static kSystemInfo systemInfo;

	[NonSerialized]
	public static kTemporary temporary;

	[NonSerialized]
	public static kTestMode testMode;

	[NonSerialized]
	public static kTextToSpeech textToSpeech;

	[NonSerialized]
	public static kTransition transition;

	[NonSerialized]
	public static kTextGame textGame;

	[NonSerialized]
	public static kTextGameWindow textGameWindow;

	[NonSerialized]
	public static kTextHint textHint;

	[NonSerialized]
	public static kTextManager textManager;

	[NonSerialized]
	public static kThumbnail thumbnail;

	[NonSerialized]
	public static kToolBar toolBar;

	[NonSerialized]
	public static kToolButtons toolButtons;

	[NonSerialized]
	public static kUtils utils;

	[NonSerialized]
	public static kVersionInfo versionInfo;

	[NonSerialized]
	public static kVirtualJoystick virtualJoystick;

	[NonSerialized]
	public static kVR vr;

	[NonSerialized]
	public static kWatermark watermark;

	[NonSerialized]
	public static kWindowDialogManager windowDialogManager;

	[NonSerialized]
	public static WindowExerciseExport windowExerciseExport;

	[NonSerialized]
	public static kWindowManager windowManager;

	[NonSerialized]
	public static kXML xml;

	[NonSerialized]
	public static kZoom zoom;

	[NonSerialized]
	public static kZoomBar zoomBar;

	[NonSerialized]
	public static GameObject service;

	/// <summary>
	/// Read by ApplicationQuitRequest to offer a return to the 3D menu scene instead of a plain
	/// quit dialog.
	/// </summary>
	[NonSerialized]
	public static bool fromMenu3D;

	/// <summary>
	/// When assigned, Initialize calls its OnRequestForExternalInit instead of building the process
	/// list and calling DoInitialize itself.
	/// </summary>
	public InternalService internalService;


	/// <summary>
	/// Moves from Start in Awake through PreSetup and then Data, Texts or PostSetup in
	/// DoInitialize, reaches Done in EndInitialization, and becomes Error on a data load error or
	/// timeout.
	/// </summary>
	InitState initState = InitState.None;

	/// <summary>
	/// Camera that was active before InitializeLoader switched to the loader camera;
	/// FadeOutLoaderCamera switches back to this index.
	/// </summary>
	int originalCameraIndex;

	kCameraControl originalCamera;

	/// <summary>
	/// Index the loader reports for its camera; -1 means the loader has none and the camera is left
	/// unchanged.
	/// </summary>
	int loaderCameraIndex;

	/// <summary>
	/// Calls run by UpdateFunctionQueue, oldest first, one per frame.
	/// </summary>
	ICallable[] functionQueue = new ICallable[0];

	/// <summary>
	/// Scratch array that UpdateFunctionQueue rebuilds from everything after the call it has just
	/// run.
	/// </summary>
	ICallable[] remainingFunctions;

	bool usingOnGUI = true;

	/// <summary>
	/// Found by name in Awake; when absent, HasRenderPlayer returns false and
	/// SendMessageToRenderPlayer does nothing.
	/// </summary>
	GameObject renderPlayerLauncher;

	/// <summary>
	/// A kDownloadManager found anywhere in the scene during Awake; when present,
	/// CreateScriptReferences uses it instead of finding or adding one on the utils object.
	/// </summary>
	kDownloadManager downloadManagerComponent;

	/// <summary>
	/// Wraps a parameterless Action so that it can be stored in the ICallable function queue; Call
	/// ignores its arguments and always returns null.
	/// </summary>
	class CallableAction : ICallable {
		Action action;

		public CallableAction( Action _action ) {
			action = _action;
		}

		public object Call( object[] args ) {
			action();
			return null;
		}
	}

	public override bool UsingOnGUI() {
		return usingOnGUI;
	}

	public override void SetUsingOnGUI( bool _state ) {
		usingOnGUI = _state;
	}

	public override bool HasRenderPlayer() {
		return ( renderPlayerLauncher != null );
	}

	public override GameObject GetRenderPlayerObject() {
		return renderPlayerLauncher;
	}

	/// <summary>
	/// DontRequireReceiver keeps a missing method on the render player from raising an error. A
	/// non-empty parameter array goes to SendMessage as its single argument; a null or empty one
	/// sends the message with no argument.
	/// </summary>
	public override void SendMessageToRenderPlayer( string functionName, object[] functionParams ) {
		if ( renderPlayerLauncher ) {
			if ( functionParams != null && functionParams.Length > 0 ) renderPlayerLauncher.SendMessage( functionName, functionParams, SendMessageOptions.DontRequireReceiver );
			else renderPlayerLauncher.SendMessage( functionName, SendMessageOptions.DontRequireReceiver );
		}
	}
	public override void SendMessageToRenderPlayer( string functionName ) {
		SendMessageToRenderPlayer( functionName, null );
	}

	/// <summary>
	/// The order matters. downloadManagerComponent must be found before CreateScriptReferences
	/// reads it. The coroutine runs synchronously up to its first yield, so every static reference,
	/// drawTool included, is set before CreateQuickReferences copies them into k. CreateObjects
	/// uses those k references, and the log, dataSource, testMode and events calls below need the
	/// statics too.
	/// </summary>
	public override void Awake() {
		kExternal.files.Clear();
		downloadManagerComponent = ( kDownloadManager ) FindObjectOfType( typeof( kDownloadManager ) );
		renderPlayerLauncher = GameObject.Find( "RENDERPLAYER_MANAGER" );
		initState = InitState.Start;

		kGlobals.sceneStarted = false;
		kGlobals.sceneStartedWithErrors = false;

		service = gameObject;

		StartCoroutine_Auto( CreateScriptReferences() );
		CreateQuickReferences();

		CreateObjects();

		log.RegisterLogCallback();

		// With DataAccessMode.NoData the scene starts with no external data, and Initialize goes
		// straight to DoReady.
		kGlobals.runsWithoutExternalData = ( dataSource.accessMode == DataAccessMode.NoData );
		// Test mode always starts disabled outside the editor; DoTestMode can still toggle it with
		// its key combination.
		if ( !Application.isEditor ) testMode.enabled = false;

		LogVersionInfo();
		CheckOldies();

		// The warning and event are raised only while no project has started yet, so a later scene
		// with no data raises neither again.
		if ( !kGlobals.projectStarted && kGlobals.runsWithoutExternalData ) {
			RenderSharp.Debug.LogWarning( kLogMessages.WRN_RUNS_WITHOUT_EXTERNAL_DATA, this );
			events.DoRunsWithoutExternalData();
		}
	}

	public override void Start() {
		if ( startAction == ServiceStartAction.Start ) {
			Initialize();
		}
	}

	/// <summary>
	/// NoData goes straight to DoReady. Otherwise the process list is cleared and the loader camera
	/// shown. Off web builds, in the editor or with Internal access, startup goes on here, either
	/// through internalService or by building the process list and calling DoInitialize. A web
	/// build with other access modes raises the request-for-external-init event instead and waits
	/// for ExternalInitialize.
	/// </summary>
	public override void Initialize () {
		base.Initialize();

		if ( dataSource.accessMode != DataAccessMode.NoData ) {
			initializationProcessData = new InitializationProcess[0];

			InitializeLoader();

			if ( !kPlatform.IsWebPlatform() || kPlatform.IsEditor() || dataSource.accessMode == DataAccessMode.Internal ) {
				if ( internalService ) internalService.OnRequestForExternalInit();
				else {
					CreateInitializationProcessData();
					DoInitialize();
					events.DoInitStart();
				}
			}
			else events.DoRequestForExternalInit();
		}
		else DoReady();
	}

	/// <summary>
	/// Passes zero as the delay, so the coroutine never yields and the list is complete when this
	/// call returns.
	/// </summary>
	public override void CreateInitializationProcessData() {
		StartCoroutine_Auto( CreateInitializationProcessData( 0 ) );
	}

	/// <summary>
	/// Each entry pairs a target with the assets it depends on, and Update drives them in list
	/// order. Example chain: serviceData and configData have no dependencies, dbinitData waits for
	/// serviceData, languageData and skinManager wait for dbinitData, textManager waits for both,
	/// and the pages wait for pageManager as well. Nothing is added when the list already has
	/// entries, so a second call after SetServicePath does not duplicate them.
	/// </summary>
	public override IEnumerator CreateInitializationProcessData( float delay ) {
		if ( delay > 0 ) yield return new WaitForSeconds( delay );

		if ( initializationProcessData.Length == 0 ) {
			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( serviceData, new kAsset[0], new kAsset[0] ) } );
			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( configData, new kAsset[0], new kAsset[0] ) } );

			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( dbinitData, new ServiceData[] { serviceData }, new kAsset[0] ) } );
			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( languageData, new DbInitData[] { dbinitData }, new kAsset[0] ) } );
			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( skinManager, new DbInitData[] { dbinitData }, new kAsset[0] ) } );
			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( links, new DbInitData[] { dbinitData }, new kAsset[0] ) } );

			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( textManager, new kAsset[] { languageData, skinManager }, new kAsset[0] ) } );

			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( guiManager, new kAsset[] { dbinitData, languageData, skinManager }, new kAsset[0] ) } );

			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( toolBar, new kAsset[] { dbinitData, skinManager }, new kAsset[0] ) } );
			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( controlBar, new kAsset[] { languageData, skinManager, toolBar }, new kAsset[0] ) } );
			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( popupMenu, new kAsset[] { languageData, skinManager }, new kAsset[0] ) } );

			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( menuButtonBar, new kAsset[] { languageData, skinManager }, new kAsset[0] ) } );

			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( watermark, new kSkinManager[] { skinManager }, new kAsset[0] ) } );
			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( contrastBar, new kSkinManager[] { skinManager }, new kAsset[0] ) } );
			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( zoomBar, new kSkinManager[] { skinManager }, new kAsset[0] ) } );

			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( pageManager, new kAsset[] { languageData, skinManager }, new kAsset[0] ) } );
			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( helpPage, new kAsset[] { languageData, skinManager, pageManager }, new kAsset[0] ) } );
			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( infoPage, new kAsset[] { languageData, skinManager, pageManager }, new kAsset[0] ) } );
			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( relatedPage, new kAsset[] { languageData, skinManager, pageManager }, new kAsset[0] ) } );
			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( settingsPage, new kAsset[] { languageData, skinManager, pageManager }, new kAsset[0] ) } );
			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( exportPage, new kAsset[] { languageData, skinManager, pageManager }, new kAsset[0] ) } );

			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( windowManager, new kAsset[] { languageData, skinManager }, new kAsset[0] ) } );
			initializationProcessData = ( InitializationProcess[] ) RuntimeServices.AddArrays( typeof( InitializationProcess ), initializationProcessData, new InitializationProcess[] { new InitializationProcess( windowDialogManager, new kWindowManager[] { windowManager }, new kAsset[0] ) } );
		}
	}

	/// <summary>
	/// While the process list is non-empty and initState is below Done, every entry is updated each
	/// frame. Once each target other than this service reports IsInitialized, EndInitialization
	/// sets Done, which stops the loop. Test mode keys and the function queue are handled every
	/// frame regardless.
	/// </summary>
	public override void Update () {
		bool wait = false;

		if ( initializationProcessData.Length > 0 ) {
			if ( initState < InitState.Done ) {
				bool processesInitialized = true;

				for ( int n = 0, nMax = initializationProcessData.Length; n < nMax; n++ ) {
					// Each entry receives the negation of the value the previous entry's Update
					// returned, and the first entry receives true.
					wait = initializationProcessData[n].Update( !wait );
					// Entries whose target is this service are left out of the completion check.
					if ( initializationProcessData[n].target != this && !initializationProcessData[n].target.IsInitialized() ) processesInitialized = false;
				}

				if ( processesInitialized ) EndInitialization();
			}
		}

		DoTestMode();
		UpdateFunctionQueue();
	}

	public override void FadeOutLoaderCamera() {
		StartCoroutine_Auto( FadeOutLoaderCamera( 0 ) );
	}

	/// <summary>
	/// Runs only while the loader camera is current and the camera manager is neither fading nor
	/// flying. With a screenshot fade it waits for the end of the frame, renders the loader camera,
	/// and reads a screen-sized RGB24 texture with mipmaps into the camera's fadingTexture. It
	/// restores the active render texture and switches back to the original camera with a texture
	/// fade. Without it the switch uses a solid colour fade.
	/// </summary>
	public override IEnumerator FadeOutLoaderCamera( float delay ) {
		if ( delay > 0 ) yield return new WaitForSeconds( delay );

		if ( loaderCameraIndex == k.cameraManager.cameraIndex && !k.cameraManager.IsFading() && !k.cameraManager.IsFlying() ) {
			if ( k.cameraManager.GetLoaderCameraScreenshotFade() ) {
				yield return new WaitForEndOfFrame();

				kCameraControl loaderCamera = k.cameraManager.GetCurrentCamera();

				// The previous active render texture is saved so it can be restored after
				// ReadPixels.
				RenderTexture rendText = RenderTexture.active;
				RenderTexture.active = loaderCamera.GetComponent<Camera>().targetTexture;
				loaderCamera.GetComponent<Camera>().Render();
				Texture2D tex = new Texture2D( Screen.width, Screen.height, TextureFormat.RGB24, true );
				tex.ReadPixels( new Rect( 0, 0, Screen.width, Screen.height ), 0, 0, true );
				tex.Apply();
				RenderTexture.active = rendText;

				loaderCamera.fadingTexture = tex;

				FadingMethod fadingMethod = FadingMethod.CameraView;
				fadingMethod = FadingMethod.Texture;

				cameraManager.Switch( originalCameraIndex, fadingMethod );
			}
			else {
				cameraManager.Switch( originalCameraIndex, FadingMethod.SolidColor );
			}
		}
	}

	public override InitState GetInitState() {
		return initState;
	}

	public override VersionInfoStruct GetVersionInfo() {
		return new VersionInfoStruct( kService.ASSETS_VERSION );
	}

	public override kCameraControl GetOriginalCamera() {
		return originalCamera;
	}

	/// <summary>
	/// An empty string keeps whatever dbinit data the data source already has, and only a non-empty
	/// one replaces it. Both cases then go on to DoInitialize and the init-start event.
	/// </summary>
	public override void ExternalInitialize( string jsonString ) {
		if ( !kUtils.StringEmpty( jsonString ) ) {
			dataSource.SetPassedDbinitString( jsonString );
		}

		DoInitialize();
		events.DoInitStart();
	}

	public override void OnRequestForSkinResize( float skinSize ) {
		k.skinManager.ResizeSkin( skinSize );
	}

	/// <summary>
	/// An empty path changes nothing. In the editor the modified directory is the relative path
	/// passed through AddUpperDirToPath with a count of 2. The process list is then rebuilt only if
	/// it is still empty.
	/// </summary>
	public override void SetServicePath( string servicePath ) {
		if ( servicePath != string.Empty ) {
			kConstants.DIRECTORY_SERVICE_RELATIVE = servicePath;
			kConstants.DIRECTORY_SERVICE_MODIFIED = kConstants.DIRECTORY_SERVICE_RELATIVE;
			if ( kPlatform.IsEditor() ) kConstants.DIRECTORY_SERVICE_MODIFIED = k.dataSource.AddUpperDirToPath( kConstants.DIRECTORY_SERVICE_RELATIVE, 2 );

			CreateInitializationProcessData();
		}
	}

	public override void SetBrowser( string _browser ) {
		k.testMode.SetBrowser( _browser );
	}

	/// <summary>
	/// Any non-zero state turns full screen on and zero turns it off.
	/// </summary>
	public override void OnRequestForFullScreen( int state ) {
		bool _state = state != 0;
		k.control.SetFullScreen( _state );
		k.events.DoFullScreen( _state, false );
	}

	/// <summary>
	/// Replaces the camera that FadeOutLoaderCamera returns to; newIndex must be a valid index into
	/// cameraManager.cameras.
	/// </summary>
	public override void OverrideOriginalCamera( int newIndex ) {
		originalCameraIndex = newIndex;
		originalCamera = k.cameraManager.cameras[newIndex];
	}

	/// <summary>
	/// Each group is read from a child found by a kConstants name, and a missing child skips its
	/// whole group. Some components are added when absent so that later code can rely on them;
	/// kSystemInfo and WindowExerciseExport are added disabled. Everything before the first yield
	/// runs synchronously inside Awake, so only the draw tool setup is deferred.
	/// </summary>
	public override IEnumerator CreateScriptReferences() {
		int i;


		self = this;
		control = ( kControl ) gameObject.GetComponent( typeof( kControl ) );
		versionInfo = ( kVersionInfo ) gameObject.GetComponent( typeof( kVersionInfo ) );

		Transform cameraObject = transform.Find( kConstants.MAIN_CAMERA );
		if ( cameraObject ) {
			anaglyph = ( kAnaglyph ) cameraObject.GetComponent( typeof( kAnaglyph ) );
			cameraManager = ( kCameraManager ) cameraObject.GetComponent( typeof( kCameraManager ) );
			contrast = ( kContrast ) cameraObject.GetComponent( typeof( kContrast ) );
			menuButton = ( kMenuButton ) cameraObject.GetComponent( typeof( kMenuButton ) );
			zoom = ( kZoom ) cameraObject.GetComponent( typeof( kZoom ) );
			vr = ( kVR ) cameraObject.GetComponent( typeof( kVR ) );
			// kVR and CameraSensorInterface are added to the camera object when absent, so both
			// references are set whenever that child exists.
			if ( vr == null ) vr = ( kVR ) cameraObject.gameObject.AddComponent( typeof( kVR ) );
			cameraSensorInterface = ( CameraSensorInterface ) cameraObject.GetComponent( typeof( CameraSensorInterface ) );
			if ( cameraSensorInterface == null ) cameraSensorInterface = ( CameraSensorInterface ) cameraObject.gameObject.AddComponent( typeof( CameraSensorInterface ) );
		}

		Transform dataObject = transform.Find( kConstants.MAIN_DATA );
		if ( dataObject ) {
			data = ( kData ) dataObject.gameObject.GetComponent( typeof( kData ) );
			dataSource = ( kDataSource ) dataObject.gameObject.GetComponent( typeof( kDataSource ) );
			serviceData = ( ServiceData ) dataObject.gameObject.GetComponent( typeof( ServiceData ) );
			if ( !serviceData ) serviceData = ( ServiceData ) dataObject.gameObject.AddComponent( typeof( ServiceData ) );
			dbinitData = ( DbInitData ) dataObject.gameObject.GetComponent( typeof( DbInitData ) );
			if ( !dbinitData ) dbinitData = ( DbInitData ) dataObject.gameObject.AddComponent( typeof( DbInitData ) );
			xmlData = ( XMLData ) dataObject.gameObject.GetComponent( typeof( XMLData ) );
			if ( !xmlData ) xmlData = ( XMLData ) dataObject.gameObject.AddComponent( typeof( XMLData ) ); 
			configData = ( ConfigData ) dataObject.gameObject.GetComponent( typeof( ConfigData ) );
			if ( !configData ) configData = ( ConfigData ) dataObject.gameObject.AddComponent( typeof( ConfigData ) );
			languageData = ( LanguageData ) dataObject.gameObject.GetComponent( typeof( LanguageData ) );
			if ( !languageData ) languageData = ( LanguageData ) dataObject.gameObject.AddComponent( typeof( LanguageData ) );
		}

		Transform deprecatedObject = transform.Find( kConstants.MAIN_DEPRECATED );
		if ( deprecatedObject ) {
			animations = ( kAnimations ) deprecatedObject.GetComponent( typeof( kAnimations ) );
			objects = ( kObjects ) deprecatedObject.GetComponent( typeof( kObjects ) );
			render = ( kRender ) deprecatedObject.GetComponent( typeof( kRender ) );
			sounds = ( kSounds ) deprecatedObject.GetComponent( typeof( kSounds ) );
		}

		Transform guiObject = transform.Find( kConstants.MAIN_GUI );
		if ( guiObject ) {
			contrastBar = ( kContrastBar ) guiObject.GetComponent( typeof( kContrastBar ) );
			controlBar = ( kControlBar ) guiObject.GetComponent( typeof( kControlBar ) );
			controlButtons = ( kControlButtons ) guiObject.GetComponent( typeof( kControlButtons ) );
			controlIcons = ( kControlIcons ) guiObject.GetComponent( typeof( kControlIcons ) );

			// Extra kExportPage components are destroyed immediately and only the first is kept,
			// so the GetComponent call below returns it.
			Component[] exportPages = guiObject.GetComponents( typeof( kExportPage ) );
			if ( exportPages.Length > 1 ) {
				for ( i = 1; i < exportPages.Length; i++ ) DestroyImmediate( exportPages[i] );
			}
			exportPage = ( kExportPage ) guiObject.GetComponent( typeof( kExportPage ) );
			if ( exportPage == null ) exportPage = ( kExportPage ) guiObject.gameObject.AddComponent( typeof( kExportPage ) );

			guiManager = ( kGUIManager ) guiObject.GetComponent( typeof( kGUIManager ) );
			helpPage = ( kHelpPage ) guiObject.GetComponent( typeof( kHelpPage ) );
			infos = ( kInfos ) guiObject.GetComponent( typeof( kInfos ) );
			infoPage = ( kInfoPage ) guiObject.GetComponent( typeof( kInfoPage ) );
			menuButtonBar = ( kMenuButtonBar ) guiObject.GetComponent( typeof( kMenuButtonBar ) );
			pageManager = ( kPageManager ) guiObject.GetComponent( typeof( kPageManager ) );
			popupMenu = ( kPopupMenu ) guiObject.GetComponent( typeof( kPopupMenu ) );
			relatedPage = ( kRelatedPage ) guiObject.GetComponent( typeof( kRelatedPage ) );
			settingsPage = ( kSettingsPage ) guiObject.GetComponent( typeof( kSettingsPage ) );
			skinManager = ( kSkinManager ) guiObject.GetComponent( typeof( kSkinManager ) );
			submenu = ( kSubmenu ) guiObject.GetComponent( typeof( kSubmenu ) );
			textHint = ( kTextHint ) guiObject.GetComponent( typeof( kTextHint ) );
			textGameWindow = ( kTextGameWindow ) guiObject.GetComponent( typeof( kTextGameWindow ) );
			thumbnail = ( kThumbnail ) guiObject.GetComponent( typeof( kThumbnail ) );
			toolBar = ( kToolBar ) guiObject.GetComponent( typeof( kToolBar ) );
			toolButtons = ( kToolButtons ) guiObject.GetComponent( typeof( kToolButtons ) );
			watermark = ( kWatermark ) guiObject.GetComponent( typeof( kWatermark ) );
			windowDialogManager = ( kWindowDialogManager ) guiObject.GetComponent( typeof( kWindowDialogManager ) );
			if ( !windowDialogManager ) windowDialogManager = ( kWindowDialogManager ) guiObject.gameObject.AddComponent( typeof( kWindowDialogManager ) );
			windowExerciseExport = ( WindowExerciseExport ) guiObject.GetComponent( typeof( WindowExerciseExport ) );
			if ( windowExerciseExport == null ) {
				windowExerciseExport = ( WindowExerciseExport )guiObject.gameObject.AddComponent( typeof( WindowExerciseExport ) );
				windowExerciseExport.enabled = false;
			}
			windowManager = ( kWindowManager ) guiObject.GetComponent( typeof( kWindowManager ) );
			zoomBar = ( kZoomBar ) guiObject.GetComponent( typeof( kZoomBar ) );
		}

		Transform logObject = transform.Find( kConstants.MAIN_LOG );
		if ( logObject ) {
			log = ( kLog ) logObject.GetComponent( typeof( kLog ) );
			logProjectData = ( kLogProjectData ) logObject.GetComponent( typeof( kLogProjectData ) );
			logUsers = ( kLogUsers ) logObject.GetComponent( typeof( kLogUsers ) );
		}

		Transform objectsObject = transform.Find( kConstants.MAIN_OBJECTS );
		if ( objectsObject ) {
			fpsClickArrow = ( kFpsClickArrow ) objectsObject.GetComponent( typeof( kFpsClickArrow ) );
			loader = ( kLoader ) objectsObject.GetComponent( typeof( kLoader ) );
			temporary = ( kTemporary ) objectsObject.GetComponent( typeof( kTemporary ) );
			virtualJoystick = ( kVirtualJoystick ) objectsObject.GetComponent( typeof( kVirtualJoystick ) );
		}

		Transform staticObject = transform.Find( kConstants.MAIN_STATIC );
		if ( staticObject ) {
			constants = ( kConstants ) staticObject.GetComponent( typeof( kConstants ) );
			globals = ( kGlobals ) staticObject.GetComponent( typeof( kGlobals ) );
			logMessages = ( kLogMessages ) staticObject.GetComponent( typeof( kLogMessages ) );
		}

		Transform systemObject = transform.Find( kConstants.MAIN_SYSTEM );
		if ( systemObject ) {
			audioListener = ( kAudioListener ) systemObject.GetComponent( typeof( kAudioListener ) );
			dragDrop = ( kDragDrop ) systemObject.GetComponent( typeof( kDragDrop ) );
			events = ( kEvents ) systemObject.GetComponent( typeof( kEvents ) );
			hacks = ( kHacks ) systemObject.GetComponent( typeof( kHacks ) );
			imageDrop = ( kImageDrop ) systemObject.GetComponent( typeof( kImageDrop ) );
			if ( !imageDrop ) imageDrop = ( kImageDrop ) systemObject.gameObject.AddComponent( typeof( kImageDrop ) );
			input = ( kInput ) systemObject.GetComponent( typeof( kInput ) );
			links = ( kLinks ) systemObject.GetComponent( typeof( kLinks ) );
			if ( !links ) links = ( kLinks ) systemObject.gameObject.AddComponent( typeof( kLinks ) );
			performance = ( kPerformance ) systemObject.GetComponent( typeof( kPerformance ) );
			platform = ( kPlatform ) systemObject.GetComponent( typeof( kPlatform ) );
			scenes = ( kScenes ) systemObject.GetComponent( typeof( kScenes ) );
			screen = ( kScreen ) systemObject.GetComponent( typeof( kScreen ) );
			screenshotTool = ( kScreenshotTool ) systemObject.GetComponent( typeof( kScreenshotTool ) );
			if ( !screenshotTool ) screenshotTool = ( kScreenshotTool ) systemObject.gameObject.AddComponent( typeof( kScreenshotTool ) );
			siteLock = ( kSiteLock ) systemObject.GetComponent( typeof( kSiteLock ) );
			if ( !siteLock ) siteLock = ( kSiteLock ) systemObject.gameObject.AddComponent( typeof( kSiteLock ) );
			textGame = ( kTextGame ) systemObject.GetComponent( typeof( kTextGame ) );
			textManager = ( kTextManager ) systemObject.GetComponent( typeof( kTextManager ) );
			textToSpeech = ( kTextToSpeech ) systemObject.GetComponent( typeof( kTextToSpeech ) );
			if ( !textToSpeech ) textToSpeech = ( kTextToSpeech ) systemObject.gameObject.AddComponent( typeof( kTextToSpeech ) );
			transition = ( kTransition ) systemObject.GetComponent( typeof( kTransition ) );
		}

		Transform utilsObject = transform.Find( kConstants.MAIN_UTILS );
		if ( utilsObject ) {
			converter = ( kConverter ) utilsObject.GetComponent( typeof( kConverter ) );
			// A download manager found elsewhere in the scene takes priority; only without one is
			// the utils object searched and, if needed, given a new component.
			if ( downloadManagerComponent == null ) {
				downloadManager = ( kDownloadManager ) utilsObject.GetComponent( typeof( kDownloadManager ) );
				if ( !downloadManager ) downloadManager = ( kDownloadManager ) utilsObject.gameObject.AddComponent( typeof( kDownloadManager ) );
			}
			else downloadManager = downloadManagerComponent;
			executeInEditMode = ( kExecuteInEditMode ) utilsObject.GetComponent( typeof( kExecuteInEditMode ) );
			external = ( kExternal ) utilsObject.GetComponent( typeof( kExternal ) );
			fps = ( kFps ) utilsObject.GetComponent( typeof( kFps ) );
			html = ( kHTML ) utilsObject.GetComponent( typeof( kHTML ) );
			json = ( kJson ) utilsObject.GetComponent( typeof( kJson ) );
			jsonDataConverter = ( JsonDataConverter ) utilsObject.GetComponent( typeof( JsonDataConverter ) );
			if ( !jsonDataConverter ) jsonDataConverter = ( JsonDataConverter ) utilsObject.gameObject.AddComponent( typeof( JsonDataConverter ) );
			telriLiaJsonInspector = ( TelriLiaJsonInspector ) utilsObject.GetComponent( typeof( TelriLiaJsonInspector ) );
			if ( !telriLiaJsonInspector ) telriLiaJsonInspector = ( TelriLiaJsonInspector ) utilsObject.gameObject.AddComponent( typeof ( TelriLiaJsonInspector ) );
			galvoDexSceneAccessManager = ( GalvoDexSceneAccessManager ) utilsObject.GetComponent( typeof ( GalvoDexSceneAccessManager ) );
			if ( !galvoDexSceneAccessManager ) galvoDexSceneAccessManager = ( GalvoDexSceneAccessManager ) utilsObject.gameObject.AddComponent( typeof ( GalvoDexSceneAccessManager ) );
			languageElementConnections = ( LanguageElementConnections ) utilsObject.GetComponent( typeof( LanguageElementConnections ) );
			if ( !languageElementConnections ) languageElementConnections = ( LanguageElementConnections ) utilsObject.gameObject.AddComponent( typeof( LanguageElementConnections ) );
			systemInfo = ( kSystemInfo ) utilsObject.GetComponent( typeof( kSystemInfo ) );
			if ( !systemInfo ) {
				systemInfo = ( kSystemInfo ) utilsObject.gameObject.AddComponent( typeof( kSystemInfo ) );
				systemInfo.enabled = false;
			}
			testMode = ( kTestMode ) utilsObject.GetComponent( typeof( kTestMode ) );
			utils = ( kUtils ) utilsObject.GetComponent( typeof( kUtils ) );
			xml = ( kXML ) utilsObject.GetComponent( typeof( kXML ) );
		}

		// Only in play mode. An exception from loading or instantiating the DrawTool prefab is
		// caught and leaves drawTool as it was. After the end of the frame the tool gets a red
		// brush and screenshot mode.
		if ( Application.isPlaying ) {
			try {
				drawTool = ( kDrawTool ) ( ( GameObject ) Instantiate ( ( GameObject ) Resources.Load( "Prefabs/Draw Tool/DrawTool", typeof( GameObject ) ) ) ).GetComponent( typeof( kDrawTool ) );
			} catch ( System.Exception ) {
			}

			if ( drawTool != null ) {
				yield return new WaitForEndOfFrame();

				drawTool.SetBrushColor( Color.red );
				drawTool.UseScreenshot();
			}
		}
	}

	/// <summary>
	/// Copies each static reference into k so other code can reach it. k.service is this instance,
	/// which the TelriLia send methods read through k.
	/// </summary>
	public override void CreateQuickReferences() {
		k.anaglyph = anaglyph;
		k.animations = animations;
		k.audioListener = audioListener;
		k.cameraManager = cameraManager;
		k.cameraSensorInterface = cameraSensorInterface;
		k.constants = constants;
		k.contrast = contrast;
		k.contrastBar = contrastBar;
		k.control = control;
		k.controlBar = controlBar;
		k.controlButtons = controlButtons;
		k.controlIcons = controlIcons;
		k.converter = converter;
		k.data = data;
		k.dataSource = dataSource;
		k.downloadManager = RenderPlayer.downloadManager;
		k.serviceData = serviceData;
		k.dbinitData = dbinitData;
		k.xmlData = xmlData;
		k.configData = configData;
		k.languageData = languageData;
		k.dragDrop = dragDrop;
		k.drawTool = drawTool;
		k.events = events;
		k.executeInEditMode = executeInEditMode;
		k.exportPage = exportPage;
		k.external = external;
		k.fps = fps;
		k.fpsClickArrow = fpsClickArrow;
		k.globals = globals;
		k.guiManager = guiManager;
		k.hacks = hacks;
		k.helpPage = helpPage;
		k.html = html;
		k.imageDrop = imageDrop;
		k.infos = infos;
		k.infoPage = infoPage;
		k.input = input;
		k.json = json;
		k.jsonDataConverter = jsonDataConverter;
		k.languageElementConnections = languageElementConnections;
		k.links = links;
		k.loader = loader;
		k.log = log;
		k.logMessages = logMessages;
		k.logProjectData = logProjectData; 
		k.logUsers = logUsers;
		k.menuButton = menuButton;
		k.menuButtonBar = menuButtonBar;
		k.telriLiaJsonInspector = telriLiaJsonInspector;
		k.galvoDexSceneAccessManager = galvoDexSceneAccessManager;
		k.objects = objects;
		k.pageManager = pageManager;
		k.performance = performance;
		k.platform = platform;
		k.popupMenu = popupMenu;
		k.relatedPage = relatedPage;
		k.render = render;
		k.scenes = scenes;
		k.screen = screen;
		k.screenshotTool = screenshotTool;
		k.self = self;
		k.settingsPage = settingsPage;
		k.service = this;
		k.siteLock = siteLock;
		k.skinManager = skinManager;
		k.sounds = sounds;
		k.submenu = submenu;
		k.systemInfo = systemInfo;
		k.temporary = temporary;
		k.testMode = testMode;
		k.textToSpeech = textToSpeech;
		k.textGame = textGame;
		k.textGameWindow = textGameWindow;
		k.textHint = textHint;
		k.textManager = textManager;
		k.thumbnail = thumbnail;
		k.toolBar = toolBar;
		k.toolButtons = toolButtons;
		k.transition = transition;
		k.utils = utils;
		k.versionInfo = versionInfo;
		k.virtualJoystick = virtualJoystick;
		k.vr = vr;
		k.watermark = watermark;
		k.windowDialogManager = windowDialogManager;
		k.windowExerciseExport = windowExerciseExport;
		k.windowManager = windowManager;
		k.xml = xml;
		k.zoom = zoom;
		k.zoomBar = zoomBar;
	}

	/// <summary>
	/// Requires CreateQuickReferences to have run, since it attaches k.drawTool's object to
	/// k.temporary.
	/// </summary>
	void CreateObjects() {
		temporary.Create();
		audioListener.Create();
		fpsClickArrow.Create();
		virtualJoystick.Create();

		k.temporary.Attach( k.drawTool.gameObject );
	}

	/// <summary>
	/// After PreSetup the next state depends on the data. With no external data the data source is
	/// disabled and setup jumps to PostSetup. On the first project start the data is loaded (Data).
	/// When a project has already started, the data source is disabled and setup goes to Texts.
	/// </summary>
	public override void DoInitialize() {
		initState = InitState.PreSetup;
		PreSetup();

		if ( kGlobals.runsWithoutExternalData ) {
			dataSource.SetEnabled( false );
			initState = InitState.PostSetup;
		}
		else {
			if ( !kGlobals.projectStarted ) {
				initState = InitState.Data;
			}
			else {
				dataSource.SetEnabled( false );
				initState = InitState.Texts;
			}
		}
	}

	/// <summary>
	/// Creates the loader, records the current camera as the original, and switches to the loader
	/// camera when the loader reports an index above -1; with -1 the current camera stays.
	/// </summary>
	void InitializeLoader() {
		loader.Create();

		originalCameraIndex = cameraManager.cameraIndex;
		originalCamera = cameraManager.GetCamera( cameraManager.cameraIndex );
		loaderCameraIndex = loader.GetCameraIndex();
		if ( loaderCameraIndex > -1 ) cameraManager.cameraIndex = loaderCameraIndex;
	}

	/// <summary>
	/// Logs one warning per group of legacy components found in the scene: old texts, old animation
	/// or sound players, and old cameras.
	/// </summary>
	void CheckOldies() {
		if (
			FindObjectsOfType( typeof ( Text3D ) ).Length > 0 ||
			FindObjectsOfType( typeof ( Line ) ).Length > 0
		) RenderSharp.Debug.LogWarning( kLogMessages.WRN_OLD_TEXTS_FOUND );

		if (
			FindObjectsOfType( typeof ( AnimationPlayer ) ).Length > 0 ||
			FindObjectsOfType( typeof ( AnimationPlayerList ) ).Length > 0 ||
			FindObjectsOfType( typeof ( SoundPlayer ) ).Length > 0 ||
			FindObjectsOfType( typeof ( SoundPlayerList ) ).Length > 0
		) RenderSharp.Debug.LogWarning( kLogMessages.WRN_OLD_PLAYERS_FOUND );

		if (
			FindObjectsOfType( typeof ( CameraControl ) ).Length > 0 ||
			FindObjectsOfType( typeof ( ClickWalkArrow ) ).Length > 0
		) RenderSharp.Debug.LogWarning( kLogMessages.WRN_OLD_CAMERAS_FOUND );
	}

	void PreSetup() {
		platform.PreSetupPlatforms();

		if ( !kGlobals.projectStarted ) {
		}
	}

	/// <summary>
	/// Example: with an empty or blank note the result is the name, two spaces, the version, two
	/// spaces and the date in square brackets; a note adds a space and the note in parentheses.
	/// </summary>
	void LogVersionInfo() {
		versionString = kService.ASSETS_NAME + "  " + kService.ASSETS_VERSION + "  [" + kService.ASSETS_DATE + "]";
		if ( kService.ASSETS_NOTE.Trim() != string.Empty ) versionString = versionString + " (" + kService.ASSETS_NOTE + ")";
		RenderSharp.Debug.Log( versionString, this );
	}

	/// <summary>
	/// Either Control key plus either Shift key plus F12 toggles test mode. GetKeyDown on F12 makes
	/// it toggle once per press, not every frame the keys are held.
	/// </summary>
	void DoTestMode() {
		if ( ( Input.GetKey( KeyCode.LeftControl ) || Input.GetKey( KeyCode.RightControl ) ) && ( Input.GetKey( KeyCode.LeftShift ) || Input.GetKey( KeyCode.RightShift ) ) && Input.GetKeyDown( KeyCode.F12 ) ) testMode.enabled = !testMode.enabled;
	}

	/// <summary>
	/// QuitDialoge and QuitDialogeAndEvent behave the same here. The Escape key and the toolbar
	/// exit button open a dialog, the back-to-3D-menu one when fromMenu3D is set and the scene id
	/// is not "3dmenu". Confirming the quit dialog quits, and other events are ignored. The
	/// external mode resets the resolution and, in landscape, waits for the resolution change when
	/// the divisor changed, then raises the external quit event.
	/// </summary>
	public override IEnumerator ApplicationQuitRequest( ApplicationQuitEvent @event ) {
		if ( RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.TelriLia_Android ) {
			quitAction = ServiceQuitAction.QuitImmediatelly;
		}
		switch ( quitAction ) {
			case ServiceQuitAction.QuitImmediatelly:
				DoApplicationQuit();
				break;

			case ServiceQuitAction.QuitDialoge:
			case ServiceQuitAction.QuitDialogeAndEvent:
				if ( @event== ApplicationQuitEvent.EscapeKeyCode || @event == ApplicationQuitEvent.ToolBarExitButton ) {
					if ( fromMenu3D && !kUtils.StringsEqual( k.data.GetSceneId(), "3dmenu" ) ) k.windowDialogManager.ShowBackToMenu3DWindowDialog();
					else k.windowDialogManager.ShowQuitWindowDialog();
				}
				else {
					if ( @event== ApplicationQuitEvent.QuitDialogWindowYes ) DoApplicationQuit();
				}
				break;

			case ServiceQuitAction.ExternalApplicationQuitEvent:
				StartCoroutine_Auto( k.screen.ResetResolution() );
				if ( Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight ) {
					if ( k.screen.IsResolutionDivisorChanged() ) yield return StartCoroutine_Auto( k.screen.WaitForScreenResolutionChange() );
				}

				k.events.DoExternalApplicationQuit( @event );
				break;
		}
	}

	/// <summary>
	/// The render player is asked to clear its bundle URL history and full screen is turned off
	/// before the quit.
	/// </summary>
	public override void DoApplicationQuit() {
		SendMessageToRenderPlayer( "ClearBundleUrlHistory" );
		k.screen.SwitchToFullScreen( false );
		Application.Quit();
	}

	/// <summary>
	/// ExternalService sends the inspector's parameter array and InternalService sends its JSON
	/// string; Off sends nothing. The second check reads the same field through k.service, which is
	/// this instance.
	/// </summary>
	public override void SendMsgToTelriLia() {
		if ( telriLiaCommunicationMode == TelriLiaCommunicationMode.ExternalService ) {
			k.service.SendDataMsgToTelriLia( k.telriLiaJsonInspector.GetParameters() );
		}
		else if ( k.service.telriLiaCommunicationMode == TelriLiaCommunicationMode.InternalService ) {
			k.service.SendJsonMsgToTelriLia( k.telriLiaJsonInspector.GetJson() );
		}
	}

	/// <summary>
	/// Null or empty data returns at once. InternalService logs an error that names
	/// SendJsonMsgToTelriLia, and ExternalService and Off produce no output.
	/// </summary>
	public override void SendDataMsgToTelriLia( object[] datas ) {
		if ( datas != null && datas.Length > 0 ) {
			switch ( telriLiaCommunicationMode ) {
				case TelriLiaCommunicationMode.ExternalService:
					return;

				case TelriLiaCommunicationMode.InternalService:
					RenderSharp.Debug.LogError( "Rosszul van meghívva ezt a SendJsonMsgToTelriLia kezeli" );
					break;

				case TelriLiaCommunicationMode.Off:
					break;
			}
		}
	}

	/// <summary>
	/// Only InternalService forwards the JSON through the events component. ExternalService logs an
	/// error that names SendDataMsgToTelriLia, and null, empty or Off sends nothing.
	/// </summary>
	public override void SendJsonMsgToTelriLia( string json ) {
		if ( !String.IsNullOrEmpty ( json ) && json != string.Empty ) {

			switch ( telriLiaCommunicationMode ) {
				case TelriLiaCommunicationMode.ExternalService:
					RenderSharp.Debug.LogError( "Rosszúl van meghívva ezt a SendDataMsgToTelriLia kezeli" );
					break;

				case TelriLiaCommunicationMode.InternalService:
					k.events.DoSendJsonMsgToTelriLia( json );
					break;

				case TelriLiaCommunicationMode.Off:
					break;
			}
		}
	}

	/// <summary>
	/// Only in InternalService mode. The converted state is serialized to JSON, encoded as UTF-8
	/// and then Base64, which leaves no quotes or backslashes, so it can sit inside the string
	/// literal of the wrapper message. The Replace runs on the template alone, so only its single
	/// JSON token is replaced.
	/// </summary>
	public override void SendServiceStateToTelriLia( JsonData dbinit ) {
		if ( dbinit != null ) {
			if ( k.service.telriLiaCommunicationMode == TelriLiaCommunicationMode.InternalService ) {
				String json = Convert.ToBase64String( System.Text.Encoding.UTF8.GetBytes( JsonMapper.ToJson(k.jsonDataConverter.ParseServiceStateIntoTelriLiaJson( kData.service, dbinit, true, true)) ) );
				RenderSharp.Debug.Log( "************************************************\n" + json + "\n************************************************" );
				k.events.DoSendJsonMsgToTelriLia("{\"OnUpdateState\":{\"state\":\"JSON\"}}".Replace("JSON", json));
			}
		}
	}

	public override void OnDataLoaded( object[] @params ) {
		RenderSharp.Debug.Log( kLogMessages.LOG_DATA_LOAD_SUCCESS, this );
	}

	/// <summary>
	/// Flagging sceneStartedWithErrors makes DoReady and OnCameraChanged skip the scene-started and
	/// ready steps.
	/// </summary>
	public override void OnDataLoadError( object[] @params ) {
		initState = InitState.Error;
		kGlobals.sceneStartedWithErrors = true;
	}

	public override void OnDataLoadTimeout( object[] @params ) {
		initState = InitState.Error;
		kGlobals.sceneStartedWithErrors = true;
	}

	/// <summary>
	/// Only a fade-out of the loader camera, while the loader still exists, hides the first
	/// GUITexture found under the loader object.
	/// </summary>
	public override	void OnCameraFadedOut( object[] @params ) {
		int index = cameraManager.GetCameraIndex( @params[0] as kCameraControl );
		if ( index > -1 && index == loaderCameraIndex && loader.Exists() ) {
			GameObject loaderObject = loader.GetObject();
			if ( loaderObject ) {
				GUITexture t = ( GUITexture ) loaderObject.GetComponentInChildren( typeof( GUITexture ) );
				if ( t ) t.enabled = false;
			}
		}
	}

	/// <summary>
	/// params[0] is the camera being compared with the loader camera. On that change the loader is
	/// destroyed. Without errors, DelayedSetup runs on the first project start only, and after a
	/// 0.1 second wait the watermark is shown in full screen. DoReady is called even after errors,
	/// where it does nothing.
	/// </summary>
	public virtual	IEnumerator OnCameraChanged( object[] @params ) {
		int index = cameraManager.GetCameraIndex( @params[0] as kCameraControl );
		// A change from the loader camera to itself (a fade out to the loader while it shows) has
		// not left it.
		if ( index > -1 && index == loaderCameraIndex && loader.Exists() && @params[1] != @params[0] ) {
			loader.DestroyObjects();

			if ( !kGlobals.sceneStartedWithErrors ) {
				if ( !kGlobals.projectStarted ) control.DelayedSetup();
				yield return new WaitForSeconds( 0.1f );
				if ( kGlobals.fullScreen ) watermark.Show();
			}
			DoReady();
		}
	}

	protected override void DoReady() {
		// The ready event fires only once per project, and nothing here runs after a start with
		// errors.
		if ( !kGlobals.sceneStartedWithErrors ) {
			kGlobals.sceneStarted = true;

			if ( !kGlobals.projectStarted ) {
				kGlobals.projectStarted = true;
				events.DoReady();
			}

			// The previous and current level indices are passed before lastSceneIndex is updated,
			// so the next scene change reports this level as its previous one.
			events.DoSceneChanged( kGlobals.lastSceneIndex, Application.loadedLevel );
			kGlobals.lastSceneIndex = Application.loadedLevel;
		}
	}

	/// <summary>
	/// Each call copies the queue into a new array one element longer, so the order of calls is
	/// kept.
	/// </summary>
	public override void AddFunctionQueue( ICallable func ) {
		functionQueue = ( ICallable[] ) RuntimeServices.AddArrays( typeof( ICallable ), functionQueue, new ICallable[] { func } );
	}

	/// <summary>
	/// Runs the first queued call, then rebuilds the queue from the remaining entries. Entries
	/// added during that call are appended first and so survive. Example: the four setup calls from
	/// EndInitialization leave three after the first frame, and the queue is empty after the
	/// fourth.
	/// </summary>
	protected override void UpdateFunctionQueue() {
		int i;
		if ( functionQueue.Length > 0 ) {
			remainingFunctions = new ICallable[0];

			functionQueue[0].Call( new object[0] );

			if ( functionQueue.Length > 1 ) {
				for ( i = 1; i < functionQueue.Length; i++ ) remainingFunctions = ( ICallable[] ) RuntimeServices.AddArrays( typeof( ICallable ), remainingFunctions, new ICallable[] { functionQueue[i] } );
			}
			functionQueue = remainingFunctions;
		}
	}

	/// <summary>
	/// Setting Done first stops Update from calling this again. The four control setup calls then
	/// run one per frame, in this order, through the function queue, after platform post-setup and
	/// the base class end of initialization. The open-3D message carries the dbinit id as a string.
	/// </summary>
	protected override void EndInitialization() {
		initState = InitState.Done;

		AddFunctionQueue( new CallableAction( k.control.SetupStartButton ) );
		AddFunctionQueue( new CallableAction( k.control.SetupFromService ) );
		AddFunctionQueue( new CallableAction( k.control.SetupFromDbinit ) );
		AddFunctionQueue( new CallableAction( k.control.SetupMisc ) );

		platform.PostSetupPlatforms();

		base.EndInitialization();

		k.events.DoOpen3DMessage( kJson.JsonToString( kData.dbinit["id"] ) );
	}

	/// <summary>
	/// Restores sound when the listener had a volume above zero, sends the final service state
	/// (InternalService mode only), and then sets the global volume to zero when a listener exists.
	/// </summary>
	public override void OnApplicationQuit() {
		if ( k.audioListener.GetOriginalVolume() > 0 ) k.audioListener.Unmute();

		SendServiceStateToTelriLia(kData.dbinit);
	
		AudioListener a = audioListener.GetListener();
		if ( a ) AudioListener.volume = 0f;
	}

	public override void Main () {
	}


}
