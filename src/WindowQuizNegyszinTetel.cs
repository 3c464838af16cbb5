/*
 * Quiz window for a colouring game. It draws a grid of colour icons, marks the chosen one with a
 * brush texture, and passes the chosen index to the linked LogicNegyszinTetel as colorId. Below
 * the grid come the question and, while the logic reports it is playing and active, a button that
 * starts the logic's ShowSolution coroutine. The title comes only through SetTitle, because
 * GetWindowTitle is overridden to do nothing.
 */
using LitJson;
using System;
using UnityEngine;

[System.Serializable]
public class WindowQuizNegyszinTetel : WindowQuiz
{
    public Texture2D brush;

    public int brushIndex;

    public Texture2D[] icons;

    public LogicNegyszinTetel logic;

    private string solutionLabel;

    public WindowQuizNegyszinTetel()
    {
        this.icons = new Texture2D[0];
    }

    /// <summary>
    /// An empty string is ignored, so the previous question stays on screen.
    /// </summary>
    public override void SetQuestion(string s)
    {
        if (s != string.Empty) base.SetQuestion(s);
    }

    public override void SetSolutionLabel(string _solutionLabel)
    {
        this.solutionLabel = _solutionLabel;
        if (kService.data.IsRightToLeft()) this.solutionLabel = kConverter.TextToRTL(this.solutionLabel);
    }

    public override void SetTitle(string _title)
    {
        this.title = _title;
        if (kService.data.IsRightToLeft()) this.title = kConverter.TextToRTL(this.title);
    }

    protected override void GetWindowTitle()
    {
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
        int x = 0;
        int y = 0;
        int i = 0;
        Rect iconRect = new Rect();
        // Icons per row is half the icon count, truncated, so 8 icons give 4 per row. The row
        // break happens only once, after index iconsPerRow - 1, so 5 icons give rows of 2 and 3.
        // icons must hold at least one texture, because icons[0] is read here.
        int iconsPerRow = (int)((float)this.icons.Length * 0.5f);
        // The spacing splits the leftover width into iconsPerRow + 1 equal gaps, based on the
        // first icon's width. A 500-wide rect with four icons 100 wide gives (500 - 400) / 5 = 20,
        // so the icons start at x 20, 140, 260 and 380.
        float spacing = (rect.width - (float)iconsPerRow * (float)this.icons[0].width) / ((float)iconsPerRow + 1);
        x = (int)spacing;
        y = (int)((float)y + spacing);
        for (i = 0; i < this.icons.Length; i++)
        {
            iconRect = new Rect((float)x, (float)y, (float)this.icons[i].width * kGlobals.skinSize, (float)this.icons[i].height * kGlobals.skinSize);
            // Clicking an icon selects it locally and, when logic is assigned, also in the game
            // logic. The texture is drawn over the button.
            if (GUI.Button(iconRect, string.Empty))
            {
                this.brushIndex = i;
                if (this.logic) this.logic.colorId = i;
            }
            GUI.DrawTexture(iconRect, this.icons[i]);
            if (this.brushIndex == i)
            {
                // The brush is centred on the selected icon: a 100-wide icon with a 60-wide brush
                // gives an offset of 20, scaled by skinSize.
                float brushOffset = (float)(this.icons[i].width - this.brush.width) * 0.5f;
                Rect brushRect = new Rect(x + brushOffset * kGlobals.skinSize, (float)y + brushOffset * kGlobals.skinSize, (float)this.brush.width * kGlobals.skinSize, (float)this.brush.height * kGlobals.skinSize);
                GUI.DrawTexture(brushRect, this.brush);
            }
            x = x + (int)((float)this.icons[i].width + spacing);
            if (i == iconsPerRow - 1)
            {
                x = (int)spacing;
                y = (int)((float)y + (this.icons[i].height + spacing));
            }
        }
        // Two spacings separate the grid from the question.
        y = (int)((float)y + spacing * (float)2);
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
        y = y + (questionHeight + questionStyle.margin.bottom);
        if (this.logic.playing && this.logic.IsActive())
        {
            GUI.Box(new Rect((float)0, (float)y, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
            // Here y advances by the separator height plus its top and bottom margins.
            y = (int)((float)y + (separatorStyle.fixedHeight + (float)separatorStyle.margin.top + (float)separatorStyle.margin.bottom));
            GUIStyle restartStyle = GUI.skin.GetStyle("Evaluate Button Restart");
            int height = (int)restartStyle.CalcHeight(new GUIContent(this.solutionLabel), rect.width);
            if (GUI.Button(new Rect((float)0, (float)y, rect.width, (float)height), this.solutionLabel, restartStyle)) this.StartCoroutine_Auto(this.logic.ShowSolution());
            y = y + height;
        }
        if (!this.heightUpdated)
        {
            // The height is the fixed header and footer heights, plus the content padding, plus
            // the content height y, plus 4, applied once per heightUpdated cycle.
            int newHeight = (int)(this.headerStyle.fixedHeight + this.footerStyle.fixedHeight + (float)this.contentStyle.padding.top + (float)this.contentStyle.padding.bottom) + y + 4;
            this.SetSize(this.width, newHeight);
            this.heightUpdated = true;
        }
    }
}
