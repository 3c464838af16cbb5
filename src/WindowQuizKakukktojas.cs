/*
 * Quiz window that draws only the question label. It measures the label's height at the window
 * width and, on the first pass, sizes the window to fit the header, footer, content padding and
 * the drawn height.
 */
using System;
using UnityEngine;

[Serializable]
public class WindowQuizKakukktojas : WindowQuiz {
	public WindowQuizKakukktojas() {}

	public override void Awake() {
		base.Awake();
	}

	public override void Reset() {}

	public override void Initialize() {
		base.Initialize();
	}

	public override void Update() {
		base.Update();
	}

	protected override void ContentQuiz(Rect rect, bool isRTL, Event @event) {
		if(!textsUpdated) {
			GetWindowTitle();
			textsUpdated = true;
		}

		GUIStyle questionStyle = GUI.skin.GetStyle("Quiz Game Question Label");
		int y = 0, x = 0;
		
		// The right-to-left conversion runs once and only for RTL text. Otherwise question is
		// drawn as it already stands.
		if(!questionUpdated) {
			if(isRTL) {
				question = kConverter.TextToRTL(rawQuestion, rect.width, questionStyle);
				UpdateHeight();
				questionUpdated = true;
			}
		}

		y += questionStyle.margin.top;
		int questionHeight = (int)questionStyle.CalcHeight(new GUIContent(question), rect.width);
		GUI.Label(new Rect(x, y, rect.width, questionHeight), question, questionStyle);
		y += questionHeight + questionStyle.margin.bottom;
		
		if(!heightUpdated) {
			// For example, header 30, footer 20, padding 5 and 5, and y 60 give 30+20+5+5+60+4 =
			// 124.
			int height = (int)(headerStyle.fixedHeight + footerStyle.fixedHeight + contentStyle.padding.top + contentStyle.padding.bottom + y + 4);
			SetSize(width, height);
			heightUpdated = true;
		}
	}
}
