using UnityEngine;
using Xunit;

[Collection("Engine")]
public class PuzzleTests
{
	private const string DragXml =
		"<drag cim=\"Bones\" feladat=\"Put the bone in its place. \">" +
		"<item nolang_csontid=\"a\" csontnev=\"A bone\" feladat=\"Where is A?\"/>" +
		"<item nolang_csontid=\"b\" csontnev=\"B bone\"/>" +
		"</drag>";

	/// <summary>
	/// An item as the drag-and-drop hierarchy builds it: a root placed where the part belongs, holding the
	/// click collider with its DragAndDropClick (named id + "_c") and the mesh.
	/// </summary>
	private static DragAndDropClick Item(GameObject parent, string id, Vector3 place)
	{
		GameObject root = new GameObject(id + "_p");
		root.transform.SetParent(parent.transform);
		root.transform.position = place;
		GameObject mesh = LogicScene.Box(id + "_m", place);
		mesh.GetComponent<Collider>().enabled = false;
		mesh.transform.SetParent(root.transform);
		GameObject click = new GameObject(id + "_c");
		click.transform.SetParent(root.transform);
		click.transform.position = place;
		click.AddComponent<BoxCollider>();
		DragAndDropClick item = click.AddComponent<DragAndDropClick>();
		item.meshObject = mesh;
		return item;
	}

	[Fact]
	public void DragAndDropAcceptsAPartDroppedOnItsPlace()
	{
		LogicScene scene = new LogicScene(DragXml);
		GameObject parts = scene.Child("parts");
		DragAndDropHierarchy hierarchy = parts.AddComponent<DragAndDropHierarchy>();
		hierarchy.clickObjects = new DragAndDropClick[] { Item(parts, "a", new Vector3(-1.5f, 1.5f, 0)), Item(parts, "b", new Vector3(1.5f, 1.5f, 0)) };
		GameObject windowObject = scene.Child("windowDragAndDrop");
		WindowDragAndDrop window = windowObject.AddComponent<WindowDragAndDrop>();
		GameObject logicObject = scene.Child("dragAndDrop");
		LogicDragAndDrop logic = logicObject.AddComponent<LogicDragAndDrop>();
		logic.windowQuiz = window;
		logic.settings.hitPlane = new GameObject("hitPlane");
		logic.settings.hitPlane.layer = 9;
		// The content's camera sees its hit plane's layer (the logic casts its rays with the camera's culling mask).
		scene.camera.GetComponent<Camera>().cullingMask |= 1 << 9;
		logic.settings.hitPlane.AddComponent<BoxCollider>().size = new Vector3(100, 0.01f, 100);
		GameObject bound = new GameObject("bound");
		bound.transform.position = new Vector3(0, -2.5f, 0);
		bound.transform.localScale = new Vector3(6, 2, 1);
		logic.settings.bounds = new DragAndDropBounds[] { bound.AddComponent<DragAndDropBounds>() };
		LogicControl control = scene.AddControl("0,0", logic);
		scene.Load();

		// Starting puts the parts out of place, into the bound below.
		control.DoStartQueue();
		LogicScene.Frames(5);
		DragAndDropClick a = hierarchy.clickObjects[0];
		Assert.Equal(new Vector3(-1.5f, 1.5f, 0), a.GetOriginalPosition());
		Vector3 start = a.transform.parent.position;
		Assert.True(start.y < -1);
		Assert.Equal("Put the bone in its place. ", window.GetRawQuestion());

		// Dragging a part elsewhere counts nothing; dragging it onto its place is right.
		scene.DragTo(start, new Vector3(2, -0.5f, 0), 30);
		Assert.Equal(0f, control.scores.scoreRight);
		Assert.Equal("Put the bone in its place. Where is A?", window.GetRawQuestion());
		scene.DragTo(a.transform.parent.position, a.GetOriginalPosition(), 40);
		Assert.Equal(1f, control.scores.scoreRight);
		Assert.Equal(DragAndDropClickPositionState.Correct, a.GetPositionState());
		Assert.Equal(a.GetOriginalPosition(), a.transform.parent.position);
		Assert.Empty(scene.Errors());
	}

	private const string TangramXml = "<tangram kerdes=\"Build the shape\"></tangram>";

	/// <summary>
	/// The tangram table as a scene holds it: a TangramStageEditor with nine cells in a 3x3 grid, each with its
	/// five click colliders (square and the four triangles), the piece prefabs they copy, and a render camera
	/// with its texture for the example shot.
	/// </summary>
	private static TangramStageEditor BuildTable(LogicScene scene, LogicTangram logic)
	{
		GameObject editorObject = scene.Child("tangramStageEditor");
		TangramStageEditor editor = editorObject.AddComponent<TangramStageEditor>();
		GameObject level = new GameObject("level");
		editor.instancesParent = new GameObject("instances");
		GameObject renderCamera = new GameObject("renderCameraQuad");
		renderCamera.transform.SetParent(new GameObject("renderCameraQuadParent").transform);
		editor.renderCameraQuad = renderCamera.AddComponent<Camera>();
		editor.renderCameraQuad.targetTexture = new RenderTexture(64, 64, 24);
		editor.sendObjects = new GameObject[] { logic.gameObject };
		TangramPrimitives primitives = new TangramPrimitives();
		primitives.rectangle = Piece("rectangle");
		primitives.triangle = Piece("triangle");
		primitives.ghostRectangle = Piece("ghostRectangle");
		primitives.ghostTriangle = Piece("ghostTriangle");
		editor.cells = new TangramCellManager[9];
		for (int i = 0; i < 9; i++)
		{
			GameObject cellObject = new GameObject("cell" + i);
			cellObject.transform.SetParent(editorObject.transform);
			cellObject.transform.position = CellCenter(i);
			TangramCellManager cell = cellObject.AddComponent<TangramCellManager>();
			cell.level = level.transform;
			cell.primitives = primitives;
			cell.colliders = new TangramColliders();
			cell.colliders.rectangle = ClickCollider(cellObject, 5);
			cell.colliders.triangle0 = ClickCollider(cellObject, 1);
			cell.colliders.triangle90 = ClickCollider(cellObject, 2);
			cell.colliders.triangle180 = ClickCollider(cellObject, 3);
			cell.colliders.triangle270 = ClickCollider(cellObject, 4);
			editor.cells[i] = cell;
		}
		return editor;
	}

	private static GameObject Piece(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	private static Vector3 CellCenter(int cell)
	{
		return new Vector3((cell % 3 - 1) * 2.5f, (1 - cell / 3) * 2.5f, 0);
	}

	/// <summary>Where the click collider of a piece number (5 square, 1-4 the triangles) sits in a cell.</summary>
	private static Vector3 PiecePlace(int cell, int number)
	{
		Vector3[] offsets = { Vector3.zero, new Vector3(-0.8f, 0, 0), new Vector3(0.8f, 0, 0), new Vector3(0, 0.8f, 0), new Vector3(0, -0.8f, 0), Vector3.zero };
		return CellCenter(cell) + offsets[number];
	}

	private static Collider ClickCollider(GameObject cell, int number)
	{
		GameObject go = new GameObject("click" + number);
		go.transform.SetParent(cell.transform);
		go.transform.position = PiecePlace(0, number) - CellCenter(0) + cell.transform.position;
		BoxCollider collider = go.AddComponent<BoxCollider>();
		collider.size = new Vector3(0.4f, 0.4f, 0.4f);
		return collider;
	}

	/// <summary>Clicks each cell's piece of a combination, as a player builds it.</summary>
	private static void Build(LogicScene scene, string combination)
	{
		for (int i = 0; i < combination.Length; i++)
		{
			int number = combination[i] - '0';
			if (number > 0)
			{
				scene.ClickAt(PiecePlace(i, number));
			}
		}
	}

	[Fact]
	public void TangramChecksTheBuiltShapeAgainstTheTarget()
	{
		LogicScene scene = new LogicScene(TangramXml);
		GameObject windowObject = scene.Child("windowTangram");
		WindowTangram window = windowObject.AddComponent<WindowTangram>();
		GameObject logicObject = scene.Child("tangram");
		LogicTangram logic = logicObject.AddComponent<LogicTangram>();
		logic.windowQuiz = window;
		TangramStageEditor editor = BuildTable(scene, logic);
		LogicControl control = scene.AddControl("0", logic);
		scene.Load();

		// The template event starts the logic: a target is drawn, shot as the window's example, the table cleared.
		control.DoStartLogicByIndex(0);
		LogicScene.Frames(60);
		string target = logic.combinationData[logic.combinationData.Length - 1].name;
		Assert.Matches("^[0-5]{9}$", target);
		Assert.NotNull(window.image);
		Assert.Equal("000000000", CurrentTable(editor));

		// Building the target's mirror image counts as right (after a second).
		string built = logic.QuadMirror(target);
		Build(scene, built);
		Assert.Equal(built, editor.GetCurrentCombination());
		LogicScene.Frames(60);
		Assert.Equal(1f, control.scores.scoreRight);
		Assert.Empty(scene.Errors());
	}

	private static string CurrentTable(TangramStageEditor editor)
	{
		editor.UpdateCurrentCombination();
		return editor.GetCurrentCombination();
	}

	[Fact]
	public void TangramShapeRules()
	{
		LogicTangram logic = new GameObject("tangram").AddComponent<LogicTangram>();
		// Double: a target with an empty first third matches a build whose first six cells are its last six.
		logic.gameType = LogicTangramType.Double;
		logic.AddCombinationData("000123450");
		Assert.True(logic.CombinationIsValid("123450999"));
		Assert.False(logic.CombinationIsValid("123451999"));
		// A target with no empty third matches its double mirror: the outer columns swap and triangles 1-4, 2-3 flip.
		logic.AddCombinationData("345000123");
		Assert.True(logic.CombinationIsValid("432000215"));
		Assert.False(logic.CombinationIsValid("432000251"));
		Object.DestroyImmediate(logic.gameObject);
	}

	/// <summary>
	/// Job 33: the blueprint game, entered from its logic control, shows its level window; a level's button starts the
	/// game at that level, with a shape of that level.
	/// </summary>
	[Fact]
	public void BlueprintLevelButtonStartsTheGameAtThatLevel()
	{
		LogicScene scene = new LogicScene("<levels cim=\"Levels\" szint1=\"Easy\" szint2=\"Medium\" szint3=\"Hard\"/>");
		BlueprintLogic logic = scene.Child("blueprint").AddComponent<BlueprintLogic>();
		logic.gameObject.AddComponent<MatchBackgroundColorBlueprint>();
		logic.item = LogicScene.Box("item", Vector3.zero);
		logic.item.GetComponent<Collider>().enabled = false;
		logic.item.transform.SetParent(scene.Child("pivot").transform);
		logic.item.AddComponent<MeshFilter>();
		logic.demoRotationVectors = new Vector3[] { Vector3.up };
		logic.meshes = new BlueprintMeshClass[] { new BlueprintMeshClass { mesh = new Mesh { name = "easy" } }, new BlueprintMeshClass { mesh = new Mesh { name = "medium" }, difficulty = 1 } };
		logic.aimTarget = LogicScene.Box("aimTarget", new Vector3(0, 10, 0));
		logic.aimTargetUpward = LogicScene.Box("aimTargetUpward", new Vector3(0, 0, 10));
		scene.Child("windowSzint").AddComponent<WindowDifficulty>().logic = logic;
		scene.AddControl("0", logic);
		scene.Load();
		scene.control.DoStartLogicByIndex(0);
		LogicScene.Frames(3);
		Rect medium = System.Linq.Enumerable.Last(GUIUtility.LastFrameControls, c => c.kind == "Button" && c.text == "Medium").rect;
		Input.QueueMouseMove(new Vector2(medium.center.x, Screen.height - medium.center.y));
		Input.QueueMouseButton(0, true, 1);
		Input.QueueMouseButton(0, false, 2);
		LogicScene.Frames(5);
		Assert.Equal(1, logic.difficulty);
		Assert.True(logic.gameIsOn);
		Assert.StartsWith("medium", logic.item.GetComponent<MeshFilter>().sharedMesh.name);

		// Both axes on their targets start the solved countdown; turning the forward axis away cancels it.
		logic.item.transform.rotation = Quaternion.identity;
		LogicScene.Frames(2);
		Assert.True(logic.countDownStarted);
		logic.item.transform.rotation = Quaternion.Euler(0, 90, 0);
		LogicScene.Frames(40);
		Assert.True(logic.gameIsOn);
		Assert.False(logic.countDownStarted);
	}

	/// <summary>A pan of the scale: a flat collider that the drop's downward ray finds.</summary>
	private static ScalePositionHandler Pan(LogicScene scene, string name, Vector3 place)
	{
		GameObject pan = scene.Child(name);
		pan.transform.position = place;
		pan.AddComponent<BoxCollider>().size = new Vector3(1.5f, 0.1f, 0.5f);
		return pan.AddComponent<ScalePositionHandler>();
	}

	[Fact]
	public void ScaleWeighsEqualPansAndRatesTheOddWeightDroppedAsAnswer()
	{
		LogicScene scene = new LogicScene("<scale cim=\"Scale\"><texts restart=\"Again\" measure1=\"Weighed \" measure2=\" times\" flawless=\"Flawless\" wrong=\"Wrong\" good=\"Good\" lucky=\"Lucky\"/><item nolang_feladat_id=\"HeavyOnly\" feladat=\"Find the heavy one\"/></scale>");
		Transform cam = scene.camera.transform;
		Vector3 right = Vector3.Cross(Vector3.up, cam.forward).normalized;
		Vector3 ahead = Vector3.Cross(right, Vector3.up);
		Vector3 centre = cam.position + ahead * 10f;
		LogicScale logic = scene.Child("scale").AddComponent<LogicScale>();
		logic.windowQuiz = scene.Child("windowQuizScale").AddComponent<WindowQuizScale>();
		logic.windowQuiz.Reset();
		logic.windowEvaluate = scene.Child("windowEvaluateScale").AddComponent<WindowEvaluateScale>();
		logic.windowEvaluate.xmlChildIndex = 0;
		// The upright plane the dragged weight follows, on a layer of its own.
		logic.hitplane = scene.Child("hitplane");
		logic.hitplane.layer = 9;
		logic.hitplane.transform.position = centre;
		logic.hitplane.transform.rotation = Quaternion.LookRotation(ahead);
		logic.hitplane.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 0.01f);
		logic.placingPositionLeft = Pan(scene, "left", centre - right * 3f);
		logic.placingPositionRight = Pan(scene, "right", centre + right * 3f);
		logic.placingPositionDone = Pan(scene, "done", centre + Vector3.up * 2.5f);
		GameObject start = LogicScene.Box("measure", centre - Vector3.up * 4f);
		start.transform.SetParent(logic.transform);
		logic.scaleStartClicks = new Collider[] { start.GetComponent<Collider>() };
		logic.scaleAnim = scene.Child("beam").AddComponent<Animation>();
		logic.stanchionAnim = scene.Child("stanchion").AddComponent<Animation>();
		logic.scaleMoveCenter = new AnimationClip();
		logic.scaleMoveLeft = new AnimationClip();
		logic.scaleMoveRight = new AnimationClip();
		logic.stanchionAnimClip = new AnimationClip();
		logic.stanchionAnimReset = new AnimationClip();
		for (int i = 0; i < 3; i++)
		{
			GameObject weight = LogicScene.Box("weight" + i, centre + right * (i - 1) * 2f - Vector3.up * 2f);
			weight.transform.SetParent(logic.transform);
			weight.AddComponent<ScaleWeightHandler>();
		}
		LogicControl control = scene.AddControl("0", logic);
		scene.Load();
		control.DoStartQueue();
		LogicScene.Frames(60);
		Assert.Equal("Find the heavy one", logic.windowQuiz.GetRawQuestion());
		ScaleWeightHandler heavy = System.Array.Find(logic.weights, w => w.weightType == LogicScaleWeightType.Heavy);
		ScaleWeightHandler normal = System.Array.Find(logic.weights, w => w.weightType == LogicScaleWeightType.Normal);
		Vector3 over = Vector3.up * 0.6f;

		// One weight dragged onto the left pan only: the pans differ in count, so the measure click counts nothing.
		scene.DragTo(normal.transform.position, logic.placingPositionLeft.transform.position + over, 30);
		LogicScene.Frames(30);
		Assert.Equal(new[] { normal }, logic.placingPositionLeft.placedWeights);
		scene.ClickAt(start.transform.position);
		Assert.False(logic.canMeasure);
		Assert.Equal(0, control.scores.current);

		// The heavy one on the right: one weighing is counted and the beam tips right.
		scene.DragTo(heavy.transform.position, logic.placingPositionRight.transform.position + over, 30);
		LogicScene.Frames(30);
		Assert.True(logic.canMeasure);
		scene.ClickAt(start.transform.position);
		LogicScene.Frames(20);
		Assert.Equal(1, control.scores.current);
		Assert.Same(logic.scaleMoveRight, logic.scaleAnim.clip);

		// Dropping the heavy weight on the answer pan after one weighing (fewer than three) rates as lucky.
		scene.DragTo(heavy.transform.position, logic.placingPositionDone.transform.position + over, 30);
		Assert.Equal(LogicScaleGameResult.Lucky, ((WindowEvaluateScale)logic.windowEvaluate).result);
		Assert.Empty(scene.Errors());
	}
}
