/*
 * Applies the viewer's settings and control visibility, and keeps kGlobals, the engine components,
 * the menus and the startup (dbinit) data in step with each other. SetupFromService reads the
 * service JSON but skips any key that the startup JSON also holds. SetupFromDbinit applies the
 * startup JSON, HasExternalsBeenSet reports when both passes have finished, and SetupFromGlobals
 * later reapplies whatever kGlobals holds. Most setters come in pairs, and the short overload
 * passes SenderType.Anything. In most setters that branch on the sender, Value updates kGlobals,
 * menu and setting states and startup data only; Anything does all of that and also drives the
 * engine; the other senders drive the engine and kGlobals but leave menu states and startup data
 * alone. The On... handlers receive UI and camera events as object arrays and route them to these
 * setters, and most click handlers skip ids listed in the override arrays.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Boo.Lang;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Main/Control")]
public class kControl : kAsset 
{
	/// <summary>
	/// Flags that switch automatic behaviours on: startButton for SetupStartButton, changeInfo and
	/// changeTitle for info and title updates, and changeControlButtonState and
	/// changeControlIconState for flipping button and icon states in the click handlers.
	/// </summary>
	public AutomatedStruct			automated						=new AutomatedStruct();
	/// <summary>
	/// Tool button ids whose default handling is switched off: each tool button handler that checks
	/// IsToolButtonOverridden returns without acting for a listed id. An empty array overrides
	/// nothing.
	/// </summary>
	public string[]					overrideToolButtons				=new string[0];
	/// <summary>
	/// Popup menu item ids that the popup handlers skip, matched exactly through
	/// IsPopupMenuItemOverridden.
	/// </summary>
	public string[]					overridePopupMenuItems			=new string[0];
	/// <summary>
	/// Submenu item ids that OnSubmenuItemClick and the text mode submenu handlers skip.
	/// </summary>
	public string[]					overrideSubmenuItems			=new string[0];
	/// <summary>
	/// Setting ids that the OnSetting... handlers skip, checked through IsSettingOverridden.
	/// </summary>
	public string[]					overrideSettings				=new string[0];
	
	/// <summary>
	/// When false, SetupFromService applies nothing and never sets serviceHasBeenSet, so
	/// HasExternalsBeenSet stays false.
	/// </summary>
	public bool						setupFromService				=true;
	/// <summary>
	/// When false, SetupFromDbinit applies nothing, though it still marks its pass as done.
	/// </summary>
	public bool						setupFromDbinit					=true;
	
	public bool						optimizeMeshData				=true;

	[HideInInspector]
	public string					editorVersion					="4.5.5";

	/// <summary>
	/// Completion flags for the two setup passes; HasExternalsBeenSet needs both to be true.
	/// </summary>
	bool							dbinitHasBeenSet				=false;
	bool							serviceHasBeenSet				=false;

	/// <summary>
	/// Quiz windows collected in Awake; HasEnoughItemForBoardGame scans them for board game items
	/// and skips null entries.
	/// </summary>
	WindowQuiz[]					windowQuiz						=new WindowQuiz[0];
	/// <summary>
	/// Last volume sent by Update. It starts at -1, so the first armed change is sent unless the
	/// volume itself is -1.
	/// </summary>
	float							lastVolume						=-1.0f;
	/// <summary>
	/// Armed by every SetVolume call and cleared by Update only after the message has been sent, so
	/// a change made while a button is held is still reported later.
	/// </summary>
	bool							sendMessageOnVolumeChanged		=false;
	/// <summary>
	/// Guards the VR camera prefab so SetVR instantiates it at most once.
	/// </summary>
	bool							vrCameraLoaded					=false;
	/// <summary>
	/// Starts true and changes only through SetQuizAvailability.
	/// </summary>
	bool							isQuizAvailable					=true;

	
	override public void Awake()
	{
		// Gathers the quiz windows found at Awake time, which GetWindowQuiz and
		// HasEnoughItemForBoardGame read later.
		windowQuiz					=FindObjectsOfType(typeof(WindowQuiz)) as WindowQuiz[];
	}
	
	override public WindowQuiz[] GetWindowQuiz()
	{
		return						windowQuiz;
	}

	/// <summary>
	/// Polls each frame, but does nothing before kGlobals.sceneStarted is set or while no volume
	/// change is pending.
	/// </summary>
	override public void Update()
	{
		if(kGlobals.sceneStarted)
		{
			if(sendMessageOnVolumeChanged)
			{
				if(kGlobals.volume!=lastVolume)
				{
					if(!Input.GetMouseButton(0) && !Input.GetMouseButton(1) && !Input.GetMouseButton(2))
					{
						if(Input.touches.Length==0)								
						{
							// Reports volume once per change, only after all mouse buttons are up
							// and no touches remain, so dragging a slider sends one message
							// instead of one per frame. The value is multiplied by 10 before
							// sending: a volume of 0.7 is sent as "7".
							k.events.DoSendJsonMsgToTelriLia("{\"OnVolumeChanged\":{\"volume\":\""+kGlobals.volume*10+"\"}}");
							// Remembering the sent value stops Update from sending it again next
							// frame; the flag is cleared only once the message has gone out.
							lastVolume					=kGlobals.volume;
							sendMessageOnVolumeChanged	=false;					
						}
					}					
				}
    		}
		}
	}
	
	/// <summary>
	/// The startup-data flag is set at the end of every SetupFromDbinit call, but the service flag
	/// is set only when setupFromService is true.
	/// </summary>
	override public bool HasExternalsBeenSet()
	{
		return						dbinitHasBeenSet && serviceHasBeenSet;
	}
	
	/// <summary>
	/// Exact, case-sensitive match against the override list; the three methods below work the same
	/// way on their own lists.
	/// </summary>
	override public bool IsToolButtonOverridden(string id)
	{
		return						overrideToolButtons.Contains(id);
	}

	override public bool IsPopupMenuItemOverridden(string id)
	{
		return						overridePopupMenuItems.Contains(id);
	}

	override public bool IsSubmenuItemOverridden(string id)
	{
		return						overrideSubmenuItems.Contains(id);
	}

	override public bool IsSettingOverridden(string id)
	{
		return						overrideSettings.Contains(id);
	}

	/// <summary>
	/// Selects the start button from settings in the startup data, but only when
	/// automated.startButton is on and the stored id names a known control button.
	/// </summary>
	override public void SetupStartButton()
	{
		if(automated.startButton)
		{
			// The key path is built from the settings id and the start-button key constant, joined
			// by "/", as kJson.JsonContainsKey expects.
			if(kJson.JsonContainsKey(kData.dbinit, kConstants.JSON_SETTINGS_ID+"/"+kConstants.JSON_SETTINGS_START_BUTTON))
			{												
				string startId		=kJson.JsonToString(kData.dbinit[kConstants.JSON_SETTINGS_ID][kConstants.JSON_SETTINGS_START_BUTTON]);
				// GetButton returns null for an unknown id, and the null check below then skips
				// all the rest.
				ControlButtonStruct startButton=k.controlButtons.GetButton(startId);
							
				// The start id becomes both the start button and the current button in kGlobals,
				// which SetupFromGlobals later uses to restore the current button.
				if(startButton!=null)
				{
					kGlobals.startButtonId		=startId;
					kGlobals.currentButtonId	=startId;

					// A fallback button already set elsewhere is kept; the start id fills it only
					// when it is empty.
					if(k.controlButtons.fallbackControlButton=="")
					{
						k.controlButtons.fallbackControlButton=startId;
					}
					
					k.controlButtons.SetCurrentButton(startButton);
							
					// Toggle buttons never change the info page; only a plain button with an info
					// entry that has text does.
					if(automated.changeInfo && !startButton.toggle)
					{
						InfoStruct info=k.infos.GetInfo(startButton.infoId);
					
						if(info!=null)
						{
							if(info.HasText())
							{
								k.infoPage.SetInfo(info);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Unlike SetupFromDbinit, this pass reads no page, texts or secondaryLanguage setting and no
	/// info, panning, rotating, texts or textGame control.
	/// </summary>
	override public void SetupFromService()
	{
		if(setupFromService)
		{
			// Each setting sits in its own try block, so a malformed or missing value skips only
			// that setting and the rest still apply.
			try
			{
				// Reads the skin size list for the current skin base, to decide whether the size
				// group is worth showing.
				string skinBaseId	=k.skinManager.GetCurrentSkinBaseId();
			
				// Both paths are checked before indexing, because indexing a missing key throws,
				// and the catch below would then skip this setting silently.
				if(kJson.JsonContainsKey(kData.service, "skins/"+skinBaseId) && kJson.JsonContainsKey(kData.service, "skins/"+skinBaseId+"/skinSizes"))
				{
					JsonData skinSizesData=kData.service["skins"][skinBaseId]["skinSizes"];
					
					// With only one size available for the current skin base there is nothing to
					// choose, so the skin size group is hidden.
					if(skinSizesData.Count==1)
					{
						SetSkinSizeVisible(false);
					}
				}
			}				
			catch(Exception e)
			{
			}
		
		
			try
			{			
				// Each service setting applies only when the startup data does not carry the same
				// key, so startup data always wins over service data for the same key.
				if(kJson.JsonContainsKey(kData.service, "settings/anaglyph") && !kJson.JsonContainsKey(kData.dbinit, "settings/anaglyph"))
    			{
    				// For a key present in both sources, the service value is never applied here,
    				// so startup data wins whichever pass runs first.
    				SetAnaglyph(kJson.JsonToBoolean(kData.service[kConstants.JSON_SETTINGS_ID]["anaglyph"]));
				}
			}				
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/boardGame") && !kJson.JsonContainsKey(kData.dbinit, "settings/boardGame"))
				{
					// SetBoardGame only stores the flag; SetBoardGameVisible reads it later when
					// deciding whether to show the give-task icon.
					SetBoardGame(kJson.JsonToBoolean(kData.service[kConstants.JSON_SETTINGS_ID]["boardGame"]));
				}
			}				
			catch(Exception e)
			{
			}

			try
			{
				// Contrast applies only when the value, minimum and maximum are all present in the
				// service and all absent from the startup data; a partial set changes nothing.
				if(	kJson.JsonContainsKey(kData.service, "settings/contrast") && !kJson.JsonContainsKey(kData.dbinit, "settings/contrast")	&&
					kJson.JsonContainsKey(kData.service, "settings/contrastMin") && !kJson.JsonContainsKey(kData.dbinit, "settings/contrastMin") &&
					kJson.JsonContainsKey(kData.service, "settings/contrastMax") && !kJson.JsonContainsKey(kData.dbinit, "settings/contrastMax"))
				{
					// The Anything sender makes SetContrast update the contrast component, the
					// settings slider and the startup data in one call.
					SetContrast(kJson.JsonToFloat(kData.service[kConstants.JSON_SETTINGS_ID]["contrast"]), kJson.JsonToFloat(kData.service[kConstants.JSON_SETTINGS_ID]["contrastMin"]), kJson.JsonToFloat(kData.service[kConstants.JSON_SETTINGS_ID]["contrastMax"]), SenderType.Anything);
				}
			}				
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/demo") && !kJson.JsonContainsKey(kData.dbinit, "settings/demo"))
				{
    				// SetDemo with the Anything sender stores the flag, raises the demo event and
    				// marks the demo setting.
    				SetDemo(kJson.JsonToBoolean(kData.service[kConstants.JSON_SETTINGS_ID]["demo"]));
				}
			}
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/doubleClick") && !kJson.JsonContainsKey(kData.dbinit, "settings/doubleClick"))
				{
					// Only stored and written back; OnDoubleClicked reads kGlobals.doubleClick
					// when deciding whether a double click toggles texts.
					SetDoubleClick(kJson.JsonToBoolean(kData.service[kConstants.JSON_SETTINGS_ID]["doubleClick"]));
				}
			}				
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/dragDrop") && !kJson.JsonContainsKey(kData.dbinit, "settings/dragDrop"))
				{
					// The settings/dragDrop value sets whether drag and drop may be shown, not the
					// drag-and-drop state itself; OnCameraChanged applies the same key again on
					// every camera change.
					SetDragDropVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_SETTINGS_ID]["dragDrop"]));
				}
			}				
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/drawing") && !kJson.JsonContainsKey(kData.dbinit, "settings/drawing"))
				{
    				SetDrawing(kJson.JsonToBoolean(kData.service[kConstants.JSON_SETTINGS_ID]["drawing"]));
				}
			}				
			catch(Exception e)
			{
			}

			
			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/exercise") && !kJson.JsonContainsKey(kData.dbinit, "settings/exercise"))
				{
					// SetExercise only stores the flag in kGlobals.
					SetExercise(kJson.JsonToBoolean(kData.service[kConstants.JSON_SETTINGS_ID]["exercise"]));
				}
			}				
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/fontSize") && !kJson.JsonContainsKey(kData.dbinit, "settings/fontSize"))
				{
					// The integer from JSON widens to the float that SetFontSize takes, so a
					// stored 2 becomes the font size 2.0.
					SetFontSize(kJson.JsonToInt(kData.service[kConstants.JSON_SETTINGS_ID]["fontSize"]));
				}
			}				
			catch(Exception e)
			{
			}
			
			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/frameRate") && !kJson.JsonContainsKey(kData.dbinit, "settings/frameRate"))
				{
					// SetFrameRate turns -1 into 60 and ignores the call altogether while the site
					// lock is hijacked.
					SetFrameRate(kJson.JsonToInt(kData.service[kConstants.JSON_SETTINGS_ID]["frameRate"]));
				}
			}				
			catch(Exception e)
			{
			}
						
			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/fullScreen") && !kJson.JsonContainsKey(kData.dbinit, "settings/fullScreen"))
				{
					// Full screen from the service is skipped whenever VR is on in either the
					// service or the startup data.
					if(!kJson.JsonContainsKey(kData.service, "settings/vr") || !kJson.JsonToBoolean(kData.service[kConstants.JSON_SETTINGS_ID]["vr"]))
					{
						// This second check reads vr from the startup data, so a true value in
						// either source blocks full screen.
						if(!kJson.JsonContainsKey(kData.dbinit, "settings/vr") || !kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_SETTINGS_ID]["vr"]))
						{
							SetFullScreen(kJson.JsonToBoolean(kData.service[kConstants.JSON_SETTINGS_ID]["fullScreen"]));
						}
					}
				}
			}				
			catch(Exception e)
			{
			}
			
			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/joystickAlign") && !kJson.JsonContainsKey(kData.dbinit, "settings/joystickAlign"))
				{
					// The alignment is stored as a string and converted to the enum;
					// SetJoystickAlign writes it back as a string through the reverse conversion.
					SetJoystickAlign(k.virtualJoystick.HorizontalAlignStringToEnum(kJson.JsonToString(kData.service[kConstants.JSON_SETTINGS_ID]["joystickAlign"])));
				}
			}				
			catch(Exception e)
			{
			}
			
			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/galvodex") && !kJson.JsonContainsKey(kData.dbinit, "settings/galvodex"))
				{
					// SetGalvodex only stores the flag.
					SetGalvodex(kJson.JsonToBoolean(kData.service[kConstants.JSON_SETTINGS_ID]["galvodex"]));
				}
			}				
			catch(Exception e)
			{
			}
			
			
			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/music") && !kJson.JsonContainsKey(kData.dbinit, "settings/music"))
				{
					// SetMusic stores the flag, passes it to MuteMusic, sets the music tool button
					// state and writes it back to startup data.
					SetMusic(kJson.JsonToBoolean(kData.service[kConstants.JSON_SETTINGS_ID]["music"]));
				}
			}				
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/panning") && !kJson.JsonContainsKey(kData.dbinit, "settings/panning"))
				{
					// SetPanning pushes the value to every orbit camera and to the panning button
					// and menu item states.
					SetPanning(kJson.JsonToBoolean(kData.service[kConstants.JSON_SETTINGS_ID]["panning"]));
				}
			}				
			catch(Exception e)
			{
			}
			
			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/popupUptime") && !kJson.JsonContainsKey(kData.dbinit, "settings/popupUptime"))
				{
					// The uptime goes straight to the popup menu and is not kept in kGlobals.
					SetPopupMenuUptime(kJson.JsonToFloat(kData.service[kConstants.JSON_SETTINGS_ID]["popupUptime"]));
				}
			}				
			catch(Exception e)
			{
			}
			
			
			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/rotating") && !kJson.JsonContainsKey(kData.dbinit, "settings/rotating"))
				{
					// When the unannoying test mode preference is set to anything other than 0,
					// rotation is forced off whatever the service asks.
					if (PlayerPrefs.GetInt(kConstants.TESTMODE_UNANNOYING_MODE_ID)==0)
					{
						// SetRotating ignores a true value while kGlobals.vr is on, so the service
						// value may not take effect in VR.
						SetRotating(kJson.JsonToBoolean(kData.service[kConstants.JSON_SETTINGS_ID]["rotating"]));
					}
					else
					{
						SetRotating(false);
					}

				}

				// This shares a try block with rotating, so an exception while applying rotating
				// also skips the rotation gesture.
				if(kJson.JsonContainsKey(kData.service, "settings/rotationGesture") && !kJson.JsonContainsKey(kData.dbinit, "settings/rotationGesture"))
				{					
					SetRotationGesture(kJson.JsonToBoolean(kData.service[kConstants.JSON_SETTINGS_ID]["rotationGesture"]));
				}
			}				
			catch(Exception e)
			{
			}
						
			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/screenshotLineColor") && !kJson.JsonContainsKey(kData.dbinit, "settings/screenshotLineColor"))
				{
					// The service stores colours as hex strings; kConverter.HexToColor turns them
					// into a Color, and a string it cannot parse lands in the catch below.
					SetScreenshotLineColor(kConverter.HexToColor(kJson.JsonToString(kData.service[kConstants.JSON_SETTINGS_ID]["screenshotLineColor"])));
				}
			}				
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/screenshotTextColor") && !kJson.JsonContainsKey(kData.dbinit, "settings/screenshotTextColor"))
				{
					SetScreenshotTextColor(kConverter.HexToColor(kJson.JsonToString(kData.service[kConstants.JSON_SETTINGS_ID]["screenshotTextColor"])));
				}
			}
			catch(Exception e)
			{
			}				
			
			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/skin") && !kJson.JsonContainsKey(kData.dbinit, "settings/skin"))
				{
					// SetSkin with the Anything sender switches the skin, marks its base-id
					// setting and writes the id to startup data.
					SetSkin(kJson.JsonToString(kData.service[kConstants.JSON_SETTINGS_ID]["skin"]));
				}
			}				
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/skinSize") && !kJson.JsonContainsKey(kData.dbinit, "settings/skinSize"))
				{
					// SetSkinSize resizes the skin at once and writes the size back; the size is
					// not kept in kGlobals.
					SetSkinSize(kJson.JsonToFloat(kData.service[kConstants.JSON_SETTINGS_ID]["skinSize"]));
				}
			}				
			catch(Exception e)
			{
			}			

			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/textMode") && !kJson.JsonContainsKey(kData.dbinit, "settings/textMode"))
				{
					// The mode string is converted to a TextMode before being applied; a Game mode
					// turns texts on first inside SetTextMode.
					SetTextMode(k.textManager.TextModeStringToEnum(kJson.JsonToString(kData.service[kConstants.JSON_SETTINGS_ID]["textMode"])));
				}
			}				
			catch(Exception e)
			{
			}
			
			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/textToSpeech") && !kJson.JsonContainsKey(kData.dbinit, "settings/textToSpeech"))
				{
					// Text-to-speech is switched on only if the current language also supports it.
					SetTextToSpeech(kJson.JsonToBoolean(kData.service[kConstants.JSON_SETTINGS_ID]["textToSpeech"]) && HasLanguageTTS(kData.language.id));
				}
			}				
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/volume") && !kJson.JsonContainsKey(kData.dbinit, "settings/volume"))
				{
					// Under the unannoying test mode, volume is forced to 0 instead of the service
					// value.
					if (PlayerPrefs.GetInt(kConstants.TESTMODE_UNANNOYING_MODE_ID)==0)
					{
						// Going through SetVolume also arms the OnVolumeChanged message, which
						// Update then sends once no button or touch is active.
						SetVolume(kJson.JsonToFloat(kData.service[kConstants.JSON_SETTINGS_ID]["volume"]));
					}
					else
					{
						SetVolume(0);
					}
				}
			}				
			catch(Exception e)
			{
			}		

			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/vr") && !kJson.JsonContainsKey(kData.dbinit, "settings/vr"))
				{
					// The controls are applied only after all the settings, so SetVR here sees
					// whatever VR visibility was held before SetVRVisible runs further down; SetVR
					// does nothing while that visibility is false.
					SetVR(kJson.JsonToBoolean(kData.service[kConstants.JSON_SETTINGS_ID]["vr"]));
				}
			}
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "settings/webMenuAddress") && !kJson.JsonContainsKey(kData.dbinit, "settings/webMenuAddress"))
				{
					// Only stored in kGlobals.
					SetWebMenuAddress(kJson.JsonToString(kData.service[kConstants.JSON_SETTINGS_ID]["webMenuAddress"]));
				}
			}				
			catch(Exception e)
			{
			}





			try
			{
				// From here on, the controls section switches the visibility of groups, buttons
				// and items rather than their values.
				if(kJson.JsonContainsKey(kData.service, "controls/anaglyph") && !kJson.JsonContainsKey(kData.dbinit, "controls/anaglyph"))
				{
    				SetAnaglyphVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["anaglyph"]));
				}
			}				
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/contrast") && !kJson.JsonContainsKey(kData.dbinit, "controls/contrast"))
				{
					// SetContrastVisible overwrites its argument with false, so this value never
					// shows the contrast group.
					SetContrastVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["contrast"]));
				}
			}				
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/demo") && !kJson.JsonContainsKey(kData.dbinit, "controls/demo"))
				{
    				SetDemoVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["demo"]));
				}
			}
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/drawing") && !kJson.JsonContainsKey(kData.dbinit, "controls/drawing"))
				{
    				SetDrawingVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["drawing"]));
				}
			}				
			catch(Exception e)
			{
			}


			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/fontSize") && !kJson.JsonContainsKey(kData.dbinit, "controls/fontSize"))
				{
    				// This also decides whether the texts popup item offers its font size submenu.
    				SetFontSizeVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["fontSize"]));
				}
			}
			catch(Exception e)
			{
			}



			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/help") && !kJson.JsonContainsKey(kData.dbinit, "controls/help"))
				{
					SetHelpVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["help"]));
				}
			}
			catch(Exception e)
			{
			}
			
			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/joystickAlign") && !kJson.JsonContainsKey(kData.dbinit, "controls/joystickAlign"))
				{
					// The joystick group only appears if a virtual joystick is attached, whatever
					// value this passes.
					SetJoystickAlignVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["joystickAlign"]));
				}
			}				
			catch(Exception e)
			{
			}
			

			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/languages") && !kJson.JsonContainsKey(kData.dbinit, "controls/languages"))
				{
					SetLanguagesVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["languages"]));
				}
			}				
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/links") && !kJson.JsonContainsKey(kData.dbinit, "controls/links"))
				{
					// SetLinksVisible only stores the flag.
					SetLinksVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["links"]));
				}
			}				
			catch(Exception e)
			{
			}

      		try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/menu3D") && !kJson.JsonContainsKey(kData.dbinit, "controls/menu3D"))
				{
					// SetMenu3DVisible hides the 3D menu in kiosk mode, offline mode or without a
					// galvodex connection, and ignores the call once the visibility has been
					// forced.
					SetMenu3DVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["menu3D"]));
				}
			}				
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/menuButton") && !kJson.JsonContainsKey(kData.dbinit, "controls/menuButton"))
				{
    				SetMenuButtonVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["menuButton"]));
				}				
			}
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/music") && !kJson.JsonContainsKey(kData.dbinit, "controls/music"))
				{
					// SetMusicVisible also writes the value into the controls section of the
					// startup data, even when it comes from the service.
					SetMusicVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["music"]));
				}
			}				
			catch(Exception e)
			{
			}
			
			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/performance") && !kJson.JsonContainsKey(kData.dbinit, "controls/performance"))
				{
					SetPerformanceVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["performance"]));
				}
			}				
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/popupMenu") && !kJson.JsonContainsKey(kData.dbinit, "controls/popupMenu"))
				{
    				// The value enables or disables the popup menu as a whole instead of showing
    				// or hiding an item.
    				SetPopupMenuVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["popupMenu"]));
				}
			}
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/related") && !kJson.JsonContainsKey(kData.dbinit, "controls/related"))
				{
					SetRelatedVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["related"]));
				}
			}
			catch(Exception e)
			{
			}			

			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/screenshot") && !kJson.JsonContainsKey(kData.dbinit, "controls/screenshot"))
				{
    				SetScreenshotVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["screenshot"]));
				}
			}
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/secondaryLanguage") && !kJson.JsonContainsKey(kData.dbinit, "controls/secondaryLanguage"))
				{
					// SetSecondaryLanguageVisible stores the flag and rebuilds the language
					// entries of the popup menu.
					SetSecondaryLanguageVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["secondaryLanguage"]));
				}
			}				
			catch(Exception e)
			{
			}
			
			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/settings") && !kJson.JsonContainsKey(kData.dbinit, "controls/settings"))
				{
					SetSettingsVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["settings"]));
				}
			}				
			catch(Exception e)
			{
			}
			
			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/skins") && !kJson.JsonContainsKey(kData.dbinit, "controls/skins"))
				{
					// Shows or hides the skins group on the settings page.
					SetSkinsVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["skins"]));
				}
			}				
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/textModes") && !kJson.JsonContainsKey(kData.dbinit, "controls/textModes"))
				{
					// The text mode item is shown only when texts are visible too, so this value
					// alone may not reveal it.
					SetTextModesVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["textModes"]));
				}
			}				
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/textToSpeech") && !kJson.JsonContainsKey(kData.dbinit, "controls/textToSpeech"))
				{
					// SetTextToSpeechVisible starts a coroutine that probes the voice host before
					// showing the item, so the item appears only after that download finishes.
					SetTextToSpeechVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["textToSpeech"]) && HasLanguageTTS(kData.language.id));
				}
			}				
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/volume") && !kJson.JsonContainsKey(kData.dbinit, "controls/volume"))
				{
					SetVolumeVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["volume"]));
				}
			}				
			catch(Exception e)
			{
			}

			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/vr") && !kJson.JsonContainsKey(kData.dbinit, "controls/vr"))
				{
					// Sets kGlobals.vrVisible, which SetVR reads, and shows or hides the VR
					// control icon.
					SetVRVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["vr"]));
				}
			}
			catch(Exception e)
			{
			}
			
			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/webMenu") && !kJson.JsonContainsKey(kData.dbinit, "controls/webMenu"))
				{
					// Kiosk mode forces the web menu button hidden whatever this value is.
					SetWebMenuVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["webMenu"]));
				}
			}				
			catch(Exception e)
			{
			}	

			try
			{
				if(kJson.JsonContainsKey(kData.service, "controls/zoom") && !kJson.JsonContainsKey(kData.dbinit, "controls/zoom"))
				{
					// SetZoomVisible only stores the flag.
					SetZoomVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["zoom"]));
				}
			}				
			catch(Exception e)
			{
			}

			
			
			// Marks the service pass as done; HasExternalsBeenSet needs both this and the
			// startup-data flag.
			serviceHasBeenSet=true;
		}
	}

	/// <summary>
	/// Applies every supported key found in the startup data, each in its own try block so that one
	/// bad value skips only that setting; no service check is needed here because startup data
	/// takes precedence.
	/// </summary>
	override public void SetupFromDbinit()
	{
		if(setupFromDbinit)
		{
			try
			{								
				if(kJson.JsonContainsKey(kData.dbinit, "settings/anaglyph"))
				{
    				SetAnaglyph(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_SETTINGS_ID]["anaglyph"]));
				}
			}				
			catch(Exception e)
			{
			}						

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/boardGame"))
				{
					SetBoardGame(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_SETTINGS_ID]["boardGame"]));
				}
			}				
			catch(Exception e)
			{
			}

			try
			{				
				// All three contrast values must be present, since SetContrast sets the value,
				// minimum and maximum together.
				if(kJson.JsonContainsKey(kData.dbinit, "settings/contrast") && kJson.JsonContainsKey(kData.dbinit, "settings/contrastMin") && kJson.JsonContainsKey(kData.dbinit, "settings/contrastMax"))
				{
					SetContrast(kJson.JsonToFloat(kData.dbinit[kConstants.JSON_SETTINGS_ID]["contrast"]), kJson.JsonToFloat(kData.dbinit[kConstants.JSON_SETTINGS_ID]["contrastMin"]), kJson.JsonToFloat(kData.dbinit[kConstants.JSON_SETTINGS_ID]["contrastMax"]), SenderType.Anything);
				}
			}				
			catch(Exception e)
			{
			}

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/demo"))
				{
    				SetDemo(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_SETTINGS_ID]["demo"]));
				}			
			}
			catch(Exception e)
			{
			}
		
			
			try
			{
				if(kJson.JsonContainsKey(kData.dbinit, "settings/doubleClick"))
				{
					SetDoubleClick(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_SETTINGS_ID]["doubleClick"]));
				}				
			}
			catch(Exception e)
			{
			}
			
			try
			{
				if(kJson.JsonContainsKey(kData.dbinit, "settings/dragDrop"))
				{
					// As in the service pass, this key controls drag-and-drop visibility rather
					// than the drag-and-drop state.
					SetDragDropVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_SETTINGS_ID]["dragDrop"]));
				}				
			}
			catch(Exception e)
			{
			}

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/drawing"))
				{
    				SetDrawing(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_SETTINGS_ID]["drawing"]));
				}			
			}
			catch(Exception e)
			{
			}
			
			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/exercise"))
				{
					SetExercise(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_SETTINGS_ID]["exercise"]));
				}				
			}
			catch(Exception e)
			{
			}
			
			try
			{
				if(kJson.JsonContainsKey(kData.dbinit, "settings/fontSize"))
				{
					SetFontSize(kJson.JsonToInt(kData.dbinit[kConstants.JSON_SETTINGS_ID]["fontSize"]));
				}				
			}
			catch(Exception e)
			{
			}
			
			try
			{
				if(kJson.JsonContainsKey(kData.dbinit, "settings/frameRate"))
				{
					SetFrameRate(kJson.JsonToInt(kData.dbinit[kConstants.JSON_SETTINGS_ID]["frameRate"]));
				}				
			}
			catch(Exception e)
			{
			}

									
			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/fullScreen"))
				{
					// Unlike the other startup settings, full screen also consults the service, so
					// VR turned on in either source keeps full screen from being applied.
					if(!kJson.JsonContainsKey(kData.service, "settings/vr") || !kJson.JsonToBoolean(kData.service[kConstants.JSON_SETTINGS_ID]["vr"]))
					{
						if(!kJson.JsonContainsKey(kData.dbinit, "settings/vr") || !kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_SETTINGS_ID]["vr"]))
						{
							SetFullScreen(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_SETTINGS_ID]["fullScreen"]));
						}						
					}					
				}			
			}				
			catch(Exception e)
			{
			}
			
			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/joystickAlign"))
				{
					SetJoystickAlign(k.virtualJoystick.HorizontalAlignStringToEnum(kJson.JsonToString(kData.dbinit[kConstants.JSON_SETTINGS_ID]["joystickAlign"])));
				}			
			}
			catch(Exception e)
			{
			}
			
			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/galvodex"))
				{
					SetGalvodex(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_SETTINGS_ID]["galvodex"]));
				}			
			}
			catch(Exception e)
			{
			}

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/music"))
				{
					SetMusic(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_SETTINGS_ID]["music"]));
				}			
			}
			catch(Exception e)
			{
			}

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/page"))
				{
					// The page is read as a string id and opened through SetPage, which ignores
					// ids that the page manager does not know.
					string page	=kJson.JsonToString(kData.dbinit[kConstants.JSON_SETTINGS_ID]["page"]);
				
					// The related page opens only if the related control is enabled, taken from
					// the startup data when it has the key and from the service otherwise.
					if(page==kConstants.PAGE_ID_RELATED)
					{
						if(kJson.JsonContainsKey(kData.dbinit, "controls/related"))
						{
							if(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["related"]))
							{
								SetPage(page, true);
							}
						}
						else
						{
							if(kJson.JsonContainsKey(kData.service, "controls/related") && kJson.JsonToBoolean(kData.service[kConstants.JSON_CONTROLS_ID]["related"]))
							{
								SetPage(page, true);
							}
						}
					}
					else
					{
						// Every page other than related opens unconditionally; for example, a
						// stored help page id is shown at once.
						SetPage(page, true);
					}
				}			
			}				
			catch(Exception e)
			{
			}

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/panning"))
				{
					SetPanning(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_SETTINGS_ID]["panning"]));
				}			
			}				
			catch(Exception e)
			{
			}
			
			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/popupUptime"))
				{
					SetPopupMenuUptime(kJson.JsonToFloat(kData.dbinit[kConstants.JSON_SETTINGS_ID]["popupUptime"]));
				}			
			}				
			catch(Exception e)
			{
			}
			
			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/rotating"))
				{

					if (PlayerPrefs.GetInt(kConstants.TESTMODE_UNANNOYING_MODE_ID)==0)
					{
						SetRotating(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_SETTINGS_ID]["rotating"]));
					}
					else
					{
						SetRotating(false);
					}

					
				}

				if(kJson.JsonContainsKey(kData.dbinit, "settings/rotationGesture"))
				{
					SetRotationGesture(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_SETTINGS_ID]["rotationGesture"]));
				}
			}				
			catch(Exception e)
			{
			}

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/screenshotLineColor"))
				{
					SetScreenshotLineColor(kConverter.HexToColor(kJson.JsonToString(kData.dbinit[kConstants.JSON_SETTINGS_ID]["screenshotLineColor"])));
				}			
			}				
			catch(Exception e)
			{
			}

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/screenshotTextColor"))
				{
					SetScreenshotTextColor(kConverter.HexToColor(kJson.JsonToString(kData.dbinit[kConstants.JSON_SETTINGS_ID]["screenshotTextColor"])));
				}			
			}				
			catch(Exception e)
			{
			}
			
			try
			{				
				
				// The secondary language falls back to the default language when the startup value
				// is missing, names an unavailable language, or fails to parse.
				bool dbinitOk	=false;

				// A stored secondary language is used only if the data layer reports it as
				// available; otherwise the default language is used.
				if(kJson.JsonContainsKey(kData.dbinit, "settings/secondaryLanguage"))
				{
					string id	=kJson.JsonToString(kData.dbinit[kConstants.JSON_SETTINGS_ID]["secondaryLanguage"]);
					
					// For example, a stored id with no available language leaves dbinitOk false,
					// so the default language is applied below.
					if(k.data.IsLanguageAvailable(id))
					{
						dbinitOk=true;
						SetSecondaryLanguage(id);
					}
				}

				if(!dbinitOk)
				{
					SetSecondaryLanguage(kData.defaultLanguage);
				}
			}				
			catch(Exception e)
			{
				// A failure anywhere in the block still leaves a secondary language set.
				SetSecondaryLanguage(kData.defaultLanguage);
			}
		
			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/skin"))
				{
					SetSkin(kJson.JsonToString(kData.dbinit[kConstants.JSON_SETTINGS_ID]["skin"]));
				}			
			}				
			catch(Exception e)
			{
			}

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/skinSize"))
				{
					SetSkinSize(kJson.JsonToFloat(kData.dbinit[kConstants.JSON_SETTINGS_ID]["skinSize"]));
				}
			}				
			catch(Exception e)
			{
			}		

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/textMode"))
				{
					SetTextMode(k.textManager.TextModeStringToEnum(kJson.JsonToString(kData.dbinit[kConstants.JSON_SETTINGS_ID]["textMode"])));
				}			
			}				
			catch(Exception e)
			{
			}			

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/texts"))
				{
					// SetTexts forces texts off while the site lock is hijacked, whatever is
					// stored here.
					SetTexts(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_SETTINGS_ID]["texts"]));
				}
			}				
			catch(Exception e)
			{
			}
						
			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/textToSpeech"))
				{
					// As in the service pass, text-to-speech turns on only if the current language
					// supports it.
					SetTextToSpeech(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_SETTINGS_ID]["textToSpeech"]) && HasLanguageTTS(kData.language.id));
				}			
			}
			catch(Exception e)
			{
			}

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/volume"))
				{
					if (PlayerPrefs.GetInt(kConstants.TESTMODE_UNANNOYING_MODE_ID)==0)
					{
						SetVolume(kJson.JsonToFloat(kData.dbinit[kConstants.JSON_SETTINGS_ID]["volume"]));
					}
					else
					{
						SetVolume(0);
					}
				}			
			}				
			catch(Exception e)
			{
			}		

			try
			{					
				if(kJson.JsonContainsKey(kData.dbinit, "settings/vr"))
				{
					// Runs before controls/vr further down, so SetVR here still sees the
					// visibility held before this pass.
					SetVR(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_SETTINGS_ID]["vr"]));
				}				
			}
			catch(Exception e)
			{
			}
			
			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "settings/webMenuAddress"))
				{
					SetWebMenuAddress(kJson.JsonToString(kData.dbinit[kConstants.JSON_SETTINGS_ID]["webMenuAddress"]));
				}				
			}				
			catch(Exception e)
			{
			}






			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/anaglyph"))
				{
    				SetAnaglyphVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["anaglyph"]));
				}			
			}				
			catch(Exception e)
			{
			}


			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/contrast"))
				{
					SetContrastVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["contrast"]));
				}			
			}				
			catch(Exception e)
			{
			}

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/demo"))
				{
    				SetDemoVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["demo"]));
				}			
			}
			catch(Exception e)
			{
			}


			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/drawing"))
				{
    				SetDrawingVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["drawing"]));
				}			
			}
			catch(Exception e)
			{
			}


			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/fontSize"))
				{
    				SetFontSizeVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["fontSize"]));
				}			
			}
			catch(Exception e)
			{
			}



			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/help"))
				{
					SetHelpVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["help"]));				
				}			
			}
			catch(Exception e)
			{
			}
			
			try
			{				
				// Info visibility comes from the startup data only; SetInfoVisible also keeps it
				// hidden when the info page has no content.
				if(kJson.JsonContainsKey(kData.dbinit, "controls/info"))
				{
					SetInfoVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["info"]));			
				}			
			}					
			catch(Exception e)
			{
			}
			
			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/joystickAlign"))
				{
					SetJoystickAlignVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["joystickAlign"]));
				}			
			}				
			catch(Exception e)
			{
			}
			
			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/languages"))
				{
					SetLanguagesVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["languages"]));
    			}			
			}				
			catch(Exception e)
			{
			}
			
			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/links"))
				{
					SetLinksVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["links"]));
				}			
			}				
			catch(Exception e)
			{
			}

      		try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/menu3D"))
				{
					SetMenu3DVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["menu3D"]));
				}			
			}				
			catch(Exception e)
			{
			}

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/menuButton"))
				{
    				SetMenuButtonVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["menuButton"]));
				}			
			}
			catch(Exception e)
			{
			}

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/music"))
				{
					SetMusicVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["music"]));
				}			
			}				
			catch(Exception e)
			{
			}

			
			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/panning"))
				{
					// Runs after settings/panning above, so the orbit cameras get the new
					// visibility combined with the panning value already stored in kGlobals.
					SetPanningVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["panning"]));
				}			
			}				
			catch(Exception e)
			{
			}

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/performance"))
				{
					SetPerformanceVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["performance"]));
				}			
			}				
			catch(Exception e)
			{
			}

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/popupMenu"))
				{
    				SetPopupMenuVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["popupMenu"]));
				}			
			}
			catch(Exception e)
			{
			}

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/related"))
				{
					SetRelatedVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["related"]));
				}			
			}
			catch(Exception e)
			{
			}

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/rotating"))
				{
					// Runs after settings/rotating, so the orbit and surface cameras combine the
					// new visibility with the stored rotating value.
					SetRotatingVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["rotating"]));
				}			
			}				
			catch(Exception e)
			{
			}

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/screenshot"))
				{
    				SetScreenshotVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["screenshot"]));
				}			
			}
			catch(Exception e)
			{
			}

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/secondaryLanguage"))
				{
					SetSecondaryLanguageVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["secondaryLanguage"]));
				}			
			}				
			catch(Exception e)
			{
			}
			
			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/settings"))
				{
					SetSettingsVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["settings"]));
				}			
			}				
			catch(Exception e)
			{
			}
			
			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/skins"))
				{
					SetSkinsVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["skins"]));
				}			
			}				
			catch(Exception e)
			{
			}
					
			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/texts"))
				{
					// SetTextsVisible also refreshes the text mode and text game items from their
					// stored visibility, and the next two checks may then set those again.
					SetTextsVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["texts"]));
				}			

				if(kJson.JsonContainsKey(kData.dbinit, "controls/textGame"))
				{
					// These four text controls share one try block, so an exception in any of them
					// skips the ones after it.
					SetTextGameVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["textGame"]));
				}		
			
				if(kJson.JsonContainsKey(kData.dbinit, "controls/textModes"))
				{
					SetTextModesVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["textModes"]));
				}			

				if(kJson.JsonContainsKey(kData.dbinit, "controls/textToSpeech"))
				{
					// The stored value counts only if the current language has text-to-speech;
					// otherwise the item stays hidden.
					SetTextToSpeechVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["textToSpeech"]) && HasLanguageTTS(kData.language.id));
				}			
			}				
			catch(Exception e)
			{
			}
			
			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/volume"))
				{
					SetVolumeVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["volume"]));
				}			
			}				
			catch(Exception e)
			{
			}

			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/vr"))
				{
					SetVRVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["vr"]));
				}			
			}				
			catch(Exception e)
			{
			}

			
			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/webMenu"))
				{
					SetWebMenuVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["webMenu"]));
				}			
			}				
			catch(Exception e)
			{
			}
			
			try
			{				
				if(kJson.JsonContainsKey(kData.dbinit, "controls/zoom"))
				{
					SetZoomVisible(kJson.JsonToBoolean(kData.dbinit[kConstants.JSON_CONTROLS_ID]["zoom"]));
				}			
			}				
			catch(Exception e)
			{
			}
		}
		
		// Set outside the setupFromDbinit check, so this flag becomes true even when the
		// startup-data pass is switched off.
		dbinitHasBeenSet=true;
	}

	override public void SetupMisc()
	{				
		// Value sender: updates globals and menu and setting states only, without reapplying the
		// language, skin or performance level to the engine.
		SetLanguage(kService.data.languageId, SenderType.Value);
		SetSecondaryLanguage(kService.data.secondaryLanguageId, SenderType.Value);
		// Reads the current skin id from kSkinManager rather than from kGlobals, so the settings
		// page reflects the skin actually in use.
		SetSkin(kSkinManager.skinId, SenderType.Value);
		SetPerformanceLevel(kService.performance.level, SenderType.Value);
	}

	/// <summary>
	/// Reapplies every value kept in kGlobals, with the default sender, so engine state and UI
	/// match the stored values.
	/// </summary>
	override public void SetupFromGlobals()
	{
		// The current button is restored only if its id is still known to the control buttons.
		ControlButtonStruct buttonStruct	=kService.controlButtons.GetButton(kGlobals.currentButtonId);
		
		// An unknown id returns null, and the current button is then left as it is.
		if(buttonStruct!=null)
		{
			kService.controlButtons.SetCurrentButton(buttonStruct);
		}

		// Each call below uses the default Anything sender, so it drives the engine and also
		// rewrites the menu states and startup data.
		SetLanguage(kGlobals.languageId);
		SetSecondaryLanguage(kGlobals.secondaryLanguageId);
	  	SetFontSize(kGlobals.fontSize);
		SetDragDrop(kGlobals.dragDrop);
		SetVolume(kGlobals.volume);
		SetJoystickAlign(kGlobals.joystickAlign);
		// SetPage reopens the stored page only if the page manager knows its id; other ids are
		// ignored.
		SetPage(kGlobals.pageId, true);
		SetAnaglyphVisible(kGlobals.anaglyphVisible);
		SetAnaglyph(kGlobals.anaglyph);
		SetContrastVisible(kGlobals.contrastVisible);
		SetContrast(kGlobals.contrast, kGlobals.contrastMin, kGlobals.contrastMax);
		SetZoomVisible(kGlobals.zoomVisible);
		SetMenuButtonVisible(kGlobals.menuButtonVisible);
		SetPopupMenuVisible(kGlobals.popupMenuVisible);
		SetDoubleClick(kGlobals.doubleClick);
		SetPanningVisible(kGlobals.panningVisible);
		SetPanning(kGlobals.panning);
		SetRotatingVisible(kGlobals.rotatingVisible);
		SetRotating(kGlobals.rotating);
		SetRotationGesture(kGlobals.rotationGesture);
		SetTextModesVisible(kGlobals.textModesVisible);
		SetTextGameVisible(kGlobals.textGameVisible);
		SetTextsVisible(kGlobals.textsVisible);
		SetTexts(kGlobals.texts);
		// When the stored texts flag is false, SetTexts above has already reset kGlobals.textMode
		// to Common, so this line applies Common and not the mode stored earlier.
		SetTextMode(kGlobals.textMode);
		SetTextToSpeech(kGlobals.textToSpeech);
		// Starts the probe coroutine, so the text-to-speech item may appear some frames after this
		// method returns.
		SetTextToSpeechVisible(kGlobals.textToSpeechVisible);
		SetSkin(kGlobals.skinId);
		SetPerformanceLevel(kGlobals.performanceLevel);
		SetFontSizeVisible(kGlobals.fontSizeVisible);
		SetInfoVisible(kGlobals.infoVisible);
		SetHelpVisible(kGlobals.helpVisible);
		SetRelatedVisible(kGlobals.relatedVisible);
		SetMenu3DVisible(kGlobals.menu3DVisible);
		SetLanguagesVisible(kGlobals.languagesVisible);
		SetLinksVisible(kGlobals.linksVisible);
		SetSettingsVisible(kGlobals.settingsVisible);
		SetPerformanceVisible(kGlobals.performanceVisible);
		SetSkinsVisible(kGlobals.skinsVisible);
		SetJoystickAlignVisible(kGlobals.joystickAlignVisible);
		SetVolumeVisible(kGlobals.volumeVisible);
		SetScreenshotTextColor(kGlobals.screenshotTextColor);
		SetScreenshotLineColor(kGlobals.screenshotLineColor);
	}

	override public void DelayedSetup()
	{	
	}

	/// <summary>
	/// The sender is ignored; every call stores the flag and shows or hides the anaglyph group.
	/// </summary>
	override public void SetAnaglyphVisible(bool anaglyphVisible, SenderType senderType)
	{
		kGlobals.anaglyphVisible	=anaglyphVisible;
		kService.settingsPage.SetGroupVisible(kConstants.SETTING_GROUP_ID_ANAGLYPH, anaglyphVisible);
	}

	override public void SetAnaglyphVisible(bool anaglyphVisible)
	{
		SetAnaglyphVisible(anaglyphVisible, SenderType.Anything);
	}

	override public void SetAnaglyph(bool anaglyph, SenderType senderType)
	{
		kGlobals.anaglyph=anaglyph;
		
		// Senders other than Value reach the renderer; render textures are created before
		// activation because turning it on needs them.
		if(senderType!=SenderType.Value)
		{
			if(anaglyph)
			{
				// Render textures are created, the material is made and the textures are sized to
				// the current screen only when switching on; switching off only changes activated.
				k.anaglyph.CreateRenderTextures();
				k.anaglyph.CreateMaterial();
				k.anaglyph.ResizeTextures(Screen.width, Screen.height);
			}
			
			// Split and anaglyph both drive k.anaglyph, so whichever of them is set last decides
			// whether it is active.
			k.anaglyph.activated=anaglyph;
			k.anaglyph.DoCheck();
		}
		
		// Only Value and Anything senders update the settings page and the startup data.
		if(senderType==SenderType.Value || senderType==SenderType.Anything)
		{
			// Marks the anaglyph setting and writes the flag to startup data; the Setting sender
			// skips this, so a click on the setting changes only the renderer.
			k.settingsPage.SetSettingState(kConstants.SETTING_GROUP_ID_ANAGLYPH, kConstants.SETTING_ID_ANAGLYPH, anaglyph);
			k.events.DoUpdateDbinitData(kConstants.JSON_SETTINGS_ID, "anaglyph", anaglyph);

			// Anaglyph and split screen exclude each other: turning anaglyph on clears the split
			// and no-stereoscopy options.
			if(anaglyph)
			{
				k.settingsPage.SetSettingState(kConstants.SETTING_GROUP_ID_ANAGLYPH, kConstants.SETTING_ID_NO_STEREOSCOPY, false);		
				
				k.settingsPage.SetSettingState(kConstants.SETTING_GROUP_ID_ANAGLYPH, kConstants.SETTING_ID_SPLIT, false);
				k.events.DoUpdateDbinitData(kConstants.JSON_SETTINGS_ID, "split", false);
			}
		}		
	}

	override public void SetAnaglyph(bool anaglyph)
	{
		SetAnaglyph(anaglyph, SenderType.Anything);
	}

	/// <summary>
	/// The sender-free setter stores the flag that SetVR checks and shows or hides the VR control
	/// icon.
	/// </summary>
	override public void SetVRVisible(bool _state)
	{
		kGlobals.vrVisible =_state;

		ControlIconStruct	icon =k.controlIcons.GetIcon(kConstants.CI_TYPE_VR);
		icon.SetVisible(_state);
	}

	/// <summary>
	/// Does nothing unless the VR control is visible. The VR camera prefab is instantiated at most
	/// once, on the first switch to VR.
	/// </summary>
	override public void SetVR(bool vr)
	{
		
		if (kGlobals.vrVisible)
		{
		    
						
			if (!vrCameraLoaded)
			{
				if (vr)
				{
				    Instantiate(Resources.Load("FibrumResources/VR_Camera", typeof(GameObject)));
				    vrCameraLoaded = true;
				}
			}
			
			// This method clears kGlobals.vr when leaving VR but does not set it when entering; on
			// entry it only calls ActivateVRMode.
			if (vr)
				k.vr.ActivateVRMode();
			else
			{
				// Clearing kGlobals.vr first lets SetRotating accept true values again after VR
				// ends.
				kGlobals.vr = false;
				// Leaving VR also switches anaglyph off, with the Setting sender, which changes
				// the renderer but not the settings page state.
				SetAnaglyph(false,SenderType.Setting);
				k.vr.DeactivateVRMode();
			}
			
			ControlIconStruct	icon = k.controlIcons.GetIcon(kConstants.CI_TYPE_VR);
			// The icon state follows the requested mode; OnControlIconClick passes the inverse of
			// this state to toggle VR.
			icon.SetState(vr);
		}
	}

	/// <summary>
	/// Works like SetAnaglyph on the same k.anaglyph component, and in addition switches the screen
	/// to full screen for non-Value senders.
	/// </summary>
	override public void SetSplit(bool split, SenderType senderType)
	{
		kGlobals.split=split;

		if(senderType!=SenderType.Value)
		{
			if(split)
			{
				k.anaglyph.CreateRenderTextures();
				k.anaglyph.CreateMaterial();
				k.anaglyph.ResizeTextures(Screen.width, Screen.height);
			}
			
			k.anaglyph.activated=split;
			k.anaglyph.DoCheck();

			// Split screen also switches the screen to full screen on or off to match.
			k.screen.SwitchToFullScreen(split);
		}

		if(senderType==SenderType.Value || senderType==SenderType.Anything)
		{
			k.settingsPage.SetSettingState(kConstants.SETTING_GROUP_ID_ANAGLYPH, kConstants.SETTING_ID_SPLIT, split);
			k.events.DoUpdateDbinitData(kConstants.JSON_SETTINGS_ID, "split", split);

			// Split and anaglyph exclude each other, as in SetAnaglyph.
			if(split)
			{
				k.settingsPage.SetSettingState(kConstants.SETTING_GROUP_ID_ANAGLYPH, kConstants.SETTING_ID_NO_STEREOSCOPY, false);		
				
				k.settingsPage.SetSettingState(kConstants.SETTING_GROUP_ID_ANAGLYPH, kConstants.SETTING_ID_ANAGLYPH, false);
				k.events.DoUpdateDbinitData(kConstants.JSON_SETTINGS_ID, "anaglyph", false);
			}
		}
	}

	override public void SetSplit(bool split)
	{
		SetSplit(split, SenderType.Anything);
	}

	/// <summary>
	/// Both modes are switched off with the Setting sender, which skips the settings page and
	/// startup data, so only the no-stereoscopy entry is marked here and the stored split and
	/// anaglyph flags stay as they were.
	/// </summary>
	override public void SetNoStereoscopy()
	{
		SetAnaglyph(false, SenderType.Setting);
		SetSplit(false, SenderType.Setting);
		// Marks no-stereoscopy after both modes have been turned off, so it is the selected option
		// in the anaglyph group.
		k.settingsPage.SetSettingState(kConstants.SETTING_GROUP_ID_ANAGLYPH, kConstants.SETTING_ID_NO_STEREOSCOPY, true);
	}

	override public void SetContrastVisible(bool contrastVisible, SenderType senderType)
	{
		// The argument is overwritten, so the contrast group is always hidden whatever the caller
		// passes.
		contrastVisible=false;
		kGlobals.contrastVisible=contrastVisible;
		kService.settingsPage.SetGroupVisible(kConstants.SETTING_GROUP_ID_CONTRAST, contrastVisible);
	}

	override public void SetContrastVisible(bool contrastVisible)
	{
		SetContrastVisible(contrastVisible, SenderType.Anything);
	}

	/// <summary>
	/// A Setting sender, coming from the slider, updates kGlobals and the contrast component but
	/// not the slider or the startup data; a Value sender does the reverse.
	/// </summary>
	override public void SetContrast(float contrast, float contrastMin, float contrastMax, SenderType senderType)
	{
		kGlobals.contrast=contrast;
		kGlobals.contrastMin=contrastMin;
		kGlobals.contrastMax=contrastMax;
		
		if(senderType!=SenderType.Value)
		{
			// The contrast component gets the value with its range; for example, 1.2 with limits
			// 0.5 and 2 sets all three fields.
			k.contrast.contrast=contrast;
			k.contrast.minimum=contrastMin;
			k.contrast.maximum=contrastMax;
		}
		
		if(senderType==SenderType.Value || senderType==SenderType.Anything)
		{
			k.settingsPage.SetSettingSliderValue(kConstants.SETTING_GROUP_ID_CONTRAST, kConstants.SETTING_ID_CONTRAST, contrast, contrastMin, contrastMax);
			k.events.DoUpdateDbinitData(kConstants.JSON_SETTINGS_ID, "contrast", contrast);
      		k.events.DoUpdateDbinitData(kConstants.JSON_SETTINGS_ID, "contrastMin", contrastMin);
    		k.events.DoUpdateDbinitData(kConstants.JSON_SETTINGS_ID, "contrastMax", contrastMax);			
		}
	}

	override public void SetContrast(float contrast, float contrastMin, float contrastMax)
	{
		SetContrast(contrast, contrastMin, contrastMax, SenderType.Anything);
	}

	override public void SetDemoVisible(bool demoVisible, SenderType senderType)
	{
		kGlobals.demoVisible=demoVisible;
		k.settingsPage.SetGroupVisible(kConstants.SETTING_GROUP_ID_DEMO, demoVisible);
	}

	override public void SetDemoVisible(bool demoVisible)
	{
		SetDemoVisible(demoVisible, SenderType.Anything);
	}

	override public void SetDemo(bool demo, SenderType senderType)
	{
		// Demo mode changes only for Setting or Anything senders; any other sender leaves it
		// untouched.
		if(senderType==SenderType.Setting || senderType==SenderType.Anything)
		{
			kGlobals.demo=demo;
			k.events.DoSetDemo(demo);
      		k.settingsPage.SetSettingState(kConstants.SETTING_GROUP_ID_DEMO, kConstants.SETTING_ID_DEMO, demo);
		}
	}

	override public void SetDemo(bool demo)
	{
		SetDemo(demo, SenderType.Anything);
	}

	/// <summary>
	/// The sender is ignored; the flag is stored and written back on every call.
	/// </summary>
	override public void SetDoubleClick(bool doubleClick, SenderType senderType)
	{
		kGlobals.doubleClick=doubleClick;
		kService.events.DoUpdateDbinitData("settings", "doubleClick", doubleClick);
	}

	override public void SetDoubleClick(bool doubleClick)
	{
		SetDoubleClick(doubleClick, SenderType.Anything);
	}

	override public void SetDragDrop(bool dragDrop, SenderType senderType)
	{
    	kGlobals.dragDrop=dragDrop;

		// The drag-and-drop tool button is shown only when drag and drop is allowed and present in
		// the scene.
		if(kGlobals.dragDropVisible && k.dragDrop.Exists())
		{
			k.toolButtons.SetVisible(kConstants.TB_ID_DRAGDROP, dragDrop);
		}
	
		// The state is written to startup data even when the tool button is not shown.
		k.events.DoUpdateDbinitData("settings", "dragDrop", dragDrop);
	}

	override public void SetDragDrop(bool dragDrop)
	{
		SetDragDrop(dragDrop, SenderType.Anything);
	}

	override public void SetDragDropVisible(bool dragDropVisible, SenderType senderType)
	{
		// Kiosk mode always disables drag and drop, and likewise web menu, drawing, screenshot,
		// settings and board game controls below.
		if(kGlobals.kioskMode)
		{
			dragDropVisible=false;
		}
	
		kGlobals.dragDropVisible=dragDropVisible;
	}

	override public void SetDragDropVisible(bool dragDropVisible)
	{
		SetDragDropVisible(dragDropVisible, SenderType.Anything);
	}

	/// <summary>
	/// Only stored; SetBoardGameVisible reads kGlobals.boardGame as one of its conditions.
	/// </summary>
	override public void SetBoardGame(bool boardGame, SenderType senderType)  
	{
		kGlobals.boardGame=boardGame;
	}

	override public void SetBoardGame(bool boardGame)  
	{		
		SetBoardGame(boardGame, SenderType.Anything);
	}	

	/// <summary>
	/// Only stored in kGlobals.
	/// </summary>
	override public void SetExercise(bool exercise, SenderType senderType)  
	{
		kGlobals.exercise=exercise;
	}

	override public void SetExercise(bool exercise)  
	{		
		SetExercise(exercise, SenderType.Anything);
	}
		

	/// <summary>
	/// Only stored; OnToolButtonMenu3DClick reads kGlobals.telrilia to choose between the galvodex
	/// request and the dialog.
	/// </summary>
	override public void SetTelrilia(bool telrilia, SenderType senderType)
	{
	  	kGlobals.telrilia=telrilia;
  	}

	override public void SetTelrilia(bool telrilia)
	{
		SetTelrilia(telrilia, SenderType.Anything);
	}

	/// <summary>
	/// Only stored in kGlobals.
	/// </summary>
	override public void SetGalvodex(bool galvodex, SenderType senderType)
	{
	  	kGlobals.galvodex=galvodex;
  	}

	override public void SetGalvodex(bool galvodex)
	{
		SetGalvodex(galvodex, SenderType.Anything);
	}

	override public void SetFontSizeVisible(bool fontSizeVisible, SenderType senderType)
	{
		 kGlobals.fontSizeVisible=fontSizeVisible;
		 // The sender is ignored; the font size group and the texts popup submenu are both updated
		 // on every call.
		 kService.settingsPage.SetGroupVisible(kConstants.SETTING_GROUP_ID_FONTSIZE, fontSizeVisible);
		 PopupMenuItemStruct	pmiTexts=kService.popupMenu.GetItem(kConstants.PMI_ID_TEXTS);
		 
		 if(pmiTexts!=null)
		 {
		 	// The texts popup item offers its font size submenu only when the font size control is
		 	// visible.
		 	pmiTexts.hasSubmenu=fontSizeVisible;
		 }
	}

	override public void SetFontSizeVisible(bool fontSizeVisible)
	{
		SetFontSizeVisible(fontSizeVisible, SenderType.Anything);
	}

	override public void SetFontSize(float fontSize, SenderType senderType)
	{	
		kGlobals.fontSize=fontSize;

		if(senderType!=SenderType.Value)
		{
			// The size is passed to the text manager as a relative font size for every sender
			// except Value.
			kService.textManager.SetRelativeFontSize(fontSize);
		}

		if(senderType==SenderType.Value || senderType==SenderType.Anything)
		{
			// The submenu and setting ids are built from the font size itself, so a size of 1.5
			// selects the entries whose ids end in "1.5".
			string submenuItemId=kConstants.SMI_PREFIX_TEXTS+fontSize;
			// All font size entries are cleared before one is marked, so only the current size
			// appears selected.
			kService.submenu.ResetItemStates(kConstants.PMI_ID_TEXTS);
			kService.submenu.SetItemState(kConstants.PMI_ID_TEXTS, submenuItemId, true);

			string settingId=kConstants.SETTING_PREFIX_FONTSIZE+fontSize;
			kService.settingsPage.ResetSettingStates(kConstants.SETTING_GROUP_ID_FONTSIZE);
			kService.settingsPage.SetSettingState(kConstants.SETTING_GROUP_ID_FONTSIZE, settingId, true);

      		// Written only for Value and Anything senders; a size chosen from the submenu or the
      		// settings page is not stored here.
      		kService.events.DoUpdateDbinitData("settings", "fontSize", fontSize);
		}
	}

	override public void SetFontSize(float fontSize)
	{	
		SetFontSize(fontSize, SenderType.Anything);
	}	

	override public void SetFrameRate(int frameRate)
	{
		SetFrameRate(frameRate, SenderType.Anything);
	}

	override public void SetFrameRate(int frameRate, SenderType senderType)
	{
		// Frame rate changes are ignored while the site lock is hijacked.
		if(!k.siteLock.hijacked)
		{
			// -1 means no preference and is stored as 60.
			if(frameRate==-1)
			{
				frameRate=60;	
			}
			
   			// The stored value is the adjusted one, so -1 appears as 60 in kGlobals and in the
   			// startup data.
   			kGlobals.frameRate=frameRate;
			// Applies the rate directly through Unity's Application.targetFrameRate.
			Application.targetFrameRate=frameRate;
			kService.events.DoUpdateDbinitData("settings", "frameRate", frameRate);
		}
	}

	override public void SetFullScreen(bool fullScreen, SenderType senderType)
	{		
		kGlobals.fullScreen=fullScreen;

		// Hiding is immediate, while showing runs as coroutines; the menu button bar is shown on
		// leaving full screen but is not hidden on entering it.
		if(fullScreen)
		{
			if(k.controlBar!=null)
			{
				k.controlBar.Hide();
			}

			if(k.toolBar!=null)
			{
				k.toolBar.Hide();
			}
		}
		else
		{
			if(k.controlBar!=null)
			{
				StartCoroutine(k.controlBar.Show());
			}

			if(k.toolBar!=null)
			{
				StartCoroutine(k.toolBar.Show());
			}

			if(k.menuButtonBar!=null)
			{
				k.menuButtonBar.Show();
			}
		}				

		kService.events.DoUpdateDbinitData("settings", "fullScreen", fullScreen);
	}

	override public void SetFullScreen(bool fullScreen)
	{
		SetFullScreen(fullScreen, SenderType.Anything);
	}

	/// <summary>
	/// The sender is ignored; the help tool button and popup item are shown or hidden together.
	/// </summary>
	override public void SetHelpVisible(bool helpVisible, SenderType senderType)
	{
		kGlobals.helpVisible=helpVisible;
		// Help visibility has no forced or kiosk override, unlike related or settings.
		kService.toolButtons.SetVisible(kConstants.TB_ID_HELP, helpVisible);
		kService.popupMenu.SetItemVisible(kConstants.PMI_ID_HELP, helpVisible);
	}

	override public void SetHelpVisible(bool helpVisible)
	{
		SetHelpVisible(helpVisible, SenderType.Anything);
	}

	override public void SetInfoVisible(bool infoVisible, SenderType senderType)
	{
    	// Info stays hidden unless the info page has content and the site lock is not hijacked.
    	if(infoVisible)
		{
			infoVisible=kService.infoPage.HasInfo();
		}

		if(infoVisible)
		{
			infoVisible=!k.siteLock.hijacked;
		}

		// The stored flag reflects the adjusted value, so requesting true with no info content
		// stores false.
		kGlobals.infoVisible=infoVisible;
		kService.toolButtons.SetVisible(kConstants.TB_ID_INFO, infoVisible);
		kService.popupMenu.SetItemVisible(kConstants.PMI_ID_INFO, infoVisible);
	}

	override public void SetInfoVisible(bool infoVisible)
	{
		SetInfoVisible(infoVisible, SenderType.Anything);
	}

	override public void SetJoystickAlignVisible(bool joystickAlignVisible, SenderType senderType)
	{
		kGlobals.joystickAlignVisible=joystickAlignVisible;
		// The joystick group is shown only if a virtual joystick is actually attached.
		kService.settingsPage.SetGroupVisible(kConstants.SETTING_GROUP_ID_JOYSTICK, joystickAlignVisible && kService.virtualJoystick.IsAttached());
	}

	override public void SetJoystickAlignVisible(bool joystickAlignVisible)
	{
		SetJoystickAlignVisible(joystickAlignVisible, SenderType.Anything);
	}

	/// <summary>
	/// Same sender rule as SetContrast: Value skips the virtual joystick, and senders other than
	/// Value and Anything skip the settings page and startup data.
	/// </summary>
	override public void SetJoystickAlign(JoystickHorizontalAlign joystickAlign, SenderType senderType)
	{
		kGlobals.joystickAlign=joystickAlign;

		if(senderType!=SenderType.Value)
		{
			kService.virtualJoystick.SetHorizontalAlign(joystickAlign);
		}

		if(senderType==SenderType.Value || senderType==SenderType.Anything)
		{
			// Any enum value outside the three cases leaves settingId empty, so the group is reset
			// and an empty id is then marked.
			string settingId=string.Empty;

			switch(joystickAlign)
			{
				case JoystickHorizontalAlign.Left:
					settingId=kConstants.SETTING_ID_JOYSTICK_LEFT;
			  	break;

				case JoystickHorizontalAlign.Center:
					settingId=kConstants.SETTING_ID_JOYSTICK_CENTER;
	  			break;

				case JoystickHorizontalAlign.Right:
					settingId=kConstants.SETTING_ID_JOYSTICK_RIGHT;
  				break;
			}
	
			k.settingsPage.ResetSettingStates(kConstants.SETTING_GROUP_ID_JOYSTICK);
			k.settingsPage.SetSettingState(kConstants.SETTING_GROUP_ID_JOYSTICK, settingId, true);

			// Stored as a string so the setup passes can convert it back with
			// HorizontalAlignStringToEnum.
			k.events.DoUpdateDbinitData("settings", "joystickAlign", k.virtualJoystick.HorizontalAlignEnumToString(joystickAlign));
		}
	}

	override public void SetJoystickAlign(JoystickHorizontalAlign joystickAlign)
	{
		SetJoystickAlign(joystickAlign, SenderType.Anything);
	}
			

	/// <summary>
	/// Only stored; nothing here shows or hides a link control.
	/// </summary>
	override public void SetLinksVisible(bool linksVisible, SenderType senderType) 
	{
		kGlobals.linksVisible=linksVisible;
	}	

	override public void SetLinksVisible(bool linksVisible)
	{
		SetLinksVisible(linksVisible, SenderType.Anything);
	}

	override public void SetLanguagesVisible(bool languagesVisible, SenderType senderType)
	{
    	kGlobals.languagesVisible=languagesVisible;
		kService.settingsPage.SetGroupVisible(kConstants.SETTING_GROUP_ID_LANGUAGES, languagesVisible);
		kService.popupMenu.SetItemVisible(kConstants.PMI_ID_LANGUAGES, languagesVisible);
	}

	override public void SetLanguagesVisible(bool languagesVisible)
	{
		SetLanguagesVisible(languagesVisible, SenderType.Anything);
	}

	/// <summary>
	/// updateDbInit allows a caller to change the language without writing it to startup data; the
	/// shorter overloads always pass true.
	/// </summary>
	override public void SetLanguage(string id, SenderType senderType, bool updateDbInit)
	{			
		kGlobals.languageId=id;
		
		// Only non-Value senders switch the data language and remember the user's choice in
		// PlayerPrefs.
		if(senderType!=SenderType.Value)
		{
			// The data layer switches language and the id is saved in PlayerPrefs as the user's
			// choice, so a Value call from SetupMisc changes neither.
			k.data.SetLanguage(id);
			PlayerPrefs.SetString(kConstants.PLAYERPREFS_USER_SELECTED_LANG, id);
		}

		if(senderType==SenderType.Value || senderType==SenderType.Anything)
		{
			PopupMenuItemStruct	pmi=k.popupMenu.GetItem(kConstants.PMI_ID_LANGUAGES);

			// Without a languages popup item the submenu marks are skipped, but the settings page
			// is still updated.
			if(pmi!=null)
			{
				k.submenu.ResetItemStates(pmi.id);
				k.submenu.ResetIconLeftStates(pmi.id);
				k.submenu.ResetIconRightStates(pmi.id);

				// Submenu item ids are the language prefix plus the language id.
				SubmenuItemStruct	smi=k.submenu.GetItem(pmi.id, kConstants.SMI_PREFIX_LANGUAGES+id);

				if(smi!=null)
				{
					smi.SetState(true);
					smi.SetIconLeftState(true);
					smi.SetIconRightState(true);
				}
			}
	
			string settingId=kConstants.SETTING_PREFIX_LANGUAGES+id;
			
			k.settingsPage.ResetSettingStates(kConstants.SETTING_GROUP_ID_LANGUAGES);
			k.settingsPage.SetSettingState(kConstants.SETTING_GROUP_ID_LANGUAGES, settingId, true);
		
			// Written only for Value and Anything senders and only when updateDbInit is true.
			if(updateDbInit)
			{
				k.events.DoUpdateDbinitData(kConstants.JSON_SETTINGS_ID, "language", id);
			}
		}
	}

	override public void SetLanguage(string id, SenderType senderType)
	{	
		SetLanguage(id, senderType, true);
	}

	override public void SetLanguage(string id)
	{
		SetLanguage(id, SenderType.Anything);
	}

	/// <summary>
	/// Only stored in kGlobals.
	/// </summary>
	override public void SetWebMenuAddress(string webMenuAddress, SenderType senderType)
	{
		kGlobals.webMenuAddress=webMenuAddress;
	}

	override public void SetWebMenuAddress(string webMenuAddress)
	{
		SetWebMenuAddress(webMenuAddress, SenderType.Anything);
	}

	/// <summary>
	/// Kiosk mode forces the web menu button hidden.
	/// </summary>
	override public void SetWebMenuVisible(bool webMenuVisible, SenderType senderType)
	{
		if(kGlobals.kioskMode)
		{
			webMenuVisible=false;
		}

		kGlobals.webMenuVisible=webMenuVisible;
		kService.toolButtons.SetVisible(kConstants.TB_ID_WEBMENU, webMenuVisible);
	}

	override public void SetWebMenuVisible(bool webMenuVisible)
	{
		SetWebMenuVisible(webMenuVisible, SenderType.Anything);
	}

	override public void SetMenu3DVisible(bool menu3DVisible, SenderType senderType)
	{
		// Without a galvodex connection, in kiosk mode or offline, the 3D menu is hidden.
		if(kGlobals.kioskMode || !k.dataSource.HasGalvodexConnection() || kGlobals.offlineModeActive)
		{
			menu3DVisible=false;		
		}

		// Once forced, later calls can no longer change the 3D menu visibility.
		if(!kGlobals.forcedMenu3DVisible)
		{
			// Stored, and applied to the tool button and popup item, only while visibility has not
			// been forced.
			kGlobals.menu3DVisible=menu3DVisible;
			k.toolButtons.SetVisible(kConstants.TB_ID_MENU3D, menu3DVisible);
			k.popupMenu.SetItemVisible(kConstants.PMI_ID_MENU3D, menu3DVisible);
		}
	}

	override public void SetMenu3DVisible(bool menu3DVisible)
	{
		SetMenu3DVisible(menu3DVisible, SenderType.Anything);
	}

	override public void SetMenu3DVisible(bool menu3DVisible, bool forced)
	{
		SetMenu3DVisible(menu3DVisible, SenderType.Anything);

		// The forced flag is set after applying the value, so this call still takes effect and the
		// flag blocks only later ones.
		if(forced)
		{		
			kGlobals.forcedMenu3DVisible=true;
		}
	}

	/// <summary>
	/// The sender is ignored, and the bar is shown or hidden on every call.
	/// </summary>
	override public void SetMenuButtonVisible(bool menuButtonVisible, SenderType senderType)
	{
		kGlobals.menuButtonVisible=menuButtonVisible;

		if(menuButtonVisible)
		{
			k.menuButtonBar.Show();	
		}
		else
		{
			k.menuButtonBar.Hide();
		}
	}

	override public void SetMenuButtonVisible(bool menuButtonVisible)
	{
		SetMenuButtonVisible(menuButtonVisible, SenderType.Anything);
	}

	/// <summary>
	/// A ToolButton or PopupMenuItem sender only mutes or unmutes the audio listener;
	/// kGlobals.volume, the controls and the startup data change only for Value and Anything.
	/// </summary>
	override public void SetMute(bool isMute, SenderType senderType)
	{
		if(senderType!=SenderType.Value)
		{
			if(isMute)
			{
				// Engine step for every sender except Value.
				kService.audioListener.Mute();
			}
			else
			{
				kService.audioListener.Unmute();
			}
		}

		if(senderType==SenderType.Value || senderType==SenderType.Anything)
		{
			// Unmuting restores the volume reported by the audio listener; muting stores 0 as the
			// volume.
			float originalVolume=kService.audioListener.GetOriginalVolume();
		
			if(isMute)
			{
				kService.popupMenu.SetItemState(kConstants.PMI_ID_VOLUME, false);
				kService.popupMenu.SetItemSliderValue(kConstants.PMI_ID_VOLUME, 0);			
				kService.toolButtons.SetState(kConstants.TB_ID_VOLUME, false);
				kService.toolButtons.SetSliderValue(kConstants.TB_ID_VOLUME, 0);			
				
				// kGlobals.volume is set directly here rather than through SetVolume, so muting
				// does not arm the OnVolumeChanged message that Update sends.
				kGlobals.volume=0;
				kService.events.DoUpdateDbinitData("settings", "volume", 0);
			}
			else
			{
				kService.popupMenu.SetItemState(kConstants.PMI_ID_VOLUME, true);
				kService.popupMenu.SetItemSliderValue(kConstants.PMI_ID_VOLUME, originalVolume);			
				kService.toolButtons.SetState(kConstants.TB_ID_VOLUME, true);
				kService.toolButtons.SetSliderValue(kConstants.TB_ID_VOLUME, originalVolume);			

				// For example, if the listener reports 0.6 as its original volume, unmuting sets
				// the slider, the state and the stored volume back to 0.6.
				kGlobals.volume=originalVolume;
				kService.events.DoUpdateDbinitData("settings", "volume", originalVolume);
			}
		}
	}

	override public void SetMute(bool isMute)
	{
		SetMute(isMute, SenderType.Anything);
	}

	override public void SetPage(string pageId, bool show, SenderType senderType)
	{		
		// Unknown page ids are ignored entirely. Hiding stores an empty page id.
		if(k.pageManager.PageExists(pageId))
		{	
			// With a ToolButton sender, clicking the info button while its state is true passes
			// show false, so the page is hidden and kGlobals.pageId becomes empty; the button
			// states below are not touched.
			kGlobals.pageId=show? pageId : string.Empty;

			// Value callers only record the page id; they never show or hide a page.
			if(senderType!=SenderType.Value)
			{
				if(show)
				{
					k.pageManager.ShowPage(pageId);
				}
				else
				{
					k.pageManager.HidePage();
				}
			}

			// Keeps help, info, related and settings states mutually exclusive across the popup
			// menu and tool buttons.
			if(senderType==SenderType.Value || senderType==SenderType.Anything)
			{
				// Opening help clears the other three popup items and, only when showing, the
				// other tool buttons; closing help clears only its own item and button.
				if(pageId==kConstants.PAGE_ID_HELP)
				{
					k.popupMenu.SetItemState(kConstants.PMI_ID_HELP, show);
					k.popupMenu.SetItemState(kConstants.PMI_ID_INFO, false);
					k.popupMenu.SetItemState(kConstants.PMI_ID_RELATED, false);
					k.popupMenu.SetItemState(kConstants.PMI_ID_SETTINGS, false);

					k.toolButtons.SetState(kConstants.TB_ID_HELP, show);

					if(show)
					{
						k.toolButtons.SetState(kConstants.TB_ID_INFO, false);
						k.toolButtons.SetState(kConstants.TB_ID_RELATED, false);			
						k.toolButtons.SetState(kConstants.TB_ID_SETTINGS, false);
					}
				}
				else if(pageId==kConstants.PAGE_ID_INFO)
				{
					k.popupMenu.SetItemState(kConstants.PMI_ID_HELP, false);
					k.popupMenu.SetItemState(kConstants.PMI_ID_INFO, show);
					k.popupMenu.SetItemState(kConstants.PMI_ID_RELATED, false);
					k.popupMenu.SetItemState(kConstants.PMI_ID_SETTINGS, false);

					k.toolButtons.SetState(kConstants.TB_ID_INFO, show);

					if(show)
					{
						k.toolButtons.SetState(kConstants.PMI_ID_HELP, false);
						k.toolButtons.SetState(kConstants.TB_ID_RELATED, false);			
						k.toolButtons.SetState(kConstants.TB_ID_SETTINGS, false);						
					}
				}
				else if(pageId==kConstants.PAGE_ID_RELATED)
				{
					k.popupMenu.SetItemState(kConstants.PMI_ID_HELP, false);
					k.popupMenu.SetItemState(kConstants.PMI_ID_INFO, false);
					k.popupMenu.SetItemState(kConstants.PMI_ID_RELATED, show);
					k.popupMenu.SetItemState(kConstants.PMI_ID_SETTINGS, false);						
		
					k.toolButtons.SetState(kConstants.TB_ID_RELATED, show);
		
					if(show)
					{
						k.toolButtons.SetState(kConstants.PMI_ID_HELP, false);
						k.toolButtons.SetState(kConstants.TB_ID_INFO, false);			
						k.toolButtons.SetState(kConstants.TB_ID_SETTINGS, false);
					}
				}
				else if(pageId==kConstants.PAGE_ID_SETTINGS)
				{
  					k.popupMenu.SetItemState(kConstants.PMI_ID_HELP, false);
  					k.popupMenu.SetItemState(kConstants.PMI_ID_INFO, false);
 					k.popupMenu.SetItemState(kConstants.PMI_ID_RELATED, false);
					k.popupMenu.SetItemState(kConstants.PMI_ID_SETTINGS, show);
  					k.toolButtons.SetState(kConstants.TB_ID_SETTINGS, show);    
		
					if(show)
					{
						k.toolButtons.SetState(kConstants.PMI_ID_HELP, false);
						k.toolButtons.SetState(kConstants.TB_ID_INFO, false);			
						k.toolButtons.SetState(kConstants.TB_ID_RELATED, false);
					}
				}
				else if(pageId==kConstants.PAGE_ID_EXPORT)
				{
					k.popupMenu.SetItemState(kConstants.PMI_ID_HELP, false);
					k.popupMenu.SetItemState(kConstants.PMI_ID_INFO, false);
					k.popupMenu.SetItemState(kConstants.PMI_ID_RELATED, false);
					k.popupMenu.SetItemState(kConstants.PMI_ID_SETTINGS, false);	

					if(show)
					{
						k.toolButtons.SetState(kConstants.PMI_ID_HELP, false);
						k.toolButtons.SetState(kConstants.TB_ID_INFO, false);			
						k.toolButtons.SetState(kConstants.TB_ID_RELATED, false);	
						k.toolButtons.SetState(kConstants.TB_ID_SETTINGS, false);		
					}
				}

				// Stores the open page, or an empty string when it is closed, in the startup data.
				k.events.DoUpdateDbinitData(kConstants.JSON_SETTINGS_ID, "page", (show? pageId : string.Empty));
			}
		}					
	}

	override public void SetPage(string pageId, bool show)
	{
		SetPage(pageId, show, SenderType.Anything);
	}

	/// <summary>
	/// The sender is ignored; every call updates the orbit cameras and the panning button and item
	/// visibility.
	/// </summary>
	override public void SetPanningVisible(bool panningVisible, SenderType senderType)
	{
		kGlobals.panningVisible=panningVisible;
    	// Orbit cameras pan only when panning is both visible and on.
    	bool state=panningVisible && kGlobals.panning;

		// For example, visibility true with kGlobals.panning false gives state false, so orbit
		// cameras stay without panning even though the control is shown.
		for(int i=0, l=kService.cameraManager.cameras.Length; i<l; i++)
		{
			// Exact type comparison, so subclasses of the camera types are not affected.
			if(kService.cameraManager.cameras[i].GetType()==typeof(kCameraOrbit))
			{
				(kService.cameraManager.cameras[i] as kCameraOrbit).SetPanning(state, false);
			}
		}
		
		// Visibility alone decides the button and item; they are shown even when panning is off.
		kService.toolButtons.SetVisible(kConstants.TB_ID_PANNING, panningVisible);		
		kService.popupMenu.SetItemVisible(kConstants.PMI_ID_PANNING, panningVisible);
	}

	override public void SetPanningVisible(bool panningVisible)
	{
		SetPanningVisible(panningVisible, SenderType.Anything);
	}

	/// <summary>
	/// The sender is ignored, so a tool button click also rewrites the menu state and startup data.
	/// </summary>
	override public void SetPanning(bool panning, SenderType senderType)
	{
		kGlobals.panning=panning;

		for(int i=0, l=kService.cameraManager.cameras.Length; i<l; i++)
		{
			if(kService.cameraManager.cameras[i].GetType()==typeof(kCameraOrbit))
			{
				(kService.cameraManager.cameras[i] as kCameraOrbit).panning=panning;
			}
		}
		
		kService.toolButtons.SetState(kConstants.TB_ID_PANNING, panning);		
		kService.popupMenu.SetItemState(kConstants.PMI_ID_PANNING, panning);

		// Written back on every call, whatever the sender.
		kService.events.DoUpdateDbinitData("settings", "panning", panning);
	}

	override public void SetPanning(bool panning)
	{
		SetPanning(panning, SenderType.Anything);
	}

	/// <summary>
	/// The sender is ignored; the flag goes to MuteMusic, the music tool button state and the
	/// startup data.
	/// </summary>
	override public void SetMusic(bool music, SenderType senderType)
	{
		kGlobals.music=music;
		k.audioListener.MuteMusic(music); 
		kService.toolButtons.SetState(kConstants.TB_ID_MUSIC, music);
		kService.events.DoUpdateDbinitData("settings", "music", music);
	}
	
	override public void SetMusic(bool music)
	{
		SetMusic(music, SenderType.Anything);
	}

	override public void SetMusicVisible(bool musicVisible, SenderType senderType)
	{
		kGlobals.musicVisible=musicVisible;
		kService.toolButtons.SetVisible(kConstants.TB_ID_MUSIC, musicVisible);	
		// Written under the controls section of the startup data, unlike most visibility setters,
		// which write nothing back.
		kService.events.DoUpdateDbinitData("controls", "music", musicVisible);
	}

	override public void SetMusicVisible(bool musicVisible)
	{
		SetMusicVisible(musicVisible, SenderType.Anything);
	}

	override public void SetPerformanceVisible(bool performanceVisible, SenderType senderType)
	{
		kGlobals.performanceVisible=performanceVisible;
        kService.settingsPage.SetGroupVisible(kConstants.SETTING_GROUP_ID_PERFORMANCE, performanceVisible);
	}

	override public void SetPerformanceVisible(bool performanceVisible)
	{
		SetPerformanceVisible(performanceVisible, SenderType.Anything);
	}

	/// <summary>
	/// Follows the same sender rule and switch pattern as SetJoystickAlign; an unhandled level
	/// leaves settingId empty.
	/// </summary>
	override public void SetPerformanceLevel(PerformanceLevel performanceLevel, SenderType senderType)
	{
		kGlobals.performanceLevel=performanceLevel;

		if(senderType!=SenderType.Value)
		{
			k.performance.level=performanceLevel;
		}

		if(senderType==SenderType.Value || senderType==SenderType.Anything)
		{
			string settingId=string.Empty;

			switch(performanceLevel)
			{
				case PerformanceLevel.Low:
					settingId=kConstants.SETTING_ID_PERFORMANCE_LOW;
			    break;

				case PerformanceLevel.Medium:
					settingId=kConstants.SETTING_ID_PERFORMANCE_MEDIUM;
		    	break;

				case PerformanceLevel.High:
					settingId=kConstants.SETTING_ID_PERFORMANCE_HIGH;
				break;
			}
	
			k.settingsPage.ResetSettingStates(kConstants.SETTING_GROUP_ID_PERFORMANCE);
			k.settingsPage.SetSettingState(kConstants.SETTING_GROUP_ID_PERFORMANCE, settingId, true);
		}
	}

	override public void SetPerformanceLevel(PerformanceLevel performanceLevel)
	{
		SetPerformanceLevel(performanceLevel, SenderType.Anything);
	}	

	/// <summary>
	/// The uptime is applied directly to the popup menu and is not kept in kGlobals or in the
	/// startup data.
	/// </summary>
	override public void SetPopupMenuUptime(float popupMenuUptime, SenderType senderType)
	{
		k.popupMenu.uptime=popupMenuUptime;
	}

	override public void SetPopupMenuUptime(float popupMenuUptime)
	{
		SetPopupMenuUptime(popupMenuUptime, SenderType.Anything);
	}

	override public void SetPopupMenuVisible(bool popupMenuVisible, SenderType senderType)
	{
		kGlobals.popupMenuVisible=popupMenuVisible;
		// Visibility here enables or disables the whole popup menu instead of showing or hiding a
		// single item.
		kService.popupMenu.popupMenuEnabled=popupMenuVisible;
	}

	override public void SetPopupMenuVisible(bool popupMenuVisible)
	{
		SetPopupMenuVisible(popupMenuVisible, SenderType.Anything);
	}

	override public void SetRelatedVisible(bool relatedVisible, SenderType senderType)
	{
		// Same gating as SetMenu3DVisible: kiosk mode, offline mode or a missing galvodex
		// connection always hides the related item and button.
		if(kGlobals.kioskMode || !k.dataSource.HasGalvodexConnection() || kGlobals.offlineModeActive)
		{
			relatedVisible=false;		
		}

		// Once forced through the overload below, later calls, including OnRelatedUpdated, no
		// longer change related visibility.
		if(!kGlobals.forcedRelatedVisible)
		{
			kGlobals.relatedVisible=relatedVisible;
			k.popupMenu.SetItemVisible(kConstants.PMI_ID_RELATED, relatedVisible);
			k.toolButtons.SetVisible(kConstants.TB_ID_RELATED, relatedVisible);
		}
	}

	override public void SetRelatedVisible(bool relatedVisible)
	{
		SetRelatedVisible(relatedVisible, SenderType.Anything);
	}

	override public void SetRelatedVisible(bool relatedVisible, bool forced)
	{
		SetRelatedVisible(relatedVisible, SenderType.Anything);

		if(forced)
		{		
			kGlobals.forcedRelatedVisible=true;
		}
	}

	/// <summary>
	/// Kiosk mode forces the drawing item hidden.
	/// </summary>
	override public void SetDrawingVisible(bool drawingVisible, SenderType senderType)
	{
		if(kGlobals.kioskMode)
		{
			drawingVisible=false;		
		}

		kGlobals.drawingVisible=drawingVisible;
		k.popupMenu.SetItemVisible(kConstants.PMI_ID_DRAWING, drawingVisible);
	}

	override public void SetDrawingVisible(bool drawingVisible)
	{
		SetDrawingVisible(drawingVisible, SenderType.Anything);
	}

	/// <summary>
	/// The sender is ignored; the draw tool is shown or hidden and the drawing item state follows
	/// on every call.
	/// </summary>
	override public void SetDrawing(bool drawing, SenderType senderType)
	{
		kGlobals.drawing=drawing;
    
    	if(drawing)
     	{
			k.drawTool.Show();
		}
		else
		{
			k.drawTool.Hide();
		}

    	k.popupMenu.SetItemState(kConstants.PMI_ID_DRAWING, drawing);
	}

	override public void SetDrawing(bool panning)
	{
		SetDrawing(panning, SenderType.Anything);
	}

	/// <summary>
	/// The sender is ignored. Only orbit and surface cameras take this combined state, while
	/// SetRotating also reaches freeview cameras.
	/// </summary>
	override public void SetRotatingVisible(bool rotatingVisible, SenderType senderType)
	{
		kGlobals.rotatingVisible=rotatingVisible;
    	bool state=rotatingVisible && kGlobals.rotating;
    
    	// For example, visibility true with kGlobals.rotating true gives state true for each
    	// matching camera.
    	for(int i=0, l=kService.cameraManager.cameras.Length; i<l; i++)
    	{
			if(kService.cameraManager.cameras[i].GetType()==typeof(kCameraOrbit))
			{
      			(kService.cameraManager.cameras[i] as kCameraOrbit).SetRotating(state, false);
			}
			else if(kService.cameraManager.cameras[i].GetType()==typeof(kCameraSurface))
			{
      			(kService.cameraManager.cameras[i] as kCameraSurface).SetRotating(state, false);
			}
		}
		
		kService.toolButtons.SetVisible(kConstants.TB_ID_ROTATING, rotatingVisible);    
    	kService.popupMenu.SetItemVisible(kConstants.PMI_ID_ROTATING, rotatingVisible);    
	}

	override public void SetRotatingVisible(bool rotatingVisible)
	{
		SetRotatingVisible(rotatingVisible, SenderType.Anything);
	}

	override public void SetRotating(bool rotating, SenderType senderType)
	{
		// While VR is on, rotation may only be turned off; a request to turn it on changes
		// nothing.
		if(!kGlobals.vr || (kGlobals.vr && !rotating))
		{
			kGlobals.rotating=rotating;

			// Exact type matches, so each camera gets at most one of the three assignments, and
			// cameras of other types are left unchanged.
			for(int i=0, l=kService.cameraManager.cameras.Length; i<l; i++)
			{
				if(kService.cameraManager.cameras[i].GetType()==typeof(kCameraOrbit))
				{
					(kService.cameraManager.cameras[i] as kCameraOrbit).rotating=rotating;
				}
				else if(kService.cameraManager.cameras[i].GetType()==typeof(kCameraSurface))
				{
					(kService.cameraManager.cameras[i] as kCameraSurface).rotating=rotating;
				}
				else if(kService.cameraManager.cameras[i].GetType()==typeof(kCameraFreeview))
				{
					(kService.cameraManager.cameras[i] as kCameraFreeview).rotating=rotating;
				}
			}

			kService.toolButtons.SetState(kConstants.TB_ID_ROTATING, rotating);
			kService.popupMenu.SetItemState(kConstants.PMI_ID_ROTATING, rotating);

			kService.events.DoUpdateDbinitData("settings", "rotating", rotating);
		}
	}

	override public void SetRotating(bool rotating)
	{
		SetRotating(rotating, SenderType.Anything);
	}

	/// <summary>
	/// The sender is ignored; the flag reaches orbit, surface and freeview cameras and is written
	/// to startup data.
	/// </summary>
	override public void SetRotationGesture(bool rotationGesture, SenderType senderType)
	{
		kGlobals.rotationGesture=rotationGesture;

		for(int i=0, l=kService.cameraManager.cameras.Length; i<l; i++)
		{
			if(kService.cameraManager.cameras[i].GetType()==typeof(kCameraOrbit))
			{
				(kService.cameraManager.cameras[i] as kCameraOrbit).rotationGesture=rotationGesture;
			}
			else if(kService.cameraManager.cameras[i].GetType()==typeof(kCameraSurface))
			{
				(kService.cameraManager.cameras[i] as kCameraSurface).rotationGesture=rotationGesture;
			}
			else if(kService.cameraManager.cameras[i].GetType()==typeof(kCameraFreeview))
			{
				(kService.cameraManager.cameras[i] as kCameraFreeview).rotationGesture=rotationGesture;
			}
		}

		kService.events.DoUpdateDbinitData("settings", "rotationGesture", rotationGesture);
	}

	override public void SetRotationGesture(bool rotationGesture)
	{
		SetRotationGesture(rotationGesture, SenderType.Anything);
	}

	/// <summary>
	/// Kiosk mode forces the screenshot button hidden; the resulting value is written under
	/// controls in the startup data.
	/// </summary>
	override public void SetScreenshotVisible(bool screenshotVisible, SenderType senderType)
	{
		if(kGlobals.kioskMode)
		{
			screenshotVisible=false;		
		}

		kGlobals.screenshotVisible=screenshotVisible;
		kService.toolButtons.SetVisible(kConstants.TB_ID_SCREENSHOT, screenshotVisible);

		kService.events.DoUpdateDbinitData("controls", "screenshot", screenshotVisible);
	}

	override public void SetScreenshotVisible(bool screenshotVisible)
	{
		SetScreenshotVisible(screenshotVisible, SenderType.Anything);
	}

	/// <summary>
	/// Entering screenshot mode only switches the tool on; leaving it restores drawing or full
	/// screen as described below.
	/// </summary>
	override public void SetScreenshot(bool _screenshot)
	{
		k.screenshotTool.SetScreenshotMode(_screenshot);
		// The button state is read from kGlobals.screenshot after SetScreenshotMode has run, not
		// from the argument.
		k.toolButtons.SetState(kConstants.TB_ID_SCREENSHOT, kGlobals.screenshot); 

	    // After leaving screenshot mode, the drawing tool is shown again if drawing is on;
	    // otherwise, full screen is left unless the draw tool is in draw mode.
	    if(!_screenshot)
	    {
			if(kGlobals.drawing)
			{
				k.drawTool.SetVisible(true);
			}
			else if(!k.drawTool.GetDrawMode())
			{
				SetFullScreen(false);
			}
		}
	}

	/// <summary>
	/// Stored in kGlobals, passed to the text manager and written back as hex, so the setup passes
	/// can read it again with HexToColor.
	/// </summary>
	override public void SetScreenshotLineColor(Color color, SenderType senderType)
	{
		kGlobals.screenshotLineColor=color;
		kService.textManager.screenshotLineColor=color;
		
		kService.events.DoUpdateDbinitData("settings", "screenshotLineColor", kConverter.ColorToHex(color));
	}

	override public void SetScreenshotLineColor(Color color)
	{
		SetScreenshotLineColor(color, SenderType.Anything);
	}

	override public void SetScreenshotTextColor(Color color, SenderType senderType)
	{
		kGlobals.screenshotTextColor=color;
		kService.textManager.screenshotTextColor=color;
		
		kService.events.DoUpdateDbinitData("settings", "screenshotTextColor", kConverter.ColorToHex(color));
	}

	override public void SetScreenshotTextColor(Color color)
	{
		SetScreenshotTextColor(color, SenderType.Anything);
	}

	/// <summary>
	/// Same sender split as SetLanguage, but nothing here is saved in PlayerPrefs.
	/// </summary>
	override public void SetSecondaryLanguage(string id, SenderType senderType)
	{
		kGlobals.secondaryLanguageId=id;

		if(senderType!=SenderType.Value)
		{
			// The data layer switches the secondary language for every sender except Value.
			kService.data.SetSecondaryLanguage(id);
		}

		if(senderType==SenderType.Value || senderType==SenderType.Anything)
		{
			PopupMenuItemStruct pmi=kService.popupMenu.GetItem(kConstants.PMI_ID_LANGUAGES);

			if(pmi!=null)
			{
				SubmenuItemStruct	smi=kService.submenu.GetItem(pmi.id, kConstants.SMI_PREFIX_LANGUAGES+id);

				// The startup data is updated only when a matching submenu item exists.
				if(pmi!=null && smi!=null)
				{
					kService.submenu.ResetIconRightStates(pmi.id);
					smi.SetIconRightState(true);

					kService.events.DoUpdateDbinitData("settings", "secondaryLanguage", id);
				}
			}
		}
	}

	override public void SetSecondaryLanguage(string id)
	{
		SetSecondaryLanguage(id, SenderType.Anything);
	}

	/// <summary>
	/// The sender is ignored; rebuilding the language entries lets the popup menu reflect the new
	/// visibility.
	/// </summary>
	override public void SetSecondaryLanguageVisible(bool secondaryLanguageVisible, SenderType senderType)
	{
		kGlobals.secondaryLanguageVisible=secondaryLanguageVisible;
		k.popupMenu.ResetLanguages();
	}

	override public void SetSecondaryLanguageVisible(bool secondaryLanguageVisible)
	{
		SetSecondaryLanguageVisible(secondaryLanguageVisible, SenderType.Anything);
	}

	override public void SetSettingsVisible(bool settingsVisible, SenderType senderType)
	{
		if(kGlobals.kioskMode)
		{
			settingsVisible=false;		
		}

		kGlobals.settingsVisible=settingsVisible;
		kService.toolButtons.SetVisible(kConstants.TB_ID_SETTINGS, settingsVisible);
    	kService.popupMenu.SetItemVisible(kConstants.PMI_ID_SETTINGS, settingsVisible);
	}

	override public void SetSettingsVisible(bool settingsVisible)
	{
		SetSettingsVisible(settingsVisible, SenderType.Anything);
	}

	override public void SetSkinsVisible(bool skinsVisible, SenderType senderType)
	{
		kGlobals.skinsVisible=skinsVisible;
    	kService.settingsPage.SetGroupVisible(kConstants.SETTING_GROUP_ID_SKINS, skinsVisible);
	}

	override public void SetSkinsVisible(bool skinsVisible)
	{
		SetSkinsVisible(skinsVisible, SenderType.Anything);
	}

	/// <summary>
	/// Visibility is applied to the settings page only and is not stored in kGlobals.
	/// </summary>
	override public void SetSkinSizeVisible(bool skinSizeVisible, SenderType senderType)
	{
    	kService.settingsPage.SetGroupVisible(kConstants.SETTING_GROUP_ID_SKINSIZE, skinSizeVisible);
	}

	override public void SetSkinSizeVisible(bool skinSizeVisible)
	{
		SetSkinSizeVisible(skinSizeVisible, SenderType.Anything);
	}

	/// <summary>
	/// The sender is ignored; the skin is resized and the size written to startup data on every
	/// call.
	/// </summary>
	override public void SetSkinSize(float size, SenderType senderType)
	{
		k.skinManager.ResizeSkin(size);
		k.events.DoUpdateDbinitData("settings", "skinSize", size);
	}	

	override public void SetSkinSize(float size)
	{
		SetSkinSize(size, SenderType.Anything);
	}
	
	/// <summary>
	/// A Setting sender switches the skin and writes its id, but leaves the skins group selection
	/// untouched.
	/// </summary>
	override public void SetSkin(string id, SenderType senderType)
	{
		kGlobals.skinId=id;
		
		if(senderType!=SenderType.Value)
		{
			k.skinManager.SetSkin(id);
			// Non-Value senders write the skin id here; the branch below writes it as well, so
			// Value senders still store it.
			k.events.DoUpdateDbinitData("settings", "skin", id);
		}

		if(senderType==SenderType.Value || senderType==SenderType.Anything)
		{			
			// The settings page selects skins by base id, so any size variant of a skin marks the
			// same entry.
			string settingId=kConstants.SETTING_PREFIX_SKINS+k.skinManager.GetSkinBaseId(id);
			// For example, two size variants of one skin share a base id, so selecting either
			// marks the same skins entry.
			kService.settingsPage.ResetSettingStates(kConstants.SETTING_GROUP_ID_SKINS);
			kService.settingsPage.SetSettingState(kConstants.SETTING_GROUP_ID_SKINS, settingId, true);
			
			k.events.DoUpdateDbinitData("settings", "skin", id);
		}
	}

	override public void SetSkin(string id)
	{
		SetSkin(id, SenderType.Anything);
	}

	/// <summary>
	/// The sender is ignored; the speaker object is activated or deactivated and the popup item
	/// state follows.
	/// </summary>
	override public void SetTextToSpeech(bool textToSpeech, SenderType senderType)
	{
		kGlobals.textToSpeech=textToSpeech;
		k.textToSpeech.GetSpeaker().gameObject.SetActive(textToSpeech);
		k.popupMenu.SetItemState(kConstants.PMI_ID_TEXTTOSPEECH, textToSpeech);
	}
	
	override public void SetTextToSpeech(bool textToSpeech)
	{
		SetTextToSpeech(textToSpeech, SenderType.Anything);
	}

	/// <summary>
	/// Before showing text-to-speech, its voice host is probed with a download; any download error
	/// keeps it hidden.
	/// </summary>
	override public IEnumerator SetTextToSpeechVisible(bool textToSpeechVisible, SenderType senderType)
	{
    	if(textToSpeechVisible)
		{ 		
			DownloadStruct	test=k.downloadManager.CreateDownload("http://text2speech.voicehost.example/");
			// Waits for the probe download to finish before anything is stored, so callers that do
			// not wait see the old visibility for a while.
			yield return StartCoroutine(test.WaitForDownload());

			// Only an empty or null error counts as success; any error text keeps the item hidden.
			if(!string.IsNullOrEmpty(test.error))
			{
				textToSpeechVisible=false;
			}
		}
		
 		// The result is stored whether or not the probe ran, so hiding takes effect without a
 		// download.
 		kGlobals.textToSpeechVisible=textToSpeechVisible;
    	k.popupMenu.SetItemVisible(kConstants.PMI_ID_TEXTTOSPEECH, textToSpeechVisible);
  	}

	override public void SetTextToSpeechVisible(bool textToSpeechVisible)
	{
		// The coroutine overload only waits on a download when showing, but is always started
		// through StartCoroutine.
		StartCoroutine(SetTextToSpeechVisible(textToSpeechVisible, SenderType.Anything));
	}

	override public void SetTextsVisible(bool textsVisible, SenderType senderType) 
	{
		if(k.siteLock.hijacked)
		{
			textsVisible=false;
		}

		kGlobals.textsVisible=textsVisible;
		// The texts tool button and popup item follow the adjusted value, so a hijacked site lock
		// hides both.
		k.toolButtons.SetVisible(kConstants.TB_ID_TEXTS, textsVisible);
	    k.popupMenu.SetItemVisible(kConstants.PMI_ID_TEXTS, textsVisible);
		// Texts visibility also gates the text mode and text game items, so both are refreshed.
		SetTextModesVisible(kGlobals.textModesVisible);
		SetTextGameVisible(kGlobals.textGameVisible);
  	}
  	
	override public void SetTextsVisible(bool textsVisible)
	{
		SetTextsVisible(textsVisible, SenderType.Anything);
	}

	/// <summary>
	/// True when hint texts, counted without duplicates, reach the required number, or when any
	/// quiz window offers board game items.
	/// </summary>
	override public bool HasEnoughItemForBoardGame()
	{
		int i;
		int j;
		// Starts empty and grows by one slot for each text that has a hint.
		string[] hintTexts=new string[0];
	
		foreach(kText2D text2d in k.textManager.text2Ds)
		{
			if(text2d.HasHint())
			{
				// Resizing one slot at a time keeps the array exactly as long as the number of
				// hints found.
				System.Array.Resize(ref hintTexts, hintTexts.Length+1);
				hintTexts[hintTexts.Length-1]=text2d.text;
			}
		}
		
		// Walks from the end, removing an item when an earlier equal text exists, so the first
		// occurrence of each text is kept.
		for(i=hintTexts.Length-1; i>0; i--)
		{
			for(j=i-1; j>=0; j--)
			{
				if(kUtils.StringsEqual(hintTexts[i], hintTexts[j]))
				{
					hintTexts=kUtils.RemoveItemFromArrayAtIndex(hintTexts, i);
					break;
				}
			}
		}
	
		// For example, hint texts "a", "b", "a" shrink to "a", "b", and two distinct hints pass
		// only if the required count is at most 2.
		if(hintTexts.Length>=kConstants.BOARD_GAME_REQUIRED_HINT_NUMBER)
		{
			return true;
		}

		// Reached only when the hints fall short; one quiz window with at least one board game
		// item is then enough.
		for(i=0; i<windowQuiz.Length; i++)
		{
			if(windowQuiz[i]!=null && windowQuiz[i].GetBoardGameQuizItems().Length>0)
			{
				return true;
			}
		}
			
		return false;
	}

	/// <summary>
	/// When the condition below fails, the icon is left as it is, even if the request is to hide
	/// it.
	/// </summary>
	override public void SetBoardGameVisible(bool boardGamesVisible)
	{
		if(kGlobals.kioskMode)
		{
			boardGamesVisible=false;		
		}
	
		// The give-task icon is changed only when the board game is enabled, there is enough
		// content, and the site lock is not hijacked.
		if(HasEnoughItemForBoardGame() && kGlobals.boardGame && !k.siteLock.hijacked)
		{
			int i;
			
			// Only the first give-task icon is changed, because the loop stops at the first match.
			for(i=0; i<kControlIcons.icons.Length; i++)
			{
				if(kControlIcons.icons[i].style==ControlIconStyle.GiveTask)
				{
					kControlIcons.icons[i].SetVisible(boardGamesVisible);
					break;
				}
			}
						
			k.controlIcons.UpdateRects();
		}
	}

	/// <summary>
	/// Kiosk mode hides the add-task icon, and through SetBoardGameVisible the give-task icon with
	/// it.
	/// </summary>
	override public void SetExerciseVisible(bool exerciseVisible)
	{
		if(kGlobals.kioskMode)
		{
			exerciseVisible=false;		
		}
	
		int i;

		// Only the first add-task icon is changed; without any, the board game icon is not touched
		// either.
		for(i=0; i<kControlIcons.icons.Length; i++)
		{
			if(kControlIcons.icons[i].style==ControlIconStyle.AddTask)
			{
				kControlIcons.icons[i].SetVisible(exerciseVisible);
				// The board game icon follows the exercise icon, but only once an add-task icon is
				// found.
				SetBoardGameVisible(exerciseVisible);
				break;
			}
		}
						
		// Icon rectangles are recomputed even when no add-task icon was found.
		k.controlIcons.UpdateRects();
	}

	override public void SetTextModesVisible(bool textModesVisible, SenderType senderType) 
	{
		kGlobals.textModesVisible=textModesVisible;
		// The stored flag keeps the requested value, but the item appears only while texts are
		// visible too.
		k.popupMenu.SetItemVisible(kConstants.PMI_ID_TEXTMODE, textModesVisible && kGlobals.textsVisible);
	}

	override public void SetTextModesVisible(bool textModesVisible) 
	{			
		SetTextModesVisible(textModesVisible, SenderType.Anything);
	}

	override public void SetTextGameVisible(bool textGameVisible, SenderType senderType) 
	{
		kGlobals.textGameVisible=textGameVisible;
		// For example, a text game that cannot be played keeps the item hidden even with both
		// flags true.
		k.popupMenu.SetItemVisible(kConstants.PMI_ID_TEXTGAME, k.textGame.CanPlay() && textGameVisible && kGlobals.textsVisible);
	}

	override public void SetTextGameVisible(bool textGameVisible) 
	{			
		SetTextGameVisible(textGameVisible, SenderType.Anything);
  	}
  	
	override public void SetTexts(bool texts, SenderType senderType) 
	{
		// A hijacked site lock always forces texts off.
		if(k.siteLock.hijacked)
		{
			texts=false;
		}

		// The stored flag is the adjusted value, so it is false while the site lock is hijacked.
		kGlobals.texts=texts;
    
		if(texts)
		{
      		k.textManager.ActivateTexts();
			k.textManager.ActivateLines();
			k.textManager.ActivateObjects();

			// Exercise export of the Place type is marked ready once texts are on, and Choice,
			// Place and Pair are marked not ready once they are off.
			if(k.windowExerciseExport.GetSelectedType()==ExerciseExportType.Place)
			{
				k.windowExerciseExport.SetReady(true);
			}
		}
		else
		{
			k.textManager.ClearSelected();
      		k.textManager.DeactivateTexts();
			k.textManager.DeactivateLines();
			k.textManager.DeactivateObjects();			
			
			// Turning texts off resets the mode to Common and stops a running text game.
			SetTextMode(TextMode.Common);
			
			if(k.textGame.isPlaying)
			{
				k.textGame.Stop(false);
			}
			
			if(k.windowExerciseExport.GetSelectedType()==ExerciseExportType.Choice || k.windowExerciseExport.GetSelectedType()==ExerciseExportType.Place || k.windowExerciseExport.GetSelectedType()==ExerciseExportType.Pair)
			{
				k.windowExerciseExport.SetReady(false);
			}
		}		   
    	
    	// The sender is ignored here, so tool button and popup clicks also rewrite these states
    	// and the startup data.
    	k.popupMenu.SetItemState(kConstants.PMI_ID_TEXTS, texts);	    
		k.toolButtons.SetState(kConstants.TB_ID_TEXTS, texts);		
		
		k.events.DoUpdateDbinitData("settings", "texts", texts);
  	}

	override public void SetTexts(bool texts)
	{
		SetTexts(texts, SenderType.Anything);
	}

	override public void SetTextMode(TextMode textMode, SenderType senderType) 
	{		
		kGlobals.textMode=textMode;

		if(senderType!=SenderType.Value)
		{
			// Game mode needs texts on, so they are turned on first.
			if(textMode==TextMode.Game && !kGlobals.texts)
			{
				SetTexts(true);
			}
			
			// The text manager switches its mode for every sender except Value.
			kService.textManager.SetTextMode(textMode);					
		}
				
		if(senderType==SenderType.Value || senderType==SenderType.Anything)
		{
			// Only Value and Anything senders refresh the popup icons and states; submenu and
			// popup clicks leave them to the caller.
			UpdatePopupMenuTextMode(textMode);
		}
	}
	
	/// <summary>
	/// Redraws the text mode submenu and the text mode and text game items so they show one mode;
	/// the text mode item's own state is always set to false.
	/// </summary>
	override public void UpdatePopupMenuTextMode(TextMode textMode) 
	{
		PopupMenuItemStruct		pmiTextMode=k.popupMenu.GetItem(kConstants.PMI_ID_TEXTMODE);
		PopupMenuItemStruct		pmiTextGame=k.popupMenu.GetItem(kConstants.PMI_ID_TEXTGAME);
		SubmenuItemStruct		smiCommon=k.submenu.GetItem(kConstants.PMI_ID_TEXTMODE, kConstants.SMI_ID_TEXTMODECOMMON);
		SubmenuItemStruct		smiExtra=k.submenu.GetItem(kConstants.PMI_ID_TEXTMODE, kConstants.SMI_ID_TEXTMODEEXTRA);

		// All three kinds of mark are cleared first, so only the branch below decides what remains
		// marked.
		k.submenu.ResetItemStates(kConstants.PMI_ID_TEXTMODE);
		k.submenu.ResetIconLeftStates(kConstants.PMI_ID_TEXTMODE);
		k.submenu.ResetIconRightStates(kConstants.PMI_ID_TEXTMODE);

		// Without both submenu items, the item states are reset and left empty.
		if(smiCommon!=null && smiExtra!=null)
		{
			switch(textMode)
			{
				// Common uses the left icons of the common submenu item on the text mode popup
				// item.
				case TextMode.Common:
					smiCommon.SetState(true);				
					pmiTextMode.SetIcon(smiCommon.iconLeftEnabled, true);
					pmiTextMode.SetIcon(smiCommon.iconLeftDisabled, false);
					pmiTextMode.SetState(false);									

					if(pmiTextGame!=null)
					{
						pmiTextGame.SetState(false);
					}
  				break;

				// ExtraVisible marks the right icon of the extra item and copies its right icons
				// to the popup item; ExtraHidden below does the same with the left icons.
				case TextMode.ExtraVisible:
					smiExtra.SetIconLeftState(false);
					smiExtra.SetIconRightState(true);
					smiExtra.SetState(true);
					pmiTextMode.SetIcon(smiExtra.iconRightEnabled, true);
					pmiTextMode.SetIcon(smiExtra.iconRightDisabled, false);
					pmiTextMode.SetState(false);									

					if(pmiTextGame!=null)
					{
						pmiTextGame.SetState(false);
					}
  				break;

				case TextMode.ExtraHidden:					
					smiExtra.SetIconLeftState(true);
					smiExtra.SetIconRightState(false);
					smiExtra.SetState(true);
					pmiTextMode.SetIcon(smiExtra.iconLeftEnabled, true);
					pmiTextMode.SetIcon(smiExtra.iconLeftDisabled, false);
					pmiTextMode.SetState(false);									

					if(pmiTextGame!=null)
					{
						pmiTextGame.SetState(false);
					}
  				break;

 				case TextMode.Game:
					// Game mode shows no icon on the text mode item.
					pmiTextMode.SetIcon(null, true);
					pmiTextMode.SetIcon(null, false);
					pmiTextMode.SetState(false);										

					// The text game item's state is true only in Game mode; every other mode
					// clears it.
					if(pmiTextGame!=null)
					{
						pmiTextGame.SetState(true);
					}
 				break;
			}
		}
	}

	override public void SetTextMode(TextMode textMode)
	{
		SetTextMode(textMode, SenderType.Anything);
	}	

	override public void SetVolumeVisible(bool volumeVisible, SenderType senderType)
	{
		kGlobals.volumeVisible=volumeVisible;
		kService.toolButtons.SetVisible(kConstants.TB_ID_VOLUME, volumeVisible);
		kService.popupMenu.SetItemVisible(kConstants.PMI_ID_VOLUME, volumeVisible);
	}

	override public void SetVolumeVisible(bool volumeVisible)
	{
		SetVolumeVisible(volumeVisible, SenderType.Anything);
	}

	override public void SetVolume(float volume, SenderType senderType)
	{
	    // Any volume change, whatever its sender, arms the deferred OnVolumeChanged message that
	    // Update sends.
	    sendMessageOnVolumeChanged	=true;
	    kGlobals.volume	=volume;
		
		if(senderType!=SenderType.Value)
		{
			kService.audioListener.SetVolume(volume);
		}
				
		if(senderType==SenderType.Value || senderType==SenderType.Anything)
		{
			kService.popupMenu.SetItemSliderValue(kConstants.PMI_ID_VOLUME, volume);	
			// The on state follows the value: a volume of 0 shows the control as off, and any
			// positive value shows it as on.
			kService.popupMenu.SetItemState(kConstants.PMI_ID_VOLUME, (volume>0));
			kService.toolButtons.SetSliderValue(kConstants.TB_ID_VOLUME, volume);		
			kService.toolButtons.SetState(kConstants.TB_ID_VOLUME, (volume>0));
			// Written only for Value and Anything senders, so a slider drag from the tool button
			// or popup does not store the volume here.
			kService.events.DoUpdateDbinitData("settings", "volume", volume);
		}
	}

	override public void SetVolume(float volume)
	{
		SetVolume(volume, SenderType.Anything);
	}

	/// <summary>
	/// Only stored in kGlobals.
	/// </summary>
	override public void SetZoomVisible(bool zoomVisible, SenderType senderType)
	{
		kGlobals.zoomVisible=zoomVisible;
	}

	override public void SetZoomVisible(bool zoomVisible)
	{
		SetZoomVisible(zoomVisible, SenderType.Anything);
	}
	
	/// <summary>
	/// Returns the flag that SetQuizAvailability sets.
	/// </summary>
	override public bool IsQuizAvailable()
	{
		return		isQuizAvailable;
	}
	
	override public void SetQuizAvailability(bool _state)
	{
	    isQuizAvailable=_state;
	}

	// EVENTS

	override public void OnLanguageChanged(object[] _params)
	{
		// Each part refreshes only if it is initialized, so a language change that arrives early
		// skips the parts not yet set up.
		if(k.controlBar.initialized)
		{
			k.controlBar.HideThumbnail();
			k.controlBar.Change();
		}

		if(k.toolBar.initialized)
		{
			k.toolBar.Change();
		}

		if(k.popupMenu.initialized)
		{
			k.popupMenu.UpdateTexts();
			k.popupMenu.UpdateRects();
			k.submenu.UpdateRects();
		}

		if(k.infoPage.initialized)
		{
			k.infoPage.UpdateTexts();
		}

		if(k.skinManager.initialized)
		{
			k.skinManager.UpdateTexts();
		}

		if(k.settingsPage.initialized)
		{
			k.settingsPage.UpdateTexts();
			k.settingsPage.UpdateRects();
			k.settingsPage.ResetScrollPosition();
		}

		if(k.helpPage.initialized)
		{
			k.helpPage.UpdateTexts();
			k.helpPage.ResetScrollPosition();
		}

		if(k.relatedPage.initialized)
		{
			k.relatedPage.UpdateRelated();
		}

		if(k.textGameWindow.initialized)
		{
			k.textGameWindow.UpdateTexts();
			k.textGameWindow.UpdateHeight();
		}

		// An exception while reading the title is caught, so the rest of the language refresh
		// still runs.
		if(automated.changeTitle)
		{
            try
            {
				k.events.DoTitleChanged(k.toolBar.GetTitleRawText());
            }
            catch(Exception e)
            {
			}
		}

		// Info visibility follows whether the info page has content in the new language; without
		// content, the page is also hidden at once.
		if(automated.changeInfo)
		{
			if(!kService.infoPage.HasInfo())
			{
				k.infoPage.HideImmediate();
				SetInfoVisible(false);			
			}
			else
			{
				SetInfoVisible(true);
			}
		}			
				
		// Both stay false when their source has no key, so text-to-speech ends up unavailable
		// unless one source enables it.
		bool dbinitTTS=false;
		bool serverTTS=false;

		// Service data counts only when the startup data has no text-to-speech key, so startup
		// data always wins.
		if(kJson.JsonContainsKey(kData.service, "controls/textToSpeech") && !kJson.JsonContainsKey(kData.dbinit, "controls/textToSpeech"))
		{
			serverTTS=kJson.JsonToBoolean(kData.service["controls"]["textToSpeech"]);
		}
		
		if(kJson.JsonContainsKey(kData.dbinit, "controls/textToSpeech"))
		{
			dbinitTTS=kJson.JsonToBoolean(kData.dbinit["controls"]["textToSpeech"]);
		}
				
		// Text-to-speech needs both language support and the control enabled by one source.
		bool isTTSAvailable=HasLanguageTTS(kData.language.id) && (dbinitTTS || serverTTS);
		
		// Starts the probe coroutine; the item may therefore stay hidden even when isTTSAvailable
		// is true, if the probe fails.
		SetTextToSpeechVisible(isTTSAvailable);
		
		// Unavailability also turns text-to-speech off, deactivating the speaker.
		if(!isTTSAvailable)
		{
			SetTextToSpeech(false);
		}
	}

	override public bool HasLanguageTTS(string langId)
	{
		// A language counts as supporting TTS unless the service lists it with tts false; a broken
		// entry keeps the default.
		bool hasTTS=true;

		// A null service keeps the default true.
		if(kData.service!=null)
		{
			if(kJson.JsonContainsKey(kData.service, "supportedLanguages"))
	 		{
	 			// The loop does not stop at a match, so if several keys match langId, the last one
	 			// decides.
	 			foreach(KeyValuePair<string, JsonData> item in kData.service["supportedLanguages"])
	 			{
					try
					{
						string id=item.Key;
						JsonData lang=item.Value;
						
						if(kUtils.StringsEqual(langId, id))
						{
							// An entry without a tts field throws here, and the catch keeps the
							// value from before.
							hasTTS=kJson.JsonToBoolean(lang["tts"]);
						}
					}
					catch(Exception e)
					{
					}
	 			}
	 		}
		}
		
		// For example, a language missing from supportedLanguages returns true.
		return hasTTS;
	}
	
	override public void OnReady(object[] _params)
	{
		// When neither stereoscopic mode is on at ready time, the no-stereoscopy option is marked
		// so the group shows a selection.
		if(!kGlobals.anaglyph && !kGlobals.split)
		{
      		SetNoStereoscopy();
		}
	}

	/// <summary>
	/// Hides the bars and the settings page while a skin loads; OnSkinChanged shows them again
	/// afterwards.
	/// </summary>
	override public void OnSkinReady(object[] _params)
	{
		if(k.controlBar.initialized)
		{
			k.controlBar.HideThumbnail();
			k.controlBar.Hide();
		}

		if(k.toolBar.initialized)
		{
			k.toolBar.Hide();
		}
		
		if(k.settingsPage.initialized)
		{
			k.settingsPage.Hide();
		}
	}

	/// <summary>
	/// Rebuilds the skin size options for the new skin, shows the bars again unless in full screen,
	/// and reopens the settings page during a running scene.
	/// </summary>
	override public void OnSkinChanged(object[] _params)
	{		
		SettingsGroupStruct	_sgs=k.settingsPage.GetGroup(kConstants.SETTING_GROUP_ID_SKINSIZE);
		
		if(_sgs!=null)
		{
			int i;
			
			// Every size entry is hidden first, so only the sizes of the new skin become visible.
			for(i=0; i<_sgs.settings.Length; i++)
			{
				_sgs.settings[i].visible=false;		
			}
				
			int[] 	sizes=k.skinManager.GetAvailableSkinSizes();
			
			for(i=0; i<sizes.Length; i++)
			{
				// For example, available sizes 1 and 2 reveal the entries whose ids are the size
				// prefix plus "1" and "2", and the group stays visible.
				k.settingsPage.SetSettingVisible(kConstants.SETTING_GROUP_ID_SKINSIZE, kConstants.SETTING_PREFIX_SKINSIZE+sizes[i], true);
			}
				
			// The size group is hidden when only one size is offered.
			k.settingsPage.SetGroupVisible(kConstants.SETTING_GROUP_ID_SKINSIZE, (sizes.Length==1)?false:true);
		}

		// In full screen the bars stay hidden after a skin change.
		if(k.controlBar.initialized && !kGlobals.fullScreen)
		{
			StartCoroutine(k.controlBar.Show());
		}

		if(k.toolBar.initialized && !kGlobals.fullScreen)
		{
			StartCoroutine(k.toolBar.Show());
		}
		
		// After a skin change during a running scene, the settings page is reopened.
		if(k.settingsPage.initialized && kGlobals.sceneStarted)
		{
			StartCoroutine(kService.settingsPage.Show());
			SetPage(kConstants.PAGE_ID_SETTINGS, true);
		}
	}

	override public void OnDoubleClicked(object[] _params)
	{
		if(!kGlobals.runsWithoutExternalData)
		{
			if(kGlobals.doubleClick && kGlobals.textsVisible)
			{
				// Double-click toggles texts only in the common or game mode and while time is not
				// paused.
				if(k.textManager.textMode!=TextMode.ExtraVisible && k.textManager.textMode!=TextMode.ExtraHidden && Time.timeScale>0)
				{
					SetTexts(!kGlobals.texts);
				}
			}
		}
	}


	override public void OnBeforeCameraChange(object[] _params)
 	{ 	
		// Handlers read _params by position: 0 from camera, 1 to camera, 2 change method, 3 flying
		// data, 4 fading data, and the last two may be null.
		if(!kGlobals.runsWithoutExternalData)
		{
			if(kGlobals.sceneStarted)
			{		
				kCameraControl	fromCamStr			=_params[0] as kCameraControl;
				kCameraControl	toCamStr			=_params[1] as kCameraControl;
				CameraChangeMethod changeMethod		=(CameraChangeMethod) _params[2];
				FlyingStruct	flyingStr			=(_params[3]==null)? null : _params[3] as FlyingStruct;
				FadingStruct	fadingStr			=(_params[4]==null)? null : _params[4] as FadingStruct;
					
				// A change to the same camera skips all text handling, but the drag-and-drop step
				// below still runs.
				if(fromCamStr!=toCamStr)
				{					
					if(k.textManager.textMode==TextMode.Game)
					{
						// In game mode, a Switch change keeps the game running and only hides its
						// window when a fade is used.
						if(changeMethod!=CameraChangeMethod.Switch)
						{
							// In game mode, a matched move to the same position plays the next
							// round; other non-switch changes stop the game.
							if(changeMethod==CameraChangeMethod.Match && fromCamStr.transform.position==toCamStr.transform.position)
							{
								k.textGame.PlayNext();
							}
							else
							{
								k.textGame.Stop(false);
							}
						}
						else
						{
							if(fadingStr!=null && fadingStr.method!=FadingMethod.None)
							{
								k.textGameWindow.Hide();
							}
						}
					}
					
					// Texts survive only a switch that fades the camera view.
					bool keepTexts=changeMethod==CameraChangeMethod.Switch && fadingStr!=null && fadingStr.method==FadingMethod.CameraView;
					// Without fading, texts are deactivated at once.
					bool forced=(fadingStr==null || fadingStr.method==FadingMethod.None);

					// For example, a Switch with no fading gives keepTexts false and forced true,
					// so texts are deactivated immediately; a fade other than CameraView
					// deactivates them without forcing.
					if(!keepTexts)
					{
						kService.textManager.ClearSelected();
						kService.textManager.DeactivateTexts(forced);
						kService.textManager.DeactivateLines();
						kService.textManager.DeactivateObjects();
					}
				}
			
				// The drag-and-drop icon is hidden for a Match change or for any real fade, before
				// the camera moves.
				if(kGlobals.dragDrop && kService.dragDrop.Exists())
				{
					if(changeMethod==CameraChangeMethod.Match || (fadingStr!=null && fadingStr.method!=FadingMethod.None))
					{
						kService.dragDrop.SetIconVisible(false);
					}
				}
			}
		}
 	} 
 	
	override public void OnCameraChanged(object[] _params)
 	{
		if(!kGlobals.runsWithoutExternalData)
		{
			// The cameras are read before the sceneStarted check, because the drag-and-drop step
			// further down uses toCamStr even before the scene has started.
			kCameraControl	fromCamStr=_params[0] as kCameraControl;
			kCameraControl	toCamStr=_params[1] as kCameraControl;
			
			if(kGlobals.sceneStarted)
			{
				CameraChangeMethod changeMethod	=(CameraChangeMethod) _params[2];
				FlyingStruct	flyingStr		=(_params[3]==null)? null : _params[3] as FlyingStruct;
				FadingStruct	fadingStr		=(_params[4]==null)? null : _params[4] as FadingStruct;

				bool			forced			=false;
				
				if(fadingStr!=null)
				{
					// Solid colour and texture fades reactivate texts in OnCameraFadingIn instead
					// of here.
					if(fadingStr.method==FadingMethod.SolidColor || fadingStr.method==FadingMethod.Texture)
					{
						forced=true;
					}
				}

				// For example, a Switch with no fading or with a CameraView fade reactivates texts
				// here when they are on.
				if(!forced)
				{
					if(kGlobals.texts)
					{
						k.textManager.ActivateTexts();
						k.textManager.ActivateLines();
						k.textManager.ActivateObjects();
					}
				}
				
				if(k.textManager.textMode==TextMode.Game)
				{
					// The game continues on the new camera if it can be played there and is
					// visible; otherwise it stops and the mode falls back to Common.
					if(k.textGame.CanPlay() && kGlobals.textGameVisible)
					{
						k.textGame.Play();
					}
					else
					{
						if(k.textGame.isPlaying)
						{
							k.textGame.Stop(false);
						}

						SetTextMode(TextMode.Common);
					}
				}
   			}
   			
   			// Drag-and-drop visibility is reapplied from both sources on every camera change,
   			// whether or not the scene has started.
   			if(kJson.JsonContainsKey(kData.service, "settings/dragDrop") && !kJson.JsonContainsKey(kData.dbinit, "settings/dragDrop"))
			{
				SetDragDropVisible(kJson.JsonToBoolean(kData.service[kConstants.JSON_SETTINGS_ID]["dragDrop"]));
			}
			
			// Startup data is applied after service data, so its value wins.
			if(kJson.JsonContainsKey(kData.dbinit, "settings/dragDrop"))
			{
				SetDragDropVisible(kJson.JsonToBoolean(kData.dbinit["settings"]["dragDrop"]));
			}
		
			// toCamStr is tested as a Unity object, so a missing target camera skips the
			// availability query.
			if(!kGlobals.runsWithoutExternalData && kGlobals.dragDropVisible && k.dragDrop.Exists() && toCamStr)
			{
				k.dragDrop.GetDragDropAvailableOnCamera(toCamStr);
			}
			
			// Refreshes the text game item, since whether the game can be played depends on the
			// new camera.
			SetTextGameVisible(kGlobals.textGameVisible);
		}
 	} 
 	
	override public void OnCameraFadedOut(object[] _params)
 	{		
		if(!kGlobals.runsWithoutExternalData)
		{
			if(kGlobals.sceneStarted)
			{		 	
				// The parameter layout differs from the change events: index 2 holds the fading
				// data here.
				kCameraControl	fromCamStr			=_params[0] as kCameraControl;
				kCameraControl	toCamStr			=_params[1] as kCameraControl;
				FadingStruct	fadingStr			=(_params[2]==null)? null : _params[2] as FadingStruct;
				 
				if(fadingStr!=null)
				{
					// Solid colour and texture fades deactivate texts while the screen is covered;
					// OnCameraFadingIn reactivates them for the new camera.
					if(fadingStr.method==FadingMethod.SolidColor || fadingStr.method==FadingMethod.Texture)
					{
						k.textManager.ClearSelected();
						k.textManager.DeactivateTexts(true);
						k.textManager.DeactivateLines();
						k.textManager.DeactivateObjects();

						if(k.textManager.textMode==TextMode.Game)
						{
							k.textGameWindow.Hide();
						}
					}
				}
			}
		}
 	} 
	
 	
	override public void OnCameraFadingIn(object[] _params)
 	{
		// Same layout as OnCameraFadedOut: from camera, to camera, then fading data that may be
		// null.
		kCameraControl	fromCamStr			=_params[0] as kCameraControl;
		kCameraControl	toCamStr			=_params[1] as kCameraControl;
		FadingStruct	fadingStr			=(_params[2]==null)? null : _params[2] as FadingStruct;
	
		// Texts are not activated while the service is still initializing.
		if(kGlobals.texts && !k.service.InitializingInProgress())
		{
			k.textManager.ActivateTexts(toCamStr, true);
			k.textManager.ActivateLines(toCamStr);
			k.textManager.ActivateObjects(toCamStr);
		}
		
		// Text activation above runs even without external data and before the scene starts; only
		// the game fallback below is gated.
		if(!kGlobals.runsWithoutExternalData)
		{
			if(kGlobals.sceneStarted)
			{
				if(k.textManager.textMode==TextMode.Game)
				{
					if(!k.textGame.CanPlay() || !kGlobals.textGameVisible)
					{	
						if(k.textGame.isPlaying)
						{		
							k.textGame.Stop(false);
						}

						SetTextMode(TextMode.Common);
					}
				}
			}
		}
 	}
	
	override public void OnDragDropAvailableOnCamera(object[] _params)
	{
		// The cast throws if the first parameter is not a boxed bool.
		bool isAvailable=(bool)_params[0];
		
		k.dragDrop.SetIconVisible(isAvailable);	
	}
	
	/// <summary>
	/// The watermark is hidden while the control bar is shown, and shown again when it hides.
	/// </summary>
	override public void OnControlBarShow(object[] _params)
	{
		k.watermark.Hide();
	}
	
	override public void OnControlBarHide(object[] _params)
	{
		k.watermark.Show();
	}

	/// <summary>
	/// Routes the related update through SetRelatedVisible, so kiosk mode, offline mode and forced
	/// visibility still apply.
	/// </summary>
	override public void OnRelatedUpdated(object[] _params)
	{
		bool enable=(bool)_params[0];

		SetRelatedVisible(enable);
	}

	override public void OnControlButtonClick(object[] _params)
	{
		// Control button clicks are not checked against any override list; automated flags decide
		// which parts run.
		if(!kGlobals.runsWithoutExternalData)
		{
			ControlButtonStruct	cbStr=_params[0] as ControlButtonStruct;

			if(cbStr!=null)
			{			
     			if(automated.changeControlButtonState)
				{				
					// Toggle buttons flip their own state; plain buttons become current and are
					// never flipped here.
					if(cbStr.toggle)
					{
           				cbStr.SetState(!cbStr.state);
					}
					else
					{
						// A non-toggle button becomes current only if it is not already active.
						if(!cbStr.toggle && !cbStr.state)
						{
							k.controlButtons.SetCurrentButton(cbStr);
						}
					}
				}

				// Plain buttons reset the title to the toolbar's default texts; toggle buttons
				// leave the title unchanged.
				if(automated.changeTitle)
				{
					if(!cbStr.toggle)
					{
						k.toolBar.SetTitleText(k.toolBar.GetDefaultTitleText(false), k.toolBar.GetDefaultTitleText(true));
					}
				}
		
    			if(automated.changeInfo)
				{
					if(!cbStr.toggle)
					{
						InfoStruct infoStr=k.infos.GetInfo(cbStr.infoId);
						
						if(infoStr!=null)
						{
							if(infoStr.HasText())
							{
								k.infoPage.SetInfo(infoStr);				
								SetInfoVisible(true);
							}
							else
							{
								// An info entry without text closes the info page if it is the one
								// open, clears it and hides the info controls.
								if(k.pageManager.GetCurrentPage()==k.infoPage)
								{
									k.infoPage.Hide();
								}

								k.infoPage.ClearInfo();
								SetInfoVisible(false);
							}				
						}
					}
				}
       
	    		// Export data is requested on every click, toggle or not.
	    		StartCoroutine(k.exportPage.GetDatas());
			
				if(!cbStr.toggle)
				{
					// The last non-toggle button pressed becomes the start button next time.
					k.events.DoUpdateDbinitData(kConstants.JSON_SETTINGS_ID, "startButton", cbStr.id);
				}
			
				// Opening a related link deactivates the other related buttons.
				if(cbStr.style==ControlButtonStyle.Related && cbStr.toggle && cbStr.state)
				{
					k.controlButtons.DeactivateRelatedButtons(cbStr);
					k.links.OpenLink(cbStr);
				}
			}
		}
	}

	override public void OnControlIconClick(object[] _params)
	{
		if(!kGlobals.runsWithoutExternalData)
		{
			ControlIconStruct	ciStr	=_params[0] as ControlIconStruct;
		
			// ciStr is used before the null check below, so a null icon throws here.
			if(ciStr.style==ControlIconStyle.VR)
			{
				// Passes the inverse of the icon state, and SetVR then sets the icon state to the
				// new value.
				SetVR(!ciStr.state);
			}
			
			// The give-task icon sends board game data and does not flip its own state.
			if(ciStr.style==ControlIconStyle.GiveTask)
			{
				k.imageDrop.SendBoardGameDatas();
			}
			else
			{
				// Only icons other than give-task flip their state, and only when
				// automated.changeControlIconState is on.
				if(ciStr!=null && automated.changeControlIconState)
				{
					ciStr.state=!ciStr.state;
				}
			}
		}
	}

	/// <summary>
	/// The tool button sender makes SetVolume change the audio listener and kGlobals.volume only,
	/// leaving the slider and startup data as they are.
	/// </summary>
	override public void OnToolButtonVolumeChange(object[] _params)
	{
		ToolButtonStruct	tbStr	=_params[0] as ToolButtonStruct;
		
		if(tbStr!=null && !IsToolButtonOverridden(tbStr.id))
		{
			// The new volume arrives as a boxed float in the second parameter; any other type
			// makes the cast throw.
			float volume=(float)_params[1];
			
			SetVolume(volume, SenderType.ToolButton);
		}
	}

	override public void OnToolButtonVolumeClick(object[] _params)
	{
		ToolButtonStruct	tbStr	=_params[0] as ToolButtonStruct;
		
		if(tbStr!=null && !IsToolButtonOverridden(tbStr.id))
		{
			// The button's state is passed as the mute flag: a true state mutes.
			SetMute(tbStr.state, SenderType.ToolButton);
		}
	}

	override public void OnToolButtonRotatingClick(object[] _params)
	{		
		ToolButtonStruct	tbStr	=_params[0] as ToolButtonStruct;
		
		if(tbStr!=null && !IsToolButtonOverridden(tbStr.id))
		{
			// Toggles from kGlobals.rotating, not from the button state, so the button follows the
			// stored value; a request to turn rotation on is ignored while in VR.
			SetRotating(!kGlobals.rotating, SenderType.ToolButton);
		}
	}

	override public void OnToolButtonPanningClick(object[] _params)
	{		
		ToolButtonStruct	tbStr	=_params[0] as ToolButtonStruct;
		
		if(tbStr!=null && !IsToolButtonOverridden(tbStr.id))
		{
			SetPanning(!kGlobals.panning, SenderType.ToolButton);
		}
	}

	override public void OnToolButtonTextsClick(object[] _params)
	{		
		ToolButtonStruct	tbStr	=_params[0] as ToolButtonStruct;
		
		if(tbStr!=null && !IsToolButtonOverridden(tbStr.id))
		{
			SetTexts(!kGlobals.texts, SenderType.ToolButton);
		}
	}

	override public void OnToolButtonInfoClick(object[] _params)
	{
		ToolButtonStruct	tbStr	=_params[0] as ToolButtonStruct;
		
		if(tbStr!=null && !IsToolButtonOverridden(tbStr.id))
		{
			// The button's current state decides the direction: true closes the page and false
			// opens it.
			SetPage(kConstants.PAGE_ID_INFO, !tbStr.state, SenderType.ToolButton);
		}
	}

	override public void OnToolButtonHelpClick(object[] _params)
	{		
		ToolButtonStruct	tbStr	=_params[0] as ToolButtonStruct;
		
		if(tbStr!=null && !IsToolButtonOverridden(tbStr.id))
		{
			SetPage(kConstants.PAGE_ID_HELP, !tbStr.state, SenderType.ToolButton);
		}
	}

	override public void OnToolButtonRelatedClick(object[] _params)
	{		
		ToolButtonStruct	tbStr	=_params[0] as ToolButtonStruct;
		
		if(tbStr!=null && !IsToolButtonOverridden(tbStr.id))
		{
			SetPage(kConstants.PAGE_ID_RELATED, !tbStr.state, SenderType.ToolButton);
		}
	}

	override public void OnToolButtonMenu3DClick(object[] _params)
	{
		ToolButtonStruct	tbStr	=_params[0] as ToolButtonStruct;
		
		if(tbStr!=null && !IsToolButtonOverridden(tbStr.id))
		{
			// The galvodex request is used only outside telrilia mode and while the galvodex API
			// is in use; otherwise the navigate dialog is shown.
			if(!kGlobals.telrilia && k.galvoDexSceneAccessManager.GetUsingGalvodexApi())
			{
				// Starts the galvodex request as a coroutine with a one-element parameter array.
				StartCoroutine(k.galvoDexSceneAccessManager.RequestOpen3DMenu(new object[1]));
			}
			else
			{
				k.windowDialogManager.ShowNavigateToMenu3DDialog();
			}
		}
	}

	override public void OnToolButtonWebMenuClick(object[] _params)
	{		
		ToolButtonStruct	tbStr	=_params[0] as ToolButtonStruct;
		
		if(tbStr!=null && !IsToolButtonOverridden(tbStr.id))
		{
			// Raises the web menu event and does nothing more here.
			kService.events.DoExecuteWebMenu();
		}
	}

	override public void OnToolButtonSettingsClick(object[] _params)
	{		
		ToolButtonStruct	tbStr	=_params[0] as ToolButtonStruct;
		
		if(tbStr!=null && !IsToolButtonOverridden(tbStr.id))
		{
			SetPage(kConstants.PAGE_ID_SETTINGS, !tbStr.state, SenderType.ToolButton);
		}
	}

	override public void OnToolButtonDragDropClick(object[] _params)
	{		
		ToolButtonStruct	tbStr	=_params[0] as ToolButtonStruct;

		if(tbStr!=null)
		{
			// The button's state flips even when the button is overridden.
			tbStr.state=!tbStr.state;
		}

		if(tbStr!=null && !IsToolButtonOverridden(tbStr.id) && k.dragDrop.Exists())
		{
		 	// The drag-and-drop state follows the flipped button state, but kGlobals.dragDrop and
		 	// the startup data are not updated here.
		 	k.dragDrop.SetDragDropEnabled(tbStr.state);
		
     		// Turning drag and drop on turns texts off.
     		if(tbStr.state && kGlobals.texts)
     		{
	      		SetTexts(false);	
			}
		}
	}

	override public IEnumerator OnToolButtonScreenshotClick(object[] _params)
	{		
		// Leaving screenshot mode skips the override check and the button argument altogether.
		if(kGlobals.screenshot)
		{
			SetScreenshot(false);
		}
		else
		{
			ToolButtonStruct	tbStr	=(_params[0] as ToolButtonStruct);

			if(tbStr!=null && !IsToolButtonOverridden(tbStr.id))
			{
				// Full screen is entered first, unless already full screen or paused, then one
				// second plus a frame passes so bars and windows are hidden before the capture.
				bool switchToFullScreen=!kGlobals.fullScreen && Time.timeScale>0;

				if(switchToFullScreen)
				{
					// One frame is waited before full screen is entered.
					yield return new WaitForEndOfFrame();

					SetFullScreen(true);
					k.menuButtonBar.HideImmediate();
					// The menu button bar and active windows are hidden at once, while the bars
					// hide through SetFullScreen.
					k.windowManager.HideActiveWindowsForDrawing();

					yield return new WaitForSeconds(1);
					yield return new WaitForEndOfFrame();
				}

				// Reached directly when already in full screen or paused, so no wait happens in
				// those cases.
				SetScreenshot(true);
			}
		}
	}

	override public void OnToolButtonMusicClick(object[] _params)
	{	
		ToolButtonStruct	tbStr	=_params[0] as ToolButtonStruct;
		
		if(tbStr!=null)
		{
			tbStr.state=!tbStr.state;
		}

		if(tbStr!=null && !IsToolButtonOverridden(tbStr.id))
		{
      		// Mutes music from the flipped button state, without updating kGlobals.music or the
      		// startup data.
      		k.audioListener.MuteMusic(tbStr.state);
		}
	}
	
	override public void OnPopupMenuItemVolumeChange(object[] _params)
	{
		PopupMenuItemStruct	pmiStr	=_params[0] as PopupMenuItemStruct;
		
		if(pmiStr!=null && !IsPopupMenuItemOverridden(pmiStr.id))
		{
			float volume=(float)_params[1];
			
			// The popup menu sender changes the audio listener and kGlobals.volume only, as with
			// the tool button slider.
			SetVolume(volume, SenderType.PopupMenuItem);
		}
	}

	override public void OnPopupMenuItemVolumeClick(object[] _params)
	{
		PopupMenuItemStruct	pmiStr				=_params[0] as PopupMenuItemStruct;
		PopupMenuItemRegion	popupMenuItemRegion	=(PopupMenuItemRegion)_params[1];
		
		// Only clicks on the icon region mute or unmute.
		if(pmiStr!=null && !IsPopupMenuItemOverridden(pmiStr.id) && popupMenuItemRegion==PopupMenuItemRegion.Icon)
		{
			SetMute(pmiStr.state, SenderType.PopupMenuItem);
		}
	}

	override public void OnPopupMenuItemPanningClick(object[] _params)
	{
		PopupMenuItemStruct	pmiStr	=_params[0] as PopupMenuItemStruct;
		
		if(pmiStr!=null && !IsPopupMenuItemOverridden(pmiStr.id))
		{
			SetPanning(!kGlobals.panning, SenderType.PopupMenuItem);
		}
	}

	override public void OnPopupMenuItemRotatingClick(object[] _params)
	{
    	PopupMenuItemStruct	pmiStr				=_params[0] as PopupMenuItemStruct;
		
		if(pmiStr!=null && !IsPopupMenuItemOverridden(pmiStr.id))
		{
      		SetRotating(!kGlobals.rotating, SenderType.PopupMenuItem);
		}
	}

	override public void OnPopupMenuItemDrawingClick(object[] _params)
	{
    	PopupMenuItemStruct	pmiStr				=_params[0] as PopupMenuItemStruct;
		
		if(pmiStr!=null && !IsPopupMenuItemOverridden(pmiStr.id))
		{
      		// Toggles from kGlobals.drawing; SetDrawing ignores the sender, so the item state and
      		// draw tool both follow.
      		SetDrawing(!kGlobals.drawing, SenderType.PopupMenuItem);
		}
	}
	
	override public void OnPopupMenuItemTextToSpeechClick(object[] _params)
	{
    	PopupMenuItemStruct	pmiStr				=_params[0] as PopupMenuItemStruct;
		
		if(pmiStr!=null && !IsPopupMenuItemOverridden(pmiStr.id))
		{
      		// The popup menu sender has no effect inside SetTextToSpeech, which always updates the
      		// item state.
      		SetTextToSpeech(!kGlobals.textToSpeech, SenderType.PopupMenuItem);
		}
	}

	override public void OnPopupMenuItemTextsClick(object[] _params)
	{
		PopupMenuItemStruct	pmiStr				=_params[0] as PopupMenuItemStruct;
		PopupMenuItemRegion	popupMenuItemRegion	=(PopupMenuItemRegion)_params[1];		
		
		if(pmiStr!=null && !IsPopupMenuItemOverridden(pmiStr.id))
		{
			// The submenu icon opens the font size submenu, and any other region hides the submenu
			// and toggles texts.
			if(popupMenuItemRegion==PopupMenuItemRegion.SubmenuIcon)
			{
				k.submenu.Show(pmiStr);
			}
			else
			{
				k.submenu.Hide();
      			SetTexts(!kGlobals.texts, SenderType.PopupMenuItem);
			}
		}
	}

	override public void OnPopupMenuItemTextModeClick(object[] _params)
	{
		PopupMenuItemStruct	pmiStr				=_params[0] as PopupMenuItemStruct;
		PopupMenuItemRegion	popupMenuItemRegion	=(PopupMenuItemRegion)_params[1];		
		
		if(pmiStr!=null && !IsPopupMenuItemOverridden(pmiStr.id))
		{
   			// Every non-overridden click only opens the text mode submenu; the mode itself changes
   			// through the submenu handlers.
   			k.submenu.Show(pmiStr);
		}
	}

	override public void OnPopupMenuItemTextGameClick(object[] _params)
	{
    	PopupMenuItemStruct	pmiStr				=_params[0] as PopupMenuItemStruct;
		
		if(pmiStr!=null && !IsPopupMenuItemOverridden(pmiStr.id))
		{
   			// The item state works as a toggle: an inactive item starts Game mode, and an active
   			// one returns to Common.
   			if(!pmiStr.state)
			{
   				SetTextMode(TextMode.Game, SenderType.PopupMenuItem);
			}
			else
			{
				SetTextMode(TextMode.Common, SenderType.PopupMenuItem);
			}
		}
	}

	override public void OnPopupMenuItemInfoClick(object[] _params)
	{
		PopupMenuItemStruct	pmiStr	=_params[0] as PopupMenuItemStruct;
		
		if(pmiStr!=null && !IsPopupMenuItemOverridden(pmiStr.id))
		{
			SetPage(kConstants.PAGE_ID_INFO, !pmiStr.state, SenderType.PopupMenuItem);
		}
	}

	override public void OnPopupMenuItemHelpClick(object[] _params)
	{		
		PopupMenuItemStruct	pmiStr	=_params[0] as PopupMenuItemStruct;
		
		if(pmiStr!=null && !IsPopupMenuItemOverridden(pmiStr.id))
		{
			SetPage(kConstants.PAGE_ID_HELP, !pmiStr.state, SenderType.PopupMenuItem);
		}
	}

	override public void OnPopupMenuItemRelatedClick(object[] _params)
	{		
		PopupMenuItemStruct	pmiStr	=_params[0] as PopupMenuItemStruct;
		
		if(pmiStr!=null && !IsPopupMenuItemOverridden(pmiStr.id))
		{
			SetPage(kConstants.PAGE_ID_RELATED, !pmiStr.state, SenderType.PopupMenuItem);
		}
	}
	
	override public void OnPopupMenuItemMenu3DClick(object[] _params)
	{
	}

	/// <summary>
	/// Opens the languages submenu, where OnSubmenuItemClick handles the choice.
	/// </summary>
	override public void OnPopupMenuItemLanguagesClick(object[] _params)
	{
		PopupMenuItemStruct	pmiStr	=_params[0] as PopupMenuItemStruct;
		
		if(pmiStr!=null && !IsPopupMenuItemOverridden(pmiStr.id))
		{
			k.submenu.Show(pmiStr);
		}
	}

	override public void OnPopupMenuItemSettingsClick(object[] _params)
	{		
		PopupMenuItemStruct	pmiStr	=_params[0] as PopupMenuItemStruct;
		
		if(pmiStr!=null && !IsPopupMenuItemOverridden(pmiStr.id))
		{
			SetPage(kConstants.PAGE_ID_SETTINGS, !pmiStr.state, SenderType.PopupMenuItem);
		}
	}
	
	override public void OnSubmenuItemClick(object[] _params)
	{
		// The item sits at index 1 and the clicked region at index 2; index 0 is not read here.
		SubmenuItemStruct	smiStr				=_params[1] as SubmenuItemStruct;
		SubmenuItemRegion	submenuItemRegion	=(SubmenuItemRegion)_params[2];

		if(smiStr!=null && !IsSubmenuItemOverridden(smiStr.id))
		{
			// Font size items are matched by the texts prefix and language items by the languages
			// prefix; other submenu items do nothing here.
			if(kUtils.StringContains(smiStr.id, kConstants.SMI_PREFIX_TEXTS, true))
			{
				// Font size submenu items carry the size as their data, boxed as a float.
				float fontSize=(float)smiStr.data;
    			SetFontSize(fontSize, SenderType.SubmenuItem);
			}
			else if(kUtils.StringContains(smiStr.id, kConstants.SMI_PREFIX_LANGUAGES, true))
			{
				// Language items carry a LanguageStruct as their data, and its id is what gets
				// applied.
				string langId=(smiStr.data as LanguageStruct).id;

   				// The label and the left and plain icons select the main language, the right icon
   				// selects the secondary one, and any other region does nothing.
   				switch(submenuItemRegion)
	  			{         
					case SubmenuItemRegion.Label:
					case SubmenuItemRegion.IconLeft:
					case SubmenuItemRegion.Icon:
            			SetLanguage(langId, SenderType.SubmenuItem);
		  			break;

					case SubmenuItemRegion.IconRight:            
    	    	  		SetSecondaryLanguage(langId, SenderType.SubmenuItem);
		  			break;
		  		}
			}
		}
	}

	/// <summary>
	/// Returns to Common mode; the submenu sender skips the popup refresh inside SetTextMode.
	/// </summary>
	override public void OnSubmenuItemTextModeCommonClick(object[] _params)
	{
		SubmenuItemStruct		smiStr	=_params[1] as SubmenuItemStruct;
		
		if(smiStr!=null && !IsSubmenuItemOverridden(smiStr.id))
		{
			SetTextMode(TextMode.Common, SenderType.SubmenuItem);
		}
	}

	override public void OnSubmenuItemTextModeExtraClick(object[] _params)
	{
		SubmenuItemStruct		smiStr				=_params[1] as SubmenuItemStruct;
		SubmenuItemRegion		submenuItemRegion	=(SubmenuItemRegion)_params[2];
		
		if(smiStr!=null && !IsSubmenuItemOverridden(smiStr.id))
		{
			// The left icon chooses ExtraHidden and the right icon ExtraVisible; the label
			// handling is explained below.
			if(submenuItemRegion==SubmenuItemRegion.IconLeft)
			{
				SetTextMode(TextMode.ExtraHidden, SenderType.SubmenuItem);
			}
			else if(submenuItemRegion==SubmenuItemRegion.IconRight)
			{
				SetTextMode(TextMode.ExtraVisible, SenderType.SubmenuItem);
			}
			else
			{
				// A label click turns Extra on as visible, but never turns it off.
				if(!smiStr.state)
				{
					SetTextMode(TextMode.ExtraVisible, SenderType.SubmenuItem);
				}
			}
		}
	}

	/// <summary>
	/// Dispatches generic setting clicks by id prefix: font size, language, skin or skin size, and
	/// ignores any other id.
	/// </summary>
	override public void OnSettingClick(object[] _params)
	{		
		SettingStruct		stg =_params[1] as SettingStruct;

		if(stg!=null && !IsSettingOverridden(stg.id))
		{
			if(kUtils.StringContains(stg.id, kConstants.SETTING_PREFIX_FONTSIZE, true))
			{
				float fontSize=(float)stg.data;
    			SetFontSize(fontSize, SenderType.Setting);				
			}
			else if(kUtils.StringContains(stg.id, kConstants.SETTING_PREFIX_LANGUAGES, true))
			{
				// Setting items for languages carry a LanguageStruct, like the submenu items.
				string langId=(stg.data as LanguageStruct).id;
				SetLanguage(langId, SenderType.Setting);
				
			}
			else if(kUtils.StringContains(stg.id, kConstants.SETTING_PREFIX_SKINS, true))
			{
				// Skin settings carry the skin id as a string, which is compared with the current
				// base id below.
				string skinId=(string)stg.data;
				
				// Selecting the skin already in use does nothing.
				if(k.skinManager.GetCurrentSkinBaseId()!=skinId)
				{
					SetSkin(skinId, SenderType.Setting);				
				}
			}
			else if(kUtils.StringContains(stg.id, kConstants.SETTING_PREFIX_SKINSIZE, true))
			{
				float size=(float)stg.data;
				// Uses the short overload, so the size is resized and written back as for any
				// other caller.
				SetSkinSize(size);
			}
		}
	}
	
	override public void OnSettingAnaglyphClick(object[] _params)
	{
		SettingStruct		stg =_params[1] as SettingStruct;
		
		if(stg!=null && !IsSettingOverridden(stg.id))
		{
			// Clearing the other mode first keeps the two stereoscopy flags from both being true.
			kGlobals.split=false;
			SetAnaglyph(true, SenderType.Setting);
		}
	}

	override public void OnSettingSplitClick(object[] _params)
	{
		SettingStruct		stg =_params[1] as SettingStruct;

		if(stg!=null && !IsSettingOverridden(stg.id))
		{
			// Clears anaglyph in kGlobals before split is turned on, mirroring the anaglyph click.
			kGlobals.anaglyph=false;
			SetSplit(true, SenderType.Setting);
		}
	}

	override public void OnSettingNoStereoscopyClick(object[] _params)
	{
		SettingStruct		stg =_params[1] as SettingStruct;

		if(stg!=null && !IsSettingOverridden(stg.id))
		{
			// Both flags are cleared in kGlobals before SetNoStereoscopy switches the renderer off
			// and marks the option.
			kGlobals.anaglyph=false;
			kGlobals.split=false;
			SetNoStereoscopy();
		}
	}

	override public void OnSettingDemoClick(object[] _params)
	{
		SettingStruct		stg =_params[1] as SettingStruct;
		
		if(stg!=null && !IsSettingOverridden(stg.id))
		{
			SetDemo(!kGlobals.demo, SenderType.Setting);
		}		
	}

	override public void OnSettingContrastChange(object[] _params)
	{
		SettingStruct		stg =_params[1] as SettingStruct;		
		
		if(stg!=null && !IsSettingOverridden(stg.id))
		{
			// The slider's own value and limits are passed with the Setting sender, so the slider
			// is not rewritten while it is dragged.
			SetContrast(stg.sliderValue, stg.sliderMin, stg.sliderMax, SenderType.Setting);
		}
	}

	/// <summary>
	/// The Setting sender changes k.performance.level and kGlobals but leaves the settings page
	/// states untouched; Medium and High below work the same way.
	/// </summary>
	override public void OnSettingPerformanceLowClick(object[] _params)
	{
		SettingStruct		stg =_params[1] as SettingStruct;
		
		if(stg!=null && !IsSettingOverridden(stg.id))
		{
			SetPerformanceLevel(PerformanceLevel.Low, SenderType.Setting);
		}
	}

	override public void OnSettingPerformanceMediumClick(object[] _params)
	{
		SettingStruct		stg =_params[1] as SettingStruct;
		
		if(stg!=null && !IsSettingOverridden(stg.id))
		{
			SetPerformanceLevel(PerformanceLevel.Medium, SenderType.Setting);
		}
	}

	override public void OnSettingPerformanceHighClick(object[] _params)
	{
		SettingStruct		stg =_params[1] as SettingStruct;
		
		if(stg!=null && !IsSettingOverridden(stg.id))
		{
			SetPerformanceLevel(PerformanceLevel.High, SenderType.Setting);
		}
	}

 	/// <summary>
 	/// The Setting sender moves the virtual joystick and stores the alignment, without rewriting
 	/// the group states or the startup data; Center and Right below work the same way.
 	/// </summary>
 	override public void OnSettingJoystickLeftClick(object[] _params)
	{
		SettingStruct		stg =_params[1] as SettingStruct;
		
		if(stg!=null && !IsSettingOverridden(stg.id))
		{
			SetJoystickAlign(JoystickHorizontalAlign.Left, SenderType.Setting);
		}
	}

	override public void OnSettingJoystickCenterClick(object[] _params)
	{
		SettingStruct		stg =_params[1] as SettingStruct;
		
		if(stg!=null && !IsSettingOverridden(stg.id))
		{
			SetJoystickAlign(JoystickHorizontalAlign.Center, SenderType.Setting);
		}
	}

	override public void OnSettingJoystickRightClick(object[] _params)
	{
		SettingStruct		stg =_params[1] as SettingStruct;
		
		if(stg!=null && !IsSettingOverridden(stg.id))
		{
			SetJoystickAlign(JoystickHorizontalAlign.Right, SenderType.Setting);
		}	
	}
	
	override public void Main() {}
}
