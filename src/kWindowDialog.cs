/*
 * Shows a centred dialog window with an optional message and up to three buttons (yes, no, cancel)
 * on top of the kWindow base. UpdateText stores the title and button labels and clears
 * textUpdated. The next Content pass then reloads the named styles from the current skin, wraps
 * the message once and draws the message and buttons. It passes any button press to
 * k.windowDialogManager and, on Repaint, resizes the window to the measured content. Skin and
 * language changes clear textUpdated, and Hide raises a closed event when the window is closed
 * with a button.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using System;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/WindowDialog")]
public class kWindowDialog : kWindow
{
    /// <summary>
    /// Identifies the dialog in the closed event raised by Hide; it starts empty.
    /// </summary>
    public string windowId;

    private string dialogMsg;

    /// <summary>
    /// Set once the current message has been wrapped; UpdateText clears it so each new message is
    /// wrapped exactly once, even though Content refreshes the text again after skin or language
    /// changes.
    /// </summary>
    private bool dialogMsgSet;

    private string yesButton;

    private string noButton;

    private string cancelButton;

    private float minWidth;

    /// <summary>
    /// Used as the layout width when newHeight measures the button and label heights; Content
    /// resets it to 50 on every text refresh.
    /// </summary>
    private float maxButtonWidth;

    /// <summary>
    /// Passed as the buttons' minimum height; Content resets it to 0 on every text refresh.
    /// </summary>
    private float maxButtonHeight;

    private bool maxButtonUpdated;

    /// <summary>
    /// Minimum width of the wrapped message, measured on a Repaint while dialogSizeUpdated is
    /// false; Content also zeroes it on every text refresh.
    /// </summary>
    private float dialogWidth;

    private float dialogHeight;

    /// <summary>
    /// Starts true, so the message width is measured only after UpdateDialogSize clears it.
    /// </summary>
    private bool dialogSizeUpdated;

    /// <summary>
    /// While false, the next Content call reloads styles, recomputes the header width and rewraps a
    /// new message.
    /// </summary>
    private bool textUpdated;

    /// <summary>
    /// Latches the content height of the first Content call only; later calls leave
    /// origContentHeight unchanged.
    /// </summary>
    private bool origContentHeightSet;

    private float origContentHeight;

    /// <summary>
    /// Target size computed on every Content call but applied only on Repaint.
    /// </summary>
    private int newWidth;

    private int newHeight;

    private GUIStyle labelStyle;

    private GUIStyle buttonStyle;

    private GUIStyle separatorHorizontalStyle;

    private GUIStyle separatorVerticalStyle;

    /// <summary>
    /// Looked up by name in GUI.skin whenever textUpdated is false, so a new skin supplies its own
    /// dialog styles.
    /// </summary>
    private string labelStyleName;

    private string buttonStyleName;

    private string separatorHorizontalStyleName;

    private string separatorVerticalStyleName;

    private string lexikonId;

    public kWindowDialog()
    {
        this.windowId = string.Empty;
        this.minWidth = 250;
        this.maxButtonWidth = 50;
        this.dialogSizeUpdated = true;
        this.labelStyleName = "Window Dialog Label";
        this.buttonStyleName = "Window Dialog Button";
        this.separatorHorizontalStyleName = "Window Dialog Separator Horizontal";
        this.separatorVerticalStyleName = "Window Dialog Separator Vertical";
    }

    public override string GetLexikonId()
    {
        return this.lexikonId;
    }

    public override void SetLexikonId(string lexikonId)
    {
        this.lexikonId = lexikonId;
    }

    public override void Awake()
    {
        // The dialog starts disabled; its layout defaults are set before base.Awake,
        // SkinSizeMultiply and Initialize run, so those calls work from these values.
        this.enabled = false;
        this.closable = false;
        this.iconType = WindowIconType.None;
        this.customIconStyle = new CustomIconStyleStruct();
        this.titleAlign = WindowTitleAlign.Center;
        this.windowType = WindowType.Header;
        this.left = 0;
        this.top = 0;
        // Same as the default minWidth, so the first layout starts at the minimum size.
        this.width = 250;
        this.height = 70;
        this.horizontalAlign = HorizontalAlign.Center;
        this.verticalAlign = VerticalAlign.Center;
        this.horizontalOffset = 0;
        this.verticalOffset = 0;
        this.popupScale = 0.8f;
        this.popupSpeed = 15f;
        this.draggable = true;
        base.Awake();
        base.SkinSizeMultiply();
        base.Initialize();
    }

    public override void SetMinWidth(int _width)
    {
        this.minWidth = _width;
    }

    public override void Hide(bool _disableAfterHide, bool _closedWithButton)
    {
        // Only a button close raises the event carrying windowId; other hides go straight to the
        // base.
        if (_closedWithButton)
        {
            k.events.DoWindowDialogClosed(this.windowId);
        }
        base.Hide(_disableAfterHide, _closedWithButton);
    }

    public override void ShowDialog()
    {
        // Aligning first places the window before it becomes visible.
        base.AlignToScreen();
        base.Show();
    }

    public override void Update()
    {
        base.Update();
    }

    public override void OnEnable()
    {
        // Re-centres on each enable without calling the base.
        this.horizontalAlign = HorizontalAlign.Center;
        this.verticalAlign = VerticalAlign.Center;
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    public override void OnSkinChanged()
    {
        this.textUpdated = false;
    }

    public override void OnLanguageChanged()
    {
        this.textUpdated = false;
    }

    public override void SetDialogMsg(string _dialogMsg)
    {
        this.dialogMsg = _dialogMsg;
    }

    public override string GetDialogMsg()
    {
        return this.dialogMsg;
    }

    /// <summary>
    /// Stores the message unconverted; its right-to-left conversion or wrapping waits for Content,
    /// which knows the wrap width and label style. The title and button labels are converted here.
    /// </summary>
    public override void UpdateText(string titleMsg, string dialog, string yes, string no, object cancel)
    {
        this.dialogMsg = dialog;
        this.dialogMsgSet = false;
        if (k.data.IsRightToLeft())
        {
            this.title = kConverter.TextToRTL(titleMsg);
            this.yesButton = kConverter.TextToRTL(yes);
            this.noButton = kConverter.TextToRTL(no);
            // The cancel label arrives as an object and is coerced to a string through the Boo
            // runtime before conversion.
            cancel = cancel is string ? cancel : RuntimeServices.Coerce(cancel, typeof(string));
            this.cancelButton = kConverter.TextToRTL((string)cancel);
        }
        else
        {
            this.title = titleMsg;
            this.yesButton = yes;
            this.noButton = no;
            cancel = cancel is string ? cancel : RuntimeServices.Coerce(cancel, typeof(string));
            this.cancelButton = (string)cancel;
        }
        this.textUpdated = false;
    }

    public override void UpdateDialogSize()
    {
        // Clearing both flags makes the next Content call reload styles and the next Repaint
        // measure the message width again.
        this.dialogSizeUpdated = false;
        this.textUpdated = false;
        this.dialogWidth = 0;
    }

    protected override void Content(Rect rect, bool isRTL, Event @event)
    {
        kWindowDialog _kwindowDialog = this;
        int margins = 0;
        if (!this.origContentHeightSet)
        {
            this.origContentHeight = rect.height;
            this.origContentHeightSet = true;
        }
        float wrapWidth;
        // Style refresh: styles come from the active skin, the header width is recomputed and the
        // button measurements are reset.
        if (!this.textUpdated)
        {
            this.labelStyle = GUI.skin.GetStyle(this.labelStyleName);
            this.buttonStyle = GUI.skin.GetStyle(this.buttonStyleName);
            this.separatorVerticalStyle = GUI.skin.GetStyle(this.separatorVerticalStyleName);
            this.separatorHorizontalStyle = GUI.skin.GetStyle(this.separatorHorizontalStyleName);
            base.UpdateMinimumHeaderWidth(rect, isRTL, @event);
            this.textUpdated = true;
            this.maxButtonUpdated = false;
            this.maxButtonWidth = 50;
            this.maxButtonHeight = 0;
            this.dialogWidth = 0;
            // A message is wrapped only once and only when not empty.
            if (!this.dialogMsgSet && this.dialogMsg != string.Empty)
            {
                this.dialogMsgSet = true;
                // Wrap width is the larger of the header width and the skin-scaled minimum, capped
                // at 90% of the screen; for example, header 180, minWidth 250 and skinSize 1.5
                // give 375, and a 400-pixel screen caps that at 360.
                wrapWidth = Mathf.Clamp(Mathf.Max(this.minimumHeaderWidth, this.minWidth * kGlobals.skinSize), 0, Screen.width * 0.9f);
                if (k.data.IsRightToLeft())
                {
                    this.dialogMsg = kConverter.TextToRTL(this.dialogMsg, wrapWidth, this.labelStyle);
                }
                else
                {
                    this.dialogMsg = kConverter.WordWrap(this.dialogMsg, wrapWidth, this.labelStyle);
                }
            }
            // Trimming runs on every refresh, removing edge whitespace left by wrapping.
            this.dialogMsg = this.dialogMsg.Trim();
        }
        GUILayout.BeginArea(rect);
        GUILayout.BeginVertical();
        float maxTextWidth = 0f;
        float minTextWidth = 0f;
        if (this.dialogMsg != string.Empty)
        {
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            // Word wrap is on only while the label is drawn; it is turned off again before the
            // width measurement below.
            this.labelStyle.wordWrap = true;
            GUILayout.Label(this.dialogMsg, this.labelStyle, GUILayout.MaxWidth(Screen.width * 0.9f));
            this.labelStyle.wordWrap = false;
            // The last layout rect is meaningful only during Repaint, so the size is measured once
            // there.
            if (!this.dialogSizeUpdated && @event.type == EventType.Repaint)
            {
                Rect lastRect = GUILayoutUtility.GetLastRect();
                this.labelStyle.CalcMinMaxWidth(new GUIContent(this.dialogMsg), out minTextWidth, out maxTextWidth);
                this.dialogWidth = minTextWidth;
                this.dialogHeight = lastRect.height;
                this.dialogSizeUpdated = true;
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.Box(string.Empty, this.separatorHorizontalStyle, new GUILayoutOption[0]);
        }
        GUILayout.BeginHorizontal();
        // In right-to-left mode the row is drawn in reverse order (cancel, no, yes), mirroring the
        // left-to-right layout.
        if (k.data.IsRightToLeft())
        {
            if (!kUtils.StringEmpty(this.cancelButton))
            {
                if (GUILayout.Button(this.cancelButton, this.buttonStyle, GUILayout.MinHeight(this.maxButtonHeight)))
                {
                    k.windowDialogManager.ProcessButtonPress(this, kConstants.WDIALOG_CANCELBUTTON);
                }
                // margins sums the minimum width of each drawn button plus each separator; for
                // example, buttons 60 and 80 wide with a 2-pixel separator give 142.
                this.buttonStyle.CalcMinMaxWidth(new GUIContent(this.cancelButton), out minTextWidth, out maxTextWidth);
                margins = (int)(margins + minTextWidth);
            }
            if (!kUtils.StringEmpty(this.noButton))
            {
                // A separator is drawn only between two present buttons, so a single button gets
                // none.
                if (!kUtils.StringEmpty(this.cancelButton))
                {
                    _kwindowDialog.DrawSeparator();
                    margins = (int)(margins + this.separatorVerticalStyle.fixedWidth);
                }
                if (GUILayout.Button(this.noButton, this.buttonStyle, GUILayout.MinHeight(this.maxButtonHeight)))
                {
                    k.windowDialogManager.ProcessButtonPress(this, kConstants.WDIALOG_NOBUTTON);
                }
                this.buttonStyle.CalcMinMaxWidth(new GUIContent(this.noButton), out minTextWidth, out maxTextWidth);
                margins = (int)(margins + minTextWidth);
            }
            if (!kUtils.StringEmpty(this.yesButton))
            {
                if (!kUtils.StringEmpty(this.cancelButton) || !kUtils.StringEmpty(this.noButton))
                {
                    _kwindowDialog.DrawSeparator();
                    margins = (int)(margins + this.separatorVerticalStyle.fixedWidth);
                }
                if (GUILayout.Button(this.yesButton, this.buttonStyle, GUILayout.MinHeight(this.maxButtonHeight)))
                {
                    k.windowDialogManager.ProcessButtonPress(this, kConstants.WDIALOG_YESBUTTON);
                }
                this.buttonStyle.CalcMinMaxWidth(new GUIContent(this.yesButton), out minTextWidth, out maxTextWidth);
                margins = (int)(margins + minTextWidth);
            }
        }
        else
        {
            // Left-to-right order is yes, no, cancel, with the same separator and width
            // bookkeeping as the mirrored branch.
            if (!kUtils.StringEmpty(this.yesButton))
            {
                if (GUILayout.Button(this.yesButton, this.buttonStyle, GUILayout.MinHeight(this.maxButtonHeight)))
                {
                    k.windowDialogManager.ProcessButtonPress(this, kConstants.WDIALOG_YESBUTTON);
                }
                this.buttonStyle.CalcMinMaxWidth(new GUIContent(this.yesButton), out minTextWidth, out maxTextWidth);
                margins = (int)(margins + minTextWidth);
            }
            if (!kUtils.StringEmpty(this.noButton))
            {
                if (!kUtils.StringEmpty(this.yesButton))
                {
                    _kwindowDialog.DrawSeparator();
                    margins = (int)(margins + this.separatorVerticalStyle.fixedWidth);
                }
                if (GUILayout.Button(this.noButton, this.buttonStyle, GUILayout.MinHeight(this.maxButtonHeight)))
                {
                    k.windowDialogManager.ProcessButtonPress(this, kConstants.WDIALOG_NOBUTTON);
                }
                this.buttonStyle.CalcMinMaxWidth(new GUIContent(this.noButton), out minTextWidth, out maxTextWidth);
                margins = (int)(margins + minTextWidth);
            }
            if (!kUtils.StringEmpty(this.cancelButton))
            {
                if (!kUtils.StringEmpty(this.yesButton) || !kUtils.StringEmpty(this.noButton))
                {
                    _kwindowDialog.DrawSeparator();
                    margins = (int)(margins + this.separatorVerticalStyle.fixedWidth);
                }
                if (GUILayout.Button(this.cancelButton, this.buttonStyle, GUILayout.MinHeight(this.maxButtonHeight)))
                {
                    k.windowDialogManager.ProcessButtonPress(this, kConstants.WDIALOG_CANCELBUTTON);
                }
                this.buttonStyle.CalcMinMaxWidth(new GUIContent(this.cancelButton), out minTextWidth, out maxTextWidth);
                margins = (int)(margins + minTextWidth);
            }
        }
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.EndArea();
        // Width is the largest of header width, scaled minimum, button row and message width; for
        // example, 180, 250, 142 and 300 give 300.
        this.newWidth = (int)Mathf.Max(this.minimumHeaderWidth, this.minWidth * kGlobals.skinSize, margins, this.dialogWidth);
        // Height is an empty button's height plus, if there is a message, the label height, both
        // measured at maxButtonWidth.
        this.newHeight = (int)(this.buttonStyle.CalcHeight(new GUIContent(string.Empty), this.maxButtonWidth) + (this.dialogMsg != string.Empty ? this.labelStyle.CalcHeight(new GUIContent(this.dialogMsg), this.maxButtonWidth) : 0));
        // Resizing only on Repaint keeps the Layout and Repaint passes of one frame consistent.
        if (@event.type == EventType.Repaint)
        {
            base.ResizeToContentSize(this.newWidth, this.newHeight);
        }
    }

    /// <summary>
    /// Centres a vertical separator box in a column whose width equals the separator's fixed width,
    /// the same amount added to margins.
    /// </summary>
    private void DrawSeparator()
    {
        GUILayout.BeginVertical(new GUILayoutOption[] { GUILayout.Width(this.separatorVerticalStyle.fixedWidth) });
        GUILayout.FlexibleSpace();
        GUILayout.Box(string.Empty, this.separatorVerticalStyle, new GUILayoutOption[0]);
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Left empty, so this dialog adds no behaviour to Main.
    /// </summary>
    public override void Main()
    {
    }
}
