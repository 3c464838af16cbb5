using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Builds the few scene objects the game and media jobs find (a camera manager with one camera in k.cameraManager,
/// a LogicControl over the logics) and drives them with frames and clicks, as the start does.
/// </summary>
internal static class GameScene
{
	/// <summary>Empties the scene and the k registry the jobs read.</summary>
	internal static void Reset()
	{
		EngineLoop.Reset();
		k.cameraManager = null;
		k.downloadManager = null;
		k.dataSource = null;
		k.service = null;
		kData.language = new LanguageStruct();
		kData.service = null;
	}

	/// <summary>Builds the first scene as the program does and runs frames until the content is ready (the Main Service has filled k).</summary>
	internal static void Start()
	{
		Reset();
		Application.quitRequested = false;
		Player.Program.Start();
		EngineLoop.Wake();
		for (int frames = 0; !kGlobals.sceneStarted && frames < 600; frames++)
		{
			EngineLoop.RunFrame();
		}
		Assert.True(kGlobals.sceneStarted);
	}

	/// <summary>Runs frames until the condition holds, sleeping a little between them for the background fetches (at most about ten seconds).</summary>
	internal static void FramesUntil(Func<bool> condition)
	{
		for (int i = 0; i < 1000 && !condition(); i++)
		{
			EngineLoop.RunFrame();
			Thread.Sleep(10);
		}
	}

	/// <summary>A point in view of the current camera: distance ahead of it and x to its right.</summary>
	internal static Vector3 Ahead(float x, float distance = 10f)
	{
		Transform camera = k.cameraManager.GetCurrentCamera().transform;
		return camera.position + camera.forward * distance + camera.right * x;
	}

	/// <summary>A GameObject left inactive until the caller has set its components' fields, then activated (Awake runs then, as when a scene loads).</summary>
	internal static GameObject Inactive(string name, Vector3 position, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null)
		{
			go.transform.parent = parent;
		}
		go.transform.position = position;
		return go;
	}

	/// <summary>A unit cube: a MeshRenderer with its own material, and a BoxCollider.</summary>
	internal static GameObject Cube(string name, Vector3 position, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent;
		}
		go.transform.position = position;
		go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
		go.AddComponent<BoxCollider>();
		return go;
	}

	/// <summary>
	/// The camera a scene's kCameraManager holds as its current one (at z -10 looking at the origin), registered in
	/// k.cameraManager as kService.CreateQuickReferences does; the manager itself is not run.
	/// </summary>
	internal static kCameraControl Camera<T>(string name = "Game Camera") where T : kCameraControl
	{
		GameObject camera = Inactive(name, new Vector3(0f, 0f, -10f));
		camera.AddComponent<Camera>();
		T control = camera.AddComponent<T>();
		GameObject manager = Inactive("Camera", Vector3.zero);
		kCameraManager cameraManager = manager.AddComponent<kCameraManager>();
		cameraManager.cameras = new kCameraControl[] { control };
		cameraManager.cameraIndex = 0;
		k.cameraManager = cameraManager;
		return control;
	}

	/// <summary>Queues a left click on the screen point of the world position: the pointer moves there, then the press and the release, a frame apart.</summary>
	internal static void ClickAt(Vector3 world)
	{
		Vector3 screen = k.cameraManager.GetCurrentCamera().GetComponent<Camera>().WorldToScreenPoint(world);
		Input.QueueMouseMove(new Vector2(screen.x, screen.y));
		Input.QueueMouseButton(0, true, 1);
		Input.QueueMouseButton(0, false, 2);
	}

	internal static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			EngineLoop.RunFrame();
		}
	}

	/// <summary>A LogicControl over the logics, with its scores as the scene's serialized data has them, after its first frame (its Start hands itself to the logics).</summary>
	internal static LogicControl Control(string gameQueue, params Logic[] logics)
	{
		GameObject go = Inactive("logicControl", Vector3.zero);
		LogicControl control = go.AddComponent<LogicControl>();
		control.logics = logics;
		control.gameQueue = gameQueue;
		control.scores = new Scores();
		go.SetActive(true);
		Frames(1);
		return control;
	}
}

[Collection("Engine")]
public class GameTests : IDisposable
{
	public GameTests()
	{
		GameScene.Reset();
	}

	public void Dispose()
	{
		GameScene.Reset();
	}

	/// <summary>Job 34: the memory game started from the game queue; clicking pairs clears the board and scores a right answer.</summary>
	[Fact]
	public void MemoryGameClearsMatchedPairsAndScoresTheClearedBoard()
	{
		GameScene.Camera<kCameraFixed>();
		GameObject board = GameScene.Inactive("memGame", Vector3.zero);
		Vector3[] places = { new Vector3(-3f, 0f, 0f), new Vector3(-1f, 0f, 0f), new Vector3(1f, 0f, 0f), new Vector3(3f, 0f, 0f) };
		foreach (Vector3 p in places)
		{
			GameScene.Cube("card", p, board.transform);
		}
		MemGameLogic mem = board.AddComponent<MemGameLogic>();
		mem.pics = new Texture[] { new Texture2D(2, 2), new Texture2D(2, 2) };
		board.SetActive(true);
		LogicControl control = GameScene.Control("0,0", mem);
		control.DoStartQueue();
		Renderer[] cards = board.GetComponentsInChildren<Renderer>();
		Assert.True(mem.miniGameEnabled);
		Assert.All(cards, c => Assert.True(c.enabled));

		// Pair the cards by the picture the deal gave them.
		Func<List<int>> pairs = () =>
		{
			List<int> found = new List<int>();
			for (int i = 0; i < cards.Length; i++)
			{
				if (found.Contains(i))
				{
					continue;
				}
				found.Add(i);
				found.Add(Array.FindIndex(cards, i + 1, c => c.material.mainTexture == cards[i].material.mainTexture));
			}
			return found;
		};
		List<int> order = pairs();
		Assert.DoesNotContain(-1, order);

		// A wrong pair first: both turn back and stay on the board.
		int other = order[2];
		GameScene.ClickAt(cards[order[0]].transform.position);
		GameScene.Frames(3);
		GameScene.ClickAt(cards[other].transform.position);
		GameScene.Frames(3);
		GameScene.Frames(60);
		Assert.True(cards[order[0]].enabled && cards[other].enabled);
		Assert.Equal(0f, control.scores.scoreRight);

		// One pair matched, then the queue restarted: a fresh deal, whose whole board has to be cleared again.
		GameScene.ClickAt(cards[order[0]].transform.position);
		GameScene.Frames(3);
		GameScene.ClickAt(cards[order[1]].transform.position);
		GameScene.Frames(63);
		control.DoRestartQueue();
		order = pairs();

		for (int n = 0; n < order.Count; n++)
		{
			GameScene.ClickAt(cards[order[n]].transform.position);
			GameScene.Frames(3);
		}
		GameScene.Frames(60);
		Assert.All(cards, c => Assert.False(c.enabled));
		Assert.False(mem.miniGameEnabled);
		Assert.Equal(1f, control.scores.scoreRight);

		// The right answer arms the queue's auto-continue: after autoContinueTime the next round is on.
		GameScene.Frames((int)(control.autoContinueTime / 0.02f) + 5);
		Assert.Equal(1, control.scores.current);
	}

	/// <summary>
	/// Job 35: the first-letter game: clicking a letter cube of the current language lights it, plays its sound, and
	/// gives the colour back after a second; cubes of the other language are switched off.
	/// </summary>
	[Fact]
	public void FirstLetterGameLightsTheClickedCubeAndPlaysItsSound()
	{
		GameScene.Start();
		kCameraControl camera = k.cameraManager.GetCurrentCamera();
		GameObject data = GameScene.Inactive("gameData", Vector3.zero);
		GameObject managerObject = GameScene.Inactive("gameDataManager", Vector3.zero);
		GameDataManagerAlphabet manager = managerObject.AddComponent<GameDataManagerAlphabet>();
		GameDataAlphabet english = data.AddComponent<GameDataAlphabet>();
		english.id = "en";
		english.order = new GameObject[0];
		english.orderScale = new float[0];
		GameDataAlphabet hungarian = data.AddComponent<GameDataAlphabet>();
		hungarian.id = "hu";
		hungarian.order = new GameObject[] { new GameObject("A"), new GameObject("B") };
		manager.gameData = new GameDataAlphabet[] { english, hungarian };
		manager.langId = "hu";
		manager.menus = new GameObject[0];

		GameObject englishCubes = GameScene.Inactive("cubes_en", Vector3.zero);
		englishCubes.SetActive(true);
		GameObject cubes = GameScene.Inactive("cubes_hu", Vector3.zero);
		GameObject sounds = GameScene.Inactive("sounds_hu", Vector3.zero);
		sounds.SetActive(true);
		Color own = new Color(0.5f, 0.5f, 0.5f);
		foreach (string letter in new string[] { "A", "B" })
		{
			GameScene.Cube(letter, GameScene.Ahead(letter == "A" ? -2f : 2f), cubes.transform).GetComponent<Renderer>().material.color = own;
			GameObject sound = new GameObject(letter);
			sound.transform.parent = sounds.transform;
			sound.AddComponent<AudioSource>().clip = AudioClip.Create(letter, 44100, 1, 44100, false, false);
		}
		GameObject logicObject = GameScene.Inactive("kezdoBetuk", Vector3.zero);
		LogicKezdoBetukAlphabet game = logicObject.AddComponent<LogicKezdoBetukAlphabet>();
		game.gameDataManager = manager;
		game.kezdoBetukGameCamera = camera.GetComponent<Camera>();
		game.cubeObjectsParent = new GameObject[] { englishCubes, cubes };
		game.soundObjectsParent = new GameObject[] { null, sounds };
		game.editor.update = true;
		managerObject.SetActive(true);
		logicObject.SetActive(true);
		LogicControl control = GameScene.Control("0", game);
		control.DoStartLogicByIndex(0);
		Assert.True(cubes.activeSelf);
		Assert.False(englishCubes.activeSelf);

		Transform b = cubes.transform.Find("B");
		Renderer cubeB = b.GetComponent<Renderer>();
		GameScene.ClickAt(b.position);
		GameScene.Frames(4);
		Assert.Equal(game.highlightColor, cubeB.material.color);
		Assert.True(sounds.transform.Find("B").GetComponent<AudioSource>().isPlaying);
		Assert.False(sounds.transform.Find("A").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(own, cubes.transform.Find("A").GetComponent<Renderer>().material.color);

		// While B is lit, another click is not taken; a second later B has its colour back and clicks count again.
		GameScene.ClickAt(cubes.transform.Find("A").position);
		GameScene.Frames(3);
		Assert.Equal(own, cubes.transform.Find("A").GetComponent<Renderer>().material.color);
		GameScene.Frames(50);
		Assert.Equal(own, cubeB.material.color);
		GameScene.ClickAt(cubes.transform.Find("A").position);
		GameScene.Frames(4);
		Assert.Equal(game.highlightColor, cubes.transform.Find("A").GetComponent<Renderer>().material.color);

		control.DoEndLogic();
		Assert.False(cubes.activeSelf);
	}

	/// <summary>
	/// Job 37: a walking character finds its feet by their names and lowest points, and moves forward by the stride of
	/// the planted (lower) foot; with moving switched off it stays.
	/// </summary>
	[Fact]
	public void WalkingCharacterFindsItsFeetAndMovesByThePlantedFootsStride()
	{
		GameObject character = GameScene.Inactive("character", Vector3.zero);
		Transform hips = new GameObject("Bip Pelvis").transform;
		hips.parent = character.transform;
		Transform left = new GameObject("Bip L Foot").transform;
		Transform right = new GameObject("Bip R Foot").transform;
		left.parent = hips;
		right.parent = hips;
		left.localPosition = new Vector3(-0.2f, 0f, 0f);
		right.localPosition = new Vector3(0.2f, 0.3f, 0f);
		CharacterWalk walk = character.AddComponent<CharacterWalk>();
		character.SetActive(true);

		// The animation: the left foot is planted and slides back 0.05 a frame, then the right one.
		for (int frame = 0; frame < 60; frame++)
		{
			Transform planted = frame < 30 ? left : right;
			Transform lifted = frame < 30 ? right : left;
			planted.localPosition = new Vector3(planted.localPosition.x, 0f, planted.localPosition.z - 0.05f);
			lifted.localPosition = new Vector3(lifted.localPosition.x, 0.3f, lifted.localPosition.z + 0.05f);
			GameScene.Frames(1);
		}
		Assert.Same(left.gameObject, walk.leftFoot);
		Assert.Same(right.gameObject, walk.rightFoot);
		float walked = character.transform.position.z;
		Assert.InRange(walked, 1.5f, 3f);
		Assert.Equal(0f, character.transform.position.x, 3);

		walk.SetMoveCharacter(false);
		for (int frame = 0; frame < 10; frame++)
		{
			right.localPosition += new Vector3(0f, 0f, -0.05f);
			GameScene.Frames(1);
		}
		Assert.Equal(walked, character.transform.position.z, 4);
	}

	/// <summary>
	/// Job 36: the advent calendar asks the content server (a setting points it at this machine) for today's date; its
	/// tiles open only on their own day of December 2017, so with today's date every tile stays shut and hidden, and
	/// clicks on a tile or its scene panel do nothing.
	/// </summary>
	[Fact]
	public void AdventCalendarKeepsEveryTileShutOutsideItsDecember()
	{
		using (LocalServer server = LocalServer.OfFiles())
		{
			GameScene.Start();
			GameObject calendar = GameScene.Inactive("adventCalendar", Vector3.zero);
			LogicAdventCalendar logic = calendar.AddComponent<LogicAdventCalendar>();
			logic.days = new LogicAdventCalendarDayData[3];
			for (int i = 0; i < logic.days.Length; i++)
			{
				logic.days[i] = CalendarDay(DateTime.Now.Day - 1 + i, GameScene.Ahead(i * 2f - 2f));
			}
			calendar.SetActive(true);
			GameScene.FramesUntil(() => !logic.days[2].dayObject.activeSelf);
			Assert.Contains(server.Requests(), r => r.StartsWith("GET " + kConstants.GALVODEX_DATE_TIME_API_URL));
			foreach (LogicAdventCalendarDayData day in logic.days)
			{
				Assert.False(day.active);
				Assert.False(day.visible);
				Assert.False(day.dayObject.activeSelf);
				Assert.False(day.dayTextObject.activeSelf);
			}
			logic.ObjectClick(new object[] { logic.days[1].dayObject });
			logic.ScenePanelClick(new object[] { logic.days[1].dayNum });
			GameScene.Frames(5);
			Assert.Equal(Vector3.zero, GameScene.Ahead(0f) - logic.days[1].dayObject.transform.position);
		}
	}

	/// <summary>A day of the advent calendar: its cube at the place given and its 3D text.</summary>
	private static LogicAdventCalendarDayData CalendarDay(int dayNum, Vector3 at)
	{
		LogicAdventCalendarDayData day = new LogicAdventCalendarDayData();
		day.dayNum = dayNum;
		day.dayObject = GameScene.Cube("day" + dayNum, at);
		day.dayTextObject = new GameObject("dayText" + dayNum);
		day.dayTextObject.AddComponent<TextMesh>();
		day.dayText = day.dayTextObject.AddComponent<kText3D>();
		return day;
	}

	/// <summary>
	/// Job 36 on a tile's own day: its scene panel opens the scene with the calendar's account, which goes to the server
	/// with the next download as it was typed.
	/// </summary>
	[Fact]
	public void AdventCalendarSceneIsAskedForWithTheCalendarAccount()
	{
		using (LocalServer server = LocalServer.OfFiles())
		{
			GameScene.Start();
			GameObject calendar = GameScene.Inactive("adventCalendar", Vector3.zero);
			LogicAdventCalendar logic = calendar.AddComponent<LogicAdventCalendar>();
			logic.accountUsername = "advent";
			logic.accountPassword = "Dec+2017";
			LogicAdventCalendarDayData day = CalendarDay(24, GameScene.Ahead(0f));
			day.scenePath = "BIO/Human/101";
			logic.days = new LogicAdventCalendarDayData[] { day };
			calendar.SetActive(true);
			GameScene.FramesUntil(() => !day.dayObject.activeSelf);
			// Opened as the date check opens it on 24 December 2017.
			day.active = true;
			logic.ScenePanelClick(new object[] { 24 });
			GameScene.FramesUntil(() => server.Requests().Exists(r => r.Contains("loginname=")));
			string request = server.Requests().Find(r => r.Contains("loginname="));
			System.Collections.Specialized.NameValueCollection query = System.Web.HttpUtility.ParseQueryString(request.Substring(request.IndexOf('?')));
			Assert.Equal("advent", query["loginname"]);
			Assert.Equal("Dec+2017", query["password"]);
		}
	}

	/// <summary>
	/// Job 37: the walking quiz: the first-person camera, made current, walks its character forward on the W key into a
	/// question zone; the zone's trigger hands it to the logic, which stops the walk, freezes the camera and answers.
	/// </summary>
	[Fact]
	public void WalkingIntoAQuizZoneStopsTheWalkAndAsksItsQuestion()
	{
		GameScene.Start();
		Vector3 origin = new Vector3(100f, 0f, 0f);
		GameObject floor = GameScene.Cube("floor", origin + Vector3.down * 0.5f);
		floor.transform.localScale = new Vector3(40f, 1f, 40f);

		GameObject character = GameScene.Inactive("Character", origin + Vector3.up * 1.01f);
		CharacterController controller = character.AddComponent<CharacterController>();
		GameObject cameraObject = GameScene.Inactive("Camera First Person", origin + Vector3.up * 1.8f, character.transform);
		cameraObject.SetActive(true);
		cameraObject.AddComponent<Camera>();
		kCameraFirstPerson walker = cameraObject.AddComponent<kCameraFirstPerson>();
		walker.controller = controller;

		GameObject zone = GameScene.Cube("zone", origin + new Vector3(0f, 1f, 6f));
		zone.transform.localScale = new Vector3(4f, 2f, 2f);
		WalkQuizZoneHandler zoneHandler = zone.AddComponent<WalkQuizZoneHandler>();
		zoneHandler.triggering = true;
		GameObject icon = GameScene.Cube("icon", origin + new Vector3(0f, 2f, 6f));
		WalkQuizIconHandler iconHandler = icon.AddComponent<WalkQuizIconHandler>();
		GameObject quizObject = GameScene.Inactive("quizWalk", Vector3.zero);
		LogicQuizWalk quiz = quizObject.AddComponent<LogicQuizWalk>();
		quiz.mainCamera = walker;
		WalkQuizGameItem item = new WalkQuizGameItem();
		item.icon = iconHandler;
		item.zone = zoneHandler;
		quiz.gameItems = new WalkQuizGameItem[] { item };
		character.SetActive(true);
		quizObject.SetActive(true);
		Assert.True(zone.GetComponent<Collider>().isTrigger);
		LogicControl control = GameScene.Control("0", quiz);

		k.cameraManager.cameraIndex = k.cameraManager.AttachCamera(walker);
		GameScene.FramesUntil(() => k.cameraManager.GetCurrentCamera() == walker && !k.cameraManager.IsFading() && !k.cameraManager.IsFlying());
		Assert.Same(walker, k.cameraManager.GetCurrentCamera());
		control.DoStartLogicByIndex(0);
		GameScene.Frames(2);
		Assert.Equal(LogicQuizWalk.QuizWalkState.Walking, quiz.quizWalkState);
		Assert.False(walker.freezed);

		Input.QueueKey(KeyCode.W, true);
		GameScene.FramesUntil(() => quiz.quizWalkState != LogicQuizWalk.QuizWalkState.Walking || character.transform.position.z > origin.z + 10f);
		Input.QueueKey(KeyCode.W, false);
		Assert.Equal(LogicQuizWalk.QuizWalkState.Answering, quiz.quizWalkState);
		Assert.InRange(character.transform.position.z, origin.z + 3f, origin.z + 5.5f);
		Assert.False(zoneHandler.triggering);
		GameScene.Frames(2);
		Assert.True(walker.freezed);
	}

	/// <summary>
	/// The chess board's move rules (job 34): squares linked per side to move, pawns' single and double steps and
	/// diagonal captures, knights' jumps over pieces, sliding pieces stopped by any piece and capturing the first enemy.
	/// </summary>
	[Fact]
	public void ChessPiecesGetTheirLegalSquaresFromTheBoard()
	{
		GameObject chess = GameScene.Inactive("chess", Vector3.zero);
		GameObject board = new GameObject("board");
		board.transform.parent = chess.transform;
		LogicChessPositionManager positionManager = board.AddComponent<LogicChessPositionManager>();
		Dictionary<string, LogicChessPosition> squares = new Dictionary<string, LogicChessPosition>();
		foreach (char file in "abcdefgh")
		{
			for (int rank = 1; rank <= 8; rank++)
			{
				string name = file + rank.ToString();
				squares[name] = GameScene.Cube(name, new Vector3(file - 'a', 0f, rank - 1), board.transform).AddComponent<LogicChessPosition>();
			}
		}
		GameObject set = new GameObject("pieces");
		set.transform.parent = chess.transform;
		LogicChessPieceManager pieceManager = set.AddComponent<LogicChessPieceManager>();
		List<LogicChessPiece> pieces = new List<LogicChessPiece>();
		Func<string, LogicChessPieceColor, LogicChessPieceType, LogicChessPiece> put = (square, color, type) =>
		{
			LogicChessPiece piece = GameScene.Cube(color + " " + type + " " + square, squares[square].transform.position, set.transform).AddComponent<LogicChessPiece>();
			piece.color = color;
			piece.type = type;
			piece.position = squares[square];
			pieces.Add(piece);
			return piece;
		};
		LogicChessPiece rook = put("a1", LogicChessPieceColor.White, LogicChessPieceType.Rook);
		LogicChessPiece knight = put("b1", LogicChessPieceColor.White, LogicChessPieceType.Knight);
		put("a2", LogicChessPieceColor.White, LogicChessPieceType.Pawn);
		put("d2", LogicChessPieceColor.White, LogicChessPieceType.Pawn);
		LogicChessPiece pawn = put("e2", LogicChessPieceColor.White, LogicChessPieceType.Pawn);
		LogicChessPiece bishop = put("f1", LogicChessPieceColor.White, LogicChessPieceType.Bishop);
		put("d3", LogicChessPieceColor.Black, LogicChessPieceType.Pawn);
		LogicChessPiece blackRook = put("h8", LogicChessPieceColor.Black, LogicChessPieceType.Rook);
		put("h5", LogicChessPieceColor.White, LogicChessPieceType.Pawn);
		pieceManager.pieces = pieces.ToArray();
		chess.SetActive(true);
		positionManager.GetPositions();
		Assert.Equal(64, positionManager.positions.Length);
		positionManager.UpdateBoard(LogicChessPieceColor.White);

		Func<LogicChessPosition[], string> names = list => string.Join(",", Array.ConvertAll(list, p => p.name));
		Assert.Equal("e3,e4", names(pawn.stepPositions));
		Assert.Equal("d3,f3", names(pawn.hitPositions));
		Assert.Equal("a3,c3", names(knight.stepPositions));
		Assert.Equal("", names(rook.stepPositions));
		Assert.Equal("g2,h3", names(bishop.stepPositions));
		Assert.Equal("", names(bishop.hitPositions));

		// Black to move: its rook slides down the h file to the first piece, a white pawn it may take.
		positionManager.UpdateBoard(LogicChessPieceColor.Black);
		Assert.Equal("h7,h6,h5,g8,f8,e8,d8,c8,b8,a8", names(blackRook.stepPositions));
		Assert.Contains(squares["h5"], blackRook.hitPositions);

		// The pawn's double step leaves it a single step forward from its new square.
		positionManager.UpdateBoard(LogicChessPieceColor.White);
		pawn.SetPosition(squares["e4"]);
		squares["e2"].piece = null;
		positionManager.UpdateBoard(LogicChessPieceColor.White);
		Assert.Equal("e5", names(pawn.stepPositions));
		Assert.Same(squares["e4"], pawn.GetPawnDoubleStepPosition());
	}

	/// <summary>
	/// The colour test (job 34), started from its logic control, steps through its images by its own "<<" and ">>"
	/// buttons (drawn when the scene has no corner buttons), one step a click, wrapping at the ends.
	/// </summary>
	[Fact]
	public void ColorTestStepsThroughItsImagesByItsArrowButtons()
	{
		GameScene.Start();
		GameObject logicObject = GameScene.Inactive("colorTest", Vector3.zero);
		LogicColorTest test = logicObject.AddComponent<LogicColorTest>();
		test.data = new LogicColorTestData[] { new LogicColorTestData(), new LogicColorTestData(), new LogicColorTestData() };
		logicObject.SetActive(true);
		GameScene.Control("0", test).DoStartLogicByIndex(0);
		GameScene.Frames(2);
		foreach (string arrow in new string[] { ">>", "<<", "<<" })
		{
			Rect button = System.Linq.Enumerable.Last(GUIUtility.LastFrameControls, c => c.kind == "Button" && c.text == arrow).rect;
			Input.QueueMouseMove(new Vector2(button.center.x, Screen.height - button.center.y));
			Input.QueueMouseButton(0, true, 1);
			Input.QueueMouseButton(0, false, 2);
			// (separate clicks: two quick ones make a double click, whose release the engine stand-in loses)
			GameScene.Frames(20);
		}
		// 0, then 1, back to 0, and from the first image back to the last.
		Assert.Equal(2, test.testIndexPointer);
		Assert.Equal(test.testIndexes[2], test.testIndex);
	}

	/// <summary>
	/// The odd-one-out game (job 34): a click on an item that is not the odd one is not taken; a click on the odd one
	/// scores it, hides it and switches every item's collider off, so no second answer is taken, and the quiz window
	/// (found by the LogicControl) turns to the evaluation.
	/// </summary>
	[Fact]
	public void OddOneOutTakesOnlyTheOddItemAndThenNoMoreClicks()
	{
		GameScene.Start();
		GameObject apple = GameScene.Cube("apple", GameScene.Ahead(-2f));
		GameObject pear = GameScene.Cube("pear", GameScene.Ahead(0f));
		GameObject hammer = GameScene.Cube("hammer", GameScene.Ahead(2f));
		GameObject quizObject = GameScene.Inactive("kakukktojas", Vector3.zero);
		LogicKakukktojas quiz = quizObject.AddComponent<LogicKakukktojas>();
		quiz.kakukktojasok = new GameObject[] { hammer };
		WindowQuiz window = new GameObject("windowQuiz").AddComponent<WindowQuiz>();
		quizObject.SetActive(true);
		LogicControl control = GameScene.Control("0", quiz);
		control.DoStartLogicByIndex(0);
		Assert.True(hammer.activeSelf && hammer.GetComponent<Collider>().enabled);

		GameScene.ClickAt(apple.transform.position);
		GameScene.Frames(4);
		Assert.Equal(0f, control.scores.scoreRight);
		Assert.True(hammer.activeSelf);

		GameScene.ClickAt(hammer.transform.position);
		GameScene.Frames(4);
		Assert.Equal(1f, control.scores.scoreRight);
		Assert.False(hammer.activeSelf);
		Assert.False(hammer.GetComponent<Collider>().enabled);
		Assert.Equal(QuizButtonState.Evaluate, window.GetButtonState());

		// Entering again shows the odd item and makes it clickable.
		control.DoStartLogicByIndex(0);
		Assert.True(hammer.activeSelf && hammer.GetComponent<Collider>().enabled);
	}

	/// <summary>
	/// Job 34: the robot-arm Tower of Hanoi in manual mode, driven from its control panel: after the intro the arm
	/// carries the top disk of a legal move over; an illegal move (a larger disk onto a smaller one) is refused with a
	/// beep; all disks on the target rod end the game with the quiz window's evaluation.
	/// </summary>
	[Fact]
	public void RobotArmTowerOfHanoiMovesOnlyLegalDisksAndEndsWhenSolved()
	{
		GameScene.Start();
		WindowQuiz window = new GameObject("windowQuiz").AddComponent<WindowQuiz>();
		GameObject arm = GameScene.Inactive("Hanoi", new Vector3(0f, 0f, 50f));
		HanoiRobotArmHandler handler = arm.AddComponent<HanoiRobotArmHandler>();
		HanoiRobotArmHandlerRod[] rods = new HanoiRobotArmHandlerRod[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject rod = new GameObject("rod" + i);
			rod.transform.parent = arm.transform;
			rod.transform.localPosition = new Vector3(i * 3f - 3f, 0f, 0f);
			rods[i] = rod.AddComponent<HanoiRobotArmHandlerRod>();
			rods[i].rod = rod;
		}
		handler.rodFrom = rods[0];
		handler.rodTemp = rods[1];
		handler.rodTo = rods[2];
		handler.diskCount = 3;
		handler.diskPool = new HanoiRobotArmHandlerDisk[3];
		for (int i = 0; i < 3; i++)
		{
			handler.diskPool[i] = GameScene.Cube("disk" + (i + 1), arm.transform.position, arm.transform).AddComponent<HanoiRobotArmHandlerDisk>();
			handler.diskPool[i].size = i + 1;
		}
		handler.hand = new GameObject("hand").transform;
		handler.hand.parent = arm.transform;
		handler.grabberHead = new GameObject("grabberHead").transform;
		handler.grabberHead.parent = arm.transform;
		handler.solutions = new HanoiRobotArmHandlerStepQueueData[3];
		for (int n = 1; n <= 3; n++)
		{
			handler.solutions[n - 1] = new GameObject("solution" + n).AddComponent<HanoiRobotArmHandlerStepQueueData>();
			handler.solutions[n - 1].diskCount = n;
			handler.solutions[n - 1].stepQueue = new HanoiRobotArmHandlerStepData[(1 << n) - 1];
		}
		handler.windowQuiz = window;
		handler.handlerMode = HanoiRobotArmHandlerMode.Manual;
		handler.handlerState = HanoiRobotArmHandlerState.StandBy;

		GameObject panelObject = GameScene.Inactive("controlPanel", Vector3.zero);
		HanoiRobotArmControlPanelHandler panel = panelObject.AddComponent<HanoiRobotArmControlPanelHandler>();
		panel.handler = handler;
		panel.beepSound = panelObject.AddComponent<AudioSource>();
		panel.beepSound.clip = AudioClip.Create("beep", 44100, 1, 44100, false, false);
		int[,] pairs = { { 0, 1 }, { 0, 2 }, { 1, 0 }, { 1, 2 }, { 2, 0 }, { 2, 1 } };
		panel.functions = new HanoiRobotArmControlPanelHandlerFunctionStruct[6];
		for (int f = 0; f < 6; f++)
		{
			HanoiRobotArmControlPanelHandlerFunctionStruct function = new HanoiRobotArmControlPanelHandlerFunctionStruct();
			function.button = GameScene.Cube("button" + pairs[f, 0] + pairs[f, 1], Vector3.zero, panelObject.transform).GetComponent<Renderer>();
			function.rodFrom = rods[pairs[f, 0]];
			function.rodTo = rods[pairs[f, 1]];
			panel.functions[f] = function;
		}
		arm.SetActive(true);
		panelObject.SetActive(true);
		GameScene.Frames(1);
		handler.SetState(HanoiRobotArmHandlerState.In);
		GameScene.Frames(60);
		Assert.Equal(new HanoiRobotArmHandlerDisk[] { handler.diskPool[2], handler.diskPool[1], handler.diskPool[0] }, rods[0].disks);
		Assert.Equal(1f, handler.animationControl.GetArmReady());

		Action<int, int> push = (from, to) =>
		{
			for (int f = 0; f < 6; f++)
			{
				if (pairs[f, 0] == from && pairs[f, 1] == to)
				{
					panelObject.SendMessage("ButtonPush", new object[] { panel.functions[f].button.gameObject });
				}
			}
			// The move starts a quarter second after the push; the arm's step takes stepLength seconds.
			GameScene.Frames(20);
			for (int frame = 0; frame < 500 && (IsMoving(handler) || handler.DiskAttached()); frame++)
			{
				GameScene.Frames(1);
			}
		};

		push(0, 2);
		Assert.Equal(new HanoiRobotArmHandlerDisk[] { handler.diskPool[0] }, rods[2].disks);
		Assert.Equal(2, rods[0].disks.Length);
		Assert.Same(rods[2].gameObject.transform, handler.diskPool[0].transform.parent);

		// The middle disk may not go onto the smallest one: a beep, nothing moves.
		push(0, 2);
		Assert.True(panel.beepSound.isPlaying);
		Assert.Single(rods[2].disks);
		Assert.Equal(1, handler.stepCount);

		push(0, 1);
		push(2, 1);
		push(0, 2);
		push(1, 0);
		push(1, 2);
		push(0, 2);
		Assert.Equal(new HanoiRobotArmHandlerDisk[] { handler.diskPool[2], handler.diskPool[1], handler.diskPool[0] }, rods[2].disks);
		Assert.Equal(7, handler.stepCount);
		GameScene.Frames(300);
		Assert.Equal(QuizButtonState.Evaluate, window.GetButtonState());
	}

	private static bool IsMoving(HanoiRobotArmHandler handler)
	{
		object step = typeof(HanoiRobotArmHandler).GetField("currentStepData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(handler);
		return step != null && ((HanoiRobotArmHandlerStepData)step).active;
	}
}
