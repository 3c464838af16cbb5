/*
 * Panel window that shows a single explanation label next to an arrow marker and sizes itself to
 * fit the text. Initialize adds the window to the global window list. SetExplanation stores new
 * text and flags it, so that the next Content call converts it to right-to-left once. Content runs
 * on each GUI pass. It rebuilds the styles, places the arrow at the left or right edge, draws the
 * label, and resizes the window to the label's measured height.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;

[System.SerializableAttribute]
public class WindowQuizPanel : kPanelWindow {
	
	protected string explanation;
	protected GUIStyle calcLabelStyle = new GUIStyle();
	protected GUIStyle submenuStyleLTR = new GUIStyle();
	protected GUIStyle submenuStyleRTL = new GUIStyle();
	protected GUIStyle submenuStyle = new GUIStyle();
	protected GUIStyle infoStyle = new GUIStyle();
	protected bool arrowOnRight;
	protected Rect arrowRect = new Rect(0,8,6,10);
	protected bool explanationUpdate;
	protected Vector2 labelSize = new Vector2(0,0);
	
	public override void Initialize() {
		base.Initialize();
		// The window array is copied to a list so this window can be appended; each Initialize
		// call adds one more entry.
		List<kCustomWindow> windows = new List<kCustomWindow>(kWindowManager.windows);
		windows.Add(this);
		kWindowManager.windows = windows.ToArray();
	}
	public override void SetExplanation(string _explanation) {
		explanation = _explanation;
		explanationUpdate = true;
	}
	public override bool HasExplanation() {
		// A null explanation still returns true, because only the empty string is treated as
		// absent.
		return explanation != string.Empty;
	}
	public override void SetArrowOnRight(bool _arrowOnRight) {
		arrowOnRight = _arrowOnRight;
	}
	protected override void Content(Rect rect, bool isRTL, Event @event) {
		calcLabelStyle = new GUIStyle("label");
		submenuStyleLTR = kSkinManager.skin.skinLTR.GetStyle("Panel Window Submenu Icon");
		submenuStyleRTL = kSkinManager.skin.skinRTL.GetStyle("Panel Window Submenu Icon");
		infoStyle.padding.left = (int)(8*kGlobals.skinSize);
		infoStyle.padding.right = (int)(8*kGlobals.skinSize);
		// Arrow geometry scales with skinSize; at 2 it sits at y 16 and measures 12 by 20.
		arrowRect.y = 8 * kGlobals.skinSize;
		arrowRect.width = 6 * kGlobals.skinSize;
		arrowRect.height = 10 * kGlobals.skinSize;
		if(arrowOnRight) {
			// The arrow is placed flush with the right edge; a 200-wide rect with skinSize 1 gives
			// x 194.
			arrowRect.x = rect.width - arrowRect.width;
			submenuStyle = submenuStyleLTR; 
		}
		else {
			arrowRect.x = 0;
			submenuStyle = submenuStyleRTL; 
		}
		if(explanationUpdate) {
			if(k.data.IsRightToLeft())
				explanation = kConverter.TextToRTL(explanation, rect.width - infoStyle.padding.left - infoStyle.padding.right, calcLabelStyle);
			explanationUpdate = false;
		}
		GUI.Box(arrowRect,"",submenuStyle);
		GUILayout.BeginHorizontal(infoStyle);
		labelSize.x = rect.width;
		// Height is measured at the text width less both paddings, e.g. 200 − 8 − 8 = 184.
		labelSize.y = calcLabelStyle.CalcHeight(new GUIContent(explanation), rect.width - infoStyle.padding.left - infoStyle.padding.right);
		GUILayout.Label(explanation);
		GUILayout.EndHorizontal();
		// The window takes the full rect width and the label height plus 6 × skinSize.
		ResizeToContentSize((int)labelSize.x,(int)(labelSize.y + 6*kGlobals.skinSize));


	}
	protected override void KeepOnScreen() {
		
	}
	public override void Awake() {
		base.Awake();
		horizontalOffset = 0;
		verticalOffset = 0;
	}	
	public override void Start() {

	}
	public override void SetPosition(int newLeft, int newTop, bool _arrowOnRight) {
		// The arrow side is stored first, so the next Content call places the arrow on that side.
		arrowOnRight = _arrowOnRight;
		base.SetPosition(newLeft,newTop);
	}
	public override void Hide() { 
		base.Hide();
	}
	public override void Show() { 
		base.Show();
	}
	public override void Update() {
		base.Update();

		
	}

}
