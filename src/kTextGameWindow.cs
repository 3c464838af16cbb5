/*
 * Draws a text-game window. In Full mode its body is a column of answer buttons, and in Compact
 * mode it shows only the selected button. While evaluation is on, the body becomes an evaluation
 * view with a score image, a message and a restart button, and the footer shows question and score
 * counts. Button heights and localized texts are computed lazily: setters such as UpdateHeight and
 * UpdateTexts only clear flags or zero heights, and the next Content pass remeasures and resizes
 * the window. Clicks are routed through DoButtonClick to k.textGame, which pairs the selected
 * button with a selected scene item. Dragging is split across passes: Content records the grabbed
 * button and grab offset on MouseDown, and OnGUI draws it under the cursor and, on MouseUp, clicks
 * the nearest scene item it was dropped on.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/TextGameWindow")]
public class kTextGameWindow : kWindow {

	/// <summary>
	/// Current display mode. Update compares it with lastMode each frame, so a direct assignment to
	/// this field still goes through SetMode.
	/// </summary>
	public TextGameWindowMode mode = TextGameWindowMode.Full;

	/// <summary>
	/// Pools for the evaluation image. SetScores picks one at random from imagesExcellent at 100%
	/// and from imagesRight at 80–99%.
	/// </summary>
	public Texture2D[] imagesExcellent = new Texture2D[0];
	public Texture2D[] imagesRight = new Texture2D[0];

	/// <summary>
	/// Image shown in the evaluation view and counted in its height. It is null below 80% or when
	/// the chosen pool is empty.
	/// </summary>
	protected Texture2D textureEvaluate;

	/// <summary>
	/// Buttons in display order. The array is replaced by a new one on every add or remove.
	/// </summary>
	private TextGameButton[] buttons = new TextGameButton[0];
	
	private bool isEvaluating;
	/// <summary>
	/// Which of the five evaluation texts is shown. SetEvaluationIndex only accepts 0–4.
	/// </summary>
	private int evaluationIndex;
	
	/// <summary>
	/// Display copies (RTL-converted when needed) and unconverted copies of the five evaluation
	/// texts. The raw copies are the ones sent to text-to-speech.
	/// </summary>
	private String[] evaluationTexts = new String[0];
	private String[] rawEvaluationTexts = new String[0];
	private String restartButtonText = string.Empty;

	/// <summary>
	/// Null when nothing is selected. In Compact mode this is the only button drawn.
	/// </summary>
	private TextGameButton selectedButton;
	
	private int currentQuestion;
	private int maxQuestion;
	private int scoreCorrect;
	private int scoreWrong;
	
	/// <summary>
	/// False makes the next Content pass measure buttons whose height is zero and resize the
	/// window. True means the cached heights are current.
	/// </summary>
	private bool heightUpdated;
	/// <summary>
	/// False makes the next Content pass reload the title, restart and evaluation texts from the
	/// language data.
	/// </summary>
	private bool textsUpdated;
	
	/// <summary>
	/// The on/off state toggled by the header help button and passed to SetNongameItemsVisible.
	/// helpButtonVisible only controls whether the button itself is drawn.
	/// </summary>
	private bool helpButtonState = true;
	private bool helpButtonVisible = true;
	
	private TextGameWindowMode lastMode = TextGameWindowMode.Full;
	
	/// <summary>
	/// Index of the button under the mouse during the current Content pass, or -1, and index of the
	/// button grabbed by MouseDown, or -1. OnGUI uses the grabbed index to draw and drop the
	/// button.
	/// </summary>
	private int pointedButtonIndex = -1;
	private int draggedButtonIndex = -1;
	
	/// <summary>
	/// Header help-button backgrounds, reloaded from the skin by OnSkinChanged.
	/// </summary>
	private Texture2D helpEnabledTexture;
	private Texture2D helpDisabledTexture;

	public override void Awake() {
		lastMode = mode;
		selectedButton = null;
		base.Awake();
	}
	public override void Update() {
		// Polling catches assignments to mode that bypassed SetMode, so selection and height
		// follow the new mode.
		if (lastMode != mode) SetMode(mode);
		base.Update();
	}
	/// <summary>
	/// Defaults applied on component reset: a 200x100 window with header and footer that cannot be
	/// closed.
	/// </summary>
	public override void Reset() {
		width = 200;
		height = 100;
		closable = false;
		iconType = WindowIconType.TextGame;
		windowType = WindowType.HeaderAndFooter;
	}
	public override void Initialize() {
		base.Initialize();
		if (!initialized) base.Initialize();
	}
	/// <summary>
	/// A width change alters text wrapping, so texts and button heights are invalidated before
	/// resizing. Content calls this with the unchanged width, so its own resize does not re-trigger
	/// the invalidation.
	/// </summary>
	public override void SetSize(int newWidth, int newHeight) {
		if (lastWidth != newWidth) {
			UpdateTexts();
			UpdateHeight();
		}
		base.SetSize(newWidth, newHeight);
	}
	/// <summary>
	/// Entering Compact with nothing selected selects the first button, so the compact view has
	/// something to show. Heights are invalidated because the window height depends on the mode.
	/// </summary>
	public override void SetMode(TextGameWindowMode _mode) {
		if (_mode == TextGameWindowMode.Compact && selectedButton == null && buttons.Length > 0)
			SelectButton(buttons[0]);
		mode = _mode;
		lastMode = _mode;
		UpdateHeight();
	}
	/// <summary>
	/// Items with empty text are ignored. The button wraps its text to the current content width,
	/// and its height is left for the next Content pass to measure.
	/// </summary>
	public override void AddButton(TextGameItem textGameItem) {
		if (!kUtils.StringEmpty(textGameItem.text)) {
			TextGameButton newButton = new TextGameButton();
			if (textGameItem.IsText2D()) newButton.text2D = (kText2D)textGameItem.textComponent;
			if (textGameItem.IsText3D()) newButton.text3D = (kText3D)textGameItem.textComponent;
			newButton.SetText(textGameItem.text, (int)contentRect.width);
			buttons = (TextGameButton[])RuntimeServices.AddArrays(typeof(TextGameButton), buttons, new TextGameButton[]{newButton});
			UpdateHeight();
		}
	}
	public override void ClearButtons() {
		buttons = new TextGameButton[0];
		selectedButton = null;
	}
	/// <summary>
	/// Keeps every entry not equal to button, so duplicates are all removed. The selection is
	/// cleared if it was the removed button.
	/// </summary>
	public override void RemoveButton(TextGameButton button) {
		TextGameButton[] newButtons = new TextGameButton[0];
		for (int i = 0; i < buttons.Length; i++)
			if (!RuntimeServices.EqualityOperator(button, buttons[i])) newButtons = (TextGameButton[])RuntimeServices.AddArrays(typeof(TextGameButton), newButtons, new TextGameButton[]{buttons[i]});
		buttons = newButtons;
		if (RuntimeServices.EqualityOperator(button, selectedButton)) selectedButton = null;
		UpdateHeight();
	}
	/// <summary>
	/// Resets every button to None first, so this path leaves at most one button Selected, then
	/// requests speech for the unformatted text. Passing null clears the selection.
	/// </summary>
	public override void SelectButton(TextGameButton button) {
		ResetButtonStates();
		if (button != null) {
			button.SetState(TextGameButtonState.Selected);
			selectedButton = button;
			k.textToSpeech.GetSpeechByType(button.rawText, "TextGame");
		}
		else selectedButton = null;
	}
	/// <summary>
	/// Ignored in Compact mode, so the compact view keeps its shown button. The argument is only
	/// checked for null.
	/// </summary>
	public override void UnselectButton(TextGameButton button) {
		if (mode != TextGameWindowMode.Compact && button != null) {
			ResetButtonStates();
			selectedButton = null;
		}
	}
	public override void UnselectButton() {
		if (mode != TextGameWindowMode.Compact) {
			ResetButtonStates();
			selectedButton = null;
		}
	}
	public override TextGameButton GetSelectedButton() {
		return selectedButton;
	}
	/// <summary>
	/// Only changes the button's state; the current selection is left as it is.
	/// </summary>
	public override void MarkButtonAsWrong(TextGameButton button) {
		if (button != null) button.SetState(TextGameButtonState.Wrong);
	}
	public override bool HasSelectedButton() {
		return !RuntimeServices.EqualityOperator(selectedButton, null);
	}
	public override int GetButtonsCount() {
		return buttons.Length;
	}
	/// <summary>
	/// Zeroing every cached height forces Content to remeasure all buttons, because it only
	/// measures those with height 0 or below.
	/// </summary>
	public override void UpdateHeight() {
		for (int i = 0; i < buttons.Length; i++) buttons[i].height = 0;
		heightUpdated = false;
	}
	public override void UpdateTexts() {
		textsUpdated = false;
	}
	/// <summary>
	/// Stores the counts and chooses the evaluation image from the correct-answer percentage.
	/// Example: 4 correct and 1 wrong give 80, so an image comes from imagesRight. 3 correct and 1
	/// wrong give 75 and leave no image.
	/// </summary>
	public override void SetScores(int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion) {
		scoreCorrect = _scoreCorrect;
		scoreWrong = _scoreWrong;
		currentQuestion = _currentQuestion;
		maxQuestion = _maxQuestion;
		SetTexture(null);
		Texture2D newTexture = null;
		int number = GetScorePercent(scoreCorrect, scoreWrong);
		if (number == 100) {
			newTexture = GetRandomTexture(imagesExcellent);
			SetTexture(newTexture);
		}
		else if (number >= 80) {
			newTexture = GetRandomTexture(imagesRight);
			SetTexture(newTexture);
		}
	}
	/// <summary>
	/// Switching between the button list and the evaluation view changes the content height, so
	/// heights are invalidated.
	/// </summary>
	public override void SetEvaluation(bool _enabled) {
		isEvaluating = _enabled;
		UpdateHeight();
	}
	/// <summary>
	/// Indexes outside 0–4 are ignored. A valid index also sends the raw evaluation text to
	/// text-to-speech, so the texts must already have been loaded by a Content pass.
	/// </summary>
	public override void SetEvaluationIndex(int index) {
		if (index >= 0 && index <= 4) {
			evaluationIndex = index;
			k.textToSpeech.GetSpeechByType(rawEvaluationTexts[evaluationIndex], "TextGame");
		}
	}
	public override void ResetScores() {
		scoreCorrect = 0;
		scoreWrong = 0;
		currentQuestion = 0;
	}
	/// <summary>
	/// Clears buttons and scores and forces texts and heights to be rebuilt. maxQuestion, mode and
	/// the evaluation image are kept.
	/// </summary>
	public override void ResetWindow() {
		ClearButtons();
		ResetScores();
		heightUpdated = false;
		textsUpdated = false;
		helpButtonVisible = true;
		isEvaluating = false;
		evaluationIndex = 0;
	}
	/// <summary>
	/// In Compact mode this moves the selection to the first button, so the compact view shows it.
	/// It does nothing in Full mode.
	/// </summary>
	public override void DoNext() {
		if (mode == TextGameWindowMode.Compact && buttons.Length > 0) {
			SelectButton(buttons[0]);
			UpdateHeight();
		}
	}
	/// <summary>
	/// Fills the title, restart text and five evaluation texts from the language data under
	/// windows/textGame, falling back to the triple-dot placeholder. A missing evaluation key keeps
	/// the placeholder for that slot. Any other failure logs a missing-key error and keeps whatever
	/// was set before it.
	/// </summary>
	private void GetWindowTexts(int width) {
		int i = 0;
		title = kConstants.STRING_TRIPLE_DOTS;
		restartButtonText = kConstants.STRING_TRIPLE_DOTS;
		if (kJson.JsonContainsKey(kData.language.service, "windows/textGame")) {
			try {
				LitJson.JsonData textGameData = kData.language.service["windows"]["textGame"];
				title = kJson.JsonToString(textGameData["title"]);
				rawTitle = title;
				restartButtonText = kJson.JsonToString(textGameData["restartButton"]);
				evaluationTexts = new String[0];
				rawEvaluationTexts = new String[0];
				for (i = 0; i <= 4; i++) {
					// Keys run from evaluation_1 to evaluation_5, matching the 0–4 range accepted
					// by SetEvaluationIndex.
					String key = RuntimeServices.op_Addition("evaluation_", i + 1);
					String evaluationText = kConstants.STRING_TRIPLE_DOTS;
					try {
						evaluationText = kJson.JsonToString(textGameData[key]);
					}
					catch (Exception) {
					}
					evaluationTexts = (String[])RuntimeServices.AddArrays(typeof(String), evaluationTexts, new String[]{evaluationText});
					rawEvaluationTexts = (String[])RuntimeServices.AddArrays(typeof(String), rawEvaluationTexts, new String[]{evaluationText});
				}
				// Only the display copies are converted for right-to-left languages. rawTitle and
				// rawEvaluationTexts keep the source text.
				if (k.data.IsRightToLeft()) {
					title = kConverter.TextToRTL(title);
					restartButtonText = kConverter.TextToRTL(restartButtonText);
					for (i = 0; i < evaluationTexts.Length; i++) evaluationTexts[i] = kConverter.TextToRTL(evaluationTexts[i]);
				}
			}
			catch (Exception) {
				RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG);
			}
		}
	}
	/// <summary>
	/// The style's fixedHeight is zeroed so CalcHeight measures the wrapped text. That fixedHeight
	/// then serves as a minimum and is restored, because the style object is shared. Example:
	/// fixedHeight 30, text measuring 48 and margins of 4 and 4 give 56.
	/// </summary>
	private int CalcButtonHeight(TextGameButton button, int width) {
		int height = 0;
		GUIStyle style = GetButtonStyle(button.state);
		int fixedHeight = (int)style.fixedHeight;
		style.fixedHeight = 0;
		height = (int)style.CalcHeight(new GUIContent(button.GetText()), (float)width);
		if (height < fixedHeight) height = fixedHeight;
		height += style.margin.top;
		height += style.margin.bottom;
		style.fixedHeight = fixedHeight;
		return height;
	}
	/// <summary>
	/// Sums header, footer and content paddings plus the content of the current view. While
	/// evaluating, it adds the optional icon with its margins, the measured label with padding, one
	/// separator and the restart button. Otherwise Compact counts only the selected button, and
	/// Full counts every button plus a separator between each pair. An exception in the style
	/// lookups leaves the partial sum.
	/// </summary>
	private int CalcWindowHeight() {
		int height = 0;
		GUIStyle evaluationLabel = GUI.skin.GetStyle("Text Game Evaluation Label");
		// fixedHeight is cleared so the label can be measured by its text, and it is restored
		// before returning.
		float fixedHeight = evaluationLabel.fixedHeight;
		evaluationLabel.fixedHeight = 0;
		GUISkin currentSkin = kService.skinManager.GetCurrentGUISkin();
		if (currentSkin) {
			try {
				height += (int)currentSkin.GetStyle("Window Header").fixedHeight;
				height += (int)currentSkin.GetStyle("Window Footer").fixedHeight;
				height += currentSkin.GetStyle("Window Content").padding.top;
				height += currentSkin.GetStyle("Window Content").padding.bottom;
				height += currentSkin.GetStyle("Window Header").padding.top;
				height += currentSkin.GetStyle("Window Header").padding.bottom;
				height += currentSkin.GetStyle("Window Footer").padding.top;
				height += currentSkin.GetStyle("Window Footer").padding.bottom;
				if (isEvaluating) {
					if (textureEvaluate) {
						height += (int)currentSkin.GetStyle("Text Game Evaluation Icon").fixedHeight;
						height += currentSkin.GetStyle("Text Game Evaluation Icon").margin.vertical;
					}
					height += (int)currentSkin.GetStyle("Text Game Evaluation Label").CalcHeight(new GUIContent(evaluationTexts[evaluationIndex]), (float)width);
					height += currentSkin.GetStyle("Text Game Evaluation Label").padding.vertical;
					height += (int)currentSkin.GetStyle("Text Game Button Separator").fixedHeight;
					height += (int)currentSkin.GetStyle("Text Game Restart Button").fixedHeight;
				}
				else {
					switch (mode) {
						case TextGameWindowMode.Compact:
							if (selectedButton != null) height += selectedButton.height;
							break;
						case TextGameWindowMode.Full:
							for (int i = 0; i < buttons.Length; i++) height += buttons[i].height;
							// Example: three buttons of 40 and a separator of 2 give 120 + 2*2 =
							// 124.
							height += (int)(currentSkin.GetStyle("Text Game Button Separator").fixedHeight * (buttons.Length - 1));
							break;
					}
				}
			}
			catch (Exception) {}
		}
		evaluationLabel.fixedHeight = fixedHeight;
		return height;
	}
	/// <summary>
	/// Maps a button state to its skin style and turns on rich text for it. Returns GUIStyle.none
	/// when no skin is loaded.
	/// </summary>
	private GUIStyle GetButtonStyle(TextGameButtonState state) {
		GUIStyle result = GUIStyle.none;
		GUISkin currentSkin = kService.skinManager.GetCurrentGUISkin();
		if (currentSkin) {
			if (state == TextGameButtonState.None) result = currentSkin.GetStyle("Text Game Button Normal");
			else if (state == TextGameButtonState.Selected) result = currentSkin.GetStyle("Text Game Button Selected");
			else if (state == TextGameButtonState.Wrong) result = currentSkin.GetStyle("Text Game Button Wrong");
			result.richText = true;
		}
		return result;
	}
	/// <summary>
	/// A state change can switch the style and so the height, hence the invalidation.
	/// </summary>
	private void ResetButtonStates() {
		foreach (TextGameButton button in buttons) button.SetState(TextGameButtonState.None);
		UpdateHeight();
	}
	private void DoButtonClick(TextGameButton button) {
		DoButtonClick(button, false);
	}
	/// <summary>
	/// The first branch applies when forceSelect is set, or when the game has an unfinished
	/// selected item and there is either no selected button or the selected one is marked Wrong. In
	/// that case the button is selected and checked against that item. Otherwise the click toggles
	/// the button and clears the item and text selections.
	/// </summary>
	private void DoButtonClick(TextGameButton button, bool forceSelect) {
		if (forceSelect || (k.textGame.HasSelectedItem() && !k.textGame.GetSelectedItem().done && (!HasSelectedButton() || selectedButton.state == TextGameButtonState.Wrong))) {
			SelectButton(button);
			k.textGame.DoCheckButtonWithItem();
		}
		else {
			// UnselectButton does nothing in Compact mode, so there a selected button stays
			// selected.
			if (button.state != TextGameButtonState.None) UnselectButton(button);
			else SelectButton(button);
			k.textGame.SetSelectedItem(null);
			k.textManager.ClearSelected();
		}
		UpdateHeight();
	}
	/// <summary>
	/// Places the mode toggle at the right edge (left edge for RTL) and the help button beside it,
	/// on the inner side of the toggle.
	/// </summary>
	protected override void Header(Rect rect, bool isRTL, Event @event) {
		base.Header(rect, isRTL, @event);
		// The toggle style name ends in Full or Compact after the current mode.
		String styleName = RuntimeServices.op_Addition("Text Game Window Button ", mode != TextGameWindowMode.Compact ? "Full" : "Compact");
		GUIStyle buttonStyle = GUI.skin.GetStyle(styleName);
		float xs;
		if (isRTL) xs = buttonStyle.margin.left;
		else xs = rect.width - buttonStyle.fixedWidth - buttonStyle.margin.right;
		Rect modeButtonRect = new Rect(xs, buttonStyle.margin.top, buttonStyle.fixedWidth, buttonStyle.fixedHeight);
		if (GUI.Button(modeButtonRect, string.Empty, buttonStyle)) SetMode(mode != TextGameWindowMode.Compact ? TextGameWindowMode.Compact : TextGameWindowMode.Full);
		if (helpButtonVisible) {
			GUIStyle helpButtonStyle = GUI.skin.GetStyle("Text Game Window Button Help");
			// The enabled texture is shown while the help state is off, and the disabled texture
			// while it is on.
			helpButtonStyle.normal.background = !helpButtonState ? helpEnabledTexture : helpDisabledTexture;
			float x;
			if (isRTL) x = modeButtonRect.x + modeButtonRect.width + buttonStyle.margin.right + helpButtonStyle.margin.left;
			else x = modeButtonRect.x - buttonStyle.margin.left - helpButtonStyle.fixedWidth - helpButtonStyle.margin.right;
			Rect helpButtonRect = new Rect(x, helpButtonStyle.margin.top, helpButtonStyle.fixedWidth, helpButtonStyle.fixedHeight);
			if (GUI.Button(helpButtonRect, string.Empty, helpButtonStyle)) {
				helpButtonState = !helpButtonState;
				kService.textGame.SetNongameItemsVisible(helpButtonState);
			}
		}
	}
	/// <summary>
	/// Each pass first refreshes texts and heights when flagged, then draws either the evaluation
	/// view or the buttons, stacking elements from the top with heightOffset.
	/// </summary>
	protected override void Content(Rect rect, bool isRTL, Event @event) {
		TextGameButton button = null;
		GUIStyle style = null;
		int fixedHeight = default(int);
		int j = 0;
		int heightOffset = 0;
		pointedButtonIndex = -1;
		if (!textsUpdated) {
			GetWindowTexts((int)rect.width);
			textsUpdated = true;
		}
		if (!heightUpdated) {
			j = 0;
			for (; j < buttons.Length; j++) {
				button = buttons[j];
				if (button.height <= 0) button.height = CalcButtonHeight(button, (int)rect.width);
			}
			// The width is unchanged here, so SetSize does not reset the flags being set.
			SetSize(width, CalcWindowHeight());
			heightUpdated = true;
		}
		GUIStyle separator = GUI.skin.GetStyle("Text Game Button Separator");
		if (isEvaluating) {
			GUIStyle evaluationLabel = GUI.skin.GetStyle("Text Game Evaluation Label");
			GUIStyle evaluationIcon = GUI.skin.GetStyle("Text Game Evaluation Icon");
			// A copy is used for the spacer boxes, so zeroing its fixedHeight leaves the shared
			// icon style intact. The boxes fill the icon's top and bottom margins.
			GUIStyle evaluationIconSpacingStyle = new GUIStyle(GUI.skin.GetStyle("Text Game Evaluation Icon"));
			GUIStyle restartButtonStyle = GUI.skin.GetStyle("Text Game Restart Button");
			if (textureEvaluate) {
				evaluationIconSpacingStyle.fixedHeight = 0;
				GUI.Box(new Rect(0, heightOffset, rect.width, evaluationIcon.margin.top), string.Empty, evaluationIconSpacingStyle);
				heightOffset += evaluationIcon.margin.top;
				GUI.Label(new Rect(0, heightOffset, rect.width, evaluationIcon.fixedHeight), textureEvaluate, evaluationIcon);
				heightOffset += (int)evaluationIcon.fixedHeight;
				GUI.Box(new Rect(0, heightOffset, rect.width, evaluationIcon.margin.bottom), string.Empty, evaluationIconSpacingStyle);
				heightOffset += evaluationIcon.margin.bottom;
			}
			float evaluationLabelFixedHeight = evaluationLabel.fixedHeight;
			evaluationLabel.fixedHeight = 0;
			float evaluationLabelHeight = evaluationLabel.CalcHeight(new GUIContent(evaluationTexts[evaluationIndex]), rect.width) + evaluationLabel.padding.vertical;
			GUI.Label(new Rect(0, heightOffset, rect.width, evaluationLabelHeight), evaluationTexts[evaluationIndex], evaluationLabel);
			heightOffset += (int)evaluationLabelHeight;
			evaluationLabel.fixedHeight = evaluationLabelFixedHeight;
			GUI.Box(new Rect(0, heightOffset, rect.width, separator.fixedHeight), string.Empty, separator);
			heightOffset += (int)separator.fixedHeight;
			// The restart button starts the next round through k.textGame.
			if (GUI.Button(new Rect(0, heightOffset, rect.width, restartButtonStyle.fixedHeight), restartButtonText, restartButtonStyle)) k.textGame.PlayNext();
		}
		else {
			Rect buttonRect = default(Rect);
			switch (mode) {
				case TextGameWindowMode.Compact:
					if (selectedButton != null) {
						button = selectedButton;
						int buttonIndex = -1;
						j = 0;
						for (; j < buttons.Length; j++)
							if (RuntimeServices.EqualityOperator(buttons[j], button)) {
								buttonIndex = j;
								break;
							}
						button.rect = new Rect(0, 0, rect.width, button.height);
						// Converts the GUI rect to screen space with a bottom-left origin so it
						// can be tested against Input.mousePosition: y = Screen.height - (window y
						// + height + content y + rect y).
						buttonRect = new Rect(windowRect.x + button.rect.x, Screen.height - (windowRect.y + button.rect.height + contentRect.y + button.rect.y), button.rect.width, button.rect.height);
						if (buttonRect.Contains(Input.mousePosition)) {
							if (Event.current.type == EventType.MouseDown && !button.dragged) {
								// Grab offset: x is measured from the button's left edge and y
								// from its top edge, negative below the top. Example: a mouse at
								// (120, 500) over a button at screen (100, 480) with height 40
								// gives (20, -20). OnGUI uses this offset to keep the grab point
								// under the cursor.
								button.dragPosition = new Vector2(Input.mousePosition.x - buttonRect.x, Input.mousePosition.y - buttonRect.y - buttonRect.height);
								button.dragged = true;
								draggedButtonIndex = buttonIndex;
							}
							if (Event.current.type == EventType.MouseUp) {
								button.dragPosition = Vector2.zero;
								button.dragged = false;
								draggedButtonIndex = -1;
							}
							pointedButtonIndex = buttonIndex;
						}
						// Compact mode only starts drags here and never calls DoButtonClick. A
						// drag over the grabbed button reselects it.
						style = GetButtonStyle(selectedButton.state);
						fixedHeight = (int)style.fixedHeight;
						style.fixedHeight = 0;
						GUI.Label(button.rect, selectedButton.GetText(), style);
						if (buttonRect.Contains(Input.mousePosition) && Event.current.type == EventType.MouseDrag && draggedButtonIndex == buttonIndex) SelectButton(button);
						style.fixedHeight = fixedHeight;
					}
					break;
				case TextGameWindowMode.Full:
					j = 0;
					for (; j < buttons.Length; j++) {
						button = buttons[j];
						button.rect = new Rect(0, heightOffset, rect.width, button.height);
						buttonRect = new Rect(windowRect.x + button.rect.x, Screen.height - (windowRect.y + button.rect.height + contentRect.y + button.rect.y), button.rect.width, button.rect.height);
						if (buttonRect.Contains(Input.mousePosition)) {
							if (Event.current.type == EventType.MouseDown && !button.dragged) {
								button.dragPosition = new Vector2(Input.mousePosition.x - buttonRect.x, Input.mousePosition.y - buttonRect.y - buttonRect.height);
								button.dragged = true;
								draggedButtonIndex = j;
							}
							if (Event.current.type == EventType.MouseUp) {
								button.dragPosition = Vector2.zero;
								button.dragged = false;
								draggedButtonIndex = -1;
							}
							pointedButtonIndex = j;
						}
						// fixedHeight is cleared while drawing so the label takes the measured
						// height, and restored afterwards.
						style = GetButtonStyle(button.state);
						fixedHeight = (int)style.fixedHeight;
						style.fixedHeight = 0;
						GUI.Label(button.rect, button.GetText(), style);
						if (buttonRect.Contains(Input.mousePosition)) {
							// MouseDown both records the drag and clicks, so a press on a button
							// acts on it immediately.
							if (Event.current.type == EventType.MouseDown) DoButtonClick(button);
							if (Event.current.type == EventType.MouseDrag && draggedButtonIndex == j) SelectButton(button);
						}
						heightOffset += button.height;
						style.fixedHeight = fixedHeight;
						// Separators go only between buttons, matching the count used in
						// CalcWindowHeight.
						if (j < buttons.Length - 1) {
							GUI.Box(new Rect(0, heightOffset, rect.width, separator.fixedHeight), string.Empty, separator);
							heightOffset += (int)separator.fixedHeight;
						}
					}
					break;
			}
		}
	}
	/// <summary>
	/// Shows current/max question, correct and wrong counts with their icons. In RTL the label
	/// comes before each icon, and numbers go through TextToRTL when k.data is set.
	/// </summary>
	protected override void Footer(Rect rect, bool isRTL, Event @event) {
		base.Footer(rect, isRTL, @event);
		GUIStyle labelStyle = GUI.skin.GetStyle("Quiz Game Score Label");
		GUILayout.BeginArea(rect);
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		if (isRTL) {
			GUILayout.FlexibleSpace();
			GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, k.data == null ? (object)currentQuestion : kConverter.TextToRTL(RuntimeServices.op_Addition(string.Empty, currentQuestion))), "/"), k.data == null ? (object)maxQuestion : kConverter.TextToRTL(RuntimeServices.op_Addition(string.Empty, maxQuestion))), labelStyle);
			GUILayout.Box(string.Empty, "Quiz Game Score Icon All");
			GUILayout.FlexibleSpace();
			GUILayout.Label(RuntimeServices.op_Addition(string.Empty, k.data == null ? (object)scoreCorrect : kConverter.TextToRTL(RuntimeServices.op_Addition(string.Empty, scoreCorrect))), labelStyle);
			GUILayout.Box(string.Empty, "Quiz Game Score Icon Correct");
			GUILayout.FlexibleSpace();
			GUILayout.Label(RuntimeServices.op_Addition(string.Empty, k.data == null ? (object)scoreWrong : kConverter.TextToRTL(RuntimeServices.op_Addition(string.Empty, scoreWrong))), labelStyle);
			GUILayout.Box(string.Empty, "Quiz Game Score Icon Wrong");
			GUILayout.FlexibleSpace();
		}
		else {
			GUILayout.FlexibleSpace();
			GUILayout.Box(string.Empty, "Quiz Game Score Icon All");
			GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, currentQuestion), "/"), maxQuestion), labelStyle);
			GUILayout.FlexibleSpace();
			GUILayout.Box(string.Empty, "Quiz Game Score Icon Correct");
			GUILayout.Label(RuntimeServices.op_Addition(string.Empty, scoreCorrect), labelStyle);
			GUILayout.FlexibleSpace();
			GUILayout.Box(string.Empty, "Quiz Game Score Icon Wrong");
			GUILayout.Label(RuntimeServices.op_Addition(string.Empty, scoreWrong), labelStyle);
			GUILayout.FlexibleSpace();
		}
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
	/// <summary>
	/// Rounds the correct share up to a whole percent and returns 0 when nothing has been answered.
	/// Example: 2 correct and 1 wrong give 33.33*2 = 66.67, rounded up to 67. The clamp stops float
	/// error from producing more than 100.
	/// </summary>
	protected override int GetScorePercent(int _scoreCorrect, int _scoreWrong) {
		int scorePercent = 0;
		if (_scoreCorrect + _scoreWrong > 0) scorePercent = (int)Mathf.Ceil(100f / (_scoreCorrect + _scoreWrong) * _scoreCorrect);
		else scorePercent = 0;
		if (scorePercent > 100) scorePercent = 100;
		return scorePercent;
	}
	/// <summary>
	/// Returns null for a null or empty array.
	/// </summary>
	protected override Texture2D GetRandomTexture(Texture2D[] fromArray) {
		Texture2D texture = null;
		if (fromArray != null && fromArray.Length > 0) texture = fromArray[UnityEngine.Random.Range(0, fromArray.Length)];
		return texture;
	}
	protected override void SetTexture(Texture2D texture) {
		textureEvaluate = texture;
	}
	/// <summary>
	/// Reapplying the mode redoes the Compact auto-selection and invalidates heights. Help is
	/// turned on and non-game items are made visible.
	/// </summary>
	public override void OnEnable() {
		SetMode(mode);
		helpButtonState = true;
		kService.textGame.SetNongameItemsVisible(helpButtonState);
	}
	/// <summary>
	/// Every disable returns the window to Full mode with no buttons and zeroed scores.
	/// </summary>
	public override void OnDisable() {
		ResetWindow();
		mode = TextGameWindowMode.Full;
		lastMode = TextGameWindowMode.Full;
		base.OnDisable();
	}
	public override void OnSkinChanged() {
		helpEnabledTexture = k.skinManager.LoadTextureFromSkin("GUI Text Game Help Button Enabled");
		helpDisabledTexture = k.skinManager.LoadTextureFromSkin("GUI Text Game Help Button Disabled");
	}
	/// <summary>
	/// Axis-aligned overlap test on edges truncated to int, where rects that only touch still count
	/// as intersecting. Example: x 0–10 and x 10–20 overlap, while x 0–10 and x 11–20 do not.
	/// </summary>
	public override bool Intersecting(Rect rect1, Rect rect2) {
		int r1MinX = (int)rect1.x;
		int r1MaxX = (int)(rect1.x + rect1.width);
		int r1MinY = (int)rect1.y;
		int r1MaxY = (int)(rect1.y + rect1.height);
		int r2MinX = (int)rect2.x;
		int r2MaxX = (int)(rect2.x + rect2.width);
		int r2MinY = (int)rect2.y;
		int r2MaxY = (int)(rect2.y + rect2.height);
		bool noIntersect = r2MinX > r1MaxX;
		if (!(r2MinX > r1MaxX)) noIntersect = r2MaxX < r1MinX;
		if (!noIntersect) noIntersect = r2MinY > r1MaxY;
		if (!noIntersect) noIntersect = r2MaxY < r1MinY;
		return !noIntersect;
	}
	/// <summary>
	/// Draws the grabbed button under the cursor. On MouseUp it drops the button onto the nearest
	/// scene item whose screen point falls inside the dragged label.
	/// </summary>
	public override void OnGUI() {
		base.OnGUI();
		int i = 0;
		TextGameButton draggedButton = null;
		if (draggedButtonIndex > -1 && draggedButtonIndex < buttons.Length) draggedButton = buttons[draggedButtonIndex];
		Rect rect = default(Rect);
		GUIStyle style;
		TextGameItem[] items;
		float[] distances;
		Vector2[] screenPositions;
		Vector3 position;
		kText2D text2D;
		kText3D text3D;
		Vector2 screenPos;
		Rect screenRect;
		float minDistance;
		int itemIndex;
		if (draggedButton != null) {
			style = GetButtonStyle(draggedButton.state);
			// Removes the grab offset recorded in Content and converts the mouse position to GUI
			// coordinates with a top-left origin.
			rect = new Rect(Input.mousePosition.x - draggedButton.dragPosition.x, Screen.height - Input.mousePosition.y + draggedButton.dragPosition.y, draggedButton.rect.width, draggedButton.rect.height);
			GUI.Label(rect, draggedButton.GetText(), style);
		}
		if (Event.current.type == EventType.MouseUp) {
			if (draggedButton != null) {
				items = k.textGame.GetAvailableItems();
				distances = new float[items.Length];
				screenPositions = new Vector2[items.Length];
				for (i = 0; i < items.Length; i++) {
					position = default(Vector3);
					text2D = null;
					text3D = null;
					if (items[i].IsText2D()) {
						text2D = items[i].AsText2D();
						position = text2D.transform.position;
					}
					if (items[i].IsText3D()) {
						text3D = items[i].AsText3D();
						position = text3D.transform.position;
					}
					// Items at the world origin are treated as having no position and are skipped.
					if (position != Vector3.zero) {
						screenPos = k.cameraManager.GetCurrentCamera().GetComponent<Camera>().WorldToScreenPoint(position);
						// A 1x1 rect at the item's screen point in GUI coordinates, so the overlap
						// test works as a point-in-rect check.
						screenRect = new Rect(screenPos.x, Screen.height - screenPos.y, 1, 1);
						if (Intersecting(rect, screenRect)) {
							distances[i] = Vector2.Distance(rect.center, screenRect.center);
							screenPositions[i] = screenPos;
						}
					}
				}
				minDistance = Mathf.Infinity;
				itemIndex = -1;
				for (i = 0; i < items.Length; i++) {
					// A distance of 0 marks items that were skipped or did not intersect, so an
					// item exactly at the label centre is ignored too. The closest remaining item
					// wins.
					if (distances[i] <= 0) continue;
					if (distances[i] >= minDistance) continue;
					minDistance = distances[i];
					itemIndex = i;
				}
				// The drop is handled as a click at that item's screen position.
				if (itemIndex > -1) k.textManager.DoClick(screenPositions[itemIndex]);
			}
			// Every MouseUp ends any drag and clears grab state on all buttons, whether or not
			// anything was dropped.
			draggedButtonIndex = -1;
			for (i = 0; i < buttons.Length; i++) {
				buttons[i].dragged = false;
				buttons[i].dragPosition = Vector2.zero;
			}
		}
	}
	public override void Main() {
	}
}
