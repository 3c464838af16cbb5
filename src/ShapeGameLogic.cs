/*
 * Runs a shape quiz: the player picks a game through clickable menu objects, and each round shows
 * one 3D shape with four images, one right and three wrong, drawn in shuffled screen corners. When
 * the game is not playing or not active, Update builds each game's items and image names from its
 * child object names. During play, Update starts games from clicks, drives the right/wrong marker
 * animation and auto-continue, and shows a pending question once the camera transition allows.
 * DoGetQuestions fills questions, ReallyDoShowQuestion loads textures into images, OnGUI draws
 * them and turns a click on slot 0 into DoRight and any other slot into DoWrong. The end of the
 * marker animation calls DoWhatNext, which either readies the next question or ends the game;
 * currentGameId, current and images are shared by all of these steps.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
[ExecuteInEditMode]
public class ShapeGameLogic : LogicQuiz
{
	/// <summary>
	/// Setting this true makes the next active Update call Stop once and then clear it.
	/// </summary>
	public bool stop;
	/// <summary>
	/// Index into games of the running game; -1 means none, and several methods skip their work on
	/// it.
	/// </summary>
	public int currentGameId = -1;
	public Camera menuCamera;
	public GameTypeShape gameType = GameTypeShape.None;
	public GUISkin skin;
	public Texture2D textureNextButton;
	public ShapeGameQuestionClass[] questions = new ShapeGameQuestionClass[0];
	/// <summary>
	/// Textures for the current question, filled by LoadImageTexture: slot 0 holds the right image
	/// and slots 1 to 3 hold the wrong ones.
	/// </summary>
	public Texture2D[] images = new Texture2D[4];
	public ShapeGameType[] games = new ShapeGameType[0];
	public BlueprintGameClickHandlerClass clickHandler = new BlueprintGameClickHandlerClass();
	public GameObject objectRight;
	public GameObject objectWrong;
	public Light[] cameraLights;
	public float rightWrongFadeDistance = 1f;
	public float rightWrongFadeSpeed = 3f;
	public float rightWrongMoveSpeed = 1.5f;
	public float rightWrongDistanceFromCamera = 3f;
	public float autoContinueTime = 2f;
	public int XMLChildNum;
	/// <summary>
	/// Reset to NoAnswer for each question; OnGUI uses it to decide whether to wait for all four
	/// images and how to scale them after an answer.
	/// </summary>
	public RatingShape answer = RatingShape.NoAnswer;
	private bool clickEvent;
	/// <summary>
	/// Set once rootNode is non-null; only after that does a change of gameType restart the game
	/// from Update.
	/// </summary>
	private bool dataLoaded2;
	private int current;
	private int scoreRight;
	private int scoreWrong;
	private XMLNode randomNodes;
	private bool gotNodes2;
	private bool buttonNextMouseDown;
	/// <summary>
	/// Compared with gameType on each Update, so a changed gameType triggers DoStartWithType once.
	/// </summary>
	private GameTypeShape lastGameTypeShape = GameTypeShape.None;
	private bool buttonNextVisible;
	private bool isobjectRightAnimating;
	private bool isobjectWrongAnimating;
	private float startTimeContinue = 0f;
	private bool autoContinue;
	private XMLNode rootNode;
	/// <summary>
	/// Set by DoShowQuestion and consumed by Update, which then calls ReallyDoShowQuestion.
	/// </summary>
	private bool doShowQuestionInbound;
	private TransitionStruct currentTransition;
	public TemplateEvent startEvent;
	public TemplateEvent endEvent;
	public bool clickable;
	public float guiFadeSpeed = 1f;
	private float desiredGUIAlpha = 1f;
	/// <summary>
	/// Corner for each image slot, a permutation of 0 to 3 made by SetQuestion: 0 top-left, 1
	/// bottom-left, 2 top-right, 3 bottom-right.
	/// </summary>
	private int[] randomOrder = new int[4];
	private Vector2[] imageDimensions = new Vector2[4];
	private float normalScale = 0.5f;
	private float hooverScale = 0.6f;
	private Vector2 imageBorder = new Vector2(2f, 2f);
	private Vector2 imageOffset = new Vector2(10f, 10f);
	/// <summary>
	/// Target size per slot, as a fraction of the shorter side of kScreen.rect; imageDimensions
	/// eases toward it in each OnGUI.
	/// </summary>
	private float[] imageScales = new float[4];
	/// <summary>
	/// Hover value per slot: set to 1 while the pointer is over an opaque pixel and decayed toward
	/// 0 in each OnGUI; above 0.1 the slot uses hooverScale.
	/// </summary>
	private float[] onMouseFloat = new float[4];
	private float onMouseFloatSpeed = 0.5f;
	/// <summary>
	/// Per-slot press flag, so an answer needs both MouseDown and MouseUp inside the same image.
	/// </summary>
	private bool[] clickStarted = new bool[4];

	public override void Awake()
	{
		// Clearing initialized makes Update collect shapeObjects again the first time each game
		// starts, and hiding everything under objectsParent keeps the shapes out of view until a
		// question shows one.
		base.Awake();
		if (Application.isPlaying)
		{
			for (int i = 0; i < games.Length; i++)
			{
				games[i].initialized = false;
				if (games[i].objectsParent)
				{
					SetMeshRenderer(games[i].objectsParent, false);
				}
			}
		}
	}

	public override void Start()
	{
		base.Start();
	}

	public override void DoEnterLogic(bool needReset)
	{
		base.DoEnterLogic(needReset);
		ResetData();
		// Stop returns to the menu camera and fires endEvent; the shapes are then hidden and
		// DoBeforeStart resets markers, buttons and windows.
		Stop();
		if (Application.isPlaying)
		{
			for (int i = 0; i < games.Length; i++)
			{
				for (int j = 0; j < games[i].shapeObjects.Length; j++)
				{
					SetMeshRenderer(games[i].shapeObjects[j], false);
				}
			}
			DoBeforeStart();
		}
		clickable = true;
	}

	public override void DoExitLogic(bool needReset)
	{
		base.DoExitLogic(needReset);
	}

	public override void DoContinueLogic()
	{
		base.DoContinueLogic();
		if ((bool)windowQuiz)
		{
			windowQuiz.SetButtonState(QuizButtonState.Waiting);
		}
		clickable = true;
		StopAllCoroutines();
		ResetButtons();
		DoShowScore();
		// DoShowQuestion only sets doShowQuestionInbound; the question is read from
		// questions[current] when Update handles that flag.
		DoShowQuestion();
		current++;
	}

	public override void DoGetCurrentQuestion()
	{
		base.DoGetCurrentQuestion();
	}

	public override void DoStartCurrentQuestion()
	{
		base.DoStartCurrentQuestion();
	}

	public override void ResetLogic()
	{
		base.ResetLogic();
	}

	public override GameObject[] GetShapeObjects(GameObject objParent)
	{
		GameObject[] gameObjectes = new GameObject[0];
		// GetComponentsInChildren returns every Transform under objParent, including its own, so
		// the parent test keeps only direct children, in the order returned. The array is regrown
		// on each match.
		Component[] children = objParent.GetComponentsInChildren(typeof(Transform));
		int i = 0;
		for (int count = children.Length; i < count; i++)
		{
			if (((Transform)children[i]).parent == objParent.transform)
			{
				gameObjectes = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), gameObjectes, new GameObject[]
				{
					children[i].gameObject
				});
			}
		}
		return gameObjectes;
	}

	public override void SetMeshRenderer(GameObject go, bool visibility)
	{
		// Toggles every Renderer on go and on all of its descendants.
		Component[] children = go.GetComponentsInChildren(typeof(Renderer));
		int i = 0;
		for (int count = children.Length; i < count; i++)
		{
			((Renderer)children[i]).enabled = visibility;
		}
	}

	public override void SetMeshTexture(GameObject go, Texture2D _texture)
	{
		// Sets the main texture on the material of each Renderer under go.
		Component[] children = go.GetComponentsInChildren(typeof(Renderer));
		int i = 0;
		for (int count = children.Length; i < count; i++)
		{
			((Renderer)children[i]).material.mainTexture = _texture;
		}
	}

	public override void ResetData()
	{
		base.ResetData();
		// Only the counters are reset; questions and images are kept.
		current = 0;
		scoreRight = 0;
		scoreWrong = 0;
	}

	public override void ResetWindowFeladat()
	{
		// With no windowQuiz assigned, nothing is reset.
		if ((bool)windowQuiz)
		{
			windowQuiz.SetQuestion(string.Empty);
			windowQuiz.ClearAnswers();
			windowQuiz.SetScores(0, 0, 0, 0);
			windowQuiz.Hide();
		}
	}

	public override void ResetWindowErtekeles()
	{
	}

	public override void ResetWindows()
	{
		base.ResetWindows();
		ResetWindowFeladat();
		ResetWindowErtekeles();
	}

	public override void ResetNextButton()
	{
		// Clears the next state and the auto-continue timer, so a pending auto-advance from the
		// last answer cannot fire.
		buttonNextVisible = false;
		buttonNextMouseDown = false;
		startTimeContinue = 0f;
		autoContinue = false;
	}

	public override void ResetButtons()
	{
		ResetNextButton();
	}

	public override void Update()
	{
		base.Update();
		// Play work runs only while playing and active; the else branch, reached in the editor
		// through ExecuteInEditMode or while inactive, builds item data for games flagged
		// createItems.
		if (Application.isPlaying && isActive)
		{
			// rootNode is assigned in ReallyDoShowQuestion, so a change of gameType is honoured
			// only after a question has been shown.
			if (!dataLoaded2 && rootNode != null)
			{
				dataLoaded2 = true;
			}
			if (lastGameTypeShape != gameType && dataLoaded2)
			{
				DoStartWithType(gameType);
			}
			for (int i = 0; i < games.Length; i++)
			{
				// A start flag, set by a menu click or from outside, launches that game: its shape
				// objects are collected on first use, it becomes current, its shapes are hidden,
				// and DoGetQuestions picks the questions and shows the first one.
				if (games[i].start)
				{
					if ((bool)startEvent)
					{
						startEvent.StartEvent();
					}
					if (!games[i].initialized)
					{
						games[i].shapeObjects = GetShapeObjects(games[i].objectsParent);
						games[i].initialized = true;
					}
					gameType = games[i].gameType;
					lastGameTypeShape = games[i].gameType;
					games[i].start = false;
					ResetFeedback();
					if ((bool)windowQuiz)
					{
						windowQuiz.SetButtonState(QuizButtonState.Waiting);
					}
					currentGameId = i;
					for (int j = 0; j < games[i].shapeObjects.Length; j++)
					{
						SetMeshRenderer(games[i].shapeObjects[j], false);
					}
					DoGetQuestions();
				}
			}
			if (stop)
			{
				Stop();
				stop = false;
			}
			// ClickHandler runs after the start loop, so a menu click sets games[k].start here and
			// the game starts on the next Update.
			ClickHandler();
			if (clickEvent)
			{
				for (int k = 0; k < games.Length; k++)
				{
					// Each game checked up to the match needs a menuClickObject, since its
					// gameObject is read; the search stops at the first match.
					if (clickHandler.clickedObject == games[k].menuClickObject.gameObject)
					{
						games[k].start = true;
						break;
					}
				}
				clickEvent = false;
			}
			Camera camera = global::k.cameraManager.GetCurrentCamera().GetComponent<Camera>();
			if ((bool)objectRight && (bool)objectWrong)
			{
				// Marker feedback runs in two phases: the marker first grows (orthographic) or
				// flies toward the camera (perspective), then its alpha fades; once alpha is 0.02
				// or less it is set to 0, the flag is cleared and DoWhatNext runs once.
				if (camera.orthographic)
				{
					// Example: an orthographicSize of 4 gives d = 10, so the marker scales toward
					// 10 and switches to fading once its x scale reaches 7.5.
					float d = 2.5f * camera.orthographicSize;
					if (isobjectRightAnimating)
					{
						if (!(objectRight.transform.localScale.x >= d * 0.75f))
						{
							// Lerping by deltaTime / rightWrongMoveSpeed closes a share of the
							// remaining gap each frame, so the scale only approaches d; the 0.75
							// threshold ends the phase.
							objectRight.transform.localScale = Vector3.Lerp(objectRight.transform.localScale, Vector3.one * d, Time.deltaTime / rightWrongMoveSpeed);
						}
						else if (!(objectRight.GetComponent<Renderer>().material.color.a <= 0.02f))
						{
							// Example: at 60 frames per second with rightWrongFadeSpeed 3, each
							// frame removes about 5% of the remaining alpha.
							float fadedAlpha = Mathf.Lerp(objectRight.GetComponent<Renderer>().material.color.a, 0f, Time.deltaTime * rightWrongFadeSpeed);
							Color color = objectRight.GetComponent<Renderer>().material.color;
							color.a = fadedAlpha;
							objectRight.GetComponent<Renderer>().material.color = color;
						}
						else
						{
							Color color = objectRight.GetComponent<Renderer>().material.color;
							color.a = 0f;
							objectRight.GetComponent<Renderer>().material.color = color;
							isobjectRightAnimating = false;
							DoWhatNext();
						}
					}
					if (isobjectWrongAnimating)
					{
						if (!(objectWrong.transform.localScale.x >= d * 0.75f))
						{
							objectWrong.transform.localScale = Vector3.Lerp(objectWrong.transform.localScale, Vector3.one * d, Time.deltaTime / rightWrongMoveSpeed);
						}
						else if (!(objectWrong.GetComponent<Renderer>().material.color.a <= 0.02f))
						{
							float fadedAlpha = Mathf.Lerp(objectWrong.GetComponent<Renderer>().material.color.a, 0f, Time.deltaTime * rightWrongFadeSpeed);
							Color color = objectWrong.GetComponent<Renderer>().material.color;
							color.a = fadedAlpha;
							objectWrong.GetComponent<Renderer>().material.color = color;
						}
						else
						{
							Color color = objectWrong.GetComponent<Renderer>().material.color;
							color.a = 0f;
							objectWrong.GetComponent<Renderer>().material.color = color;
							isobjectWrongAnimating = false;
							DoWhatNext();
						}
					}
				}
				else
				{
					if (isobjectRightAnimating)
					{
						// With a perspective camera the marker moves toward the camera position
						// until it is closer than rightWrongFadeDistance, then fades the same way.
						if (!(Vector3.Distance(objectRight.transform.position, camera.transform.position) < rightWrongFadeDistance))
						{
							objectRight.transform.position = Vector3.Lerp(objectRight.transform.position, camera.transform.position, Time.deltaTime / rightWrongMoveSpeed);
						}
						else if (!(objectRight.GetComponent<Renderer>().material.color.a <= 0.02f))
						{
							float fadedAlpha = Mathf.Lerp(objectRight.GetComponent<Renderer>().material.color.a, 0f, Time.deltaTime * rightWrongFadeSpeed);
							Color color = objectRight.GetComponent<Renderer>().material.color;
							color.a = fadedAlpha;
							objectRight.GetComponent<Renderer>().material.color = color;
						}
						else
						{
							Color color = objectRight.GetComponent<Renderer>().material.color;
							color.a = 0f;
							objectRight.GetComponent<Renderer>().material.color = color;
							isobjectRightAnimating = false;
							DoWhatNext();
						}
					}
					if (isobjectWrongAnimating)
					{
						if (!(Vector3.Distance(objectWrong.transform.position, camera.transform.position) < rightWrongFadeDistance))
						{
							objectWrong.transform.position = Vector3.Lerp(objectWrong.transform.position, camera.transform.position, Time.deltaTime / rightWrongMoveSpeed);
						}
						else if (!(objectWrong.GetComponent<Renderer>().material.color.a <= 0.02f))
						{
							float fadedAlpha = Mathf.Lerp(objectWrong.GetComponent<Renderer>().material.color.a, 0f, Time.deltaTime * rightWrongFadeSpeed);
							Color color = objectWrong.GetComponent<Renderer>().material.color;
							color.a = fadedAlpha;
							objectWrong.GetComponent<Renderer>().material.color = color;
						}
						else
						{
							Color color = objectWrong.GetComponent<Renderer>().material.color;
							color.a = 0f;
							objectWrong.GetComponent<Renderer>().material.color = color;
							isobjectWrongAnimating = false;
							DoWhatNext();
						}
					}
				}
			}
			// Auto-advance needs autoContinue, which only DoRight sets, and the timer started by
			// DoWhatNext; with autoContinueTime 2, DoNext runs on the first Update at least 2
			// seconds later.
			if (buttonNextVisible && autoContinue && !(Time.time - startTimeContinue < autoContinueTime))
			{
				buttonNextVisible = false;
				startTimeContinue = 0f;
				DoNext();
			}
			// The question is shown once the camera transition's smoothTime reaches 0.5. With no
			// transition, it is shown at once and the flag is cleared.
			if (doShowQuestionInbound)
			{
				currentTransition = global::k.cameraManager.GetCurrentTransition();
				if (currentTransition != null)
				{
					if (!(currentTransition.smoothTime < 0.5f))
					{
						ReallyDoShowQuestion();
						doShowQuestionInbound = false;
					}
				}
				else
				{
					ReallyDoShowQuestion();
					doShowQuestionInbound = false;
				}
			}
		}
		else
		{
			for (int l = 0; l < games.Length; l++)
			{
				// Items are built only for games flagged createItems, and the flag is cleared at
				// the end, so each request is handled once.
				if (!games[l].createItems)
				{
					continue;
				}
				games[l].shapeObjects = GetShapeObjects(games[l].objectsParent);
				games[l].items = new ShapeGameItem[games[l].shapeObjects.Length];
				for (int m = 0; m < games[l].shapeObjects.Length; m++)
				{
					games[l].items[m] = new ShapeGameItem();
					games[l].items[m].@object = games[l].shapeObjects[m];
					games[l].items[m].name = games[l].items[m].@object.name;
					// The two characters just before objectNamePostfix are taken as the item code.
					// For a child named "cube07_a" with postfix "_a", codeStart is 8 - 2 - 2 = 4,
					// giving code "07". Names shorter than 2 plus the postfix length make
					// Substring throw.
					int codeStart = games[l].items[m].@object.name.Length - 2 - games[l].objectNamePostfix.Length;
					string itemCode = games[l].items[m].@object.name.Substring(codeStart, 2);
					// Variant mode: with variantCount 3, prefix "cube", code "07" and
					// variantNamePrefix "_v", the names are cube07_v01, cube07_v02 and cube07_v03.
					games[l].items[m].images = new string[games[l].variantCount];
					games[l].items[m].right = new bool[games[l].variantCount];
					for (int n = 0; n < games[l].variantCount; n++)
					{
						// A non-empty imageNamePrefix replaces the part of the object name before
						// the code.
						string imagePrefix = (!(games[l].imageNamePrefix != string.Empty)) ? games[l].items[m].@object.name.Substring(0, codeStart) : games[l].imageNamePrefix;
						games[l].items[m].images[n] = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(imagePrefix, itemCode), games[l].variantNamePrefix), NumberToString(n + 1, 2));
						// Every variant is right unless variantNamePrefix equals
						// mustNotMatchPrefix; then only the variant whose number equals the code
						// is right, so code "02" makes only right[1] true.
						if (games[l].variantNamePrefix != games[l].mustNotMatchPrefix || UnityBuiltins.parseInt(itemCode) == n + 1)
						{
							games[l].items[m].right[n] = true;
						}
						else
						{
							games[l].items[m].right[n] = false;
						}
					}
					// With no variants there are three fallbacks in order: wrongCount wrong names
					// plus one right name in the last slot; otherwise one name per texture, all
					// marked wrong; otherwise the object's own name as the single right image.
					if (games[l].variantCount == 0 && games[l].wrongCount > 0)
					{
						games[l].items[m].images = new string[games[l].wrongCount + 1];
						games[l].items[m].right = new bool[games[l].wrongCount + 1];
						string imagePrefix = string.Empty;
						for (int wrongIndex = 0; wrongIndex < games[l].wrongCount; wrongIndex++)
						{
							imagePrefix = (!(games[l].imageNamePrefix != string.Empty)) ? games[l].items[m].@object.name.Substring(0, codeStart) : games[l].imageNamePrefix;
							// Example: wrongCount 2 gives cube07 + wrongPrefix + "01", cube07 +
							// wrongPrefix + "02", and then cube07 + rightPrefix in the last slot.
							games[l].items[m].images[wrongIndex] = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(imagePrefix, itemCode), games[l].wrongPrefix), NumberToString(wrongIndex + 1, 2));
						}
						games[l].items[m].images[games[l].items[m].images.Length - 1] = RuntimeServices.op_Addition(RuntimeServices.op_Addition(imagePrefix, itemCode), games[l].rightPrefix);
						games[l].items[m].right[games[l].items[m].images.Length - 1] = true;
					}
					else if (games[l].variantCount == 0 && games[l].textures.Length > 0)
					{
						games[l].items[m].images = new string[games[l].textures.Length];
						games[l].items[m].right = new bool[games[l].textures.Length];
						for (int textureIndex = 0; textureIndex < games[l].textures.Length; textureIndex++)
						{
							string imagePrefix = (!(games[l].imageNamePrefix != string.Empty)) ? games[l].items[m].@object.name.Substring(0, codeStart) : games[l].imageNamePrefix;
							// In texture mode the two-digit texture number comes before
							// variantNamePrefix and the item code comes last.
							games[l].items[m].images[textureIndex] = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(imagePrefix, NumberToString(textureIndex + 1, 2)), games[l].variantNamePrefix), itemCode);
							// All are marked wrong here; DoGetQuestions' texture branch picks the
							// right image by textureIndex instead.
							games[l].items[m].right[textureIndex] = false;
						}
					}
					else if (games[l].variantCount == 0)
					{
						games[l].items[m].images = new string[1];
						games[l].items[m].right = new bool[1];
						games[l].items[m].images[0] = games[l].items[m].name;
						games[l].items[m].right[0] = true;
					}
				}
				games[l].createItems = false;
			}
		}
	}

	public override void Stop()
	{
		// Hides all shapes, returns to menuCamera, which must be assigned, and fires endEvent; the
		// new images array leaves OnGUI nothing to draw.
		for (int i = 0; i < games.Length; i++)
		{
			for (int j = 0; j < games[i].shapeObjects.Length; j++)
			{
				SetMeshRenderer(games[i].shapeObjects[j], false);
			}
		}
		DoSwitchCamera(menuCamera.gameObject.name);
		if ((bool)endEvent)
		{
			endEvent.StartEvent();
		}
		currentGameId = -1;
		images = new Texture2D[4];
		gameType = GameTypeShape.None;
	}

	public override string NumberToString(int number, int digits)
	{
		// Pads with zeros by walking digit down from digits and stopping at the first power of ten
		// the number reaches. NumberToString(7, 2): 7 < 10 adds "0", then 7 >= 1 adds "7", giving
		// "07"; 12 gives "12", and 123 gives "123" because longer numbers are not cut.
		string result = string.Empty;
		for (int digit = digits; digit >= 0; digit--)
		{
			if (number >= Mathf.Pow(10f, digit - 1))
			{
				result = RuntimeServices.op_Addition(result, RuntimeServices.op_Addition((object)number, string.Empty));
				break;
			}
			result = RuntimeServices.op_Addition(result, "0");
		}
		return result;
	}

	public override void DoBeforeStart()
	{
		// StopAllCoroutines also stops image loads still running from the last question.
		StopAllCoroutines();
		ResetRightAndWrong();
		ResetData();
		ResetButtons();
		ResetWindows();
	}

	public override void DoStartWithType(GameTypeShape type)
	{
		gameType = type;
		lastGameTypeShape = type;
		DoStart();
	}

	public override void DoStart()
	{
		DoBeforeStart();
		// Only the seven listed types go on to DoStartGame; any other, such as None, stops after
		// DoBeforeStart.
		switch (gameType)
		{
		default:
			return;
		case GameTypeShape.Haz:
		case GameTypeShape.Kastely:
		case GameTypeShape.Kocka:
		case GameTypeShape.Kocka2:
		case GameTypeShape.Piramis:
		case GameTypeShape.Piramis2:
		case GameTypeShape.Torony:
			break;
		}
		DoStartGame();
	}

	public override void DoStartGame()
	{
		StopAllCoroutines();
		ResetRightAndWrong();
		ResetData();
		ResetButtons();
		ResetWindows();
		DoGetQuestions();
	}

	public virtual IEnumerator DoRestartGame()
	{
		yield return new WaitForSeconds(0.5f);
		Stop();
	}

	public override void DoGetQuestions()
	{
		if (currentGameId <= -1)
		{
			return;
		}
		// Picks maxQuestion items for the running game; with no game running, nothing changes.
		questions = new ShapeGameQuestionClass[games[currentGameId].maxQuestion];
		int[] itemIndexes = new int[games[currentGameId].maxQuestion];
		int num = 0;
		int questionCount = 0;
		// The draw loop is capped at 1000 tries, which bounds it when uniqueItems asks for more
		// distinct items than exist.
		while (questionCount < games[currentGameId].maxQuestion && num < 1000)
		{
			num++;
			questions[questionCount] = new ShapeGameQuestionClass();
			int index = UnityEngine.Random.Range(0, games[currentGameId].items.Length);
			bool rejected = false;
			if (games[currentGameId].uniqueItems)
			{
				int i = 0;
				while (i < questionCount)
				{
					if (itemIndexes[i] == index)
					{
						rejected = true;
						break;
					}
					i++;
				}
			}
			if (!rejected)
			{
				questions[questionCount].@object = games[currentGameId].items[index].@object;
				if (games[currentGameId].textures.Length > 0)
				{
					questions[questionCount].textureIndex = UnityEngine.Random.Range(0, games[currentGameId].textures.Length);
				}
				itemIndexes[questionCount] = index;
				questionCount++;
			}
		}
		// Each question then gets its right and wrong images in one of three ways, depending on
		// how many of its item's images are marked right.
		for (int j = 0; j < itemIndexes.Length; j++)
		{
			int rightCount = 0;
			for (int k = 0; k < games[currentGameId].items[itemIndexes[j]].right.Length; k++)
			{
				if (games[currentGameId].items[itemIndexes[j]].right[k])
				{
					rightCount++;
				}
			}
			if (rightCount == games[currentGameId].items[itemIndexes[j]].right.Length)
			{
				// All right: any of the item's images is the right one, and three wrong images are
				// drawn from random items, skipping repeats, any name the question's own item has,
				// and names that fail the prefix rules.
				questions[j].rightImage = games[currentGameId].items[itemIndexes[j]].images[UnityEngine.Random.Range(0, games[currentGameId].items[itemIndexes[j]].right.Length)];
				// num is reused here as one counter for all three wrong picks, so together they
				// get at most 1000 tries.
				num = 0;
				questions[j].wrongImages = new string[3];
				int l = 0;
				while (l < questions[j].wrongImages.Length && num < 1000)
				{
					num++;
					int itemIndex = UnityEngine.Random.Range(0, games[currentGameId].items.Length);
					int imageIndex = UnityEngine.Random.Range(0, games[currentGameId].items[itemIndex].images.Length);
					bool rejected = false;
					int m = 0;
					while (m < l)
					{
						if (questions[j].wrongImages[m] == games[currentGameId].items[itemIndex].images[imageIndex])
						{
							rejected = true;
							break;
						}
						m++;
					}
					int n = 0;
					while (n < games[currentGameId].items[itemIndexes[j]].images.Length)
					{
						if (games[currentGameId].items[itemIndex].images[imageIndex] == games[currentGameId].items[itemIndexes[j]].images[n])
						{
							rejected = true;
							break;
						}
						n++;
					}
					// Example: with mustNotMatchPrefix "_v" and item name "shape_v03", the
					// forbidden code is "03" and any image whose name contains "_v03" is rejected.
					if (games[currentGameId].mustNotMatchPrefix != string.Empty)
					{
						string forbiddenCode = string.Empty;
						int prefixIndex = games[currentGameId].items[itemIndexes[j]].name.IndexOf(games[currentGameId].mustNotMatchPrefix, 0);
						if (prefixIndex > -1)
						{
							forbiddenCode = games[currentGameId].items[itemIndexes[j]].name.Substring(prefixIndex + games[currentGameId].mustNotMatchPrefix.Length, 2);
						}
						if (games[currentGameId].items[itemIndex].images[imageIndex].IndexOf(RuntimeServices.op_Addition(games[currentGameId].mustNotMatchPrefix, forbiddenCode), 0) > -1)
						{
							rejected = true;
						}
					}
					// With mustMatchPrefix, a candidate must contain that prefix followed by the
					// two characters that follow it in the item's name.
					if (games[currentGameId].mustMatchPrefix != string.Empty)
					{
						string requiredCode = string.Empty;
						int prefixIndex = games[currentGameId].items[itemIndexes[j]].name.IndexOf(games[currentGameId].mustMatchPrefix, 0);
						if (prefixIndex > -1)
						{
							requiredCode = games[currentGameId].items[itemIndexes[j]].name.Substring(prefixIndex + games[currentGameId].mustMatchPrefix.Length, 2);
						}
						if (games[currentGameId].items[itemIndex].images[imageIndex].IndexOf(RuntimeServices.op_Addition(games[currentGameId].mustMatchPrefix, requiredCode), 0) == -1)
						{
							rejected = true;
						}
					}
					if (!rejected)
					{
						questions[j].wrongImages[l] = games[currentGameId].items[itemIndex].images[imageIndex];
						l++;
					}
				}
			}
			else if (games[currentGameId].textures.Length > 0)
			{
				// Texture mode: the image at textureIndex is right, and for each other index a
				// random item's image at that same index becomes a wrong one, up to three.
				questions[j].wrongImages = new string[3];
				num = 0;
				for (int imageIndex = 0; imageIndex < games[currentGameId].items[itemIndexes[j]].images.Length; imageIndex++)
				{
					if (imageIndex == questions[j].textureIndex)
					{
						questions[j].rightImage = games[currentGameId].items[itemIndexes[j]].images[imageIndex];
					}
					else if (num < questions[j].wrongImages.Length)
					{
						questions[j].wrongImages[num] = games[currentGameId].items[UnityEngine.Random.Range(0, games[currentGameId].items.Length)].images[imageIndex];
						num++;
					}
				}
			}
			else if (rightCount < games[currentGameId].items[itemIndexes[j]].right.Length && games[currentGameId].mustNotMatchPrefix == string.Empty)
			{
				// Mixed case: the last image marked right becomes rightImage and the first three
				// not marked right become wrong ones; this branch only runs when
				// mustNotMatchPrefix is empty.
				questions[j].wrongImages = new string[3];
				num = 0;
				for (int imageIndex = 0; imageIndex < games[currentGameId].items[itemIndexes[j]].images.Length; imageIndex++)
				{
					if (games[currentGameId].items[itemIndexes[j]].right[imageIndex])
					{
						questions[j].rightImage = games[currentGameId].items[itemIndexes[j]].images[imageIndex];
					}
					else if (num < questions[j].wrongImages.Length)
					{
						questions[j].wrongImages[num] = games[currentGameId].items[itemIndexes[j]].images[imageIndex];
						num++;
					}
				}
			}
		}
		// gotNodes2 lets ReallyDoShowQuestion use the questions built here.
		gotNodes2 = true;
		DoShowQuestion();
	}

	public override void DoShowQuestion()
	{
		if (currentGameId > -1)
		{
			// Switches to the game's first camera and plays the objectsParent clip backwards at
			// double speed; the question itself is shown later by Update through
			// doShowQuestionInbound.
			DoSwitchCamera(games[currentGameId].gameCameras[0].gameObject.name);
			if ((bool)games[currentGameId].objectsParent.GetComponent<Animation>())
			{
				// Clamping time to the clip length lets reverse play start inside the clip;
				// DoWhatNext clamps it to 0 before playing forward.
				games[currentGameId].objectsParent.GetComponent<Animation>()[games[currentGameId].objectsParent.GetComponent<Animation>().clip.name].time = Mathf.Min(games[currentGameId].objectsParent.GetComponent<Animation>()[games[currentGameId].objectsParent.GetComponent<Animation>().clip.name].time,
					games[currentGameId].objectsParent.GetComponent<Animation>()[games[currentGameId].objectsParent.GetComponent<Animation>().clip.name].length);
				games[currentGameId].objectsParent.GetComponent<Animation>()[games[currentGameId].objectsParent.GetComponent<Animation>().clip.name].speed = -2f;
				games[currentGameId].objectsParent.GetComponent<Animation>().Play();
			}
			doShowQuestionInbound = true;
		}
	}

	public override void ReallyDoShowQuestion()
	{
		// rootNode is refreshed here, and Update reads it to set dataLoaded2.
		rootNode = kData.language.dataXML;
		ResetRightAndWrong();
		answer = RatingShape.NoAnswer;
		if (gotNodes2 && currentGameId > -1)
		{
			if (games[currentGameId].textures.Length > 0)
			{
				// Applies the chosen texture before the shapes are hidden and only the question's
				// object is shown again.
				SetMeshTexture(questions[current].@object, games[currentGameId].textures[questions[current].textureIndex]);
			}
			SetMeshRenderer(games[currentGameId].objectsParent, false);
			SetMeshRenderer(questions[current].@object, true);
			// Slot 0 always gets the right image; SetQuestion, called below, shuffles the corner
			// each slot is drawn in, so position does not reveal it.
			StartCoroutine_Auto(LoadImageTexture(questions[current].rightImage, 0));
			for (int i = 0; i < questions[current].wrongImages.Length; i++)
			{
				StartCoroutine_Auto(LoadImageTexture(questions[current].wrongImages[i], i + 1));
			}
			if ((bool)windowQuiz && rootNode != null)
			{
				DoShowScore();
				// The question text comes from the "kerdes" attribute of child currentGameId under
				// child XMLChildNum of rootNode; SetQuestion also reshuffles the corners.
				SetQuestion(rootNode.children[XMLChildNum].children[currentGameId].attributes["kerdes"]);
				windowQuiz.Show();
			}
		}
	}

	public override void DoShowScore()
	{
		base.DoShowScore();
	}

	public override void DoRight()
	{
		base.DoRight();
		// clickable stays false until the next question, which blocks further answers;
		// autoContinue makes DoWhatNext start the auto-advance timer.
		clickable = false;
		answer = RatingShape.Right;
		scoreRight++;
		autoContinue = true;
		DoShowScore();
		DoAnimateobjectRight();
	}

	public override void DoWrong()
	{
		base.DoWrong();
		clickable = false;
		answer = RatingShape.Wrong;
		scoreWrong++;
		// With autoContinue false, Update does not auto-advance after a wrong answer.
		autoContinue = false;
		DoShowScore();
		DoAnimateobjectWrong();
	}

	public override void DoWhatNext()
	{
		// Called when a marker animation ends: plays the objectsParent clip forward and picks a
		// camera for the reveal.
		base.DoWhatNext();
		if ((bool)games[currentGameId].objectsParent.GetComponent<Animation>())
		{
			games[currentGameId].objectsParent.GetComponent<Animation>()[games[currentGameId].objectsParent.GetComponent<Animation>().clip.name].time = Mathf.Max(games[currentGameId].objectsParent.GetComponent<Animation>()[games[currentGameId].objectsParent.GetComponent<Animation>().clip.name].time, 0f);
			games[currentGameId].objectsParent.GetComponent<Animation>()[games[currentGameId].objectsParent.GetComponent<Animation>().clip.name].speed = 1f;
			Debug.Log("animation.Play()");
			games[currentGameId].objectsParent.GetComponent<Animation>().Play();
		}
		// Clears slots 1 to 3 only; OnGUI, past its all-loaded check because answer is set, then
		// draws just the right image.
		for (int i = 1; i < images.Length; i++)
		{
			images[i] = null;
		}
		if (gameType == GameTypeShape.Kastely)
		{
			// Kastely reads the last two characters of rightImage as a camera index, so a name
			// ending "03" switches to gameCameras[3] when that index exists and keeps the camera
			// otherwise.
			string b = questions[current].rightImage.Substring(questions[current].rightImage.Length - 2, 2);
			int cameraIndex = UnityBuiltins.parseInt(b);
			string cameraName = (cameraIndex <= -1 || cameraIndex >= games[currentGameId].gameCameras.Length) ? string.Empty : games[currentGameId].gameCameras[cameraIndex].gameObject.name;
			if (cameraName != string.Empty)
			{
				DoSwitchCamera(cameraName);
			}
		}
		else if (gameType == GameTypeShape.Haz)
		{
			if (questions[current].@object.name == "haz_anim02" || questions[current].@object.name == "haz_anim03")
			{
				DoSwitchCamera(games[currentGameId].gameCameras[1].gameObject.name);
			}
			if (questions[current].@object.name == "haz_anim01" || questions[current].@object.name == "haz_anim04")
			{
				DoSwitchCamera(games[currentGameId].gameCameras[2].gameObject.name);
			}
		}
		else if (games[currentGameId].gameCameras.Length > 1)
		{
			DoSwitchCamera(games[currentGameId].gameCameras[1].gameObject.name);
		}
		// Example: with maxQuestion 5, current 0 to 3 readies the next question and current 4 ends
		// the game.
		if (current < games[currentGameId].maxQuestion - 1)
		{
			buttonNextVisible = true;
			if (autoContinue)
			{
				startTimeContinue = Time.time;
			}
		}
		else
		{
			DoEndGame();
		}
	}

	public override void DoNext()
	{
		// Stops unfinished image loads before the index moves on.
		StopAllCoroutines();
		ResetButtons();
		current++;
		DoShowScore();
		DoShowQuestion();
	}

	public override void DoEndGame()
	{
		Debug.Log("end");
	}

	public override void OnGUI()
	{
		if ((bool)skin)
		{
			GUI.skin = skin;
		}
		if (currentGameId > -1 && games[currentGameId] != null)
		{
			// Layout values come from the running game and replace the field defaults.
			imageOffset = games[currentGameId].imageOffset;
			normalScale = games[currentGameId].normalScale;
			hooverScale = games[currentGameId].hooverScale;
		}
		int loadedCount = 0;
		for (int i = 0; i < images.Length; i++)
		{
			if ((bool)images[i])
			{
				loadedCount++;
			}
		}
		if ((object)typeof(k) != null && (bool)k.cameraManager)
		{
			TransitionStruct currentTransition = k.cameraManager.GetCurrentTransition();
			if (currentTransition != null)
			{
				// While a camera transition runs, GUI alpha heads to 0, and afterwards back to 1,
				// lerped by guiFadeSpeed.
				desiredGUIAlpha = 0f;
			}
			else
			{
				desiredGUIAlpha = 1f;
			}
		}
		float a = Mathf.Lerp(GUI.color.a, desiredGUIAlpha, Time.deltaTime * guiFadeSpeed);
		Color color = GUI.color;
		color.a = a;
		GUI.color = color;
		// Before an answer nothing is drawn until all four slots are loaded, so the images appear
		// together; after an answer only loaded slots are drawn.
		if (loadedCount != images.Length && answer == RatingShape.NoAnswer)
		{
			return;
		}
		for (int j = 0; j < images.Length; j++)
		{
			if ((bool)images[j])
			{
				// Example: with kScreen.rect at 1280x720 and a scale of 0.5, the target is 360
				// pixels per side, and each frame closes deltaTime * 10 of the gap.
				imageDimensions[j].x = Mathf.Lerp(imageDimensions[j].x, imageScales[j] * ((!(kScreen.rect.width <= kScreen.rect.height)) ? kScreen.rect.height : kScreen.rect.width), Time.deltaTime * 10f);
				imageDimensions[j].y = Mathf.Lerp(imageDimensions[j].y, imageScales[j] * ((!(kScreen.rect.width <= kScreen.rect.height)) ? kScreen.rect.height : kScreen.rect.width), Time.deltaTime * 10f);
				Rect screenRect = default(Rect);
				if (randomOrder[j] == 0)
				{
					screenRect = new Rect(imageOffset.x, imageOffset.y + kScreen.rect.top, imageDimensions[j].x, imageDimensions[j].y);
				}
				else if (randomOrder[j] == 1)
				{
					// The y value reduces to kScreen.rect.bottom minus the image height minus
					// imageOffset.y, keeping bottom corners inside kScreen.rect.
					screenRect = new Rect(imageOffset.x, (float)Screen.height - imageDimensions[j].y - imageOffset.y - ((float)Screen.height - kScreen.rect.bottom), imageDimensions[j].x, imageDimensions[j].y);
				}
				else if (randomOrder[j] == 2)
				{
					screenRect = new Rect((float)Screen.width - imageDimensions[j].x - imageOffset.x, imageOffset.y + kScreen.rect.top, imageDimensions[j].x, imageDimensions[j].y);
				}
				else if (randomOrder[j] == 3)
				{
					screenRect = new Rect((float)Screen.width - imageDimensions[j].x - imageOffset.x, (float)Screen.height - imageDimensions[j].y - imageOffset.y - ((float)Screen.height - kScreen.rect.bottom), imageDimensions[j].x, imageDimensions[j].y);
				}
				bool hovered = false;
				if (screenRect.Contains(Event.current.mousePosition))
				{
					// Input.mousePosition counts y from the bottom, so it is turned into GUI space
					// for the rectangle and then flipped, because texture v runs bottom up; only
					// pixels with alpha above 0.5 count as hover.
					float u = (Input.mousePosition.x - screenRect.x) / screenRect.width;
					float v = ((float)Screen.height - Input.mousePosition.y - screenRect.y) / screenRect.height;
					v = 1f - v;
					if (!(u < 0f) && !(u > 1f) && !(v < 0f) && !(v > 1f) && !(images[j].GetPixelBilinear(u, v).a <= 0.5f))
					{
						hovered = true;
						onMouseFloat[j] = 1f;
					}
				}
				// An answer needs a press and a release inside the rectangle while clickable and
				// while the camera is not flying; this test uses the whole rectangle, not the
				// pixel alpha.
				if (Event.current.type == EventType.MouseDown && screenRect.Contains(Event.current.mousePosition) && clickable && !k.cameraManager.GetCurrentCamera().IsFlying())
				{
					clickStarted[j] = true;
				}
				else if (clickStarted[j] && Event.current.type == EventType.MouseUp && screenRect.Contains(Event.current.mousePosition) && clickable && !k.cameraManager.GetCurrentCamera().IsFlying())
				{
					if (j == 0)
					{
						DoRight();
					}
					else
					{
						DoWrong();
					}
				}
				else if (answer == RatingShape.NoAnswer)
				{
					if (!(onMouseFloat[j] <= 0.1f))
					{
						imageScales[j] = hooverScale;
					}
					else
					{
						imageScales[j] = normalScale;
					}
				}
				else if (j == 0 && answer == RatingShape.Right)
				{
					imageScales[j] = hooverScale;
				}
				if (clickStarted[j] && Event.current.type == EventType.MouseUp)
				{
					clickStarted[j] = false;
				}
				GUI.DrawTexture(screenRect, images[j]);
			}
			// Decays each slot's hover value every frame, drawn or not.
			onMouseFloat[j] = Mathf.Lerp(onMouseFloat[j], 0f, Time.deltaTime * onMouseFloatSpeed);
		}
	}

	public override void SetQuestion(string _question)
	{
		clickable = true;
		// Builds a random permutation of 0 to 3 by rejection sampling, capped at 1000 draws;
		// windowQuiz must be assigned for the final call.
		randomOrder = new int[4];
		for (int i = 0; i < randomOrder.Length; i++)
		{
			randomOrder[i] = -1;
		}
		int tries = 0;
		int filledCount = 0;
		while (filledCount < randomOrder.Length && tries < 1000)
		{
			tries++;
			int candidate = UnityEngine.Random.Range(0, randomOrder.Length);
			bool rejected = false;
			for (int j = 0; j < filledCount; j++)
			{
				if (candidate == randomOrder[j])
				{
					rejected = true;
					break;
				}
			}
			if (!rejected)
			{
				randomOrder[filledCount] = candidate;
				filledCount++;
			}
		}
		windowQuiz.SetQuestion(_question);
	}

	public override void ClickHandler()
	{
		clickHandler.buttonDown = Input.GetButton("Fire1");
		Camera camera = k.cameraManager.GetCurrentCamera().GetComponent<Camera>();
		if (!camera)
		{
			return;
		}
		Ray ray = camera.ScreenPointToRay(Input.mousePosition);
		RaycastHit raycastHit = default(RaycastHit);
		RaycastHit[] hits = Physics.RaycastAll(ray, float.PositiveInfinity);
		bool hasHit = false;
		int nearestIndex = -1;
		if (hits.Length > 0)
		{
			float nearestDistance = float.PositiveInfinity;
			for (int i = 0; i < hits.Length; i++)
			{
				raycastHit = hits[i];
				// The nearest hit is chosen by the distance from the camera to the hit object's
				// renderer bounds centre, so each hit collider needs a Renderer.
				float distance = Vector3.Distance(raycastHit.collider.gameObject.GetComponent<Renderer>().bounds.center, camera.transform.position);
				if (!(nearestDistance <= distance))
				{
					nearestDistance = distance;
					nearestIndex = i;
				}
			}
			raycastHit = hits[nearestIndex];
			hasHit = true;
		}
		// Acts only on the frame the button state changes; returning here skips the update of
		// lastButtonDown, so a change seen while the mouse is not free is handled on a later frame
		// once it is.
		if (!(clickHandler.buttonDown != clickHandler.lastButtonDown) || !k.input.IsMouseFree())
		{
			return;
		}
		if (clickHandler.buttonDown)
		{
			clickHandler.lastMousePosition = Input.mousePosition;
			clickHandler.clickEnd = false;
			clickHandler.clicked = true;
			clickHandler.clickTime = Time.time;
		}
		else
		{
			clickHandler.clickEnd = true;
			clickHandler.clicked = false;
		}
		float dragDistance = Vector2.Distance(Input.mousePosition, clickHandler.lastMousePosition);
		// On a press clickTime has just been set, so with a non-negative delay this fires only on
		// a release after holding longer than delay; the next test covers any release. Both need
		// the pointer to have moved less than distance pixels since the press.
		if (hasHit && !(dragDistance >= clickHandler.distance) && !(Time.time - clickHandler.clickTime <= clickHandler.delay))
		{
			clickHandler.clickedObject = raycastHit.collider.gameObject;
			clickHandler.clicked = false;
			clickHandler.clickEnd = false;
			clickEvent = true;
		}
		if (hasHit && !(dragDistance >= clickHandler.distance) && clickHandler.clickEnd)
		{
			clickHandler.clickedObject = raycastHit.collider.gameObject;
			clickHandler.clicked = false;
			clickHandler.clickEnd = false;
			clickEvent = true;
		}
		clickHandler.lastButtonDown = clickHandler.buttonDown;
	}

	public override IEnumerator LoadImageTexture(string imageFile, int imageIndex)
	{
		DataAccessMode accessMode = k.dataSource.accessMode;
		if (accessMode == DataAccessMode.External)
		{
			// The external path is images/<imageDirectoryName>/<imageFile>.png; on failure the
			// slot stays empty, so OnGUI keeps waiting for all four images.
			DownloadStruct www = k.downloadManager.CreateDownload(kService.dataSource.GetProjectRelativeFileUrl(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("images/", games[currentGameId].imageDirectoryName), "/"), imageFile), ".png")));
			yield return StartCoroutine(www.WaitForDownload());
			if (string.IsNullOrEmpty(www.error))
			{
				images[imageIndex] = new Texture2D(0, 0, TextureFormat.RGB24, false);
				images[imageIndex] = www.GetTexture();
			}
			else
			{
				print(RuntimeServices.op_Addition("Error: ", kService.dataSource.GetProjectRelativeFileUrl(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("images/", games[currentGameId].imageDirectoryName), "/"), imageFile), ".png"))));
			}
		}
		else if (accessMode == DataAccessMode.Internal)
		{
			// Internal lookup uses the name up to the first dot.
			string[] nameParts = imageFile.Split("."[0]);
			string imageNameNoExt = nameParts[0];
			Texture2D image = k.dataSource.internalFiles.GetImage(imageNameNoExt);
			if ((bool)image)
			{
				images[imageIndex] = image;
			}
			else
			{
				Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition("FIGYELEM: A kép: ", imageNameNoExt), " nem található meg. (DataAccessMode.Internal)"));
			}
		}
	}

	public override void ResetobjectRight()
	{
		// Puts the marker at its parent's origin with the same turn as SetobjectRightParent, then
		// moves it along its own back axis by rightWrongDistanceFromCamera; in orthographic view
		// it starts at orthographicSize, which the grow phase in Update scales up from.
		if ((bool)objectRight && (bool)objectRight.GetComponent<Renderer>())
		{
			objectRight.transform.position = Vector3.zero;
			objectRight.transform.rotation = Quaternion.identity;
			objectRight.transform.localPosition = Vector3.zero;
			if (k.cameraManager.GetCurrentCamera().GetComponent<Camera>().orthographic)
			{
				objectRight.transform.localScale = Vector3.one * k.cameraManager.GetCurrentCamera().GetComponent<Camera>().orthographicSize;
			}
			else
			{
				objectRight.transform.localScale = Vector3.one;
			}
			objectRight.transform.localRotation = new Quaternion(0f, 180f, 0f, 0f);
			objectRight.transform.Translate(Vector3.back * rightWrongDistanceFromCamera);
			// Hidden and fully opaque, ready for DoAnimateobjectRight.
			objectRight.GetComponent<Renderer>().enabled = false;
			Color color = objectRight.GetComponent<Renderer>().material.color;
			color.a = 1f;
			objectRight.GetComponent<Renderer>().material.color = color;
		}
		isobjectRightAnimating = false;
	}

	public override void ResetobjectWrong()
	{
		// Same reset as ResetobjectRight, for the wrong marker.
		if ((bool)objectWrong && (bool)objectWrong.GetComponent<Renderer>())
		{
			objectWrong.transform.position = Vector3.zero;
			objectWrong.transform.rotation = Quaternion.identity;
			objectWrong.transform.localPosition = Vector3.zero;
			if (k.cameraManager.GetCurrentCamera().GetComponent<Camera>().orthographic)
			{
				objectWrong.transform.localScale = Vector3.one * k.cameraManager.GetCurrentCamera().GetComponent<Camera>().orthographicSize;
			}
			else
			{
				objectWrong.transform.localScale = Vector3.one;
			}
			objectWrong.transform.localRotation = new Quaternion(0f, 180f, 0f, 0f);
			objectWrong.transform.Translate(Vector3.back * rightWrongDistanceFromCamera);
			objectWrong.GetComponent<Renderer>().enabled = false;
			Color color = objectWrong.GetComponent<Renderer>().material.color;
			color.a = 1f;
			objectWrong.GetComponent<Renderer>().material.color = color;
		}
		isobjectWrongAnimating = false;
	}

	public override void ResetRightAndWrong()
	{
		ResetobjectRight();
		ResetobjectWrong();
	}

	public override void DoAnimateobjectRight()
	{
		// Update's animation, which later calls DoWhatNext, runs only when objectRight and
		// objectWrong are both assigned.
		if ((bool)objectRight && (bool)objectRight.GetComponent<Renderer>())
		{
			objectRight.GetComponent<Renderer>().enabled = true;
			isobjectRightAnimating = true;
		}
	}

	public override void DoAnimateobjectWrong()
	{
		if ((bool)objectWrong && (bool)objectWrong.GetComponent<Renderer>())
		{
			objectWrong.GetComponent<Renderer>().enabled = true;
			isobjectWrongAnimating = true;
		}
	}

	public override void SetCameraLightParent(Transform parent)
	{
		// Each light is placed at the new parent's origin and tilted by 30 degrees on two axes.
		for (int i = 0; i < cameraLights.Length; i++)
		{
			if ((bool)cameraLights[i])
			{
				cameraLights[i].gameObject.transform.parent = parent;
				cameraLights[i].gameObject.transform.position = Vector3.zero;
				cameraLights[i].gameObject.transform.rotation = Quaternion.identity;
				cameraLights[i].gameObject.transform.localPosition = Vector3.zero;
				cameraLights[i].gameObject.transform.localRotation = Quaternion.Euler(30f, 30f, 0f);
			}
		}
	}

	public override void SetobjectRightParent(Transform parent)
	{
		// Keeps the marker in front of the camera it is attached to, at
		// rightWrongDistanceFromCamera along its own back axis.
		if ((bool)objectRight)
		{
			objectRight.transform.parent = parent;
			objectRight.transform.position = Vector3.zero;
			objectRight.transform.rotation = Quaternion.identity;
			objectRight.transform.localPosition = Vector3.zero;
			objectRight.transform.localRotation = new Quaternion(0f, 180f, 0f, 0f);
			objectRight.transform.Translate(Vector3.back * rightWrongDistanceFromCamera);
		}
	}

	public override void SetobjectWrongParent(Transform parent)
	{
		if ((bool)objectWrong)
		{
			objectWrong.transform.parent = parent;
			objectWrong.transform.position = Vector3.zero;
			objectWrong.transform.rotation = Quaternion.identity;
			objectWrong.transform.localPosition = Vector3.zero;
			objectWrong.transform.localRotation = new Quaternion(0f, 180f, 0f, 0f);
			objectWrong.transform.Translate(Vector3.back * rightWrongDistanceFromCamera);
		}
	}

	public override void SetRightAndWrongParent(Transform parent)
	{
		SetobjectRightParent(parent);
		SetobjectWrongParent(parent);
	}

	public override Camera GetActiveCamera()
	{
		return k.cameraManager.GetCurrentCamera().GetComponent<Camera>();
	}

	public override void OnLanguageChanged(object[] @params)
	{
		// Restarts a running game of a listed type from its first question; dataLoaded2 is set
		// again on the next Update when rootNode is non-null.
		switch (gameType)
		{
		default:
			return;
		case GameTypeShape.Haz:
		case GameTypeShape.Kastely:
		case GameTypeShape.Kocka:
		case GameTypeShape.Kocka2:
		case GameTypeShape.Piramis:
		case GameTypeShape.Piramis2:
		case GameTypeShape.Torony:
			break;
		}
		DoStart();
		dataLoaded2 = false;
	}

	public override void OnCameraChange(object[] @params)
	{
		// Moves the lights and both markers onto the newly active camera, so the feedback stays in
		// view.
		Camera activeCamera = GetActiveCamera();
		SetCameraLightParent(activeCamera.transform);
		SetRightAndWrongParent(activeCamera.transform);
	}

	public override void OnTextClicked(object[] @params)
	{
		// Feeds the same path as a menu click; params[0] must be a GameObject, which Update
		// matches against the menu objects.
		clickHandler.clickedObject = (@params[0] as GameObject).gameObject;
		clickHandler.clicked = false;
		clickHandler.clickEnd = false;
		clickEvent = true;
	}

	public override void Main()
	{
	}
}
