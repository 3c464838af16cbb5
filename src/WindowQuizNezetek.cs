/*
 * Draws a quiz body made of the question label and, when an image with a name is set, that image
 * centered below it. The image is scaled by the skin size, kept within the content width and
 * optionally capped in height. SetImage and SetCorrectAnswer prepare the next question.
 * ContentQuiz runs on each GUI pass, and its flags make the title load, the right-to-left
 * conversion and the window resize happen once while those flags stay set.
 */
using UnityEngine;

[System.Serializable]
public class WindowQuizNezetek : WindowQuiz
{
  // PROPERTIES: ----------------------------------------------------------------

  public Texture2D image;
  public int maxImageHeight;

  private Rect correctRect;
  private Rect wrongRect;


  // SET: ----------------------------------------------------------------------

  public override void SetImage(Texture2D _image)
  {
    image = _image;
    wrongRect = new Rect(0, 0, 0, 0);
    correctRect = new Rect(0, 0, 0, 0);
    SetButtonsEnabled(true);
  }

  public override void SetCorrectAnswer(int index)
  {
    correctAnswer = index;
    // -1 marks that no answer has been clicked yet.
    clickedAnswer = -1;
  }


  // CONTENT: ------------------------------------------------------------------

  protected override void ContentQuiz(Rect rect, bool isRTL, Event e)
  {
    if (!textsUpdated)
    {
      GetWindowTitle();
      textsUpdated = true;
    }

    bool isLatin = kService.data.IsLatin();

    GUIStyle buttonContinueStyle = GUI.skin.GetStyle("Quiz Game Button");
    GUIStyle letterStyle = GUI.skin.GetStyle("Quiz Game Letter Normal");
    GUIStyle questionStyle = GUI.skin.GetStyle("Quiz Game Question Label");
    GUIStyle answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
    GUIStyle separatorStyle = GUI.skin.GetStyle("Quiz Game Button Separator");
    GUIStyle imageStyle = new GUIStyle();

    int posY = 0;
    int i = 0;

    if (!questionUpdated)
    {
      // Only right-to-left text is converted, and only then is the flag set; left-to-right
      // questions are drawn as they are stored.
      if (isRTL)
      {
        question = kConverter.TextToRTL(rawQuestion, rect.width, questionStyle);
        UpdateHeight();
        questionUpdated = true;
      }
    }

    posY += questionStyle.margin.top;
    // The height is measured at the full content width, so it matches how the label will wrap.
    int questionHeight = (int)questionStyle.CalcHeight(new GUIContent(question), rect.width);
    GUI.Label(new Rect(0, posY, rect.width, questionHeight), question, questionStyle);
    posY += questionHeight + questionStyle.margin.bottom;

    if (image && image.name != string.Empty)
    {
      Rect imageRect;
      // Example: a 400x300 image, skinSize 1.5 and a content width of 500 gives width 600, cut to
      // 500, and height 375; with maxImageHeight 200 the cap is 300, so height becomes 300 and
      // width 400, centered at x 50.
      float width = image.width * kGlobals.skinSize;
      if (width > rect.width) width = rect.width;
      float height = ((float)image.height / (float)image.width) * width;

      if (maxImageHeight > 0 && height > maxImageHeight * kGlobals.skinSize)
      {
        height = maxImageHeight * kGlobals.skinSize;
        width = ((float)image.width / (float)image.height) * height;
      }

      imageRect = new Rect((rect.width - width) / 2, posY, width, height);
      imageStyle.normal.background = image;
      GUI.Box(imageRect, string.Empty, imageStyle);
      posY += (int)height;
    }

    if (!heightUpdated)
    {
      // posY is now the bottom of the drawn content and is used as the content height.
      ResizeToContentSize((int)rect.width, posY + 4);
      heightUpdated = true;
    }
  }
}
