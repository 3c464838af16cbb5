/*
 * Quiz window that keeps the base class behavior except for its footer. The footer shows the
 * correct and wrong counts, each beside its icon, centered in the footer rect, and has no state
 * button.
 */
using UnityEngine;

[System.Serializable]
public class WindowQuizUrgevar : WindowQuiz
{
  // AWAKE: --------------------------------------------------------------------

  public override void Awake()
  {
    base.Awake();
  }


  // FOOTERS: ------------------------------------------------------------------

  protected override void Footer(Rect rect, bool isRTL, Event e)
  {
    GUIStyle scoreCorrectStyle = GUI.skin.GetStyle("Quiz Game Score Label");
    GUIStyle buttonContinueStyle = GUI.skin.GetStyle("Quiz State Button");
    Texture2D buttonIcon = null;

    GUILayout.BeginArea(rect);
    // The vertical group with flexible space above and below centers the row of counts vertically;
    // every Begin call needs its matching End call.
    GUILayout.BeginHorizontal();
    if (isRTL)
    {
      GUILayout.BeginVertical();
      GUILayout.FlexibleSpace();
      GUILayout.BeginHorizontal();
      GUILayout.FlexibleSpace();

      // correct
      GUILayout.Label(string.Empty + kConverter.TextToRTL(scoreCorrect.ToString()), scoreCorrectStyle);
      GUILayout.Box(string.Empty, "Quiz Game Score Icon Correct");

      // incorrect
      GUILayout.FlexibleSpace();
      GUILayout.Label(string.Empty + kConverter.TextToRTL(scoreWrong.ToString()), scoreCorrectStyle);
      GUILayout.Box(string.Empty, "Quiz Game Score Icon Wrong");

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

      // correct
      GUILayout.Box(string.Empty, "Quiz Game Score Icon Correct");
      GUILayout.Label(string.Empty + scoreCorrect, scoreCorrectStyle);

      // incorrect
      GUILayout.FlexibleSpace();
      GUILayout.Box(string.Empty, "Quiz Game Score Icon Wrong");
      GUILayout.Label(string.Empty + scoreWrong, scoreCorrectStyle);

      GUILayout.FlexibleSpace();
      GUILayout.EndHorizontal();
      GUILayout.FlexibleSpace();
      GUILayout.EndVertical();
    }

    GUILayout.EndHorizontal();
    GUILayout.EndArea();
  }
}
