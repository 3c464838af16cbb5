/*
 * Draws a window with a localized intro text and three difficulty buttons, all read from one child
 * node of the language XML. Awake finds the scene's RaceLogicCircusMaximus once. Each Content call
 * rebuilds the texts and writes the chosen difficulty into that logic object: it sets speedBoost
 * from difficultyBoostSpeeds and keeps exactly one difficulty flag true. Last, it resizes the
 * window to fit the measured intro and buttons.
 */
using System;

[Serializable]
public class RaceInfoWindowCircusMaximus : kWindow
{
	public float buttonMargin;
	public int xmlChildIndex;
	/// <summary>
	/// Set only in Awake and dereferenced in Content without a null check, so a
	/// RaceLogicCircusMaximus must exist in the scene before the window draws.
	/// </summary>
	private RaceLogicCircusMaximus logic;
	private XMLNode node;

	public RaceInfoWindowCircusMaximus()
	{
		buttonMargin = 20f;
	}

	public override void Awake()
	{
		base.Awake();
		logic = (RaceLogicCircusMaximus)UnityEngine.Object.FindObjectOfType(typeof(RaceLogicCircusMaximus));
	}

	public override void Update()
	{
		base.Update();
	}

	protected override void Content(UnityEngine.Rect rect, bool isRTL, UnityEngine.Event @event)
	{
		// Looked up again on every Content call. xmlChildIndex chooses which child of the language
		// data holds this window's texts.
		node = kData.language.dataXML.children[xmlChildIndex];
		if (node != null)
		{
			string introText = null;
			string easyText = null;
			string normalText = null;
			string hardText = null;
			string[] labels = new string[0];
			// In right-to-left mode each attribute is converted with TextToRTL. Its second
			// argument is the class name joined with the raw attribute text.
			if (k.data.IsRightToLeft())
			{
				title = kConverter.TextToRTL(node.attributes["cim"], this.GetType().Name + node.attributes["cim"]);
				introText = kConverter.TextToRTL(node.attributes["kezdo"], this.GetType().Name + node.attributes["kezdo"]);
				easyText = kConverter.TextToRTL(node.attributes["difficulty_0"], this.GetType().Name + node.attributes["difficulty_0"]);
				normalText = kConverter.TextToRTL(node.attributes["difficulty_1"], this.GetType().Name + node.attributes["difficulty_1"]);
				hardText = kConverter.TextToRTL(node.attributes["difficulty_2"], this.GetType().Name + node.attributes["difficulty_2"]);
				// Appending one element at a time leaves labels as easy, normal, hard at indices 0
				// to 2. These match the indices into logic.difficulty and difficultyBoostSpeeds.
				labels = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), labels, new string[1] { kConverter.TextToRTL(node.attributes["difficulty_0"], this.GetType().Name + node.attributes["difficulty_0"]) });
				labels = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), labels, new string[1] { kConverter.TextToRTL(node.attributes["difficulty_1"], this.GetType().Name + node.attributes["difficulty_1"]) });
				labels = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), labels, new string[1] { kConverter.TextToRTL(node.attributes["difficulty_2"], this.GetType().Name + node.attributes["difficulty_2"]) });
			}
			else
			{
				title = node.attributes["cim"];
				introText = node.attributes["kezdo"];
				easyText = node.attributes["difficulty_0"];
				normalText = node.attributes["difficulty_1"];
				hardText = node.attributes["difficulty_2"];
				labels = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), labels, new string[1] { node.attributes["difficulty_0"] });
				labels = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), labels, new string[1] { node.attributes["difficulty_1"] });
				labels = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), labels, new string[1] { node.attributes["difficulty_2"] });
			}
			UnityEngine.GUIStyle labelStyle = new UnityEngine.GUIStyle("label");
			UnityEngine.GUIStyle buttonStyle = new UnityEngine.GUIStyle("button");
			labelStyle.alignment = UnityEngine.TextAnchor.UpperCenter;
			buttonStyle.margin.left = (int)buttonMargin;
			buttonStyle.margin.right = (int)buttonMargin;
			// Both heights are measured at the incoming rect width and feed the final resize.
			float introHeight = labelStyle.CalcHeight(new UnityEngine.GUIContent(introText), rect.width);
			float buttonHeight = buttonStyle.CalcHeight(new UnityEngine.GUIContent(normalText), rect.width);
			UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
			UnityEngine.GUILayout.Label(introText, labelStyle, new UnityEngine.GUILayoutOption[0]);
			UnityEngine.GUILayout.EndHorizontal();
			UnityEngine.GUILayout.Space(buttonMargin * 0.5f);
			UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
			for (int i = 0; i < labels.Length; i++)
			{
				int index;
				if (k.data.IsRightToLeft())
				{
					// Right-to-left mode draws the buttons in reverse order, for example i = 0
					// gives index 2, so hard appears first. Each button still maps to its own
					// difficulty entry.
					index = labels.Length - i - 1;
				}
				else
				{
					index = i;
				}
				// The selected difficulty is drawn at full alpha and the others at half. The style
				// object is shared by all three buttons, so alpha must be reset before each one.
				float alpha = logic.difficulty[index] ? 1f : 0.5f;
				UnityEngine.Color normalColor = buttonStyle.normal.textColor;
				normalColor.a = alpha;
				buttonStyle.normal.textColor = normalColor;
				UnityEngine.Color hoverColor = buttonStyle.hover.textColor;
				hoverColor.a = alpha;
				buttonStyle.hover.textColor = hoverColor;
				if (UnityEngine.GUILayout.Button(labels[index], buttonStyle, new UnityEngine.GUILayoutOption[0]))
				{
					logic.speedBoost = logic.difficultyBoostSpeeds[index];
					// Makes the clicked flag the only true one.
					for (int j = 0; j < labels.Length; j++)
					{
						logic.difficulty[j] = index == j;
					}
				}
			}
			UnityEngine.GUILayout.EndHorizontal();
			UnityEngine.GUILayout.Space(buttonMargin * 0.5f);
			float easyWidth = buttonStyle.CalcSize(new UnityEngine.GUIContent(easyText)).x;
			float normalWidth = buttonStyle.CalcSize(new UnityEngine.GUIContent(normalText)).x;
			float hardWidth = buttonStyle.CalcSize(new UnityEngine.GUIContent(hardText)).x;
			float totalWidth = easyWidth + normalWidth + hardWidth;
			// The window only widens, to at least the combined natural width of the three button
			// labels.
			rect.width = UnityEngine.Mathf.Max(rect.width, totalWidth);
			// Height example: intro 40, button 30, buttonMargin 20 gives 30 + 20 + 40 + 10 = 100.
			// The margin covers the two half-margin spaces.
			ResizeToContentSize((int)rect.width, (int)(buttonHeight + buttonMargin + introHeight + 10f));
		}
	}
}
