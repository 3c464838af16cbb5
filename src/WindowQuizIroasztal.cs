/*
 * A quiz window that draws a question, three view labels and a centred image, then sizes itself to
 * fit. SetLabels and SetImage only store values, which ContentQuiz reads on each GUI pass.
 * SetImage also zeroes the two stored rects and re-enables the buttons, and SetCorrectAnswer
 * clears any earlier click. ContentQuiz adds each element's height to y from the top. It converts
 * the question for right-to-left there, because the conversion needs rect.width.
 */
using LitJson;
using System;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Desk view window: a question, three view labels placed at fixed offsets, and a centred image.
/// </summary>
[System.Serializable]
public class WindowQuizIroasztal : WindowQuiz
{
    public Texture2D image;

    public string labelElol;

    public string labelOldal;

    public string labelFelul;

    /// <summary>
    /// These offsets are used as raw pixels and are not multiplied by kGlobals.skinSize.
    /// </summary>
    public int labelElolOffsetY;

    public int labelOldalOffsetY;

    public int labelFelulOffsetY;

    private Rect correctRect;

    private Rect wrongRect;

    public WindowQuizIroasztal()
    {
        this.labelElol = string.Empty;
        this.labelOldal = string.Empty;
        this.labelFelul = string.Empty;
    }

    public override void SetImage(Texture2D _image)
    {
        this.image = _image;
        this.wrongRect = new Rect((float)0, (float)0, (float)0, (float)0);
        this.correctRect = new Rect((float)0, (float)0, (float)0, (float)0);
        this.SetButtonsEnabled(true);
    }

    public override void SetCorrectAnswer(int index)
    {
        this.correctAnswer = index;
        // A new correct index also clears the click, so the round starts with no answer chosen.
        this.clickedAnswer = -1;
    }

    /// <summary>
    /// The labels are stored as given and drawn without right-to-left conversion, unlike the
    /// question.
    /// </summary>
    public override void SetLabels(string _labelElol, string _labelOldal, string _labelFelul)
    {
        this.labelElol = _labelElol;
        this.labelOldal = _labelOldal;
        this.labelFelul = _labelFelul;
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
        GUIStyle answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
        GUIStyle separatorStyle = GUI.skin.GetStyle("Quiz Game Button Separator");
        int y = 0;
        // Left-to-right questions are drawn as they are, so this runs only for right-to-left and
        // only once until questionUpdated is cleared.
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
        int questionHeight = (int)questionStyle.CalcHeight(new GUIContent(this.question), rect.width);
        GUI.Label(new Rect((float)0, (float)y, rect.width, (float)questionHeight), this.question, questionStyle);
        // The view labels are placed at questionHeight plus their own offset, not at y, so they
        // ignore the top margin and may overlap other content.
        GUI.Label(new Rect((float)0, (float)(questionHeight + this.labelElolOffsetY), rect.width, (float)questionHeight), this.labelElol, questionStyle);
        GUI.Label(new Rect((float)0, (float)(questionHeight + this.labelOldalOffsetY), rect.width, (float)questionHeight), this.labelOldal, questionStyle);
        GUI.Label(new Rect((float)0, (float)(questionHeight + this.labelFelulOffsetY), rect.width, (float)questionHeight), this.labelFelul, questionStyle);
        y = y + (questionHeight + questionStyle.margin.bottom);
        // With no texture, neither the image nor its height is added, so y ends after the
        // question.
        if (this.image)
        {
            // The image is drawn at its native size and centred horizontally. It is not scaled by
            // skinSize.
            float imageX = (rect.width - this.image.width) * 0.5f;
            Rect imageRect = new Rect(imageX, (float)y, (float)this.image.width, (float)this.image.height);
            GUI.DrawTexture(imageRect, this.image);
            y = y + this.image.height;
        }
        if (!this.heightUpdated)
        {
            // For example, a top margin of 10, a 40 px question, a bottom margin of 10 and a 200
            // px image give y = 260, so the content height becomes 264.
            this.ResizeToContentSize((int)rect.width, y + 4);
            this.heightUpdated = true;
        }
    }
}
