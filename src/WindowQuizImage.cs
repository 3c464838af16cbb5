/*
 * Quiz window that shows a question, an optional picture scaled to fit, then an optional label and
 * an optional answer text, each measured with the question style. Once per heightUpdated cycle it
 * resizes itself to the content. ContentQuiz records the width it drew at in contentWidth.
 * SetAnswer and SetLabel wrap their right-to-left text to that width, which is the width of the
 * most recent draw, or 0 before the first one.
 */
using LitJson;
using UnityEngine;

[System.Serializable]
public class WindowQuizImage : WindowQuiz
{
    public Texture2D image;

    public int maxImageHeight;

    protected string answer;

    protected string label;

    private Rect correctRect;

    private Rect wrongRect;

    private float contentWidth;

    public WindowQuizImage()
    {
        this.answer = string.Empty;
        this.label = string.Empty;
    }

    /// <summary>
    /// Setting a new image also zeroes the two result rects and turns the answer buttons back on.
    /// </summary>
    public override void SetImage(Texture2D _image)
    {
        this.image = _image;
        this.wrongRect = new Rect((float)0, (float)0, (float)0, (float)0);
        this.correctRect = new Rect((float)0, (float)0, (float)0, (float)0);
        this.SetButtonsEnabled(true);
    }

    /// <summary>
    /// Storing the correct index also resets clickedAnswer to -1, meaning no answer has been
    /// clicked yet.
    /// </summary>
    public override void SetCorrectAnswer(int index)
    {
        this.correctAnswer = index;
        this.clickedAnswer = -1;
    }

    public override void SetAnswer(string _answer)
    {
        if (k.data.IsRightToLeft()) this.answer = kConverter.TextToRTL(_answer, this.contentWidth, this.GetCurrentContentStyle()); else this.answer = _answer;
    }

    public override void SetLabel(string _label)
    {
        if (k.data.IsRightToLeft()) this.label = kConverter.TextToRTL(_label, this.contentWidth, this.GetCurrentContentStyle()); else this.label = _label;
    }

    protected override void ContentQuiz(Rect rect, bool isRTL, Event @event)
    {
        if (!this.textsUpdated)
        {
            this.GetWindowTitle();
            this.textsUpdated = true;
        }
        bool isLatin = kService.data.IsLatin();
        GUIStyle buttonStyle = GUI.skin.GetStyle("Quiz Game Button");
        GUIStyle letterStyle = GUI.skin.GetStyle("Quiz Game Letter Normal");
        GUIStyle questionStyle = GUI.skin.GetStyle("Quiz Game Question Label");
        // labelStyle is the same object as questionStyle, so centring its alignment also centres
        // the question.
        GUIStyle labelStyle = questionStyle;
        GUIStyle separatorStyle = GUI.skin.GetStyle("Quiz Game Button Separator");
        GUIStyle imageStyle = new GUIStyle();
        GUIStyle currentContentStyle = this.GetCurrentContentStyle();
        int y = 0;
        // contentWidth keeps the incoming width before rect.width is replaced by the window width
        // minus the content size offset. All later layout uses that replaced width.
        this.contentWidth = rect.width;
        currentContentStyle.padding.top = 0;
        currentContentStyle.padding.bottom = 0;
        labelStyle.alignment = TextAnchor.MiddleCenter;
        rect.width = this.width - this.GetContentSizeOffset().x;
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
        // The question, label and answer heights add twice the font size to the measured height,
        // which leaves room around the text.
        int questionHeight = (int)(questionStyle.CalcHeight(new GUIContent(this.question), rect.width) + questionStyle.fontSize * 2);
        GUI.Label(new Rect((float)0, (float)y, rect.width, (float)questionHeight), this.question, questionStyle);
        y = y + (questionHeight + questionStyle.margin.bottom);
        // Example with skinSize 1: an 800x400 image in a 300-wide rect becomes 300x150, keeping
        // its aspect ratio. With maxImageHeight 100, the height is capped at 100 and the width
        // recomputed to 200, and the image is centred horizontally. If there is no image, or its
        // name is empty, a separator is drawn instead.
        if (this.image && this.image.name != string.Empty)
        {
            float imageWidth = (float)this.image.width * kGlobals.skinSize;
            if (!(imageWidth <= rect.width)) imageWidth = rect.width;
            float imageHeight = (float)this.image.height * 1 / ((float)this.image.width * 1) * imageWidth;
            if (this.maxImageHeight > 0 && !(imageHeight <= (float)this.maxImageHeight * kGlobals.skinSize))
            {
                imageHeight = (float)this.maxImageHeight * kGlobals.skinSize;
                imageWidth = (float)this.image.width * 1 / ((float)this.image.height * 1) * imageHeight;
            }
            Rect imageRect = new Rect((rect.width - imageWidth) / 2, (float)y, imageWidth, imageHeight);
            // The image is drawn as the background of a plain style through GUI.Box, which
            // stretches it over imageRect.
            imageStyle.normal.background = this.image;
            GUI.Box(imageRect, string.Empty, imageStyle);
            y = (int)((float)y + imageHeight);
        }
        else
        {
            GUI.Box(new Rect((float)0, (float)y, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
            y = (int)((float)y + separatorStyle.fixedHeight);
        }
        if (!kUtils.StringEmpty(this.label))
        {
            y = y + labelStyle.margin.top;
            int labelHeight = (int)(labelStyle.CalcHeight(new GUIContent(this.label), rect.width) + labelStyle.fontSize * 2);
            GUI.Label(new Rect((float)0, (float)y, rect.width, (float)labelHeight), this.label, labelStyle);
            y = y + (labelHeight + labelStyle.margin.bottom);
        }
        if (!kUtils.StringEmpty(this.answer))
        {
            GUI.Box(new Rect((float)0, (float)y, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
            y = (int)((float)y + separatorStyle.fixedHeight);
            y = y + labelStyle.margin.top;
            int answerHeight = (int)(labelStyle.CalcHeight(new GUIContent(this.answer), rect.width) + labelStyle.fontSize * 2);
            GUI.Label(new Rect((float)0, (float)y, rect.width, (float)answerHeight), this.answer, labelStyle);
            y = y + (answerHeight + labelStyle.margin.bottom);
        }
        if (!this.heightUpdated)
        {
            // The width passed is the replaced rect.width, and the height is y plus 4.
            this.ResizeToContentSize((int)rect.width, y + 4);
            this.heightUpdated = true;
        }
    }
}
