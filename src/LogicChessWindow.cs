/*
 * Draws a chess puzzle quiz window in one of two modes: a classic question label, or a knight-step
 * panel. The knight-step panel shows the current and minimum step counts and has restart,
 * step-back and solution buttons that call into the assigned LogicChess. Update watches the type
 * field and clears textsUpdated when it changes, so the next ContentQuiz call reloads the title
 * and texts. ContentQuiz builds its GUIStyles lazily, and OnSkinChanged nulls them so they are
 * rebuilt from the new skin. It then draws the content, tracks the content bottom in y and
 * estimates each row's width. The window is sized only while heightUpdated is false.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
//Puzzle window class
public class LogicChessWindow : WindowQuiz {

    //Type of the puzzle(step counting or piece moving)
    public LogicChessWindowType type;

    //The label for the steps
    public string stepCountLabelString;

    //Current board value of the steps
    public string stepCountString;

    //What's the minimum number of the steps
    public string minStepCountLabelString;

    //Minumum board value of the steps
    public string minStepCountString;

    //Restart button's label
    public string buttonRestartString;

    //Step back button's label
    public string buttonBackString;

    //Solution button's label
    public string buttonSolutionString;

    //Logic for this puzzle
    public LogicChess logic;

    //Last puzzle type before the reset state
    private LogicChessWindowType lastType;

    //button style
    private GUIStyle buttonStyle;

    /// <summary>
    /// Shared by the restart, step-back and solution buttons, and built from the "Window Button
    /// Disabled" skin style.
    /// </summary>
    private GUIStyle lowerButtonStyle;

    //Letter style for the knight question
    private GUIStyle letterStyle;

    //Question style
    private GUIStyle questionStyle;

    //Label style
    private GUIStyle labelStyle;

    //Answer part's style
    private GUIStyle answerStyle;

    //Seperator part's style
    private GUIStyle separatorStyle;

    //Last rect of the GUIlayout
    private Rect lastRect;

    //The current Y position of the text
    private int y;

    // Create instance of LogicChessWindow
    public LogicChessWindow()
        : base()
    {
    }

    //Initializing the puzzle
    public override void Awake()
    {
        base.Awake();
    }

    //Opening the puzzle window
    public override void Show()
    {
        base.Show();
    }

    //Preparing the puzzle window
    public override void Start()
    {
    }

    //Refreshing the puzzle state
    public override void Update()
    {
        base.Update();
        // Changing the puzzle type at runtime makes the next ContentQuiz call reload the title and
        // texts for the new type.
        if (type != lastType)
        {
            textsUpdated = false;
            lastType = type;
        }
    }

    //Constructs and sets the title of the window.
    protected override void GetWindowTitle()
    {
        // Only the Classic type sets a title here; for other types the title keeps whatever value
        // it already had.
        if (type == LogicChessWindowType.Classic)
        {
            // The placeholder stays as the title when the language data has no entry for this
            // window.
            title = kConstants.STRING_TRIPLE_DOTS;
            if (kJson.JsonContainsKey(kData.language.service, "windows/" + windowDataType))
            {
                try
                {
                    title = kJson.JsonToString(
                        kData.language.service["windows"][windowDataType]["title"]
                    );
                    // The right-to-left conversion runs only after the title was read
                    // successfully.
                    if (kService.data.IsRightToLeft()) title = kConverter.TextToRTL(title);
                }
                catch (System.Exception)
                {
                    // A lookup failure is logged instead of thrown, so the window still draws with
                    // the placeholder title.
                    Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG);
                }
            }
        }
    }

    //Sets the title of the window
    public override void SetWindowTitle(string _title)
    {
        title = _title;
    }

    //Handles the skin change event
    public override void OnSkinChanged(object[] _params)
    {
        base.OnSkinChanged(_params);
        // Nulling the styles makes ContentQuiz rebuild each of them from the new skin on its next
        // call.
        buttonStyle = null;
        lowerButtonStyle = null;
        letterStyle = null;
        questionStyle = null;
        answerStyle = null;
        separatorStyle = null;
        labelStyle = null;
    }

    //Constructs the window
    //rect - Window's rectangle
    //isRTL - Puzzle window is RTL
    //event - Current event setted for this window
    protected override void ContentQuiz(Rect rect, bool isRTL, Event _event)
    {
        // After a type change or a first show, this reloads the title and texts before anything is
        // measured.
        if (!textsUpdated)
        {
            GetWindowTitle();
            GetWindowTexts();
            textsUpdated = true;
        }
        var isLatin = kService.data.IsLatin();
        if (buttonStyle == null) buttonStyle = new GUIStyle("Quiz Game Button");
        if (lowerButtonStyle == null) lowerButtonStyle = new GUIStyle("Window Button Disabled");
        if (letterStyle == null) letterStyle = new GUIStyle("Quiz Game Letter Normal");
        if (questionStyle == null) questionStyle = new GUIStyle("Quiz Game Question Label");
        if (labelStyle == null)
        {
            labelStyle = new GUIStyle("Quiz Game Question Label");
            labelStyle.margin.top = questionStyle.margin.top;
            labelStyle.margin.bottom = questionStyle.margin.bottom;
            labelStyle.padding.top = questionStyle.padding.top;
            labelStyle.padding.bottom = questionStyle.padding.bottom;
        }
        if (answerStyle == null)
        {
            answerStyle = new GUIStyle("Quiz Game Answer Label Normal");
            answerStyle.margin.top = questionStyle.margin.top;
            answerStyle.margin.bottom = questionStyle.margin.bottom;
            answerStyle.padding.top = questionStyle.padding.top;
            answerStyle.padding.bottom = questionStyle.padding.bottom;
            // On the first pass labelStyle was built just above, so labels take the answer
            // alignment and both columns line up.
            if (labelStyle != null) labelStyle.alignment = answerStyle.alignment;
        }
        if (separatorStyle == null)
        {
            separatorStyle = new GUIStyle("Quiz Game Button Separator");
            // The separator gets double the label's top margin, so a top margin of 4 becomes 8.
            separatorStyle.margin.top = (int)(labelStyle.margin.top * 2.0f);
        }

        var height = 0;

        //Construct the classic puzzle window
        if (type == LogicChessWindowType.Classic)
        {
            // y restarts at 0 on each draw and grows as content is laid out, so it ends as the
            // content height.
            y = 0;

            //Searching titles
            if (!textsUpdated)
            {
                GetWindowTitle();
                textsUpdated = true;
            }

            //Generating question text
            if (!questionUpdated)
            {
                // Only right-to-left text is rewrapped to the window width; left-to-right
                // questions are drawn as stored.
                if (isRTL)
                {
                    question = kConverter.TextToRTL(rawQuestion, rect.width, questionStyle);
                    ((WindowQuiz)this).UpdateHeight();
                    questionUpdated = true;
                }
            }
            y += questionStyle.margin.top;
            // Example: with margins of 5 above and below and a measured height of 40, y ends at
            // 50.
            height = (int)(questionStyle.CalcHeight(new GUIContent(question), rect.width));
            GUI.Label(new Rect(0, y, rect.width, height), question, questionStyle);
            y += height + questionStyle.margin.bottom;
        }

        // Collects an estimated width for each knight-step row; in Classic mode it stays empty and
        // does not affect the width.
        var xSizes = new float[] { };
        float xSize;

        //Cunstruct the knight puzzle window
        if (type == LogicChessWindowType.KnightStep)
        {
            //Current step count

            GUILayout.Space(questionStyle.margin.top);

            GUILayout.BeginHorizontal();
            xSize = 0;
            GUILayout.Space(10 * kGlobals.skinSize); xSize += 10 * kGlobals.skinSize;
            GUILayout.Label(stepCountLabelString, labelStyle); xSize += labelStyle.CalcSize(new GUIContent(stepCountLabelString)).x;
            GUILayout.FlexibleSpace();
            GUILayout.Space(20 * kGlobals.skinSize); xSize += 20 * kGlobals.skinSize;
            GUILayout.Label(stepCountString, answerStyle); xSize += labelStyle.CalcSize(new GUIContent(stepCountString)).x;
            GUILayout.Space(10 * kGlobals.skinSize); xSize += 10 * kGlobals.skinSize;
            // FlexibleSpace adds nothing to the estimate. With skinSize 1, a 120 label and a 30
            // value, the row estimate is 10+120+20+30+10 = 190.
            xSizes = xSizes.Concat(new float[] { xSize }).ToArray();
            GUILayout.EndHorizontal();
            GUILayout.Box(string.Empty, separatorStyle);

            //Minimum needed step
            GUILayout.BeginHorizontal();
            xSize = 0;
            GUILayout.Space(10 * kGlobals.skinSize); xSize += 10 * kGlobals.skinSize;
            GUILayout.Label(minStepCountLabelString, labelStyle); xSize += labelStyle.CalcSize(new GUIContent(minStepCountLabelString)).x;
            GUILayout.FlexibleSpace();
            GUILayout.Space(20 * kGlobals.skinSize); xSize += 20 * kGlobals.skinSize;
            GUILayout.Label(minStepCountString, answerStyle); xSize += labelStyle.CalcSize(new GUIContent(minStepCountString)).x;
            GUILayout.Space(10 * kGlobals.skinSize); xSize += 10 * kGlobals.skinSize;
            xSizes = xSizes.Concat(new float[] { xSize }).ToArray();
            GUILayout.EndHorizontal();
            GUILayout.Box(string.Empty, separatorStyle);

            //Control buttons

            GUILayout.BeginHorizontal();
            xSize = 0;
            GUILayout.Space(10 * kGlobals.skinSize); xSize += 10 * kGlobals.skinSize;
            // Restart re-enters the logic with a reset, and only when a logic object is assigned.
            if (GUILayout.Button(buttonRestartString, lowerButtonStyle) && logic)
                logic.DoEnterLogic(true);
            // The restart and step-back buttons share this row, so their estimate adds a fixed 30
            // plus both button widths and the side spaces.
            xSize += 30 * kGlobals.skinSize;
            xSize += GUI.skin.button.CalcSize(new GUIContent(buttonRestartString)).x;
            GUILayout.FlexibleSpace();
            // The step-back button is drawn at half alpha when there is no logic or no recorded
            // step, and a click on it is then ignored.
            if (logic && logic.stepPositions.Length > 0)
            {
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);
            }
            else
            {
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.5f);
            }
            if (GUILayout.Button(buttonBackString, lowerButtonStyle) && logic && logic.stepPositions.Length > 0)
                logic.StepBack();
            GUILayout.Space(10 * kGlobals.skinSize); xSize += 10 * kGlobals.skinSize;
            xSize += GUI.skin.button.CalcSize(new GUIContent(buttonBackString)).x;
            xSizes = xSizes.Concat(new float[] { xSize }).ToArray();
            GUILayout.EndHorizontal();

            // Alpha is restored to full so the following rows are not drawn dimmed.
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);
            GUILayout.BeginHorizontal();
            xSize = 0;
            GUILayout.Space(10 * kGlobals.skinSize); xSize += 10 * kGlobals.skinSize;
            if (GUILayout.Button(buttonSolutionString, lowerButtonStyle))
            {
                // The solution button resets the current layout's move and re-enters the logic
                // with a reset. Only after that does it set play and updateMovement on the move.
                if (logic.currentLayout && logic.currentLayout.move)
                {
                    logic.currentLayout.move.Reset();
                    logic.DoEnterLogic(true);
                    logic.currentLayout.move.play = true;
                    logic.currentLayout.move.updateMovement = true;
                }
            }
            GUILayout.Space(10 * kGlobals.skinSize); xSize += 10 * kGlobals.skinSize;
            xSize += GUI.skin.button.CalcSize(new GUIContent(buttonSolutionString)).x;
            xSizes = xSizes.Concat(new float[] { xSize }).ToArray();
            GUILayout.EndHorizontal();
            // During IMGUI's layout pass, GetLastRect returns a placeholder rect of height 1. The
            // height check keeps that placeholder from overwriting y.
            lastRect = GUILayoutUtility.GetLastRect();
            if (lastRect.height > 1)
                y = (int)(lastRect.y + lastRect.height);
        }


        // The width becomes the largest of the current width, the minimum header width and the row
        // estimates, so it never shrinks here.
        width = (int)Mathf.Max(
            new float[] { width, minimumHeaderWidth }
            .Concat(xSizes).ToArray()
        );

        //Calculate height of the puzzle window
        if (!heightUpdated)
        {
            // Example: header 30, footer 20, content padding 10 and 10, and y 50 give a height of
            // 30+20+10+10+50+4 = 124.
            height = (int)(
                headerStyle.fixedHeight + footerStyle.fixedHeight +
                contentStyle.padding.top + contentStyle.padding.bottom +
                y + 4
            );
            // The size is applied once, and is only recalculated after heightUpdated is cleared
            // elsewhere.
            SetSize(width, height);
            heightUpdated = true;
        }
    }
}
