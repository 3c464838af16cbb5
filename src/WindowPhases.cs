/*
 * Steps a data window through phases, one per child of its language XML node, with previous and
 * next buttons below the content. Button clicks change contentIndex and wrap it. The base window
 * then calls ContentIndexChanged, which starts the events of the phase at the new index.
 * SetButtonsEnabled dims the buttons and makes them ignore clicks.
 */
using UnityEngine;

[System.Serializable]
public class WindowPhases : WindowData {
	public WindowPhasesData[] phases;
	public WindowPhasesStepMethod stepMethod;
	public bool loop;
	// internal
	private bool buttonsEnabled;

	public WindowPhases() {
		phases = new WindowPhasesData[0];
		stepMethod = WindowPhasesStepMethod.BothWays;
		buttonsEnabled = true;
	}

	protected override void ContentControl(Rect rect, bool isRTL, Event @event) {
		XMLNode xmlNode = kData.language.dataXML.children[xmlChildIndex];
		// Buttons appear only when there is more than one phase.
		if (xmlNode.children.Length > 1) {
			GUILayout.BeginVertical();
			GUILayout.Space(10);

			GUILayout.BeginHorizontal();
			string strBtnPrev = "«";
			string strBtnNext = "»";
			float btnWidth = 80 * kGlobals.skinSize;
			float btnHeight = 25 * kGlobals.skinSize;
			// In right-to-left layouts the left button advances and the right one goes back, so
			// ForwardOnly hides the right button there and the left button otherwise.
			if (k.data.IsRightToLeft()) {
				if ((contentIndex < (xmlNode.children.Length - 1)) || loop) {
					// The button is drawn before buttonsEnabled is checked, so disabled buttons
					// still show but do nothing.
					if (
						GUILayout.Button(
							strBtnPrev,
							GUILayout.Width(btnWidth),
							GUILayout.Height(btnHeight)
						) &&
						buttonsEnabled
					) {
						contentIndex++;
					}
				}
			} else {
				if ((contentIndex > 0) || loop) {
					if (stepMethod != WindowPhasesStepMethod.ForwardOnly) {
						if (
							GUILayout.Button(
								strBtnPrev,
								GUILayout.Width(btnWidth),
								GUILayout.Height(btnHeight)
							) &&
							buttonsEnabled
						) {
							contentIndex--;
						}
					}
				}
			}
			GUILayout.FlexibleSpace();
			if (k.data.IsRightToLeft()) {
				if ((contentIndex > 0) || loop) {
					if (stepMethod != WindowPhasesStepMethod.ForwardOnly) {
						if (
							GUILayout.Button(
								strBtnNext,
								GUILayout.Width(btnWidth),
								GUILayout.Height(btnHeight)
							) &&
							buttonsEnabled
						) {
							contentIndex--;
						}
					}
				}
			} else {
				if ((contentIndex < (xmlNode.children.Length - 1)) || loop) {
					if (
						GUILayout.Button(
							strBtnNext,
							GUILayout.Width(btnWidth),
							GUILayout.Height(btnHeight)
						) &&
						buttonsEnabled
					) {
						contentIndex++;
					}
				}
			}
			// Looping values around
			if (contentIndex > (xmlNode.children.Length - 1)) {
				contentIndex = 0;
			}
			if (contentIndex < 0) {
				contentIndex = xmlNode.children.Length - 1;
			}
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
		}
	}

	protected override void SetAlpha(bool fullAlpha) {
		// Disabled controls are drawn at half the current window alpha.
		float newAlpha = currentAlpha * ((fullAlpha) ? 1f : 0.5f);
		Color newColor = GUI.color;
		newColor.a = newAlpha;
		GUI.color = newColor;
	}

	public override void SetButtonsEnabled(object[] @params) {
		// Expects at least one parameter, unboxed as a bool.
		bool newButtonsEnabled = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(@params[0]);
		SetButtonsEnabled(newButtonsEnabled);
	}

	public override void SetButtonsEnabled(bool _buttonsEnabled) {
		buttonsEnabled = _buttonsEnabled;
	}

	// CONTENT

	protected override void Content(Rect rect, bool isRTL, Event @event) {
		// set window style or skin title
		ContentInit(rect, isRTL, @event);
		// data
		GUILayout.BeginVertical(windowStyle);
			GUILayout.BeginVertical();
			ContentData(rect, isRTL, @event);
			GUILayout.EndVertical();
			// content click
			if (!contentClicked) {
				// Releasing Fire1 over the data area sets the flag, and since the next check runs
				// in the same pass the content is read at once; a release elsewhere while the flag
				// is set clears it without reading.
				if (GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition) && Input.GetButtonUp("Fire1")) {
					contentClicked = true;
				}
			}
			if (contentClicked) {
				if (Input.GetButtonUp("Fire1")) {
					if (GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition)) {
						ReadContent();
					}
					contentClicked = false;
				}
			}
			// control buttons
			SetAlpha(buttonsEnabled);
			ContentControl(rect, isRTL, @event);
			// Full alpha is restored after the controls so later drawing is not dimmed.
			SetAlpha(true);
		GUILayout.EndVertical();
		// resize
		ContentWindowResize(rect, isRTL, @event);
	}

	protected override void ContentIndexChanged() {
		base.ContentIndexChanged();
		// An index beyond the phases array starts nothing.
		if (
			(phases.Length > contentIndex) &&
			(phases[contentIndex].events.Length > 0)
		) {
			for (int i = 0; i <phases[contentIndex].events.Length; i++) {
				phases[contentIndex].events[i].StartEvent();
			}
		}
	}
}
