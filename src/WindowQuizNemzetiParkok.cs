/*
 * Quiz window whose content is drawn by a linked WindowInfo. ContentQuiz stores the rect returned
 * by WindowInfo.Content, and Update resizes the window to that rect every frame while the button
 * state is not Evaluate.
 */
using LitJson;
using System;
using UnityEngine;

[System.Serializable]
public class WindowQuizNemzetiParkok : WindowQuiz
{
    public WindowInfo windowInfo;

    /// <summary>
    /// Rect returned by the last WindowInfo.Content call; Update reads it to size the window.
    /// </summary>
    protected Rect cumulativeRect;

    public WindowQuizNemzetiParkok()
    {
    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void Update()
    {
        base.Update();
        // The width is the larger of the minimum header width and the current width, each minus
        // the content offset. The height reaches the bottom of the content rect, its y plus its
        // height.
        if (this.buttonState != QuizButtonState.Evaluate && this.IsSizeValid(new Vector2(this.cumulativeRect.width, this.cumulativeRect.height))) this.ResizeToContentSize((int)Mathf.Max(this.minimumHeaderWidth - this.GetContentSizeOffset().x, this.width - this.GetContentSizeOffset().x), (int)((float)this.cumulativeRect.y + this.cumulativeRect.height));
    }

    /// <summary>
    /// Sizes of (0,0) and (1,1) count as invalid, so no resize happens until the content reports
    /// any other size.
    /// </summary>
    protected override bool IsSizeValid(Vector2 textSize)
    {
        bool result;

        if (textSize == Vector2.zero) result = false; else if (textSize == Vector2.one) result = false; else result = true;
        return result;
    }

    protected override void Header(Rect rect, bool isRTL, Event @event)
    {
        base.Header(rect, isRTL, @event);
    }

    protected override void ContentQuiz(Rect rect, bool isRTL, Event @event)
    {
        if (!this.textsUpdated)
        {
            this.GetWindowTitle();
            this.textsUpdated = true;
        }
        if (this.windowInfo) this.cumulativeRect = this.windowInfo.Content(rect, isRTL, @event, true);
    }

    protected override void Footer(Rect rect, bool isRTL, Event @event)
    {
        base.Footer(rect, isRTL, @event);
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    public override void OnLanguageChanged(object[] @params)
    {
        base.OnLanguageChanged(@params);
    }

    /// <summary>
    /// Empty override, so a skin change does nothing here, and the base handler is not called.
    /// </summary>
    public override void OnSkinChanged(object[] @params)
    {
    }
}
