/*
 * Quiz window that delegates its content drawing to an assigned WindowInfo and keeps the rect that
 * call returns. Update uses that rect to grow or shrink the window to the content's bottom edge,
 * except while the button state is Evaluate. The remaining overrides pass straight through to the
 * base class.
 */
using UnityEngine;

[System.Serializable]
public class WindowQuizTortTopoCsatak : WindowQuiz
{
  // PROPERTIES: ----------------------------------------------------------------

  public WindowInfo windowInfo;
  protected Rect cumulativeRect;


  // AWAKE: ---------------------------------------------------------------------

  public override void Awake() { base.Awake(); }


  // UPDATE: --------------------------------------------------------------------

  public override void Update()
  {
    base.Update();
    // The width is never less than minimumHeaderWidth, and both candidate widths have the content
    // offset removed; the height ends at cumulativeRect's bottom.
    if (buttonState != QuizButtonState.Evaluate && IsSizeValid(new Vector2(cumulativeRect.width, cumulativeRect.height)))
      ResizeToContentSize((int)Mathf.Max(minimumHeaderWidth - GetContentSizeOffset().x, width - GetContentSizeOffset().x), (int)(cumulativeRect.y + cumulativeRect.height));
  }

  protected override bool IsSizeValid(Vector2 textSize)
  {
    // A zero size or an exact one by one size makes Update skip resizing.
    return !(textSize == Vector2.zero || textSize == Vector2.one);
  }


  // HEADERS: -------------------------------------------------------------------

  protected override void Header(Rect rect, bool isRTL, Event e)
  {
    base.Header(rect, isRTL, e);
  }


  // CONTENT: -------------------------------------------------------------------

  protected override void ContentQuiz(Rect rect, bool isRTL, Event e)
  {
    if (!textsUpdated)
    {
      GetWindowTitle();
      textsUpdated = true;
    }

    // When no WindowInfo is assigned, the stored rect stays as it was; its all-zero default fails
    // IsSizeValid, so no resize happens.
    if (windowInfo) cumulativeRect = windowInfo.Content(rect, isRTL, e, true);
  }


  // FOOTERS: -------------------------------------------------------------------

  protected override void Footer(Rect rect, bool isRTL, Event e)
  {
    base.Footer(rect, isRTL, e);
  }


  // ON DISABLE: ----------------------------------------------------------------

  public override void OnDisable()
  {
    base.OnDisable();
  }
}
