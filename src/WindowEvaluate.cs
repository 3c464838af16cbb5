/*
 * Shows a quiz result: question count, correct and wrong answers, a percentage, an evaluation
 * sentence chosen by percent band, and a restart button that raises a custom event. SetScores
 * stores the numbers. At 100 percent, or at 80 or more, it picks a random reward texture and shows
 * a plain copy on the left and a horizontally mirrored copy on the right. Texts are loaded by id
 * into two dictionaries: a display form, converted for right-to-left languages when needed, and a
 * raw form passed to text-to-speech. Loading happens on the first Content call after textsUpdated
 * is cleared, and Content also grows height when the laid-out content is taller than the content
 * rect.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using System.Collections.Generic;

/*
* Evaluate Window
* Displays a score container with several details (questions, right answers, wrong answers, percent).
*/
[Serializable]
[AddComponentMenu("Accessories/Windows/WindowEvaluate")]
public class WindowEvaluate : kWindow
{
	#region Properties

	// Reward images
	public Texture2D[] imagesExcellent = new Texture2D[0];//excellent
	/// <summary>
	/// Used for scores from 80 to 99 percent; imagesExcellent is used only at exactly 100.
	/// </summary>
	public Texture2D[] imagesRight = new Texture2D[0];//good
	public bool mirroring = true;
	/// <summary>
	/// Textures matched by reference here are shown unflipped on the right side.
	/// </summary>
	public Texture2D[] mirroringExceptions = new Texture2D[0];

	// XML Title Child Num
	public int xmlChildIndex = -1;
	
	// Texts updated?
	protected bool textsUpdated = false;

	// Scores
	protected int scoreCorrect;
	protected int scoreWrong;
	protected int currentQuestion;
	protected int maxQuestion;

	// Animal textures
	protected Texture2D textureLeft;
	/// <summary>
	/// Content decides whether to draw by whether these are non-null, not by texturesVisible.
	/// </summary>
	protected Texture2D textureRight;
	protected bool texturesVisible = true;

	// Language Strings
	protected Dictionary<string, string> texts = new Dictionary<string, string>();
	/// <summary>
	/// Holds the same ids as texts but without right-to-left conversion; it feeds speech.
	/// </summary>
	protected Dictionary<string, string> rawTexts = new Dictionary<string, string>();

	
	#endregion
	#region Methods

	//Init
	public override void Reset()
	{
		// Scaled by skin size and truncated, e.g. skinSize 1.5 gives 540 by 382 (382.5 cut down).
		width = (int)(360 * kGlobals.skinSize);
		height = (int)(255 * kGlobals.skinSize);
		closable = false;
		titleAlign = WindowTitleAlign.Center;
		horizontalAlign = HorizontalAlign.Center;
		verticalAlign = VerticalAlign.Center;
	}

	//Update texts
	public override void UpdateTexts()
	{
		textsUpdated = false;
	}

	//Sets scores
	public override void SetScores(int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion, bool showTextures)
	{
		scoreCorrect = _scoreCorrect;
		scoreWrong = _scoreWrong;
		currentQuestion = _currentQuestion;
		maxQuestion = _maxQuestion;

		// Set animal rewards
		SetTextures(null, null);
		// Clears earlier rewards first, so a score under 80 or showTextures false leaves none.
		SetTexturesVisible(false);
		if (showTextures)
		{
			Texture2D tmpTexture = null;
			// The percent comes from correct and wrong answers only; maxQuestion does not affect
			// it.
			int scorePercent = GetScorePercent(scoreCorrect, scoreWrong);
			if (scorePercent == 100)
			{
				tmpTexture = GetRandomTexture(imagesExcellent);
				// With an empty image array both textures are null, so nothing is drawn even
				// though visibility is set true.
				SetTextures(SmoothTexture(tmpTexture), MirrorTexture(tmpTexture));
				SetTexturesVisible(true);
			}
			else if (scorePercent >= 80)
			{
				tmpTexture = GetRandomTexture(imagesRight);
				SetTextures(SmoothTexture(tmpTexture), MirrorTexture(tmpTexture));
				SetTexturesVisible(true);
			}
		}
	}

	//Sets scores
	public override void SetScores(int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion)
	{
		SetScores(_scoreCorrect, _scoreWrong, _currentQuestion, _maxQuestion, true);
	}

	//Resets scores
	public override void ResetScores()
	{
		// Zero scores give 0 percent through the zero-total branch of GetScorePercent.
		SetScores(0, 0, 0, 0, false);
	}

	//Sets visibility of textures
	public override void SetTexturesVisible(bool visible)
	{
		texturesVisible = visible;
	}

	//Gets visibility of textures
	public override bool GetTexturesVisible()
	{
		return texturesVisible;
	}

	//Content
    protected override void Content (Rect rect, bool isRTL, Event e)
	{
		// Update texts
		if (!textsUpdated)
		{
			GetWindowTitle();
			GetWindowTexts();
			// Speech gets the unconverted sentence for the current percent band, once per text
			// reload.
			k.textToSpeech.GetSpeechByType(GetRawEvaluationText(GetScorePercent(scoreCorrect, scoreWrong)), "WindowEvaluate");
			textsUpdated = true;
		}

		int scorePercent = GetScorePercent(scoreCorrect, scoreWrong);

		// Texts
		GUILayout.BeginVertical();
		GUILayout.Space(8 * kGlobals.skinSize);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// The texts dictionary is filled by GetWindowTexts above, with triple dots for a text
		// the language data lacks.
		GUILayout.Label(texts["done"]);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(8 * kGlobals.skinSize);
		GUILayout.BeginHorizontal();

		// Texture Left
		if (textureLeft)
		{
			GUILayout.BeginVertical();
			GUILayout.Space(10 * kGlobals.skinSize);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUIStyle textureLeftStyle = new GUIStyle();
			textureLeftStyle.normal.background = textureLeft;
			GUILayout.Box(new GUIContent(), textureLeftStyle, GUILayout.Width(textureLeft.width * kGlobals.skinSize), GUILayout.Height(textureLeft.height * kGlobals.skinSize));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
		}
		else {
			GUILayout.FlexibleSpace();
		}

		// Texts
		float labelWidth = rect.width - (!textureLeft ? 70 : textureLeft.width) * kGlobals.skinSize - (!textureRight ? 70 : textureRight.width) * kGlobals.skinSize;
		GUILayout.BeginVertical(GUILayout.Width(labelWidth));
		// The first row shows maxQuestion, which can differ from correct plus wrong.
		GUIDrawItem(texts["all"], maxQuestion, string.Empty, "Label Black", isRTL, e);
		GUIDrawItem(texts["correct"], scoreCorrect, string.Empty, "Label Green", isRTL, e);
		GUIDrawItem(texts["wrong"], scoreWrong, string.Empty, "Label Red", isRTL, e);
		GUIDrawItem(texts["evaluation"], scorePercent, "%", "Label Black", isRTL, e);
		GUILayout.EndVertical();

		// Texture Right
		if (textureRight)
		{
			GUILayout.BeginVertical();
			GUILayout.Space(10 * kGlobals.skinSize);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUIStyle textureRightStyle = new GUIStyle();
			textureRightStyle.normal.background = textureRight;
			GUILayout.Box(new GUIContent(), textureRightStyle, GUILayout.Width(textureRight.width * kGlobals.skinSize), GUILayout.Height(textureRight.height * kGlobals.skinSize));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
		}
		else {
			GUILayout.FlexibleSpace();
		}

		GUILayout.EndHorizontal();
		GUILayout.Space(8 * kGlobals.skinSize);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// Red below 80 percent and green from 80 up, matching the reward threshold in SetScores.
		GUILayout.Label(GetEvaluationText(scorePercent), (scorePercent < 80 ? "Label Red Bold" : "Label Green Bold"));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		GUILayout.Space(8 * kGlobals.skinSize);
		GUILayout.Box(string.Empty, "Evaluate Separator");
		if (GUILayout.Button(texts["restartButton"], "Evaluate Button Restart"))
			DoRestartClick();


		GUILayout.EndVertical();
		
		// Layout rects are only valid during Repaint; GetLastRect is the outer vertical group, and
		// height only ever grows by the overflow, never shrinks.
		if (Event.current.type == EventType.Repaint)
			if (contentRect.height < GUILayoutUtility.GetLastRect().height)
				height = (int)(height + (GUILayoutUtility.GetLastRect().height - contentRect.height));
	}

	//Draws a score row
	protected override void GUIDrawItem(string title, int value, string measure, string styleName, bool isRTL, Event e)
	{
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (isRTL)
		{
			// In right-to-left mode the columns swap and the unit goes before the number, e.g.
			// "%85" instead of "85%".
			GUILayout.Label(measure + value, styleName, GUILayout.Width(40 * kGlobals.skinSize));
			GUILayout.Label(title, GUILayout.Width(120 * kGlobals.skinSize));
		}
		else {
			GUILayout.Label(title, GUILayout.Width(120 * kGlobals.skinSize));
			GUILayout.Label(value + measure, styleName, GUILayout.Width(40 * kGlobals.skinSize));
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(2 * kGlobals.skinSize);
	}

	// Update window title
	protected override void GetWindowTitle()
	{
		title = kConstants.STRING_TRIPLE_DOTS;
		if (kJson.JsonContainsKey(kData.language.service, "windows/evaluate"))
		{
			try {
				title = kJson.JsonToString(kData.language.service["windows"]["evaluate"]["title"]);
					if (kService.data.IsRightToLeft())
						title = kConverter.TextToRTL(title);
			} catch (Exception) {
				RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG);
			}
		}
	}

	// Update window texts
	protected override void GetWindowTexts()
	{
		// Clear variable full of text
		texts.Clear();
		// Both dictionaries are cleared first because AddText uses Add on the JSON path, which
		// throws on a repeated id.
		rawTexts.Clear();
		// Add texts individually
		AddText("done");
		AddText("all");
		AddText("wrong");
		AddText("correct");
		AddText("evaluation");
		AddText("evaluation_1");
		AddText("evaluation_2");
		AddText("evaluation_3");
		AddText("evaluation_4");
		AddText("evaluation_5");
		AddText("evaluation_6");
		AddText("restartButton");
	}

	//Adds a text by id
	protected override void AddText(string id)
	{
		// When an XML child index is set, every id is read from that child's attributes; otherwise
		// it comes from the service JSON under windows/evaluate/<id>.
		string currentText = null;
		if (xmlChildIndex > -1)
		{
			try {
				// When this attribute is missing, both dictionaries get triple dots for the id.
				currentText = string.Empty + kData.language.dataXML.children[xmlChildIndex].attributes[id];
				// Stored before right-to-left conversion so the raw form stays readable for
				// speech.
				rawTexts.Add(id, currentText);
				if (k.data.IsRightToLeft())
					currentText = kConverter.TextToRTL(currentText);
				texts.Add(id, currentText);
			} catch (Exception) {
				RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGATTR_DATA_XML);
				// Indexer assignment overwrites a raw entry already added before the failure
				// instead of throwing.
				texts[id] = kConstants.STRING_TRIPLE_DOTS;
				rawTexts[id] = kConstants.STRING_TRIPLE_DOTS;
			}
		}
		else if (!kUtils.StringEmpty(id))
		if (kJson.JsonContainsKey(kData.language.service, "windows/evaluate/" + id))
		{
			try {
				currentText = kJson.JsonToString(kData.language.service["windows"]["evaluate"][id]);
				rawTexts.Add(id, currentText);
				if (k.data.IsRightToLeft())
					currentText = kConverter.TextToRTL(currentText);
				texts.Add(id, currentText);
			} catch (Exception) {
				texts.Add(id, kConstants.STRING_TRIPLE_DOTS);
				rawTexts.Add(id, kConstants.STRING_TRIPLE_DOTS);
			}
		}
		else {
			// Reached when the JSON lacks the key, so every id in GetWindowTexts ends up with an
			// entry.
			texts.Add(id, kConstants.STRING_TRIPLE_DOTS);
			rawTexts.Add(id, kConstants.STRING_TRIPLE_DOTS);
		}
	}

	// Is texture in mirroringExceptions?
	protected override bool IsTextureInExceptions(Texture2D texture)
	{
		bool isTextureInExceptions = false;
		for (int i = 0; i < mirroringExceptions.Length; i++)
			if (texture == mirroringExceptions[i])
			{
				isTextureInExceptions = true;
				break;
			}
		return isTextureInExceptions;
	}

	// Is texture in kConstants.EVALUATE_INTERNAL_EXCEPTIONS?
	protected override bool IsTextureInInternalExceptions(Texture2D texture)
	{
		bool isTextureInInternalExceptions = false;
		for (int i = 0; i < kConstants.EVALUATE_INTERNAL_EXCEPTIONS.Length; i++)
		{
			// Matches by asset name against a fixed list; the caller has already checked that the
			// texture is not null.
			if (texture.name == kConstants.EVALUATE_INTERNAL_EXCEPTIONS[i])
			{
				isTextureInInternalExceptions = true;
				break;
			}
		}
		return isTextureInInternalExceptions;
	}

	// Creates mirrored textute of texture
	protected override Texture2D MirrorTexture(Texture2D texture)
	{
		Texture2D newTexture = null;
		if (texture)
		{
			// Excepted textures are returned as the same instance, not copied.
			if (IsTextureInInternalExceptions(texture) || IsTextureInExceptions(texture))
			{
				newTexture = texture;
			}
			else {
				// Unity's GetPixels needs a readable texture; the output is ARGB32 without
				// mipmaps.
				Texture2D tmpTexture = new Texture2D(texture.width, texture.height, TextureFormat.ARGB32, false);
				Color[] inPixels = texture.GetPixels();
				Color[] outPixels = new Color[inPixels.Length];
				int j = 0;
				for (int h = 0; h < texture.height; h++)
				{
					// Reverses each row: for width 4, output columns 0 to 3 take input columns 3
					// to 0, which mirrors the image left to right.
					for (int w = texture.width - 1; w >= 0; w--)
					{
						outPixels[h * texture.width + j] = inPixels[h * texture.width + w];
						j++;
					}
					j = 0;
				}
				tmpTexture.SetPixels(outPixels);
				tmpTexture.Apply();
				newTexture = tmpTexture;
			}
		}
		return newTexture;
	}

	//Gets a smoothed version of the texture
	protected override Texture2D SmoothTexture(Texture2D texture)
	{	
		Texture2D newTexture = null;
		if (texture)
		{
			// Copies the pixels unchanged into a new ARGB32 texture without mipmaps; no filtering
			// is applied.
			Texture2D tmpTexture = new Texture2D(texture.width, texture.height, TextureFormat.ARGB32, false);
			Color[] inPixels = texture.GetPixels();
			tmpTexture.SetPixels(inPixels);
			tmpTexture.Apply();
			newTexture = tmpTexture;
		}
		return newTexture;
	}

	//Sets textures into var
	protected override void SetTextures(Texture2D left, Texture2D right)
	{
		textureLeft = left;
		textureRight = right;
	}

	//Gets random texture from fromArray
	protected override Texture2D GetRandomTexture(Texture2D[] fromArray)
	{
		Texture2D newTexture = null;
		if (fromArray != null && fromArray.Length > 0)
			newTexture = fromArray[UnityEngine.Random.Range(0, fromArray.Length)];
		return newTexture;
	}

	//Gets score percent
	protected override int GetScorePercent(int _scoreCorrect, int _scoreWrong)
	{
		int scorePercent = 0;
		// Rounds up: 7 correct and 2 wrong give 100 / 9 * 7 = 77.8, reported as 78; 1 correct and
		// 2 wrong give 33.3, reported as 34.
		if (_scoreCorrect + _scoreWrong > 0)
			scorePercent = (int)Mathf.Ceil(100f / (_scoreCorrect + _scoreWrong) * _scoreCorrect);
		else
			scorePercent = 0;
		// Caps the result at 100 in case float rounding pushes the product just above 100 before
		// Ceil.
		if (scorePercent > 100)
			scorePercent = 100;
		return scorePercent;
	}

	//Returns evaluation text
	public override string GetEvaluationText(int scorePercent)
	{
		string evalText = string.Empty;
		// Bands: 100 gives text 6, 80 to 99 gives 5, 60 to 79 gives 4, 40 to 59 gives 3, 20 to 39
		// gives 2, and below 20 gives 1.
		if (scorePercent == 100)
			evalText = texts["evaluation_6"];
		else if (scorePercent >= 80)
			evalText = texts["evaluation_5"];	
		else if (scorePercent >= 60)
			evalText = texts["evaluation_4"];	
		else if (scorePercent >= 40)
			evalText = texts["evaluation_3"];	
		else if (scorePercent >= 20)
			evalText = texts["evaluation_2"];	
		else
			evalText = texts["evaluation_1"];
		return evalText;
	}

	public override string GetRawEvaluationText(int scorePercent)
	{
		string evalText = string.Empty;
		// Same bands as GetEvaluationText, read from the unconverted dictionary.
		if (scorePercent == 100)
			evalText = rawTexts["evaluation_6"];
		else if (scorePercent >= 80)
			evalText = rawTexts["evaluation_5"];	
		else if (scorePercent >= 60)
			evalText = rawTexts["evaluation_4"];	
		else if (scorePercent >= 40)
			evalText = rawTexts["evaluation_3"];	
		else if (scorePercent >= 20)
			evalText = rawTexts["evaluation_2"];	
		else
			evalText = rawTexts["evaluation_1"];
		return evalText;
	}

	//Do restarts exercises
	protected override void DoRestartClick()
	{
		// The event carries a single null argument.
		kService.events.DoCustomEvent("OnEvaluateRestartClicked", new object[1]);
	}

	// On window disabled
	public override void OnDisable()
	{
		textsUpdated = false;
		base.OnDisable();
	}


	// On language/skin change
	public override void OnLanguageChanged(params object[] parms)
	{
		if (initialized)
			UpdateTexts();
		// Runs even before initialization, reapplying size and alignment from the current
		// skinSize.
		Reset();
	}

	//Main
	public override void Main() 
	{
	}

	#endregion
}
