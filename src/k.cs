/*
 * Gathers the program's services into one class of public static fields, one per service, so any
 * code can reach a service as k.name without holding a reference to it. Every field is a
 * NonSerialized static reference, so each starts as null at run time, and this class assigns none
 * of them. Its only method, Main, is an empty override from kAsset. The joystick code reads
 * k.skinManager this way, but reaches most other services through kService or through static
 * members of their own types.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using System;
using LitJson;
using RenderSharp;

/// <summary>
/// k access class.
/// Access all current services by using the static members set.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Static/k")]
public class k : kAsset {

	/// <summary>
	/// Each service is stored in a static field for global access. NonSerialized keeps Unity from
	/// saving these references with the scene, so they must be assigned again at run time.
	/// </summary>
	[NonSerialized]
	public static kAnaglyph 								anaglyph;
	[NonSerialized]
	public static kAnimations 							    animations;
	[NonSerialized]
	public static kAudioListener							audioListener;
	[NonSerialized]
	public static kCameraManager 							cameraManager;
	[NonSerialized]
	public static CameraSensorInterface						cameraSensorInterface;
	/// <summary>
	/// The joystick code takes its constants as static members of kConstants, so those reads do not
	/// depend on this field being set.
	/// </summary>
	[NonSerialized]
	public static kConstants								constants;
	[NonSerialized]
	public static kContrast								    contrast;
	[NonSerialized]
	public static kContrastBar							    contrastBar;
	/// <summary>
	/// The joystick reports its horizontal align through kService.control, not through this field.
	/// </summary>
	[NonSerialized]
	public static kControl 								    control;
	[NonSerialized]
	public static kControlBar								controlBar;
	[NonSerialized]
	public static kControlButtons							controlButtons;
	[NonSerialized]
	public static kControlIcons						    	controlIcons;
	[NonSerialized]
	public static kConverter								converter;
	[NonSerialized]
	public static kData 									data;
	[NonSerialized]
	public static kDataSource								dataSource;
	[NonSerialized]
	public static DbInitData								dbinitData;
	[NonSerialized]
	public static kDownloadManager 						    downloadManager;
	[NonSerialized]
	public static XMLData									xmlData;
	[NonSerialized]
	public static ConfigData								configData;
	[NonSerialized]
	public static LanguageData								languageData;
	[NonSerialized]
	public static kDragDrop							        dragDrop;
	[NonSerialized]
	public static kDrawTool								    drawTool;
	/// <summary>
	/// The joystick sends its move and turn values, including the zero events on release and
	/// return, through kService.events rather than through this field.
	/// </summary>
	[NonSerialized]
	public static kEvents 								    events;
	[NonSerialized]
	public static kExecuteInEditMode						executeInEditMode;
	[NonSerialized]
	public static kExportPage 								exportPage;
	[NonSerialized]
	public static kExternal									external;
	[NonSerialized]
	public static kFps 										fps;
	[NonSerialized]
	public static kFpsClickArrow							fpsClickArrow;
	/// <summary>
	/// kGlobals.skinSize, which scales the joystick radius and align offsets, is read as a static
	/// member, not through this field.
	/// </summary>
	[NonSerialized]
	public static kGlobals 								    globals;
	[NonSerialized]
	public static kGUIManager 							    guiManager;
	[NonSerialized]
	public static JsonDataConverter							jsonDataConverter;
	[NonSerialized]
	public static kHacks									hacks;
	[NonSerialized]
	public static kHelpPage 								helpPage;
	[NonSerialized]
	public static kHTML 									html;
	[NonSerialized]
	public static kImageDrop 								imageDrop;
	[NonSerialized]
	public static kInfos 									infos;
	[NonSerialized]
	public static kInfoPage 								infoPage;
	/// <summary>
	/// The joystick's check that the mouse is free of other UI goes through kService.input, not
	/// through this field.
	/// </summary>
	[NonSerialized]
	public static kInput 									input;
	[NonSerialized]
	public static kJson 									json;
	[NonSerialized]
	public static LanguageElementConnections				languageElementConnections;
	[NonSerialized]
	public static kLinks 									links;
	[NonSerialized]
	public static kLoader 								    loader;
	[NonSerialized]
	public static kLog 									    log;
	/// <summary>
	/// The joystick's create error takes its text from the static kLogMessages and logs it with
	/// RenderSharp.Debug.LogError, so neither this field nor log is used there.
	/// </summary>
	[NonSerialized]
	public static kLogMessages							    logMessages;
	[NonSerialized]
	public static kLogProjectData						    logProjectData;
	[NonSerialized]
	public static kLogUsers								    logUsers;
	[NonSerialized]
	public static kMenuButton 							    menuButton;
	[NonSerialized]
	public static kMenuButtonBar						    menuButtonBar;
	[NonSerialized]
	public static TelriLiaJsonInspector						telriLiaJsonInspector;
	[NonSerialized]
	public static GalvoDexSceneAccessManager					galvoDexSceneAccessManager;
	[NonSerialized]
	public static kObjects 								    objects;
	[NonSerialized]
	public static kPageManager 							    pageManager;
	[NonSerialized]
	public static kPerformance 							    performance;
	[NonSerialized]
	public static kPlatform 								platform;
	[NonSerialized]
	public static kPopupMenu 								popupMenu;
	[NonSerialized]
	public static kRelatedPage 							    relatedPage;
	[NonSerialized]
	public static kRender 								    render;
	[NonSerialized]
	public static kScenes 								    scenes;
	/// <summary>
	/// Joystick placement reads the static kScreen.rect directly, so aligning to the screen and
	/// handling a resize do not use this field.
	/// </summary>
	[NonSerialized]
	public static kScreen 								    screen;
	[NonSerialized]
	public static kScreenshotTool							screenshotTool;
	/// <summary>
	/// self and service share the kService type, so both may hold the same instance.
	/// </summary>
	[NonSerialized]
	public static kService 								    self;
	[NonSerialized]
	public static ServiceData								serviceData;
	[NonSerialized]
	public static kSettingsPage							    settingsPage;
	[NonSerialized]
	public static kService 								    service;
	[NonSerialized]
	public static kSiteLock 								siteLock;
	/// <summary>
	/// The joystick reads this field when it loads textures for a non-development skin. That call
	/// sits in a try block with an empty catch, so if this field is null the exception is swallowed
	/// and the old textures and insets stay. The development-skin check in the same method reads
	/// kService.skinManager instead.
	/// </summary>
	[NonSerialized]
	public static kSkinManager 							    skinManager;
	[NonSerialized]
	public static kSounds 								    sounds;
	[NonSerialized]
	public static kSubmenu 								    submenu;
	[NonSerialized]
	public static kSystemInfo 							    systemInfo;
	/// <summary>
	/// The joystick hands its prefab instance to kService.temporary, not to this field.
	/// </summary>
	[NonSerialized]
	public static kTemporary 								temporary;
	[NonSerialized]
	public static kTextToSpeech 							textToSpeech;
	[NonSerialized]
	public static kTestMode 								testMode;
	[NonSerialized]
	public static kTextGame 								textGame;
	[NonSerialized]
	public static kTextGameWindow							textGameWindow;
	[NonSerialized]
	public static kTextHint 								textHint;
	[NonSerialized]
	public static kTextManager 							    textManager;
	[NonSerialized]
	public static kThumbnail 								thumbnail;
	[NonSerialized]
	public static kToolBar 								    toolBar;
	[NonSerialized]
	public static kToolButtons							    toolButtons;
	[NonSerialized]
	public static kTransition								transition;
	/// <summary>
	/// The joystick flips its screen y with the static kUtils.ReverseY, so this field is not needed
	/// for that step.
	/// </summary>
	[NonSerialized]
	public static kUtils									utils;
	[NonSerialized]
	public static kVersionInfo								versionInfo;
	/// <summary>
	/// The joystick is reached through this field like any other service.
	/// </summary>
	[NonSerialized]
	public static kVirtualJoystick						    virtualJoystick;
	[NonSerialized]
	public static kVR 									    vr;
	[NonSerialized]
	public static kWatermark								watermark;
	[NonSerialized]
	public static kWindowDialogManager						windowDialogManager;
	[NonSerialized]
	public static WindowExerciseExport						windowExerciseExport;
	[NonSerialized]
	public static kWindowManager							windowManager;
	[NonSerialized]
	public static kXML 									    xml;
	[NonSerialized]
	public static kZoom 									zoom;
	[NonSerialized]
	public static kZoomBar 								    zoomBar;

	/// <summary>
	/// Raises the main event.
	/// </summary>
	public override void Main() {}

}
