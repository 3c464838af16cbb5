/*
 * Draws a quiz body with three parts: the question, then an image scaled by imageScale with an
 * optional silhouette behind it, then a column of answer rows. Each answer row has a letter or
 * number marker. Each row is an invisible button that only reports a click while buttons are
 * enabled and nothing has been clicked yet. When both clickedAnswer and correctAnswer are set, the
 * clicked wrong row and the correct row switch to their own styles. The window height is fixed
 * once from the final layout position.
 */
using UnityEngine;

[System.Serializable]
public class WindowQuizRobot : WindowQuiz
{
  // PROPERTIES: ----------------------------------------------------------------

  public float imageScale = 1f;
  public Texture2D image;
  public Texture2D imageSilouette;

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

  public override void SetImageSilouette(Texture2D _image)
  {
    imageSilouette = _image;
    wrongRect = new Rect(0, 0, 0, 0);
    correctRect = new Rect(0, 0, 0, 0);
    SetButtonsEnabled(true);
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

    GUIStyle buttonAnswerStyle = GUI.skin.GetStyle("Quiz Game Button");
    GUIStyle letterAnswerStyle = GUI.skin.GetStyle("Quiz Game Letter Normal");
    GUIStyle questionStyle = GUI.skin.GetStyle("Quiz Game Question Label");
    GUIStyle answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
    GUIStyle separatorStyle = GUI.skin.GetStyle("Quiz Game Button Separator");

    int posY = 0, i = 0;

    // rect is a struct passed by value, so widening it to fit the image only affects this pass's
    // layout.
    if (image) rect.width = Mathf.Max(rect.width, image.width * imageScale);

    if (!questionUpdated)
    {
      if (isRTL)
      {
        question = kConverter.TextToRTL(rawQuestion, rect.width, questionStyle);
        UpdateHeight();
        questionUpdated = true;
      }
    }

    posY += questionStyle.margin.top;
    int questionHeight = (int)questionStyle.CalcHeight(new GUIContent(question), rect.width);
    GUI.Label(new Rect(0, posY, rect.width, questionHeight), question, questionStyle);
    posY += questionHeight + questionStyle.margin.bottom;

    float imageX;
    Rect imageRect;
    if (image)
    {
      imageX = (Mathf.Max(0f, (rect.width - image.width * imageScale) * 0.5f));
      imageRect = new Rect(imageX, posY, image.width * imageScale, image.height * imageScale);
      // The silhouette is drawn first so the image is painted over it in the same rect.
      if (imageSilouette) GUI.DrawTexture(imageRect, imageSilouette);
      GUI.DrawTexture(imageRect, image);
      posY += (int)(image.height * imageScale);
    }

    int maxButtonWidth = 0;
    float buttonWidth;
    string temp;
    Vector2 textSize;
    // Horizontal space taken by the marker, including its margins, and subtracted from the room
    // left for answer text.
    int sumButtonWidths = (int)(letterAnswerStyle.fixedWidth + letterAnswerStyle.margin.left + letterAnswerStyle.margin.right);

    // get max button width
    for (i = 0; i < rawAnswers.Length; i++)
    {
      buttonWidth = rect.width - sumButtonWidths;
      temp = isRTL ? kConverter.TextToRTL(rawAnswers[i]) : rawAnswers[i];
      textSize = answerStyle.CalcSize(new GUIContent(temp));
      if (textSize.x <= rect.width - sumButtonWidths) buttonWidth = textSize.x;
      if (buttonWidth > maxButtonWidth) maxButtonWidth = (int)buttonWidth;
    }

    if (!answersUpdated)
    {
      if (isRTL)
      {
        answers = new string[0];
        // Answers are rewrapped to the shared label width, so every row wraps at the same width.
        for (i = 0; i < rawAnswers.Length; i++) { System.Array.Resize(ref answers, answers.Length + 1); answers[answers.Length - 1] = kConverter.TextToRTL(rawAnswers[i], maxButtonWidth, answerStyle); }
        UpdateHeight();
        answersUpdated = true;
      }
    }

    // For left-to-right text this is the label's left edge, and for right-to-left text its right
    // edge; the halves use integer division. Example: width 400, maxButtonWidth 200, marker 50
    // gives 125 for left-to-right, and for right-to-left 325, which puts the label at 75.
    float posX = !isRTL ? rect.width / 2 - (maxButtonWidth / 2) + (sumButtonWidths / 2) : rect.width / 2 + (maxButtonWidth / 2) + (sumButtonWidths / 2);

    for (i = 0; i < answers.Length; i++)
    {
      // The else clauses bind to the inner if, so every other row resets to the normal styles;
      // this is needed because the style variables carry over from the previous row.
      if (clickedAnswer > -1 && correctAnswer > -1)
        if (i == clickedAnswer && i != correctAnswer)
        {
          letterAnswerStyle = GUI.skin.GetStyle("Quiz Game Letter Wrong");
          answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Wrong");
        }
        else
          if (i == correctAnswer)
          {
            letterAnswerStyle = GUI.skin.GetStyle("Quiz Game Letter Correct");
            answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Correct");
          }
          else
          {
            letterAnswerStyle = GUI.skin.GetStyle("Quiz Game Letter Normal");
            answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
          }

      // The row is as tall as the button's fixed height or the wrapped answer, whichever is
      // larger, plus the button margins.
      int itemHeight = (int)buttonAnswerStyle.fixedHeight;
      int answerHeight = (int)answerStyle.CalcHeight(new GUIContent(answers[i]), maxButtonWidth);
      if (answerHeight > itemHeight) itemHeight = answerHeight;
      itemHeight += buttonAnswerStyle.margin.top + buttonAnswerStyle.margin.bottom;

      Rect buttonOptionRect = new Rect(0, posY, rect.width, itemHeight);
      if (buttonsEnabled && (clickedAnswer < 0) && GUI.Button(buttonOptionRect, string.Empty, GUIStyle.none)) DoAnswerClick(i);

      float labelX = !isRTL ? posX : posX - (maxButtonWidth) - sumButtonWidths;
      Rect labelOptionRect = new Rect(labelX, posY, maxButtonWidth, itemHeight);
      GUI.Label(labelOptionRect, answers[i], answerStyle);

      // Non-Latin text gets the number i + 1 passed through the right-to-left converter; Latin
      // text gets the letter at index i.
      string letter = !isLatin ? kConverter.TextToRTL("" + (i + 1)) : "" + kConstants.QUIZ_ABC_LETTERS[i];
      float letterX = isRTL ? posX - sumButtonWidths + letterAnswerStyle.margin.left : posX - sumButtonWidths;
      // The marker is centered vertically within the row.
      Rect letterRect = new Rect(letterX, posY + (itemHeight / 2 - letterAnswerStyle.fixedHeight / 2), letterAnswerStyle.fixedWidth, letterAnswerStyle.fixedHeight);
      GUI.Label(letterRect, letter, letterAnswerStyle);

      posY += itemHeight;

      // Separators go only between rows, not after the last one.
      if (i < answers.Length - 1)
      {
        Rect separatorRect = new Rect(0, posY, rect.width, separatorStyle.fixedHeight);
        GUI.Box(separatorRect, string.Empty, separatorStyle);
        posY += (int)separatorStyle.fixedHeight;
      }
    }

    if (!heightUpdated)
    {
      // The width is kept, and the height adds header, footer, padding and the content height.
      int newHeight = (int)(headerStyle.fixedHeight + footerStyle.fixedHeight + contentStyle.padding.top + contentStyle.padding.bottom + posY + 4);
      SetSize(width, newHeight);
      heightUpdated = true;
    }
  }
}
