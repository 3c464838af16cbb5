/*
 * Shows a month caption and a date derived from where an animation is in its playback. LoadXMLData
 * runs on Start, OnEnable and language change. It reads the title, the caption and each month's
 * name and day count from one child of the language XML, then builds four keyframes that pair a
 * day-of-year with an animation time. Each Update maps the linear animation's time onto the main
 * clip, interpolates a day count between keyframes, and formats it as a date. Content draws the
 * caption and date and resizes the window to fit them.
 */
using UnityHelpers = UnityScript.Lang.UnityBuiltins;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class WindowArcticTern : kWindow {
	public int xmlChildIndex = 0;
	public WindowArcticTernMonthData[] monthData = new WindowArcticTernMonthData[0];
	public WindowArcticTernAnimationData[] animData = new WindowArcticTernAnimationData[0];
	public Animation anim;
	public Animation animLinear;	
	public string monthString;
	
	public int currentDayCount;
	public string currentDate;
	
	private XMLNode rootNode;
	
	/// <summary>
	/// Language ids whose dates are written day first ("5 March"); other languages get "March 5.".
	/// </summary>
	private string[] twistedDates = new string[] { "en", "tr" };
	
	/// <summary>
	/// Adds up the day counts of every month before the 1-based monthIndex, then adds dayIndex.
	/// Example: with months of 31 and 28 days, GetDayCount(3, 5) = 31 + 28 + 5 = 64. If monthData
	/// is empty the result is just dayIndex.
	/// </summary>
	public override int GetDayCount(int monthIndex, int dayIndex) {
		
		int i;
			
		int dayCount = 0;
		
		for (i = 0; i < monthData.Length; i++) {
			if (i + 1 < monthIndex) {
				dayCount += monthData[i].dayCount;
			}
			else {
				break;
			}
		}
		dayCount += dayIndex;
		
		return dayCount;
	}
	
	/// <summary>
	/// Reverses GetDayCount by subtracting whole months while the remaining count exceeds the
	/// month's length. Example: 64 becomes 33 after a 31-day month and 5 after a 28-day month, so
	/// the result is the third month, day 5. A count larger than the sum of all months returns an
	/// empty string.
	/// </summary>
	public override string GetCurrentDate(int dayCount) {
	
		string currentDate = String.Empty;
		
		int i;
		int tmpDayCount = dayCount;
		for (i = 0; i < monthData.Length; i++) {
			if (tmpDayCount > monthData[i].dayCount) {
				tmpDayCount -= monthData[i].dayCount;
			}
			else {
				if (IsStringInArray(kGlobals.languageId, twistedDates)) {
					currentDate = tmpDayCount + " " + monthData[i].name;
				} else {
					currentDate = monthData[i].name + " " + tmpDayCount + ".";
				}
				break;
			}
		}
		
		return currentDate;
	}
	
	public override bool IsStringInArray(string s, string[] array) {
		
		int i;
	
		for (i = 0; i < array.Length; i++) {
			if (s == array[i]) {
				return true;
			}
		}
		
		return false;
	}
	
	public override void InitAnimationData() {
			
		animData = new WindowArcticTernAnimationData[0]; 
		// The keyframes must stay in increasing animTime order for the segment search in
		// GetCurrentDayCount. Their day counts drop after the second keyframe, and that wrap is
		// handled by the +365 branch there. Months must already be loaded, because GetDayCount
		// depends on monthData.
		animData = (WindowArcticTernAnimationData[])RuntimeServices.AddArrays(typeof(WindowArcticTernAnimationData), animData, new WindowArcticTernAnimationData[] { new WindowArcticTernAnimationData(GetDayCount(8, 15), 0) });	
		animData = (WindowArcticTernAnimationData[])RuntimeServices.AddArrays(typeof(WindowArcticTernAnimationData), animData, new WindowArcticTernAnimationData[] { new WindowArcticTernAnimationData(GetDayCount(11, 30), 6.09f) });
		animData = (WindowArcticTernAnimationData[])RuntimeServices.AddArrays(typeof(WindowArcticTernAnimationData), animData, new WindowArcticTernAnimationData[] { new WindowArcticTernAnimationData(GetDayCount(4, 8), 7.28f) });
		animData = (WindowArcticTernAnimationData[])RuntimeServices.AddArrays(typeof(WindowArcticTernAnimationData), animData, new WindowArcticTernAnimationData[] { new WindowArcticTernAnimationData(GetDayCount(5, 30), 11.55f) });				
	}	
	
	public override int GetCurrentDayCount(Animation anim) {
		
		int i;
		
		float animationTime = anim[anim.clip.name].time;
		float animLinearTime = animLinear[animLinear.clip.name].time;
		// Maps linear playback time onto the main clip's length. Example: linear time 2 of 4 with
		// a main length of 12 gives 6.
		float animTime = animLinearTime * (anim[anim.clip.name].length / animLinear[animLinear.clip.name].length);
		
		int minIndex = 0;
		int maxIndex = 0;
		float value = 0;
		// Finds the segment with animTime in (t[i], t[i+1]]. If none matches, for example at time
		// 0 or after the last keyframe, both indices stay 0 and the first keyframe's day count is
		// used.
		for (i = 0; i < animData.Length - 1; i++) {
			if (animTime > animData[i].animTime && animTime <= animData[i + 1].animTime) {
				minIndex = i;
				maxIndex = i + 1;
				value = (animTime - animData[minIndex].animTime) / (animData[maxIndex].animTime - animData[minIndex].animTime);
				break;
			}
		}
		
		// A later keyframe with a smaller day count means the year wraps, so 365 is added before
		// interpolating and the modulo is taken after. Example: going from 334 to 98 at 0.5 gives
		// Lerp(334, 463) = 398.5, then % 365 = 33.5, truncated to 33.
		float dayCount = animData[maxIndex].dayCount >= animData[minIndex].dayCount ? Mathf.Lerp(animData[minIndex].dayCount, animData[maxIndex].dayCount, value) : (Mathf.Lerp(animData[minIndex].dayCount, animData[maxIndex].dayCount + 365, value) % 365); 
		return (int)dayCount;
	}
	
	public override void Update() {
		base.Update();

		if (anim) {	
			currentDayCount = GetCurrentDayCount(anim);	
			currentDate = GetCurrentDate(currentDayCount);
		}
	}
	
	protected override void Content(Rect rect, bool isRTL, Event @event) {
		
		GUIStyle contentStyle = new GUIStyle("Window Data Content");
		GUIStyle style = new GUIStyle("label");
		
		style.alignment = TextAnchor.UpperCenter;			
		
		// Measures the same two-line string that is drawn below, at the full rect width.
		float textHeight = style.CalcHeight(new GUIContent(monthString + "\n" + currentDate), rect.width);	
		Rect contentRect = new Rect(0, contentStyle.padding.top, rect.width, textHeight);
		GUI.Label(contentRect, monthString + "\n" + currentDate, style);
		
		// The new height is the text height plus the style's top and bottom padding.
		ResizeToContentSize((int)rect.width, (int)(contentRect.height + contentStyle.padding.top + contentStyle.padding.bottom));
	}
	
	public override void Start() {
		LoadXMLData();
	}
	
	public override void OnEnable() {
		
		LoadXMLData();
	}
	
	public override void OnDisable() {
	
		// Stops any speech queued under this component's full type name.
		k.textToSpeech.StopAudio(this.GetType().ToString());
	}
	
	public override void OnLanguageChanged(object[] @params) {
		
		LoadXMLData();
	}
						
	public override string GetNodeAttribute(XMLNode node, string attributeName) {
	
		return GetNodeAttribute(node, attributeName, false);
	}
	
	public override string GetNodeAttribute(XMLNode node, string attributeName, bool RTLize) {
	
		string nodeAttribute = null;
		if (node.HasAttribute(attributeName)) {
			// In RTL languages the value is converted, with the type name plus the raw value
			// passed as an extra argument. A missing attribute returns null.
			if (k.data.IsRightToLeft()) {			
				nodeAttribute = kConverter.TextToRTL(node.attributes[attributeName], GetType().Name + node.attributes[attributeName]);
			}
			else {
				nodeAttribute = node.attributes[attributeName];
			}
		}
		return nodeAttribute;
	}	
				
	public override void LoadXMLData() {
				
		if (kData.language.dataXML != null) {
				
			rootNode = kData.language.dataXML;
					
			int i;
				
			// xmlChildIndex must be a valid index into the root's children.
			XMLNode currentNode = rootNode.children[xmlChildIndex];

			title = GetNodeAttribute(currentNode, "title");
			// rawTitle is read straight from the attribute, without RTL conversion.
			rawTitle = currentNode.attributes["title"];
			monthString = GetNodeAttribute(currentNode, "text");
									
			monthData = new WindowArcticTernMonthData[0];
			for (i = 0; i < currentNode.children.Length; i++) {
				WindowArcticTernMonthData month = new WindowArcticTernMonthData();
				month.name = GetNodeAttribute(currentNode.children[i], "month");
				// Each child node is one month. Its day count comes from the "nolang_days"
				// attribute, parsed as an integer.
				month.dayCount = UnityHelpers.parseInt(GetNodeAttribute(currentNode.children[i], "nolang_days"));
				monthData = (WindowArcticTernMonthData[])RuntimeServices.AddArrays(typeof(WindowArcticTernMonthData), this.monthData, new WindowArcticTernMonthData[] { month });
			}
			
			// Keyframes are rebuilt after the months because their day counts are derived from
			// monthData.
			InitAnimationData();
		}
	}
}
