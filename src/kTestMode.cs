/*
 * A Unity debug overlay derived from kModifiedInput. Once the scene has started, it reads keys to
 * switch or match cameras, toggle its button panel and start a video-mode coroutine. In OnGUI it
 * draws version, browser, camera, init-state, FPS and debug text plus the registered version
 * notes. With showButtons on, it adds camera buttons, scene-state loading, a stack of toggles
 * (some saved to PlayerPrefs) and, when a ScreenshotTaker object exists, a panel that edits that
 * object's string fields and a camera's clear flags and background colour. OnLogChanged appends
 * numbered lines to logString, which the console draws in a scroll view; Update drag-scrolls it
 * using flags that OnGUI sets. OnBeforeCameraChange records the camera index that the Next and
 * Prev buttons step from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/TestMode")]
public class kTestMode : kModifiedInput
{
	/// <summary>
	/// When true, OnGUI draws nothing except the crosshair, and Update ignores Tab and console
	/// drag-scrolling. VideoMode sets it, and nothing in this class clears it again.
	/// </summary>
	public bool silentMode;
	public bool showButtons;
	public bool showConsole;
	public bool showCrosshair;
	/// <summary>
	/// When set, OnLogChanged appends the second log parameter on its own line after each message.
	/// </summary>
	public bool stackTraceInLog;
	
	private GUISkin skin;
	private Texture2D crosshair;
	
	/// <summary>
	/// Console text: grown by OnLogChanged, emptied by the clear button and copied by the copy
	/// toggle.
	/// </summary>
	private string logString;
	/// <summary>
	/// Set by SetDebugString and drawn as-is below the FPS lines.
	/// </summary>
	private string debugString;
	
	/// <summary>
	/// Recomputed on every OnGUI pass while the console is shown, in GUI coordinates with the
	/// origin at the top left; IsPositionOverScroll tests the mouse against it.
	/// </summary>
	private Rect consoleRect;
	private Rect scrollRect;
	private Rect labelRect;
	
	private Vector2 scrollPosition;
	
	/// <summary>
	/// Both are written by the console section of OnGUI and read by Update to decide whether a
	/// Fire1 drag may move the scroll position.
	/// </summary>
	private bool scrollable;
	private bool canScroll;
	
	/// <summary>
	/// Set by the camera-flying toggle; when true, the Reset, Next and Prev buttons call Match
	/// instead of Switch.
	/// </summary>
	private bool cameraFlying;
	/// <summary>
	/// Starts at -1 and is updated by OnBeforeCameraChange. Before any change, Next asks for index
	/// 0 (-1 + 1) and Prev asks for -2.
	/// </summary>
	private int cameraIndex;
	
	/// <summary>
	/// One entry per owner: AddVersionNote updates an existing owner's entry and appends new ones.
	/// </summary>
	private TestModeVersionNote[] versionNotes;
	
	/// <summary>
	/// Prefix text; Update appends the service version once, after the service data is initialized.
	/// </summary>
	private string serviceVersion;
	private string browser;
	
	/// <summary>
	/// Guards the version append in Update so it runs a single time, even when the version key is
	/// absent.
	/// </summary>
	private bool hasServiceLoaded;
	
	/// <summary>
	/// Works as a one-shot button: OnGUI resets it to false in the same pass that it reads true.
	/// </summary>
	private bool clearCache;
	
	/// <summary>
	/// Also one-shot: reset right after logString is copied to the clipboard.
	/// </summary>
	private bool copyConsole;
	
	/// <summary>
	/// Each toggle is paired with a "last" value, so PlayerPrefs, mute and page changes are written
	/// only on the pass where the toggle actually changed.
	/// </summary>
	private bool unannoyingMode;
	/// <summary>
	/// Returned by UseHijackedMaterial; kept only in memory, not saved to PlayerPrefs.
	/// </summary>
	private bool useHijackedMaterial;
	private bool lastUnannoyingMode;
	
	private bool betaTest;
	private bool lastBetaTest;
	
	private bool takeScreenshot;
	private bool lastTakeScreenshot;
	
	private bool exportPage;
	private bool lastExportPage;
	
	/// <summary>
	/// Found in Awake by object name; when null, the whole screenshot panel is skipped.
	/// </summary>
	private ScreenshotTaker screenshotTaker;
	
	/// <summary>
	/// Flipped by the freeze button, which sets Time.timeScale to 0 or 1 to match. The button's
	/// caption is chosen from Time.timeScale, not from this flag.
	/// </summary>
	private bool isTimeFrozen = false;
	
	private Color cameraSolidColor = Color.white;
	/// <summary>
	/// Index into cameraClearFlagsStrings. The initial value 2 selects Depth, and it is applied to
	/// a camera the first time the screenshot panel draws.
	/// </summary>
	private int cameraClearFlagsInt = 2;
	private Vector2 scrollPosition2 = Vector2.zero;
	private string freezeTimeButtonText;
	
	/// <summary>
	/// Camera component of the camera manager's current camera, refreshed on each OnGUI pass; the
	/// panel edits it when free-fly is off.
	/// </summary>
	private Camera currentCam;
	/// <summary>
	/// Camera on the ScreenshotTaker object; the panel edits it when free-fly is on.
	/// </summary>
	private Camera currentScreenshotCam;
	
	/// <summary>
	/// Red channel of the background colour, from 0 to 1, driven by the slider. The text field
	/// holds the same value as 0 to 255. The prev fields let the GUI.changed block tell which
	/// control was edited; for example, typing 128 sets R to 128/255, about 0.502.
	/// </summary>
	private float R          = 1f;
	private string rTextFieldString = "255";
	private string prevRTextFieldString = "255";
	private float prevR = 1f;
	
	private float G          = 1f;
	private string gTextFieldString = "255";
	private string prevGTextFieldString = "255";
	private float prevG = 1f;
	
	private float B          = 1f;
	private string bTextFieldString = "255";
	private string prevBTextFieldString = "255";
	private float prevB = 1f;
	
	/// <summary>
	/// Scratch out-targets reused by every TryParse in the screenshot panel.
	/// </summary>
	private float     parsedFloatNumber;
	private int       parsedIntNumber;
	/// <summary>
	/// GUI position of the last MouseDown. A MouseDrag adjusts a numeric row only when this point
	/// lies inside that row's label rect, so drags that start elsewhere change nothing.
	/// </summary>
	private Vector2   mouseClickPosition;
	
	/// <summary>
	/// Order matches toolbar indexes 0 to 3, which OnGUI maps to Skybox, SolidColor, Depth and
	/// Nothing.
	/// </summary>
	string[] cameraClearFlagsStrings = new string[] {"Skybox", "Color", "Depth", "Nothing"};
	
	/// <summary>
	/// Key typed into the scene-state field and passed to GetData when Use Scene State is clicked.
	/// </summary>
	private string sceneStateName = string.Empty;
	
	/// <summary>
	/// Found once in Awake; when none exists, the scene-state controls are not drawn.
	/// </summary>
	private SceneStateContainer    sceneStateContainer;
	
	
	/// <summary>
	/// Looked up lazily on the first Use Scene State click, then cached.
	/// </summary>
	private SceneStateManager sceneStateManager;
	
	/// <summary>
	/// Sets starting values before Awake. The empty versionNotes array lets the note loops and
	/// Concat work before any note is added, and cameraIndex -1 marks that no camera change has
	/// been seen.
	/// </summary>
	public kTestMode()
	{
		this.logString = string.Empty;
		this.debugString = string.Empty;
		this.consoleRect = kConstants.NULLRECT;
		this.scrollRect = kConstants.NULLRECT;
		this.labelRect = kConstants.NULLRECT;
		this.scrollPosition = Vector2.zero;
		this.cameraIndex = -1;
		this.versionNotes = new TestModeVersionNote[0];
		this.serviceVersion = "Service version: ";
		this.browser = string.Empty;
	}
	
	/// <summary>
	/// Caches scene objects and resources that OnGUI reads later.
	/// </summary>
	public override void Awake()
	{
		this.sceneStateContainer = (SceneStateContainer)FindObjectOfType(typeof(SceneStateContainer));
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so both settings default to off.
		this.betaTest = PlayerPrefs.GetInt(kConstants.PLAYERPREFS_BETA_TEST) > 0;
		// Syncing the last values here stops OnGUI from treating the loaded values as changes and
		// rewriting them on the first draw.
		this.lastBetaTest = betaTest;
		
		this.unannoyingMode = PlayerPrefs.GetInt(kConstants.TESTMODE_UNANNOYING_MODE_ID) > 0;
		this.lastUnannoyingMode = unannoyingMode;
	
		// The skin is applied in OnGUI only if this load succeeded; the crosshair is drawn only if
		// its texture loaded.
		this.skin = (GUISkin)Resources.Load(kConstants.SKIN_TESTMODE, typeof(GUISkin));
		this.crosshair = (Texture2D)Resources.Load(kConstants.TESTMODE_CROSSHAIR_TEXTURE, typeof(Texture2D));
		
		// The screenshot features depend on a GameObject named ScreenshotTaker. Its
		// ScreenshotTaker component and its Camera feed the panel; without the object both stay
		// null.
		if(GameObject.Find("ScreenshotTaker") != null)
		{
			this.screenshotTaker = (ScreenshotTaker)GameObject.Find("ScreenshotTaker").GetComponent(typeof(ScreenshotTaker));
			currentScreenshotCam = screenshotTaker.GetComponent<Camera>();
		}
	}
	
	/// <summary>
	/// Does nothing until the scene has started, with or without errors.
	/// </summary>
	public override void Update()
	{
		if(kGlobals.sceneStarted || kGlobals.sceneStartedWithErrors)
		{
			// StoreOldAxes and StoreNewAxes bracket this frame's input handling, around the
			// GetInputAxisY read below.
			this.StoreOldAxes();
			
			// When the service data first reports initialized, the version is appended if the JSON
			// has a version key. The flag is set either way, so the check does not repeat.
			if(!this.hasServiceLoaded && k.serviceData.IsInitialized())
			{
				if(kJson.JsonContainsKey(kData.service, "version"))
					this.serviceVersion += kJson.JsonToString(kData.service["version"]);
					
				this.hasServiceLoaded = true;
			}
			
			kCameraManager cameraManager = k.cameraManager;
			if(cameraManager)
			{
				// CAMERA_KEYS entry i selects camera i. Holding either Shift key calls Match
				// instead of Switch.
				for(int i = 0; i < kConstants.CAMERA_KEYS.Length; i++)
				{
					if(Input.GetKeyDown(kConstants.CAMERA_KEYS[i]))
					{
						if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
							cameraManager.Match(i);
						else
							cameraManager.Switch(i);
					}
				}
				
				// Keypad plus and minus step the index within 0 to cameras.Length - 1. For
				// example, with 3 cameras at index 2, plus does nothing.
				if(Input.GetKeyDown(KeyCode.KeypadPlus) && cameraManager.cameraIndex < cameraManager.cameras.Length - 1)
					cameraManager.Switch(cameraManager.cameraIndex + 1);
				else if(Input.GetKeyDown(KeyCode.KeypadMinus) && cameraManager.cameraIndex > 0)
					cameraManager.Switch(cameraManager.cameraIndex - 1);
			}
			
			// Tab shows or hides the button panel, except in silent mode.
			if(!silentMode && Input.GetKeyDown(KeyCode.Tab))
				showButtons = !showButtons;
			
			// V works even in silent mode, and each press starts another VideoMode coroutine.
			if(Input.GetKeyDown(KeyCode.V))
				StartCoroutine(VideoMode());
			
			if(!silentMode)
			{
				var delta = 0.0f;
				
				// While Fire1 is held over the console, and OnGUI has marked it scrollable and not
				// consumed, the Y-axis delta moves the scroll position.
				if(Input.GetButton("Fire1"))
				{
					if(this.scrollable && this.canScroll && this.IsPositionOverScroll(Input.mousePosition))
					{
						delta = this.GetInputAxisY();
						this.scrollPosition.y += delta;
					}
				}
			}
			
			this.StoreNewAxes();
		}
	}

    /// <summary>
    /// Enters silent mode and hides both bars. It re-fires the current control button's click and
    /// re-switches to the current camera by name. If a kAnimationPlayer exists, it rewinds and
    /// pauses it, waits 2 seconds of scaled game time, then plays it.
    /// </summary>
    public override IEnumerator VideoMode()
    {
        this.silentMode = true;
        k.controlBar.HideImmediate();
        k.toolBar.HideImmediate();
        
        var controlButton = k.controlButtons.GetCurrentButton();
        k.events.DoControlButtonClick(controlButton, controlButton);
        k.cameraManager.Switch(k.cameraManager.GetCurrentCamera().name);
        
        var animationPlayer = (kAnimationPlayer)FindObjectOfType(typeof(kAnimationPlayer));
        if(animationPlayer)
        {
            animationPlayer.uptime = 0.0001f;
            animationPlayer.Rewind();
            animationPlayer.Pause();
            
            yield return new WaitForSeconds(2f);
            animationPlayer.Play();
        }
    }

    public override bool UseHijackedMaterial()
    {
		return this.useHijackedMaterial;
    }
    
    public override void SetBrowser(string _browser)
    {
		this.browser = _browser;
    }

    public override void SetDebugString(string s)
    {
		this.debugString = s;
    }

    /// <summary>
    /// Matches owners with object.Equals, so a null owner matches an existing null owner. A
    /// matching entry is updated in place and the loop stops at the first match. Otherwise a new
    /// array is built with the note appended, so insertion order is kept.
    /// </summary>
    public override void AddVersionNote(object _owner, string _name, string _version)
    {
		var found = false;
		
		for(var i = 0; i < versionNotes.Length; ++i)
		{
			if(object.Equals(_owner, versionNotes[i].owner))
			{
				found = true;
				versionNotes[i].name = _name;
				versionNotes[i].version = _version;
				break;
			}
		}
		
		if(!found)
			this.versionNotes = this.versionNotes.Concat(new TestModeVersionNote[]{new TestModeVersionNote(_owner, _name, _version)}).ToArray();
    }

    /// <summary>
    /// Input.mousePosition and consoleRect use different vertical origins, so the point is passed
    /// through kUtils.ReverseY before the Contains test.
    /// </summary>
    private bool IsPositionOverScroll(Vector2 _position)
    {
		return this.consoleRect.Contains(kUtils.ReverseY(_position));
    }

    /// <summary>
    /// Unity calls this for every GUI event, so the layout below, and the change checks that read
    /// GUI controls, run several times per frame.
    /// </summary>
    public override void OnGUI()
    {
        if(!silentMode)
        {
            var browserIsOnlySmallFont = GUI.skin.font;
            // The loaded skin replaces GUI.skin only when it was found.
            if(skin) GUI.skin = skin;
            
            var rect = kScreen.rect;
            var x = rect.left + 20;
            var y = rect.top;
            
            
            // Header rows, traced without a browser line: version at top+10, service at +30,
            // engine at +50. After y += 20, the camera line sits at +70, FPS at +90 and +110, and
            // the debug text at +120. A browser line adds 20 more to each.
            GUI.Label(new Rect(x, y + 10, rect.right - 20, 25), ((k.downloadManager.UseProxy()) ? "<color=#660303>" : string.Empty) + kService.versionString + ((k.downloadManager.UseProxy()) ? "</color>" : string.Empty));
            // The browser row appears only after SetBrowser has stored a non-empty name, and it
            // pushes every following row down by 20.
            if(!kUtils.StringEmpty(this.browser))
            {
                y += 20;
                GUI.Label(new Rect(x, y + 10, rect.right - 20, 25), "Browser: " + this.browser);
            }
            GUI.Label(new Rect(x, y + 30, rect.right - 20, 25), serviceVersion);

            var engineVersion = string.Empty;
            // The editor version is included only when non-empty. The player version turns red
            // when the site lock reports hijacked.
            if(k.control.editorVersion != string.Empty)
                engineVersion += ("Editor version: " + k.control.editorVersion + " ");
            
            engineVersion += "Player version: " + ((!k.siteLock.hijacked) ? Application.unityVersion : "<color=#FF0000>" + Application.unityVersion + "</color>");
            GUI.Label(new Rect(x, y + 50, rect.right - 20, 25), engineVersion);
            
            y += 20;
            
            var cameraName = string.Empty;
            // Besides building the label, this refreshes currentCam, which the screenshot panel
            // edits when free-fly is off.
            var camera = kService.cameraManager.GetCurrentCamera();
            if(camera)
            {
            	currentCam = camera.GetComponent<Camera>();
                // Produces text like "[2]  Name  (Class)  " followed by "-  " and the control
                // button id, then the init state in brackets while initializing.
                cameraName = "[" + kService.cameraManager.GetCurrentCameraIndex() + "]  " + camera.name + "  (" + camera.GetClassName() + ")  ";
            }
                
            var controlButton = kService.controlButtons.GetCurrentButton();
            if(controlButton != null)
                cameraName += "-  " + controlButton.id;
            
            if(k.service.InitializingInProgress())
                cameraName += " [" + k.service.GetInitState() + "]";
                
            // The data source's loading state is appended in braces only while the init state is
            // Data.
            if(k.service.GetInitState() == InitState.Data)
                cameraName += " {" + k.dataSource.GetLoadingState() + "}";
            
            GUI.Label(new Rect(x, y + 50, rect.right - 20, 25), cameraName);
            if(kService.fps.HasFPS())
            {
                GUI.Label(new Rect(x, y + 70, 200, 25), kConstants.FPS_CURRENT + ": " + kService.fps.GetFPSText());
                GUI.Label(new Rect(x, y + 90, 200, 25), kConstants.FPS_AVERAGE + ": " + kService.fps.GetAverageFPSText());
            }
            
            GUI.Label(new Rect(x, y + 100, rect.right - 20, 220), debugString);
            
            // Version notes are stacked upward from 30 px above the bottom edge, 20 px apart, so
            // the first note added is lowest.
            var yy = rect.bottom - 30;
            for(var i = 0; i < versionNotes.Length; ++i)
            {
                GUI.Label(new Rect(x, yy, rect.right - 20, 220), versionNotes[i].name + ": " + versionNotes[i].version);
                yy -= 20;
            }
            
            var startY = y;
            if(this.showButtons)
            {
                var cameraManager = kService.cameraManager;
                
                startY += 10;
                // Reset re-applies the camera manager's own current index. Next and Prev step from
                // the cached cameraIndex instead.
                if(GUI.Button(new Rect(rect.right - 100, startY, 90, 35), kConstants.TESTMODE_BUTTON_CAMERA_RESET))
                {
                    if(cameraFlying)
                        cameraManager.Match(cameraManager.cameraIndex);
                    else
                        cameraManager.Switch(cameraManager.cameraIndex);
                }
                
                if(GUI.Button(new Rect(rect.right - 200, startY, 90, 35), kConstants.TESTMODE_BUTTON_CAMERA_NEXT))
                {
                    if(cameraFlying)
                        cameraManager.Match(this.cameraIndex + 1);
                    else
                        cameraManager.Switch(this.cameraIndex + 1);
                }
                
                if(GUI.Button(new Rect(rect.right - 300, startY, 90, 35), kConstants.TESTMODE_BUTTON_CAMERA_PREV))
                {
                	if(cameraFlying)
                        cameraManager.Match(this.cameraIndex - 1);
                    else
                        cameraManager.Switch(this.cameraIndex - 1);
                }
                
                // The scene-state controls temporarily draw with the current skin manager font;
                // the previous font is restored after the block.
                if(sceneStateContainer)
                {
                	var font = GUI.skin.font;
                	
                	GUI.skin.font = k.skinManager.GetCurrentGUISkin().font;
                	
                	sceneStateName = GUI.TextField(new Rect(rect.right - 450, startY + 40, 140, 25), sceneStateName);
                	
                	if(GUI.Button(new Rect(rect.right - 450, startY, 140, 35), "Use Scene State"))
                	{
                		if(sceneStateManager == null)
                    	    sceneStateManager = (SceneStateManager)FindObjectOfType(typeof(SceneStateManager));
                    	
                    	if(sceneStateManager != null)
                    	{
                    	    // Fetches serialized JSON by the typed name, hands it to the manager
                    	    // and applies it.
                    	    sceneStateManager.SetJson(sceneStateContainer.serializedData.GetData(sceneStateName));
	                        sceneStateManager.ApplyState();
                    	}
                	}
                	
                	GUI.skin.font = font;
                }
                
                // Each toggle below takes a 30 px row under the previous one.
                startY += 50;
                cameraFlying = GUI.Toggle(new Rect(rect.right - 300, startY, 280, 30), cameraFlying, kConstants.TESTMODE_TOOGLE_CAMERA_FLYING);
                startY += 30;
                showConsole = GUI.Toggle(new Rect(rect.right - 300, startY, 280, 30), showConsole, kConstants.TESTMODE_TOGGLE_CONSOLE);
                
                startY += 30;
                // Writes straight to the events object's logEvents, so the toggle mirrors that
                // field on every pass.
                kService.events.logEvents = GUI.Toggle(new Rect(rect.right - 300, startY, 160, 30), kService.events.logEvents, kConstants.TESTMODE_TOOGLE_LOG_EVENTS);
                
                // Sits at the right end of the log-events row. It clears both the service log and
                // the local console text.
                if(GUI.Button(new Rect(rect.right - 40, startY - 2, 30, 20), kConstants.TESTMODE_BUTTON_CONSOLE_CLEAR))
                {
                    kService.log.Clear();
                    logString = string.Empty;
                }
                            
                startY += 30;
                showCrosshair = GUI.Toggle(new Rect(rect.right - 300, startY, 280, 30), showCrosshair, kConstants.TESTMODE_TOGGLE_CROSSHAIR);
                
                startY += 30;
                clearCache = GUI.Toggle(new Rect(rect.right - 300, startY, 280, 30), clearCache, kConstants.TESTMODE_TOGGLE_CLEARCACHE);
                // Broadcasts the clear-cache message under the object found at the root by the
                // render-player name. DontRequireReceiver avoids an error when no component
                // handles it.
                if(clearCache)
                {
                    clearCache = false;
                    
                    var rene = GameObject.Find("/" + kConstants.RENDERPLAYER_UNIQUE_NAME);
                    if(rene)
                        rene.BroadcastMessage(kConstants.RENDERPLAYER_CLEAR_CACHE, null, SendMessageOptions.DontRequireReceiver);
                }
                
                startY += 30;
                copyConsole = GUI.Toggle(new Rect(rect.right - 300, startY, 280, 30), copyConsole, kConstants.TESTMODE_TOGGLE_COPYCONSOLE);
                if(copyConsole)
                {
                    copyConsole = false;
                    kUtils.CopyTextToClipboard(logString);
                }
                
                startY += 30;
                unannoyingMode = GUI.Toggle(new Rect(rect.right - 300, startY, 280, 30), unannoyingMode, kConstants.TESTMODE_TOGGLE_UNANNOYING_MODE);
                // Only on a change: muting and the saved flag follow the toggle, and
                // PlayerPrefs.Save writes it to disk.
                if(lastUnannoyingMode != unannoyingMode)
                {
                	if(unannoyingMode)
                	{
                		k.control.SetMute(true);
                		PlayerPrefs.SetInt(kConstants.TESTMODE_UNANNOYING_MODE_ID, 1);
                	}
                	else
                	{
                		PlayerPrefs.SetInt(kConstants.TESTMODE_UNANNOYING_MODE_ID, 0);
                		k.control.SetMute(false);
                	}
                	
                	PlayerPrefs.Save();
                	lastUnannoyingMode = unannoyingMode;
                }
				
				startY += 30;
                betaTest = GUI.Toggle(new Rect(rect.right - 300, startY, 280, 30), betaTest, "Beta Test");
                
                // Saves the beta-test choice as 1 or 0 on change; this class only stores it.
                if(lastBetaTest != betaTest)
                {
                	PlayerPrefs.SetInt(kConstants.PLAYERPREFS_BETA_TEST, betaTest ? 1 : 0);
                	PlayerPrefs.Save();
                	
                	lastBetaTest = betaTest;
                }
                
                startY += 30;
                useHijackedMaterial = GUI.Toggle(new Rect(rect.right - 300, startY, 280, 30), useHijackedMaterial, "Hijacked");

                startY += 30;
                this.exportPage = GUI.Toggle(new Rect(rect.right - 300, startY, 280, 30), this.exportPage, "Export page");
                
                // SetPage is called only when the toggle flipped, with the new state. The last
                // value is then updated on every pass.
                if(this.lastExportPage != this.exportPage)
					k.control.SetPage(kConstants.PAGE_ID_EXPORT, this.exportPage, SenderType.ToolButton);
					
				this.lastExportPage = this.exportPage;
				
				if(screenshotTaker)
				{
					var e = Event.current;
					
					// Records where a press started, so later MouseDrag events can be matched to a
					// numeric row.
					if(e.type == EventType.MouseDown)
					{
						mouseClickPosition = e.mousePosition;
					}
					
					// The caption follows Time.timeScale, so it also reflects time-scale changes
					// made elsewhere.
					if(Time.timeScale == 0) freezeTimeButtonText    = "Unfreeze time";
					else                    freezeTimeButtonText    = "Freeze time";
					
					startY += 30;
					takeScreenshot = GUI.Toggle(new Rect(rect.right - 300, startY, 280, 30), takeScreenshot, kConstants.TESTMODE_TOGGLE_TAKESHOT);
					// While the toggle is on, ActivateFunctions(true) is called on each pass;
					// while off, the else branch calls it with false on each pass.
					if(takeScreenshot)
					{
						startY += 30;
	        			screenshotTaker.ActivateFunctions(true);
						
                		var font = GUI.skin.font;
                		GUI.skin.font = k.skinManager.GetCurrentGUISkin().font;
                		
						// Free-fly on shows the larger panel, with five numeric rows, which edits
						// currentScreenshotCam. Free-fly off shows the super-size row and a Hide
						// windows button, and edits currentCam.
						if(screenshotTaker.GetFreeFlyCameraStatus())
						{
							
							GUI.Box(new Rect(rect.right - 300, startY, 290, 505), "");
							
							{	//INPUTS
								GUI.Label(new Rect(rect.right - 300, startY, 230, 25), "Képfelbontás szorzó: ");
								// A horizontal drag on this label adds one for a rightward delta
								// and subtracts one otherwise, never going below 1. For example,
								// "1" dragged left stays "1". Text that does not parse as an
								// integer ignores drags.
								if(new Rect(rect.right - 300, startY, 230, 25).Contains(mouseClickPosition))
									if(e.type == EventType.MouseDrag)
										if(int.TryParse(screenshotTaker.superSizeValue, out parsedIntNumber))
										{
											if(e.delta.x > 0)
												screenshotTaker.superSizeValue  = (++parsedIntNumber).ToString();
											else
												screenshotTaker.superSizeValue  = Mathf.Max(--parsedIntNumber, 1).ToString();
										}
								// The text field is drawn after the drag step, so typed text and
								// dragged values end up in the same string.
								screenshotTaker.superSizeValue  = GUI.TextField(new Rect(rect.right - 70, startY, 60, 25), screenshotTaker.superSizeValue);
								
								startY += 30;
								GUI.Label(new Rect(rect.right - 300, startY, 230, 25), "Mozgatási sebesség: ");
								if(new Rect(rect.right - 300, startY, 230, 25).Contains(mouseClickPosition))
									if(e.type == EventType.MouseDrag)
										if(float.TryParse(screenshotTaker.cameraMovementSpeedValue, out parsedFloatNumber))
										{
											// Float rows step by 0.1 per drag event and format
											// with one decimal place; for example, "1" dragged
											// right becomes "1.1". Text that does not parse
											// ignores drags.
											if(e.delta.x > 0)
												screenshotTaker.cameraMovementSpeedValue  = (parsedFloatNumber + 0.1f).ToString("F1");
											else
												screenshotTaker.cameraMovementSpeedValue  = (parsedFloatNumber - 0.1f).ToString("F1");
										}
								screenshotTaker.cameraMovementSpeedValue  = GUI.TextField(new Rect(rect.right - 70, startY, 60, 25), screenshotTaker.cameraMovementSpeedValue);
								
								startY += 30;
								GUI.Label(new Rect(rect.right - 300, startY, 230, 25), "Forgatási sebesség: ");
								if(new Rect(rect.right - 300, startY, 230, 25).Contains(mouseClickPosition))
									if(e.type == EventType.MouseDrag)
										if(float.TryParse(screenshotTaker.cameraLookAroundSpeedValue, out parsedFloatNumber))
										{
											if(e.delta.x > 0)
												screenshotTaker.cameraLookAroundSpeedValue  = (parsedFloatNumber + 0.1f).ToString("F1");
											else
												screenshotTaker.cameraLookAroundSpeedValue  = (parsedFloatNumber - 0.1f).ToString("F1");
										}
								screenshotTaker.cameraLookAroundSpeedValue  = GUI.TextField(new Rect(rect.right - 70, startY, 60, 25), screenshotTaker.cameraLookAroundSpeedValue);
								
								startY += 30;
								GUI.Label(new Rect(rect.right - 300, startY, 230, 25), "Near Clip Plane: ");
								if(new Rect(rect.right - 300, startY, 230, 25).Contains(mouseClickPosition))
									if(e.type == EventType.MouseDrag)
										if(float.TryParse(screenshotTaker.nearClipPlaneValue, out parsedFloatNumber))
										{
											if(e.delta.x > 0)
												screenshotTaker.nearClipPlaneValue  = (parsedFloatNumber + 0.1f).ToString("F1");
											else
												screenshotTaker.nearClipPlaneValue  = (parsedFloatNumber - 0.1f).ToString("F1");
										}
								screenshotTaker.nearClipPlaneValue  = GUI.TextField(new Rect(rect.right - 70, startY, 60, 25), screenshotTaker.nearClipPlaneValue);
								
								startY += 30;
								GUI.Label(new Rect(rect.right - 300, startY, 230, 25), "Far Clip Plane: ");
								if(new Rect(rect.right - 300, startY, 230, 25).Contains(mouseClickPosition))
									if(e.type == EventType.MouseDrag)
										if(float.TryParse(screenshotTaker.farClipPlaneValue, out parsedFloatNumber))
										{
											if(e.delta.x > 0)
												screenshotTaker.farClipPlaneValue  = (parsedFloatNumber + 0.1f).ToString("F1");
											else
												screenshotTaker.farClipPlaneValue  = (parsedFloatNumber - 0.1f).ToString("F1");
										}
								screenshotTaker.farClipPlaneValue  = GUI.TextField(new Rect(rect.right - 70, startY, 60, 25), screenshotTaker.farClipPlaneValue);
								
								startY += 30;
								GUI.Label(new Rect(rect.right - 300, startY, 230, 25), "Field Of View: ");
								if(new Rect(rect.right - 300, startY, 230, 25).Contains(mouseClickPosition))
									if(e.type == EventType.MouseDrag)
										if(float.TryParse(screenshotTaker.fieldOfViewValue, out parsedFloatNumber))
										{
											if(e.delta.x > 0)
												screenshotTaker.fieldOfViewValue  = (parsedFloatNumber + 0.1f).ToString("F1");
											else
												screenshotTaker.fieldOfViewValue  = (parsedFloatNumber - 0.1f).ToString("F1");
										}
								screenshotTaker.fieldOfViewValue  = GUI.TextField(new Rect(rect.right - 70, startY, 60, 25), screenshotTaker.fieldOfViewValue);
							}
							
							startY += 30;
							GUI.Label(new Rect(rect.right - 300, startY, 250, 25), "\"C\" gomb: Free fly kamera On/Off");
							startY += 25;
							GUI.Label(new Rect(rect.right - 300, startY, 250, 25), "\"Space\" gomb: Kép készítése");
							startY += 25;
							GUI.Label(new Rect(rect.right - 300, startY, 250, 25), "\"WASDQE\" gombok: Irányítás");
							startY += 25;
							GUI.Label(new Rect(rect.right - 300, startY, 250, 25), "\"Jobb egérgomb\": Forgatás");
							startY += 25;
							GUI.Label(new Rect(rect.right - 300, startY, 250, 25), "\"Középső egérgomb\": Pan");
							startY += 25;
							
							
							// Flips isTimeFrozen and writes Time.timeScale as 0 or 1, only when it
							// differs from the target value.
							if(GUI.Button(new Rect(rect.right - 300, startY, 250, 25), freezeTimeButtonText))
							{
								isTimeFrozen   = !isTimeFrozen;
								
								if(isTimeFrozen   && Time.timeScale  != 0f)
									Time.timeScale     = 0f;
								else if(!isTimeFrozen   && Time.timeScale  != 1f)
									Time.timeScale     = 1f;
							}
							startY += 25;
							GUI.Label(new Rect(rect.right - 300, startY, 230, 25), "Camera Clear Flags: ");
							
							startY += 25;
							// The selected toolbar index is mapped to the camera's clear flags,
							// which are written only when they differ.
							cameraClearFlagsInt  = GUI.Toolbar(
								new Rect(rect.right - 300, startY, 250, 25),
								cameraClearFlagsInt,
								cameraClearFlagsStrings);
								
							if(cameraClearFlagsInt  == 0 && currentScreenshotCam.clearFlags != CameraClearFlags.Skybox)
								currentScreenshotCam.clearFlags    = CameraClearFlags.Skybox;
							else if(cameraClearFlagsInt  == 1 && currentScreenshotCam.clearFlags != CameraClearFlags.SolidColor)
								currentScreenshotCam.clearFlags    = CameraClearFlags.SolidColor;
							else if(cameraClearFlagsInt  == 2 && currentScreenshotCam.clearFlags != CameraClearFlags.Depth)
								currentScreenshotCam.clearFlags    = CameraClearFlags.Depth;
							else if(cameraClearFlagsInt  == 3 && currentScreenshotCam.clearFlags != CameraClearFlags.Nothing)
								currentScreenshotCam.clearFlags    = CameraClearFlags.Nothing;
								
							// The colour rows appear only for SolidColor, and each adds 25 px of
							// height.
							if(currentScreenshotCam.clearFlags == CameraClearFlags.SolidColor)
							{
								startY += 25;
								GUI.Label(new Rect(rect.right - 300, startY, 230, 25), "Background: ");
								
								startY += 25;
								GUI.Label(new Rect(rect.right - 300, startY, 25, 25), "R: ");
								rTextFieldString  = GUI.TextField(new Rect(rect.right - 275, startY, 50, 25), rTextFieldString);
								R                 = GUI.HorizontalSlider(new Rect(rect.right - 200, startY + 12.5f, 150, 25), R, 0f, 1f);
								
								startY += 25;
								GUI.Label(new Rect(rect.right - 300, startY, 25, 25), "G: ");
								gTextFieldString  = GUI.TextField(new Rect(rect.right - 275, startY, 50, 25), gTextFieldString);
								G                 = GUI.HorizontalSlider(new Rect(rect.right - 200, startY + 12.5f, 150, 25), G, 0f, 1f);
								
								startY += 25;
								GUI.Label(new Rect(rect.right - 300, startY, 25, 25), "B: ");
								bTextFieldString  = GUI.TextField(new Rect(rect.right - 275, startY, 50, 25), bTextFieldString);
								B                 = GUI.HorizontalSlider(new Rect(rect.right - 200, startY + 12.5f, 150, 25), B, 0f, 1f);
								
								// After a change, only the first differing control is handled,
								// checked in order: R, G, B text, then R, G, B slider. Typed text
								// is parsed as 0 to 255 and divided by 255 (for example, "51"
								// gives 0.2), and prev is updated so the slider is not then seen
								// as moved. A slider move writes Mathf.Round(value*255) back to
								// the text; for example, 0.5 gives 128. Unparseable text leaves
								// the value as it was.
								if(GUI.changed)
								{
									if(!rTextFieldString.Equals(prevRTextFieldString))
									{
										if(float.TryParse(rTextFieldString, out parsedFloatNumber))
										{
											R = parsedFloatNumber/255;
											prevR = R;
										}
										
										prevRTextFieldString = rTextFieldString;
									}
									else if(!gTextFieldString.Equals(prevGTextFieldString))
									{
										if(float.TryParse(gTextFieldString, out parsedFloatNumber))
										{
											G = parsedFloatNumber/255;
											prevG = G;
										}
										
										prevGTextFieldString = gTextFieldString;
									}
									else if(!bTextFieldString.Equals(prevBTextFieldString))
									{
										if(float.TryParse(bTextFieldString, out parsedFloatNumber))
										{
											B = parsedFloatNumber/255;
											prevB = B;
										}
										
										prevBTextFieldString = bTextFieldString;
									}
									else if(R != prevR)
									{
										rTextFieldString     = Mathf.Round(R*255).ToString();
										prevRTextFieldString = rTextFieldString;
										
										prevR = R;
									}
									else if(G != prevG)
									{
										gTextFieldString     = Mathf.Round(G*255).ToString();
										prevGTextFieldString = gTextFieldString;
										
										prevG = G;
									}
									else if(B != prevB)
									{
										bTextFieldString     = Mathf.Round(B*255).ToString();
										prevBTextFieldString = bTextFieldString;
										
										prevB = B;
									}
								}
								
								// The colour is re-applied with alpha 1 on every pass while the
								// SolidColor rows are shown.
								currentScreenshotCam.backgroundColor    = new Color(R, G, B, 1f);
							}
						}
						else
						{
							GUI.Box(new Rect(rect.right - 300, startY, 290, 355), "");
							
							{	//INPUTS
								GUI.Label(new Rect(rect.right - 300, startY, 230, 25), "Képfelbontás szorzó: ");
								if(new Rect(rect.right - 300, startY, 230, 25).Contains(mouseClickPosition))
									if(e.type == EventType.MouseDrag)
										if(int.TryParse(screenshotTaker.superSizeValue, out parsedIntNumber))
										{
											if(e.delta.x > 0)
												screenshotTaker.superSizeValue  = (++parsedIntNumber).ToString();
											else
												screenshotTaker.superSizeValue  = Mathf.Max(--parsedIntNumber, 1).ToString();
										}
								screenshotTaker.superSizeValue  = GUI.TextField(new Rect(rect.right - 70, startY, 60, 25), screenshotTaker.superSizeValue);
								
							}
							
							startY += 30;
							GUI.Label(new Rect(rect.right - 300, startY, 250, 25), "\"C\" gomb: Free fly kamera On/Off");
							startY += 25;
							GUI.Label(new Rect(rect.right - 300, startY, 250, 25), "\"Space\" gomb: Kép készítése");
							startY += 25;
							GUI.Label(new Rect(rect.right - 300, startY, 250, 25), "\"WASDQE\" gombok: Irányítás");
							startY += 25;
							GUI.Label(new Rect(rect.right - 300, startY, 250, 25), "\"Jobb egérgomb\": Forgatás");
							startY += 25;
							GUI.Label(new Rect(rect.right - 300, startY, 250, 25), "\"Középső egérgomb\": Pan");
							startY += 25;
							
							if(GUI.Button(new Rect(rect.right - 300, startY, 250, 25), freezeTimeButtonText))
							{
								isTimeFrozen   = !isTimeFrozen;
								
								if(isTimeFrozen   && Time.timeScale  != 0f)
									Time.timeScale     = 0f;
								else if(!isTimeFrozen   && Time.timeScale  != 1f)
									Time.timeScale     = 1f;
							}
							startY += 25;
							// Hides the window manager's active windows, so they stay out of the
							// shot.
							if(GUI.Button(new Rect(rect.right - 300, startY, 250, 25), "Hide windows"))
							{
								k.windowManager.HideActiveWindows();
							}
							startY += 25;
							
							GUI.Label(new Rect(rect.right - 300, startY, 230, 25), "Camera Clear Flags: ");
							
							startY += 25;
							cameraClearFlagsInt  = GUI.Toolbar(
								new Rect(rect.right - 300, startY, 250, 25),
								cameraClearFlagsInt,
								cameraClearFlagsStrings);
								
							// Same mapping as the free-fly branch, applied to currentCam.
							if(cameraClearFlagsInt  == 0 && currentCam.clearFlags != CameraClearFlags.Skybox)
								currentCam.clearFlags    = CameraClearFlags.Skybox;
							else if(cameraClearFlagsInt  == 1 && currentCam.clearFlags != CameraClearFlags.SolidColor)
								currentCam.clearFlags    = CameraClearFlags.SolidColor;
							else if(cameraClearFlagsInt  == 2 && currentCam.clearFlags != CameraClearFlags.Depth)
								currentCam.clearFlags    = CameraClearFlags.Depth;
							else if(cameraClearFlagsInt  == 3 && currentCam.clearFlags != CameraClearFlags.Nothing)
								currentCam.clearFlags    = CameraClearFlags.Nothing;
								
							if(currentCam.clearFlags == CameraClearFlags.SolidColor)
							{
								startY += 25;
								GUI.Label(new Rect(rect.right - 300, startY, 230, 25), "Background: ");
								
								startY += 25;
								GUI.Label(new Rect(rect.right - 300, startY, 25, 25), "R: ");
								rTextFieldString  = GUI.TextField(new Rect(rect.right - 275, startY, 50, 25), rTextFieldString);
								R                 = GUI.HorizontalSlider(new Rect(rect.right - 200, startY + 12.5f, 150, 25), R, 0f, 1f);
								
								startY += 25;
								GUI.Label(new Rect(rect.right - 300, startY, 25, 25), "G: ");
								gTextFieldString  = GUI.TextField(new Rect(rect.right - 275, startY, 50, 25), gTextFieldString);
								G                 = GUI.HorizontalSlider(new Rect(rect.right - 200, startY + 12.5f, 150, 25), G, 0f, 1f);
								
								startY += 25;
								GUI.Label(new Rect(rect.right - 300, startY, 25, 25), "B: ");
								bTextFieldString  = GUI.TextField(new Rect(rect.right - 275, startY, 50, 25), bTextFieldString);
								B                 = GUI.HorizontalSlider(new Rect(rect.right - 200, startY + 12.5f, 150, 25), B, 0f, 1f);
								
								// Same text and slider syncing as the free-fly branch, written to
								// currentCam below.
								if(GUI.changed)
								{
									if(!rTextFieldString.Equals(prevRTextFieldString))
									{
										if(float.TryParse(rTextFieldString, out parsedFloatNumber))
										{
											R = parsedFloatNumber/255;
											prevR = R;
										}
										
										prevRTextFieldString = rTextFieldString;
									}
									else if(!gTextFieldString.Equals(prevGTextFieldString))
									{
										if(float.TryParse(gTextFieldString, out parsedFloatNumber))
										{
											G = parsedFloatNumber/255;
											prevG = G;
										}
										
										prevGTextFieldString = gTextFieldString;
									}
									else if(!bTextFieldString.Equals(prevBTextFieldString))
									{
										if(float.TryParse(bTextFieldString, out parsedFloatNumber))
										{
											B = parsedFloatNumber/255;
											prevB = B;
										}
										
										prevBTextFieldString = bTextFieldString;
									}
									else if(R != prevR)
									{
										rTextFieldString     = Mathf.Round(R*255).ToString();
										prevRTextFieldString = rTextFieldString;
										
										prevR = R;
									}
									else if(G != prevG)
									{
										gTextFieldString     = Mathf.Round(G*255).ToString();
										prevGTextFieldString = gTextFieldString;
										
										prevG = G;
									}
									else if(B != prevB)
									{
										bTextFieldString     = Mathf.Round(B*255).ToString();
										prevBTextFieldString = bTextFieldString;
										
										prevB = B;
									}
								}
								
								currentCam.backgroundColor    = new Color(R, G, B, 1f);
							}
						}
						
						GUI.skin.font = font;
					}
					else
						screenshotTaker.ActivateFunctions(false);
					
					// On the pass where the screenshot toggle turns on, every active window that
					// has a kPlayer is set to hide when paused.
					if(lastTakeScreenshot != takeScreenshot && takeScreenshot)
					{
						var activeWindows = k.windowManager.GetActiveWindows();
						for(var i = 0; i < activeWindows.Length; ++i)
						{
							var windowPlayer = (kPlayer)activeWindows[i].gameObject.GetComponent(typeof(kPlayer));
							if(windowPlayer != null)
								windowPlayer.hideWhenPaused = true;
						}
					}
					
					lastTakeScreenshot = takeScreenshot;
				}
            
	            // The console is sized from the full log height at the console width, capped at
	            // half the screen. For example, on an 800 px screen with 1000 px of text, it is
	            // 400 px tall and starts 420 px above the bottom.
	            if(this.showConsole)
	            {
					var len = kScreen.rect.right - 40;
					var height = (int)GUI.skin.label.CalcHeight(new GUIContent(this.logString), len);
					var maxHeight = kScreen.rect.height / 2;
					var visibleHeight = (height <= maxHeight) ? height : maxHeight;
					
	            	this.consoleRect = new Rect(kScreen.rect.left + 20, kScreen.rect.bottom - visibleHeight - 20, kScreen.rect.right - 40, visibleHeight);
	        		this.scrollRect  = new Rect(5, 5, this.consoleRect.width - 10, this.consoleRect.height - 10);
	        		// The label keeps the full text height, so the scroll view content grows
	        		// taller than its viewport once the cap applies.
	        		this.labelRect   = new Rect(5, 5, this.consoleRect.width - 10, height - 10);
	        		
	        		GUI.BeginGroup(this.consoleRect, string.Empty, GUI.skin.box);
	        		
	        		// Both scrollbars are hidden, so the view moves only through Update's drag
	        		// handling and OnLogChanged's jump to the end.
	        		this.scrollPosition = GUI.BeginScrollView(this.scrollRect, this.scrollPosition, this.labelRect, GUIStyle.none, GUIStyle.none);
	                var wordWrap = GUI.skin.box.wordWrap;
	        		GUI.skin.box.wordWrap = true;
	        		
	                GUI.Label(this.labelRect, this.logString);
	                GUI.skin.box.wordWrap = wordWrap;
	                
	        		GUI.EndScrollView();
	        		GUI.EndGroup();
	        		
					// Scrolling is enabled only when the content is taller than the viewport.
					// canScroll is updated only on input events, and it is false when the event
					// was already used by a control.
					if(this.labelRect.height > this.scrollRect.height)
					{
						this.scrollable = true;
						
						if(Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint)
							this.canScroll = !(Event.current.type == EventType.Used);
					}
					else
					{
						this.scrollable = false;
						this.canScroll = false;
					}
	            }
            }
        }
        
        // Drawn even in silent mode, centred on the screen. For example, a 32 px texture on a
        // 1920x1080 screen lands at (944, 524).
        if(this.showCrosshair && crosshair)
        {
            var rect = new Rect(Screen.width / 2 - crosshair.width / 2, Screen.height / 2 - crosshair.height / 2, crosshair.width, crosshair.height);
        	GUI.DrawTexture(rect, crosshair);
        }
    }

    /// <summary>
    /// params[0] is the message and params[1] the trace. Each entry is prefixed with
    /// kUtils.GetLineCount of the log so far. Setting y to infinity asks the next scroll view draw
    /// to show the end of the log.
    /// </summary>
    public override void OnLogChanged(object[] @params)
    {
        logString += kUtils.GetLineCount(logString) + ": " + @params[0];
		
		if(stackTraceInLog)
            logString += "\n" + @params[1];
		
		logString += "\n";
        scrollPosition.y = Mathf.Infinity;
    }

    /// <summary>
    /// Caches the manager's index for the incoming camera, taken from params[1] as a
    /// kCameraControl; the Next and Prev buttons step from it.
    /// </summary>
    public override void OnBeforeCameraChange(object[] @params)
    {
        this.cameraIndex = kService.cameraManager.GetCameraIndex(@params[1] as kCameraControl);
    }

    /// <summary>
    /// Empty override; this class does its work in Update, OnGUI and the callbacks above.
    /// </summary>
    public override void Main()
    {
    }
}
