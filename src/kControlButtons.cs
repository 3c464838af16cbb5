/*
 * Builds a static list of on-screen control buttons from the "controlButtons" object of
 * kData.dbinit and serves every lookup and state change on it. Initialize only snapshots the JSON
 * keys; Update then turns one key into a ControlButtonStruct per frame, and once all keys are used
 * it sorts by order, applies language texts and calls EndInitialization. Later calls find buttons
 * by id (top-level entries first, then their popups) and change text, visibility or pressed state;
 * changes to text or visibility rebuild layout through k.controlBar. Non-toggle buttons are
 * mutually exclusive, with one current button, while toggle buttons keep their own state.
 * ControlIconStruct separately holds one icon's id, style, order and flags, maps style names to
 * enum values and loads its two textures from the active skin.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using LitJson;
using RenderSharp;

using Boo.Lang.Runtime;

using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ControlButtons")]
public class kControlButtons : kGUIBase {
    /// <summary>
    /// Shared by every instance. CreateButtonsArray empties it and UpdateButtonsArrayInit grows it
    /// one entry per frame, so it is partial and unsorted until InitInProgress returns false.
    /// </summary>
    [NonSerialized]
    public static ControlButtonStruct[] buttons = new ControlButtonStruct[0];
    public string fallbackControlButton;
    public  bool activateFallbackControlButton;
    public  bool activateFallbackToggleButton;
    /// <summary>
    /// The one non-toggle button shown as pressed. SetCurrentButton sets it and ResetStates clears
    /// it.
    /// </summary>
    ControlButtonStruct currentButton;
    GameObject templateManagerObject;
    
    /// <summary>
    /// Three-way comparison by order for kUtils.SelectionSort: orders 3 and 5 give -1, 5 and 3 give
    /// 1, and equal orders give 0.
    /// </summary>
    Func<object, object, int> CompareButtonOrders;     
    /// <summary>
    /// Incremental build state. It holds the JSON object, a snapshot of its keys, the next key to
    /// convert, and a flag that stays true until the last key is done.
    /// </summary>
    public  JsonData controlButtonsJsonData;
    public  string[] controlButtonsJsonDataKeys;
    public  int controlButtonsJsonDataKeyIndex;
    public  bool controlButtonsInitInProgress;
    
    /// <summary>
    /// Both fallback behaviours start enabled and no fallback button id is set.
    /// </summary>
    public kControlButtons() {
        fallbackControlButton = string.Empty;
        activateFallbackControlButton = true;
        activateFallbackToggleButton = true;
        CompareButtonOrders = (object item1, object item2) =>
            (item1 as ControlButtonStruct).order < (item2 as ControlButtonStruct).order ? -1
            : ((item1 as ControlButtonStruct).order > (item2 as ControlButtonStruct).order ? 1 : 0);
    }
     
    /// <summary>
    /// Runs the build only on the first initialization and only starts it here; the array is filled
    /// later in Update.
    /// </summary>
    public override void Initialize() {
        base.Initialize();
        if (!initialized) {
            CreateButtonsArray();
        }
    }
    
     
    /// <summary>
    /// If no object with this name exists, Update ignores the keyboard shortcuts.
    /// </summary>
    public override void Awake() {
        templateManagerObject = GameObject.Find("templateManager");
    }
    
     
    /// <summary>
    /// Init advances first on every frame. The i-th entry of CAMERA_KEYS clicks buttons[i] when
    /// that index exists and the button is visible; for example, the third key clicks buttons[2].
    /// Until the final sort, the index follows JSON key order.
    /// </summary>
    public override void Update() {
        UpdateButtonsArrayInit();
        if (!k.testMode.enabled && templateManagerObject != null) {
            for(int i = 0; i < kConstants.CAMERA_KEYS.Length; i++) {
                if (Input.GetKeyDown(kConstants.CAMERA_KEYS[i])) {
                    if (i < buttons.Length && buttons[i].visible)
                        templateManagerObject.SendMessage("ButtonClick", buttons[i].id);
                }
            }
        }
    }
    
     
    /// <summary>
    /// Linear search that returns the first match or null. Each top-level button's popups are
    /// checked before the next top-level button, so a popup of an earlier button wins over a later
    /// top-level button with the same id.
    /// </summary>
    public override ControlButtonStruct GetButton(string id) {
        ControlButtonStruct result = null;
        bool found = false;
        foreach (ControlButtonStruct cbs in buttons) {
            if (kUtils.StringsEqual(id, cbs.id, true)) {
                result = cbs;
                found = true;
            }
            // Popups are searched only when this top-level id did not match.
            if (!found) {
                if (cbs.hasPopupButtons) {
                    foreach(ControlButtonStruct popup in cbs.popupButtons) {
                        if (kUtils.StringsEqual(id, popup.id, true)) {
                            result = popup;
                            found = true;
                            break;
                        }
                    }
                }
            }
            if (found) {
                break;
            }
        }
        return result;
    }
    
     
    /// <summary>
    /// Searches the raw JSON with the same order as GetButton: the key under "controlButtons", then
    /// the keys under each entry's "popupButtons". It returns null when nothing matches or the
    /// "controlButtons" key is missing. Any exception during enumeration is swallowed, and whatever
    /// was found by then is returned.
    /// </summary>
    public override JsonData GetButtonData(JsonData jsonData, string id) {
        JsonData result = null;
        bool found = false;
        if (kJson.JsonContainsKey(jsonData, "controlButtons")) {
            try {
                foreach (KeyValuePair<string,JsonData> buttonPair in jsonData["controlButtons"]) {
                    JsonData buttonData = buttonPair.Value;
                    string buttonId = buttonPair.Key;
                    if (kUtils.StringsEqual(id, buttonId, true)) {
                        result = buttonData;
                        found = true;
                    }
                    if (!found) {
                        if (kJson.JsonContainsKey(buttonData, "popupButtons")) {
                            foreach (KeyValuePair<string,JsonData> popupPair in buttonData["popupButtons"]) {
                                JsonData popupData = popupPair.Value;
                                string popupId = popupPair.Key;
                                if (kUtils.StringsEqual(id, popupId, true)) {
                                    result = popupData;
                                    found = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (found) {
                        break;
                    }
                }
            } catch (Exception ) {}
        }
        return result;
    }
    
     
    /// <summary>
    /// The button comes from the built array, not from jsonData, so ids that are not loaded yet
    /// give an empty result. It also returns empty when infoId is blank, "infos" is absent, no key
    /// matches, or reading "text" throws.
    /// </summary>
    public override string GetButtonInfo(JsonData jsonData, string id) {
        string result = string.Empty;
        ControlButtonStruct cb = this.GetButton(id);
        if (cb != null) {
            if (!kUtils.StringEmpty(cb.infoId)) {
                if (kJson.JsonContainsKey(jsonData, "infos")) {
                    try {
                        foreach (KeyValuePair<string,JsonData> infoPair in jsonData["infos"]) {
                            JsonData infoData = infoPair.Value;
                            string infoKey = infoPair.Key;
                            // The info entry is looked up by the button's infoId.
                            if (kUtils.StringsEqual(cb.infoId, infoKey, true)) {
                                result = kJson.JsonToString(infoData["text"]);
                                break;
                            }
                        }
                    } catch (Exception ) {}
                }
            }
        }
        return result;
    }
    
     
    /// <summary>
    /// UpdateRects runs after the change so the bar is laid out again with the new text.
    /// </summary>
    public override void SetText(string id, string text) {
        ControlButtonStruct cbs = GetButton(id);
        if (cbs != null) {
            cbs.SetText(text);
            UpdateRects();
        }
    }
    
     
    /// <summary>
    /// Entries for which IsButton is false always give an empty string.
    /// </summary>
    public virtual string GetText(string id) {
        string result = string.Empty;
        ControlButtonStruct cbs = GetButton(id);
        if (cbs != null && cbs.IsButton())
            result = cbs.text;
        return result;
    }
    
     
    /// <summary>
    /// UpdateRects also re-runs HideLastSeparator, so hiding the last button can hide a separator
    /// that was before it.
    /// </summary>
    public override void SetVisible(string id, bool visible) {
        ControlButtonStruct cbs = GetButton(id);
        if (cbs != null) {
            cbs.SetVisible(visible);
            UpdateRects();
        }
    }
    
     
    public override bool GetVisible(string id) {
        bool result = false;
        ControlButtonStruct cbs = GetButton(id);
        if (cbs != null)
            result = cbs.visible;
        return result;
    }
    
     
    /// <summary>
    /// Toggle buttons store the value directly. Non-toggle buttons go through SetCurrentButton, so
    /// true makes this one current and clears the others, while false clears every non-toggle
    /// state, even when a different button is current.
    /// </summary>
    public override void SetState(string id, bool state) {
        ControlButtonStruct cbs = GetButton(id);
        if (cbs != null) {
            if (cbs.toggle)
                cbs.SetState(state);
            else
                SetCurrentButton(state ? cbs : null);
        }
    }
    
     
    /// <summary>
    /// Unknown ids report false.
    /// </summary>
    public override bool GetState(string id) {
        bool result = false;
        ControlButtonStruct cbs = GetButton(id);
        if (cbs != null)
            result = cbs.state;
        return result;
    }
    
     
    /// <summary>
    /// Toggle buttons, top-level and popup, keep their state; only non-toggle states and the
    /// current button are cleared.
    /// </summary>
    public override void ResetStates() {
        foreach (ControlButtonStruct cbs in buttons) {
            if (!cbs.toggle)
                cbs.SetState(false);
            if (cbs.hasPopupButtons) {
                foreach (ControlButtonStruct popup in cbs.popupButtons) {
                    if (!popup.toggle)
                        popup.SetState(false);
                }
            }
        }
        currentButton = null;
    }
    
     
    /// <summary>
    /// Always resets first, so null, a toggle, or a non-button entry leaves nothing current. A
    /// valid button also publishes its id to kGlobals.currentButtonId and tells the control bar to
    /// move its marker.
    /// </summary>
    public override void SetCurrentButton(ControlButtonStruct button) {
        ResetStates();
        if (button != null && button.IsButton() && !button.toggle) {
            button.SetState(true);
            currentButton = button;
            kGlobals.currentButtonId = button.id;
            k.controlBar.MoveCurrentButton();
        }
    }
    
     
    public override ControlButtonStruct GetCurrentButton() {
        return currentButton;
    }
    
     
    /// <summary>
    /// For each top-level button, the language dbinit overrides the base dbinit. Type changes only
    /// when the language gives a non-empty "type", and style is always passed the language data,
    /// even when it is null. Visibility comes from the language "visible" key; if that is missing,
    /// base data is used, but only for non-toggle QuizGame, NarrAnim or Narration buttons or for
    /// forceHidden ones.
    /// </summary>
    public override void UpdateTexts() {
        foreach (ControlButtonStruct cbs in buttons) {
            JsonData langData = GetButtonData(kData.language.dbinit, cbs.id);
            JsonData baseData = GetButtonData(kData.dbinit, cbs.id);
            if (langData != null) {
                if (kJson.JsonContainsKey(langData, "type")) {
                    if ((kJson.JsonToString(langData["type"]) != String.Empty))
                        cbs.UpdateType(langData);
                }
            }
            cbs.UpdateStyle(langData);
            if (langData != null && kJson.JsonContainsKey(langData, "visible")) {
                cbs.UpdateVisible(langData, cbs.id);
            }
            else {
                if (!cbs.toggle) {
                    if (cbs.style == ControlButtonStyle.QuizGame
                        || cbs.style == ControlButtonStyle.NarrAnim
                        || cbs.style == ControlButtonStyle.Narration
                        || cbs.forceHidden) {
                        cbs.UpdateVisible(baseData, cbs.id);
                    }
                }
            }
            // Text priority is the service language entry named by serviceLangId, then the
            // language "text", then the triple-dots placeholder.
            if (!string.IsNullOrEmpty(cbs.serviceLangId) && kJson.JsonContainsKey(kData.language.service, cbs.serviceLangId)) {
                cbs.SetText(kJson.JsonToString(kJson.JsonGetData(kData.language.service, cbs.serviceLangId)));
            }
            else if (langData != null) {
                if (kJson.JsonContainsKey(langData, "text"))
                    cbs.SetText(kJson.JsonToString(langData["text"]));
                else
                    cbs.SetText(kConstants.STRING_TRIPLE_DOTS);
            }
            else {
                cbs.SetText(kConstants.STRING_TRIPLE_DOTS);
            }
            // Popups are filled only from language data, with no base-data fallback, and their
            // type, style and visibility are always reapplied.
            if (cbs.hasPopupButtons) {
                foreach (ControlButtonStruct popup in cbs.popupButtons) {
                    JsonData popupData = GetButtonData(kData.language.dbinit, popup.id);
                    popup.UpdateType(popupData);
                    popup.UpdateStyle(popupData);
                    popup.UpdateVisible(popupData, popup.id);
                    if (popupData != null) {
                        if (kJson.JsonContainsKey(popupData, "text"))
                            popup.SetText(kJson.JsonToString(popupData["text"]));
                        else
                            popup.SetText(kConstants.STRING_TRIPLE_DOTS);
                    }
                    else {
                        popup.SetText(kConstants.STRING_TRIPLE_DOTS);
                    }
                }
            }
        }
    }
    
     
    /// <summary>
    /// The trailing separator is hidden before rects are reset, so the bar's rebuild already leaves
    /// it out.
    /// </summary>
    public override void UpdateRects() {
        HideLastSeparator();
        foreach (ControlButtonStruct cbs in buttons) {
            cbs.ResetRect();
        }
        k.controlBar.UpdateGUI();
    }
    
     
    public override void UpdateIcons() {
        foreach (ControlButtonStruct cbs in buttons) {
            cbs.ReloadIcons();
        }
    }
    
     
    /// <summary>
    /// validIndex is just true. If the current non-toggle button has become hidden, the fallback
    /// button id is clicked.
    /// </summary>
    public override void UpdateFallbackButton() {
        bool validIndex = true;
        int i;
        if (k.controlButtons.GetCurrentButton() != null
            && !k.controlButtons.GetCurrentButton().toggle
            && activateFallbackControlButton == validIndex
            && !k.controlButtons.GetCurrentButton().visible) {
            k.controlBar.ClickOnButton(k.controlButtons.fallbackControlButton);
        }
        // A hidden toggle button that is still on is clicked once and then forced off. If fallback
        // activation is on, a current button exists and the project has started, the current
        // button is then clicked again.
        for(i = 0; i < kControlButtons.buttons.Length; i++) {
            ControlButtonStruct cbs = k.controlButtons.GetButton(kControlButtons.buttons[i].id);
            if (cbs.toggle == validIndex
                && activateFallbackToggleButton == validIndex
                && !cbs.visible
                && cbs.state == validIndex) {
                k.controlBar.ClickOnButton(k.controlButtons.GetButton(kControlButtons.buttons[i].id));
                k.controlButtons.GetButton(kControlButtons.buttons[i].id).state = false;
                if (activateFallbackControlButton == validIndex
                    && !RuntimeServices.EqualityOperator(k.controlButtons.GetCurrentButton(), null)
                    && kGlobals.projectStarted) {
                    k.controlBar.ClickOnButton(k.controlButtons.GetCurrentButton().id);
                }
            }
        }
    }
    
     
    /// <summary>
    /// Scans from the end to the last visible entry and stops there. If that entry is a separator,
    /// it is hidden. For example, [A, Sep, B hidden] hides Sep. Only one separator is hidden per
    /// call, so [A, Sep, Sep] keeps the first Sep visible.
    /// </summary>
    public override void HideLastSeparator() {
        int i = 0;
        for(i = kControlButtons.buttons.Length - 1; i >= 0; i--) {
            if (kControlButtons.buttons[i].visible) {
                if (kControlButtons.buttons[i].type == ControlButtonType.Separator)
                    kControlButtons.buttons[i].visible = false;
                break;
            }
        }
    }
    
     
    /// <summary>
    /// Out-of-range indexes do nothing, and the current button is passed as the previous one.
    /// </summary>
    public override void ClickControlButton(int index) {
        if (index >= 0 && index < buttons.Length) {
            k.events.DoControlButtonClick(buttons[index], GetCurrentButton());
        }
    }
    
     
    /// <summary>
    /// Only index is range-checked; the previous button is taken as buttons[lastIndex].
    /// </summary>
    public override void ClickControlButton(int index, int lastIndex) {
        if (index >= 0 && index < buttons.Length) {
            k.events.DoControlButtonClick(buttons[index], buttons[lastIndex]);
        }
    }
    
     
    /// <summary>
    /// Wrap-around scan that starts after index and ends on index itself. With 5 buttons and index
    /// 3 it checks 4, 0, 1, 2, 3. It skips toggles, hidden entries, separators, the id "Feladat"
    /// and the QuizGame, OtherGame and Timeline styles. It returns index when nothing qualifies.
    /// </summary>
    public override int GetNextControlButtonIndex(int index) {
        int start = index+1;
        int idx;
        for(int i = start; i < buttons.Length+start; i++) {
            idx = i;
            if (idx >= buttons.Length)
                idx -= buttons.Length;
            if (
                !buttons[idx].toggle
                && buttons[idx].visible
                && buttons[idx].type != ControlButtonType.Separator
                && !kUtils.StringsEqual(buttons[idx].id, "Feladat")
                && buttons[idx].style != ControlButtonStyle.QuizGame
                && buttons[idx].style != ControlButtonStyle.OtherGame
                && buttons[idx].style != ControlButtonStyle.Timeline
                )
                return idx;
        }
        return index;
    }
    
     
    /// <summary>
    /// Mirror of the forward scan. With 5 buttons and index 1 it checks 0, 4, 3, 2, 1, and it falls
    /// back to index the same way.
    /// </summary>
    public override int GetPreviousControlButtonIndex(int index) {
        int start = index-1;
        int idx;
        for(int i = start; i > start-buttons.Length; i--) {
            idx = i;
            if (idx < 0)
                idx += buttons.Length;
            if (
                !buttons[idx].toggle
                && buttons[idx].visible
                && buttons[idx].type != ControlButtonType.Separator
                && !kUtils.StringsEqual(buttons[idx].id, "Feladat")
                && buttons[idx].style != ControlButtonStyle.QuizGame
                && buttons[idx].style != ControlButtonStyle.OtherGame
                && buttons[idx].style != ControlButtonStyle.Timeline
                )
                return idx;
        }
        return index;
    }
    
     
    /// <summary>
    /// Locates the current button among the top-level entries with
    /// RuntimeServices.EqualityOperator. If there is no current button, or it is a popup, nothing
    /// is clicked.
    /// </summary>
    public override void SwitchToNextButton() {
        int i = 0;
        for(i = 0; i < buttons.Length; i++) {
            if (RuntimeServices.EqualityOperator(buttons[i], GetCurrentButton())) {
                ClickControlButton(GetNextControlButtonIndex(i), i);
                break;
            }
        }
    }
    
     
    public override void SwitchToPreviousButton() {
        int i = 0;
        for(i = 0; i < buttons.Length; i++) {
            if (RuntimeServices.EqualityOperator(buttons[i], GetCurrentButton())) {
                ClickControlButton(GetPreviousControlButtonIndex(i), i);
                break;
            }
        }
    }
    
     
    public override bool InitInProgress() {
        return controlButtonsInitInProgress;
    }
    
     
    /// <summary>
    /// Each call converts one key. Popups are sorted by order, and Related toggles start hidden
    /// when links are not visible.
    /// </summary>
    void UpdateButtonsArrayInit() {
        if (controlButtonsInitInProgress) {
            if (controlButtonsJsonDataKeyIndex < controlButtonsJsonDataKeys.Length) {
                ControlButtonStruct cbs = new ControlButtonStruct();
                cbs.JsonToObject(controlButtonsJsonDataKeys[controlButtonsJsonDataKeyIndex], controlButtonsJsonData[controlButtonsJsonDataKeys[controlButtonsJsonDataKeyIndex]]);
                if (cbs.hasPopupButtons)
                    kUtils.SelectionSort(cbs.popupButtons, CompareButtonOrders);
                if (cbs.toggle && cbs.style == ControlButtonStyle.Related && !k.links.GetVisible())
                    cbs.visible = false;
                // AddArrays builds a new array one element longer, so the build copies the list
                // once per key.
                buttons = (ControlButtonStruct[])RuntimeServices.AddArrays(typeof(ControlButtonStruct), buttons, new ControlButtonStruct[]{cbs});
                controlButtonsJsonDataKeyIndex++;
            }
            else {
                if (buttons.Length > 0)
                    kUtils.SelectionSort(buttons, CompareButtonOrders);
                UpdateTexts();
                controlButtonsInitInProgress = false;
                EndInitialization();
            }
        }
    }
    
     
    /// <summary>
    /// When dbinit has no "controlButtons", the flag is never set and Update does no build work. A
    /// null value still sets the flag with no keys, so the next frame finishes with an empty array.
    /// </summary>
    void CreateButtonsArray() {
        buttons = new ControlButtonStruct[0];
        if (kJson.JsonContainsKey(kData.dbinit, "controlButtons")) {
            controlButtonsJsonData = kData.dbinit["controlButtons"];
            controlButtonsJsonDataKeys = new string[0];
            controlButtonsJsonDataKeyIndex = 0;
            if (controlButtonsJsonData != null) {
                foreach (KeyValuePair<string,JsonData> pair in controlButtonsJsonData) {
                    controlButtonsJsonDataKeys = (string[])RuntimeServices.AddArrays(typeof(string), controlButtonsJsonDataKeys, new string[]{pair.Key});
                }
            }
            controlButtonsInitInProgress = true;
        }
    }
    
     
    /// <summary>
    /// Turns off every Related-style toggle button.
    /// </summary>
    public override void DeactivateRelatedButtons() {
        int i = 0;
        for(i = 0; i < kControlButtons.buttons.Length; i++) {
            if (kControlButtons.buttons[i].toggle && kControlButtons.buttons[i].style == ControlButtonStyle.Related)
                kControlButtons.buttons[i].SetState(false);
        }
    }
    
     
    /// <summary>
    /// Same as the overload without an argument, but leaves the given button's state unchanged.
    /// </summary>
    public override void DeactivateRelatedButtons(ControlButtonStruct _exception) {
        int i = 0;
        for(i = 0; i < kControlButtons.buttons.Length; i++) {
            if (kControlButtons.buttons[i].toggle
                && kControlButtons.buttons[i].style == ControlButtonStyle.Related
                && !RuntimeServices.EqualityOperator(kControlButtons.buttons[i], _exception))
                kControlButtons.buttons[i].SetState(false);
        }
    }
    
     
    /// <summary>
    /// Coroutine that waits half a second before re-checking fallbacks.
    /// </summary>
    public virtual IEnumerator OnLanguageChanged() {
        yield return new WaitForSeconds(0.5f);
        UpdateFallbackButton();
    }
    
     
    /// <summary>
    /// Only top-level non-toggle buttons reload thumbnails; popups are not visited.
    /// </summary>
    public override void OnSkinChanged() {
        foreach (ControlButtonStruct cbs in buttons) {
            if (!cbs.toggle)
                cbs.LoadThumbnail();
        }
    }
}
// ControlIconStruct
[Serializable]
public class ControlIconStruct  {
    /// <summary>
    /// Icon id. Custom-style icons also use it to build their texture names.
    /// </summary>
    public string id;
    public ControlIconStyle style;
    public int order;
    public bool visible;
    public bool state;
    public Texture2D iconDisabled;
    public Texture2D iconEnabled;
    public Rect rect;
    /// <summary>
    /// Guard that lets either constructor apply the defaults only once per object.
    /// </summary>
    bool __initialized;
    
    /// <summary>
    /// Defaults are applied first and then overwritten by the arguments. Visibility goes through
    /// SetVisible so the kiosk rule applies, and textures load immediately.
    /// </summary>
    public ControlIconStruct(string _id, ControlIconStyle _style, int _order, bool _visible, bool _state) {
        if (!__initialized) {
            id = string.Empty;
            style = ControlIconStyle.None;
            this.rect = kConstants.NULLRECT;
            __initialized = true;
        }
        id = _id;
        style = _style;
        order = _order;
        SetVisible(_visible);
        state = _state;
        LoadIcons();
    }
    
    /// <summary>
    /// Sets only the defaults and loads no textures; JsonToObject is the usual way to fill the
    /// object afterwards.
    /// </summary>
    public ControlIconStruct() {
    	if (__initialized) return;
    	id = string.Empty;
        style = ControlIconStyle.None;
        this.rect = kConstants.NULLRECT;
        __initialized = true;
    }

     
    /// <summary>
    /// Reads "style", "order" and "visible"; state is not read. Null data does nothing. Any
    /// exception logs a missing-key error and keeps the fields already assigned, for example id but
    /// not order.
    /// </summary>
    public virtual void JsonToObject(string _id, JsonData jsonData) {
        if (jsonData != null) {
            try {
                id = _id;
                style = IconStyleToEnum(kJson.JsonToString(jsonData["style"]));
                order = kJson.JsonToInt(jsonData["order"]);
                SetVisible(kJson.JsonToBoolean(jsonData["visible"]));
                LoadIcons();
            }
            catch (Exception ) {
                RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT);
            }
        }
    }
    
     
    /// <summary>
    /// In kiosk mode, Search icons are forced hidden by comparing the style's string form. Each
    /// call clears the rect.
    /// </summary>
    public virtual void SetVisible(bool _visible) {
        if (kGlobals.kioskMode) {
            if (kUtils.StringsEqual(IconStyleToString(style), kConstants.CI_STYLE_SEARCH))
                _visible = false;
        }
        visible = _visible;
        ResetRect();
    }
    
     
    /// <summary>
    /// Changes to state and to visibility both clear the rect.
    /// </summary>
    public virtual void SetState(bool _state) {
        state = _state;
        ResetRect();
    }
    
     
    public virtual void ResetRect() {
        rect = kConstants.NULLRECT;
    }
    
     
    public virtual void ReloadIcons() {
        LoadIcons();
    }
    
     
    /// <summary>
    /// Exact string comparison. Empty or unknown names give None, and LoadIcons then loads nothing.
    /// </summary>
    public virtual ControlIconStyle IconStyleToEnum(string styleName) {
        ControlIconStyle result = ControlIconStyle.None;
        if (!kUtils.StringEmpty(styleName)) {
            if (styleName == kConstants.CI_STYLE_IMAGE)
                result = ControlIconStyle.Image;
            else if (styleName == kConstants.CI_STYLE_INFO)
                result = ControlIconStyle.Info;
            else if (styleName == kConstants.CI_STYLE_MAP)
                result = ControlIconStyle.Map;
            else if (styleName == kConstants.CI_STYLE_TABLE)
                result = ControlIconStyle.Table;
            else if (styleName == kConstants.CI_STYLE_LAYER)
                result = ControlIconStyle.Layer;
            else if (styleName == kConstants.CI_STYLE_CUT)
                result = ControlIconStyle.Cut;
            else if (styleName == kConstants.CI_STYLE_DATAFILTER)
                result = ControlIconStyle.DataFilter;
            else if (styleName == kConstants.CI_STYLE_SEARCH)
                result = ControlIconStyle.Search;
            else if (styleName == kConstants.CI_STYLE_ADDTASK)
                result = ControlIconStyle.AddTask;
            else if (styleName == kConstants.CI_STYLE_VR)
                result = ControlIconStyle.VR;
            else if (styleName == kConstants.CI_STYLE_CUSTOM)
                result = ControlIconStyle.Custom;
        }
        return result;
    }
    
     
    /// <summary>
    /// Inverse of IconStyleToEnum; None gives an empty string.
    /// </summary>
    public virtual string IconStyleToString(ControlIconStyle styleEnum) {
        string result = string.Empty;
        switch (styleEnum) {
            case ControlIconStyle.Image:
                result = kConstants.CI_STYLE_IMAGE;
                break;
            case ControlIconStyle.Info:
                result = kConstants.CI_STYLE_INFO;
                break;
            case ControlIconStyle.Map:
                result = kConstants.CI_STYLE_MAP;
                break;
            case ControlIconStyle.Table:
                result = kConstants.CI_STYLE_TABLE;
                break;
            case ControlIconStyle.Layer:
                result = kConstants.CI_STYLE_LAYER;
                break;
            case ControlIconStyle.Cut:
                result = kConstants.CI_STYLE_CUT;
                break;
            case ControlIconStyle.DataFilter:
                result = kConstants.CI_STYLE_DATAFILTER;
                break;
            case ControlIconStyle.Search:
                result = kConstants.CI_STYLE_SEARCH;
                break;
            case ControlIconStyle.AddTask:
                result = kConstants.CI_STYLE_ADDTASK;
                break;
            case ControlIconStyle.VR:
                result = kConstants.CI_STYLE_VR;
                break;
            case ControlIconStyle.Custom:
                result = kConstants.CI_STYLE_CUSTOM;
                break;
        }
        return result;
    }
    
    /// <summary>
    /// Custom icons build their name from the skin prefix, CI_IMAGE_PREFIX and the id. Other styles
    /// use the enum name, so Map gives "&lt;prefix&gt;&lt;CI_IMAGE_PREFIX&gt; Map". Each name is
    /// suffixed with " " plus DISABLED or ENABLED. Development skins load from Resources under
    /// SKIN_GUI_CONTROL_ICONS; otherwise skinManager.LoadAsset is used. Exceptions are swallowed,
    /// so a texture assigned before the throw stays in place.
    /// </summary>
    void LoadIcons() {
        if (style != ControlIconStyle.None) {
            string iconName = string.Empty;
            SkinStruct skin = kSkinManager.skin;
            try {
                if (style == ControlIconStyle.Custom) {
                    iconName = skin.prefix + kConstants.CI_IMAGE_PREFIX + " " + id;
                    iconDisabled = k.skinManager.LoadAsset(iconName + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
                    iconEnabled = k.skinManager.LoadAsset(iconName + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
                }
                else {
                    if (k.skinManager.developmentSkin) {
                        iconName = kConstants.SKIN_GUI_CONTROL_ICONS + "/" + k.skinManager.developmentSkinPrefix + kConstants.CI_IMAGE_PREFIX + " " + style;
                        iconDisabled = Resources.Load(iconName + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
                        iconEnabled = Resources.Load(iconName + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
                    }
                    else {
                        iconName = skin.prefix + kConstants.CI_IMAGE_PREFIX + " " + style;
                        iconDisabled = k.skinManager.LoadAsset(iconName + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
                        iconEnabled = k.skinManager.LoadAsset(iconName + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
                    }
                }
            }
            catch (Exception ) {}
        }
    }
}
