/*
 * Shows one floating hint at a time, fading it in and out by blending GUI alpha each frame and
 * hiding it after an optional uptime. Show coordinates with every other enabled kHint. If another
 * is visible, that one is told to fade out and this hint is queued in switchToHintStruct. The
 * queued hint is shown either when this component's own fade-out ends or when OnHintHide sees that
 * no enabled hints remain. SetHint prepares wrapped and right-to-left text and measures its width.
 * CalcRect places the hint beside its parent text, or at a fixed position, and keeps it on screen.
 * Many global events hide it at once or fade it out.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/Hint")]
public class kHint : kGUIBase
{
    public HintPixelCorrectionStruct pixelCorrection;
    public float speed;
    protected float currentAlpha;
    protected GUIFadingState fadingState;
    protected HintStruct hint;
    protected float currentTime;
    protected float startTime;
    protected bool isSwitching;
    protected HintStruct switchToHintStruct;
    /// <summary>
    /// Height limit used when the hint is squeezed into the space above or below its parent; 9999
    /// leaves it effectively unlimited.
    /// </summary>
    protected int maxHeight;
    /// <summary>
    /// Remembers which side of the parent the hint was placed on, so CalcRect can keep that
    /// placement while fading out.
    /// </summary>
    protected HintSizeType hintSizeType;

    public kHint()
    {
        pixelCorrection = new HintPixelCorrectionStruct();
        speed = 15;
        fadingState = GUIFadingState.None;
        switchToHintStruct = new HintStruct();
        maxHeight = 9999;
        hintSizeType = HintSizeType.LowerNormal;
    }

    // UNITY SCRIPT METHOD
    public override void Awake()
    {
        // Starts disabled; only Show enables the component.
        SetEnabled(false);
    }

    // UNITY SCRIPT METHOD
    public override void Update()
    {
        // Uptime only counts while no fade is running, so fade-in time is not charged against it;
        // zero or less means the hint never auto-hides.
        if (this.hint.uptime > 0 && this.fadingState == GUIFadingState.None)
        {
            this.currentTime += Time.deltaTime;

            // startTime is always reset to 0, so this compares accumulated deltaTime with uptime;
            // with uptime 3 the fade-out starts after 3 seconds of fully visible time.
            if (this.currentTime - this.startTime >= (float)this.hint.uptime)
                Hide();
        }

        if (this.fadingState != GUIFadingState.None)
        {
            switch (this.fadingState)
            {
                case GUIFadingState.FadingIn:
                    // Exponential approach to 1: with speed 15 and a 0.02 s frame each step covers
                    // 30% of the remaining gap, so alpha passes 0.98 after about 11 frames and is
                    // then snapped to 1.
                    this.currentAlpha = Mathf.Lerp(this.currentAlpha, 1, Time.deltaTime * this.speed);

                    if (this.currentAlpha > 0.98f)
                    {
                        this.fadingState = GUIFadingState.None;
                        this.currentAlpha = 1;
                    }
                    break;
                case GUIFadingState.FadingOut:
                    this.currentAlpha = Mathf.Lerp(this.currentAlpha, 0.0f, Time.deltaTime * this.speed);

                    if (this.currentAlpha < 0.02f)
                    {
                        // Copied into locals because HideImmediate calls SetEnabled(false) and
                        // OnDisable clears both fields.
                        bool _isSwitching = isSwitching;
                        HintStruct _switchToHintStruct = switchToHintStruct;
                        HideImmediate();

                        if (_isSwitching)
                            Show(_switchToHintStruct);
                    }
                    break;
            }
        }
    }

    public override void Show(HintStruct _hint)
    {
        // Other visible hints take priority. Each one is told to fade out, and this hint is queued
        // rather than shown.
        kHint[] _allEnabledHints = GetAllEnabledHints();

        if (_allEnabledHints.Length > 0)
        {
            for (int i = 0; i < _allEnabledHints.Length; i++)
                _allEnabledHints[i].Hide();

            switchToHintStruct = _hint;
            isSwitching = true;
            return;
        }

        if (this.enabled == true)
        {
            // Showing again for the same parent toggles the hint off. A different parent queues
            // the new hint behind the fade-out.
            if (this.hint.parent == _hint.parent)
            {
                Hide();
            }
            else
            {
                switchToHintStruct = _hint;
                isSwitching = true;
                Hide();
            }
        }
        else
        {
            SetHint(_hint);
            this.currentAlpha = 0;
            this.fadingState = GUIFadingState.FadingIn;
            this.isSwitching = false;
            // Clears any queued switch, since the hint being shown is the one that was wanted.
            this.switchToHintStruct = null;
            ResetUptimeTimer();
            SetEnabled(true);
            k.events.DoHintShow(_hint);
        }
    }

    public override void Hide()
    {
        if (this.enabled == true)
            this.fadingState = GUIFadingState.FadingOut;
    }

    public override void HideImmediate()
    {
        SetEnabled(false);
        // The hide event is raised with the current hint before it is reset and dropped.
        // OnHintHide on other kHint instances uses it to release their queued hints.
        k.events.DoHintHide(this.hint);

        if (RuntimeServices.EqualityOperator(this.hint, null) == false)
        {
            this.hint.ResetData();
            this.hint = null;
        }
    }

    public override void ResetUptimeTimer()
    {
        this.startTime = 0;
        this.currentTime = 0;
    }

    public virtual HintStruct GetHint()
    {
        return this.hint;
    }

    /// <summary>
    /// Stores the hint and fills in textNowrap, textWrapped and wrappedMaxWidth using the "Hint"
    /// style from the LTR or RTL skin chosen by the hint's language mode.
    /// </summary>
    protected override void SetHint(HintStruct _hint)
    {
        this.hint = _hint;
        bool _isRTL = kService.data.IsRightToLeft(this.hint.languageMode);
        GUISkin _skin = _isRTL == false ? kSkinManager.skin.skinLTR : kSkinManager.skin.skinRTL;
        GUIStyle _style = _skin.GetStyle("Hint");
        // A parent 2D or 3D text in secondary language mode makes left-to-right wrapping treat the
        // text as secondary language.
        bool _isSecondaryLanguage = false;

        if (this.hint.IsParentText2D() == true && (this.hint.parent as kText2D).GetLanguageMode() ==
                TextLanguageMode.Secondary)
            _isSecondaryLanguage = true;

        if (this.hint.IsParentText3D() == true && (this.hint.parent as kText3D).GetLanguageMode() ==
                TextLanguageMode.Secondary)
            _isSecondaryLanguage = true;

        if (_isRTL == true)
        {
            this.hint.textNowrap = kConverter.TextToRTL(this.hint.rawText, this.hint.parent);

            // Wrapping only happens with a positive maxWidth and a found style; otherwise the
            // wrapped text equals the unwrapped text.
            if (this.hint.maxWidth > 0 && _style != null)
                this.hint.textWrapped = kConverter.TextToRTL(this.hint.rawText, this.hint.maxWidth, _style, this.hint.parent);
            else
                this.hint.textWrapped = this.hint.textNowrap;
        }
        else
        {
            this.hint.textNowrap = this.hint.rawText;

            if (this.hint.maxWidth > 0 && _style != null)
                this.hint.textWrapped = kConverter.WordWrap(this.hint.rawText, this.hint.maxWidth, _style, _isSecondaryLanguage);
            else
                this.hint.textWrapped = this.hint.textNowrap;
        }

        // Word wrap is turned off so CalcSize measures the longest line at its natural width. It
        // is then set back on for LTR and left off for RTL.
        _style.wordWrap = false;
        string _lineLongestLine = kUtils.GetLongestLine(this.hint.textWrapped);
        Vector2 _contentSize = _style.CalcSize(new GUIContent(_lineLongestLine));
        // Two pixels are added to the measured width of the longest line.
        this.hint.wrappedMaxWidth = _contentSize.x + 2;
        _style.wordWrap = !_isRTL;
    }

    public override kHint[] GetAllEnabledHints()
    {
        kHint[] _result;
        _result = new kHint[]{  };
        int i = 0;
        // Scans every kHint in the scene, excluding this instance, and grows the result array by
        // one element per enabled match.
        kHint[] _hints = (kHint[])UnityEngine.Object.FindObjectsOfType(typeof(kHint));
        int _length = _hints.Length;

        for (; i < _length; i++)
        {
            if (_hints[i] != this && _hints[i].enabled == true)
                _result = (kHint[])RuntimeServices.AddArrays(typeof(kHint), _result, new kHint[]{ _hints[i] });
        }

        return _result;
    }

    // UNITY SCRIPT METHOD
    public override void OnGUI()
    {
        if (this.hint != null)
        {
            // The skin and depth are set before drawing. GUI.color alpha is set to currentAlpha
            // for the Content call and restored to 1 afterwards, so later GUI drawing is not
            // faded.
            bool _isRTL = k.data.IsRightToLeft(this.hint.languageMode);
            GUI.skin = _isRTL == false ? kSkinManager.skin.skinLTR : kSkinManager.skin.skinRTL;
            GUI.depth = kConstants.GUI_DEPTH_HINT;
            float _alpha = this.currentAlpha;
            Color _color = GUI.color;
            float _alpha2;
            _color.a = _alpha;
            GUI.color = _color;
            Content(_isRTL);
            _alpha2 = 1;
            _color = GUI.color;
            _color.a = _alpha2;
            GUI.color = _color;
        }
    }

    /// <summary>
    /// Empty drawing hook in this class; OnGUI calls it with the alpha already applied.
    /// </summary>
    protected override void Content(bool isRTL)
    {
    }

    protected override Rect CalcRect(Vector2 size, bool isRTL)
    {
        // The height used for placement is capped by k.textHint.maxHeight. The returned rect gets
        // the full size.y again at the end.
        Rect _rect = new Rect(0, 0, size.x, k.textHint.maxHeight >= (float)size.y ? (float)size.y : (float)k.textHint.maxHeight);

        if (this.hint.parent)
        {
            Rect _parentRect;
            _parentRect = new Rect();
            bool _isBackgroundVisible;
            _isBackgroundVisible = false;
            float _correctionY = 0;

            if (this.hint.IsParentText2D() == true)
            {
                _parentRect = kUtils.ReverseY((this.hint.parent as kText2D).GetScreenRect());
                _isBackgroundVisible = (this.hint.parent as kText2D).IsBackgroundVisible();

                if (_isBackgroundVisible == true)
                {
                    // For RTL text the hint's right edge lines up with the parent's right edge;
                    // for LTR its left edge lines up with the parent's left edge. Both are shifted
                    // by the pixel correction for that parent kind and background state.
                    if (isRTL == true)
                        _rect.x = _parentRect.x + _parentRect.width - (float)size.x - this.pixelCorrection.bgText2D.x;
                    else
                        _rect.x = _parentRect.x + this.pixelCorrection.bgText2D.x;

                    _rect.y = _parentRect.y + this.pixelCorrection.bgText2D.y;
                    _correctionY = this.pixelCorrection.bgText2D.y;
                }
                else
                {
                    if (isRTL == true)
                        _rect.x = _parentRect.x + _parentRect.width - (float)size.x - this.pixelCorrection.text2D.x;
                    else
                        _rect.x = _parentRect.x + this.pixelCorrection.text2D.x;

                    _rect.y = _parentRect.y + this.pixelCorrection.text2D.y;
                    _correctionY = this.pixelCorrection.text2D.y;
                }
            }
            else
            {
                if (this.hint.IsParentText3D() == true)
                {
                    _parentRect = kUtils.ReverseY((this.hint.parent as kText3D).GetScreenRect());
                    _isBackgroundVisible = (this.hint.parent as kText3D).IsBackgroundVisible();

                    if (_isBackgroundVisible == true)
                    {
                        if (isRTL == true)
                            _rect.x = _parentRect.x + _parentRect.width - (float)size.x - this.pixelCorrection.bgText3D.x;
                        else
                            _rect.x = _parentRect.x + this.pixelCorrection.bgText3D.x;

                        _rect.y = _parentRect.y + _parentRect.height + this.pixelCorrection.bgText3D.y;
                        _correctionY = this.pixelCorrection.bgText3D.y;
                    }
                    else
                    {
                        if (isRTL == true)
                            _rect.x = _parentRect.x + _parentRect.width - (float)size.x - this.pixelCorrection.text3D.x;
                        else
                            _rect.x = _parentRect.x + this.pixelCorrection.text3D.x;

                        _rect.y = _parentRect.y + _parentRect.height + this.pixelCorrection.text3D.y;
                        _correctionY = this.pixelCorrection.text3D.y;
                    }
                }
            }

            // Horizontal clamping. If the hint sticks out on the right but the parent alone fits,
            // the hint is right-aligned to the parent. Example: x 700, parent width 80, hint width
            // 200, screen right 800 gives 700 + 80 - 200 = 580. Otherwise it is pushed left to
            // touch the right edge.
            if (_rect.x < (float)kScreen.rect.left)
                _rect.x = (float)kScreen.rect.left;
            else
            {
                if (_rect.x + _rect.width > (float)kScreen.rect.right && _rect.x + _parentRect.width < (float)kScreen.rect.right)
                {
                    _rect.x = _rect.x + _parentRect.width - _rect.width;
                }
                else
                {
                    if (_rect.x + _rect.width > (float)kScreen.rect.right)
                        _rect.x = (float)kScreen.rect.right - _rect.width;
                }
            }

            // Checked again because right-alignment can push a wide hint past the left edge.
            if (_rect.x < (float)kScreen.rect.left)
                _rect.x = (float)kScreen.rect.left;

            // Space above excludes the parent's own height. Both values are truncated to whole
            // pixels.
            int _spaceForHintAbove = (int)(_parentRect.y - _parentRect.height - kScreen.rect.top);
            int _spaceForHintBelow = (int)((float)kScreen.rect.bottom - _parentRect.y);

            if (this.fadingState != GUIFadingState.FadingOut)
            {
                // logic for correcting y position and height of hints
                if (_spaceForHintBelow > _rect.height)
                {
                    this.hintSizeType = HintSizeType.LowerNormal;
                    _rect.y = _parentRect.y;
                }
                else
                {
                    if (_spaceForHintAbove > _rect.height)
                    {
                        this.hintSizeType = HintSizeType.UpperNormal;
                        _rect.y = _parentRect.y - _parentRect.height - _rect.height - (float)kScreen.rect.top;
                    }
                    else
                    {
                        if (_spaceForHintBelow > _spaceForHintAbove)
                        {
                            this.hintSizeType = HintSizeType.LowerMinimized;
                            this.maxHeight = _spaceForHintBelow;
                            _rect.y = _parentRect.y;
                        }
                        else
                        {
                            this.hintSizeType = HintSizeType.UpperMinimized;
                            _rect.y = (float)kScreen.rect.top;
                            this.maxHeight = (int)(_parentRect.y - _parentRect.height - kScreen.rect.top);
                        }
                    }
                }
            }
            else
            {
                // While fading out, the side chosen earlier is reused so the hint does not jump if
                // space changes mid-fade.
                if (this.hintSizeType == HintSizeType.LowerNormal)
                {
                    _rect.y = _parentRect.y;
                }
                else
                {
                    if (this.hintSizeType == HintSizeType.UpperNormal)
                    {
                        _rect.y = _parentRect.y - _parentRect.height - _rect.height - (float)kScreen.rect.top;
                    }
                    else
                    {
                        if (this.hintSizeType == HintSizeType.LowerMinimized)
                        {
                            this.maxHeight = _spaceForHintBelow;
                            _rect.y = _parentRect.y;
                        }
                        else
                        {
                            _rect.y = (float)kScreen.rect.top;
                            this.maxHeight = (int)(_parentRect.y - _parentRect.height - kScreen.rect.top);
                        }
                    }
                }
            }
        }
        else
        {
            // Without a parent the hint uses its own position, with y measured from the top of the
            // screen.
            _rect.x = this.hint.position.x;
            _rect.y = kScreen.rect.top + this.hint.position.y;

            if (_rect.x < kScreen.rect.left)
                _rect.x = (float)kScreen.rect.left;
            else
            {
                if (_rect.x + _rect.width > kScreen.rect.right)
                    _rect.x = (float)kScreen.rect.right - _rect.width;
            }

            if (_rect.y < kScreen.rect.top)
                _rect.y = (float)kScreen.rect.top;
            else
            {
                // If the hint would overflow the bottom, it is moved up by its own height instead
                // of being clamped.
                if (_rect.y + _rect.height > kScreen.rect.bottom)
                    _rect.y = _rect.y - _rect.height;
            }
        }

        _rect.height = size.y;
        return _rect;
    }

    public override void OnDisable()
    {
        // Resets all display state so the next Show starts from a clean fade-in with no queued
        // hint.
        this.maxHeight = 9999;
        this.fadingState = GUIFadingState.None;
        ResetUptimeTimer();
        this.currentAlpha = 0;
        this.isSwitching = false;
        this.switchToHintStruct = null;
    }

    /// <summary>
    /// Language, orientation, camera and resize changes drop the hint without fading, since its
    /// laid-out text or anchor may no longer be valid.
    /// </summary>
    public override void OnLanguageChanged(object[] @params)
    {
        if (enabled == true)
            HideImmediate();
    }

    public override void OnSecondaryLanguageChanged(object[] @params)
    {
        if (enabled == true)
            HideImmediate();
    }

    public override void OnScreenResize(object[] @params)
    {
        // A resize keeps the hint when the exercise export window reports it as locked.
        if (enabled == true && k.windowExerciseExport.IsHintLocked() == false)
            HideImmediate();
    }

    public override void OnScreenOrientationChanged(object[] @params)
    {
        if (enabled == true)
            HideImmediate();
    }

    public override void OnBeforeCameraChange(object[] @params)
    {
        if (enabled == true)
            HideImmediate();
    }

    public override void OnClickedAnywhere(object[] @params)
    {
        // A click fades the hint out unless the pointer is over the hint text, the export window,
        // a 2D or 3D text, or either of the two task icons on the control bar.
        if (enabled == true && k.textHint.IsMouseOverTextHint() == false &&
                k.textHint.IsTouchOverTextHint() == false && k.windowExerciseExport.IsMouseOverWindow() == false
                && k.windowExerciseExport.IsTouchOverWindow() == false && k.input.IsMouseOverText2D() == false
                && k.input.IsMouseOverText3D() == false && k.controlBar.IsMouseOverIcon(kConstants.CI_TYPE_ADDTASK) == false
                && k.controlBar.IsMouseOverIcon(kConstants.CI_TYPE_GIVETASK) == false)
            Hide();
    }

    public override void OnPointerMoved(object[] @params)
    {
        if (enabled == true && k.textHint.IsMouseOverTextHint() == false && k.textHint.IsTouchOverTextHint() == false)
            Hide();
    }

    public override void OnText2DClick(object[] @params)
    {
        kText2D _text2D = (@params[0] as kText2D);
        TextRegion _textRegion = (TextRegion)@params[1];

        // Clicks on a text region other than the hint region fade the hint out; clicks on the hint
        // region keep it.
        if (_textRegion != TextRegion.Hint && enabled == true)
            Hide();
    }

    public override void OnText3DClick(object[] @params)
    {
        kText3D _text3D = (@params[0] as kText3D);
        TextRegion _textRegion = (TextRegion)@params[1];

        if (_textRegion != TextRegion.Hint && enabled == true)
            Hide();
    }

    public override void OnHintHide(object[] @params)
    {
        HintStruct _hint = (@params[0] as HintStruct);

        // Another hint was hidden. If this component has a different hint queued and no other hint
        // is still enabled, the queued hint is shown now.
        if (this.isSwitching == true && this.switchToHintStruct != null && RuntimeServices.EqualityOperator(_hint, this.switchToHintStruct) == false)
        {
            kHint[] _allEnabledHints = GetAllEnabledHints();

            if (_allEnabledHints.Length == 0)
                Show(this.switchToHintStruct);
        }
    }

    // UNITY SCRIPT METHOD
    public override void Main()
    {
    }
}
