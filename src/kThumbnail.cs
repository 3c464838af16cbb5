/*
 * Fades a thumbnail image in above the control button that owns it and fades it out again,
 * switching smoothly between buttons. Show either starts a fade-in or, when already visible,
 * starts a fade-out, recording a pending switch when the button differs. Update advances the alpha
 * each frame and, at the end of a fade-out, hides the thumbnail and shows the pending one. OnGUI
 * draws the image with the current alpha whenever a complete thumbnail is set.
 */
#pragma warning disable 109

using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;
using Debug = System.Diagnostics.Debug;

/// <summary>
/// Everything needed to draw one thumbnail; OnGUI draws nothing unless image, parent and a
/// non-NULLRECT parentRect are all set.
/// </summary>
[Serializable]
public class ThumbnailStruct
{
    public Texture2D image;

    public ControlButtonStruct parent;

    public Rect parentRect;

    public ThumbnailStruct()
    {
        parentRect = kConstants.NULLRECT;
    }

    public virtual void ResetData()
    {
        image = null;
        parent = null;
        parentRect = kConstants.NULLRECT;
    }

    public virtual bool HasParent()
    {
        return !RuntimeServices.EqualityOperator((object)parent, (object)null);
    }
}
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/Thumbnail")]
public class kThumbnail : kGUIBase
{
    public float speed = 10;

    private float currentAlpha;

    private GUIFadingState fadingState = GUIFadingState.None;

    private ThumbnailStruct thumbnail = new ThumbnailStruct();

    private bool isSwitching;

    private ThumbnailStruct switchToThumbnail = new ThumbnailStruct();

    /// <summary>
    /// Starts disabled until the first Show.
    /// </summary>
    public override void Awake()
    {
        SetEnabled(false);
    }

    public override void Update()
    {
        if (!(fadingState == GUIFadingState.None))
        {
            switch (fadingState)
            {
                case GUIFadingState.FadingIn:
                    // Exponential approach, e.g. speed 10 and deltaTime 0.016 moves alpha from 0
                    // to 0.16; it never reaches 1, so values above 0.98 snap to 1.
                    currentAlpha = Mathf.Lerp(currentAlpha, 1, (Time.deltaTime * speed));
                    if (!(currentAlpha <= 0.98f))
                    {
                        fadingState = GUIFadingState.None;
                        currentAlpha = 1;
                    }
                    break;
                case GUIFadingState.FadingOut:
                    currentAlpha = Mathf.Lerp(currentAlpha, 0, (Time.deltaTime * speed));
                    if (!(currentAlpha >= 0.02f))
                    {
                        // The pending switch is copied first because HideImmediate disables the
                        // component, OnDisable clears both fields, and the Show call comes after.
                        bool isSwitching = this.isSwitching;
                        ThumbnailStruct switchToThumbnail = this.switchToThumbnail;
                        HideImmediate();
                        if (isSwitching)
                        {
                            Show(switchToThumbnail);
                        }
                    }
                    break;
            }
        }
    }

    public override void Show(ThumbnailStruct _thumbnail)
    {
        kThumbnail scope = this;
        if (enabled)
        {
            // Showing the same button's thumbnail while visible acts as a toggle and hides it; a
            // different button queues a switch that happens once the fade-out ends.
            if (RuntimeServices.EqualityOperator(thumbnail.parent, _thumbnail.parent))
            {
                Hide();
            }
            else
            {
                switchToThumbnail = _thumbnail;
                isSwitching = true;
                Hide();
            }
        }
        else
        {
            scope.SetThumbnail(_thumbnail);
            currentAlpha = 0;
            fadingState = GUIFadingState.FadingIn;
            isSwitching = false;
            switchToThumbnail = null;
            SetEnabled(true);
            kService.events.DoThumbnailShow(_thumbnail);
        }
    }

    public override void Hide()
    {
        if (enabled)
        {
            fadingState = GUIFadingState.FadingOut;
        }
    }

    /// <summary>
    /// ResetData clears the ThumbnailStruct passed to Show, so callers holding that object see it
    /// emptied.
    /// </summary>
    public override void HideImmediate()
    {
        SetEnabled(false);
        kService.events.DoThumbnailHide(thumbnail);
        thumbnail.ResetData();
        thumbnail = null;
    }

    public override ThumbnailStruct GetThumbnail()
    {
        return thumbnail;
    }

    private void SetThumbnail(ThumbnailStruct _thumbnail)
    {
        thumbnail = _thumbnail;
    }

    public override void OnGUI()
    {
        if ((thumbnail != null)
                && (thumbnail.image
                && ((thumbnail.parent != null)
                && (thumbnail.parentRect != kConstants.NULLRECT))))
        {
            GUI.skin = k.skinManager.GetCurrentGUISkin();
            GUI.depth = kConstants.GUI_DEPTH_THUMBNAIL;
            float alpha = currentAlpha;
            Color initColor = GUI.color;
            initColor.a = alpha;
            GUI.color = initColor;
            GUIStyle labelStyle = GUI.skin.GetStyle("Thumbnail");
            int width = (int)(kConstants.THUMBNAIL_WIDTH * kGlobals.skinSize);
            int height = (int)(kConstants.THUMBNAIL_HEIGHT * kGlobals.skinSize);
            // Centered over the button; parentRect.y is counted from the screen bottom, so
            // subtracting it from the bottom places the thumbnail above the button. Example:
            // bottom 768, y 60, height 100, padding 5+5 gives 598.
            Rect position = new Rect(
                (thumbnail.parentRect.x + ((thumbnail.parentRect.width / 2) - (width / 2))),
                ((kScreen.rect.bottom - thumbnail.parentRect.y) - height - labelStyle.padding.top - labelStyle.padding.bottom + (labelStyle.margin.top - labelStyle.margin.bottom)),
                (width + labelStyle.padding.left + labelStyle.padding.right),
                (height + labelStyle.padding.top + labelStyle.padding.bottom)
            );

            // Keeps the thumbnail at least one pixel from the left edge and within the right edge
            // before the margin offset is applied.
            if (!(position.x >= 1))
            {
                position.x = 1;
            }
            else if (!(position.x + position.width <= kScreen.rect.right))
            {
                position.x = kScreen.rect.right - position.width;
            }

            position.x = position.x + (labelStyle.margin.left - labelStyle.margin.right);

            GUI.BeginGroup(position, string.Empty, labelStyle);
                GUI.DrawTexture(
                    new Rect(
                        labelStyle.padding.left,
                        labelStyle.padding.top,
                        width,
                        height
                    ),
                    thumbnail.image
                );
            GUI.EndGroup();
            // GUI.color is global state, so the alpha is restored to 1 for later GUI drawing.
            float alpha2 = 1;
            Color color = GUI.color;
            color.a = alpha2;
            GUI.color = color;
        }
    }

    /// <summary>
    /// Clears fade and switch state so a later Show starts from a clean fade-in.
    /// </summary>
    public override void OnDisable()
    {
        fadingState = GUIFadingState.None;
        currentAlpha = 0;
        isSwitching = false;
        switchToThumbnail = null;
    }

    public override void Main()
    {
    }
}
