/*
 * Runs the template events of a scene from one manager object. Awake makes sure the companion
 * components exist, shows or hides listed objects by mode, and builds buttons and camera events
 * when the button list is empty. Start, the loader camera fade and OnReady each start the
 * autoStart entries for their timing. A one-time DoStart releases the action queue, which Update
 * works through strictly in order. Button clicks can wait for every button to report a reset
 * before starting the button's event, and events can log launch times and indented start and end
 * lines into the attached comment.
 */
using System;
#pragma warning disable 109
[Serializable]
[UnityEngine.ExecuteInEditMode]
public class TemplateEventManager : UnityEngine.MonoBehaviour
{
	public bool addTemplateEvent;
	public bool addButton;
	public bool addCameraEvent;
	public bool addAnimationEvent;
	public bool addWindowEvent;
	/// <summary>
	/// Buttons in slot order; AddButton and SetButtonIndex keep each button's index field equal to
	/// its slot.
	/// </summary>
	public TemplateEventButton[] buttons =new TemplateEventButton[0];
	public TemplateEventManagerAutoStartStruct[] autoStart =new TemplateEventManagerAutoStartStruct[0];
	/// <summary>
	/// Worked through in order by UpdateActions; DoStart sets the doStart flag on each entry.
	/// </summary>
	public TemplateEventManagerActionStruct[] actionQueue =new TemplateEventManagerActionStruct[0];
	/// <summary>
	/// Integer states read by TemplateEventCaseGlobalState in TemplateManager mode through an
	/// index.
	/// </summary>
	public int[] globalStates =new int[0];
	public bool clearComment;
	public bool drawGizmo =true;
	public bool testMode;
	public TemplateEventManagerEditorSettings editMode =new TemplateEventManagerEditorSettings();
	public int gridSize =1;
	public bool autoAttachEvents =true;
	[UnityEngine.HideInInspector]
	public bool initialized;
	[UnityEngine.HideInInspector]
	public GizmoLabel gizmoLabel;
	private bool started;
	[NonSerialized]
	public static string version ="1.0.16";
	private kComment comment;
	private CameraLinkManager cameraLinkManager;
	private float buttonGap =5f;
	private float buttonWidth =30f;
	private float buttonHeight =30f;
	private string lastButtonClicked =string.Empty;
	/// <summary>
	/// -9999 means no reset wait is running; otherwise it counts down by one for each
	/// RegisterResetDone call.
	/// </summary>
	private int waitingOnResetCount =-9999;
	private float waitingOnResetStart;
	/// <summary>
	/// Seconds a click waits for resets before it gives up.
	/// </summary>
	private float waitingOnResetInterval =3f;
	/// <summary>
	/// Taken at the end of Awake; StopLinkedEvents and ResetDelay only reach events that existed
	/// then.
	/// </summary>
	private TemplateEvent[] allTemplateEvents =new TemplateEvent[0];
	private UnityEngine.Vector3[] autoAttachEventPositions =new UnityEngine.Vector3[0];
	private UnityEngine.Vector3[] lastAutoAttachEventPositions =new UnityEngine.Vector3[0];
	private kService service;
	private EventLaunchTimeStampData[] eventLaunchTimeStampData =new EventLaunchTimeStampData[0];
	private bool onReady;
	[UnityEngine.HideInInspector]
	public TemplateEvent[] autoStartEvents =new TemplateEvent[0];
	[UnityEngine.HideInInspector]
	public TemplateEventButton autoStartButton;
	/// <summary>
	/// Time after which Update calls DoStart once. It starts at 0.5, so DoStart also runs soon
	/// after play begins unless OnReady moves it. It is set to 0 after firing.
	/// </summary>
	private float doStartTime =0.5f;
	private float doStartDelay =0.5f;
	public virtual void  Awake () 
	{
		service = ( kService)UnityEngine.Object.FindObjectOfType( typeof( kService) );
		// Outside play mode the kService builds its script and quick references.
		if ( !UnityEngine.Application.isPlaying && ( bool)service )
		{
			StartCoroutine_Auto( service.CreateScriptReferences() );
			service.CreateQuickReferences();
		}
		SetHiddenObjects();
		SetHiddenSounds();
		// Each companion component is added only if the object lacks it.
		if ( !( bool)( ( kComment)gameObject.GetComponent( typeof( kComment) ) ) )
		{
			gameObject.AddComponent( typeof( kComment) );
		}
		if ( !( bool)( ( GizmoLabel)gameObject.GetComponent( typeof( GizmoLabel) ) ) )
		{
			gameObject.AddComponent( typeof( GizmoLabel) );
		}
		if ( !( bool)( ( CameraLinkManager)gameObject.GetComponent( typeof( CameraLinkManager) ) ) )
		{
			gameObject.AddComponent( typeof( CameraLinkManager) );
		}
		if ( !( bool)( ( AudioManager)gameObject.GetComponent( typeof( AudioManager) ) ) )
		{
			gameObject.AddComponent( typeof( AudioManager) );
		}
		if ( !( bool)( ( CameraMovementManager)gameObject.GetComponent( typeof( CameraMovementManager) ) ) )
		{
			gameObject.AddComponent( typeof( CameraMovementManager) );
		}
		testMode =false;
		editMode.enabled =false;
		comment = ( kComment)gameObject.GetComponent( typeof( kComment) );
		if ( !( bool)comment )
		{
			gameObject.AddComponent( typeof( kComment) );
		}
		gizmoLabel = ( GizmoLabel)GetComponent( typeof( GizmoLabel) );
		if ( !( bool)gizmoLabel )
		{
			gameObject.AddComponent( typeof( GizmoLabel) );
			gizmoLabel = ( GizmoLabel)GetComponent( typeof( GizmoLabel) );
		}
		// The camera link manager may sit on any object in the scene; one is added here only if
		// none is found.
		cameraLinkManager = ( CameraLinkManager)UnityEngine.Object.FindObjectOfType( typeof( CameraLinkManager) );
		if ( !( bool)cameraLinkManager )
		{
			gameObject.AddComponent( typeof( CameraLinkManager) );
			cameraLinkManager = ( CameraLinkManager)GetComponent( typeof( CameraLinkManager) );
		}
		// Initialize runs only for an empty button list, so existing buttons are not built again.
		if ( buttons.Length ==0 )
		{
			Initialize();
			initialized =true;
		}
		allTemplateEvents = ( TemplateEvent[])UnityEngine.Object.FindObjectsOfType( typeof( TemplateEvent) );
	}
	public virtual void  SetHiddenObjects () 
	{
		UnityEngine.GameObject hiddenObject =null;
		// In play mode listed objects are shown again; in edit mode they are hidden. Entries that
		// are not GameObjects are coerced first, and null entries are skipped.
		if ( UnityEngine.Application.isPlaying )
		{
			System.Collections.IEnumerator enumerator = editMode.hideObjects.GetEnumerator();
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				if ( !( current is UnityEngine.GameObject) )
				{
					current = Boo.Lang.Runtime.RuntimeServices.Coerce( current, typeof( UnityEngine.GameObject) );
				}
				hiddenObject = ( UnityEngine.GameObject)current;
				if ( hiddenObject != null )
				{
					hiddenObject.SetActive( true );
				}
			}
		}
		else
		{
			System.Collections.IEnumerator enumerator = editMode.hideObjects.GetEnumerator();
			while (enumerator.MoveNext())
			{
				object current =enumerator.Current;
				if ( !( current is UnityEngine.GameObject) )
				{
					current = Boo.Lang.Runtime.RuntimeServices.Coerce( current, typeof( UnityEngine.GameObject) );
				}
				hiddenObject = ( UnityEngine.GameObject)current;
				if ( hiddenObject != null )
				{
					hiddenObject.SetActive( false );
				}
			}
		}
	}
	public virtual void  SetHiddenSounds () 
	{
	}
	public virtual void  UpdateHiddenObjects () 
	{
		// Visibility is reapplied only when the number of entries changes; replacing one entry
		// while keeping the count does not trigger it.
		if ( editMode.hideObjects.Length != editMode.lastHideObjects.Length )
		{
			SetHiddenObjects();
			editMode.lastHideObjects = editMode.hideObjects;
		}
	}
	public virtual void  DoAutoStart ( TemplateEventManagerAutoStartTiming timing ) 
	{
		int i =(int)0;
		for (; i < autoStart.Length;i++)
		{
			// Entries without an event, or with another timing, are skipped.
			if ( autoStart[i].@event && autoStart[i].timing ==timing )
			{
				object[] param =null;
				// Single entries start with params {false, null}; every other type passes null.
				if ( autoStart[i].type ==TemplateEventManagerAutoStartType.Single )
				{
					param = new object[]{
						false,
						null
					};
				}
				else
				{
					if ( autoStart[i].type ==TemplateEventManagerAutoStartType.Progress )
					{
						param =null;
					}
				}
				autoStart[i].@event.StartEvent( param );
			}
		}
	}
	public virtual bool  IsEventOnAutoStart ( TemplateEvent @event ) 
	{
		int i =(int)0;
		for (; i < autoStart.Length;i++)
		{
			if ( autoStart[i].@event ==@event )
			{
				return true;
			}
		}
		return false;
	}
	public virtual void  Initialize () 
	{
		int i =(int)0;
		kCameraManager cameraManager = k.cameraManager;
		// One button per kControlButtons entry, with the id copied over, in the same order.
		for (i =0; i < kControlButtons.buttons.Length;i++)
		{
			TemplateEventButton button = AddButton();
			button.id = kControlButtons.buttons[i].id;
		}
		if ( cameraManager )
		{
			// Null camera slots are skipped; each camera event targets that camera's Camera
			// component and is awakened right away.
			for (i =0; i < cameraManager.cameras.Length;i++)
			{
				if ( cameraManager.cameras[i] )
				{
					TemplateEventCamera @event = AddCameraEvent();
					@event.cameraTo = cameraManager.cameras[i].GetComponent< UnityEngine.Camera>();
					@event.Awake();
				}
			}
		}
	}
	public virtual void  Start () 
	{
		ClearComment();
		SetupVersionNote();
		UpdateDeprecated();
		// Draws "v" plus the version string as a grey label beside the manager.
		gizmoLabel.SetLabel( gameObject, Boo.Lang.Runtime.RuntimeServices.op_Addition( "v", version ), new UnityEngine.Color( 0.75f, 0.75f, 0.75f, (float)1 ), new UnityEngine.Vector3( 0.5f, (float)0, 1.5f ) );
		UnityEngine.GameObject main = gameObject;
		UnityEngine.Transform ancestor = transform;
		// Climbs the parents until an object named "Main Template" is reached; if none exists,
		// main ends as the topmost ancestor.
		while ( ( bool)ancestor )
		{
			main = ancestor.gameObject;
			ancestor = ancestor.parent;
			if ( main.name =="Main Template" )
			{
				break;
			}
		}
		if ( UnityEngine.Application.isPlaying )
		{
			if ( typeof( k) != null && ( bool)k.events )
			{
				// The found object is registered as a broadcast receiver of k.events, which is how
				// methods such as OnReady and OnControlButtonClick are reached.
				k.events.AddToReceivers( main, MessageSendingMethod.Broadcast, false );
			}
			DoAutoStart( TemplateEventManagerAutoStartTiming.OnStart );
		}
	}
	public virtual void  OnFadingIn () 
	{
		DoAutoStart( TemplateEventManagerAutoStartTiming.OnFadingIn );
	}
	public virtual System.Collections.IEnumerator  OnReady () 
	{
		int i =(int)0;
		// OnReady autostarts run before the wait below, and DoStart is pushed to doStartDelay
		// seconds from now.
		DoAutoStart( TemplateEventManagerAutoStartTiming.OnReady );
		doStartTime = UnityEngine.Time.time + doStartDelay;
		// Polls every 0.1 s until the control reports its externals as set.
		while (!k.control.HasExternalsBeenSet())
		{
			yield return new UnityEngine.WaitForSeconds( 0.1f );
		}
		if ( OverrideStartButton() )
		{
			// In edit mode with a valid start index, the start button named in the init data's
			// settings is switched off and the chosen button on.
			k.controlButtons.SetState( kJson.JsonToString( kData.dbinit[ "settings"][ "startButton"] ), false );
			k.controlButtons.SetState( buttons[editMode.autoStartButtonIndex].id, true );
		}
		if ( editMode.enabled )
		{
			// Edit-mode shortcuts: music ExternalAudio sources are stopped and no longer play on
			// awake, and every button's tool settings are forced to show texts and turn rotation
			// off.
			ExternalAudio[] externalAudios = (ExternalAudio[])(UnityEngine.Object.FindObjectsOfType( typeof( ExternalAudio) ));
			if ( editMode.setMusicOff )
			{
				for (i =0; i < externalAudios.Length;i++)
				{
					if ( externalAudios[i].type ==ExternalAudioType.Music )
					{
						externalAudios[i].GetComponent< UnityEngine.AudioSource>().Stop();
						externalAudios[i].playOnAwake =false;
					}
				}
			}
			for (i =0; i < buttons.Length;i++)
			{
				if ( editMode.setTextsOn )
				{
					buttons[i].toolButtons.titles.setVisibility =true;
					buttons[i].toolButtons.titles.visible =true;
					buttons[i].toolButtons.titles.setState =true;
					buttons[i].toolButtons.titles.state =true;
				}
				if ( editMode.setRotationOff )
				{
					buttons[i].toolButtons.rotating.setVisibility =true;
					buttons[i].toolButtons.rotating.visible =false;
					buttons[i].toolButtons.rotating.setState =true;
					buttons[i].toolButtons.rotating.state =false;
					buttons[i].toolButtons.rotationGesture.setState =true;
					buttons[i].toolButtons.rotationGesture.state =false;
				}
			}
			if ( OverrideStartButton() )
			{
				// Delays are reset before the chosen button is started directly.
				ResetDelay();
				buttons[editMode.autoStartButtonIndex].StartEvent();
			}
		}
		onReady =true;
	}
	public virtual void  UpdateDeprecated () 
	{
		int i =(int)0;
		// A legacy autoStartButton becomes a Progress entry, and each legacy autoStartEvents entry
		// a Single entry, unless the event is already listed. The new entries take the default
		// OnReady timing.
		if ( autoStartButton )
		{
			if ( !IsEventOnAutoStart( autoStartButton ) )
			{
				autoStart = ( TemplateEventManagerAutoStartStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof( TemplateEventManagerAutoStartStruct) , autoStart, new TemplateEventManagerAutoStartStruct[]{
					new TemplateEventManagerAutoStartStruct( autoStartButton, TemplateEventManagerAutoStartType.Progress )
				});
			}
			autoStartButton = null;
		}
		for (; i < autoStartEvents.Length;i++)
		{
			if ( autoStartEvents[i] )
			{
				if ( !IsEventOnAutoStart( autoStartEvents[i] ) )
				{
					autoStart = ( TemplateEventManagerAutoStartStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof( TemplateEventManagerAutoStartStruct) , autoStart, new TemplateEventManagerAutoStartStruct[]{
						new TemplateEventManagerAutoStartStruct( autoStartEvents[i], TemplateEventManagerAutoStartType.Single )
					});
				}
				autoStartEvents[i] = null;
			}
		}
	}
	public virtual void  SetupVersionNote ()
	{
		
	}
	public virtual TemplateEvent AddTemplateEvent () 
	{
		UnityEngine.GameObject @event = new UnityEngine.GameObject();
		@event.transform.parent = transform;
		// New generic events sit 3 units ahead on local z; Awake is called by hand on the new
		// component.
		@event.transform.localPosition = new UnityEngine.Vector3((float)0, (float)0, 3.0f);
		@event.AddComponent( typeof( TemplateEvent) );
		( ( TemplateEvent)(@event.GetComponent( typeof( TemplateEvent) )) ).Awake();
		return ( TemplateEvent)@event.GetComponent( typeof( TemplateEvent) );
	}
	public virtual TemplateEventButton AddButton () 
	{
		UnityEngine.GameObject button = new UnityEngine.GameObject();
		button.transform.parent = transform;
		// Buttons stack backwards on local z by slot: the first at 0, the next at -1, then -2.
		button.transform.localPosition = new UnityEngine.Vector3(0.0f, (float)0, -buttons.Length);
		button.AddComponent( typeof( TemplateEventButton) );
		TemplateEventButton templateButton = ( TemplateEventButton)(button.GetComponent( typeof( TemplateEventButton) ));
		templateButton.index =buttons.Length;
		templateButton.Awake();
		buttons = ( TemplateEventButton[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof( TemplateEventButton) , buttons, new TemplateEventButton[]{
			templateButton
		});
		return templateButton;
	}
	public virtual TemplateEventButtonToggle AddButtonToggle () 
	{
		UnityEngine.GameObject button = new UnityEngine.GameObject();
		button.transform.parent = transform;
		button.transform.localPosition = new UnityEngine.Vector3(0.0f, (float)0, -buttons.Length);
		button.AddComponent( typeof( TemplateEventButtonToggle) );
		TemplateEventButtonToggle templateToggle = ( TemplateEventButtonToggle)(button.GetComponent( typeof( TemplateEventButtonToggle) ));
		templateToggle.index =buttons.Length;
		templateToggle.Awake();
		// The toggle is stored in the button list as its TemplateEventButton component and takes
		// the next slot.
		buttons = ( TemplateEventButton[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof( TemplateEventButton) , buttons, new TemplateEventButton[]{
			( TemplateEventButton)(templateToggle.GetComponent( typeof( TemplateEventButton) ))
		});
		return templateToggle;
	}
	public virtual TemplateEventCamera AddCameraEvent () 
	{
		return AddCameraEvent( (TemplateEventButton)null );
	}
	public virtual TemplateEventCamera AddCameraEvent ( TemplateEventButton button ) 
	{
		UnityEngine.GameObject cameraEvent = new UnityEngine.GameObject();
		cameraEvent.transform.parent = transform;
		cameraEvent.transform.localPosition = new UnityEngine.Vector3((float)0, (float)0, (float)0);
		cameraEvent.AddComponent( typeof( TemplateEventCamera) );
		TemplateEventCamera templateCamera = ( TemplateEventCamera)(cameraEvent.GetComponent( typeof( TemplateEventCamera) ));
		// With a button, the new event is linked to it; without one, it gets an empty id and is
		// awakened directly.
		if ( (bool)button )
		{
			button.AddLinkedEvent( templateCamera );
		}
		else
		{
			templateCamera.id =string.Empty;
			templateCamera.Awake();
		}
		return templateCamera;
	}
	public virtual void  AddAnimationEvent () 
	{
		// Overload that discards the created event.
		AddAnimationEvent( (TemplateEventButton)null );
	}
	public virtual TemplateEventAnimations AddAnimationEvent ( TemplateEventButton button ) 
	{
		UnityEngine.GameObject animationEvent = new UnityEngine.GameObject();
		animationEvent.transform.parent = transform;
		animationEvent.transform.localPosition = new UnityEngine.Vector3((float)0, (float)0, (float)0);
		animationEvent.AddComponent( typeof( TemplateEventAnimations) );
		TemplateEventAnimations templateAnimations = ( TemplateEventAnimations)(animationEvent.GetComponent( typeof( TemplateEventAnimations) ));
		if ( (bool)button )
		{
			button.AddLinkedEvent( templateAnimations );
		}
		else
		{
			templateAnimations.id =string.Empty;
			templateAnimations.Awake();
		}
		return templateAnimations;
	}
	public virtual void  AddWindowEvent () 
	{
		AddWindowEvent( (TemplateEventButton)null );
	}
	public virtual TemplateEventWindow AddWindowEvent ( TemplateEventButton button ) 
	{
		UnityEngine.GameObject windowEvent = new UnityEngine.GameObject();
		windowEvent.transform.parent = transform;
		windowEvent.transform.localPosition = new UnityEngine.Vector3((float)0, (float)0, (float)0);
		windowEvent.AddComponent( typeof( TemplateEventWindow) );
		TemplateEventWindow templateWindow = ( TemplateEventWindow)(windowEvent.GetComponent( typeof( TemplateEventWindow) ));
		if ( (bool)button )
		{
			button.AddLinkedEvent( templateWindow );
		}
		else
		{
			templateWindow.id =string.Empty;
			templateWindow.Awake();
		}
		return templateWindow;
	}
	public virtual void  ClearComment () 
	{
		if ( (bool)comment )
		{
			comment.text =string.Empty;
		}
	}
	public virtual void  Update () 
	{
		// Fires DoStart once, the first frame Time.time passes doStartTime, then sets it to 0.
		if ( doStartTime >0 )
		{
			if ( UnityEngine.Time.time >doStartTime )
			{
				doStartTime =0;
				DoStart();
			}
		}
		if ( ( bool)gizmoLabel )
		{
			// The gizmo label follows drawGizmo and is fetched again if it was lost.
			gizmoLabel.enabled =drawGizmo;
		}
		else
		{
			gizmoLabel = ( GizmoLabel)GetComponent( typeof( GizmoLabel) );
		}
		UpdateActions();
	}
	public virtual void  UpdateActions () 
	{
		int i =(int)0;
		// Strictly sequential: each entry is updated, and the loop stops at the first one that has
		// not both started and ended. For [A ended, B started, C], A and B are updated and C is
		// left for later. Finished entries stay in the queue and are updated each frame.
		for ( i =0; i < actionQueue.Length;i++ )
		{
			bool waitOn =false;
			actionQueue[i].Update();
			if ( actionQueue[i].started )
			{
				if ( !actionQueue[i].ended )
				{
					waitOn =true;
				}
			}
			else
			{
				waitOn =true;
			}
			if ( waitOn )
			{
				return;
			}
		}
	}
	public virtual void  OnBeforeCameraChange ( object[] @params ) 
	{
		object fromObj = @params[0];
		if ( !( fromObj is kCameraControl) )
		{
			fromObj = Boo.Lang.Runtime.RuntimeServices.Coerce( fromObj, typeof( kCameraControl) );
		}
		kCameraControl cameraFrom = (kCameraControl)fromObj;
		object toObj  = @params[1];
		if ( !( toObj is kCameraControl) )
		{
			toObj = Boo.Lang.Runtime.RuntimeServices.Coerce( toObj, typeof( kCameraControl) );
		}
		kCameraControl cameraTo = (kCameraControl)toObj;
		// Only the camera being left is used; leaving the loader camera triggers the OnFadingIn
		// autostarts.
		CheckLoaderCamFadeOut( cameraFrom );
	}
	public virtual void  OnCameraFadedOut ( object[] @params ) 
	{
		object fromObj = @params[0];
		if ( !( fromObj is kCameraControl) )
		{
			fromObj = Boo.Lang.Runtime.RuntimeServices.Coerce( fromObj, typeof( kCameraControl) );
		}
		kCameraControl cameraFrom = (kCameraControl)fromObj;
		object toObj = @params[1];
		if ( !( toObj is kCameraControl) )
		{
			toObj = Boo.Lang.Runtime.RuntimeServices.Coerce( toObj, typeof( kCameraControl) );
		}
		kCameraControl cameraTo = (kCameraControl)toObj;
		object fadingObj = @params[2];
		if ( !( fadingObj is FadingStruct) )
		{
			fadingObj = Boo.Lang.Runtime.RuntimeServices.Coerce( fadingObj, typeof( FadingStruct) );
		}
		FadingStruct fading = (FadingStruct)fadingObj;
		CheckLoaderCamFadeOut( cameraFrom );
	}
	public virtual void  CheckLoaderCamFadeOut ( kCameraControl cameraFrom ) 
	{
		if ( cameraFrom !=null && cameraFrom.name ==kConstants.LOADER_CAMERA_OBJECT )
		{
			OnFadingIn();
		}
	}
	public virtual void  DoStart () 
	{
		// Only entries already in the queue are flagged; entries appended later keep the doStart
		// value they were created with.
		started =true;
		int i =(int)0;
		for (; i < actionQueue.Length;i++ )
		{
			actionQueue[i].doStart =true;
		}
	}
	public virtual System.Collections.IEnumerator  OnControlButtonClick ( object[] @params ) 
	{
		object infoObj =@params[0];
		if ( !( infoObj is ControlButtonStruct) )
		{
			infoObj = Boo.Lang.Runtime.RuntimeServices.Coerce( infoObj, typeof( ControlButtonStruct) );
		}
		ControlButtonStruct info = (ControlButtonStruct)infoObj;
		ControlButtonStruct toggleInfo =null;
		// The toggle partner is read only when a second, truthy parameter is given.
		if ( @params.Length >1 && Boo.Lang.Runtime.RuntimeServices.ToBool( @params[1] ) )
		{
			object toggleObj =@params[1];
			if ( !( toggleObj is ControlButtonStruct) )
			{
				toggleObj = Boo.Lang.Runtime.RuntimeServices.Coerce( toggleObj, typeof( ControlButtonStruct) );
			}
			toggleInfo = (ControlButtonStruct)toggleObj;
		}
		// A click during a running reset wait is refused: the clicked button is set off and its
		// toggle partner back on.
		if ( waitingOnResetCount >-9999 )
		{
			UnityEngine.Debug.Log( "Abort Button State" );
			k.controlButtons.SetState( info.id, false );
			if ( toggleInfo !=null )
			{
				k.controlButtons.SetState( toggleInfo.id, true );
			}
		}
		else
		{
			int index =GetButtonIndexByName( info.id );
			// For a button with resetOnClick, the countdown starts at the number of buttons, so 4
			// buttons need 4 RegisterResetDone calls. The wait also ends after
			// waitingOnResetInterval seconds.
			if ( index >-1 && index <buttons.Length && buttons[index].resetOnClick )
			{
				waitingOnResetStart = UnityEngine.Time.time;
				waitingOnResetCount =buttons.Length;
				ResetDelay();
			}
			// Without a reset the counter is -9999, so this loop is skipped and the event starts
			// at once.
			while (waitingOnResetCount >0)
			{
				if ( waitingOnResetStart + waitingOnResetInterval <UnityEngine.Time.time )
				{
					UnityEngine.Debug.Log( "Reset wait TIMEOUT!" );
					break;
				}
				yield return new UnityEngine.WaitForSeconds( 0.25f );
			}
			// The sentinel is restored before the button starts, so later clicks are accepted
			// again.
			waitingOnResetCount =-9999;
			int i =GetButtonIndexByName( info.id );
			if ( i >-1 )
			{
				buttons[i].StartEvent( (object[])null );
			}
			lastButtonClicked = info.id;
		}
	}
	public virtual void  StopLinkedEvents () 
	{
		int i =(int)0;
		for (; i < allTemplateEvents.Length;i++ )
		{
			allTemplateEvents[i].StopLinkedEvents();
		}
		// The autoStart list is emptied as well.
		autoStart = new TemplateEventManagerAutoStartStruct[0];
	}
	public virtual void  ResetDelay () 
	{
		int i =(int)0;
		for (; i < allTemplateEvents.Length;i++ )
		{
			allTemplateEvents[i].ResetDelay();
		}
		// Every recorded launch time is dropped together with the event delays.
		ResetEventLaunchTimeStamp();
	}
	public virtual void  RegisterResetDone () 
	{
		waitingOnResetCount -=1;
	}
	public virtual void  SetButtonIndex ( TemplateEventButton button, int newIndex ) 
	{
		int index =-1;
		int i =(int)0;
		// Finds the button's slot, swaps it with newIndex and fixes both index fields. A button
		// not in the list leaves the order unchanged. Example: moving the button at slot 3 to slot
		// 1 puts the former slot-1 button in slot 3.
		for ( i =0; i < buttons.Length;i++ )
		{
			if ( buttons[i] ==button )
			{
				index =i;
				break;
			}
		}
		if ( index >-1 )
		{
			TemplateEventButton tempButton = buttons[newIndex];
			buttons[newIndex] =buttons[index];
			buttons[index] =tempButton;
			buttons[index].index =index;
			buttons[newIndex].index =newIndex;
		}
	}
	public virtual void  SetToolButtons ( TemplateEventButtonToolbuttonSettings toolButtons ) 
	{
		if ( toolButtons.info.setVisibility )
		{
			// Visibility settings are applied first, then states. For info, a given id with text
			// loads that info, makes its button visible, and opens the info page when its state is
			// on. An id without text hides the page.
			k.control.SetInfoVisible( toolButtons.info.visible );
			if ( toolButtons.info.id !=string.Empty )
			{
				InfoStruct info = kService.infos.GetInfo( toolButtons.info.id );
				if ( info !=null && info.HasText() )
				{
					kService.infoPage.SetInfo( info );
					k.control.SetInfoVisible( true );
					if ( toolButtons.info.setState && toolButtons.info.state )
					{
						k.pageManager.ShowPage( kConstants.PAGE_ID_INFO );
					}
				}
				else
				{
					k.pageManager.HidePage();
				}
			}
		}
		if ( toolButtons.anaglyph.setVisibility )
		{
			k.control.SetAnaglyphVisible( toolButtons.anaglyph.visible );
		}
		if ( toolButtons.sound.setVisibility )
		{
			// A sound button with dependences works out its visibility from the external audio;
			// otherwise the plain visible flag is used.
			if ( toolButtons.sound.dependence.Length >0 )
			{
				toolButtons.sound.UpdateExternalAudioDependence();
			}
			else
			{
				k.control.SetVolumeVisible( toolButtons.sound.visible );
			}
		}
		if ( toolButtons.panning.setVisibility )
		{
			k.control.SetPanningVisible( toolButtons.panning.visible );
		}
		if ( toolButtons.rotating.setVisibility )
		{
			k.control.SetRotatingVisible( toolButtons.rotating.visible );
		}
		if ( toolButtons.titles.setVisibility )
		{
			k.control.SetTextsVisible( toolButtons.titles.visible );
		}
		if ( toolButtons.textGame.setVisibility )
		{
			k.control.SetTextGameVisible( toolButtons.textGame.visible );
		}
		if ( toolButtons.textMode.setVisibility )
		{
			k.control.SetTextModesVisible( toolButtons.textMode.visible );
		}
		// The info state separately shows or hides the info page through its own calls.
		if ( toolButtons.info.setState )
		{
			if ( toolButtons.info.state )
			{
				StartCoroutine_Auto( ( ( kPage)k.infoPage ).Show() );
			}
			else
			{
				k.infoPage.Hide();
			}
		}
		if ( toolButtons.anaglyph.setState )
		{
			k.control.SetAnaglyph( toolButtons.anaglyph.state );
		}
		if ( toolButtons.sound.setVolume )
		{
			k.control.SetVolume( toolButtons.sound.volume );
		}
		if ( toolButtons.panning.setState )
		{
			k.control.SetPanning( toolButtons.panning.state );
		}
		if ( toolButtons.rotating.setState )
		{
			k.control.SetRotating( toolButtons.rotating.state );
		}
		if ( toolButtons.rotationGesture.setState )
		{
			k.control.SetRotationGesture( toolButtons.rotationGesture.state );
		}
		if ( toolButtons.titles.setState )
		{
			k.control.SetTexts( toolButtons.titles.state );
		}
		if ( toolButtons.textMode.setState )
		{
			k.control.SetTextMode( toolButtons.textMode.state );
		}
	}
	public virtual void  DebugLog ( string log ) 
	{
		if ( ( bool)comment )
		{
			// Appends the line and a newline to the attached comment's text.
			comment.text = Boo.Lang.Runtime.RuntimeServices.op_Addition( comment.text, Boo.Lang.Runtime.RuntimeServices.op_Addition( log, "\n") );
		}
	}
	public virtual void  RegisterEventStart ( TemplateEvent @event ) 
	{
		string indent = string.Empty;
		// Each ancestor adds "..", so an event with a parent and a grandparent logs "Event Start:
		// ....name".
		for (TemplateEvent parent = @event.parentEvent; ( bool)parent ;parent = parent.parentEvent)
		{
			indent = Boo.Lang.Runtime.RuntimeServices.op_Addition( "..", indent );
		}
		DebugLog( Boo.Lang.Runtime.RuntimeServices.op_Addition( Boo.Lang.Runtime.RuntimeServices.op_Addition( "Event Start: ", indent ), @event.name ) );
	}
	public virtual void  RegisterEventEnd ( TemplateEvent @event ) 
	{
		string indent =string.Empty;
		for (TemplateEvent parent =@event.parentEvent; (bool)parent; parent =parent.parentEvent)
		{
			indent = Boo.Lang.Runtime.RuntimeServices.op_Addition( "..", indent );
		}
		DebugLog( Boo.Lang.Runtime.RuntimeServices.op_Addition( Boo.Lang.Runtime.RuntimeServices.op_Addition( "Event End: ", indent ), @event.name ) );
	}
	public virtual TemplateEventButton GetButtonByName ( string id ) 
	{
		TemplateEventButton button =null;
		int i =(int)0;
		for ( i =0; i < buttons.Length;i++ )
		{
			// Case-insensitive id match; null slots are skipped and the first match wins.
			if ( buttons[i] !=null && buttons[i].id.ToLower() ==id.ToLower() )
			{
				button = buttons[i];
				break;
			}
		}
		return button;
	}
	public virtual int GetButtonIndexByName ( string id ) 
	{
		int i =(int)0;
		for (; i < buttons.Length;i++)
		{
			if ( buttons[i] && buttons[i].id.ToLower() ==id.ToLower() )
			{
				return i;
			}
		}
		return -1;
	}
	public virtual void  ButtonClick ( string buttonName ) 
    {
		// An unknown name gives -1, which the index overload logs as out of range.
		ButtonClick( GetButtonIndexByName( buttonName ) );
	}
	public virtual void  ButtonClick ( int index ) 
	{
		if ( index >-1 && index <buttons.Length )
		{
			( ( TemplateEvent)buttons[index] ).StartEvent( (object[])null );
		}
		else
		{
			UnityEngine.Debug.Log( Boo.Lang.Runtime.RuntimeServices.op_Addition( "button index out of range : ", ( object)index ) );
		}
	}
	public virtual bool  OverrideStartButton () 
	{
		// True only in edit mode with autoStartButtonIndex in the range 0 to buttons.Length - 1.
		bool result = editMode.enabled;
		if ( result )
		{
			result = editMode.autoStartButtonIndex >-1;
		}
		if ( result )
		{
			result = editMode.autoStartButtonIndex < buttons.Length;
		}
		return result;
	}
	public virtual void  OnDataLoaded ( object[] @params ) 
	{
		
	}
	public virtual string GetRootDir () 
	{
		return string.Empty;
	}
	public virtual void  OverrideAutoStart ( string buttonId ) 
	{
		int i;
		TemplateEventButton button =null;
		// Replaces all autostarts with the related events of the button whose id matches exactly;
		// an unknown id leaves autoStart empty.
		autoStart = new TemplateEventManagerAutoStartStruct[0];
		for (i =0; i < buttons.Length;i++)
		{
			if ( buttons[i].id ==buttonId )
			{
				button = buttons[i];
				break;
			}
		}
		if ( button )
		{
			TemplateEventCamera[] cameraEvents = new TemplateEventCamera[0];
			// Only direct linked events of the button are checked for camera events.
			for (i =0; i < button.linkedEvents.Length;i++)
			{
				TemplateEventCamera cameraEvent = ( TemplateEventCamera)(button.linkedEvents[i].GetComponent( typeof( TemplateEventCamera) ));
				if ( (bool)cameraEvent )
				{
					cameraEvents = ( TemplateEventCamera[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof( TemplateEventCamera), cameraEvents, new TemplateEventCamera[]{
						cameraEvent
					});
				}
			}
			string cameraName =string.Empty;
			// The first camera event with a target sets the name; a later one with
			// negateCameraFromMatch overrides it.
			for (i =0; i < cameraEvents.Length;i++)
			{
				if ( cameraName ==string.Empty && (bool)cameraEvents[i].cameraTo )
				{
					cameraName = cameraEvents[i].cameraTo.name;
				}
				else
				{
					if ( cameraEvents[i].negateCameraFromMatch )
					{
						cameraName = cameraEvents[i].cameraTo.name;
					}
				}
			}
			if ( cameraName !=string.Empty && (bool)k.cameraManager )
			{
				// Keeps the current camera index when no camera has that name, then asks the
				// service to use the index as its original camera.
				int index =k.cameraManager.cameraIndex;
				for (i =0; i < k.cameraManager.cameras.Length; i++ )
				{
					if ( k.cameraManager.cameras[i].name ==cameraName )
					{
						index =i;
						break;
					}
				}
				if ( (bool)service )
				{
					service.OverrideOriginalCamera( index );
				}
			}
			TemplateEvent[] relateds =GetRelatedEvents( button );
			for (i =0; i < relateds.Length;i++)
			{
				// Every related event that is not a camera event becomes a Single autostart at
				// OnFadingIn.
				if ( !( bool)( ( TemplateEventCamera)(relateds[i].GetComponent( typeof( TemplateEventCamera) )) ) )
				{
					AddAutoStart( relateds[i], TemplateEventManagerAutoStartType.Single, TemplateEventManagerAutoStartTiming.OnFadingIn );
				}
			}
		}
	}
	public virtual TemplateEvent[] GetRelatedEvents ( TemplateEvent @event ) 
	{
		// Pre-order walk: the event, then each linked subtree in turn. B linked to [C, D], with C
		// linked to [E], gives [B, C, E, D]; an event reached through two links appears twice.
		int i =(int)0;
		TemplateEvent[] result = new TemplateEvent[0];
		result = ( TemplateEvent[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof( TemplateEvent) , result, new TemplateEvent[]{
			@event
		});
		for (i =0; i < @event.linkedEvents.Length;i++)
		{
			result = ( TemplateEvent[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof( TemplateEvent) , result, GetRelatedEvents( @event.linkedEvents[i] ) );
		}
		return result;
	}
	public virtual void  AddAutoStart ( TemplateEvent @event, TemplateEventManagerAutoStartType type, TemplateEventManagerAutoStartTiming timing ) 
	{
		TemplateEventManagerAutoStartStruct autoStartStruct = new TemplateEventManagerAutoStartStruct();
		autoStartStruct.@event = @event;
		autoStartStruct.type = type;
		autoStartStruct.timing = timing;
		autoStart = ( TemplateEventManagerAutoStartStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof( TemplateEventManagerAutoStartStruct) , autoStart, new TemplateEventManagerAutoStartStruct[]{
			autoStartStruct
		});
	}
	public virtual void  OnCreateTemplateEventAction ( object[] @params ) 
	{
		int i =(int)0;
		object actionObj = @params[0];
		if ( !( actionObj is TemplateEventActionData) )
		{
			actionObj = Boo.Lang.Runtime.RuntimeServices.Coerce( actionObj, typeof( TemplateEventActionData) );
		}
		TemplateEventActionData action = (TemplateEventActionData)actionObj;
		TemplateEventActionType type = action.type;
		// Only Button actions are queued, for the first button with the exact id and with doStart
		// false; no match queues nothing.
		if(type == TemplateEventActionType.Button) {
			for (i =0; i < buttons.Length;i++)
			{
				if ( buttons[i].id ==action.id )
				{
					actionQueue = ( TemplateEventManagerActionStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof( TemplateEventManagerActionStruct) , actionQueue, new TemplateEventManagerActionStruct[]{
						new TemplateEventManagerActionStruct( buttons[i], action, false )
					});
					break;
				}
			}
		}
	}
	public virtual void  SetEventLaunchTimeStamp ( float _eventLaunchTimeStamp, TemplateEvent templateEvent ) 
	{
		// Appends without replacing, so one event can have several records.
		eventLaunchTimeStampData = ( EventLaunchTimeStampData[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof( EventLaunchTimeStampData) , eventLaunchTimeStampData, new EventLaunchTimeStampData[]{
			new EventLaunchTimeStampData( _eventLaunchTimeStamp, templateEvent )
		});
	}
	public virtual void  ResetEventLaunchTimeStamp () 
	{
		eventLaunchTimeStampData = new EventLaunchTimeStampData[0];
	}
	public virtual void  ResetEventLaunchTimeStamp ( TemplateEvent templateEvent ) 
	{
		int i =(int)0;
		for ( i =0; i < eventLaunchTimeStampData.Length;i++ )
		{
			// Zeroes that event's records instead of removing them.
			if ( eventLaunchTimeStampData[i].templateEvent ==templateEvent && eventLaunchTimeStampData[i].eventLaunchTimeStamp >0 )
			{
				eventLaunchTimeStampData[i].eventLaunchTimeStamp =0;
			}
		}
	}
	public virtual float GetEventLaunchTimeStamp ( TemplateEvent templateEvent ) 
	{
		int i =(int)0;
		for ( i =0; i < eventLaunchTimeStampData.Length;i++ )
		{
			// Returns the first positive record for the event; 0 means none is recorded.
			if ( eventLaunchTimeStampData[i].templateEvent ==templateEvent && eventLaunchTimeStampData[i].eventLaunchTimeStamp >0 )
			{
				return eventLaunchTimeStampData[i].eventLaunchTimeStamp;
			}
		}
		return (float)0;
	}
	public virtual void  Main () 
	{
		
	}
}
