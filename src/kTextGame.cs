using System;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class TextGameItem {
	public string text;
	public Component textComponent;
	public bool used;
	public bool done;

	public TextGameItem() {
		text = string.Empty;
	}

	/// <summary>
	/// Determines whether textComponent is text2d.
	/// </summary>
	/// <returns><c>true</c> if is text2d; otherwise, <c>false</c>.</returns>
	public virtual bool IsText2D() {
		return kService.textManager.IsText2D(textComponent);
	}

	/// <summary>
	/// Determines whether textComponent is text3d.
	/// </summary>
	/// <returns><c>true</c> if is text3d; otherwise, <c>false</c>.</returns>
	public virtual bool IsText3D() {
		return kService.textManager.IsText3D(textComponent);
	}

	/// <summary>
	/// Converts textComponent to kText2D.
	/// </summary>
	/// <returns>The text2d.</returns>
	public virtual kText2D AsText2D() {
		return IsText2D() ? textComponent as kText2D : null;
	}

	/// <summary>
	/// Converts textComponent to kText3D.
	/// </summary>
	/// <returns>The text3d.</returns>
	public virtual kText3D AsText3D() {
		return IsText3D() ? textComponent as kText3D : null;
	}

	/// <summary>
	/// Determines whether textComponent is not selected.
	/// </summary>
	/// <returns><c>true</c> if is not selected; otherwise, <c>false</c>.</returns>
	public virtual bool IsSelected() {
		bool b = false;
		if ( IsText2D() ) b = AsText2D().GetSelectedState() == TextSelectedState.Normal;
		else if ( IsText3D() ) b = AsText3D().GetSelectedState() == TextSelectedState.Normal;
		return b;
	}

	/// <summary>
	/// Determines whether textComponent is wrong.
	/// </summary>
	/// <returns><c>true</c> if is wrong; otherwise, <c>false</c>.</returns>
	public virtual bool IsWrong() {
		bool b = false;
		if ( IsText2D() ) b = AsText2D().GetSelectedState() == TextSelectedState.Wrong;
		else if ( IsText3D() ) b = AsText3D().GetSelectedState() == TextSelectedState.Wrong;
		return b;
	}
}

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/TextGame")]
public class kTextGame : kAsset {
	[HideInInspector] public bool isPlaying;
	public int maxQuestion;

	private TextGameItem[] availableItems;
	private TextGameItem[] gameItems;
	private TextGameItem selectedItem;

	private int scoreCorrect;
	private int scoreWrong;
	private int realMaxQuestion;
	private int currentQuestion;
	private GameObject playNextHandler;

	// constructor
	public kTextGame() {
		maxQuestion = kConstants.TEXTGAME_MAXQUESTION;
		availableItems = new TextGameItem[0];
		gameItems = new TextGameItem[0];
	}

	/// <summary>
	/// Call this to start a new game.
	/// </summary>
	public override void Play() {
		// ResetData must run before collecting so that hiding and showing only touch items of this
		// game.
		k.control.SetTexts(true);
		ResetData();
		ResetScores();
		SetSelectedItem(null);
		kService.textManager.ClearSelected();

		availableItems = CollectAvailableItems();
		// With no usable labels the game does not start and isPlaying stays false.
		if ( availableItems.Length == 0 ) {
			RenderSharp.Debug.LogWarning(kLogMessages.WRN_TEXTGAME_NO_GAME_ITEMS);
			return;
		}
		
		HideAvailableItemsText();
		gameItems = GetRandomItems(maxQuestion);
		// ResetScores sets realMaxQuestion to maxQuestion, so it only needs lowering when fewer
		// items could be drawn.
		if ( gameItems.Length < maxQuestion ) realMaxQuestion = gameItems.Length;

		ShowScores();
		ShowWindow();
		isPlaying = true;
	}

	/// <summary>
	/// Can the interactive text animation play?
	/// </summary>
	public override bool CanPlay() {
		return CollectAvailableItems().Length > 0;
	}

	/// <summary>
	/// Works just like the kTextGame.PLay, however, this functions gets called by Unity SendMessage function. In this
	/// case there is no any parameter.
	/// </summary>
	public override void PlayNext() {
		PlayNext(false);
	}

	/// <summary>
	/// Sets the object that handles the play next requests.
	/// </summary>
	/// <param name="_playNextHandler">_play next handler.</param>
	public override void SetPlayNextHandler(GameObject _playNextHandler) {
		playNextHandler = _playNextHandler;
	}

	/// <summary>
	/// Starts the next round with the current items. If a play next handler is set and ignoreHandler is false,
	/// the handler gets the request instead.
	/// </summary>
	public override void PlayNext(bool ignoreHandler) {
		if ( playNextHandler != null && !ignoreHandler ) {
			// The handler decides what a new round means; passing true on its own call back avoids
			// sending the request to itself again.
			playNextHandler.SendMessage("HandlePlayNext", new object[0]);
			return;
		}

		k.control.SetTexts(true);
		ResetScores();
		SetSelectedItem(null);
		kService.textManager.ClearSelected();
		// Labels are hidden and all items made visible again so that items hidden by
		// SetNongameItemsVisible return for the new round.
		HideAvailableItemsText();
		ShowAvailableItems();
		gameItems = GetRandomItems(maxQuestion);
		if ( gameItems.Length < maxQuestion ) realMaxQuestion = gameItems.Length;
		
		ShowScores();
		ShowWindow();
		isPlaying = true;
	}

	/// <summary>
	/// Call this to stop the text game.
	/// </summary>
	public override void Stop(bool hideImmediate) {
		SetSelectedItem(null);
		kService.textManager.ClearSelected();
		// Texts are shown before ResetData empties availableItems, otherwise they would stay
		// hidden.
		HideWindow(hideImmediate);
		ShowAvailableItems();
		ShowAvailableItemsText();
		ResetData();
		ResetScores();
		isPlaying = false;
	}

	/// <summary>
	/// Call this to stop the text game.
	/// </summary>
	public override void Stop() {
		Stop(false);
	}

	/// <summary>
	/// Useful if you want to hide all available items except the game items.
	/// </summary>
	/// <param name="_state"><c>true</c> if the not game items visible, otherwise <c>false</c>.</param>
	public override void SetNongameItemsVisible(bool _state) {
		// Outside a game gameItems is empty, so every item would count as a non-game item.
		if ( isPlaying ) {
			if ( _state ) ShowNongameItems();
			else HideNongameItems();
		}
	}

	/// <summary>
	/// Sets the selected item.
	/// </summary>
	/// <param name="item">The selected item.</param>
	public override void SetSelectedItem(TextGameItem item) {
		selectedItem = item;
	}

	/// <summary>
	/// Gets the selected item.
	/// </summary>
	public override TextGameItem GetSelectedItem() {
		return selectedItem;
	}

	/// <summary>
	/// Does the selected item equal null?
	/// </summary>
	public override bool HasSelectedItem() {
		return selectedItem != null;
	}

	/// <summary>
	/// Call this if answer is correct.
	/// </summary>
	public override void DoCorrect() {
		scoreCorrect++;
		currentQuestion++;
		ShowScores();

		// Each correct answer removes its button, so no buttons left means every question is
		// answered and the grade is shown.
		if( kService.textGameWindow.GetButtonsCount() == 0 ) {
			kService.textGameWindow.SetEvaluationIndex(GetScoreEvaluation());
			kService.textGameWindow.SetEvaluation(true);
			ShowAvailableItemsText();
			isPlaying = false;
		}
		else kService.textGameWindow.DoNext();
	}

	/// <summary>
	/// Call this if answer is wrong.
	/// </summary>
	public override void DoWrong() {
		scoreWrong++;
		ShowScores();
	}

	private void ResetScores() {
		scoreCorrect = 0;
		scoreWrong = 0;
		currentQuestion = 0;
		realMaxQuestion = maxQuestion;
	}

	private void ResetData() {
		availableItems = new TextGameItem[0];
		gameItems = new TextGameItem[0];
	}

	private TextGameItem[] CollectAvailableItems() {
		TextGameItem[] list = new TextGameItem[0];
		TextGameItem item = null;
		string text;
		kCameraControl cc = k.cameraManager.GetCurrentCamera();

		foreach ( kText2D o in k.textManager.text2Ds ) {
			// Right-to-left data uses the raw text so it matches the button text compared later.
			text = !k.data.IsRightToLeft() ? o.GetText() : o.GetRawText();
			// Inactive objects still count if the current camera renders their layer; hidden,
			// excluded, empty and placeholder texts are left out.
			if ( ( o.gameObject.activeInHierarchy || ( cc && kUtils.IsLayerInLayerMask(o.gameObject.layer, cc.GetComponent<Camera>().cullingMask) ) )
				 && o.visible && ( o.excludedFrom != TextModeExclusion.GameOnly ) && ( o.excludedFrom != TextModeExclusion.AllModes ) && !kUtils.StringEmpty(text) && (text != kConstants.STRING_TRIPLE_DOTS) ) {
				item = new TextGameItem();
				item.text = kUtils.RemoveNewlines(text);
				item.textComponent = o;
				list = list.Concat(new TextGameItem[] {item}).ToArray();
			}
		}

		foreach ( kText3D o in k.textManager.text3Ds ) {
			text = !k.data.IsRightToLeft() ? o.GetText() : o.GetRawText();
			if ( ( o.gameObject.activeInHierarchy || ( cc && kUtils.IsLayerInLayerMask(o.gameObject.layer, cc.GetComponent<Camera>().cullingMask) ) )
				 && o.visible && ( o.excludedFrom != TextModeExclusion.GameOnly ) && ( o.excludedFrom != TextModeExclusion.AllModes ) && !kUtils.StringEmpty(text) && (text != kConstants.STRING_TRIPLE_DOTS) ) {
				item = new TextGameItem();
				item.text = kUtils.RemoveNewlines(text);
				item.textComponent = o;
				list = list.Concat(new TextGameItem[] {item}).ToArray();
			}
		}

		return list;
	}

	/// <summary>
	/// Gets the available items of the game. These items can be displayed in a table which appears automatically.
	/// </summary>
	public override TextGameItem[] GetAvailableItems() {
		return availableItems;
	}

	private TextGameItem[] GetRandomItems(int count) {
		// Caps the retries for one draw; if no fresh distinct text turns up in 300 tries the slot
		// is dropped and fewer items are returned.
		int max = 300;
		TextGameItem[] items = new TextGameItem[0];
		TextGameItem item;
		int randomIndex;
		int i = 0;

		ResetAvailableItems();
		// Drawing more than exist could never finish with distinct texts.
		if ( count > availableItems.Length ) count = availableItems.Length;

		for ( int n = 0; n < count; n++ ) {
			if ( AreAllAvailableItemsUsed() ) ResetAvailableItems();

			randomIndex = Random.Range(0, availableItems.Length);
			item = availableItems[randomIndex];

			i = 0;
			// Duplicate texts are refused, so two labels with the same wording give one question.
			while ( ( item.used || IsStringInItems(item.text, items) || kUtils.StringEmpty(item.text) || ( item.text == kConstants.STRING_TRIPLE_DOTS ) ) && ( i < max ) ) {
				randomIndex = Random.Range(0, availableItems.Length);
				item = availableItems[randomIndex];
				i++;
			}

			if ( i < max ) {
				item.used = true;
				item.done = false;
				items = items.Concat(new TextGameItem[] {item}).ToArray();
			}
		}

		// Labels sharing a drawn text are also marked used, so they are not drawn apart from it.
		for ( int j = 0; j < availableItems.Length; j++ ) {
			if ( IsStringInItems(availableItems[j].text, items) && !availableItems[j].used ) {
				availableItems[j].used = true;
				availableItems[j].done = false;
			}
		}
		return items;
	}

	private bool IsStringInItems(string s, TextGameItem[] items) {
		bool b = false;

		if ( items != null ) {
			foreach ( TextGameItem o in items ) {
				if ( kUtils.StringsEqual(s, o.text, true) ) {
					b = true;
					break;
				}
			}
		}

		return b;
	}

	private bool AreAllAvailableItemsUsed() {
		bool b = true;
		foreach ( TextGameItem o in availableItems ) {
			if ( !o.used ) {
				b = false;
				break;
			}
		}
		return b;
	}

	private void ResetAvailableItems() {
		foreach ( TextGameItem o in availableItems ) {
			o.used = false;
			o.done = false;
		}
	}

	private void ShowAvailableItemsText() {
		foreach ( TextGameItem o in availableItems ) {
			if ( o.IsText2D() && o.AsText2D().visible ) o.AsText2D().SetHiddenState(TextHiddenState.Visible);
			else if ( o.IsText3D() && o.AsText3D().visible ) {
				o.AsText3D().SetHiddenState(TextHiddenState.Visible);
				o.AsText3D().UpdateCollider();
			}
		}
	}

	private void HideAvailableItemsText() {
		foreach ( TextGameItem o in availableItems ) {
			if ( o.IsText2D() ) o.AsText2D().SetHiddenState(TextHiddenState.Hidden);
			else if ( o.IsText3D() ) {
				o.AsText3D().SetHiddenState(TextHiddenState.Hidden);
				o.AsText3D().UpdateCollider();
			}
		}
	}

	private void HideNongameItems() {
		foreach ( TextGameItem o in availableItems ) {
			// An item belongs to the game if it is drawn or shares a drawn text, so same-text
			// labels stay visible.
			if ( !( gameItems.Contains(o) || IsStringInItems(o.text, gameItems) ) ) {
				if ( o.IsText2D() ) o.AsText2D().SetVisible(false, true);
				else if ( o.IsText3D() ) o.AsText3D().SetVisible(false, true);
				// A hidden label can no longer be clicked, so its selection is dropped.
				if ( selectedItem == o ) {
					SetSelectedItem(null);
					kService.textManager.ClearSelected();
				}
			}
		}
	}

	private void ShowNongameItems() {
		foreach ( TextGameItem o in availableItems ) {
			if ( !( gameItems.Contains(o) || IsStringInItems(o.text, gameItems) ) ) {
				if ( o.IsText2D() ) o.AsText2D().SetVisible(true, true);
				else if ( o.IsText3D() ) o.AsText3D().SetVisible(true, true);
			}
		}
	}

	private void ShowAvailableItems() {
		foreach ( TextGameItem o in availableItems ) {
			if ( o.IsText2D() ) o.AsText2D().SetVisible(true, true);
			else if ( o.IsText3D() ) o.AsText3D().SetVisible(true, true);
		}
	}

	private TextGameItem GetItem(kText2D text2D) {
		TextGameItem item = null;
		foreach ( TextGameItem o in availableItems ) {
			if ( o.IsText2D() && ( text2D == o.AsText2D() ) ) {
				item = o;
				break;
			}
		}
		return item;
	}

	private TextGameItem GetItem(kText3D text3D) {
		TextGameItem item = null;
		foreach ( TextGameItem o in availableItems ) {
			if ( o.IsText3D() && ( text3D == o.AsText3D() ) ) {
				item = o;
				break;
			}
		}
		return item;
	}

	private void ShowWindow() {
		kTextGameWindow w = kService.textGameWindow;
		w.ResetWindow();
		for ( int i = 0; i < gameItems.Length; i++ ) w.AddButton(gameItems[i]);
		w.SetEvaluation(false);
		// Reapplying the current mode makes the window lay out the buttons just added.
		w.SetMode(w.mode);
		// An enabled window does not get OnEnable again, so it is called by hand to refresh.
		if ( !w.enabled ) w.Show();
		else w.OnEnable();
	}

	private void HideWindow(bool immediate) {
		if ( immediate ) kService.textGameWindow.HideImmediate();
		else kService.textGameWindow.Hide();
	}

	private void ShowScores() {
		kService.textGameWindow.SetScores(scoreCorrect, scoreWrong, currentQuestion, realMaxQuestion);
	}

	/// <summary>
	/// Grade index 0 to 4 from the share of attempts that were right; for example 10 questions in
	/// 12 attempts gives 83, which is index 3.
	/// </summary>
	private int GetScoreEvaluation() {
		int i = 0;
		// Only called after a correct answer, so the attempt count is at least one.
		int p = (int)Mathf.Round(realMaxQuestion * 1f / (scoreCorrect + scoreWrong) * 100);
		if ( p > 83 ) i = 4; // 5
		else if ( p > 71 ) i = 3; // 4
		else if ( p > 62 ) i = 2; // 3
		else if ( p > 55 ) i = 1; // 2
		else i = 0; // 1
		return i;
	}

	/// <summary>
	/// Call this to check a button with item (when user selects a button). If the answer is correct, this function returns true.
	/// Usually you don't need this, this is automatically handled.
	/// </summary>
	public override bool DoCheckButtonWithItem() {
		bool b = false;

		if ( isPlaying ) {
			TextGameButton button = kService.textGameWindow.GetSelectedButton();
			if ( button != null && selectedItem != null && !selectedItem.done ) {
				if ( kUtils.StringsEqual(button.rawText, selectedItem.text, true) ) {
					selectedItem.done = true;
					if ( selectedItem.IsText2D() ) {
						selectedItem.AsText2D().SetHiddenState(TextHiddenState.Visible);
						selectedItem.AsText2D().SetSelectedState(TextSelectedState.Normal);
					}
					else if ( selectedItem.IsText3D() ) {
						selectedItem.AsText3D().SetHiddenState(TextHiddenState.Visible);
						selectedItem.AsText3D().SetSelectedState(TextSelectedState.Normal);
						selectedItem.AsText3D().UpdateCollider();
					}

					// Every label with the same text is revealed and marked done, since they share
					// one button.
					foreach ( TextGameItem o in availableItems ) {
						if ( kUtils.StringsEqual(o.text, selectedItem.text, true) ) {
							if ( o.IsText2D() ) o.AsText2D().SetHiddenState(TextHiddenState.Visible);
							else if ( o.IsText3D() ) {
								o.AsText3D().SetHiddenState(TextHiddenState.Visible);
								o.AsText3D().UpdateCollider();
							}
							o.done = true;
						}
					}

					kService.textGameWindow.UnselectButton(button);
					kService.textGameWindow.RemoveButton(button);
					SetSelectedItem(null);
					DoCorrect();
					b = true;
				}
				else {
					if ( selectedItem.IsText2D() ) selectedItem.AsText2D().SetSelectedState(TextSelectedState.Wrong);
					else if ( selectedItem.IsText3D() ) selectedItem.AsText3D().SetSelectedState(TextSelectedState.Wrong);
					// Only the button is marked wrong here, because the button was the last thing
					// chosen.
					button.SetState(TextGameButtonState.Wrong);
					DoWrong();
				}
			}
		}

		return b;
	}

	/// <summary>
	/// Call this to check an item with button (when user selects a text). If the answer is correct, this function returns true.
	/// Usually you don't need this, this is automatically handled.
	/// </summary>
	public override bool DoCheckItemWithButton() {
		bool b = false;

		// Checked only when a button is already chosen; a label click alone just keeps the
		// selection.
		if ( isPlaying && selectedItem != null && k.textGameWindow.HasSelectedButton() ) {
			TextGameButton button = k.textGameWindow.GetSelectedButton();
			if ( button != null && selectedItem != null && !selectedItem.done ) {
				if ( kUtils.StringsEqual(button.rawText, selectedItem.text, true) ) {
					selectedItem.done = true;
					if ( selectedItem.IsText2D() ) {
						selectedItem.AsText2D().SetHiddenState(TextHiddenState.Visible);
						selectedItem.AsText2D().SetSelectedState(TextSelectedState.Normal);
					}
					else if ( selectedItem.IsText3D() ) {
						selectedItem.AsText3D().SetHiddenState(TextHiddenState.Visible);
						selectedItem.AsText3D().SetSelectedState(TextSelectedState.Normal);
						selectedItem.AsText3D().UpdateCollider();
					}

					foreach ( TextGameItem o in availableItems ) {
						if ( kUtils.StringsEqual(o.text, selectedItem.text, true) ) {
							if ( o.IsText2D() ) o.AsText2D().SetHiddenState(TextHiddenState.Visible);
							else if ( o.IsText3D() ) {
								o.AsText3D().SetHiddenState(TextHiddenState.Visible);
								o.AsText3D().UpdateCollider();
							}
							o.done = true;
						}
					}

					k.textGameWindow.UnselectButton(button);
					k.textGameWindow.RemoveButton(button);
					SetSelectedItem(null);
					DoCorrect();
					b = true;
				}
				else {
					if ( selectedItem.IsText2D() ) selectedItem.AsText2D().SetSelectedState(TextSelectedState.Wrong);
					else if ( selectedItem.IsText3D() ) selectedItem.AsText3D().SetSelectedState(TextSelectedState.Wrong);
					DoWrong();
				}
			}
		}

		return b;
	}

	public override void OnText2DClick(object[] @params) {
		if ( !isPlaying ) return;
		kText2D text2D = @params[0] as kText2D;
		TextRegion region = (TextRegion)@params[1];

		TextGameItem item = GetItem(text2D);
		if ( item == null || (region != TextRegion.Text)) return;

		// The text manager has just selected (Normal) or unselected (None) the clicked label.
		if ( text2D.GetSelectedState() != TextSelectedState.None ) {
			SetSelectedItem(item);
			if ( kService.textGameWindow.HasSelectedButton() ) DoCheckItemWithButton();
		}
		else {
			// Clicking a selected label again unselects it and clears the pairing on both sides.
			kService.textGameWindow.UnselectButton();
			SetSelectedItem(null);
		}
	}

	public override void OnText3DClick(object[] @params) {
		if ( !isPlaying ) return;
		kText3D text3D = @params[0] as kText3D;
		TextRegion region = (TextRegion)@params[1];

		TextGameItem item = GetItem(text3D);
		if ( item == null || (region != TextRegion.Text)) return;

		if ( text3D.GetSelectedState() != TextSelectedState.None ) {
			SetSelectedItem(item);
			if ( kService.textGameWindow.HasSelectedButton() ) DoCheckItemWithButton();
		}
		else {
			kService.textGameWindow.UnselectButton();
			SetSelectedItem(null);
		}
	}

	public override void Main() {

	}
}
