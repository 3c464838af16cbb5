/*
 * Draws the closing window of the chess task, with a done message and a restart button that exits
 * and re-enters logicChess.
 */
using UnityEngine;

[System.Serializable]
public class SakkEvaluate : WindowEvaluate
{
	public LogicChess logicChess;
	protected override void  Content(Rect rect, bool isRTL, Event @event)
	{
		// Only on the first drawn frame: loads the title and texts and sends the evaluation text
		// for the current score to text to speech, so it is spoken once.
		if (!textsUpdated)
		{
			GetWindowTitle();
			GetWindowTexts();
			k.textToSpeech.GetSpeechByType(GetRawEvaluationText(GetScorePercent(scoreCorrect, scoreWrong)), "WindowEvaluate");
			textsUpdated = true;
		}
		int scorePercent = GetScorePercent(scoreCorrect, scoreWrong);
		GUILayout.BeginVertical();
		GUILayout.Space(8 * kGlobals.skinSize);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(texts["done"]);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(8 * kGlobals.skinSize);
		GUILayout.Box(string.Empty, "Evaluate Separator");
		if (GUILayout.Button(texts["restartButton"], "Evaluate Button Restart"))
			DoRestartClick();
		GUILayout.EndVertical();
	}
	protected override void DoRestartClick()
	{
		// Exits before entering again, both with true, so the logic restarts.
		logicChess.DoExitLogic(true);
		logicChess.DoEnterLogic(true);
	}
}
