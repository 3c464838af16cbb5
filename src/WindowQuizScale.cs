/*
 * Shows only the question in its content area, with the title read from the XML child at
 * xmlChildIndex. Its footer shows the current question number beside an icon, plus a state button.
 * DoNextClick raises a custom event instead of using the base class behavior.
 */
using UnityEngine;

[System.Serializable]
public class WindowQuizScale : WindowQuiz
{
  // PROPERTIES: ----------------------------------------------------------------

  public int xmlChildIndex;


  // AWAKE: --------------------------------------------------------------------
  
  public override void Awake()
  {
    base.Awake();
  }
  

  // CONTENT: ------------------------------------------------------------------

  protected override void Content(Rect rect, bool isRTL, Event e)
  {
    if (!textsUpdated)
    {
      GetWindowTitle();
      textsUpdated = true;
    }

    bool isLatin = kService.data.IsLatin();

    GUIStyle buttonContinueStyle = GUI.skin.GetStyle("Quiz Game Button");
    GUIStyle letterStyle = GUI.skin.GetStyle("Quiz Game Letter Normal");
    GUIStyle questionStyle = GUI.skin.GetStyle("Quiz Game Question Label");
    GUIStyle answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
    GUIStyle separatorStyle = GUI.skin.GetStyle("Quiz Game Button Separator");

    int posY = 0;
    int i = 0;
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

    if (!heightUpdated)
    {
      int newHeight = (int)(headerStyle.fixedHeight + footerStyle.fixedHeight + contentStyle.padding.top + contentStyle.padding.bottom + posY + 4);
      SetSize(width, newHeight);
      heightUpdated = true;
    }

    // ReadContent runs once, after the first layout pass in which readContent is set, and then the
    // flag is cleared.
    if (readContent) { ReadContent(); readContent = false; }
  }

  protected override void Footer(Rect rect, bool isRTL, Event e)
  {
    GUIStyle scoreCorrectStyle = GUI.skin.GetStyle("Quiz Game Score Label");
    GUIStyle buttonContinueStyle = GUI.skin.GetStyle("Quiz State Button");
    Texture2D buttonIcon = null;

    GUILayout.BeginArea(rect);
    GUILayout.BeginHorizontal();
    // The right-to-left layout puts the button first and the number before its icon; the other
    // branch mirrors this order. Begin and End calls must stay paired in both branches.
    if (isRTL)
    {
      buttonIcon = GetButtonTexture(buttonState);
      // The button is drawn in every state, but a click only acts in the Next state.
      if (GUILayout.Button(new GUIContent(buttonIcon), "Quiz State Button") && buttonState == QuizButtonState.Next) DoNextClick();
      GUILayout.Box(string.Empty, "Quiz State Button Separator");
      GUILayout.BeginVertical();
      GUILayout.FlexibleSpace();
      GUILayout.BeginHorizontal();
      GUILayout.FlexibleSpace();

      // scales
      GUILayout.Label(string.Empty + currentQuestion, scoreCorrectStyle);
      GUILayout.Box(string.Empty, "Quiz Game Score Icon All");

      GUILayout.FlexibleSpace();
      GUILayout.EndHorizontal();
      GUILayout.FlexibleSpace();
      GUILayout.EndVertical();
    }
    else
    {
      GUILayout.BeginVertical();
      GUILayout.FlexibleSpace();
      GUILayout.BeginHorizontal();
      GUILayout.FlexibleSpace();

      // scales
      GUILayout.Box(string.Empty, "Quiz Game Score Icon All");
      GUILayout.Label(string.Empty + currentQuestion, scoreCorrectStyle);

      GUILayout.FlexibleSpace();
      GUILayout.EndHorizontal();
      GUILayout.FlexibleSpace();
      GUILayout.EndVertical();

      GUILayout.Box(string.Empty, "Quiz State Button Separator");

      buttonIcon = GetButtonTexture(buttonState);
      if (GUILayout.Button(new GUIContent(buttonIcon), "Quiz State Button") && buttonState == QuizButtonState.Next) DoNextClick();
    }

    GUILayout.EndHorizontal();
    GUILayout.EndArea();
  }

  protected override void GetWindowTitle()
  {
    title = kConstants.STRING_TRIPLE_DOTS;
    // Reads the "cim" attribute of the child; xmlChildIndex must be a valid index into children.
    title = kData.language.dataXML.children[xmlChildIndex].attributes["cim"];
    rawTitle = title;
    // rawTitle keeps the unconverted text, and only the displayed title is converted for
    // right-to-left text.
    if (k.data.IsRightToLeft()) title = kConverter.TextToRTL(title);
  }

  protected override void DoNextClick()
  { k.events.DoCustomEvent("OnScaleQuizNextClicked", new object[] { null }); }
}
