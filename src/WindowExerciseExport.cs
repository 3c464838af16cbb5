/*
 * Shows a window listing exercise types (choice, place, pair, quiz and completion) read from the
 * service JSON, prepares the chosen type against the current scene and sends it out as a JSON
 * payload, with a screenshot for some types. Update drives the work: it creates the items on the
 * first frame, reloads texts whenever textsUpdated is cleared, and raises OnSelectedTypeChanged
 * when selectedType moves. Each GUI pass, ContentMain lays out the item rows and the generate
 * button and DrawPanel draws the side panel of control buttons. CheckAvailableExercises turns
 * items on after control-button, camera and enable events. A generate press runs the SendExercise
 * coroutine, which builds the payload with CreateExerciseData, polls imageEncodedText for the
 * screenshot, then hands everything to DoSendExercise. Most methods share selectedType,
 * submenuType, queuedType, isExportReady and the selected texts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using RenderSharp;
using UnityEngine;
using Debug = RenderSharp.Debug;
using Random = UnityEngine.Random;

[System.Serializable]
public class
WindowExerciseExport : kWindow
{
	/// <summary>
	/// Rebuilt by CreateExerciseExportItems and sorted by each item's order. visible decides
	/// whether a row is drawn at all, while state decides whether pressing it does anything.
	/// </summary>
	public WindowExerciseExportItem[] exerciseExportItems = new WindowExerciseExportItem[0];
	/// <summary>
	/// Multiplied by kGlobals.skinSize in ContentMain, so it is in unscaled units; for example 180
	/// at a skin size of 1.5 gives a 270 pixel floor.
	/// </summary>
	public int minimumWindowWidth = 180;
	/// <summary>
	/// Floor for the side panel width in DrawPanel. Unlike minimumWindowWidth, it is not scaled by
	/// the skin size.
	/// </summary>
	public int minimumPanelWidth = 150;
	
	/// <summary>
	/// Display form of rawButtonText, passed through kConverter.TextToRTL for right-to-left
	/// languages.
	/// </summary>
	private string buttonText = string.Empty;
	private string rawButtonText = string.Empty;
    /// <summary>
    /// Id of the template button that has quiz ids linked to it. Empty means the Quiz item stays
    /// disabled.
    /// </summary>
    private string quizButtonId = string.Empty;
	/// <summary>
	/// Filled by the screenshot callback. SendExercise clears it before asking for an image and
	/// then polls it.
	/// </summary>
	private string imageEncodedText = string.Empty;
	
	/// <summary>
	/// Set in Awake so that item creation happens on the first Update instead of during Awake.
	/// </summary>
	private bool initialize;
	/// <summary>
	/// When false, the next Update reloads the language texts and rechecks availability.
	/// UpdateTexts and OnDisable clear it.
	/// </summary>
	private bool textsUpdated;
	/// <summary>
	/// Gates the generate button: it picks the enabled or disabled style, and
	/// ProcessGenerateButtonPress ignores presses while it is false.
	/// </summary>
	private bool isExportReady;
	/// <summary>
	/// Records that this window opened the info page, so that only a page it opened is hidden again
	/// when the type changes or the window is disabled.
	/// </summary>
	private bool infoPageOpened;
	/// <summary>
	/// Set when a random hint is requested. Control-button clicks, camera changes and page hides
	/// clear it, and IsHintLocked reports it.
	/// </summary>
	private bool hintLocked;
	private bool isPanelOnRightSide = true;
	private bool useSubPanel = true;
	
	private TemplateEventManager templateManager;
	private LanguageElementConnections languageElementConnections;
    	
    /// <summary>
    /// Cached on the first Update. HasDefaultQuiz asks k.control again while the cache is empty.
    /// </summary>
    private WindowQuiz[] windowQuiz = new WindowQuiz[0];
	/// <summary>
	/// The quiz fields below are filled only by the quiz branch of CreateExerciseData, from the
	/// last quiz window that has answers.
	/// </summary>
	private string quizQuestion;
	private string quizTranslationId;
	private string[] quizAnswers;
	private string[] quizAnswersIds;
	private int[] quizCorrectAnswer = new int[0];
	
	/// <summary>
	/// Choice selection: one right answer plus wrong answers. SelectRandomTexts picks at most three
	/// wrong ones, while manual clicks allow up to selectedTextWrongLimit.
	/// </summary>
	private kText2D selectedTextRight;
	private kText2D[] selectedTextWrong = new kText2D[0];
	private int selectedTextWrongLimit = 6;
	
	/// <summary>
	/// Written at the end of ContentMain and used as the group size at the start of the next pass,
	/// so a change in size shows one frame later.
	/// </summary>
	private Vector2 contentSize = Vector2.zero;
	private Vector2 labelSize;
	private int panelItemHeight;
	private int windowItemHeight;
	private int panelMaxWidth;
	private Vector2 panelItemSize;
	private float activeButtonHeight;
	private float windowMaxWidth;
	private float iconOffset;
	/// <summary>
	/// A multi-line button label is joined into one line for the panel only when the joined text is
	/// at most this many characters long.
	/// </summary>
	private int panelItemOneLineCharacterLimit = 25;
	
	/// <summary>
	/// The three lists below are built by CheckButtonAvailabilityByExerciseType and only ever grow.
	/// controlButtonsSubmenu is set to one of them on each DrawPanel pass.
	/// </summary>
	private ControlButtonStruct[] controlButtonsWithTexts = new ControlButtonStruct[0];
	private ControlButtonStruct[] controlButtonsWithHints = new ControlButtonStruct[0];
	private ControlButtonStruct[] controlButtonsWithInfos = new ControlButtonStruct[0];
	private ControlButtonStruct[] controlButtonsSubmenu = new ControlButtonStruct[0];
	
	/// <summary>
	/// Type whose row is highlighted and whose data the generate button sends.
	/// </summary>
	private ExerciseExportType selectedType = ExerciseExportType.None;
	/// <summary>
	/// Last type Update has seen. A difference from selectedType triggers OnSelectedTypeChanged
	/// once.
	/// </summary>
	private ExerciseExportType lastSelectedType = ExerciseExportType.None;
	/// <summary>
	/// Type whose side panel is open. None means the panel is closed.
	/// </summary>
	private ExerciseExportType submenuType = ExerciseExportType.None;
	/// <summary>
	/// Type to select after a panel press has switched the control button. SelectFirstAvailableItem
	/// uses it and then resets it to None.
	/// </summary>
	private ExerciseExportType queuedType = ExerciseExportType.None;

	private Texture iconTexture;
	private Texture2D panelToggleIconLeft; 
	private Texture2D panelToggleIconRight;
	private Texture2D panelToggleIconLeftEnabled;
	private Texture2D panelToggleIconRightEnabled;
	private GUIStyle iconStyle;
	private GUIStyle panelToggleIconStyle;
	private GUIStyle separatorStyle;
	private GUIStyle labelBoldStyle;
	private GUIStyle itemActiveStyle;
    private GUIStyle itemInactiveStyle;
    private GUIStyle selectedButtonStyle;
	private GUIStyle windowContentStyle;
	private GUIStyle enabledButtonStyle;
    private GUIStyle disabledButtonStyle;
	private GUIStyle activeButtonStyle;
    private GUIStyle windowPanelStyle;
    private GUIStyle windowPanelItemStyle;
	private GUIStyle windowPanelSeparatorStyle;
	private GUIStyle windowPanelTitleStyle;
	private Rect itemRect; 
	private Rect iconRect;
	private Rect buttonRect;
	private Rect separatorRect;
    private Rect panelRect;
    private Rect panelToggleRect;
    private Rect panelItemRect;
    private Rect panelSeparatorRect;
	private Rect panelTitleRect;

	/// <summary>
	/// Orders items ascending by their order field, returning 0 on ties. For example, orders 2 and
	/// 5 give -1, so the item with order 2 is placed first.
	/// </summary>
	private Func<object, object, int> CompareButtonOrders = (item1, item2) =>
	{
		var order1 = (item1 as WindowExerciseExportItem).order;
		var order2 = (item2 as WindowExerciseExportItem).order;

		if(order1 < order2)
			return -1;

		return order1 > order2 ? 1 : 0;
	};
	
	/// <summary>
	/// Looks up the template manager and language connections only when they are not already
	/// assigned; OnEnable repeats the same lookup. Item creation is deferred to Update through
	/// initialize.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		
		id = kConstants.EE_WINDOW_ID;
		
		if(templateManager == null)
			templateManager = (TemplateEventManager) FindObjectOfType(typeof(TemplateEventManager));

		if(languageElementConnections == null)
			languageElementConnections = (LanguageElementConnections) FindObjectOfType(typeof(LanguageElementConnections));
		
		origEnabled = false;
		
		initialize = true;
	}

    /// <summary>
    /// Order matters on the first frame: the quizzes are cached before items are created, because
    /// HasDefaultQuiz decides Quiz visibility from them. UpdateTexts only clears textsUpdated, so
    /// the text block below runs in the same frame.
    /// </summary>
    public override void Update()
	{
		base.Update();
		
		if(initialize)
		{
			windowQuiz = k.control.GetWindowQuiz();
			
			CreateExerciseExportItems();
			UpdateTexts();
			
			Reset();
			
			initialize = false;
		}
	
		if(textsUpdated == false)
		{
			// Texts are loaded before availability is checked. CheckAvailableExercises does
			// nothing while the window is disabled.
			GetTexts();
			
			textsUpdated = true;
			
			CheckAvailableExercises();
		}
		
		// Catches selectedType changes made anywhere, such as button presses, ResetItemStates or
		// OnDisable, and reports each one once per frame. Leaving Choice clears the highlighted
		// texts.
		if(lastSelectedType != selectedType)
		{
			OnSelectedTypeChanged(new object[]{lastSelectedType, selectedType});
			lastSelectedType = selectedType;
		}
	}
	
	/// <summary>
	/// Docks the window at the bottom, on the right for left-to-right languages and on the left for
	/// right-to-left ones, and clears the selected type.
	/// </summary>
	public override void Reset()
	{
        this.iconType = WindowIconType.Quiz;
		this.titleAlign = WindowTitleAlign.Center;
		this.horizontalAlign = k.data.IsRightToLeft() == false ? HorizontalAlign.Right : HorizontalAlign.Left;
		this.verticalAlign = VerticalAlign.Bottom;
		
        this.selectedType = ExerciseExportType.None;
    }
    
    public override ExerciseExportType GetSelectedType()
	{
		return selectedType;
	}
	
	public override kText2D GetSelectedTextRight()
	{
		return selectedTextRight;
	}
	
	public override kText2D[] GetSelectedTextWrong()
	{
		return selectedTextWrong;
	}
	
	/// <summary>
	/// Scans every 2D text regardless of camera. The result decides whether the Pair item exists at
	/// all, while HasHint checks only the current camera to decide whether it is enabled.
	/// </summary>
	public override bool HasText2DWithHint()
	{
		var hasHint = false;

		for(var i = 0; i < k.textManager.text2Ds.Length; i++)
		{
			if(string.IsNullOrEmpty(k.textManager.text2Ds[i].hint) == false)
			{
				hasHint = true;

				break;
			}
		}

		return hasHint;
	}
    
    /// <summary>
    /// Each child of windowExerciseExportItems in the service JSON becomes one item. An item marked
    /// visible is hidden again when the scene cannot support it: Quiz needs a default-logic quiz,
    /// Pair needs any text with a hint, Choice and Place need at least two 2D texts, and Complete
    /// needs a button with an info id.
    /// </summary>
    public override void CreateExerciseExportItems()
	{
		// Cleared first so that a repeat call does not append duplicates.
		exerciseExportItems = new WindowExerciseExportItem[0];
		
		if(kJson.JsonContainsKey(kData.service, "windowExerciseExportItems"))
		{
			var itemsJsonData = kData.service["windowExerciseExportItems"];
			
			if(itemsJsonData != null)
			{
				foreach(KeyValuePair<string, JsonData> item in (IEnumerable) itemsJsonData)
				{
					var exportItem = new WindowExerciseExportItem();
					exportItem.JsonToObject(item.Key, item.Value);
					
					if(exportItem.visible == true)
					{
						if(exportItem.type == ExerciseExportType.Quiz && HasDefaultQuiz() == false)
							exportItem.visible = false;
						else if(exportItem.type == ExerciseExportType.Pair && HasText2DWithHint() == false)
							exportItem.visible = false;
						else if((exportItem.type == ExerciseExportType.Choice || exportItem.type == ExerciseExportType.Place) && k.textManager.text2Ds.Length < 2)
							exportItem.visible = false;
						else if(exportItem.type == ExerciseExportType.Complete && controlButtonsWithInfos.Length == 0)
							exportItem.visible = false;
					}
					
					// Hidden items are still kept. ContentMain and DrawPanel skip them through
					// their visible flag.
					exerciseExportItems = AddArrays(exerciseExportItems, new[]{exportItem});
				}
			}
			
			// Sorting after loading makes the row order follow each item's order value rather than
			// the key order in the JSON.
			if(exerciseExportItems.Length > 0)
				kUtils.SelectionSort(exerciseExportItems, CompareButtonOrders);
		}

	}
	
	public override void UpdateTexts(){textsUpdated = false;}

	/// <summary>
	/// Loads inactive and enabled toggle arrows for both writing directions. ContentMain picks the
	/// Right ones for left-to-right and the Left ones for right-to-left, and uses the enabled
	/// variant for the row whose panel is open.
	/// </summary>
	public override void UpdateTextures()
	{
		panelToggleIconRight = k.skinManager.LoadTextureFromSkin("GUI Window Exercise Export Submenu Icon Inactive LTR");
		panelToggleIconLeft = k.skinManager.LoadTextureFromSkin("GUI Window Exercise Export Submenu Icon Inactive RTL");
		
		panelToggleIconRightEnabled = k.skinManager.LoadTextureFromSkin("GUI Window Exercise Export Submenu Icon LTR");
		panelToggleIconLeftEnabled = k.skinManager.LoadTextureFromSkin("GUI Window Exercise Export Submenu Icon RTL");
	}
	
	/// <summary>
	/// Returns an empty array when there is no camera manager or no current camera.
	/// </summary>
	public override kText2D[] GetText2DsByCurrentCamera()
	{
        var text2Ds = new kText2D[0];

		if(k.cameraManager != null && k.cameraManager.GetCurrentCamera() != null)
            text2Ds = GetText2DsByCamera(k.cameraManager.GetCurrentCamera().camera);

        return text2Ds;
    }
    
    /// <summary>
    /// Keeps the 2D texts whose layer the language connections report as rendered by the given
    /// camera. Null entries are skipped, and the result is empty when either manager is missing.
    /// </summary>
    public override kText2D[] GetText2DsByCamera(Camera _camera)
	{
		var text2Ds = new kText2D[0];
		
		if(k.textManager != null && languageElementConnections != null)
		{
			for(var i = 0; i < k.textManager.text2Ds.Length; i++)
			{
				if(k.textManager.text2Ds[i] != null && languageElementConnections.IsLayerRendered(_camera, k.textManager.text2Ds[i].gameObject.layer))
					text2Ds = AddArrays(text2Ds, new[]{k.textManager.text2Ds[i]});
			}
		}

		return text2Ds;
	}
    
    /// <summary>
    /// Unlike HasText2DWithHint, this looks only at texts on the current camera.
    /// CheckAvailableExercises uses it to enable Pair.
    /// </summary>
    public override bool HasHint()
	{
		var hasHint = false;
		var text2Ds = GetText2DsByCurrentCamera();
		
		for(var i = 0; i < text2Ds.Length; i++)
		{
			if(string.IsNullOrEmpty(text2Ds[i].hint) == false)
			{
				hasHint = true;

				break;
			}
		}

		return hasHint;
	}
	
	/// <summary>
	/// A text counts as hidden when it is flagged invisible, when its material alpha is below 0.4,
	/// when its screen position lies outside the screen, or when it is behind the camera (z below
	/// 0). For example, a text at x = -10 fails.
	/// </summary>
	public override bool IsText2DVisible(kText2D _text)
	{
		var visible = true;
		
		if(_text.visible == false || 
			_text.GetGUITextComponent().material.color.a < 0.4f || 
			_text.GetScreenPosition().x < 0 ||
			_text.GetScreenPosition().x > Screen.width ||
			_text.GetScreenPosition().y < 0 ||
			_text.GetScreenPosition().y > Screen.height ||
			_text.GetScreenPosition().z < 0)
			visible = false;
		
		return visible;
	}
    
    /// <summary>
    /// The right answer is drawn from the texts on screen, while the wrong answers are drawn from
    /// every text on the current camera. Does nothing while the window is disabled or the camera
    /// shows no texts.
    /// </summary>
    public override void SelectRandomTexts()
	{
		if(this.enabled)
		{
			var text2Ds = GetText2DsByCurrentCamera();
			
			if(text2Ds.Length > 0)
			{
				var text2DsFiltered = text2Ds;
				
				// Walks backward so that removing an entry does not shift the indices still to be
				// visited.
				for(var i = text2DsFiltered.Length - 1; i >= 0; i--)
				{
					if(IsText2DVisible(text2DsFiltered[i]) == false)
						text2DsFiltered = RemoveItemFromArrayAtIndex(text2DsFiltered, i);
				}
				
				// When no text passes the visibility test, the right answer is picked from all of
				// the camera's texts instead.
				if(text2DsFiltered.Length == 0)
					text2DsFiltered = text2Ds;
				
				ClearSelectedTexts();

				selectedTextRight = text2DsFiltered[Random.Range(0, text2DsFiltered.Length)];

				kText2D text = null;
				var skipText = false;

				// Stops at three wrong answers, or at one fewer than the number of texts, because
				// only that many texts differ from the right one. For example, 3 texts give 2
				// wrong answers and 1 text gives none. Repeated or matching picks are redrawn.
				while(selectedTextWrong.Length < 3 && selectedTextWrong.Length < text2Ds.Length - 1)
				{
					skipText = false;
					text = text2Ds[Random.Range(0, text2Ds.Length)];
					
					if(text == selectedTextRight)
						skipText = true;

					for(var i = 0; i < selectedTextWrong.Length; i++)
					{
						if(text == selectedTextWrong[i])
						{
							skipText = true;
							
							break;
						}
					}

					if(skipText == false)
						selectedTextWrong = AddArrays(selectedTextWrong, new[]{text});
				}
				
				// Recolors the camera's texts so that the new picks are highlighted and all others
				// are restored.
				UpdateBackgrounds(text2Ds);
			}
		}
	}
	
	/// <summary>
	/// Picks one random text on the current camera whose hint is not blank and shows that hint. The
	/// text's own custom hint component is used when it has one, otherwise the shared k.textHint.
	/// </summary>
	public override void ShowRandomHint()
	{
		var text2Ds = GetText2DsByCurrentCamera();
		var indices = new int[0];
		
		// Set before the pick. If the same text's hint is already showing, the method returns
		// early and the lock stays set.
		hintLocked = true;

		for(var i = 0; i < text2Ds.Length; i++)
		{
			if(string.IsNullOrEmpty(text2Ds[i].hint.Trim()) == false)
				indices = AddArrays(indices, new[]{i});
		}
		
		var text2D = text2Ds[indices[Random.Range(0, indices.Length)]];
		
		if(text2D == null)
			hintLocked = false;
		else
		{
			if(k.textHint.GetHint() != null && k.textHint.GetHint().parent == text2D)
				return;

			// Copies the text's hint settings and language mode into the struct that is passed to
			// the hint display.
			var hint = new HintStruct();
			hint.parent = text2D;
			hint.rawText = text2D.hint;
			hint.uptime = text2D.hintUptime; 
			hint.maxWidth = text2D.hintMaxWidth;
			hint.languageMode = text2D.GetLanguageMode();

			if(text2D.customHint)
				text2D.customHint.Show(hint);
			else
				k.textHint.Show(hint);
		}
	}
	
	public override void SetReady(bool _state){isExportReady = _state;}
    
    /// <summary>
    /// Uses the cached quiz windows, or asks k.control when the cache is still empty, and looks for
    /// any quiz using default logic.
    /// </summary>
    public override bool HasDefaultQuiz()
	{
		var hasDefaultQuiz = false;
		var windowQuizs = new WindowQuiz[0];
		
		windowQuizs = windowQuiz;

		if(windowQuizs.Length == 0)
			windowQuizs = k.control.GetWindowQuiz();
		
		for(var i = 0; i < windowQuizs.Length; i++)
		{
			if(windowQuizs[i].IsDefaultLogic())
			{
				hasDefaultQuiz = true;
				
				break;
			}
		}
		
		return hasDefaultQuiz;
	}
	
	/// <summary>
	/// True when the text is the right answer or any of the wrong answers.
	/// </summary>
	public override bool IsText2DSelected(kText2D _text)
	{
		var selected = false;
		
		for(var i = 0; i < selectedTextWrong.Length; i++)
		{
			if(selectedTextWrong[i] == _text)
			{
				selected = true;
				
				break;
			}
		}
		
		if(selectedTextRight == _text)
			selected = true;
		
		return selected;
	}
	
	/// <summary>
	/// The window rect, and the panel rect while a panel is open, are passed through
	/// kUtils.ReverseYAndHeight before being tested against Input.mousePosition, which Unity
	/// measures from the bottom-left.
	/// </summary>
	public override bool IsMouseOverWindow()
	{
		var overWindow = base.IsMouseOverWindow();
		
		if(this.enabled)
		{
			if(kUtils.ReverseYAndHeight(windowRect).Contains(Input.mousePosition) || 
				(submenuType != ExerciseExportType.None && kUtils.ReverseYAndHeight(panelRect).Contains(Input.mousePosition)))
			overWindow = true;
		}
		
		return overWindow;
	}
    
    /// <summary>
    /// Tests only the most recent touch, Input.touchCount - 1, against the same converted rects.
    /// </summary>
    public override bool IsTouchOverWindow()
	{
		var touchOverWindow = base.IsTouchOverWindow();

		if((this.enabled) && (Input.touchCount > 0))
        {
			var windowRect = kUtils.ReverseYAndHeight(base.windowRect);
			var panelRect = kUtils.ReverseYAndHeight(this.panelRect);

			if((windowRect.Contains(Input.GetTouch(Input.touchCount - 1).position)) ||
				(submenuType != ExerciseExportType.None && panelRect.Contains(Input.GetTouch(Input.touchCount - 1).position)))
				touchOverWindow = true;
		}
        
        return touchOverWindow;
    }

	/// <summary>
	/// Falls back to GUIStyle.none when no GUI skin is loaded.
	/// </summary>
	protected override GUIStyle GetCurrentContentStyle()
	{
		var style = GUIStyle.none;
		var skin = kService.skinManager.GetCurrentGUISkin();
		
		if(skin)
			style = skin.GetStyle("Exercise Export Window");
		
		return style;
	}
	
	protected override void Content(Rect rect, bool isRTL, Event @event)
	{
		// ContentMain reads item 0 directly, so nothing is drawn while there are no items.
		if(exerciseExportItems.Length > 0)
			ContentMain(rect, isRTL, @event);
	}
	
	/// <summary>
	/// Works in two passes. The first finds the widest label over all items, so that every row has
	/// the same width, and records the last visible index for separators. The second lays out
	/// visible rows top-down while contentHeight accumulates. It then draws the generate button and
	/// sizes the window from the totals.
	/// </summary>
	protected override void ContentMain(Rect rect, bool isRTL, Event @event)
	{
		var contentHeight = 0;
		var lastVisibleExportItemIndex = 0;
		
		windowMaxWidth = 0;
		windowItemHeight = 0;
		Texture panelToggleIcon = null;
		
		iconStyle = GUI.skin.GetStyle("Exercise Export Item Icon");
		panelToggleIconStyle = GUI.skin.GetStyle("Exercise Export Item Panel Toggle Icon");
		separatorStyle = GUI.skin.GetStyle("Exercise Export Separator");
		labelBoldStyle = GUI.skin.GetStyle("Label Bold");
        itemActiveStyle = GUI.skin.GetStyle("Exercise Export Item Active");
        itemInactiveStyle = GUI.skin.GetStyle("Exercise Export Item Inactive");
        selectedButtonStyle = GUI.skin.GetStyle("Exercise Export Item Selected");
		windowContentStyle = GetCurrentContentStyle();
		enabledButtonStyle = GUI.skin.GetStyle("Exercise Export Button Enabled");
        disabledButtonStyle = GUI.skin.GetStyle("Exercise Export Button Disabled");
		
		// The icon offset for the width pass comes from the first item's inactive icon.
		iconTexture = exerciseExportItems[0].iconInactive;
		iconOffset = iconTexture.width + iconStyle.margin.horizontal + iconStyle.padding.horizontal;
		
		GUI.BeginGroup(new Rect(rect.x + windowContentStyle.margin.left + windowContentStyle.padding.left, rect.y + windowContentStyle.margin.top + windowContentStyle.padding.top, contentSize.x, contentSize.y), windowContentStyle);
		
		for(var i = 0; i < exerciseExportItems.Length; i++)
		{
			if(exerciseExportItems[i].visible)
				lastVisibleExportItemIndex = i;
			
			labelSize = labelBoldStyle.CalcSize(new GUIContent(exerciseExportItems[i].text));
			
			// Width is the maximum of the label width plus icon offset plus item padding and
			// margin, and the scaled minimum. For example, a label of 120, an offset of 40 and
			// padding plus margin of 20 give 180, which ties a minimum of 180 at skin size 1.
			windowMaxWidth = Mathf.Max(new[]{windowMaxWidth, labelSize.x + iconOffset + itemActiveStyle.padding.horizontal + itemActiveStyle.margin.horizontal, minimumWindowWidth * kGlobals.skinSize});
		}
		
		for(var i = 0; i < exerciseExportItems.Length; i++)
		{
			if(exerciseExportItems[i].visible)
			{
				// The arrow follows the writing direction, and switches to the enabled variant
				// when this row's panel is open.
				panelToggleIcon = !k.data.IsRightToLeft() ? panelToggleIconRight : panelToggleIconLeft;

				if(exerciseExportItems[i].type == submenuType)
				{
					panelToggleIconStyle = GUI.skin.GetStyle("Exercise Export Item Panel Toggle Icon");
					panelToggleIcon = !k.data.IsRightToLeft() ? panelToggleIconRightEnabled : panelToggleIconLeftEnabled;
				}	
					
				iconTexture = exerciseExportItems[i].iconInactive;
				iconOffset = iconTexture.width + iconStyle.margin.horizontal + iconStyle.padding.horizontal;
				
				// Copies the active or inactive style according to state. The selected row uses
				// selectedButtonStyle and the active icon instead.
				var currentStyle = new GUIStyle(exerciseExportItems[i].state == false ? itemInactiveStyle : itemActiveStyle);
				
				if(exerciseExportItems[i].type == selectedType)
				{
					currentStyle = selectedButtonStyle;
                    iconTexture = exerciseExportItems[i].iconActive;
				}
				
				labelSize = labelBoldStyle.CalcSize(new GUIContent(exerciseExportItems[i].text));

				windowMaxWidth = Mathf.Max(new[]{windowMaxWidth, labelSize.x + iconOffset + itemActiveStyle.padding.horizontal + itemActiveStyle.margin.horizontal, minimumWindowWidth * kGlobals.skinSize});
				// Row height is the larger of the label height with item margin and padding, and
				// the icon height.
				windowItemHeight = (int)Mathf.Max(new[]{labelSize.y + itemActiveStyle.margin.vertical + itemActiveStyle.padding.vertical, iconTexture.height, iconTexture.height});
				
				// Right-to-left puts the icon at the right edge and the panel toggle at the left;
				// left-to-right does the opposite.
				if(k.data.IsRightToLeft())
				{
					itemRect = new Rect(rect.x, rect.y + contentHeight, windowMaxWidth, windowItemHeight);
					iconRect = new Rect(rect.x + windowMaxWidth - (iconStyle.margin.horizontal + iconStyle.padding.horizontal + iconTexture.width), rect.y + contentHeight, iconTexture.width, windowItemHeight);
					panelToggleRect = new Rect(panelToggleIconStyle.margin.left, rect.y + contentHeight + panelToggleIconStyle.margin.top + panelToggleIconStyle.padding.top, panelToggleIconStyle.fixedWidth, panelToggleIconStyle.fixedHeight);
				}
				else
				{
					itemRect = new Rect(rect.x, rect.y + contentHeight, windowMaxWidth, windowItemHeight);
					iconRect = new Rect(rect.x + iconStyle.margin.left + iconStyle.padding.left, rect.y + contentHeight, iconTexture.width, windowItemHeight);
					panelToggleRect = new Rect(rect.x + windowMaxWidth - (panelToggleIconStyle.margin.right + panelToggleIconStyle.fixedWidth), rect.y + contentHeight + panelToggleIconStyle.margin.top + panelToggleIconStyle.padding.top, panelToggleIconStyle.fixedWidth, panelToggleIconStyle.fixedHeight);
				}
				
				// Stored so that DrawPanel can align the side panel with this row's y position.
				exerciseExportItems[i].rect = itemRect;

				contentHeight += windowItemHeight;
				
				// Separators are drawn only between rows, never after the last visible row.
				if(i < lastVisibleExportItemIndex)
				{
					separatorRect = new Rect(rect.x + separatorStyle.margin.left, contentHeight, rect.width - separatorStyle.margin.horizontal, separatorStyle.fixedHeight);
					GUI.Box(separatorRect, string.Empty, separatorStyle);
					contentHeight += (int)(separatorStyle.fixedHeight + separatorStyle.margin.vertical + separatorStyle.padding.vertical);
				}

				// The toggle exists only when the row's type has buttons to list: the text list
				// for Choice and Place, the hint list for Pair, and the info list for Complete.
				// Pressing it opens this row's panel, or closes it if it is already open.
				if(useSubPanel && 
					((exerciseExportItems[i].type == ExerciseExportType.Choice || exerciseExportItems[i].type == ExerciseExportType.Place) && controlButtonsWithTexts.Length > 0 || 
					(exerciseExportItems[i].type == ExerciseExportType.Pair && controlButtonsWithHints.Length > 0 || 
					exerciseExportItems[i].type == ExerciseExportType.Complete && controlButtonsWithInfos.Length > 0)))
					if(GUI.Button(panelToggleRect, string.Empty, panelToggleIconStyle))
						if(submenuType == exerciseExportItems[i].type)
							submenuType = ExerciseExportType.None;
						else
							submenuType = exerciseExportItems[i].type;

				// A disabled row is still drawn, but pressing it does nothing.
				if(GUI.Button(itemRect, exerciseExportItems[i].text, currentStyle) && exerciseExportItems[i].state)
					ProcessItemButtonPress(exerciseExportItems[i].type);

                GUI.Box(iconRect, iconTexture, iconStyle);

				// The toggle icon is drawn after the item button so that it appears on top of the
				// row.
				if(useSubPanel &&
					((exerciseExportItems[i].type == ExerciseExportType.Choice || exerciseExportItems[i].type == ExerciseExportType.Place) && controlButtonsWithTexts.Length > 0 || 
					(exerciseExportItems[i].type == ExerciseExportType.Pair && controlButtonsWithHints.Length > 0 || 
					exerciseExportItems[i].type == ExerciseExportType.Complete && controlButtonsWithInfos.Length > 0)))
					GUI.Box(panelToggleRect, panelToggleIcon, panelToggleIconStyle);
			}
		}
		
		// The button's height is measured with the last row's width.
		activeButtonStyle = isExportReady == false ? disabledButtonStyle : enabledButtonStyle;
        activeButtonHeight = activeButtonStyle.CalcHeight(new GUIContent(buttonText), itemRect.width + activeButtonStyle.margin.horizontal + activeButtonStyle.padding.horizontal);
        
        buttonRect = new Rect(rect.x + activeButtonStyle.margin.left, rect.y + contentHeight + activeButtonStyle.margin.top, rect.width - activeButtonStyle.margin.horizontal, activeButtonHeight);
		
        if(GUI.Button(buttonRect, buttonText, activeButtonStyle))
            ProcessGenerateButtonPress();
		
		GUI.EndGroup();

		// Total height adds the button and every header, content and window margin and padding.
		// The stored contentSize is used as the group size on the next pass, and SetSize resizes
		// the window.
		contentHeight += (int)(activeButtonHeight + activeButtonStyle.margin.vertical + headerRect.height + headerStyle.margin.vertical + contentStyle.margin.vertical + contentStyle.padding.vertical + windowContentStyle.margin.vertical + windowContentStyle.padding.vertical);
		contentSize.x = windowMaxWidth + contentStyle.margin.horizontal + contentStyle.padding.horizontal;
		contentSize.y = contentHeight;
		
		SetSize((int)windowMaxWidth + (int)contentStyle.margin.horizontal + (int)contentStyle.padding.horizontal + (int)windowContentStyle.margin.horizontal + (int)windowContentStyle.padding.horizontal, contentHeight);
	}

	/// <summary>
	/// The panel is drawn after the base window, outside the window's group, so it can sit beside
	/// the window.
	/// </summary>
	public override void OnGUI()
	{
		base.OnGUI();
		
		if(useSubPanel)
			DrawPanel();
	}
	
	/// <summary>
	/// For each control button that is not of walking style, collects the cameras its template
	/// button leads to. A button goes in the text list when any 2D text is rendered on those
	/// cameras, and also in the hint list when such a text has a hint. Separately, every button
	/// with an info id goes in the info list. Array.IndexOf prevents duplicate entries.
	/// </summary>
	public override void CheckButtonAvailabilityByExerciseType()
	{
		var i = 0;
		var j = 0;
		var u = 0;
		ControlButtonStruct button = null;
		Camera[] eventCameras = new Camera[0];
		
		if(templateManager != null && languageElementConnections != null)
		{
			for(i = 0; i < kControlButtons.buttons.Length; i++)
			{
				if(kControlButtons.buttons[i] != null)
				{
					button = kControlButtons.buttons[i];
					
					if(button != null && button.style != ControlButtonStyle.Walking)
					{
						// Finds the template button whose name matches the control button id.
						eventCameras = languageElementConnections.GetCamerasByButton(templateManager.buttons[templateManager.GetButtonIndexByName(button.id)]);
						
						for(j = 0; j < eventCameras.Length; j++)
						{
							for(u = 0; u < k.textManager.text2Ds.Length; u++)
							{
								if(languageElementConnections.IsLayerRendered(eventCameras[j], k.textManager.text2Ds[u].gameObject.layer))
								{
									if(Array.IndexOf(controlButtonsWithTexts, button) < 0)
										controlButtonsWithTexts = AddArrays(controlButtonsWithTexts, new[]{button});
									
									if(Array.IndexOf(controlButtonsWithHints, button) < 0 && string.IsNullOrEmpty(k.textManager.text2Ds[u].hint) == false)
										controlButtonsWithHints = AddArrays(controlButtonsWithHints, new[]{button});
								}
							}
						}
					}
				}
			}
		}
		
		// This pass runs even when the managers are missing.
		for(i = 0; i < kControlButtons.buttons.Length; i++)
		{
			if(Array.IndexOf(controlButtonsWithInfos, kControlButtons.buttons[i]) < 0 && string.IsNullOrEmpty(kControlButtons.buttons[i].infoId) == false)
				controlButtonsWithInfos = AddArrays(controlButtonsWithInfos, new[]{kControlButtons.buttons[i]});
		}
	}
	
	/// <summary>
	/// Only runs while a panel is open. It picks the button list for the panel's type, finds the
	/// first visible item of that type, measures the title and entries, places the panel beside the
	/// window and clamped to the screen, then draws the title and one button per entry.
	/// </summary>
	protected override void DrawPanel()
	{
        if(submenuType != ExerciseExportType.None)
		{
			var j = 0;
			var offsetY = 0;
			var panelV = 0;
			Vector2 panelTitleSize;
			
			windowPanelStyle = GUI.skin.GetStyle("Exercise Export Window Panel");
			windowPanelItemStyle = GUI.skin.GetStyle("Exercise Export Window Panel Item");
			windowPanelSeparatorStyle = GUI.skin.GetStyle("Exercise Export Window Panel Separator");
        	windowPanelTitleStyle = GUI.skin.GetStyle("Exercise Export Window Panel Title");
			
			switch(submenuType)
			{
				// Choice and Place both list the buttons whose cameras show texts.
				case ExerciseExportType.Choice:
				case ExerciseExportType.Place:
					controlButtonsSubmenu = controlButtonsWithTexts;
				break;
				case ExerciseExportType.Pair:
					controlButtonsSubmenu = controlButtonsWithHints;
				break;
				case ExerciseExportType.Complete:
					controlButtonsSubmenu = controlButtonsWithInfos;
				break;
				default:
					controlButtonsSubmenu = new ControlButtonStruct[0];
				break;
			}
			
			for(var i = 0; i < exerciseExportItems.Length; i++)
			{
				if(exerciseExportItems[i].type == submenuType && exerciseExportItems[i].visible)
				{
					panelTitleSize = windowPanelTitleStyle.CalcSize(new GUIContent(exerciseExportItems[i].text));
					var text = string.Empty;
					
					// Panel height starts at the title height, and the width starts at the title
					// width.
					panelV = (int)panelTitleSize.y;
					panelMaxWidth = (int)panelTitleSize.x;
					
					offsetY = (int)windowPanelStyle.padding.top;

                    // Measures with the bold label font swapped in and restores it afterwards, so
                    // that the width leaves room for the current button, which is drawn bold.
                    var font = windowPanelItemStyle.font;
                    
                    if(!ReferenceEquals(labelBoldStyle, null))
                        windowPanelItemStyle.font = labelBoldStyle.font;
                        
                    for(j = 0; j < controlButtonsSubmenu.Length; j++)
					{
                        // Joins the label's lines for measuring, and reverts to the original when
                        // the joined text is longer than the one-line limit. For example,
                        // "Heart\nvalves" becomes "Heart valves", 12 characters, and is kept.
                        text = controlButtonsSubmenu[j].text.Replace("\n", " ");
                        
                        if(controlButtonsSubmenu[j].text != text && text.Length > panelItemOneLineCharacterLimit)
                            text = controlButtonsSubmenu[j].text;
                        
						panelItemSize = windowPanelItemStyle.CalcSize(new GUIContent(text));
						panelMaxWidth = (int)Mathf.Max(new[]{panelMaxWidth, panelItemSize.x, minimumPanelWidth});
						panelV += (int)panelItemSize.y;
						
						if(j < controlButtonsSubmenu.Length - 1)
							panelV += (int)windowPanelSeparatorStyle.fixedHeight;
					}

                    if(!ReferenceEquals(labelBoldStyle, null))
                        windowPanelItemStyle.font = font;
                    
                    // By default the panel sits left of the window, separated by the panel margin,
                    // with its top aligned to the row below the header.
                    panelRect = new Rect(windowRect.x - panelMaxWidth - windowPanelStyle.margin.right - windowPanelStyle.padding.horizontal, windowRect.y + headerRect.height + exerciseExportItems[i].rect.y, panelMaxWidth + windowPanelStyle.padding.horizontal, panelV + windowPanelStyle.padding.vertical);
					
					if(k.data.IsRightToLeft())
					{
						// For right-to-left layouts, the panel moves to the right of the window
						// only when the space left of the window is narrower than the panel and
						// the space on the right is larger than the space on the left.
						isPanelOnRightSide = windowRect.x - kScreen.rect.left < panelRect.width - windowPanelStyle.margin.right && kScreen.rect.right - (windowRect.x + windowRect.width) > windowRect.x - kScreen.rect.left ? false : true;

						if(!isPanelOnRightSide)
							panelRect.x = windowRect.x + windowRect.width + windowPanelStyle.margin.left;
					}
					else
					{
						// For left-to-right layouts, the panel moves to the right of the window
						// unless it would cross the right screen edge while the right space is
						// smaller than the left space.
						isPanelOnRightSide = windowRect.x + windowRect.width + panelRect.width - windowPanelStyle.margin.right > kScreen.rect.right && kScreen.rect.right - (windowRect.x + windowRect.width) < windowRect.x - kScreen.rect.left ? false : true;
						
						if(isPanelOnRightSide)
							panelRect.x = windowRect.x + windowRect.width + windowPanelStyle.margin.left;
					}

					// Pulls the panel up so that its bottom edge sits on the screen bottom when it
					// would overflow.
					if(panelRect.y + panelRect.height > kScreen.rect.bottom)
						panelRect.y = kScreen.rect.bottom - panelRect.height;
					
					GUI.BeginGroup(panelRect, windowPanelStyle);
					
					panelTitleRect = new Rect(windowPanelStyle.padding.left + windowPanelTitleStyle.margin.left, offsetY, panelMaxWidth + windowPanelStyle.padding.horizontal, panelTitleSize.y);
					
					GUI.Label(panelTitleRect, exerciseExportItems[i].text, windowPanelTitleStyle);
					
					offsetY += (int)panelTitleRect.height;
					
					for(j = 0; j < controlButtonsSubmenu.Length; j++)
					{
                        text = controlButtonsSubmenu[j].text;
                        
                        // When a label has several lines, its first two parts are joined into one
                        // line, with their order swapped for right-to-left languages. The same
                        // length limit as in measuring decides whether the joined form is used.
                        var textParts = controlButtonsSubmenu[j].text.Split(new[]{"\n"}, StringSplitOptions.None);
						
                        if(textParts.Length > 1)
							text = (!k.data.IsRightToLeft() ? textParts[0] + " " + textParts[1] : textParts[1] + " " + textParts[0]);
                        
                        if(controlButtonsSubmenu[j].text != text && text.Length > panelItemOneLineCharacterLimit)
                            text = controlButtonsSubmenu[j].text;
                        
						// Item height is measured at the panel width, so long labels wrap.
						panelItemHeight = (int)windowPanelItemStyle.CalcHeight(new GUIContent(text), panelRect.width);
						panelItemRect = new Rect(windowPanelStyle.padding.left + windowPanelItemStyle.margin.left, offsetY, panelMaxWidth, panelItemHeight);
						
						// The entry for the current control button is drawn bold.
						windowPanelItemStyle.fontStyle = controlButtonsSubmenu[j] == k.controlButtons.GetCurrentButton() ? FontStyle.Bold : FontStyle.Normal;
						
						if(GUI.Button(panelItemRect, text, windowPanelItemStyle))
							ProcessPanelItemPress(submenuType, controlButtonsSubmenu[j]);
						
						offsetY += (int)panelItemRect.height;
						
						if(j < controlButtonsSubmenu.Length - 1)
						{
							panelSeparatorRect = new Rect(windowPanelStyle.padding.left + windowPanelSeparatorStyle.margin.left, offsetY, panelRect.width - (Mathf.Clamp(windowPanelSeparatorStyle.margin.left, 0, Mathf.Infinity) + Mathf.Clamp(windowPanelSeparatorStyle.margin.right, 0, Mathf.Infinity)), windowPanelSeparatorStyle.fixedHeight);
							GUI.Box(panelSeparatorRect, string.Empty, windowPanelSeparatorStyle);
							
							offsetY += (int)(windowPanelSeparatorStyle.fixedHeight + windowPanelSeparatorStyle.margin.vertical + windowPanelSeparatorStyle.padding.vertical);
						}
					}
					
					GUI.EndGroup();
					
					// Only the first matching visible item gets a panel.
					break;
				}
			}

		}
	}
	
	/// <summary>
	/// When the chosen button is not the current one, the type is queued and the button is clicked
	/// through the template manager. SelectFirstAvailableItem applies the queued type on the next
	/// CheckAvailableExercises pass. When it is already current, the type is selected directly.
	/// Nothing happens without a template manager.
	/// </summary>
	private void ProcessPanelItemPress(ExerciseExportType _submenuType, ControlButtonStruct _button)
	{
		if(templateManager != null)
		{
            var button = k.controlButtons.GetCurrentButton();
            
            if(button.id != _button.id)
			{
                queuedType = _submenuType;
    			templateManager.ButtonClick(_button.id);				
            }
			else
				ProcessItemButtonPress(_submenuType);
		}
    }
    
    /// <summary>
    /// Reads the window title, the generate label and each item's text from
    /// windows/exerciseExportItems in the language JSON, converting them for right-to-left
    /// languages. An item whose text key is missing logs an error and keeps its previous text.
    /// </summary>
    private void GetTexts()
	{
		if(kJson.JsonContainsKey(kData.language.service, "windows/exerciseExportItems"))
		{
			rawTitle = kJson.JsonToString(kData.language.service["windows"]["exerciseExportItems"]["title"]);
			title = !k.data.IsRightToLeft() ? rawTitle : kConverter.TextToRTL(rawTitle);
			
			rawButtonText = kJson.JsonToString(kData.language.service["windows"]["exerciseExportItems"]["buttonGenerate"]);
			buttonText = !k.data.IsRightToLeft() ? rawButtonText : kConverter.TextToRTL(rawButtonText);
			
			// Items are created here when they do not exist yet, so that they have texts to fill.
			if(exerciseExportItems.Length == 0)
				CreateExerciseExportItems();
			
			for(var i = 0; i < exerciseExportItems.Length; i++)
			{
				try
				{
					exerciseExportItems[i].rawText = kJson.JsonToString(kData.language.service["windows"]["exerciseExportItems"]["items"][exerciseExportItems[i].id]["text"]);
					exerciseExportItems[i].text = !k.data.IsRightToLeft() ? exerciseExportItems[i].rawText : kConverter.TextToRTL(exerciseExportItems[i].rawText);
				}
				catch (System.Exception)
				{
					Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG);
				}
			}
		}
    }
    
    /// <summary>
    /// Does nothing while the window is disabled. Otherwise it turns every item off and clears
    /// selectedType, enables each type whose requirements the current scene meets, and then selects
    /// the first usable item.
    /// </summary>
    private void CheckAvailableExercises()
	{
		if(this.enabled)
		{
			quizButtonId = string.Empty;
			
			ResetItemStates();

			if(templateManager != null && languageElementConnections != null)
			{
				for(var i = 0; i < templateManager.buttons.Length; i++)
				{
					if(templateManager.buttons[i] != null)
					{
						// For the current control button, counting stops at two texts rendered on
						// the current camera, which is enough to enable Place and Choice.
						if(k.controlButtons != null && k.controlButtons.GetCurrentButton() != null && k.controlButtons.GetCurrentButton().id == templateManager.buttons[i].id)
						{
							var text2Ds = GetText2DsByCurrentCamera();
							var text2DCount = 0;
							
							for(var j = 0; j < text2Ds.Length; j++)
							{
								if(languageElementConnections.IsLayerRendered(k.cameraManager.GetCurrentCamera().GetComponent<Camera>(), text2Ds[j].gameObject.layer))
								{
									text2DCount++;

									if(text2DCount == 2)
									{
										SetItemState(ExerciseExportType.Place, true);
										SetItemState(ExerciseExportType.Choice, true);

										break;
									}
								}
							}
						}

						// Every template button is checked for linked quiz ids, and the last one
						// that has any becomes quizButtonId. For example, if buttons A and B both
						// have quizzes, B wins.
						var quizIds = languageElementConnections.GetQuizIdsByButton(templateManager.GetButtonByName(templateManager.buttons[i].id));
						
						if(quizIds.Length > 0)
						    quizButtonId = templateManager.buttons[i].id;
					}
				}

				// Pair requires a hint on a text rendered by the current camera.
				if(HasHint())
					SetItemState(ExerciseExportType.Pair, true);
			}

			if(string.IsNullOrEmpty(quizButtonId) == false)
				SetItemState(ExerciseExportType.Quiz, true);
			
			// Complete requires that the info page has content and that the current button's info
			// id resolves to an info.
			if(k.infoPage.HasInfo() && k.infos.GetInfo(k.controlButtons.GetCurrentButton().infoId) != null)
				SetItemState(ExerciseExportType.Complete, true);

			// Because ResetItemStates just cleared selectedType, this branch runs whenever the
			// window is enabled.
			if(selectedType == ExerciseExportType.None)
				SelectFirstAvailableItem();
		}
	}
    
    /// <summary>
    /// A queued type from a panel press wins. Otherwise the first enabled item in sorted order is
    /// chosen, except that Quiz is taken only when the current button is the quiz button; in that
    /// case its state is not checked.
    /// </summary>
    private void SelectFirstAvailableItem()
	{
        if(queuedType == ExerciseExportType.None)
        {
            for(var i = 0; i < exerciseExportItems.Length; i++)
            {
                if((exerciseExportItems[i].state && exerciseExportItems[i].type != ExerciseExportType.Quiz) || (exerciseExportItems[i].type == ExerciseExportType.Quiz && k.controlButtons.GetCurrentButton().id == quizButtonId))
                {
                    ProcessItemButtonPress(exerciseExportItems[i].type);
                    
                    break;
                }
            }
        }
        else
        {
            ProcessItemButtonPress(queuedType);
            queuedType = ExerciseExportType.None;
        }
	}
	
	/// <summary>
	/// Also clears selectedType, so Update will report the change.
	/// </summary>
	private void ResetItemStates()
	{
		for(var i = 0; i < exerciseExportItems.Length; i++)
			exerciseExportItems[i].state = false;
		
		selectedType = ExerciseExportType.None;
	}
	
	/// <summary>
	/// Sets the state of every item whose id matches.
	/// </summary>
	private void SetItemState(string _itemId, bool _state)
	{
		for(var i = 0; i < exerciseExportItems.Length; i++)
		{
			if(exerciseExportItems[i].id == _itemId)
				exerciseExportItems[i].state = _state;
		}
	}
	
	/// <summary>
	/// Sets the state of every item of the given type.
	/// </summary>
	private void SetItemState(ExerciseExportType _itemType, bool _state)
	{
		for(var i = 0; i < exerciseExportItems.Length; i++)
		{
			if(exerciseExportItems[i].type == _itemType)
				exerciseExportItems[i].state = _state;
		}
	}
	
	/// <summary>
	/// Walks a template event recursively through the enabled and disabled branches, the
	/// project-id, language and template-manager case events of a global-state case, and any linked
	/// events, concatenating the cameras found. The event's own camera target is used only when
	/// nothing was found through those paths. Duplicates are kept.
	/// </summary>
	private Camera[] GetCamerasByButton(TemplateEvent _event)
	{
		var cameras = new Camera[0];

		if(_event.GetComponent(typeof(TemplateEventCaseGlobalState)) != null)
		{
			var eventCaseGlobalState = (TemplateEventCaseGlobalState) _event.GetComponent(typeof(TemplateEventCaseGlobalState));
			var j = 0;
			
			for(j = 0; j < eventCaseGlobalState.isEnabled.Length; j++)
				cameras = AddArrays(cameras, GetCamerasByButton(eventCaseGlobalState.isEnabled[j]));

			for(j = 0; j < eventCaseGlobalState.isDisabled.Length; j++)
				cameras = AddArrays(cameras, GetCamerasByButton(eventCaseGlobalState.isDisabled[j]));
			
			for(j = 0; j < eventCaseGlobalState.projectIdGlobalState.Length; j++)
			{
				for(var k = 0; k < eventCaseGlobalState.projectIdGlobalState[j].events.Length; k++)
					cameras = AddArrays(cameras, GetCamerasByButton(eventCaseGlobalState.projectIdGlobalState[j].events[k]));
			}
			
			for(j = 0; j < eventCaseGlobalState.languageGlobalState.Length; j++)
			{
				for(var k = 0; k < eventCaseGlobalState.languageGlobalState[j].events.Length; k++)
					cameras = AddArrays(cameras, GetCamerasByButton(eventCaseGlobalState.languageGlobalState[j].events[k]));
			}
			
			for(j = 0; j < eventCaseGlobalState.templateManagerGlobalState.caseEvent.Length; j++)
			{
				for(var k = 0; k < eventCaseGlobalState.templateManagerGlobalState.caseEvent[j].events.Length; k++)
					cameras = AddArrays(cameras, GetCamerasByButton(eventCaseGlobalState.templateManagerGlobalState.caseEvent[j].events[k]));
			}
		}

		for(var i = 0; i < _event.linkedEvents.Length; i++)
			cameras = AddArrays(cameras, GetCamerasByButton(_event.linkedEvents[i]));
		
		if(cameras.Length == 0 && _event.GetComponent(typeof(TemplateEventCamera)) != null && ((TemplateEventCamera) _event.GetComponent(typeof(TemplateEventCamera))).cameraTo != null)
			cameras = AddArrays(cameras, new[]{((TemplateEventCamera) _event.GetComponent(typeof(TemplateEventCamera))).cameraTo});

		return cameras;
	}

	/// <summary>
	/// Makes the type current and prepares it. The info page is closed if this window opened it and
	/// the type is not Complete, and the hint is hidden unless the type is Pair. The panel is
	/// closed at the end.
	/// </summary>
	private void ProcessItemButtonPress(ExerciseExportType _type)
	{
		selectedType = _type;
		
		if(_type != ExerciseExportType.Complete && infoPageOpened && k.pageManager.GetCurrentPage() == k.infoPage)
			k.pageManager.HidePage();
		
		if(_type != ExerciseExportType.Pair)
			k.textHint.HideImmediate();

		switch(_type)
		{
			case ExerciseExportType.Choice:
				k.control.SetTexts(true);
				
				SelectRandomTexts();
				
				// Choice becomes ready only when the random pick found a right answer and at least
				// one wrong answer.
				if(selectedTextRight != null && selectedTextWrong.Length > 0)
					SetReady(true);
			break;
			
			case ExerciseExportType.Place:
				k.control.SetTexts(true);
				
				// Place needs no preparation beyond showing the texts, so it is ready at once.
				SetReady(true);
			break;
			
			case ExerciseExportType.Complete:
				// Opens the info page if it is not showing and remembers that this window opened
				// it. If the selection has no bold text, a block with bold tags is selected,
				// because CreateExerciseData turns bold words into gaps.
				if(k.pageManager.GetCurrentPage() != k.infoPage)
				{
					k.pageManager.ShowPage(PageType.Info);
					
					infoPageOpened = true;
				}
				
				if(k.infoPage.HasBoldTagInSelected() == false)
					k.infoPage.SelectInfoPageBlockTextWithBoldTag();
				
				k.infoPage.UpdateExerciseReady();
			break;
			
			case ExerciseExportType.Pair:
				k.control.SetTexts(true);
				
				// Readiness for Pair follows the hint's visibility through OnHintShow and
				// OnHintHide.
				ShowRandomHint();
			break;
            
            case ExerciseExportType.Quiz:
                // Switches to the quiz button if it is not current. Readiness follows the quiz
                // window through OnWindowShow and OnWindowHide.
                if(templateManager != null && k.controlButtons.GetCurrentButton().id != quizButtonId)
            	    templateManager.ButtonClick(quizButtonId);
        	break;

			// YesNo and Related only change the selection.
			case ExerciseExportType.YesNo:
			case ExerciseExportType.Related:
			break;

			default:
				UnityEngine.Debug.Log("Button not found: " + _type);
			break;
		}
		
		submenuType = ExerciseExportType.None;
    }
    
    public override bool IsHintLocked(){return hintLocked;}
    
    /// <summary>
    /// Ignored until the selected type is ready. The panel is closed and the type at the moment of
    /// the press is sent.
    /// </summary>
    private void ProcessGenerateButtonPress()
    {
        if(isExportReady)
        {
	        submenuType = ExerciseExportType.None;
	        
	        StartCoroutine(SendExercise(selectedType));
    	}
    }
    
    /// <summary>
    /// The payload is built before the screenshot is requested. For the image types, the coroutine
    /// then polls once per frame for up to 5 seconds of Time.deltaTime, about 300 frames at 60 fps,
    /// and sends either way, so a late screenshot leaves the image empty. Pair is sent without an
    /// image.
    /// </summary>
    private IEnumerator SendExercise(ExerciseExportType _type)
    {
        var _exerciseText = CreateExerciseData(_type);
		
        if(_type == ExerciseExportType.Choice || _type == ExerciseExportType.Place || _type == ExerciseExportType.Quiz || _type == ExerciseExportType.Complete)
		{
    		imageEncodedText = string.Empty;
			
    		GetImage();
			
			var waitTime = 5f;
			
			while(string.IsNullOrEmpty(imageEncodedText) && waitTime > 0)
			{
				waitTime -= Time.deltaTime;
				
				yield return null;
			}
        	
		}
		
		DoSendExercise(_type, _exerciseText);
	}
    
    /// <summary>
    /// Maps the type to the receiving exercise name; Choice and Quiz both go out as quiz, and YesNo
    /// and Related leave the name empty. The data is passed through kConverter.SwapBrackets and
    /// then Base64 encoded before being queued with the image, after which the service is asked to
    /// send it.
    /// </summary>
    private void DoSendExercise(ExerciseExportType _type, string _textData)
    {
        var exerciseType = string.Empty;
        
        switch(_type)
        {
            case ExerciseExportType.Place:
                exerciseType = "matching";
            break;
            
            case ExerciseExportType.Pair:
                exerciseType = "pair";
            break;
            
            case ExerciseExportType.Choice:
            case ExerciseExportType.Quiz:
                exerciseType = "quiz";
            break;
            
            case ExerciseExportType.Complete:
                exerciseType =  "completion_image";
            break;
        }
                
        k.telriLiaJsonInspector.AddExerciseDropFunction(imageEncodedText, exerciseType, kConverter.EncodeBase64(kConverter.SwapBrackets(_textData)), string.Empty);
        k.service.SendMsgToTelriLia();
    }
	
	/// <summary>
	/// Screenshot callback. A non-string argument becomes null, and SendExercise keeps waiting,
	/// since null counts as empty.
	/// </summary>
	private void OnScreenshotCreated(object _imageEncodedText){SetImageEncodedText(_imageEncodedText as string);}

	private void GetImage()
	{
		k.screenshotTool.GetScreenshot(gameObject, selectedType);
	}

	private void SetImageEncodedText(string _text)
	{
		imageEncodedText = _text;
	}

	/// <summary>
	/// Builds the JSON text by hand for each type, passing every text value through
	/// kConverter.ReplaceQuoteMarks. Types without a branch get an empty string.
	/// </summary>
	private string CreateExerciseData(ExerciseExportType _type)
	{
		// Pair limits: at most three hint pairs and five texts in all, so at most two distractors.
		var maximumAnswerCount = 3;
		var maximumTextCount = 5;
		var externalExerciseJsonData = null as JsonData;
		var answerCounter = 0;
		// textPart starts with a comma because it is appended directly after the answer count,
		// which is known only after the loops below.
		var textPart = ",";
		var textPartOpen = "{";
		var completionText = string.Empty;

		if(_type == ExerciseExportType.Place)
		{
			textPartOpen = textPartOpen + "\"exercise_title\":\"" + kConverter.ReplaceQuoteMarks(k.toolBar.GetTitleRawText()) + "\",";
			textPartOpen = textPartOpen + "\"exercise_title_trans_id\":\"title\",";
			textPartOpen = textPartOpen + "\"exercise_button\":\"" + kConverter.ReplaceQuoteMarks(k.controlButtons.GetCurrentButton().text) + "\",";
			textPartOpen = textPartOpen + "\"exercise_button_trans_id\":\"controlButtons." + k.controlButtons.GetCurrentButton().id + "\",";

			// The first external exercise entry typed Text supplies the question and its
			// translation id, built from that entry's index.
			if(kData.language.service != null && kJson.JsonContainsKey(kData.language.service, "external/exercise"))
			{
				externalExerciseJsonData = kData.language.service["external"]["exercise"];

				for(var i = 0; i < externalExerciseJsonData.Count; i++)
				{
					if(kJson.JsonContainsKey(externalExerciseJsonData[i], "type") && kJson.JsonContainsKey(externalExerciseJsonData[i], "question") && kUtils.StringsEqual(kJson.JsonToString(externalExerciseJsonData[i]["type"]), "Text"))
					{
						textPartOpen = textPartOpen + "\"question_text\":\"" + kConverter.ReplaceQuoteMarks(kJson.JsonToString(externalExerciseJsonData[i]["question"])) + "\",";
						textPartOpen = textPartOpen + "\"question_text_trans_id\":\"external.exercise." + i + ".question\",";
						break;
					}
				}
			}

			textPartOpen = textPartOpen + "\"num_of_answers\":";

            // A 2D text is used when it is stored visible, active and not fixed, when its alpha is
            // above the screenshot threshold, and when its position lies within 0 to 1 on both
            // axes.
            for(var j = 0; j < k.textManager.text2Ds.Length; j++)
            {
                var position = k.textManager.text2Ds[j].GetGUITextComponent().transform.position;
                
                if(k.textManager.text2Ds[j].GetStoredVisible() == true && k.textManager.text2Ds[j].gameObject.activeInHierarchy == true && !k.textManager.text2Ds[j].@fixed)
                {
                    if(k.textManager.text2Ds[j].GetGUITextComponent().material.color.a > kConstants.TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD && position.x >= 0 && position.x <= 1 && position.y >= 0 && position.y <= 1)
                    {
                        var arrowPosition = new Vector2(0, 0);
                        
                        // Rescales x about the centre by the ratio of the screen aspect to the
                        // default window aspect. For example, with a ratio of 2, x = 0.6 becomes
                        // 0.5 + 0.1 * 2 = 0.7.
                        position.x = 0.5f + ((position.x - 0.5f) * (Screen.width * 1f / (Screen.height * 1f) / (kConstants.DEFAULT_WINDOW_WIDTH / kConstants.DEFAULT_WINDOW_HEIGHT)));

                        arrowPosition.x = position.x;
                        arrowPosition.y = position.y;
                        
                        // When an active line belongs to this text, the arrow tip moves to that
                        // line's point in the current camera's viewport; if several match, the
                        // last one is used. Otherwise the tip stays at the label position.
                        for(var lineIndex = 0; lineIndex < k.textManager.text2Ds[j].lines.Length; lineIndex++)
                        {
                            if(k.textManager.text2Ds[j].lines[lineIndex] && k.textManager.text2Ds[j].lines[lineIndex].@base.@object == k.textManager.text2Ds[j].gameObject && k.textManager.text2Ds[j].lines[lineIndex].gameObject.activeInHierarchy)
                            {
                                arrowPosition.x = k.cameraManager.GetCurrentCamera().GetComponent<Camera>().WorldToViewportPoint(k.textManager.text2Ds[j].lines[lineIndex].transform.position).x;
                                arrowPosition.y = k.cameraManager.GetCurrentCamera().GetComponent<Camera>().WorldToViewportPoint(k.textManager.text2Ds[j].lines[lineIndex].transform.position).y;
                            }
                        }

                        // Rescaling can push x outside 0 to 1, and such texts are left out.
                        if(position.x >= 0 && position.x <= 1)
                        {
                            textPart = textPart + "\"answer_" + answerCounter + "\":{";
                            textPart = textPart + "\"text\":\"" + kConverter.ReplaceQuoteMarks(k.textManager.text2Ds[j].GetRawText().Replace("\n", " ").Replace("  ", " ")) + "\",";
                            textPart = textPart + "\"text_trans_id\":\"" + k.textManager.text2Ds[j].GetTranslationId() + ".text\",";
                            // pinx1 and piny1 are the arrow tip with y flipped to a top-left
                            // origin. pinx2 and piny2 are the offset from the tip to the label.
                            // For example, a tip at (0.3, 0.4) and a label at (0.5, 0.7) give 0.3,
                            // 0.6, 0.2 and -0.3.
                            textPart = textPart + "\"pinx1\":" + arrowPosition.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
                            textPart = textPart + "\"piny1\":" + (1 - arrowPosition.y).ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
                            textPart = textPart + "\"pinx2\":" + (position.x - arrowPosition.x).ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
                            textPart = textPart + "\"piny2\":" + (1 - position.y - (1 - arrowPosition.y)).ToString(System.Globalization.CultureInfo.InvariantCulture);
                            textPart = textPart + "},";

                            answerCounter++;
                        }
                    }
                }
            }

            // A 3D text is used when it is visible, active and opaque enough, inside the viewport
            // in front of the camera, and facing the same way as the camera (a positive dot
            // product). Its pin offset is always zero.
            for(var j = 0; j < k.textManager.text3Ds.Length; j++)
            {
                var positionViewport = k.cameraManager.GetCurrentCamera().camera.WorldToViewportPoint(k.textManager.text3Ds[j].transform.position);
                
                var isInFrontOfCamera = positionViewport.z > 0 && positionViewport.x > 0 && positionViewport.x < 1 && positionViewport.y > 0 && positionViewport.y < 1;

                if(k.textManager.text3Ds[j].GetStoredVisible() == true && k.textManager.text3Ds[j].gameObject.activeInHierarchy == true)
                {
                    if(k.textManager.text3Ds[j].textColor.a > kConstants.TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD)
                    {
                        if(isInFrontOfCamera)
                        {
                            if(Vector3.Dot(k.textManager.text3Ds[j].transform.forward.normalized, k.cameraManager.GetCurrentCamera().transform.forward.normalized) > 0)
                            {
                                positionViewport.x = 0.5f + ((positionViewport.x - 0.5f) * (Screen.width * 1f / (Screen.height * 1f) / (kConstants.DEFAULT_WINDOW_WIDTH / kConstants.DEFAULT_WINDOW_HEIGHT)));

                                if(positionViewport.x >= 0 && positionViewport.x <= 1)
                                {
                                    textPart = textPart + "\"answer_" + answerCounter + "\":{";
                                    textPart = textPart + "\"text\":\"" + kConverter.ReplaceQuoteMarks(k.textManager.text3Ds[j].GetRawText().Replace("\n", " ").Replace("  ", " ")) + "\",";
                                    textPart = textPart + "\"text_trans_id\":\"" + k.textManager.text3Ds[j].GetTranslationId() + ".text\",";
                                    textPart = textPart + "\"pinx1\":" + positionViewport.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
                                    textPart = textPart + "\"piny1\":" + (1 - positionViewport.y).ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
                                    textPart = textPart + "\"pinx2\":0,";
                                    textPart = textPart + "\"piny2\":0";
                                    textPart = textPart + "},";

                                    answerCounter++;
                                }
                            }
                        }
                    }
                }
            }

            // Strips the comma after the last answer.
            if(answerCounter > 0)
				textPart = textPart.Remove(textPart.Length - 1);

            textPart = textPart + "}";

            // For example, two answers give {…"num_of_answers":2,"answer_0":{…},"answer_1":{…}}.
            completionText = textPartOpen + answerCounter + textPart;
        }
        else if(_type == ExerciseExportType.Pair)
		{
            textPartOpen = textPartOpen + "\"exercise_title\":\"" + kConverter.ReplaceQuoteMarks(k.toolBar.GetTitleRawText()) + "\",";
			textPartOpen = textPartOpen + "\"exercise_title_trans_id\":\"title\",";
            textPartOpen = textPartOpen + "\"exercise_button\":\"" + kConverter.ReplaceQuoteMarks(k.controlButtons.GetCurrentButton().rawText) + "\",";
			textPartOpen = textPartOpen + "\"exercise_button_trans_id\":\"controlButtons." + k.controlButtons.GetCurrentButton().id + "\",";
			
			// The first external exercise entry typed Hint supplies the question.
			if(kData.language.service != null && kJson.JsonContainsKey(kData.language.service, "external/exercise"))
            {
				externalExerciseJsonData = kData.language.service["external"]["exercise"];

				for(var i = 0; i < externalExerciseJsonData.Count; i++)
				{
					if(kJson.JsonContainsKey(externalExerciseJsonData[i], "type") && kJson.JsonContainsKey(externalExerciseJsonData[i], "question") && kUtils.StringsEqual(kJson.JsonToString(externalExerciseJsonData[i]["type"]), "Hint"))
					{
						textPartOpen = textPartOpen + "\"question_text\":\"" + kConverter.ReplaceQuoteMarks(kJson.JsonToString(externalExerciseJsonData[i]["question"])) + "\",";
						textPartOpen = textPartOpen + "\"question_text_trans_id\":\"external.exercise." + i + ".question\",";
						break;
					}
				}
			}

			var selectedHints = new string[0];
            var selectedTexts = new string[0];
            var selectedIds = new string[0];
			var selectedWrongTexts = new string[0];
            var selectedWrongIds = new string[0];
            var j = 0;
			
			// Stored-visible texts with a hint become pairs, kept in three parallel arrays of
			// hint, text and id. Texts without a hint become distractors.
			for(var i = 0; i < k.textManager.text2Ds.Length; i++)
			{
				if(k.textManager.text2Ds[i].GetStoredVisible())
				{
					if(k.textManager.text2Ds[i].HasHint())
					{
						selectedHints = AddArrays(selectedHints, new[]{k.textManager.text2Ds[i].hint});
						selectedTexts = AddArrays(selectedTexts, new[]{k.textManager.text2Ds[i].GetRawText()});
						selectedIds = AddArrays(selectedIds, new[]{k.textManager.text2Ds[i].GetTranslationId()});
					}
					else
					{
						selectedWrongTexts = AddArrays(selectedWrongTexts, new[]{k.textManager.text2Ds[i].GetRawText()});
                        selectedWrongIds = AddArrays(selectedWrongIds, new[]{k.textManager.text2Ds[i].GetTranslationId()});
					}
				}
			}

			// When two pair texts are equal, only one is kept. If the later one carries the hint
			// now shown, the earlier one is removed; otherwise the later one is removed, so the
			// shown hint's entry survives.
			for(var i = selectedTexts.Length - 1; i > 0; i--)
			{
				for(j = i - 1; j >= 0; j--)
				{
					if(kUtils.StringsEqual(selectedTexts[i], selectedTexts[j]))
					{
						if(kUtils.StringsEqual(selectedHints[i], k.textHint.GetHint().rawText))
						{
							selectedTexts = kUtils.RemoveItemFromArrayAtIndex(selectedTexts, j);
							selectedHints = kUtils.RemoveItemFromArrayAtIndex(selectedHints, j);
                            selectedIds = kUtils.RemoveItemFromArrayAtIndex(selectedIds, j);
						}
						else
						{
							selectedTexts = kUtils.RemoveItemFromArrayAtIndex(selectedTexts, i);
							selectedHints = kUtils.RemoveItemFromArrayAtIndex(selectedHints, i);
                            selectedIds = kUtils.RemoveItemFromArrayAtIndex(selectedIds, i);
						}
						
						break;
					}
				}
			}

			// Walking from the end, drops distractors whose text equals a pair text.
			for(var i = selectedWrongTexts.Length - 1; i > 0; i--)
			{
				for(j = selectedTexts.Length - 1; j >= 0; j--)
				{
					if(kUtils.StringsEqual(selectedWrongTexts[i], selectedTexts[j]))
					{
						selectedWrongTexts = kUtils.RemoveItemFromArrayAtIndex(selectedWrongTexts, i);
                        selectedWrongIds = kUtils.RemoveItemFromArrayAtIndex(selectedWrongIds, i);
						
						break;
					}
				}
			}

			var index = 0;

			// Trims pairs to maximumAnswerCount at random but never removes the shown hint. It
			// stops once only entries matching the shown hint remain, since those cannot be
			// removed.
			while(selectedHints.Length > maximumAnswerCount && Array.Exists(selectedHints, hint => kUtils.StringsEqual(hint, k.textHint.GetHint().rawText) == false))
			{
				index = Random.Range(0, selectedHints.Length);
				
				if(kUtils.StringsEqual(selectedHints[index], k.textHint.GetHint().rawText) == false)
				{
					selectedHints = kUtils.RemoveItemFromArrayAtIndex(selectedHints, index);
					selectedTexts = kUtils.RemoveItemFromArrayAtIndex(selectedTexts, index);
                    selectedIds = kUtils.RemoveItemFromArrayAtIndex(selectedIds, index);
				}
			}

			// Distractors are removed at random down to maximumTextCount minus maximumAnswerCount,
			// which is two.
			while(selectedWrongTexts.Length > maximumTextCount - maximumAnswerCount)
			{
				index = Random.Range(0, selectedWrongTexts.Length);
				selectedWrongTexts = kUtils.RemoveItemFromArrayAtIndex(selectedWrongTexts, index);
                selectedWrongIds = kUtils.RemoveItemFromArrayAtIndex(selectedWrongIds, index);
			}
			
			// Every pair contributes a hint and a text. For example, 3 pairs and 2 distractors
			// give 8.
			textPartOpen = textPartOpen + "\"num_of_answers\":" + (selectedHints.Length * 2 + selectedWrongTexts.Length) + ",";
			
			// Hints take answer_0 to answer_n-1 in group 1 and link to answer_n+i. Texts take
			// answer_n to answer_2n-1 in group 2 and link back to i. For example, with n = 3, hint
			// answer_1 links to "4" and text answer_4 links to "1".
			for(var i = 0; i < selectedHints.Length; i++)
			{
				textPartOpen = textPartOpen + "\"answer_" + i + "\":{";
				textPartOpen = textPartOpen + "\"text\":\"" + kConverter.ReplaceQuoteMarks(selectedHints[i]).Replace("\n", " ").Replace("  ", " ") + "\",";
				textPartOpen = textPartOpen + "\"text_trans_id\":\"" + selectedIds[i] + ".hint\",";
				textPartOpen = textPartOpen + "\"group\":1,";
				textPartOpen = textPartOpen + "\"link\":\"" + (selectedHints.Length + i) + "\"";
				textPartOpen = textPartOpen + "},";
			}
			
			for(var i = 0; i < selectedTexts.Length; i++)
			{
				textPartOpen = textPartOpen + "\"answer_" + (selectedHints.Length + i) + "\":{";
				textPartOpen = textPartOpen + "\"text\":\"" + kConverter.ReplaceQuoteMarks(selectedTexts[i]) + "\",";
				textPartOpen = textPartOpen + "\"text_trans_id\":\"" + selectedIds[i] + ".text\",";
				textPartOpen = textPartOpen + "\"group\":2,";
				textPartOpen = textPartOpen + "\"link\":\"" + i + "\"";
				textPartOpen = textPartOpen + "},";
			}
			
			// Distractors follow from index 2n in group 2 and have no link.
			for(var i = 0; i < selectedWrongTexts.Length; i++)
			{
				textPartOpen = textPartOpen + "\"answer_" + (2 * selectedHints.Length + i) + "\":{";
				textPartOpen = textPartOpen + "\"text\":\"" + kConverter.ReplaceQuoteMarks(selectedWrongTexts[i]) + "\",";
				textPartOpen = textPartOpen + "\"text_trans_id\":\"" + selectedWrongIds[i] + ".text\",";
				textPartOpen = textPartOpen + "\"group\":2";
				textPartOpen = textPartOpen + "},";
			}
			
			// Removes the comma after the last entry.
			textPartOpen = textPartOpen.Remove(textPartOpen.Length - 1);

			textPartOpen = textPartOpen + "}";
			
			completionText = textPartOpen;
		}
        else if(_type == ExerciseExportType.Quiz)
		{
            // Does not stop at the first match, so the last quiz window that has answers supplies
            // the data.
            for(var i = 0; i < windowQuiz.Length; i++)
			{
                if(windowQuiz[i] && windowQuiz[i].GetAnswersCount() > 0)
				{
                    quizQuestion = windowQuiz[i].GetRawQuestion();
                    quizTranslationId = windowQuiz[i].GetQuestionTranslationId();
                    quizAnswers = windowQuiz[i].GetRawAnswers();
                    quizAnswersIds = windowQuiz[i].GetAnswersIds();
                    quizCorrectAnswer = windowQuiz[i].GetCorrectAnswers();
                }
            }
			
			textPartOpen = textPartOpen + "\"exercise_title\":\"" + kConverter.ReplaceQuoteMarks(k.toolBar.GetTitleRawText()) + "\",";
			textPartOpen = textPartOpen + "\"exercise_title_trans_id\":\"title\",";
            textPartOpen = textPartOpen + "\"exercise_button\":\"" + kConverter.ReplaceQuoteMarks(k.controlButtons.GetCurrentButton().rawText) + "\",";
			textPartOpen = textPartOpen + "\"exercise_button_trans_id\":\"controlButtons." + k.controlButtons.GetCurrentButton().id + "\",";
            textPartOpen = textPartOpen + "\"question_text\":\"" + kConverter.ReplaceQuoteMarks(quizQuestion) + "\",";
            textPartOpen = textPartOpen + "\"question_text_trans_id\":\"" + quizTranslationId + ".kerdes\",";
            // Each answer entry ends with a comma, so correct_answer follows the last one. Only
            // the first correct index is written.
            textPartOpen = textPartOpen + "\"num_of_answers\":" + quizAnswers.Length + ",";

            for(var i = 0; i < quizAnswers.Length; i++)
			{
            	textPartOpen = textPartOpen + "\"answer_" + i + "\":{";
            	textPartOpen = textPartOpen + "\"text\":\"" + kConverter.ReplaceQuoteMarks(quizAnswers[i]) + "\",";
                textPartOpen = textPartOpen + "\"trans_id\":\"" + quizTranslationId + "." + quizAnswersIds[i] + "\"";
            	textPartOpen = textPartOpen + "},";
            }

            textPartOpen = textPartOpen + "\"correct_answer\":" + quizCorrectAnswer[0];
            textPartOpen = textPartOpen + "}";

            completionText = textPartOpen;
        }
        else if(_type == ExerciseExportType.Choice)
		{
            textPartOpen = textPartOpen + "\"exercise_title\":\"" + kConverter.ReplaceQuoteMarks(k.toolBar.GetTitleRawText()) + "\",";
			textPartOpen = textPartOpen + "\"exercise_title_trans_id\":\"title\",";
            textPartOpen = textPartOpen + "\"exercise_button\":\"" + kConverter.ReplaceQuoteMarks(k.controlButtons.GetCurrentButton().rawText) + "\",";
			textPartOpen = textPartOpen + "\"exercise_button_trans_id\":\"controlButtons." + k.controlButtons.GetCurrentButton().id + "\",";
            textPartOpen = textPartOpen + "\"question_text\":\"";

            // The question text stays empty when the language JSON has no Choice question.
            if(kJson.JsonContainsKey(kData.language.service, "windows/exerciseExportItems/items/Choice/question"))
                textPartOpen = textPartOpen + kConverter.ReplaceQuoteMarks(kJson.JsonToString(kData.language.service["windows"]["exerciseExportItems"]["items"]["Choice"]["question"]));
            
			textPartOpen = textPartOpen + "\",";
            textPartOpen = textPartOpen + "\"question_text_trans_id\":\"windows.exerciseExportItems.items.Choice.question\",";
            // The right answer is always answer_0, and the wrong answers follow as answer_1
            // onward, so correct_answer is 0.
            textPartOpen = textPartOpen + "\"num_of_answers\":" + (selectedTextWrong.Length + 1) + ",";
            textPartOpen = textPartOpen + "\"answer_0\":{";
            textPartOpen = textPartOpen + "\"text\":\"" + kConverter.ReplaceQuoteMarks(selectedTextRight.GetRawText()) + "\",";
            textPartOpen = textPartOpen + "\"trans_id\":\"" + selectedTextRight.GetTranslationId() + "\"";
            textPartOpen = textPartOpen + "},";

            for(var i = 0; i < selectedTextWrong.Length; i++)
			{
                textPartOpen = textPartOpen + "\"answer_" + (i + 1) + "\":{";
                textPartOpen = textPartOpen + "\"text\":\"" + kConverter.ReplaceQuoteMarks(selectedTextWrong[i].GetRawText()) + "\",";
                textPartOpen = textPartOpen + "\"trans_id\":\"" + selectedTextWrong[i].GetTranslationId() + "\"";
				textPartOpen = textPartOpen + "},";
            }

            textPartOpen = textPartOpen + "\"correct_answer\":0";
            textPartOpen = textPartOpen + "}";

            completionText = textPartOpen;
        }
        else if(_type == ExerciseExportType.Complete)
		{
			textPartOpen = textPartOpen + "\"exercise_title\":\"" + kConverter.ReplaceQuoteMarks(k.toolBar.GetTitleRawText()) + "\",";
			textPartOpen = textPartOpen + "\"exercise_title_trans_id\":\"title\",";
            textPartOpen = textPartOpen + "\"exercise_button\":\"" + kConverter.ReplaceQuoteMarks(k.controlButtons.GetCurrentButton().rawText) + "\",";
			textPartOpen = textPartOpen + "\"exercise_button_trans_id\":\"controlButtons." + k.controlButtons.GetCurrentButton().id + "\",";

			// The first external exercise entry typed Info supplies the question.
			if(kData.language.service != null && kJson.JsonContainsKey(kData.language.service, "external/exercise"))
			{
				externalExerciseJsonData = kData.language.service["external"]["exercise"];

				for(var i = 0; i < externalExerciseJsonData.Count; i++)
				{
					if(kJson.JsonContainsKey(externalExerciseJsonData[i], "type") && kJson.JsonContainsKey(externalExerciseJsonData[i], "question") && kUtils.StringsEqual(kJson.JsonToString(externalExerciseJsonData[i]["type"]), "Info"))
					{
						textPartOpen = textPartOpen + "\"question_text\":\"" + kConverter.ReplaceQuoteMarks(kJson.JsonToString(externalExerciseJsonData[i]["question"])) + "\",";
						textPartOpen = textPartOpen + "\"question_text_trans_id\":\"external.exercise." + i + ".question\",";
						break;
					}
				}
			}

			var selectedWrongTexts = new string[0];
			var completionBody = string.Empty;
			var charSeparater = new[]{" ", ".", ",", "?", "!", ":", ";", "\"", "„", "”"};
			// Italic tags are dropped and the text is split at each '<', so every piece after the
			// first starts with the rest of a tag. A piece starting with "b>" holds a bold run.
			var parts = k.infoPage.GetSelectedText().Replace("<i>", string.Empty).Replace("</i>", string.Empty).Split("<b>"[0]);
			var ids = k.infoPage.GetSelectedTextParagraphIds();
			
			for(var i = 0; i < parts.Length; i++)
			{
                var partsSub = parts[i].Split("</b>"[0]);
                
                for(var j = 0; j < partsSub.Length; j++)
                {
                    var tmpText = string.Empty;
                    
                    if(partsSub[j].IndexOf("b>") == 0)
					{
                        var edgeSpaceR = string.Empty;
						
                        // Leading separator characters of a bold run (after its two-character
                        // prefix) are moved into the body in front of the gap. The first piece is
                        // skipped.
                        while(i > 0 && partsSub[j].Length > 2 && kUtils.IsStringInArray("" + partsSub[j][2], charSeparater, false))
						{
							completionBody += partsSub[j][2];
							partsSub[j] = partsSub[j].Substring(0, 2) + partsSub[j].Substring(3, partsSub[j].Length - 3);
						}
						
                        // Trailing separators are moved after the gap through edgeSpaceR, except
                        // in the last piece.
                        while(i < parts.Length - 1 && kUtils.IsStringInArray("" + partsSub[j][partsSub[j].Length - 1], charSeparater, false))
                        {
                            edgeSpaceR += partsSub[j][partsSub[j].Length - 1];
                            partsSub[j] = partsSub[j].Substring(0, partsSub[j].Length - 1);
                        }
						
                        tmpText = partsSub[j].Replace("/b>", string.Empty).Replace("b>", string.Empty);
                        
                        // A non-empty bold word within EXERCISE_INFOPAGE_BOLD_CHARACTER_LIMIT
                        // becomes #ANSWER_n#, where n is the count of answers so far, and the word
                        // is stored. Right-to-left text pads the placeholder with spaces. Longer
                        // runs stay inline. For example, "The <b>heart</b> pumps" gives "The
                        // #ANSWER_0# pumps" and the answer "heart".
                        if(!kUtils.StringEmpty(tmpText) && tmpText.Length <= kConstants.EXERCISE_INFOPAGE_BOLD_CHARACTER_LIMIT)
						{
							if(k.data.IsRightToLeft())
								completionBody += " #ANSWER_" + selectedWrongTexts.Length + "# ";
                            else
								completionBody += "#ANSWER_" + selectedWrongTexts.Length + "#";
							
                            selectedWrongTexts = AddArrays(selectedWrongTexts, new[]{tmpText});
						}
						else
							completionBody += tmpText;

                        completionBody += edgeSpaceR;
					}
					else
					{
						tmpText = partsSub[j].Replace("/b>", string.Empty).Replace("b>", string.Empty);
						completionBody += tmpText;
					}
                }
			}

			// Collapses runs of spaces: "a   b" becomes "a[][][]b", then "a[]b", then "a b".
			completionBody = completionBody.Replace(" ", "[]").Replace("][", string.Empty).Replace("[]", " ");
			
			var realGap = new int[0];
			var maxLength = selectedWrongTexts.Length;
			var answerIndex = 0;
			var indexForCorrectAnswer = 0;
			var consecutive = true;
			
			// Neighbouring placeholders at most 7 characters apart with no full stop between them
			// form a cluster. realGap lists cluster members and puts -1 at each break. For
			// example, answers 0 and 1 close together and 2 far away give [0, 1, -1].
			for(var i = 1; i < selectedWrongTexts.Length; i++)
			{
				var gapBetween = completionBody.IndexOf("#ANSWER_" + i + "#") - completionBody.IndexOf("#ANSWER_" + (i - 1) + "#") - ("#ANSWER_" + (i - 1) + "#").Length;
				
				if(gapBetween <= 7 && completionBody.Substring(completionBody.IndexOf("#ANSWER_" + (i - 1) + "#"), ("#ANSWER_" + (i - 1) + "#").Length + gapBetween).IndexOf(".") == -1)
				{
					if(consecutive == true)
					{
						consecutive = false;
						
						realGap = AddArrays(realGap, new[]{i-1});
					}
					
                    realGap = AddArrays(realGap, new[]{i});
				}
				else
				{
                    consecutive = true;
					
					realGap = AddArrays(realGap, new[]{-1});
				}
			}
			
			var subRealGap = new int[0];

            // Walking backward, each -1 closes the cluster collected after it. One random member
            // stays a gap, and the others get their word back and are removed from the answers.
            // Because the indices arrive highest first, removals do not shift the ones still
            // pending.
            for(var i = realGap.Length - 1; i >= 0; i--)
			{
				if(realGap[i] == -1)
				{
					indexForCorrectAnswer = Random.Range(0, subRealGap.Length);
					
					for(var j = 0; j < subRealGap.Length; j++)
					{
						if(j != indexForCorrectAnswer)
						{
                            completionBody = completionBody.Replace("#ANSWER_" + subRealGap[j] + "#", selectedWrongTexts[subRealGap[j]]);
							selectedWrongTexts = kUtils.RemoveItemFromArrayAtIndex(selectedWrongTexts, subRealGap[j]);
						}
					}
					
					subRealGap = new int[0];
				}
				else
					subRealGap = AddArrays(subRealGap, new[]{realGap[i]});
			}

			// The first cluster has no -1 before it, so it is handled here.
			indexForCorrectAnswer = Random.Range(0, subRealGap.Length);
			
			for(var j = 0; j < subRealGap.Length; j++)
			{
				if(j != indexForCorrectAnswer)
				{
                    completionBody = completionBody.Replace("#ANSWER_" + subRealGap[j] + "#", selectedWrongTexts[subRealGap[j]]);
					selectedWrongTexts = kUtils.RemoveItemFromArrayAtIndex(selectedWrongTexts, subRealGap[j]);
				}
			}

			// Renumbers the remaining placeholders in order. For example, #ANSWER_0# and
			// #ANSWER_2# become _0 and _1, which matches the answer order after the removals.
			for(var i = 0; i < maxLength; i++)
			{
				if(completionBody.IndexOf("#ANSWER_" + i + "#") > -1)
				{
					completionBody = completionBody.Replace("#ANSWER_" + i + "#", "#ANSWER_" + answerIndex + "#");
					answerIndex++;
				}
			}

			textPartOpen = textPartOpen + "\"completion_text\":\"" + kConverter.ReplaceQuoteMarks(completionBody.Trim()) + "\",";
            textPartOpen = textPartOpen + "\"completion_text_trans_id\":\"infos." + k.controlButtons.GetCurrentButton().infoId + ".text\",";

			// Paragraph ids are written as "id_" plus the id, and only when there are any.
			if(ids.Length > 0)
			{
				textPartOpen = textPartOpen + "\"completion_text_paragraph_ids\":[";
				
				for(var i = 0; i < ids.Length; i++)
					textPartOpen = textPartOpen + "\"id_" + ids[i] + (i < ids.Length - 1 ? "\"," : "\"");
				
				textPartOpen = textPartOpen + "],";
			}

			textPartOpen = textPartOpen + "\"num_of_answers\":" + selectedWrongTexts.Length + ",";
			
			for(var i = 0; i < selectedWrongTexts.Length; i++)
				textPartOpen = textPartOpen + "\"answer_" + i + "\":" + "{\"text\":\"" + kConverter.ReplaceQuoteMarks(selectedWrongTexts[i]) + (i != selectedWrongTexts.Length - 1 ? "\"}," : "\"}");
			
			textPartOpen = textPartOpen + "}";

			completionText = textPartOpen;
        }
        
        return completionText;
    }
    
    /// <summary>
    /// Toggles a clicked text that is on the current camera. Clicking the right answer clears it.
    /// When there is no right answer, the text becomes the right one and leaves the wrong list.
    /// Otherwise the text is added to or removed from the wrong list; when the list is full at
    /// selectedTextWrongLimit, the oldest entry is dropped. Readiness and highlights are updated
    /// afterwards.
    /// </summary>
    private void AddText2DToSelectedTexts(kText2D _text)
	{
		var text2Ds = GetText2DsByCurrentCamera();

		for(var i = 0; i < text2Ds.Length; i++)
		{
			if(text2Ds[i] == _text)
			{
				if(_text == selectedTextRight)
					selectedTextRight = null;
				else
				{
					if(selectedTextRight == null)
					{
						selectedTextRight = _text;
						
						if(IsText2DInArray(_text, selectedTextWrong))
							selectedTextWrong = RemoveItemFromArray(selectedTextWrong, _text);
					}
					else
					{
						if(IsText2DInArray(_text, selectedTextWrong))
							selectedTextWrong = RemoveItemFromArray(selectedTextWrong, _text);
						else
						{
							if(selectedTextWrong.Length >= selectedTextWrongLimit)
								selectedTextWrong = RemoveItemFromArrayAtIndex(selectedTextWrong, 0);
                              
							selectedTextWrong = AddArrays(selectedTextWrong, new[]{_text});
						}
					}
				}
				
				break;
			}
		}
		
		SetReady(selectedTextRight != null && selectedTextWrong.Length > 0);
		
		UpdateBackgrounds(text2Ds);
	}
	
	/// <summary>
	/// The old array is nulled in place before being replaced, so an array obtained earlier from
	/// GetSelectedTextWrong now holds only nulls.
	/// </summary>
	private void ClearSelectedTexts()
	{
		selectedTextRight = null;
		
		for(var i = 0; i < selectedTextWrong.Length; i++)
			selectedTextWrong[i] = null;

        selectedTextWrong = new kText2D[0];
		
		UpdateBackgrounds(GetText2DsByCurrentCamera());
	}
	
	/// <summary>
	/// The right answer gets a green half-transparent background, wrong answers a red one, and
	/// every other text gets its original colors and background back.
	/// </summary>
	private void UpdateBackgrounds(kText2D[] _texts)
	{
		for(var i = 0; i < _texts.Length; i++)
		{
			if(_texts[i] == selectedTextRight)
			{
				_texts[i].textColor = Color.white;
				_texts[i].backgroundColor = new Color(0, 1, 0, 0.5f);
				_texts[i].background = true;
				_texts[i].SetBackgroundTexture(k.textManager.text2DResources.backgroundGrey);
			}
			else if(Array.IndexOf(selectedTextWrong, _texts[i]) >= 0)
			{
				_texts[i].textColor = Color.white;
				_texts[i].backgroundColor = new Color(1, 0, 0, 0.5f);
				_texts[i].background = true;
				_texts[i].SetBackgroundTexture(k.textManager.text2DResources.backgroundGrey);
			}
			else
			{
				_texts[i].textColor = _texts[i].GetOriginalTextColor();
				_texts[i].backgroundColor = _texts[i].GetOriginalBackgroundColor();
				_texts[i].background = _texts[i].GetOriginalBackground();
				_texts[i].ResetBackgroundTexture();
			}
		}
	}
	
	private void ReloadIcons()
	{
		for(var i = 0; i < exerciseExportItems.Length; i++)
			exerciseExportItems[i].LoadIcon();
	}
    
    public static bool IsText2DInArray(kText2D s, kText2D[] a)
	{
		var success = false;
		
		for(var i = 0; i < a.Length; i++)
		{
			if(a[i] == s)
			{
				success = true;
				
				break;
			}
		}
		
		return success;
	}
	
	/// <summary>
	/// Builds a new array without any occurrence of the item.
	/// </summary>
	public static kText2D[] RemoveItemFromArray(kText2D[] _array, kText2D _item)
	{
		var newArray = new kText2D[0];
		
		for(var i = 0; i < _array.Length; i++)
		{
			if(_array[i] != _item)
				newArray = AddArrays(newArray, new[]{_array[i]});
		}

		return newArray;
	}
	
	public static kText2D[] RemoveItemFromArrayAtIndex(kText2D[] _array, int _index)
	{
		var newArray = new kText2D[0];
		
		for(var i = 0; i < _array.Length; i++)
		{
			if(i != _index)
				newArray = AddArrays(newArray, new[]{_array[i]});
		}
		
		return newArray;
	}

	/// <summary>
	/// Always allocates a new array with the first array followed by the second; neither input is
	/// changed.
	/// </summary>
	private static T[] AddArrays<T>(T[] _first, T[] _second)
	{
		var result = new T[_first.Length + _second.Length];

		_first.CopyTo(result, 0);
		_second.CopyTo(result, _first.Length);

		return result;
	}
	
	public override void OnControlButtonClick(object[] _params)
	{
		var button = (ControlButtonStruct) _params[0];
		
		// A new control button can change every item's availability, and the hint lock is
		// released.
		CheckAvailableExercises();

		hintLocked = false;
	}
	
	public override void OnControlIconClick(object[] _params)
	{
		var icon = _params[0] as ControlIconStruct;
	
		// Only the AddTask icon shows or hides this window, following the icon's state.
		if(icon.style == ControlIconStyle.AddTask)
		{
            if(icon.state)
				Show();
			else
				Hide();
		}
    }
    
    public override void OnBeforeCameraChange(object[] _params)
	{
		var fromCamera = (kCameraControl) _params[0];
		var toCamera = (kCameraControl) _params[1];
		
		// Clears the selection before the switch, so highlights are reset on the old camera's
		// texts.
		if(fromCamera != toCamera)
			ClearSelectedTexts();
			
		hintLocked = false;
	}
	
	public virtual IEnumerator OnCameraChanged(object[] _params)
	{
		var _fromCamera = (kCameraControl) _params[0];
		var _toCamera = (kCameraControl) _params[1];
		
		if(_fromCamera != _toCamera)
		{
			// Waits for the end of the frame before rechecking, and only when the camera really
			// changed.
			yield return new WaitForEndOfFrame();

			CheckAvailableExercises();
		}
	}
	
	public override void OnPageHide(object[] _params)
	{
		var page = (kPage) _params[0];
		
		// Hiding the info page while Complete is selected makes the export not ready.
		if(page == k.infoPage && selectedType == ExerciseExportType.Complete)
			SetReady(false);

		infoPageOpened = false;

		hintLocked = false;
	}
	
	public override void OnPageShow(object[] _params)
	{
		var page = (kPage) _params[0];
		
		// Any other page replaces the info page, so it is no longer counted as opened by this
		// window.
		if(page != k.infoPage)
			infoPageOpened = false;
		
		k.textHint.HideImmediate();
	}
	
	/// <summary>
	/// The managers are looked up again in case they were missing earlier. The button lists are
	/// built only while all three are still empty.
	/// </summary>
	public override void OnEnable()
	{
		if(templateManager == null)
			templateManager = (TemplateEventManager) FindObjectOfType(typeof(TemplateEventManager));

		if(languageElementConnections == null)
			languageElementConnections = (LanguageElementConnections) FindObjectOfType(typeof(LanguageElementConnections));
		
		CheckAvailableExercises();

		if(controlButtonsWithTexts.Length == 0 && controlButtonsWithHints.Length == 0 && controlButtonsWithInfos.Length == 0)
			CheckButtonAvailabilityByExerciseType();
	}
	
	public override void OnDisable()
	{
		// Makes the next Update after re-enabling reload the texts. The info page is closed only
		// if this window opened it, and the AddTask icon is switched off to match.
		textsUpdated = false;

		if(selectedType == ExerciseExportType.Choice)
			ClearSelectedTexts();
		
		if(infoPageOpened && k.pageManager.GetCurrentPage() == k.infoPage)
			k.pageManager.HidePage();
		
		SetReady(false);
		
		selectedType = ExerciseExportType.None;
		submenuType = ExerciseExportType.None;
		
		if(k.controlIcons != null && k.controlIcons.GetIcon(kConstants.CI_TYPE_ADDTASK) != null)
			k.controlIcons.GetIcon(kConstants.CI_TYPE_ADDTASK).SetState(false);
		
		base.OnDisable();
	}
	
	public override void OnReady(){UpdateTextures();}
	
	/// <summary>
	/// Pair readiness follows hint visibility while Pair is selected; OnHintShow below is the other
	/// half.
	/// </summary>
	public override void OnHintHide(object[] @params)
	{
		if(selectedType == ExerciseExportType.Pair)
			SetReady(false);
	}
	
	public override void OnHintShow(object[] @params)
	{
		if(selectedType == ExerciseExportType.Pair)
			SetReady(true);
	}
	
	public override void OnText2DClick(object[] @params)
	{
		// Clicks on texts only change the selection in Choice mode.
		if(selectedType == ExerciseExportType.Choice)
		{
			var text2D = @params[0] as kText2D;
			
			AddText2DToSelectedTexts(text2D);
		}
	}
	
	public override void OnSelectedTypeChanged(object[] _params)
	{
		var previousType = (ExerciseExportType) _params[0];
		var currentType = (ExerciseExportType) _params[1];
		
		// Leaving Choice clears the highlighted texts.
		if(previousType != currentType && previousType == ExerciseExportType.Choice)
			ClearSelectedTexts();
	}
	
	public override void OnSkinChanged(object[] @params)
	{
		// Icons and toggle textures are reloaded so they come from the new skin.
		ReloadIcons();
	
		UpdateTextures();
	}
	
	public override void OnWindowShow(object[] @params)
	{
		var windowQuiz = @params[0] as WindowQuiz;
		
		// A default-logic quiz window appearing makes the export ready, whatever type is selected.
		if(windowQuiz && windowQuiz.IsDefaultLogic())
			SetReady(true);
	}
	
	public override void OnWindowHide(object[] @params)
	{
		var windowQuiz = @params[0] as WindowQuiz;
		
		// Hiding it while Quiz is selected undoes that readiness and clears the selection.
		if(selectedType == ExerciseExportType.Quiz && windowQuiz && windowQuiz.IsDefaultLogic())
		{
			SetReady(false);
			
			selectedType = ExerciseExportType.None;
		}
	}
	
	public override void OnLanguageChanged(object[] @params)
	{
		// Texts are reloaded on the next Update only once the base window is initialized. Reset
		// runs every time, redocking the window for the language's direction.
		if(initialized)
			UpdateTexts();
		
		Reset();
	}
}
