/*
 * Shows a dice-roll table: up to ten roll rows and six total rows, filled from arrays that one of
 * the SetArray methods hands in. Column headings come from the language XML node at index
 * CHILDNUM. Content draws a header, the roll rows, a second header and the total rows. For
 * right-to-left languages it reverses the column order, and on Repaint it resizes the window to
 * the measured column widths. Footer draws the roll button; a click advances the current logic
 * entry, plays the "dobas" animation and hides the button until WaitForAnimW shows it again after
 * waitTime seconds. Content draws no table until a SetArray call sets hasArray.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable()]
public class WindowFeladatDobokocka : kWindow
{
    /// <summary>
    /// Fixed height of every header and number row; OnSkinChanged recomputes it from
    /// origLineHeight.
    /// </summary>
    public int lineHeight;
    /// <summary>
    /// Seconds the roll button stays hidden after a click, passed to WaitForAnimW.
    /// </summary>
    public int waitTime;
    /// <summary>
    /// Unscaled lineHeight captured in Awake, so repeated skin changes scale from the same base
    /// instead of compounding, e.g. 16 with skinSize 1.5 gives 24 each time.
    /// </summary>
    private int origLineHeight;
    private int scoreRight;
    private int scoreWrong;
    private int current;
    private int maxQuestion;
    private Rect currentRect;
    private LogicControl logic;
    /// <summary>
    /// One value per roll row; Content leaves a cell empty when the value is 0 or less. The default
    /// size of 10 matches the ten rows Content draws.
    /// </summary>
    private int[] CUBE_1;
    private int[] CUBE_2;
    private int[] CUBE_3;
    /// <summary>
    /// Six totals, one per total row; the per-colour arrays below share that row index.
    /// </summary>
    private int[] RESULT;
    private int[] BLUECUBE;
    private int[] GREENCUBE;
    private int[] YELLOWCUBE;
    /// <summary>
    /// Filled by Footer and read by Content to keep the window at least as wide as the button. It
    /// stays empty until Footer has run once.
    /// </summary>
    private string dobasGombLabel;
    /// <summary>
    /// Compared against "Game1" to "Game5": Game3 adds two colour columns (CUBE_2, CUBE_1 / green,
    /// yellow) and Game5 adds three; any other value shows only the number and total columns.
    /// </summary>
    private string gameType;
    private bool buttonVisible;
    private bool resetWindow;
    private bool hasArray;
    private int CHILDNUM;
    private bool isRTL;
    private bool isNonlatin;
    public WindowFeladatDobokocka() :
        base()
    {
        lineHeight = 16;
        waitTime = 1;
        CUBE_1 = new int[10];
        CUBE_2 = new int[10];
        CUBE_3 = new int[10];
        RESULT = new int[6];
        BLUECUBE = new int[6];
        GREENCUBE = new int[6];
        YELLOWCUBE = new int[6];
        dobasGombLabel = string.Empty;
        gameType = string.Empty;
        buttonVisible = true;
    }

    /// <summary>
    /// Reads the "cim" attribute of the fourth child (index 3) of the CHILDNUM node. With fewer
    /// than four children or no XML, title is left as it was.
    /// </summary>
    protected override void LoadTitle()
    {
        XMLNode dataXML = kData.language.dataXML;
        if (dataXML != null && (dataXML.children[CHILDNUM].children).Length >= 4)
        {
            rawTitle = dataXML.children[CHILDNUM].children[3].attributes["cim"];
            // Right-to-left languages get a converted copy in title, while rawTitle keeps the text
            // as read.
            if (k.data.IsRightToLeft()) title = kConverter.TextToRTL(rawTitle);
            else title = rawTitle;
        }
    }

    /// <summary>
    /// Builds the whole table with GUILayout in one vertical group, so it must run in both Layout
    /// and Repaint passes with the same gameType and arrays, or the layout calls would not match.
    /// </summary>
    protected override void Content(Rect rect, bool isRTL, Event @event)
    {
        var i = default(int);
        var j = default(int);
        Texture2D separator = null;
        Rect lastRect = default(Rect);
        float colData1 = 0f;
        float colData2 = 0f;
        float colData3 = 0f;
        // Loads the title on first draw, in case LoadTitle has not run yet.
        if (kUtils.StringEmpty(title))LoadTitle();
        GUI.skin = k.skinManager.GetCurrentGUISkin();
        separator = GUI.skin.GetStyle("Text Game Button Selected").normal.background;
        // GUI.skin is shared, so the label alignment is saved here and restored after the table.
        TextAnchor oldAlignment = GUI.skin.label.alignment;
        GUI.skin.label.alignment = TextAnchor.MiddleCenter;
        XMLNode dataXML = kData.language.dataXML;
        // Copies of the skin styles, so the margin, height and background changes below do not
        // alter the shared skin.
        var separatorStyle = new GUIStyle((GUIStyle)"Panel Window Separator");
        var textOperationStyle = new GUIStyle((GUIStyle)"Label");
        textOperationStyle.normal.background = separator;
        textOperationStyle.margin.top = 0;
        textOperationStyle.margin.bottom = 0;
        textOperationStyle.fixedHeight = lineHeight;
        var textNumberStyle = new GUIStyle((GUIStyle)"Label");
        textNumberStyle.margin.top = 0;
        textNumberStyle.margin.bottom = 0;
        textNumberStyle.fixedHeight = lineHeight;
        // Without XML or data no table is drawn, and lastRect stays zero-sized, so the later
        // resize uses height 0.
        if (dataXML != null && hasArray)
        {
            // Child 0 holds the "dobas", "szam" and "szumma" labels, child 1 the three colour
            // labels and child 2 "osszeg".
            string dobasLabel = kConverter.SimpleText(dataXML.children[CHILDNUM].children[0].attributes["dobas"]);
            string szamLabel = kConverter.SimpleText(dataXML.children[CHILDNUM].children[0].attributes["szam"]);
            string szummaLabel = kConverter.SimpleText(dataXML.children[CHILDNUM].children[0].attributes["szumma"]);
            string kekLabel = kConverter.SimpleText(dataXML.children[CHILDNUM].children[1].attributes["kek"]);
            string sargaLabel = kConverter.SimpleText(dataXML.children[CHILDNUM].children[1].attributes["sarga"]);
            string zoldLabel = kConverter.SimpleText(dataXML.children[CHILDNUM].children[1].attributes["zold"]);
            string osszegLabel = kConverter.SimpleText(dataXML.children[CHILDNUM].children[2].attributes["osszeg"]);
            // Word wrap is turned off briefly so CalcSize measures each label on a single line,
            // then restored.
            bool wordWrapTmp = textOperationStyle.wordWrap;
            textOperationStyle.wordWrap = false;
            // Each column width is the widest of its labels plus left and right padding. These
            // widths are used as MinWidth for every cell and for the final window width.
            colData1 = Mathf.Max(textOperationStyle.CalcSize(new GUIContent(dobasLabel)).x, textOperationStyle.CalcSize(new GUIContent(szamLabel)).x) + textOperationStyle.padding.left + textOperationStyle.padding.right;
            colData2 = Mathf.Max(new float[]{textOperationStyle.CalcSize(new GUIContent(kekLabel)).x, textOperationStyle.CalcSize(new GUIContent(sargaLabel)).x, textOperationStyle.CalcSize(new GUIContent(zoldLabel)).x}) + textOperationStyle.padding.left + textOperationStyle.padding.right;
            colData3 = Mathf.Max(textOperationStyle.CalcSize(new GUIContent(szummaLabel)).x, textOperationStyle.CalcSize(new GUIContent(osszegLabel)).x) + textOperationStyle.padding.left + textOperationStyle.padding.right;
            textOperationStyle.wordWrap = wordWrapTmp;
            bool rightToLeft = k.data.IsRightToLeft();
            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal(GUILayout.Height(lineHeight));
            if (rightToLeft)
            {
                // In Game3 and Game5 the last heading is blank, because the colour headings take
                // its place; the other games show "osszeg".
                GUILayout.Label((gameType == "Game3" || gameType == "Game5" ? string.Empty : osszegLabel), textOperationStyle, GUILayout.MinWidth(colData3));
                if (gameType == "Game3" || gameType == "Game5")
                {
                    GUILayout.Label(sargaLabel, textOperationStyle, GUILayout.MinWidth(colData2));
                    GUILayout.Label(zoldLabel, textOperationStyle, GUILayout.MinWidth(colData2));
                    if (gameType == "Game5")GUILayout.Label(kekLabel, textOperationStyle, GUILayout.MinWidth(colData2));
                }
                GUILayout.Label(dobasLabel, textOperationStyle, GUILayout.MinWidth(colData1));
            }
            else
            {
                GUILayout.Label(dobasLabel, textOperationStyle, GUILayout.MinWidth(colData1));
                if (gameType == "Game3" || gameType == "Game5")
                {
                    if (gameType == "Game5")GUILayout.Label(kekLabel, textOperationStyle, GUILayout.MinWidth(colData2));
                    GUILayout.Label(zoldLabel, textOperationStyle, GUILayout.MinWidth(colData2));
                    GUILayout.Label(sargaLabel, textOperationStyle, GUILayout.MinWidth(colData2));
                }
                GUILayout.Label((gameType == "Game3" || gameType == "Game5" ? string.Empty : osszegLabel), textOperationStyle, GUILayout.MinWidth(colData3));
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Box((Texture)separator, separatorStyle);
            GUILayout.EndHorizontal();
            // Ten roll rows; row i reads index i - 1 of the CUBE arrays.
            for (i = 1; i <= 10; i++)
            {
                GUILayout.BeginHorizontal(GUILayout.Height(lineHeight));
                if (rightToLeft)
                {
                    // The right-to-left row mirrors the left-to-right one: blank total cell, cube
                    // cells from the highest array down to CUBE_1, then the row number.
                    if (gameType == "Game3" || gameType == "Game5")GUILayout.Label(string.Empty, textNumberStyle, GUILayout.MinWidth(colData3));
                    if (gameType == "Game5")
                    {
                        if (CUBE_3[i - 1] > 0)GUILayout.Label(kConverter.TextToRTL((CUBE_3[i - 1]).ToString()), textNumberStyle, GUILayout.MinWidth(colData2));
                        else GUILayout.Label(string.Empty, textNumberStyle, GUILayout.MinWidth(colData2));
                        if (CUBE_2[i - 1] > 0)GUILayout.Label(kConverter.TextToRTL((CUBE_2[i - 1]).ToString()), textNumberStyle, GUILayout.MinWidth(colData2));
                        else GUILayout.Label(string.Empty, textNumberStyle, GUILayout.MinWidth(colData2));
                    }
                    // In right-to-left Game1, Game2 and Game4, CUBE_1 takes the colData3 width so
                    // it sits under the "osszeg" heading. The left-to-right branch always uses
                    // colData2.
                    if (CUBE_1[i - 1] > 0)GUILayout.Label(kConverter.TextToRTL((CUBE_1[i - 1]).ToString()), textNumberStyle, GUILayout.MinWidth((gameType == "Game3" || gameType == "Game5" ? colData2 : colData3)));
                    else GUILayout.Label(string.Empty, textNumberStyle, GUILayout.MinWidth((gameType == "Game3" || gameType == "Game5" ? colData2 : colData3)));
                    // In Game3, CUBE_2 sits next to CUBE_1 and under the green heading in either
                    // direction.
                    if (gameType == "Game3")if (CUBE_2[i - 1] > 0)GUILayout.Label(kConverter.TextToRTL((CUBE_2[i - 1]).ToString()), textNumberStyle, GUILayout.MinWidth((gameType == "Game3" || gameType == "Game5" ? colData2 : colData3)));
                        else GUILayout.Label(string.Empty, textNumberStyle, GUILayout.MinWidth((gameType == "Game3" || gameType == "Game5" ? colData2 : colData3)));
                    // The row label puts "." after the number, or before it when HasArabNumbers is
                    // true; row 3 gives "3." or "." followed by the converted "3".
                    GUILayout.Label((!k.data.HasArabNumbers() ? Boo.Lang.Runtime.RuntimeServices.op_Addition(kConverter.TextToRTL(i.ToString()), ".") : Boo.Lang.Runtime.RuntimeServices.op_Addition(".", kConverter.TextToRTL(i.ToString()))), textNumberStyle, GUILayout.MinWidth(colData1));
                }
                else
                {
                    // Left-to-right rows also pass the number through TextToRTL.
                    GUILayout.Label((Boo.Lang.Runtime.RuntimeServices.op_Addition(kConverter.TextToRTL(i.ToString()), ".")), textNumberStyle, GUILayout.MinWidth(colData1));
                    if (gameType == "Game3")if (CUBE_2[i - 1] > 0)GUILayout.Label(kConverter.TextToRTL((CUBE_2[i - 1]).ToString()), textNumberStyle, GUILayout.MinWidth(colData2));
                        else GUILayout.Label(string.Empty, textNumberStyle, GUILayout.MinWidth(colData2));
                    if (CUBE_1[i - 1] > 0)GUILayout.Label(kConverter.TextToRTL((CUBE_1[i - 1]).ToString()), textNumberStyle, GUILayout.MinWidth(colData2));
                    else GUILayout.Label(string.Empty, textNumberStyle, GUILayout.MinWidth(colData2));
                    if (gameType == "Game5")
                    {
                        if (CUBE_2[i - 1] > 0)GUILayout.Label(kConverter.TextToRTL((CUBE_2[i - 1]).ToString()), textNumberStyle, GUILayout.MinWidth(colData2));
                        else GUILayout.Label(string.Empty, textNumberStyle, GUILayout.MinWidth(colData2));
                        if (CUBE_3[i - 1] > 0)GUILayout.Label(kConverter.TextToRTL((CUBE_3[i - 1]).ToString()), textNumberStyle, GUILayout.MinWidth(colData2));
                        else GUILayout.Label(string.Empty, textNumberStyle, GUILayout.MinWidth(colData2));
                    }
                    if (gameType == "Game3" || gameType == "Game5")GUILayout.Label(string.Empty, textNumberStyle, GUILayout.MinWidth(colData3));
                }
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
                GUILayout.Box((Texture)separator, separatorStyle);
                GUILayout.EndHorizontal();
            }
            // Header of the totals table, built the same way as the first header but with the
            // "szam" and "szumma" labels.
            GUILayout.BeginHorizontal(GUILayout.Height(lineHeight));
            if (rightToLeft)
            {
                GUILayout.Label(szummaLabel, textOperationStyle, GUILayout.MinWidth(colData3));
                if (gameType == "Game3" || gameType == "Game5")
                {
                    GUILayout.Label(sargaLabel, textOperationStyle, GUILayout.MinWidth(colData2));
                    GUILayout.Label(zoldLabel, textOperationStyle, GUILayout.MinWidth(colData2));
                    if (gameType == "Game5")GUILayout.Label(kekLabel, textOperationStyle, GUILayout.MinWidth(colData2));
                }
                GUILayout.Label(szamLabel, textOperationStyle, GUILayout.MinWidth(colData1));
            }
            else
            {
                GUILayout.Label(szamLabel, textOperationStyle, GUILayout.MinWidth(colData1));
                if (gameType == "Game3" || gameType == "Game5")
                {
                    if (gameType == "Game5")GUILayout.Label(kekLabel, textOperationStyle, GUILayout.MinWidth(colData2));
                    GUILayout.Label(zoldLabel, textOperationStyle, GUILayout.MinWidth(colData2));
                    GUILayout.Label(sargaLabel, textOperationStyle, GUILayout.MinWidth(colData2));
                }
                GUILayout.Label(szummaLabel, textOperationStyle, GUILayout.MinWidth(colData3));
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Box((Texture)separator, separatorStyle);
            GUILayout.EndHorizontal();
            // Six total rows labelled "1:" to "6:". Each row shows, per game type, the colour
            // counts and RESULT at index j - 1.
            for (j = 1; j <= 6; j++)
            {
                GUILayout.BeginHorizontal(GUILayout.Height(lineHeight));
                if (rightToLeft)
                {
                    // When RESULT is null the total cell is left out of the row. SetArrayGame3 and
                    // SetArrayGame5 store the passed array as given.
                    if (RESULT != null)GUILayout.Label(kConverter.TextToRTL((RESULT[j - 1]).ToString()), textNumberStyle, GUILayout.MinWidth(colData3));
                    if (gameType == "Game3" || gameType == "Game5")
                    {
                        GUILayout.Label(kConverter.TextToRTL((YELLOWCUBE[j - 1]).ToString()), textNumberStyle, GUILayout.MinWidth(colData2));
                        GUILayout.Label(kConverter.TextToRTL((GREENCUBE[j - 1]).ToString()), textNumberStyle, GUILayout.MinWidth(colData2));
                        if (gameType == "Game5")GUILayout.Label(kConverter.TextToRTL((BLUECUBE[j - 1]).ToString()), textNumberStyle, GUILayout.MinWidth(colData2));
                    }
                    GUILayout.Label((!k.data.HasArabNumbers() ? Boo.Lang.Runtime.RuntimeServices.op_Addition(kConverter.TextToRTL(j.ToString()), ":") : Boo.Lang.Runtime.RuntimeServices.op_Addition(":", kConverter.TextToRTL(j.ToString()))), textNumberStyle, GUILayout.MinWidth(colData1));
                }
                else
                {
                    GUILayout.Label((Boo.Lang.Runtime.RuntimeServices.op_Addition(kConverter.TextToRTL(j.ToString()), ":")), textNumberStyle, GUILayout.MinWidth(colData1));
                    if (gameType == "Game3" || gameType == "Game5")
                    {
                        if (gameType == "Game5")GUILayout.Label(kConverter.TextToRTL((BLUECUBE[j - 1]).ToString()), textNumberStyle, GUILayout.MinWidth(colData2));
                        GUILayout.Label(kConverter.TextToRTL((GREENCUBE[j - 1]).ToString()), textNumberStyle, GUILayout.MinWidth(colData2));
                        GUILayout.Label(kConverter.TextToRTL((YELLOWCUBE[j - 1]).ToString()), textNumberStyle, GUILayout.MinWidth(colData2));
                    }
                    if (RESULT != null)GUILayout.Label(kConverter.TextToRTL((RESULT[j - 1]).ToString()), textNumberStyle, GUILayout.MinWidth(colData3));
                }
                GUILayout.EndHorizontal();
                // No separator after the sixth row, so the table ends on a number row.
                if (j < 6)
                {
                    GUILayout.BeginHorizontal();
                    GUILayout.Box((Texture)separator, separatorStyle);
                    GUILayout.EndHorizontal();
                }
            }
            GUILayout.EndVertical();
            // Taken right after EndVertical, this is the rectangle of the whole table, whose
            // height sizes the window.
            lastRect = GUILayoutUtility.GetLastRect();
        }
        GUI.skin.label.alignment = oldAlignment;
        // Marks every event other than Repaint and Layout, such as mouse and key events, as used,
        // so GUI code after this window treats them as handled.
        if (Event.current.type != EventType.Repaint && Event.current.type != EventType.Layout) Event.current.Use();
        // The resize runs only on Repaint, where the measured widths and lastRect come from the
        // pass that was just drawn.
        if (@event.type == EventType.Repaint)
        {
            var currentGameType = (gameType);
            // Width is the sum of the visible columns. With colData1 40, colData2 30 and colData3
            // 50, Game3 gives 40 + 60 + 50 = 150 and Game5 gives 180.
            if (currentGameType == "Game1" || currentGameType == "Game2" || currentGameType == "Game4")width = (int)(colData1 + colData3);
            else if (currentGameType == "Game3")width = (int)(colData1 + (colData2 * 2f) + colData3);
            else if (currentGameType == "Game5")width = (int)(colData1 + (colData2 * 3f) + colData3);
            else width = (int)(colData1 + colData3);
            // Keeps the window at least as wide as the roll button, so the button fits in the
            // footer.
            float buttonWidth = GUI.skin.GetStyle("Button").CalcSize(new GUIContent(dobasGombLabel)).x;
            if (!(width >= buttonWidth))
            {
                width = (int)buttonWidth;
            }
            ResizeToContentSize(width, (int)lastRect.height);
        }
    }

    /// <summary>
    /// Lets the user drag the window by its header when draggable is set.
    /// </summary>
    protected override void Header(Rect rect, bool isRTL, Event @event)
    {
        base.Header(rect, isRTL, @event);
        if (draggable)GUI.DragWindow(rect);
    }

    /// <summary>
    /// Reads the button label again on every call, so a language change shows at once, and centres
    /// the button in the footer rect. A 200-wide footer and an 80-wide button give x = 60.
    /// </summary>
    protected override void Footer(Rect rect, bool isRTL, Event @event)
    {
        base.Footer(rect, isRTL, @event);
        float width = rect.width;
        float height = rect.height;
        XMLNode dataXML = kData.language.dataXML;
        if (dataXML != null)
        {
            dobasGombLabel = kConverter.SimpleText(dataXML.children[CHILDNUM].children[0].attributes["dobasGomb"]);
            Vector2 dobasSize = GUI.skin.GetStyle("Button").CalcSize(new GUIContent(dobasGombLabel));
            if (buttonVisible && GUI.Button(new Rect((width / 2) - (dobasSize.x / 2), (height / 2) - (dobasSize.y / 2), dobasSize.x, dobasSize.y), dobasGombLabel))
            {
                // On click, the current logic entry continues, the "dobas" animation restarts from
                // its first frame and the button hides. Stopping earlier coroutines first means
                // only one WaitForAnimW timer is pending, so an older one cannot show the button
                // early.
                logic.logics[logic.logicIndex].DoContinueLogic();
                k.animations.Rewind("dobas");
                k.animations.Play("dobas");
                buttonVisible = false;
                StopAllCoroutines();
                StartCoroutine("WaitForAnimW", waitTime);
            }
        }
    }

    /// <summary>
    /// Keeps the base lineHeight before any skin scaling and finds the LogicControl that Footer
    /// drives. Footer needs logic set, so Awake must run before any button click.
    /// </summary>
    public override void Awake()
    {
        origLineHeight = lineHeight;
        // Looks up the object by the "Main Template/logicControl" scene path.
        logic = (LogicControl)GameObject.Find("Main Template/logicControl").GetComponent(typeof(LogicControl));
    }

    /// <summary>
    /// Stores the requested size only in currentRect; the visible size comes from
    /// ResizeToContentSize in Content.
    /// </summary>
    public override void SetWindowSize(int newWidth, int newHeight)
    {
        currentRect.width = newWidth;
        currentRect.height = newHeight;
    }

    public override void SetScores(int _scoreRight, int _scoreWrong, int _current, int _maxQuestion)
    {
        scoreRight = _scoreRight;
        scoreWrong = _scoreWrong;
        current = _current;
        maxQuestion = _maxQuestion;
    }

    /// <summary>
    /// Used for Game1, Game2 and Game4: only CUBE_1 and the totals are kept. RESULT is copied out
    /// of the UnityScript array with ToBuiltin, while CUBE_1 is stored as passed.
    /// </summary>
    public override void SetArrayGame124(int[] _CUBE_1, string _gameType, UnityScript.Lang.Array _RESULT)
    {
        CUBE_1 = _CUBE_1;
        gameType = _gameType;
        RESULT = (int[])_RESULT.ToBuiltin(typeof(int));
        hasArray = true;
    }

    /// <summary>
    /// Used for Game3: two cube arrays plus yellow and green totals. Only the green array is
    /// converted from a UnityScript array.
    /// </summary>
    public override void SetArrayGame3(int[] _CUBE_1, int[] _CUBE_2, string _gameType, int[] _RESULT, int[] _YELLOWCUBE, UnityScript.Lang.Array _GREENCUBE)
    {
        CUBE_1 = _CUBE_1;
        CUBE_2 = _CUBE_2;
        gameType = _gameType;
        RESULT = _RESULT;
        YELLOWCUBE = _YELLOWCUBE;
        GREENCUBE = (int[])_GREENCUBE.ToBuiltin(typeof(int));
        hasArray = true;
    }

    /// <summary>
    /// Used for Game5: three cube arrays plus blue, green and yellow totals. Only the yellow array
    /// is converted from a UnityScript array.
    /// </summary>
    public override void SetArrayGame5(int[] _CUBE_1, int[] _CUBE_2, int[] _CUBE_3, string _gameType, int[] _RESULT, int[] _BLUECUBE, int[] _GREENCUBE, UnityScript.Lang.Array _YELLOWCUBE)
    {
        CUBE_1 = _CUBE_1;
        CUBE_2 = _CUBE_2;
        CUBE_3 = _CUBE_3;
        gameType = _gameType;
        RESULT = _RESULT;
        BLUECUBE = _BLUECUBE;
        GREENCUBE = _GREENCUBE;
        YELLOWCUBE = (int[])_YELLOWCUBE.ToBuiltin(typeof(int));
        hasArray = true;
    }

    /// <summary>
    /// Waits waitTime seconds, then shows the roll button again.
    /// </summary>
    public override IEnumerator WaitForAnimW(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        buttonVisible = true;
    }

    /// <summary>
    /// Stores the flag only.
    /// </summary>
    public override void ResetWindow(bool _resetWindow)
    {
        resetWindow = _resetWindow;
    }

    /// <summary>
    /// Shows or hides the roll button directly, outside the click-and-wait cycle.
    /// </summary>
    public override void ResetButton(bool _buttonVisible)
    {
        buttonVisible = _buttonVisible;
    }

    /// <summary>
    /// Rescales the row height from the unscaled base, rounding toward zero.
    /// </summary>
    public override void OnSkinChanged(object[] @params)
    {
        lineHeight = (int)(origLineHeight * kGlobals.skinSize);
    }

    /// <summary>
    /// Reloads the title for the newly selected language.
    /// </summary>
    public override void OnLanguageChanged(object[] @params)
    {
        LoadTitle();
    }
}
