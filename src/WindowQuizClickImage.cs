/*
 * Draws a quiz window with the question text, one or more question pictures scaled to the content
 * width, and a stack of clickable answer rows. Each row has an ABC letter or number badge.
 * SetImage appends textures to questionTexture. ContentQuiz measures the widest answer, converts
 * the question and answers for right-to-left once each, and then draws the rows centred as a
 * block. A row click goes to DoAnswerClick. After both clickedAnswer and correctAnswer are set,
 * the rows are restyled as correct, wrong or normal. On the first pass the window height is set
 * from the header, footer, padding and the final y.
 */
using UnityEngine;

using Boo.Lang.Runtime;


[System.Serializable]
public class WindowQuizClickImage : WindowQuiz
{
    /// <summary>
    /// Starts empty, and SetImage only appends, so repeated calls accumulate textures.
    /// </summary>
    protected Texture2D[] questionTexture = new Texture2D[0];

    public override void SetImage(Texture2D[] tex)
    {
        int idx = 0;
        int limit = tex.Length;
        for (; idx < limit; idx++)
        {
            // AddArrays builds a new array holding the old items plus this one texture.
            questionTexture = (Texture2D[])RuntimeServices.AddArrays(typeof(Texture2D), (System.Array)questionTexture, new Texture2D[1] { tex[idx] });
        }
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
        // The y position of the GUI elements
        int y = 0;
        int idx = 0;
        if (!questionUpdated)
        {
            if (isRTL)
            {
                question = kConverter.TextToRTL(rawQuestion, rect.width, questionLabelStyle);
                UpdateHeight();
                questionUpdated = true;
            }
        }
        // Draw the question label
        y += questionLabelStyle.margin.top;
        int questionHeight = (int)questionLabelStyle.CalcHeight(new GUIContent(question), rect.width);
        GUI.Label(
        new Rect(0, y, rect.width, questionHeight), question, questionLabelStyle);
        y += questionHeight + questionLabelStyle.margin.bottom;
        float maxHeight = 0;
        // Each texture is scaled to the rect width keeping its aspect ratio; a 200x100 texture in
        // a 400 wide rect is drawn 200 high. All are drawn at the same y, and only the tallest
        // advances y.
        if (questionTexture.Length > 0)
        {
            idx = 0;
            for (; idx < questionTexture.Length; idx++)
            {
                float actHeight = questionTexture[idx].height * (rect.width * 1.0f / (questionTexture[idx].width * 1.0f));
                if (actHeight > maxHeight)
                {
                    maxHeight = actHeight;
                }
                GUI.Label(new Rect(0, y, rect.width, actHeight), questionTexture[idx]);
            }
        }
        y = (int)(y + (maxHeight + questionLabelStyle.margin.bottom));
        //++++++++++++++++++++++++++++++++++++Answer+++++++++++++++++++++++++++++++++
        // Draw the answer stack
        // First see the maximum width of the answers (the width of the widest answer)
        int largestWidth = 0;
        // Badge width includes its left and right margins, so it is the full horizontal space a
        // badge takes.
        int letterWidth = (int)(letrerStyle.fixedWidth + letrerStyle.margin.left + letrerStyle.margin.right);
        idx = 0;
        int limit = rawAnswers.Length;
        // Finds the widest answer, capped at the space left beside the badge; with width 400,
        // badge 40 and an answer measuring 500, the cap gives 360.
        for (; idx < limit; idx++)
        {
            float tmpWidth = rect.width - letterWidth;
            string s = isRTL ? kConverter.TextToRTL(rawAnswers[idx]) : rawAnswers[idx];
            Vector2 sizes = answerLabelStyle.CalcSize(new GUIContent(s));
            if (sizes.x < tmpWidth)
            {
                tmpWidth = sizes.x;
            }
            if (tmpWidth > largestWidth)
            {
                largestWidth = (int)tmpWidth;
            }
        }

        // Right-to-left answers are rebuilt once, wrapped to largestWidth; otherwise the existing
        // answers array is drawn as it is.
        if (!answersUpdated)
        {
            if (isRTL)
            {
                answers = new string[0] {  };
                idx = 0;
                limit = rawAnswers.Length;
                for (; idx < limit; idx++)
                {
                    answers = (string[])RuntimeServices.AddArrays(typeof(string), (System.Array)answers, new string[1] { kConverter.TextToRTL(rawAnswers[idx], largestWidth, answerLabelStyle) });
                }
                UpdateHeight();
                answersUpdated = true;
            }
        }
        // Calculate the x-coordinate where both 
        // the answer block and the separate sign should be placed
        float startX = isRTL
        ? ((rect.width * 0.5f) + (largestWidth / 2) + (letterWidth / 2))
        : ((rect.width * 0.5f) - (largestWidth / 2) + (letterWidth / 2));

        // Cycle trough all the answers
        idx = 0;
        limit = answers.Length;
        for (; idx < limit; idx++)
        {
            // Row styles change only once both a click and a correct index exist, and every branch
            // sets both styles so no row keeps the previous row's style.
            if (clickedAnswer > -1 && correctAnswer > -1)
            {
                if (idx == clickedAnswer && idx != correctAnswer)
                {
                    letrerStyle = GUI.skin.GetStyle("Quiz Game Letter Wrong");
                    answerLabelStyle = GUI.skin.GetStyle("Quiz Game Answer Label Wrong");
                }
                else if (idx == correctAnswer)
                {
                    letrerStyle = GUI.skin.GetStyle("Quiz Game Letter Correct");
                    answerLabelStyle = GUI.skin.GetStyle("Quiz Game Answer Label Correct");
                }
                else
                {
                    letrerStyle = GUI.skin.GetStyle("Quiz Game Letter Normal");
                    answerLabelStyle = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
                }
            }
            // Set the sizes of the buttons, boxes, labels etc.
            int height = (int)buttonStyle.fixedHeight;
            int labelHeight = (int)answerLabelStyle.CalcHeight(new GUIContent(answers[idx]), largestWidth);
            if (labelHeight > height)
            {
                height = labelHeight;
            }
            height += buttonStyle.margin.top + buttonStyle.margin.bottom;

            // Draw the background as a button
            // Draw the answer label
            Rect buttonRect = new Rect(0, y, rect.width, height);
            // The full-width invisible button exists only while buttons are enabled and nothing
            // has been clicked, so only one answer can be chosen.
            if (buttonsEnabled && clickedAnswer < 0)
            {
                if (GUI.Button(buttonRect, "", GUIStyle.none))
                {
                    DoAnswerClick(idx);
                }
            }
            // In right-to-left the answer sits left of the badge; for the example above, startX is
            // 320 and the answer starts at 80.
            float startX_1 = isRTL ? (startX - largestWidth - letterWidth) : startX;
            Rect answerRect = new Rect(
            startX_1, y, largestWidth, height);
            GUI.Label(answerRect, answers[idx], answerLabelStyle);

            // Draw the letter label
            string text = isLetter ? (string)RuntimeServices.op_Addition("", kConstants.QUIZ_ABC_LETTERS[idx]) : (string)RuntimeServices.op_Addition("", idx);
            float startX_2 = isRTL ? (startX - letterWidth + letrerStyle.margin.left) : (startX - letterWidth);
            Rect numberRect = new Rect(
            startX_2, y + ((height / 2) - (letrerStyle.fixedHeight * 0.5f)), letrerStyle.fixedWidth, letrerStyle.fixedHeight);
            GUI.Label(numberRect, text, letrerStyle);

            // Draw the separator between the anwers
            y += height;
            // Separators go only between rows, never after the last one.
            if (idx < (answers.Length - 1))
            {
                Rect rect1 = new Rect(0, y, rect.width, buttonSeparatorStyle.fixedHeight);
                GUI.Box(rect1, "", buttonSeparatorStyle);
                y = (int)(y + buttonSeparatorStyle.fixedHeight);
            }
        }
        if (!heightUpdated)
        {
            // Total height is header, footer and content padding plus the content y and 4 pixels,
            // while the width is kept.
            int windowHeight = (int)(headerStyle.fixedHeight + footerStyle.fixedHeight
            + contentStyle.padding.top + contentStyle.padding.bottom
            + y + 4);
            SetSize(width, (int)(windowHeight));
            heightUpdated = true;
        }
    }
}
