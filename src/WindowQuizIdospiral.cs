/*
 * Quiz window that draws a question, then optional event and year sections each under a shaded
 * header, then a column of lettered answer rows placed around a shared centre line. Each setter
 * stores its text twice. The raw copy is kept so that, in right-to-left languages, ContentQuiz can
 * wrap it with kConverter.TextToRTL at the current width, cache the result and mark it as updated.
 * When the width changes, SetSize clears those marks through UpdateQuestionEvent and
 * UpdateQuestionYear, so the next draw wraps the text again. ContentQuiz moves a y cursor down as
 * it draws and, once per heightUpdated cycle, resizes the window to fit.
 */
using Boo.Lang.Runtime;
using LitJson;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Accessories/Windows/WindowQuiz")]
public class WindowQuizIdospiral : WindowQuiz
{
    /// <summary>
    /// Extra height in unscaled pixels added below each section header's text; it is multiplied by
    /// kGlobals.skinSize when drawn.
    /// </summary>
    public int textPadding;

    /// <summary>
    /// Event text as drawn; in right-to-left languages this becomes the TextToRTL-wrapped form of
    /// rawQuestionEvent.
    /// </summary>
    protected string questionEvent;

    /// <summary>
    /// Unconverted event text, kept so it can be wrapped again after a width change and so
    /// ReadContent can send it to speech.
    /// </summary>
    protected string rawQuestionEvent;

    protected string questionEventHeader;

    protected string rawQuestionEventHeader;

    /// <summary>
    /// The year text and its header use the same pairing of drawn and raw copies as the event
    /// fields.
    /// </summary>
    protected string questionYear;

    protected string rawQuestionYear;

    protected string questionYearHeader;

    protected string rawQuestionYearHeader;

    /// <summary>
    /// False means ContentQuiz must still wrap the event text for right-to-left display;
    /// ResetWindow clears it, and so does UpdateQuestionEvent in right-to-left languages.
    /// </summary>
    protected bool questionEventUpdated;

    protected bool questionYearUpdated;

    /// <summary>
    /// The padding defaults to 10, and every text field starts as an empty string until
    /// SetQuestionEvent or SetQuestionYear supplies text.
    /// </summary>
    public WindowQuizIdospiral()
    {
        this.textPadding = 10;
        this.questionEvent = string.Empty;
        this.rawQuestionEvent = string.Empty;
        this.questionEventHeader = string.Empty;
        this.rawQuestionEventHeader = string.Empty;
        this.questionYear = string.Empty;
        this.rawQuestionYear = string.Empty;
        this.questionYearHeader = string.Empty;
        this.rawQuestionYearHeader = string.Empty;
    }

    /// <summary>
    /// Clearing both flags after the base reset makes the next ContentQuiz redo the right-to-left
    /// wrapping of the event and year texts.
    /// </summary>
    public override void ResetWindow()
    {
        base.ResetWindow();
        this.questionEventUpdated = false;
        this.questionYearUpdated = false;
    }

    /// <summary>
    /// Only a change of width triggers the updates, since wrapping depends on width. The comparison
    /// with lastWidth is made before base.SetSize runs.
    /// </summary>
    public override void SetSize(int newWidth, int newHeight)
    {
        if (this.lastWidth != newWidth)
        {
            this.UpdateQuestionEvent();
            this.UpdateQuestionYear();
        }
        base.SetSize(newWidth, newHeight);
    }

    /// <summary>
    /// Speech is requested only when the combined raw question and event text differs from the last
    /// text and is not blank. lastSpeechText is updated even for blank text, so the same text is
    /// not handled again on the next call.
    /// </summary>
    public override void ReadContent()
    {
        string text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.rawQuestion, " "), this.rawQuestionEvent);
        if (this.lastSpeechText != text)
        {
            if (text != null && text.Trim() != string.Empty) k.textToSpeech.GetSpeechByType(text, "WindowQuiz");
            this.lastSpeechText = text;
        }
    }

    /// <summary>
    /// The text is wrapped in a leading and a trailing newline, so Battle is stored as a newline,
    /// Battle and a newline, which adds a blank line above and below it. The drawn copy starts
    /// equal to the raw one; ContentQuiz replaces it with a right-to-left version only while
    /// questionEventUpdated is false.
    /// </summary>
    public override void SetQuestionEvent(string header, string text)
    {
        this.questionEvent = RuntimeServices.op_Addition(RuntimeServices.op_Addition("\n", text), "\n");
        this.rawQuestionEvent = RuntimeServices.op_Addition(RuntimeServices.op_Addition("\n", text), "\n");
        this.questionEventHeader = header;
        this.rawQuestionEventHeader = header;
    }

    /// <summary>
    /// Stores the text the same way as SetQuestionEvent. It also requests speech for the year text
    /// at once, unless kUtils.StringsEqual reports it equal to a question mark.
    /// </summary>
    public override void SetQuestionYear(string header, string text)
    {
        this.questionYear = RuntimeServices.op_Addition(RuntimeServices.op_Addition("\n", text), "\n");
        this.rawQuestionYear = RuntimeServices.op_Addition(RuntimeServices.op_Addition("\n", text), "\n");
        this.questionYearHeader = header;
        this.rawQuestionYearHeader = header;
        if (!kUtils.StringsEqual(this.rawQuestionYear, "?")) k.textToSpeech.GetSpeechByType(this.rawQuestionYear, "WindowQuiz");
    }

    /// <summary>
    /// In right-to-left languages, clearing the flag leaves the work to ContentQuiz, which has the
    /// rect width that TextToRTL needs. Otherwise no conversion is needed, so the method only calls
    /// UpdateHeight and marks the text as done.
    /// </summary>
    public override void UpdateQuestionEvent()
    {
        if (kService.data.IsRightToLeft()) this.questionEventUpdated = false; else
        {
            this.UpdateHeight();
            this.questionEventUpdated = true;
        }
    }

    /// <summary>
    /// Same logic as UpdateQuestionEvent, applied to the year text.
    /// </summary>
    public override void UpdateQuestionYear()
    {
        if (kService.data.IsRightToLeft()) this.questionYearUpdated = false; else
        {
            this.UpdateHeight();
            this.questionYearUpdated = true;
        }
    }

    /// <summary>
    /// Draws from top to bottom with a running y cursor: the question, the optional event block,
    /// the optional year block, then one row per answer with separator boxes between rows. At the
    /// end, y holds the total content height.
    /// </summary>
    protected override void ContentQuiz(Rect rect, bool isRTL, Event @event)
    {
        // The title is fetched once per textsUpdated cycle instead of on every draw.
        if (!this.textsUpdated)
        {
            this.GetWindowTitle();
            this.textsUpdated = true;
        }
        bool isLatin = kService.data.IsLatin();
        GUIStyle buttonStyle = GUI.skin.GetStyle("Quiz Game Button");
        GUIStyle letterStyle = GUI.skin.GetStyle("Quiz Game Letter Normal");
        GUIStyle questionStyle = GUI.skin.GetStyle("Quiz Game Question Label");
        GUIStyle answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
        GUIStyle separatorStyle = GUI.skin.GetStyle("Quiz Game Button Separator");
        GUIStyle headerLabelStyle = null;
        GUIStyle plainLabelStyle = null;
        // A fresh copy of the skin's label style is made on each call and given the background of
        // the current skin's selected game button, so headers appear as shaded bands. Zero margin
        // and padding let the text fill the band.
        headerLabelStyle = new GUIStyle((GUIStyle)"label");
        headerLabelStyle.normal.background = kService.skinManager.GetCurrentGUISkin().GetStyle("Text Game Button Selected").normal.background;
        headerLabelStyle.alignment = TextAnchor.MiddleCenter;
        headerLabelStyle.margin = new RectOffset(0, 0, 0, 0);
        headerLabelStyle.padding = new RectOffset(0, 0, 0, 0);
        plainLabelStyle = new GUIStyle((GUIStyle)"label");
        plainLabelStyle.alignment = TextAnchor.MiddleCenter;
        plainLabelStyle.margin = new RectOffset(0, 0, 0, 0);
        plainLabelStyle.padding = new RectOffset(0, 0, 0, 0);
        // Zeroing the separator's margin and padding leaves each separator box at fixedHeight with
        // no space around it.
        separatorStyle.margin = new RectOffset(0, 0, 0, 0);
        separatorStyle.padding = new RectOffset(0, 0, 0, 0);
        int y = 0;
        int i = 0;
        // Right-to-left conversion happens here rather than in the setters because TextToRTL needs
        // rect.width and a style to break lines. Each block runs once, until its flag is cleared
        // again.
        if (!this.questionEventUpdated)
        {
            if (isRTL)
            {
                this.questionEventHeader = kConverter.TextToRTL(this.rawQuestionEventHeader, rect.width, headerLabelStyle);
                this.questionEvent = kConverter.TextToRTL(this.rawQuestionEvent, rect.width, questionStyle);
                this.UpdateHeight();
                this.questionEventUpdated = true;
            }
        }
        if (!this.questionYearUpdated)
        {
            if (isRTL)
            {
                this.questionYearHeader = kConverter.TextToRTL(this.rawQuestionYearHeader, rect.width, headerLabelStyle);
                this.questionYear = kConverter.TextToRTL(this.rawQuestionYear, rect.width, questionStyle);
                this.UpdateHeight();
                this.questionYearUpdated = true;
            }
        }
        if (!this.questionUpdated)
        {
            if (isRTL)
            {
                this.question = kConverter.TextToRTL(this.rawQuestion, rect.width, questionStyle);
                this.UpdateHeight();
                this.questionUpdated = true;
            }
        }
        y = y + questionStyle.margin.top;
        // Heights are measured with CalcHeight at the full content width, so each label wraps
        // within the space reserved for it.
        int questionHeight = (int)questionStyle.CalcHeight(new GUIContent(this.question), rect.width);
        GUI.Label(new Rect((float)0, (float)y, rect.width, (float)questionHeight), this.question, questionStyle);
        y = y + (questionHeight + questionStyle.margin.bottom);
        // Event block: a separator, the shaded header, another separator, then the event text. The
        // year block below repeats this layout.
        if (!kUtils.StringEmpty(this.questionEvent))
        {
            GUI.Box(new Rect((float)0, (float)y, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
            y = (int)((float)y + separatorStyle.fixedHeight);
            // The header band height is rounded up after adding the scaled padding. For example, a
            // text height of 20 with textPadding 10 and skinSize 1.5 gives 35.
            int eventHeaderHeight = (int)Mathf.Ceil(headerLabelStyle.CalcHeight(new GUIContent(this.questionEventHeader), rect.width) + (float)this.textPadding * kGlobals.skinSize);
            GUI.Label(new Rect((float)0, (float)y, rect.width, (float)eventHeaderHeight), this.questionEventHeader, headerLabelStyle);
            y = y + eventHeaderHeight;
            GUI.Box(new Rect((float)0, (float)y, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
            y = (int)((float)y + separatorStyle.fixedHeight);
            int eventHeight = (int)questionStyle.CalcHeight(new GUIContent(this.questionEvent), rect.width);
            GUI.Label(new Rect((float)0, (float)y, rect.width, (float)eventHeight), this.questionEvent, questionStyle);
            y = y + eventHeight;
        }
        if (!kUtils.StringEmpty(this.questionYear))
        {
            GUI.Box(new Rect((float)0, (float)y, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
            y = (int)((float)y + separatorStyle.fixedHeight);
            int yearHeaderHeight = (int)Mathf.Ceil(headerLabelStyle.CalcHeight(new GUIContent(this.questionYearHeader), rect.width) + (float)this.textPadding * kGlobals.skinSize);
            GUI.Label(new Rect((float)0, (float)y, rect.width, (float)yearHeaderHeight), this.questionYearHeader, headerLabelStyle);
            y = y + yearHeaderHeight;
            GUI.Box(new Rect((float)0, (float)y, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
            y = (int)((float)y + separatorStyle.fixedHeight);
            int yearHeight = (int)questionStyle.CalcHeight(new GUIContent(this.questionYear), rect.width);
            GUI.Label(new Rect((float)0, (float)y, rect.width, (float)yearHeight), this.questionYear, questionStyle);
            y = y + yearHeight;
        }
        int answerWidth = 0;
        // Horizontal space one letter badge takes, including its left and right margins.
        int letterWidth = (int)(letterStyle.fixedWidth + (float)letterStyle.margin.left + (float)letterStyle.margin.right);
        i = 0;
        // answerWidth becomes the widest answer, each capped to the width left after the letter.
        // With rect.width 400 and letterWidth 40 the cap is 360, so answers measuring 120 and 500
        // give 120, then 360.
        while (i < this.rawAnswers.Length)
        {
            float availableWidth = rect.width - (float)letterWidth;
            // Answers are measured in their right-to-left form without line wrapping, since
            // answerWidth is not known yet.
            string answerText = !isRTL ? this.rawAnswers[i] : kConverter.TextToRTL(this.rawAnswers[i]);
            Vector2 answerSize = answerStyle.CalcSize(new GUIContent(answerText));
            if (!(answerSize.x > availableWidth)) availableWidth = answerSize.x;
            if (!(availableWidth <= (float)answerWidth)) answerWidth = (int)availableWidth;
            i++;
        }
        // In right-to-left languages, the answers are wrapped once to answerWidth and collected
        // into a new array; otherwise answers is left as it is.
        if (!this.answersUpdated)
        {
            if (isRTL)
            {
                this.answers = new string[0];
                i = 0;
                while (i < this.rawAnswers.Length)
                {
                    this.answers = (string[])RuntimeServices.AddArrays(typeof(string), this.answers, new string[1]
                    {
                         kConverter.TextToRTL(this.rawAnswers[i], (float)answerWidth, answerStyle)
                    });
                    i++;
                }
                this.UpdateHeight();
                this.answersUpdated = true;
            }
        }
        // centerX is where answer labels start in left-to-right layout and where they end in
        // right-to-left layout. With width 400, answerWidth 360 and letterWidth 40, left-to-right
        // gives 200 - 180 + 20 = 40 (labels at 40, letters at 0). Right-to-left gives 400 (labels
        // at 0, letters at 360 plus the left margin). answerWidth/2 and letterWidth/2 use integer
        // division.
        float centerX = !isRTL ? rect.width / 2 - answerWidth / 2 + letterWidth / 2 : rect.width / 2 + answerWidth / 2 + letterWidth / 2;
        i = 0;
        for (; i < this.answers.Length; i++)
        {
            // Colouring applies only once an answer has been clicked and the correct index is
            // known. A clicked wrong answer gets the wrong styles and the correct answer gets the
            // correct styles. Other rows are set back to normal because the style variables carry
            // over between iterations.
            if (this.clickedAnswer > -1 && this.correctAnswer > -1)
            {
                if (i == this.clickedAnswer && i != this.correctAnswer)
                {
                    letterStyle = GUI.skin.GetStyle("Quiz Game Letter Wrong");
                    answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Wrong");
                }
                else if (i == this.correctAnswer)
                {
                    letterStyle = GUI.skin.GetStyle("Quiz Game Letter Correct");
                    answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Correct");
                }
                else
                {
                    letterStyle = GUI.skin.GetStyle("Quiz Game Letter Normal");
                    answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
                }
            }
            // The row height is the button's fixed height or the wrapped label height, whichever
            // is larger, plus the button's top and bottom margins.
            int rowHeight = (int)buttonStyle.fixedHeight;
            int labelHeight = (int)answerStyle.CalcHeight(new GUIContent(this.answers[i]), (float)answerWidth);
            if (labelHeight > rowHeight) rowHeight = labelHeight;
            rowHeight += buttonStyle.margin.top + buttonStyle.margin.bottom;
            Rect buttonRect = new Rect((float)0, (float)y, rect.width, (float)rowHeight);
            // An invisible button spans the whole row and accepts a click only while buttons are
            // enabled and no answer has been clicked yet.
            if (this.buttonsEnabled && this.clickedAnswer < 0 && GUI.Button(buttonRect, string.Empty, GUIStyle.none))
            {
                this.DoAnswerClick(i);
            }
            float labelX;
            if (isRTL) labelX = centerX - (float)answerWidth - (float)letterWidth; else labelX = centerX;
            Rect labelRect = new Rect(labelX, (float)y, (float)answerWidth, (float)rowHeight);
            GUI.Label(labelRect, this.answers[i], answerStyle);
            // Latin languages label answers with entries from kConstants.QUIZ_ABC_LETTERS; other
            // languages use the number i + 1 passed through TextToRTL.
            string letter = !isLatin ? kConverter.TextToRTL(RuntimeServices.op_Addition(string.Empty, i + 1)) : RuntimeServices.op_Addition(string.Empty, kConstants.QUIZ_ABC_LETTERS[i]);
            float letterX;
            if (isRTL) letterX = centerX - (float)letterWidth + (float)letterStyle.margin.left; else letterX = centerX - (float)letterWidth;
            // The letter badge is centred vertically in the row; rowHeight / 2 uses integer
            // division.
            Rect letterRect = new Rect(letterX, (float)y + ((float)(rowHeight / 2) - letterStyle.fixedHeight / (float)2), letterStyle.fixedWidth, letterStyle.fixedHeight);
            GUI.Label(letterRect, letter, letterStyle);
            y = y + rowHeight;
            // No separator is drawn after the last answer.
            if (i < this.answers.Length - 1)
            {
                Rect separatorRect = new Rect((float)0, (float)y, rect.width, separatorStyle.fixedHeight);
                GUI.Box(separatorRect, string.Empty, separatorStyle);
                y = (int)((float)y + separatorStyle.fixedHeight);
            }
        }
        // The window height is the fixed header and footer heights, plus the content padding, plus
        // the content height y, plus 4, applied once per heightUpdated cycle. Because this calls
        // the SetSize override above, the right-to-left flags are also cleared if the width
        // differs from lastWidth.
        if (!this.heightUpdated)
        {
            int newHeight = (int)(this.headerStyle.fixedHeight + this.footerStyle.fixedHeight + (float)this.contentStyle.padding.top + (float)this.contentStyle.padding.bottom) + y + 4;
            this.SetSize(this.width, newHeight);
            this.heightUpdated = true;
        }
    }

    /// <summary>
    /// Empty override, so Main does nothing for this window.
    /// </summary>
    public override void Main()
    {
    }
}
