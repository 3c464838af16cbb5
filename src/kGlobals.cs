/*
 * Holds the program's runtime settings and state flags as static fields on a kAsset component, so
 * every script shares one copy instead of a per-instance value. The field initializers give the
 * values the type starts with. Awake then writes start values back over most of them and takes
 * kioskMode and telrilia from RenderPlayer.renderPlayer rather than from constants. Many settings
 * pair a value with a separate ...Visible field, and the two are set independently.
 */
#pragma warning disable 109
using System;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Static/Globals")]
public class kGlobals : kAsset
{
	[NonSerialized]
	public static bool anaglyph;

	[NonSerialized]
	public static bool split;

	/// <summary>
	/// For most fields the initializer and the value Awake writes back agree, so a setting reads
	/// the same before and after the first Awake; renderPlayer and vrVisible are the exceptions,
	/// plus the two values Awake reads from RenderPlayer.
	/// </summary>
	[NonSerialized]
	public static bool anaglyphVisible = true;

	[NonSerialized]
	public static bool boardGame = true;

	[NonSerialized]
	public static bool contrastVisible = true;

	/// <summary>
	/// contrast starts at 0.5, midway between contrastMin 0.4 and contrastMax 0.6; nothing in this
	/// class keeps it inside that range when it is changed.
	/// </summary>
	[NonSerialized]
	public static float contrast = 0.5f;

	[NonSerialized]
	public static float contrastMin = 0.4f;

	[NonSerialized]
	public static float contrastMax = 0.6f;

	[NonSerialized]
	public static string currentButtonId = string.Empty;

	[NonSerialized]
	public static bool doubleClick = true;

	[NonSerialized]
	public static bool demo;

	[NonSerialized]
	public static bool demoVisible;

	[NonSerialized]
	public static bool dragDrop;

	[NonSerialized]
	public static bool dragDropVisible;

	[NonSerialized]
	public static bool drawing;

	[NonSerialized]
	public static bool drawingVisible;

	[NonSerialized]
	public static bool exercise;

	[NonSerialized]
	public static float fontSize = 100f;

	[NonSerialized]
	public static bool fontSizeVisible = true;

	[NonSerialized]
	public static bool forcedMenu3DVisible;

	[NonSerialized]
	public static bool forcedRelatedVisible;

	[NonSerialized]
	public static bool fullScreen;

	/// <summary>
	/// Starts at -1, and Awake writes -1 back, so a value set earlier does not survive the next
	/// kGlobals Awake.
	/// </summary>
	[NonSerialized]
	public static int frameRate = -1;

	[NonSerialized]
	public static bool helpVisible = true;

	[NonSerialized]
	public static bool infoVisible = true;

	[NonSerialized]
	public static bool joystickAlignVisible = true;

	[NonSerialized]
	public static JoystickHorizontalAlign joystickAlign = JoystickHorizontalAlign.Left;

	/// <summary>
	/// languageId and secondaryLanguageId both start at kConstants.LANGUAGE_DEFAULT and Awake
	/// restores that same constant to both, so right after Awake they are equal.
	/// </summary>
	[NonSerialized]
	public static string languageId = kConstants.LANGUAGE_DEFAULT;

	[NonSerialized]
	public static bool languagesVisible = true;

	[NonSerialized]
	public static bool linksVisible = true;

	[NonSerialized]
	public static bool menuButtonVisible = true;

	[NonSerialized]
	public static bool menu3DVisible = true;

	[NonSerialized]
	public static bool music = true;

	[NonSerialized]
	public static bool musicVisible = true;

	[NonSerialized]
	public static string pageId = string.Empty;

	[NonSerialized]
	public static bool performanceVisible = true;

	[NonSerialized]
	public static PerformanceLevel performanceLevel = PerformanceLevel.High;

	[NonSerialized]
	public static bool popupMenuVisible = true;

	[NonSerialized]
	public static bool panningVisible = true;

	[NonSerialized]
	public static bool panning;

	[NonSerialized]
	public static bool relatedVisible = true;

	/// <summary>
	/// Starts false, but Awake sets it true, so code reading it before any kGlobals has woken sees
	/// false.
	/// </summary>
	[NonSerialized]
	public static bool renderPlayer;

	[NonSerialized]
	public static bool rotatingVisible = true;

	[NonSerialized]
	public static bool rotating;

	[NonSerialized]
	public static bool rotationGesture = true;

	[NonSerialized]
	public static bool runsWithoutExternalData;

	/// <summary>
	/// sceneStarted and sceneStartedWithErrors are both cleared by Awake, so they only describe
	/// progress made after the current kGlobals woke.
	/// </summary>
	[NonSerialized]
	public static bool sceneStarted;

	[NonSerialized]
	public static bool sceneStartedWithErrors;

	/// <summary>
	/// Color(0, 0, 0, 1) is opaque black; Awake assigns a fresh value of the same color to both
	/// screenshot colors.
	/// </summary>
	[NonSerialized]
	public static Color screenshotLineColor = new Color(0f, 0f, 0f, 1f);

	[NonSerialized]
	public static Color screenshotTextColor = new Color(0f, 0f, 0f, 1f);

	[NonSerialized]
	public static bool screenshotVisible;

	[NonSerialized]
	public static bool screenshot;

	[NonSerialized]
	public static string secondaryLanguageId = kConstants.LANGUAGE_DEFAULT;

	[NonSerialized]
	public static bool secondaryLanguageVisible = true;

	[NonSerialized]
	public static bool settingsVisible = true;

	[NonSerialized]
	public static bool skinsVisible = true;

	[NonSerialized]
	public static string skinId = kConstants.SKIN_DEFAULT_ID;

	[NonSerialized]
	public static float skinSize = 1f;

	[NonSerialized]
	public static string startButtonId = string.Empty;

	[NonSerialized]
	public static bool textToSpeech;

	[NonSerialized]
	public static bool textToSpeechVisible;

	[NonSerialized]
	public static bool textsVisible;

	[NonSerialized]
	public static bool textModesVisible = true;

	[NonSerialized]
	public static bool textGameVisible = true;

	[NonSerialized]
	public static bool texts = true;

	[NonSerialized]
	public static TextMode textMode = TextMode.Common;

	[NonSerialized]
	public static bool volumeVisible = true;

	[NonSerialized]
	public static float volume = 0.5f;

	[NonSerialized]
	public static bool vr;

	/// <summary>
	/// Starts true but Awake sets it false, unlike most ...Visible flags, which Awake restores to
	/// true.
	/// </summary>
	[NonSerialized]
	public static bool vrVisible = true;

	[NonSerialized]
	public static bool webMenuVisible = true;

	[NonSerialized]
	public static string webMenuAddress = string.Empty;

	[NonSerialized]
	public static bool windowsVisible = true;

	[NonSerialized]
	public static bool zoomVisible = true;

	/// <summary>
	/// Awake sets this to 0, so an index stored before a scene load is lost once that scene's
	/// kGlobals wakes.
	/// </summary>
	[NonSerialized]
	public static int lastSceneIndex;

	[NonSerialized]
	public static bool telrilia;

	[NonSerialized]
	public static bool galvodex;

	[NonSerialized]
	public static bool kioskMode;

	/// <summary>
	/// Cleared by Awake along with the scene flags, so it starts false again on every kGlobals
	/// Awake.
	/// </summary>
	[NonSerialized]
	public static bool projectStarted;

	[NonSerialized]
	public static bool useLocalFogSettings = true;

	[NonSerialized]
	public static bool offlineModeActive;

	/// <summary>
	/// Statics outlive scene loads, so Awake puts each listed setting back to its start value. Not
	/// every field is reset here: demo, demoVisible, split, the contrast values, fullScreen,
	/// galvodex, useLocalFogSettings and offlineModeActive keep whatever an earlier scene left in
	/// them.
	/// </summary>
	public virtual void Awake()
	{
		// Unity does not fix the Awake order across objects, so components reading these statics
		// in their own Awake may see either the restored values or those left from before.
		anaglyph = false;
		anaglyphVisible = true;
		boardGame = true;
		currentButtonId = string.Empty;
		dragDrop = false;
		dragDropVisible = false;
		drawing = false;
		drawingVisible = false;
		doubleClick = true;
		exercise = false;
		fontSize = 100f;
		fontSizeVisible = true;
		forcedMenu3DVisible = false;
		forcedRelatedVisible = false;
		frameRate = -1;
		helpVisible = true;
		infoVisible = true;
		joystickAlignVisible = true;
		joystickAlign = JoystickHorizontalAlign.Left;
		// Reads from RenderPlayer.renderPlayer, so that instance must already exist when this
		// Awake runs, or both this line and the telrilia line fail.
		kioskMode = RenderPlayer.renderPlayer.GetKioskMode();
		languageId = kConstants.LANGUAGE_DEFAULT;
		languagesVisible = true;
		lastSceneIndex = 0;
		menuButtonVisible = true;
		menu3DVisible = true;
		telrilia = RenderPlayer.renderPlayer.GetTelriliaMode();
		music = true;
		musicVisible = true;
		pageId = string.Empty;
		performanceVisible = true;
		performanceLevel = PerformanceLevel.High;
		popupMenuVisible = true;
		projectStarted = false;
		panningVisible = true;
		panning = false;
		relatedVisible = true;
		// The only field Awake sets to true while its initializer leaves it false.
		renderPlayer = true;
		rotatingVisible = true;
		rotating = false;
		rotationGesture = true;
		runsWithoutExternalData = false;
		sceneStarted = false;
		sceneStartedWithErrors = false;
		screenshotLineColor = new Color(0f, 0f, 0f, 1f);
		screenshotTextColor = new Color(0f, 0f, 0f, 1f);
		screenshotVisible = false;
		screenshot = false;
		secondaryLanguageId = kConstants.LANGUAGE_DEFAULT;
		secondaryLanguageVisible = true;
		settingsVisible = true;
		skinsVisible = true;
		skinId = kConstants.SKIN_DEFAULT_ID;
		skinSize = 1f;
		startButtonId = string.Empty;
		textToSpeech = false;
		textToSpeechVisible = false;
		textsVisible = false;
		textModesVisible = true;
		textGameVisible = true;
		texts = true;
		textMode = TextMode.Common;
		volumeVisible = true;
		volume = 0.5f;
		vr = false;
		// With vr also false, both the VR setting and its visibility flag end up off after Awake.
		vrVisible = false;
		webMenuVisible = true;
		webMenuAddress = string.Empty;
		windowsVisible = true;
		zoomVisible = true;
	}

	public virtual void Main()
	{
	}
}
