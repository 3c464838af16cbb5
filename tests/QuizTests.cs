using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The content modules in the program as it starts: the first scene (RENDERPLAYER_MANAGER and the content's
/// "Main Service") run until ready, then the content's "Main Template" (its "logicControl", logics and
/// windows), built inactive and woken at once by Load, as a loaded bundle's objects are.
/// </summary>
internal sealed class LogicScene
{
	public GameObject template;
	public LogicControl control;
	public kCameraControl camera;
	public readonly List<string> log = new List<string>();

	public LogicScene(string dataXml)
	{
		EngineLoop.Reset();
		Application.quitRequested = false;
		Player.Program.Start();
		EngineLoop.Wake();
		for (int i = 0; i < 600 && !kGlobals.sceneStarted; i++)
		{
			EngineLoop.RunFrame();
		}
		Assert.True(kGlobals.sceneStarted);
		camera = k.cameraManager.GetCurrentCamera();
		Application.RegisterLogCallback((text, stack, type) => log.Add(type + ": " + text + (type == LogType.Exception ? string.Join("\n", stack.Split('\n'), 0, System.Math.Min(6, stack.Split('\n').Length)) : string.Empty)));
		// The content's questions, as its data.xml holds them.
		kData.language.dataXML = kXML.Parse(dataXml);
		template = new GameObject("Main Template");
		template.SetActive(false);
	}

	/// <summary>A child of the template.</summary>
	public GameObject Child(string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(template.transform);
		return go;
	}

	/// <summary>Adds "Main Template/logicControl" with the given logics.</summary>
	public LogicControl AddControl(string queue, params Logic[] logics)
	{
		control = Child("logicControl").AddComponent<LogicControl>();
		control.gameQueue = queue;
		control.logics = logics;
		return control;
	}

	/// <summary>
	/// Wakes the template, joins its windows to the window manager,
	/// registers it for events and hands it the ready message it missed, then runs a few frames.
	/// </summary>
	public void Load()
	{
		template.SetActive(true);
		foreach (kCustomWindow window in template.GetComponentsInChildren<kCustomWindow>())
		{
			k.windowManager.AddWindow(window);
			window.Initialize();
		}
		k.events.AddToReceivers(template, MessageSendingMethod.Broadcast, false);
		template.BroadcastMessage("OnReady", SendMessageOptions.DontRequireReceiver);
		Frames(3);
	}

	/// <summary>A box with a renderer (one material) and a collider, at the given place.</summary>
	public static GameObject Box(string name, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		Material material = new Material(Shader.Find("Diffuse"));
		material.color = Color.gray;
		go.AddComponent<MeshRenderer>().material = material;
		go.AddComponent<BoxCollider>();
		return go;
	}

	/// <summary>Where the scene camera shows a world position on the screen.</summary>
	public Vector2 ScreenPoint(Vector3 world)
	{
		Vector3 p = camera.GetComponent<Camera>().WorldToScreenPoint(world);
		return new Vector2(p.x, p.y);
	}

	/// <summary>A left drag: hover, press, move in steps to the end point, hold there, release.</summary>
	public void DragTo(Vector3 from, Vector3 to, int holdFrames)
	{
		Vector2 a = ScreenPoint(from);
		Vector2 b = ScreenPoint(to);
		Input.QueueMouseMove(a);
		Frames(2);
		Input.QueueMouseButton(0, true);
		Frames(3);
		for (int i = 1; i <= 10; i++)
		{
			Input.QueueMouseMove(Vector2.Lerp(a, b, i / 10f));
			Frames(1);
		}
		Frames(holdFrames);
		Input.QueueMouseButton(0, false);
		Frames(2);
	}

	/// <summary>A left click (press, two frames held, release) on the screen point of a world position.</summary>
	public void ClickAt(Vector3 world)
	{
		Input.QueueMouseMove(ScreenPoint(world));
		Input.QueueMouseButton(0, true, 1);
		Input.QueueMouseButton(0, false, 3);
		Frames(5);
	}

	/// <summary>The errors and exceptions logged since the scene was ready.</summary>
	public List<string> Errors()
	{
		return log.FindAll(e => e.StartsWith("Exception:") || e.StartsWith("Error:"));
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			EngineLoop.RunFrame();
		}
	}
}

[Collection("Engine")]
public class QuizTests
{
	/// <summary>Five good questions (answer text "R" is the right one), one with an empty question and one with a single answer.</summary>
	private const string QuizXml =
		"<quiz kerdes=\"Q\">" +
		"<item kerdes=\"1\" valasz1=\"w\" valasz2=\"R\" nolang_helyes=\"2\"/>" +
		"<item kerdes=\"2\" valasz1=\"R\" valasz2=\"w\" valasz3=\"x\" nolang_helyes=\"1\"/>" +
		"<item kerdes=\"3\" valasz1=\"w\" valasz2=\"x\" valasz3=\"R\" nolang_helyes=\"3\"/>" +
		"<item kerdes=\"4\" valasz1=\"R\" valasz2=\"w\" nolang_helyes=\"1\"/>" +
		"<item kerdes=\"5\" valasz1=\"w\" valasz2=\"R\" nolang_helyes=\"2\"/>" +
		"<item kerdes=\"\" valasz1=\"w\" valasz2=\"R\" nolang_helyes=\"2\"/>" +
		"<item kerdes=\"6\" valasz1=\"R\" nolang_helyes=\"1\"/>" +
		"</quiz>";

	private static LogicQuiz BuildQuiz(LogicScene scene, string queue, out WindowQuiz window)
	{
		window = scene.Child("windowQuiz").AddComponent<WindowQuiz>();
		// The values the editor gives the window when it is added to a scene (a quiz window with a footer).
		window.Reset();
		LogicQuiz quiz = scene.Child("quiz").AddComponent<LogicQuiz>();
		quiz.windowQuiz = window;
		scene.AddControl(queue, quiz);
		scene.Load();
		return quiz;
	}

	/// <summary>Clicks the drawn right answer ("R") or a wrong one ("w"), once the window has settled.</summary>
	private static void Answer(WindowQuiz window, bool right)
	{
		LogicScene.Frames(30);
		Click(right ? "R" : "w");
	}

	/// <summary>Clicks the control with that text (or "[image name]") drawn in the last frame.</summary>
	private static void Click(string text)
	{
		Vector2 at = StartTests.Control(text);
		Input.QueueMouseMove(at);
		Input.QueueMouseButton(0, true, 1);
		Input.QueueMouseButton(0, false, 2);
		LogicScene.Frames(3);
	}

	[Fact]
	public void QuizMarksTheRightAnswerAfterABlankOne()
	{
		LogicScene scene = new LogicScene("<quiz kerdes=\"Q\"><item kerdes=\"1\" valasz1=\"\" valasz2=\"R\" valasz3=\"w\" nolang_helyes=\"2\"/></quiz>");
		WindowQuiz window;
		BuildQuiz(scene, "0", out window);
		scene.control.DoStartQueue();
		LogicScene.Frames(2);
		Answer(window, true);
		Assert.Equal(1f, scene.control.scores.scoreRight);
		Assert.Empty(scene.Errors());
	}

	[Fact]
	public void QuizAsksRatesAndEvaluates()
	{
		LogicScene scene = new LogicScene(QuizXml);
		WindowQuiz window;
		LogicQuiz quiz = BuildQuiz(scene, "0,0,0", out window);
		LogicControl control = scene.control;

		// The window shown (as a control button's window event shows it): its header button (top right) starts the queue.
		window.Show();
		LogicScene.Frames(30);
		Rect shown = window.GetWindowRect();
		new Player.Commands(new System.IO.StringWriter()).Execute("click " + (shown.xMax - 8f) + " " + (Screen.height - shown.y - 8f));
		Assert.Equal(3, control.scores.maxQuestion);
		Assert.True(quiz.IsActive());
		string first = window.GetRawQuestion();
		Assert.Matches("^Q[1-5]$", first);
		Assert.Contains("R", window.GetRawAnswers());
		Assert.Equal(System.Array.IndexOf(window.GetRawAnswers(), "R"), window.GetCorrectAnswers()[0]);

		// A right answer counts and moves on by itself after autoContinueTime.
		Answer(window, true);
		LogicScene.Frames(2);
		Assert.Equal(1f, control.scores.scoreRight);
		Assert.Equal(0, control.scores.current);
		LogicScene.Frames((int)(control.autoContinueTime / 0.02f) + 2);
		Assert.Equal(1, control.scores.current);
		string second = window.GetRawQuestion();
		Assert.NotEqual(first, second);

		// A wrong answer counts and waits for the next button (which sends OnQuizNextClicked).
		Answer(window, false);
		LogicScene.Frames(200);
		Assert.Equal(1f, control.scores.scoreWrong);
		Assert.Equal(1, control.scores.current);
		k.events.DoCustomEvent("OnQuizNextClicked", new object[1]);
		LogicScene.Frames(2);
		Assert.Equal(2, control.scores.current);
		Assert.DoesNotContain(window.GetRawQuestion(), new[] { first, second });

		// The last answer ends the queue (after the pause the explanation panel gets): the window shows
		// the evaluation.
		Answer(window, true);
		LogicScene.Frames((int)(control.autoContinueTime / 0.02f) + 2);
		Assert.Equal(QuizButtonState.Evaluate, window.GetButtonState());
		Assert.False(quiz.IsActive());
		Assert.Equal(2f, control.scores.scoreRight);

		// The footer's restart button starts the queue again from nothing.
		Click("[(" + kConstants.SKIN_DEFAULT_ID + ") GUI Quiz State Button Restart]");
		LogicScene.Frames(3);
		Assert.True(quiz.IsActive());
		Assert.Equal(0f, control.scores.scoreRight);
		Assert.Equal(0, control.scores.current);
		Assert.Empty(scene.Errors());
	}

	[Fact]
	public void EvaluateWindowDrawsTheTextsItsNodeLacksAsDots()
	{
		LogicScene scene = new LogicScene(QuizXml);
		WindowEvaluate evaluate = scene.Child("windowEvaluate").AddComponent<WindowEvaluate>();
		evaluate.xmlChildIndex = 0;
		scene.Load();
		evaluate.SetScores(2, 1, 3, 3);
		evaluate.Show();
		LogicScene.Frames(10);
		Assert.Contains(GUIUtility.LastFrameControls, c => c.text == kConstants.STRING_TRIPLE_DOTS);
		Assert.DoesNotContain(scene.log, e => e.StartsWith("Exception:"));
	}

	private const string ClickXml =
		"<click kerdes=\"Click \">" +
		"<item kerdes=\"A\" nolang_click=\"A\" nev=\"the A box\"/>" +
		"<item kerdes=\"B\" nolang_click=\"B;C\" nolang_hidden_click=\"D\"/>" +
		"</click>";

	[Fact]
	public void ClickQuizMarksRightAndWrongObjects()
	{
		LogicScene scene = new LogicScene(ClickXml);
		GameObject windowObject = scene.Child("windowQuiz");
		WindowQuiz window = windowObject.AddComponent<WindowQuiz>();
		string[] names = { "A", "B", "C", "D" };
		GameObject[] boxes = new GameObject[names.Length];
		LogicQuizClickObjectData[] data = new LogicQuizClickObjectData[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			boxes[i] = LogicScene.Box(names[i], new Vector3(i * 3 - 4.5f, 0, 0));
			data[i] = new LogicQuizClickObjectData();
			data[i].@object = boxes[i];
			data[i].click = boxes[i].GetComponent<Collider>();
		}
		GameObject scenery = LogicScene.Box("scenery", new Vector3(0, -2.5f, 0));
		GameObject quizObject = scene.Child("clickQuiz");
		LogicQuizClick quiz = quizObject.AddComponent<LogicQuizClick>();
		quiz.windowQuiz = window;
		quiz.clickObjects = data;
		LogicControl control = scene.AddControl("0,0", quiz);
		scene.Load();

		control.DoStartQueue();
		LogicScene.Frames(2);
		string question = window.GetRawQuestion().Trim();
		Assert.Matches("^Click [AB]$", question);
		bool askedA = question.EndsWith("A");
		Assert.Equal(askedA, boxes[3].GetComponent<Renderer>().enabled);

		// A click on scenery that is no click entry grades nothing and leaves the question open.
		scene.ClickAt(scenery.transform.position);
		Assert.Equal(0f, control.scores.scoreWrong);
		Assert.Equal(question, window.GetRawQuestion().Trim());

		// A click on a wrong box: counted wrong, the right box flashes in rightColor, the clicked one in
		// wrongColor, the colliders go off and the question names the right box.
		GameObject wrong = askedA ? boxes[1] : boxes[0];
		GameObject right = askedA ? boxes[0] : boxes[2];
		scene.ClickAt(wrong.transform.position);
		Assert.Equal(1f, control.scores.scoreWrong);
		Color wrongFlash = wrong.GetComponent<Renderer>().material.color;
		Color rightFlash = right.GetComponent<Renderer>().material.color;
		Assert.True(wrongFlash.r > wrongFlash.g && rightFlash.g > rightFlash.r);
		Assert.False(right.GetComponent<Collider>().enabled);
		if (askedA)
		{
			Assert.Contains("the A box", window.GetRawQuestion());
		}

		// Next question: colours back, colliders on; a click on a right box counts right.
		k.events.DoCustomEvent("OnQuizNextClicked", new object[1]);
		LogicScene.Frames(2);
		Assert.Equal(Color.gray, wrong.GetComponent<Renderer>().material.color);
		Assert.Equal(askedA ? "Click B" : "Click A", window.GetRawQuestion().Trim());
		right = askedA ? boxes[2] : boxes[0];
		scene.ClickAt(right.transform.position);
		Assert.Equal(1f, control.scores.scoreRight);
		Assert.Empty(scene.Errors());
	}

	[Fact]
	public void FeedbackWindowQuizShowsTheRatingThenNext()
	{
		LogicScene scene = new LogicScene(QuizXml);
		WindowQuiz window = scene.Child("windowQuiz").AddComponent<WindowQuiz>();
		window.Reset();
		GameObject quizObject = scene.Child("quiz");
		LogicQuiz quiz = quizObject.AddComponent<LogicQuiz>();
		quiz.windowQuiz = window;
		FeedbackWindowQuiz feedback = quizObject.AddComponent<FeedbackWindowQuiz>();
		quiz.feedback = feedback;
		LogicControl control = scene.AddControl("0,0", quiz);
		scene.Load();
		control.DoStartQueue();
		LogicScene.Frames(2);
		Assert.Equal(QuizButtonState.Waiting, window.GetButtonState());

		// A wrong pick shows Wrong, then after waitingTime the Next button, and the queue waits for it.
		Answer(window, false);
		Assert.Equal(QuizButtonState.Wrong, window.GetButtonState());
		LogicScene.Frames((int)(feedback.waitingTime / 0.02f) + 5);
		Assert.Equal(QuizButtonState.Next, window.GetButtonState());
		LogicScene.Frames(150);
		Assert.Equal(0, control.scores.current);
		Click("[(" + kConstants.SKIN_DEFAULT_ID + ") GUI Quiz State Button Next]");
		LogicScene.Frames(2);
		Assert.Equal(1, control.scores.current);
		Assert.Equal(QuizButtonState.Waiting, window.GetButtonState());

		// A right pick shows Correct.
		Answer(window, true);
		Assert.Equal(QuizButtonState.Correct, window.GetButtonState());
		Assert.Equal(window.GetCorrectAnswers()[0], window.GetClickedAnswer());
		Assert.Empty(scene.Errors());
	}

	[Fact]
	public void QuizKeepsOnlyAskableQuestionsAndNeedsFive()
	{
		// Five good questions: all asked, none of the two bad ones, and the quiz is offered.
		LogicScene scene = new LogicScene(QuizXml);
		WindowQuiz window;
		LogicQuiz quiz = BuildQuiz(scene, "0,0,0,0,0,0,0", out window);
		Assert.True(k.control.IsQuizAvailable());
		quiz.gameObject.SendMessage("DoStartQueue");
		System.Collections.Generic.HashSet<string> asked = new System.Collections.Generic.HashSet<string>();
		for (int i = 0; i < 5; i++)
		{
			LogicScene.Frames(2);
			asked.Add(window.GetRawQuestion());
			Answer(window, true);
			LogicScene.Frames((int)(scene.control.autoContinueTime / 0.02f) + 2);
		}
		Assert.Equal(new[] { "Q1", "Q2", "Q3", "Q4", "Q5" }, new System.Collections.Generic.SortedSet<string>(asked));

		// Four good questions are too few: the quiz is switched off.
		scene = new LogicScene(QuizXml.Replace("<item kerdes=\"5\"", "<item kerdes=\"\""));
		BuildQuiz(scene, "0", out window);
		Assert.False(k.control.IsQuizAvailable());
	}

	[Fact]
	public void QueueRules()
	{
		LogicScene scene = new LogicScene(QuizXml);
		WindowQuiz window;
		BuildQuiz(scene, "0", out window);
		LogicControl control = scene.control;
		// Tokens that are not indexes are dropped.
		Assert.Equal(new[] { 0, 2 }, control.GameQueueStringToArray(" 0,x,2,-1"));
		// In test mode each logic of the queue is asked once per (kept) question node, in order.
		control.testMode = true;
		control.gameQueue = "0,0";
		control.DoStartQueue();
		LogicScene.Frames(2);
		Assert.Equal(5, control.scores.maxQuestion);
		Assert.Equal("Q1", window.GetRawQuestion());
	}

	/// <summary>Three boxes named prefix + A, B and C, 3 apart along x, each a click object of its own.</summary>
	private static LogicQuizClickObjectData[] ClickBoxes(string prefix, out GameObject[] boxes)
	{
		boxes = new GameObject[3];
		LogicQuizClickObjectData[] data = new LogicQuizClickObjectData[3];
		for (int i = 0; i < 3; i++)
		{
			boxes[i] = LogicScene.Box(prefix + (char)('A' + i), new Vector3(i * 3 - 3, 0, 0));
			data[i] = new LogicQuizClickObjectData();
			data[i].@object = boxes[i];
			data[i].click = boxes[i].GetComponent<Collider>();
		}
		return data;
	}

	/// <summary>A click quiz of the type given on the scene's clickQuiz object, with its quiz window and the three boxes as its click objects.</summary>
	private static T ClickQuiz<T>(LogicScene scene, string prefix, out GameObject[] boxes) where T : LogicQuizClick
	{
		WindowQuiz window = scene.Child("windowQuiz").AddComponent<WindowQuiz>();
		LogicQuizClickObjectData[] data = ClickBoxes(prefix, out boxes);
		T quiz = scene.Child("clickQuiz").AddComponent<T>();
		quiz.windowQuiz = window;
		quiz.clickObjects = data;
		return quiz;
	}

	private const string QueueClickXml =
		"<click kerdes=\"\">" +
		"<item kerdes=\"In order\" nolang_click1=\"A\" nolang_click2=\"B;C\" nev1=\"first\" nev2=\"second\"/>" +
		"</click>";

	[Fact]
	public void ClickQuizSequenceMustBeClickedInOrder()
	{
		LogicScene scene = new LogicScene(QueueClickXml);
		GameObject[] boxes;
		LogicQuizClick quiz = ClickQuiz<LogicQuizClick>(scene, "", out boxes);
		LogicControl control = scene.AddControl("0", quiz);
		scene.Load();
		control.DoStartLogicByIndex(0);
		LogicScene.Frames(2);
		// B first is out of order: wrong.
		scene.ClickAt(boxes[1].transform.position);
		Assert.Equal(1f, control.scores.scoreWrong);
		Assert.Equal(0f, control.scores.scoreRight);
		Assert.Empty(scene.Errors());
	}

	private const string QueueObjectXml =
		"<click kerdes=\"\">" +
		"<item kerdes=\"In order\" nolang_obj1=\"A\" nolang_obj2=\"B;C\"/>" +
		"</click>";

	/// <summary>The farm animals click quiz: an ordered answer named by objects, clicked in order, counts right.</summary>
	[Fact]
	public void ObjectClickQuizSequenceClickedInOrderIsRight()
	{
		LogicScene scene = new LogicScene(QueueObjectXml);
		GameObject[] boxes;
		LogicQuizClickHaszonallatok quiz = ClickQuiz<LogicQuizClickHaszonallatok>(scene, "", out boxes);
		LogicControl control = scene.AddControl("0", quiz);
		scene.Load();
		control.DoStartLogicByIndex(0);
		LogicScene.Frames(2);
		// The first step leaves the question open; the second ends it right.
		scene.ClickAt(boxes[0].transform.position);
		Assert.Equal(0f, control.scores.scoreWrong);
		Assert.Equal(0f, control.scores.scoreRight);
		scene.ClickAt(boxes[2].transform.position);
		Assert.Equal(1f, control.scores.scoreRight);
		Assert.Equal(0f, control.scores.scoreWrong);
		Assert.Empty(scene.Errors());
	}

	private const string PrefixClickXml =
		"<click kerdes=\"Click \">" +
		"<item kerdes=\"A or B\" nolang_click=\"A;B\"/>" +
		"</click>";

	/// <summary>
	/// The bicycle-safety click quiz, in a scene without a fade handler: every right object named in the question
	/// takes the click prefix, so a click on the second one counts right.
	/// </summary>
	[Fact]
	public void PrefixedClickQuizAcceptsEveryRightObject()
	{
		LogicScene scene = new LogicScene(PrefixClickXml);
		GameObject[] boxes;
		LogicQuizClickKerekparbiztonsag quiz = ClickQuiz<LogicQuizClickKerekparbiztonsag>(scene, "p_", out boxes);
		quiz.clickPrefix = "p_";
		quiz.gameType = LogicQuizClickKerekparbiztonsagGameType.ClickQuiz;
		LogicControl control = scene.AddControl("0", quiz);
		scene.Load();
		control.DoStartLogicByIndex(0);
		LogicScene.Frames(2);
		scene.ClickAt(boxes[1].transform.position);
		Assert.Equal(1f, control.scores.scoreRight);
		Assert.Equal(0f, control.scores.scoreWrong);
		Assert.Empty(scene.Errors());
	}
}
