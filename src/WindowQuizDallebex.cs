/*
 * Quiz window showing the question and, optionally, a toggle button that shows or hides a
 * WindowMapDallebex found in the scene at Awake. A click in ContentQuiz only flips
 * helpButtonState. Update compares that with lastHelpButtonState, shows or hides the map on a
 * change, and records the applied state. SetButtonState writes both states, so it causes no show
 * or hide. Hiding the button hides the map and resets both states.
 */
using UnityEngine;

[System.Serializable]
public class WindowQuizDallebex : WindowQuiz
{
    /// <summary>
    /// Wanted toggle state, changed by the button click.
    /// </summary>
    public bool helpButtonState;

    /// <summary>
    /// State last applied to the map, compared against helpButtonState in Update.
    /// </summary>
    public bool lastHelpButtonState;

    public bool showButton;

    public string buttonLabel;

    public WindowMapDallebex windowMapDallebex;

    public WindowQuizDallebex()
    {
        buttonLabel = "buttonLabel";
    }

    public override void SetButtonVisibility(bool _showButton)
    {
        showButton = _showButton;
        if (!showButton)
        {
            // The Unity object bool check skips the call when no map was found or it has been
            // destroyed.
            if ((bool)windowMapDallebex)
            {
                windowMapDallebex.Hide();
            }
            helpButtonState = false;
            lastHelpButtonState = false;
        }
    }

    public override void SetButtonState(bool _helpButtonState)
    {
        helpButtonState = _helpButtonState;
        // Setting both values leaves Update with no difference, so this call never shows or hides
        // the map.
        lastHelpButtonState = _helpButtonState;
    }

    public override void SetButtonLabel(string _buttonLabel)
    {
        buttonLabel = _buttonLabel;
    }

    public override void Awake()
    {
        base.Awake();
        // FindObjectOfType returns the first matching active object or null, so a scene without a
        // map leaves this null.
        windowMapDallebex = (WindowMapDallebex)FindObjectOfType(typeof(WindowMapDallebex));
    }

    public override void Update()
    {
        base.Update();
        // Changes are applied only while the button is shown.
        if (showButton && (helpButtonState != lastHelpButtonState))
        {
            if ((bool)windowMapDallebex)
            {
                // Checking enabled avoids a redundant Show or Hide.
                if (helpButtonState && !windowMapDallebex.enabled)
                    windowMapDallebex.Show();
                if (!helpButtonState && windowMapDallebex.enabled)
                    windowMapDallebex.Hide();
            }
            lastHelpButtonState = helpButtonState;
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
        // The x and y position of the GUI elements
        int x = 0;
        int y = 0;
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
        if (showButton)
        {
            // A copy of the skin's default button style, so changes to it do not touch the skin.
            GUIStyle gUIStyle = new GUIStyle((GUIStyle)"button");
            Vector2 textSize = gUIStyle.CalcSize(new GUIContent(buttonLabel));
            // Adds 20 pixels of horizontal room around the label text.
            textSize.x += 20;
            float startx = (rect.width - textSize.x) * 0.5f;
            // Placed half a button height below the question and centred horizontally.
            Rect buttonRect = new Rect(startx, y + (textSize.y * 0.5f), textSize.x, textSize.y);
            Color origBckColor = GUI.color;
            // Only alpha changes: 1 when active, 0.5 when inactive. The original colour is
            // restored afterwards so later controls are not dimmed.
            if (helpButtonState)
            {
                Color activeColor = GUI.color;
                activeColor.a = 1f;
                GUI.color = activeColor;
            }
            else
            {
                Color inactiveColor = GUI.color;
                inactiveColor.a = 0.5f;
                GUI.color = inactiveColor;
            }
            if (GUI.Button(buttonRect, buttonLabel, gUIStyle))
            {
                // The map reacts in the next Update, not here in the GUI pass.
                helpButtonState = !helpButtonState;
            }
            GUI.color = origBckColor;
            // Two button heights cover half a height above the button, the button itself and half
            // below; a 30 pixel button adds 60.
            y += (int)(textSize.y * 2.0f);
        }
        // Height is fixed only while heightUpdated is false, so the layout at that moment decides
        // the window size.
        if (!heightUpdated)
        {
            ResizeToContentSize((int)rect.width, y + 4);
            heightUpdated = true;
        }
    }
}
