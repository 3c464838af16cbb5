/*
 * Draws a Unity OnGUI quiz window that shows one question with lettered answer rows. After the
 * player clicks an answer it colours the clicked and correct rows, and it switches to an
 * evaluation view with a score-based verdict and a restart button. Callers fill it through
 * SetQuestion, SetAnswers or AddAnswer, SetCorrectAnswer and SetScores. Player actions leave the
 * window as custom events, or as SendMessage calls to logicQuizObject in inspector mode. Update
 * and SetSize only clear the dirty flags; the drawing methods rebuild right-to-left text and
 * resize the window on a later draw. SetExplanation creates a child WindowQuizPanel on first use,
 * and Update places it beside the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = RenderSharp.Debug;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Reset gives this component its default size and window kind, and the quiz panel is attached to
/// it as a child object.
/// </summary>
[Serializable]
[AddComponentMenu("Accessories/Windows/WindowQuiz")]
public class WindowQuiz : kWindow
{
	/// <summary>
	/// Used as the key under "windows/" in the language data when GetWindowTitle looks up the
	/// title.
	/// </summary>
	public string windowDataType = "quiz";
	/// <summary>
	/// SetScores picks one of these at random for a 100% score; an empty array yields no image.
	/// </summary>
	public Texture2D[] imagesExcellent = new Texture2D[0];
	/// <summary>
	/// SetScores picks one of these at random for scores from 80 to 99%.
	/// </summary>
	public Texture2D[] imagesRight = new Texture2D[0];

	/// <summary>
	/// Evaluate makes Content draw the evaluation view instead of the quiz. The state also chooses
	/// the footer button texture and what a footer click does.
	/// </summary>
	protected QuizButtonState buttonState = QuizButtonState.None;
	/// <summary>
	/// Answer rows act as buttons only while this is true and no answer has been clicked yet.
	/// </summary>
	protected bool buttonsEnabled = true;

	/// <summary>
	/// Display text, which may be converted to right-to-left form. rawQuestion keeps the source
	/// text for speech and for the translation-id lookup.
	/// </summary>
	protected string question = string.Empty;
	protected string rawQuestion = string.Empty;

	/// <summary>
	/// answers, rawAnswers and answersIds are parallel by index. answers holds display text,
	/// rawAnswers holds source text, and answersIds holds "valasz" plus a 1-based number.
	/// </summary>
	protected string[] answers = new string[0];
	protected string[] rawAnswers = new string[0];
	protected string[] answersIds = new string[0];

	/// <summary>
	/// Mirrors the first entry of correctAnswers, or -1 when there is none. correctAnswers can hold
	/// several indexes.
	/// </summary>
	protected int correctAnswer = -1;
	protected int[] correctAnswers = new int[0];

	/// <summary>
	/// -1 means nothing has been clicked. Once set, rows stop being clickable, are recoloured, and
	/// Update may show the explanation panel.
	/// </summary>
	protected int clickedAnswer = -1;

	/// <summary>
	/// Shown in the footer as "current/max". Outside inspector mode currentQuestion is displayed
	/// plus one.
	/// </summary>
	protected int currentQuestion;
	protected int maxQuestion;

	protected int scoreCorrect;
	protected int scoreWrong;

	/// <summary>
	/// Dirty flags: false means the matching text, wrapping or size is rebuilt on the next draw.
	/// The Update* methods clear them and the Content methods set them.
	/// </summary>
	protected bool textsUpdated;
	protected bool answersUpdated;
	protected bool questionUpdated;
	protected bool heightUpdated;

	/// <summary>
	/// Evaluation image state set by SetScores. The button textures below are filled by
	/// LoadButtonTextures.
	/// </summary>
	protected bool texturesVisible = true;
	protected Texture2D textureEvaluation;
	protected Texture2D textureCorrect;
	protected Texture2D textureNext;
	protected Texture2D textureWaiting;
	protected Texture2D textureWrong;
	protected Texture2D textureRestart;

	/// <summary>
	/// Display and raw evaluation texts keyed by id, filled by GetWindowTexts. Display entries may
	/// be right-to-left converted.
	/// </summary>
	protected Dictionary<string, string> texts = new Dictionary<string, string>();
	protected Dictionary<string, string> rawTexts = new Dictionary<string, string>();

	protected QuizItem[] quizItems = new QuizItem[0];
	protected QuizItem[] boardGameQuizItems = new QuizItem[0];

	/// <summary>
	/// Set by SetQuestion and consumed once by Content, so a new question is spoken on its first
	/// draw.
	/// </summary>
	protected bool readContent;
	/// <summary>
	/// Stops the same speech from playing again on every draw. It is cleared on Show, Hide and
	/// OnDisable so re-shown content is spoken again.
	/// </summary>
	protected string lastSpeechText = string.Empty;

	/// <summary>
	/// Measured in ContentEvaluate so the window is at least as wide as the restart button.
	/// </summary>
	protected Vector2 restartButtonSize;

	protected Texture2D eyeEnabledTexture;
	protected Texture2D eyeDisabledTexture;

	protected WindowQuizPanel windowQuizPanel;
	protected bool windowQuizPanelShown;
	/// <summary>
	/// Y offset inside the content of a row listed in correctAnswers. Update uses it to line the
	/// explanation panel up with that row.
	/// </summary>
	protected float correctButtonY;
	protected int quizPanelYOffset = 5;

	/// <summary>
	/// Inspector mode changes the footer (back and forward buttons instead of scores and state
	/// button), the question numbering and when the panel shows.
	/// </summary>
	protected bool isInspectorWindow;
	protected bool isDefaultLogic;
	protected GameObject logicQuizObject;
	/// <summary>
	/// Counters for inspector navigation. currentQuestionNum is 1-based against questionCount.
	/// </summary>
	protected int questionCount;
	protected int currentQuestionNum;

	public override void Awake()
	{
		base.Awake();
	}

	public override void Update()
	{
		base.Update();
		// The panel is wanted once an answer is clicked. In inspector mode it is also wanted
		// before any click, but only when a panel exists and has an explanation.
		bool showPanel = clickedAnswer > -1;
		if (!showPanel)
		{
			showPanel = isInspectorWindow;
			if (showPanel)
			{
				showPanel = (windowQuizPanel != null) && windowQuizPanel.HasExplanation();
			}
		}
		if ((windowQuizPanel != null))
		{
			// The position is computed only when the service draws through OnGUI. Show and hide
			// below run either way.
			if ((showPanel && k.service.UsingOnGUI()))
			{
				bool panelOnLeft = false;
				// Right-to-left prefers the left side when the panel's left edge stays inside the
				// screen rect. Left-to-right moves it left only when the right side would
				// overflow. Example: x 600, window width 275, panel width 275, rect width 1024
				// gives 1150 not below 1024, so the panel goes left at x 325.
				if (k.data.IsRightToLeft())
				{
					panelOnLeft = ((windowRect.x - windowQuizPanel.width) > (Screen.width - kScreen.rect.width));
				}
				else
				{
					panelOnLeft = !((((windowRect.x + windowRect.width) + windowQuizPanel.width) < kScreen.rect.width));
				}
				// Vertical position is the window top plus header height plus the correct row's
				// offset plus a 5-unit gap scaled by the skin size.
				Vector2 panelPosition = new Vector2(((float)0), ((windowRect.y + headerRect.height) + correctButtonY + (quizPanelYOffset * kGlobals.skinSize)));
				if (panelOnLeft)
				{
					panelPosition.x = (windowRect.x - windowQuizPanel.width);
				}
				else
				{
					panelPosition.x = (windowRect.x + windowRect.width);
				}
				windowQuizPanel.SetPosition(((int)panelPosition.x), ((int)panelPosition.y), panelOnLeft);
			}
			// windowQuizPanelShown keeps Show from running every frame. Hide also runs when the
			// panel is still enabled without the flag being set.
			if ((showPanel && windowQuizPanel.HasExplanation()))
			{
				if (((!((bool)windowQuizPanelShown))))
				{
					windowQuizPanel.Show();
					windowQuizPanelShown = true;
				}
			}
			else if ((windowQuizPanelShown || windowQuizPanel.enabled))
			{
				windowQuizPanel.Hide();
				windowQuizPanelShown = false;
			}
		}
	}

	public override void Reset()
	{
		// Default size and window settings for a newly added component: a centred title, a quiz
		// icon and no close button.
		width = 275;
		height = 314;
		iconType = WindowIconType.Quiz;
		titleAlign = WindowTitleAlign.Center;
		windowType = WindowType.Quiz;
		closable = false;
	}

	public override void Initialize()
	{
		// Button textures are loaded only while the window is not yet initialized. Later changes
		// reload them through the language and skin handlers.
		if (!initialized)
		{
			LoadButtonTextures();
		}
		base.Initialize();
	}

	public override void ResetWindow()
	{
		// Returns the window to an empty quiz state. Clearing the four flags makes the next draw
		// rebuild the title, wrapping and size.
		ClearQuestion();
		ClearAnswers();
		ResetCorrectAnswer();
		ResetScores();
		SetButtonState(QuizButtonState.None);
		heightUpdated = false;
		textsUpdated = false;
		questionUpdated = false;
		answersUpdated = false;
	}

	public override void SetSize(int newWidth, int newHeight)
	{
		// Line wrapping depends on width, so a width change marks every text and the height dirty
		// before the base class applies the new size.
		if (lastWidth != newWidth)
		{
			UpdateTexts();
			UpdateQuestion();
			UpdateAnswers();
			UpdateHeight();
		}
		base.SetSize(newWidth, newHeight);
	}

	public override void UpdateHeight()
	{
		// Only clears the flag; the actual resize happens in the next Content draw.
		heightUpdated = false;
	}

	public override void UpdateTexts()
	{
		textsUpdated = false;
	}

	public override void ClearQuestion()
	{
		question = string.Empty;
		rawQuestion = string.Empty;
		return;
	}

	/// <summary>
	/// Finds the quiz item whose question equals rawQuestion and whose answers equal the current
	/// raw answers. The answer lists are compared as sorted copies, so order does not matter. If
	/// several items match, the last one wins. If none match, an empty string is returned.
	/// </summary>
	public override string GetQuestionTranslationId()
	{
		int i;
		int j;
		string translationId = string.Empty;
		string[] rawAnswersCopy = new string[0];
		string[] itemAnswers = new string[0];
		for (j = 0; (j < rawAnswers.Length); j++)
		{
			// Copies the answers one by one so the sorting below works on a fresh array rather
			// than the window's own.
			rawAnswersCopy = ((string[])RuntimeServices.AddArrays(typeof(string), rawAnswersCopy, new string[]{rawAnswers[j]}));
		}
		for (i = 0; (i < quizItems.Length); i++)
		{
			itemAnswers = new string[0];
			for (j = 0; (j < quizItems[i].answers.Length); j++)
			{
				itemAnswers = ((string[])RuntimeServices.AddArrays(typeof(string), itemAnswers, new string[]{quizItems[i].answers[j]}));
			}
			if ((quizItems[i].question == rawQuestion) && RuntimeServices.op_Equality(kUtils.QuickSortString(itemAnswers), kUtils.QuickSortString(rawAnswersCopy)))
			{
				translationId = quizItems[i].translationId;
			}
		}
		return translationId;
	}

	public override string GetQuestion()
	{
		return question;
	}

	public override string GetRawQuestion()
	{
		return rawQuestion;
	}

	/// <summary>
	/// Display and raw text start out equal. UpdateQuestion then decides whether a right-to-left
	/// conversion is still pending, and readContent queues speech for the next draw.
	/// </summary>
	public override void SetQuestion(string s)
	{
		ClearQuestion();
		question = s;
		rawQuestion = s;
		UpdateQuestion();
		readContent = true;
	}

	public override void UpdateQuestion()
	{
		// For right-to-left text, ContentQuiz must rebuild question from rawQuestion with the
		// current width. Otherwise the text is already displayable and only the height needs
		// recomputing.
		if (k.data.IsRightToLeft())
		{
			questionUpdated = false;
		}
		else
		{
			UpdateHeight();
			questionUpdated = true;
		}
	}

	/// <summary>
	/// Also forgets the clicked and correct answers. SetCorrectAnswer must therefore be called
	/// after SetAnswers or AddAnswer, never before.
	/// </summary>
	public override void ClearAnswers()
	{
		answers = new string[0];
		rawAnswers = new string[0];
		answersIds = new string[0];
		clickedAnswer = -1;
		correctAnswer = -1;
		correctAnswers = new int[0];
		UpdateHeight();
	}

	public override string[] GetAnswers()
	{
		return answers;
	}

	public override string[] GetRawAnswers()
	{
		return rawAnswers;
	}

	public override string[] GetAnswersIds()
	{
		return answersIds;
	}

	public override void SetAnswers(string[] s)
	{
		int i;
		ClearAnswers();
		answers = s;
		rawAnswers = s;
		answersIds = new string[0];
		// Ids are 1-based: three answers produce valasz1, valasz2 and valasz3.
		for (i = 0; (i < answers.Length); i++)
		{
			answersIds = ((string[])RuntimeServices.AddArrays(typeof(string), answersIds, new string[]{RuntimeServices.op_Addition("valasz", i + 1)}));
		}
		UpdateAnswers();
	}

	public override void SetExplanation(string explanation)
	{
		if ((windowQuizPanel == null))
		{
			windowQuizPanel = ((WindowQuizPanel)new GameObject("windowQuizPanel").AddComponent(typeof(WindowQuizPanel)));
			windowQuizPanel.transform.parent = transform;
			windowQuizPanel.enabled = false;
			windowQuizPanel.draggable = true;
			((kCustomWindow)windowQuizPanel).SetWidth(width);
			windowQuizPanel.Initialize();
		}
		windowQuizPanel.SetExplanation(explanation);
	}

	/// <summary>
	/// Empty answers are skipped, but UpdateAnswers still runs. The id uses the new length, so the
	/// first added answer gets valasz1, the same numbering as SetAnswers.
	/// </summary>
	public override void AddAnswer(string s)
	{
		if (!kUtils.StringEmpty(s))
		{
			answers = ((string[])RuntimeServices.AddArrays(typeof(string), answers, new string[]{s}));
			rawAnswers = ((string[])RuntimeServices.AddArrays(typeof(string), rawAnswers, new string[]{s}));
			answersIds = ((string[])RuntimeServices.AddArrays(typeof(string), answersIds, new string[]{RuntimeServices.op_Addition("valasz", answers.Length)}));
		}
		UpdateAnswers();
	}

	public override void UpdateAnswers()
	{
		// Same rule as UpdateQuestion: right-to-left answers are rebuilt in ContentQuiz, other
		// answers only need a height update.
		if (kService.data.IsRightToLeft())
		{
			answersUpdated = false;
		}
		else
		{
			UpdateHeight();
			answersUpdated = true;
		}
	}

	/// <summary>
	/// Performs count random swaps of two positions; when both picks are the same index that round
	/// does nothing. All three parallel arrays are swapped together, and correct indexes follow the
	/// moved answers.
	/// </summary>
	public override void ShuffleAnswers(int count)
	{
		int i;
		int j;
		string text;
		for (i = 0; (i < count); i++)
		{
			j = UnityEngine.Random.Range(0, rawAnswers.Length);
			int j2 = UnityEngine.Random.Range(0, rawAnswers.Length);
			if ((j != j2))
			{
				text = answers[j];
				answers[j] = answers[j2];
				answers[j2] = text;
				text = rawAnswers[j];
				rawAnswers[j] = rawAnswers[j2];
				rawAnswers[j2] = text;
				text = answersIds[j];
				answersIds[j] = answersIds[j2];
				answersIds[j2] = text;
				// Only a swap between a correct and a non-correct position changes correctAnswers.
				// Example: correctAnswers {0} and a swap of 0 and 2 gives {2}. A swap of two
				// correct or two wrong positions leaves the set unchanged.
				if ((IsIntInArray(j, (Array)(System.Array)correctAnswers) && (!(IsIntInArray(j2, (Array)(System.Array)correctAnswers)))))
				{
					for (int k = 0; (k < correctAnswers.Length); k++)
					{
						if ((correctAnswers[k] == j))
						{
							correctAnswers[k] = j2;
						}
					}
				}
				else if ((!(IsIntInArray(j, (Array)(System.Array)correctAnswers)) && IsIntInArray(j2, (Array)(System.Array)correctAnswers)))
				{
					for (int l = 0; (l < correctAnswers.Length); l++)
					{
						if ((correctAnswers[l] == j2))
						{
							correctAnswers[l] = j;
						}
					}
				}
				// Keeps correctAnswer equal to the first correct index after any remapping.
				if ((correctAnswers.Length > 0))
				{
					correctAnswer = correctAnswers[0];
				}
			}
		}
	}

	public override string GetCurrentQuizItemTranslationId()
	{
		return null;
	}

	/// <summary>
	/// Builds "question answer1 . answer2 . " from the raw texts, so speech never reads
	/// right-to-left converted strings.
	/// </summary>
	public override void ReadContent()
	{
		string speechText = RuntimeServices.op_Addition(rawQuestion, " ");
		string answer;
		for (int i = 0; (i < rawAnswers.Length); i++)
		{
			answer = rawAnswers[i];
			speechText = RuntimeServices.op_Addition(speechText, RuntimeServices.op_Addition(answer, " . "));
		}
		// Whitespace-only text is not spoken but is still remembered, so the same text is not
		// checked again.
		if ((lastSpeechText != speechText))
		{
			if ((speechText != null) && (speechText.Trim() != string.Empty))
			{
				k.textToSpeech.GetSpeechByType(speechText, "WindowQuiz");
			}
			lastSpeechText = speechText;
		}
	}

	public override int GetAnswersCount()
	{
		return rawAnswers.Length;
	}

	public override void ResetCorrectAnswer()
	{
		correctAnswer = -1;
		correctAnswers = new int[0];
	}

	/// <summary>
	/// Appends rather than replaces, so several correct answers build up until ResetCorrectAnswer
	/// or ClearAnswers. Duplicates are not filtered. Any earlier click is forgotten.
	/// </summary>
	public override void SetCorrectAnswer(int index)
	{
		correctAnswers = ((int[])RuntimeServices.AddArrays(typeof(int), correctAnswers, new int[]{index}));
		if ((correctAnswers.Length > 0))
		{
			correctAnswer = correctAnswers[0];
		}
		clickedAnswer = -1;
	}

	public override int[] GetCorrectAnswers()
	{
		return correctAnswers;
	}

	public override bool HasCorrectAnswer()
	{
		return (correctAnswers.Length > 0);
	}

	public override int GetClickedAnswer()
	{
		return clickedAnswer;
	}

	public override bool HasClickedAnswer()
	{
		return (clickedAnswer > -1);
	}

	public override void SetScores(int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion)
	{
		SetScores(_scoreCorrect, _scoreWrong, _currentQuestion, _maxQuestion, true);
	}

	/// <summary>
	/// The evaluation image is cleared and hidden first, then shown only for scores of 80% or more.
	/// Example: 4 correct and 1 wrong give 80%, so an image from imagesRight is picked. If the
	/// chosen array is empty the image is null, but visibility is still set to true.
	/// </summary>
	public override void SetScores(int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion, bool showTextures)
	{
		scoreCorrect = _scoreCorrect;
		scoreWrong = _scoreWrong;
		currentQuestion = _currentQuestion;
		maxQuestion = _maxQuestion;
		SetTextures(null);
		SetTexturesVisible(false);
		if (showTextures)
		{
			Texture2D randomTexture = null;
			int percent = GetScorePercent(scoreCorrect, scoreWrong);
			if ((percent == 100))
			{
				randomTexture = GetRandomTexture(imagesExcellent);
				SetTextures(randomTexture);
				SetTexturesVisible(true);
			}
			else if ((percent >= 80))
			{
				randomTexture = GetRandomTexture(imagesRight);
				SetTextures(randomTexture);
				SetTexturesVisible(true);
			}
		}
	}

	public override void ResetScores()
	{
		// All counts are zero, so the percentage is 0 and no evaluation image is chosen.
		SetScores(0, 0, 0, 0);
	}

	public override bool HasExplanation()
	{
		// True as soon as the panel object exists, whatever explanation text it holds.
		return windowQuizPanel != null;
	}

	public override void SetButtonState(QuizButtonState state)
	{
		// Entering Evaluate from another state forces ContentEvaluate to reload the evaluation
		// texts and speak the verdict on its next draw.
		if ((state == QuizButtonState.Evaluate) && (state != buttonState))
		{
			textsUpdated = false;
		}
		buttonState = state;
		return;
	}

	public override QuizButtonState GetButtonState()
	{
		return buttonState;
	}

	public override void SetButtonsEnabled(bool _enabled)
	{
		buttonsEnabled = _enabled;
		return;
	}

	public override bool GetButtonsEnabled()
	{
		return buttonsEnabled;
	}

	public override void SetTexturesVisible(bool visible)
	{
		texturesVisible = visible;
		return;
	}

	public override bool GetTexturesVisible()
	{
		return texturesVisible;
	}

	/// <summary>
	/// Linear scan using the runtime's equality on the array's boxed elements; it stops at the
	/// first match. Callers pass int arrays through casts to the scripting Array type.
	/// </summary>
	public override bool IsIntInArray(int _int, Array _array)
	{
		bool found = false;
		for (int i = 0; (i < _array.length); i++)
		{
			if (RuntimeServices.EqualityOperator(_array[i], _int))
			{
				found = true;
				break;
			}
		}
		return found;
	}

	public override void SetBoardGameQuizItems(QuizItem[] _quizItems, bool updateButtonVisible)
	{
		boardGameQuizItems = _quizItems;
	}

	public override void SetBoardGameQuizItems(QuizItem[] _quizItems)
	{
		SetBoardGameQuizItems(_quizItems, false);
	}

	public override QuizItem[] GetQuizItems()
	{
		return quizItems;
	}

	public override void SetQuizItems(QuizItem[] _quizItems)
	{
		quizItems = _quizItems;
	}

	public override QuizItem[] GetBoardGameQuizItems()
	{
		return boardGameQuizItems;
	}

	/// <summary>
	/// heightUpdated is cleared on every draw, so each view measures its content and applies the
	/// window size again every time it is drawn.
	/// </summary>
	protected override void Content(Rect rect, bool isRTL, Event @event)
	{
		heightUpdated = false;
		if ((buttonState == QuizButtonState.Evaluate))
		{
			ContentEvaluate(rect, isRTL, @event);
		}
		else
		{
			ContentQuiz(rect, isRTL, @event);
		}
		// Speech runs after drawing, so for right-to-left text the question has already been
		// rebuilt. ReadContent uses the raw texts either way.
		if (readContent)
		{
			ReadContent();
			readContent = false;
		}
	}

	protected override void ContentEvaluate(Rect rect, bool isRTL, Event @event)
	{
		// Runs on the first draw after entering Evaluate. The evaluation texts must be loaded here
		// before GetEvaluationText and the restart label read them below.
		if (!textsUpdated)
		{
			GetWindowTitle();
			GetWindowTexts();
			k.textToSpeech.GetSpeechByType(GetRawEvaluationText(GetScorePercent(scoreCorrect, scoreWrong)), "WindowQuiz");
			textsUpdated = true;
		}
		int contentHeight = 0;
		int scorePercent = GetScorePercent(scoreCorrect, scoreWrong);
		GUIStyle labelBoldStyle = GUI.skin.GetStyle("Label Bold");
		GUIStyle restartButtonStyle = GUI.skin.GetStyle("Evaluate Button Restart");
		GUIStyle labelRedBoldStyle = GUI.skin.GetStyle("Label Red Bold");
		GUIStyle separatorStyle = GUI.skin.GetStyle("Evaluate Separator");
		GUIStyle evaluationIconStyle = GUI.skin.GetStyle("Text Game Evaluation Icon");
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		// Every space and box added to the layout is also added to contentHeight, so the final
		// resize matches what was drawn.
		if ((bool)textureEvaluation)
		{
			GUILayout.BeginVertical();
			GUILayout.Space((25 * kGlobals.skinSize));
			contentHeight = ((int)(contentHeight + (25 * kGlobals.skinSize)));
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			evaluationIconStyle.normal.background = textureEvaluation;
			// Keeps the image's aspect ratio at the style's fixed height. Example: fixedHeight 100
			// and a 200×100 texture give a width of 200.
			evaluationIconStyle.fixedWidth = (evaluationIconStyle.fixedHeight * ((textureEvaluation.width * 1f) / (textureEvaluation.height * 1f)));
			GUILayout.Box(string.Empty, evaluationIconStyle);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
			contentHeight = ((int)(contentHeight + evaluationIconStyle.fixedHeight));
		}
		GUILayout.EndHorizontal();
		// The vertical gaps are halved when an evaluation image is shown, so the layout stays
		// compact. Every space added to the layout is also added to contentHeight so the computed height
		// matches the drawn one.
		GUILayout.Space((((!((bool)textureEvaluation)) ? 50 : 25) * kGlobals.skinSize));
		contentHeight = ((int)(contentHeight + ((((!((bool)textureEvaluation)) ? 50 : 25) * kGlobals.skinSize))));
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// The verdict is red below 80% and green otherwise. Its height is measured with the bold
		// label style plus the red style's margins.
		GUILayout.Label(GetEvaluationText(scorePercent), ((scorePercent < 80) ? "Label Red Bold" : "Label Green Bold"));
		int evaluationTextHeight = ((int)labelBoldStyle.CalcHeight(new GUIContent(GetEvaluationText(scorePercent)), rect.width));
		contentHeight += ((evaluationTextHeight + labelRedBoldStyle.margin.top) + labelRedBoldStyle.margin.bottom);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space((((!((bool)textureEvaluation)) ? 50 : 25) * kGlobals.skinSize));
		contentHeight = ((int)(contentHeight + ((((!((bool)textureEvaluation)) ? 50 : 25) * kGlobals.skinSize))));
		GUILayout.Box(string.Empty, separatorStyle);
		contentHeight = ((int)(contentHeight + ((separatorStyle.fixedHeight + separatorStyle.margin.top) + separatorStyle.margin.bottom)));
		if (GUILayout.Button(texts["restartButton"], restartButtonStyle))
		{
			DoRestartClick();
		}
		restartButtonSize = restartButtonStyle.CalcSize(new GUIContent(texts["restartButton"]));
		contentHeight = ((int)(contentHeight + restartButtonStyle.fixedHeight));
		GUILayout.EndVertical();
		if (!heightUpdated)
		{
			// Adds a small 4-unit margin scaled by skin size. The width grows to fit the restart
			// button if it is wider than the content.
			int height = ((int)(contentHeight + (4 * kGlobals.skinSize)));
			ResizeToContentSize(((int)Mathf.Max(rect.width, restartButtonSize.x)), height);
			heightUpdated = true;
		}
	}

	protected override void ContentQuiz(Rect rect, bool isRTL, Event @event)
	{
		if (!textsUpdated)
		{
			GetWindowTitle();
			textsUpdated = true;
		}
		bool isLatin = kService.data.IsLatin();
		GUIStyle answerButtonStyle = GUI.skin.GetStyle("Quiz Game Button");
		GUIStyle letterStyle = GUI.skin.GetStyle("Quiz Game Letter Normal");
		GUIStyle questionStyle = GUI.skin.GetStyle("Quiz Game Question Label");
		GUIStyle answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
		GUIStyle separatorStyle = GUI.skin.GetStyle("Quiz Game Button Separator");
		int contentHeight = 0;
		int i = 0;
		// The right-to-left question is rebuilt only once per dirty flag, wrapped to the current
		// content width.
		if (!questionUpdated)
		{
			if (isRTL)
			{
				question = kConverter.TextToRTL(rawQuestion, rect.width, questionStyle);
				UpdateHeight();
				questionUpdated = true;
			}
		}
		contentHeight += questionStyle.margin.top;
		int questionHeight = ((int)questionStyle.CalcHeight(new GUIContent(question), rect.width));
		GUI.Label(new Rect(((float)0), ((float)contentHeight), rect.width, ((float)questionHeight)), question, questionStyle);
		contentHeight += (questionHeight + questionStyle.margin.bottom);
		int answerWidth = 0;
		// Width of the letter badge column including its margins. Answer labels get the remaining
		// width.
		int letterColumnWidth = ((int)(letterStyle.fixedWidth + letterStyle.margin.left + letterStyle.margin.right));
		float labelWidth = default(float);
		// answerWidth becomes the widest answer label, capped so that label plus letter column fit
		// the row. Example: content width 250, letter column 40 and labels measuring 120 and 300
		// give 210.
		for (i = 0; (i < rawAnswers.Length); i++)
		{
			string answerText = ((!(isRTL)) ? rawAnswers[i] : kConverter.TextToRTL(rawAnswers[i]));
			labelWidth = Mathf.Min(answerStyle.CalcSize(new GUIContent(answerText)).x, rect.width - letterColumnWidth);
			if (!(labelWidth <= answerWidth))
			{
				answerWidth = ((int)labelWidth);
			}
		}
		// Rebuilds the right-to-left answers from the raw ones, each wrapped to the label width.
		if (!answersUpdated)
		{
			if (isRTL)
			{
				answers = new string[0];
				for (i = 0; (i < rawAnswers.Length); i++)
				{
					answers = ((string[])RuntimeServices.AddArrays(typeof(string), answers, new string[]{kConverter.TextToRTL(rawAnswers[i], rect.width - letterColumnWidth, answerStyle)}));
				}
				UpdateHeight();
				answersUpdated = true;
			}
		}
		// Centres the letter-plus-label block. Example, left-to-right: 250/2 − 210/2 + 40/2 = 40,
		// so the letter sits at 0 and the label spans 40 to 250.
		float anchorX = ((float)(((!(isRTL) ? ((rect.width / 2) - (answerWidth / 2)) : ((rect.width / 2) + (answerWidth / 2))) + (letterColumnWidth / 2))));
		i = 0;
		while ((i < answers.Length))
		{
			// Recolouring happens only after a click and only when correct answers are known. The
			// clicked wrong row is red, every correct row is green and the rest are normal.
			if (((clickedAnswer > -1) && (correctAnswers.Length > 0)))
			{
				if (((i == clickedAnswer) && (!(IsIntInArray(i, (Array)(System.Array)correctAnswers)))))
				{
					letterStyle = GUI.skin.GetStyle("Quiz Game Letter Wrong");
					answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Wrong");
				}
				else if ((IsIntInArray(i, (Array)(System.Array)correctAnswers)))
				{
					letterStyle = GUI.skin.GetStyle("Quiz Game Letter Correct");
					answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Correct");
				}
				else
				{
					letterStyle = GUI.skin.GetStyle("Quiz Game Letter Normal");
					answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
				}
			}
			// A row is as tall as the button style or the wrapped answer text, whichever is
			// taller, plus the button margins.
			int rowHeight = ((int)answerButtonStyle.fixedHeight);
			int answerTextHeight = ((int)answerStyle.CalcHeight(new GUIContent(answers[i]), ((float)answerWidth)));
			if ((answerTextHeight > rowHeight))
			{
				rowHeight = answerTextHeight;
			}
			rowHeight += (answerButtonStyle.margin.top + answerButtonStyle.margin.bottom);
			Rect rowRect = new Rect(((float)0), ((float)contentHeight), rect.width, ((float)rowHeight));
			if (IsIntInArray(i, (Array)(System.Array)correctAnswers))
			{
				// With several correct answers the last correct row's offset is kept.
				correctButtonY = rowRect.y;
			}
			// An invisible button covers the whole row, so a click anywhere on the row selects the
			// answer.
			if ((((buttonsEnabled && clickedAnswer < 0)) && GUI.Button(rowRect, string.Empty, GUIStyle.none)))
			{
				DoAnswerClick(i);
			}
			float labelX;
			labelX = ((!(isRTL)) ? anchorX : ((anchorX - answerWidth) - letterColumnWidth));
			Rect labelRect = new Rect(labelX, ((float)contentHeight), ((float)answerWidth), ((float)rowHeight));
			GUI.Label(labelRect, answers[i], answerStyle);
			// Latin scripts label rows from the QUIZ_ABC_LETTERS table. Other scripts use a
			// 1-based number passed through the right-to-left converter.
			string letterText = ((!isLatin) ? kConverter.TextToRTL(RuntimeServices.op_Addition(string.Empty, i + 1)) : RuntimeServices.op_Addition(string.Empty, kConstants.QUIZ_ABC_LETTERS[i]));
			float letterX;
			letterX = ((!(isRTL)) ? (anchorX - letterColumnWidth) : ((anchorX - letterColumnWidth) + letterStyle.margin.left));
			Rect letterRect = new Rect(letterX, ((float)(contentHeight + ((rowHeight / 2) - (letterStyle.fixedHeight / 2)))), letterStyle.fixedWidth, letterStyle.fixedHeight);
			GUI.Label(letterRect, letterText, letterStyle);
			contentHeight += rowHeight;
			// Separators go only between rows, never after the last one.
			if (i < answers.Length - 1)
			{
				Rect separatorRect = new Rect(((float)0), ((float)contentHeight), rect.width, separatorStyle.fixedHeight);
				GUI.Box(separatorRect, string.Empty, separatorStyle);
				contentHeight = ((int)(contentHeight + separatorStyle.fixedHeight));
			}
			i++;
		}
		if (!heightUpdated)
		{
			// Window height is the fixed header and footer heights plus the content padding, the
			// measured rows and 4. Width is unchanged, so SetSize does not re-dirty the texts.
			int windowHeight = ((int)((((headerStyle.fixedHeight + footerStyle.fixedHeight) + contentStyle.padding.top) + contentStyle.padding.bottom) + contentHeight + 4));
			SetSize(width, windowHeight);
			heightUpdated = true;
		}
	}

	protected override void Header(Rect rect, bool isRTL, Event @event)
	{
		base.Header(rect, isRTL, @event);
		// The eye toggle appears only with the default logic and never on the evaluation view. Its
		// texture shows whether inspector mode is on.
		if ((isDefaultLogic && (buttonState != QuizButtonState.Evaluate)))
		{
			GUIStyle style = k.skinManager.GetCurrentGUISkin().GetStyle("Window Icon Eye");
			Vector2 eyeIconSize = style.CalcSize(new GUIContent(string.Empty));
			Rect eyeButtonRect = default(Rect);
			style.normal.background = ((!(isInspectorWindow)) ? eyeDisabledTexture : eyeEnabledTexture);
			float iconX;
			if (isRTL)
			{
				iconX = style.margin.left;
			}
			else
			{
				iconX = (rect.width - style.margin.right) - eyeIconSize.x;
			}
			eyeButtonRect = new Rect(iconX, ((float)style.margin.top), eyeIconSize.x, eyeIconSize.y);
			if (GUI.Button(eyeButtonRect, string.Empty, style))
			{
				StartCoroutine(SwitchInspectorWindow());
			}
		}
	}

	/// <summary>
	/// Asks the logic object to switch inspector mode, then waits for the end of the frame. The
	/// flag is read again after the wait, so the follow-up is ButtonClickNext in inspector mode and
	/// DoStartQueue otherwise.
	/// </summary>
	protected override IEnumerator SwitchInspectorWindow()
	{
		if ((!(isInspectorWindow)))
		{
			logicQuizObject.SendMessage("EnableDebugLogicWindow", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			logicQuizObject.SendMessage("DisableDebugLogicWindow", SendMessageOptions.DontRequireReceiver);
		}
		yield return new WaitForEndOfFrame();
		if (isInspectorWindow)
		{
			logicQuizObject.SendMessage("ButtonClickNext", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			logicQuizObject.SendMessage("DoStartQueue", SendMessageOptions.DontRequireReceiver);
		}
	}

	protected override void Footer(Rect rect, bool isRTL, Event @event)
	{
		base.Footer(rect, isRTL, @event);
		GUIStyle scoreLabelStyle = GUI.skin.GetStyle("Quiz Game Score Label");
		GUIStyle stateButtonStyle = GUI.skin.GetStyle("Quiz State Button");
		Texture2D buttonTexture = null;
		GUILayout.BeginArea(rect);
		GUILayout.BeginHorizontal();
		// The right-to-left layout mirrors the row, with the state button first and then the
		// counters. It shows the scores even in inspector mode.
		if (isRTL)
		{
			buttonTexture = GetButtonTexture(buttonState);
			if (GUILayout.Button(new GUIContent(buttonTexture), "Quiz State Button"))
			{
				// Only Next and Evaluate react to a click; the other button states only show a
				// texture.
				if ((buttonState == QuizButtonState.Next))
				{
					DoNextClick();
				}
				else if ((buttonState == QuizButtonState.Evaluate))
				{
					DoRestartClick();
				}
			}
			GUILayout.Box(string.Empty, "Quiz State Button Separator");
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			object questionNumber;
			if ((k.data != null))
			{
				// Inspector mode shows currentQuestion as it is, while normal play shows it plus
				// one. Example: currentQuestion 0 of 10 is drawn as "1/10".
				int numberOffset;
				if (isInspectorWindow)
				{
					numberOffset = 0;
				}
				else
				{
					numberOffset = 1;
				}
				questionNumber = kConverter.TextToRTL(RuntimeServices.op_Addition(string.Empty, currentQuestion + numberOffset));
			}
			else
			{
				int numberOffset;
				if (isInspectorWindow)
				{
					numberOffset = 0;
				}
				else
				{
					numberOffset = 1;
				}
				questionNumber = currentQuestion + numberOffset;
			}
			// When language data is present, each number is passed through the right-to-left
			// converter before it is drawn.
			GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, questionNumber), "/"), ((k.data != null) ? kConverter.TextToRTL(RuntimeServices.op_Addition(string.Empty, maxQuestion)) : ((object)maxQuestion))), scoreLabelStyle);
			GUILayout.Box(string.Empty, "Quiz Game Score Icon All");
			GUILayout.FlexibleSpace();
			GUILayout.Label(RuntimeServices.op_Addition(string.Empty, ((k.data != null) ? kConverter.TextToRTL(RuntimeServices.op_Addition(string.Empty, scoreCorrect)) : ((object)scoreCorrect))), scoreLabelStyle);
			GUILayout.Box(string.Empty, "Quiz Game Score Icon Correct");
			GUILayout.FlexibleSpace();
			GUILayout.Label(RuntimeServices.op_Addition(string.Empty, ((k.data != null) ? kConverter.TextToRTL(RuntimeServices.op_Addition(string.Empty, scoreWrong)) : ((object)scoreWrong))), scoreLabelStyle);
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
			GUILayout.Box(string.Empty, "Quiz Game Score Icon All");
			int numberOffset;
			if (isInspectorWindow)
			{
				numberOffset = 0;
			}
			else
			{
				numberOffset = 1;
			}
			GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, currentQuestion + numberOffset), "/"), maxQuestion), scoreLabelStyle);
			GUILayout.FlexibleSpace();
			if (!isInspectorWindow)
			{
				GUILayout.Box(string.Empty, "Quiz Game Score Icon Correct");
				GUILayout.Label(RuntimeServices.op_Addition(string.Empty, scoreCorrect), scoreLabelStyle);
				GUILayout.FlexibleSpace();
				GUILayout.Box(string.Empty, "Quiz Game Score Icon Wrong");
				GUILayout.Label(RuntimeServices.op_Addition(string.Empty, scoreWrong), scoreLabelStyle);
				GUILayout.FlexibleSpace();
			}
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			// In left-to-right inspector mode, back and forward buttons replace the state button.
			// A click is forwarded only when a previous or next question exists.
			if (isInspectorWindow)
			{
				GUIStyle backStyle = k.skinManager.GetCurrentGUISkin().GetStyle(((!InspectorHasPreviousQuestion()) ? "Tool Bar Button Back Inactive" : "Tool Bar Button Back"));
				GUIStyle forwardStyle = k.skinManager.GetCurrentGUISkin().GetStyle(((!InspectorHasNextQuestion()) ? "Tool Bar Button Forward Inactive" : "Tool Bar Button Forward"));
				// Zeroes the horizontal margins of the styles taken from the current skin so the
				// two arrows sit flush.
				backStyle.margin.left = 0;
				backStyle.margin.right = 0;
				forwardStyle.margin.left = 0;
				forwardStyle.margin.right = 0;
				GUILayout.Box(string.Empty, "Quiz State Button Separator");
				GUILayout.Box(string.Empty, "Quiz State Button Separator Light");
				if ((GUILayout.Button(string.Empty, backStyle) && InspectorHasPreviousQuestion()))
				{
					logicQuizObject.SendMessage("ButtonClickPrevious", SendMessageOptions.DontRequireReceiver);
				}
				GUILayout.Box(string.Empty, "Quiz State Button Separator");
				GUILayout.Box(string.Empty, "Quiz State Button Separator Light");
				if ((GUILayout.Button(string.Empty, forwardStyle) && InspectorHasNextQuestion()))
				{
					logicQuizObject.SendMessage("ButtonClickNext", SendMessageOptions.DontRequireReceiver);
				}
			}
			else
			{
				GUILayout.Box(string.Empty, "Quiz State Button Separator");
				buttonTexture = GetButtonTexture(buttonState);
				if (GUILayout.Button(new GUIContent(buttonTexture), "Quiz State Button"))
				{
					if ((buttonState == QuizButtonState.Next))
					{
						DoNextClick();
					}
					else if ((buttonState == QuizButtonState.Evaluate))
					{
						DoRestartClick();
					}
				}
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}

	public override void SetLogicQuizObject(GameObject _logicQuizObject)
	{
		logicQuizObject = _logicQuizObject;
		return;
	}

	public override void SetDefaultLogic(bool _isDefaultLogic)
	{
		isDefaultLogic = _isDefaultLogic;
		return;
	}

	public override bool IsDefaultLogic()
	{
		return isDefaultLogic;
	}

	public override void SetInspectorWindow(bool _isInspectorWindow)
	{
		isInspectorWindow = _isInspectorWindow;
		return;
	}

	public override void SetQuestionCount(int _questionCount)
	{
		questionCount = _questionCount;
		return;
	}

	public override void SetCurrentQuestionNum(int _currentQuestionNum)
	{
		currentQuestionNum = _currentQuestionNum;
		return;
	}

	public override bool InspectorHasNextQuestion()
	{
		// Numbering is 1-based: with 5 questions, question 5 has no next and question 1 has no
		// previous.
		return (questionCount > currentQuestionNum);
	}

	public override bool InspectorHasPreviousQuestion()
	{
		return (currentQuestionNum > 1);
	}

	/// <summary>
	/// A development skin loads from Resources under SKIN_GUI_MISC plus the development prefix.
	/// Otherwise the skin manager loads assets using the skin's prefix. Each name is the prefix, a
	/// space and the button constant, with " RTL" appended for right-to-left languages. Any
	/// exception is swallowed, leaving textures already loaded in place.
	/// </summary>
	protected override void LoadButtonTextures()
	{
		string texturePrefix = string.Empty;
		SkinStruct skin = kSkinManager.skin;
		try
		{
			if (k.skinManager.developmentSkin)
			{
				if (k.data.IsRightToLeft())
				{
					texturePrefix = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.SKIN_GUI_MISC, "/"), k.skinManager.developmentSkinPrefix), kConstants.QUIZ_BUTTON_TEXTURE_PREFIX);
					textureCorrect = ((Texture2D)Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(texturePrefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_CORRECT), " RTL")));
					textureNext = ((Texture2D)Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(texturePrefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_NEXT), " RTL")));
					textureWaiting = ((Texture2D)Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(texturePrefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_WAITING), " RTL")));
					textureWrong = ((Texture2D)Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(texturePrefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_WRONG), " RTL")));
					textureRestart = ((Texture2D)Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(texturePrefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_RESTART), " RTL")));
				}
				else
				{
					texturePrefix = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.SKIN_GUI_MISC, "/"), k.skinManager.developmentSkinPrefix), kConstants.QUIZ_BUTTON_TEXTURE_PREFIX);
					textureCorrect = ((Texture2D)Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(texturePrefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_CORRECT)));
					textureNext = ((Texture2D)Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(texturePrefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_NEXT)));
					textureWaiting = ((Texture2D)Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(texturePrefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_WAITING)));
					textureWrong = ((Texture2D)Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(texturePrefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_WRONG)));
					textureRestart = ((Texture2D)Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(texturePrefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_RESTART)));
				}
			}
			else if ((k.data.IsRightToLeft()))
			{
				texturePrefix = RuntimeServices.op_Addition(skin.prefix, kConstants.QUIZ_BUTTON_TEXTURE_PREFIX);
				// The as-cast leaves a texture null when the loaded asset is not a Texture2D.
				textureCorrect = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(texturePrefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_CORRECT), " RTL"), typeof(Texture2D)) as Texture2D);
				textureNext = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(texturePrefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_NEXT), " RTL"), typeof(Texture2D)) as Texture2D);
				textureWaiting = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(texturePrefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_WAITING), " RTL"), typeof(Texture2D)) as Texture2D);
				textureWrong = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(texturePrefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_WRONG), " RTL"), typeof(Texture2D)) as Texture2D);
				textureRestart = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(texturePrefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_RESTART), " RTL"), typeof(Texture2D)) as Texture2D);
			}
			else
			{
				texturePrefix = RuntimeServices.op_Addition(skin.prefix, kConstants.QUIZ_BUTTON_TEXTURE_PREFIX);
				textureCorrect = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(texturePrefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_CORRECT), typeof(Texture2D)) as Texture2D);
				textureNext = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(texturePrefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_NEXT), typeof(Texture2D)) as Texture2D);
				textureWaiting = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(texturePrefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_WAITING), typeof(Texture2D)) as Texture2D);
				textureWrong = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(texturePrefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_WRONG), typeof(Texture2D)) as Texture2D);
				textureRestart = (k.skinManager.LoadAsset(RuntimeServices.op_Addition(RuntimeServices.op_Addition(texturePrefix, " "), kConstants.QUIZ_BUTTON_TEXTURE_RESTART), typeof(Texture2D)) as Texture2D);
			}
		}
		catch (Exception)
		{
		}
	}

	protected override void GetWindowTitle()
	{
		// The title stays as triple dots when the key is missing or reading fails. rawTitle is set
		// only when the read succeeds.
		title = kConstants.STRING_TRIPLE_DOTS;
		if (kJson.JsonContainsKey(kData.language.service, RuntimeServices.op_Addition("windows/", windowDataType)))
		{
			try
			{
				title = kJson.JsonToString(kData.language.service["windows"][windowDataType]["title"]);
				rawTitle = title;
				if ((k.data.IsRightToLeft()))
				{
					title = kConverter.TextToRTL(title);
				}
			}
			catch (Exception)
			{
				Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG);
			}
		}
	}

	/// <summary>
	/// None, and any other unlisted state, maps to a null texture. Evaluate shows the restart
	/// texture.
	/// </summary>
	protected override Texture2D GetButtonTexture(QuizButtonState state)
	{
		Texture2D result = null;
		QuizButtonState quizButtonState = state;
		switch (quizButtonState)
		{
			case QuizButtonState.Correct:
				result = textureCorrect;
				break;
			case QuizButtonState.Next:
				result = textureNext;
				break;
			case QuizButtonState.Evaluate:
				result = textureRestart;
				break;
			case QuizButtonState.Waiting:
				result = textureWaiting;
				break;
			case QuizButtonState.Wrong:
				result = textureWrong;
				break;
		}
		return result;
	}

	protected override void DoAnswerClick(int index)
	{
		// The raw answer is spoken before the index is recorded. A correct or wrong event is then
		// raised with a one-element argument array.
		k.textToSpeech.GetSpeechByType(rawAnswers[index], "WindowQuiz");
		if (index > -1)
		{
			clickedAnswer = index;
			if (IsIntInArray(clickedAnswer, (Array)(System.Array)correctAnswers))
			{
				kService.events.DoCustomEvent("OnQuizCorrectAnswerClicked", new object[1]);
			}
			else
			{
				kService.events.DoCustomEvent("OnQuizWrongAnswerClicked", new object[1]);
			}
		}
	}

	protected override void DoNextClick()
	{
		kService.events.DoCustomEvent("OnQuizNextClicked", new object[1]);
	}

	protected override void GetWindowTexts()
	{
		// Clearing both dictionaries first stops AddText's Dictionary.Add from throwing on
		// duplicate keys when texts are reloaded.
		texts.Clear();
		rawTexts.Clear();
		AddText("evaluation");
		AddText("evaluation_1");
		AddText("evaluation_2");
		AddText("evaluation_3");
		AddText("evaluation_4");
		AddText("evaluation_5");
		AddText("evaluation_6");
		AddText("restartButton");
	}

	protected override void AddText(string id)
	{
		// A missing key or a failed read stores triple dots in both dictionaries, so later lookups
		// by id still find an entry.
		if (!kUtils.StringEmpty(id))
		{
			if (kJson.JsonContainsKey(kData.language.service, RuntimeServices.op_Addition("windows/evaluate/", id)))
			{
				try
				{
					string text = kJson.JsonToString(kData.language.service["windows"]["evaluate"][id]);
					rawTexts.Add(id, text);
					if (kService.data.IsRightToLeft())
					{
						text = kConverter.TextToRTL(text);
					}
					texts.Add(id, text);
				}
				catch (Exception)
				{
					texts.Add(id, kConstants.STRING_TRIPLE_DOTS);
					rawTexts.Add(id, kConstants.STRING_TRIPLE_DOTS);
				}
			}
			else
			{
				texts.Add(id, kConstants.STRING_TRIPLE_DOTS);
				rawTexts.Add(id, kConstants.STRING_TRIPLE_DOTS);
			}
		}
	}

	protected override void SetTextures(Texture2D texture)
	{
		textureEvaluation = texture;
		return;
	}

	protected override Texture2D GetRandomTexture(Texture2D[] fromArray)
	{
		Texture2D result = null;
		// A null or empty array gives null. Otherwise an index from 0 up to but not including the
		// length is picked.
		if (((fromArray != null) && (fromArray.Length > 0)))
		{
			result = fromArray[UnityEngine.Random.Range(0, fromArray.Length)];
		}
		return result;
	}

	protected override int GetScorePercent(int _scoreCorrect, int _scoreWrong)
	{
		int percent = 0;
		// Rounds the correct share up to whole percent. Example: 2 correct and 1 wrong give
		// ceil(33.33 × 2) = 67. A total of zero or less gives 0.
		percent = ((_scoreCorrect + _scoreWrong <= 0) ? 0 : (int)Mathf.Ceil((100f / (_scoreCorrect + _scoreWrong) * _scoreCorrect)));
		// Caps odd inputs: 5 correct and −1 wrong give a total of 4 and 125%, which is cut to 100.
		if (percent > 100)
		{
			percent = 100;
		}
		return percent;
	}

	public override string GetEvaluationText(int scorePercent)
	{
		string evaluationText = string.Empty;
		try
		{
			// Bands: 100 uses evaluation_6, 80–99 uses _5, 60–79 uses _4, 40–59 uses _3, 20–39
			// uses _2 and anything lower uses _1. A missing entry is logged and an empty string
			// returned.
			if ((scorePercent == 100))
			{
				evaluationText = texts["evaluation_6"];
			}
			else if ((scorePercent >= 80))
			{
				evaluationText = texts["evaluation_5"];
			}
			else if ((scorePercent >= 60))
			{
				evaluationText = texts["evaluation_4"];
			}
			else if ((scorePercent >= 40))
			{
				evaluationText = texts["evaluation_3"];
			}
			else if ((scorePercent >= 20))
			{
				evaluationText = texts["evaluation_2"];
			}
			else
			{
				evaluationText = texts["evaluation_1"];
			}
		}
		catch (Exception e)
		{
			Debug.Log(e.ToString());
		}
		return evaluationText;
	}

	/// <summary>
	/// Uses the same bands on the raw texts, without a guard. GetWindowTexts must have run first,
	/// or the dictionary lookup throws.
	/// </summary>
	public override string GetRawEvaluationText(int scorePercent)
	{
		string evaluationText = string.Empty;
		if ((scorePercent == 100))
		{
			evaluationText = rawTexts["evaluation_6"];
		}
		else if ((scorePercent >= 80))
		{
			evaluationText = rawTexts["evaluation_5"];
		}
		else if ((scorePercent >= 60))
		{
			evaluationText = rawTexts["evaluation_4"];
		}
		else if ((scorePercent >= 40))
		{
			evaluationText = rawTexts["evaluation_3"];
		}
		else if ((scorePercent >= 20))
		{
			evaluationText = rawTexts["evaluation_2"];
		}
		else
		{
			evaluationText = rawTexts["evaluation_1"];
		}
		return evaluationText;
	}

	protected override void DoRestartClick()
	{
		// Resetting the state first makes the next draw show the quiz view again before listeners
		// react to the restart event.
		SetButtonState(QuizButtonState.None);
		kService.events.DoCustomEvent("OnEvaluateRestartClicked", new object[1]);
		return;
	}

	public override void Hide()
	{
		base.Hide();
		lastSpeechText = string.Empty;
		return;
	}

	public override void Show()
	{
		base.Show();
		lastSpeechText = string.Empty;
		return;
	}

	public override void OnDisable()
	{
		lastSpeechText = string.Empty;
		textsUpdated = false;
		base.OnDisable();
	}

	public override IEnumerator ShowQuestion()
	{
		yield return new WaitForEndOfFrame();
		logicQuizObject.SendMessage("DoShowQuestionWithoutShuffle", SendMessageOptions.DontRequireReceiver);
	}

	public override void OnLanguageChanged(params object[] @params)
	{
		// Outside inspector mode a language change restarts the quiz. In inspector mode the
		// current question is shown again without shuffling after the frame ends.
		if ((!(isInspectorWindow)))
		{
			DoRestartClick();
		}
		else
		{
			StartCoroutine(ShowQuestion());
		}
		// Marks every text and the height dirty, and reloads the button textures because
		// right-to-left languages use separate " RTL" textures.
		if (initialized)
		{
			UpdateTexts();
			UpdateQuestion();
			UpdateAnswers();
			UpdateHeight();
			LoadButtonTextures();
		}
	}

	public override void OnSkinChanged(params object[] @params)
	{
		if (initialized)
		{
			UpdateQuestion();
			UpdateAnswers();
			UpdateHeight();
			LoadButtonTextures();
		}
		// The eye icon textures are reloaded on every skin change, even before the window is
		// initialized.
		eyeEnabledTexture = k.skinManager.LoadTextureFromSkin("GUI Window Icon Eye");
		eyeDisabledTexture = k.skinManager.LoadTextureFromSkin("GUI Window Icon Eye Disabled");
	}

	public override void Main()
	{
	}
}
