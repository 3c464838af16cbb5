/*
 * Four-choice quiz in which the answers are the four quadrants of one picture. Invisible quadrant
 * buttons store the clicked index while no answer is set. A later GUI pass, with buttons still
 * enabled, records the correct and wrong quadrants, fires a correct or wrong custom event and
 * disables the buttons, so the evaluation runs once. Coloured overlays are then drawn over the
 * recorded quadrants on every pass. SetImage clears the overlays and re-enables the buttons for a
 * new round.
 */
using UnityEngine;

[System.Serializable]
public class WindowQuizForgastestek : WindowQuiz
{
    public Texture2D image;

    /// <summary>
    /// Overlay drawn over the correct quadrant after an answer.
    /// </summary>
    public Texture2D foregroundCorrent;

    /// <summary>
    /// Overlay drawn over a wrongly clicked quadrant.
    /// </summary>
    public Texture2D foregroundWrong;

    /// <summary>
    /// A zero width means no overlay is drawn.
    /// </summary>
    private Rect correctRect;

    private Rect wrongRect;

    public override void SetImage(Texture2D _image)
    {
        image = _image;
        // Empty rects remove the previous round's overlays.
        wrongRect = new Rect(0, 0, 0, 0);
        correctRect = new Rect(0, 0, 0, 0);
        SetButtonsEnabled(true);
    }

    public override void SetCorrectAnswer(int index)
    {
        correctAnswer = index;
        // Resetting to -1 makes the quadrants clickable again.
        clickedAnswer = -1;
    }

    protected override void ContentQuiz(Rect rect, bool isRTL, Event @event)
    {
        if (!textsUpdated)
        {
            GetWindowTitle();
            textsUpdated = true;
        }
        bool isLetter = kService.data.IsLatin();
        GUIStyle buttonStyle = GUI.skin.GetStyle("Quiz Game Button");
        GUIStyle letrerStyle = GUI.skin.GetStyle("Quiz Game Letter Normal");
        GUIStyle questionLabelStyle = GUI.skin.GetStyle("Quiz Game Question Label");
        GUIStyle answerLabelStyle = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
        GUIStyle buttonSeparatorStyle = GUI.skin.GetStyle("Quiz Game Button Separator");
        // The x and y position of the GUI elements
        int x = 0;
        int y = 0;
        if ((bool)image)
            rect.width = image.width;
        if (!questionUpdated)
            if (isRTL)
            {
                question = kConverter.TextToRTL(rawQuestion, rect.width * kGlobals.skinSize, questionLabelStyle);
                UpdateHeight();
                questionUpdated = true;
            }
        y += questionLabelStyle.margin.top;
        int questionHeight = (int)questionLabelStyle.CalcHeight(new GUIContent(question), rect.width * kGlobals.skinSize);
        GUI.Label(new Rect(0, y, rect.width * kGlobals.skinSize, questionHeight), question, questionLabelStyle);
        y += questionHeight + questionLabelStyle.margin.bottom;
        if ((bool)image)
        {
            // Half the scaled size gives each quadrant; a 400x300 picture at skinSize 1 yields
            // 200x150 cells, with pos2 at x 200 and pos3 at y plus 150.
            Vector2 centerSize = new Vector2(image.width * kGlobals.skinSize * 0.5f, image.height * kGlobals.skinSize * 0.5f);
            Rect PicRect = new Rect(0, y, image.width * kGlobals.skinSize, image.height * kGlobals.skinSize);
            Rect pos1 = new Rect(PicRect.x, PicRect.y, centerSize.x, centerSize.y);
            Rect pos2 = new Rect(PicRect.x + centerSize.x, PicRect.y, centerSize.x, centerSize.y);
            Rect pos3 = new Rect(PicRect.x, PicRect.y + centerSize.y, centerSize.x, centerSize.y);
            Rect pos4 = new Rect(PicRect.x + centerSize.x, PicRect.y + centerSize.y, centerSize.x, centerSize.y);
            // Indices run 0 top-left, 1 top-right, 2 bottom-left and 3 bottom-right.
            if (clickedAnswer < 0)
            {
                if (GUI.Button(pos1, "", GUIStyle.none))
                {
                    clickedAnswer = 0;
                    Debug.Log(clickedAnswer);
                }
                if (GUI.Button(pos2, "", GUIStyle.none))
                {
                    clickedAnswer = 1;
                    Debug.Log(clickedAnswer);
                }
                if (GUI.Button(pos3, "", GUIStyle.none))
                {
                    clickedAnswer = 2;
                    Debug.Log(clickedAnswer);
                }
                if (GUI.Button(pos4, "", GUIStyle.none))
                {
                    clickedAnswer = 3;
                    Debug.Log(clickedAnswer);
                }
            }
            else if (buttonsEnabled)
            {
                // A correctAnswer outside 0 to 3 leaves correctRect empty, so no correct overlay
                // appears.
                if (correctAnswer == 0)
                {
                    correctRect = pos1;
                }
                else if (correctAnswer == 1)
                {
                    correctRect = pos2;
                }
                else if (correctAnswer == 2)
                {
                    correctRect = pos3;
                }
                else if (correctAnswer == 3)
                {
                    correctRect = pos4;
                }
                if (clickedAnswer == correctAnswer)
                {
                    // The argument array holds a single null element.
                    kService.events.DoCustomEvent("OnQuizCorrectAnswerClicked", new object[1]);
                }
                else
                {
                    if (clickedAnswer == 0)
                    {
                        wrongRect = pos1;
                    }
                    else if (clickedAnswer == 1)
                    {
                        wrongRect = pos2;
                    }
                    else if (clickedAnswer == 2)
                    {
                        wrongRect = pos3;
                    }
                    else if (clickedAnswer == 3)
                    {
                        wrongRect = pos4;
                    }
                    kService.events.DoCustomEvent("OnQuizWrongAnswerClicked", new object[1]);
                }
                SetButtonsEnabled(false);
            }
            // The picture is drawn before the overlays so they appear on top of it.
            GUI.DrawTexture(PicRect, image);
            if (correctRect.width > 0 && foregroundCorrent)
            {
                GUI.DrawTexture(correctRect, foregroundCorrent);
            }
            if (wrongRect.width > 0 && foregroundWrong)
            {
                GUI.DrawTexture(wrongRect, foregroundWrong);
            }
            // Advances by the scaled picture height.
            y += (int)(image.height * kGlobals.skinSize);
        }
        if (!heightUpdated)
        {
            // Uses the scaled width to match the drawn picture, plus 4 pixels below the content.
            ResizeToContentSize((int)(rect.width * kGlobals.skinSize), y + 4);
            heightUpdated = true;
        }
    }
}
