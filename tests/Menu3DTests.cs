using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The 3D menu: its data parsed from the menu CSVs, the search over it, and the start of a scene.</summary>
[Collection("Engine")]
public class Menu3DTests
{
	/// <summary>
	/// A source of the menu as the start's data holds it (Player/data/menu3d: semicolon CSV, quoted cells; the export
	/// ends each title row with one more cell).
	/// </summary>
	private static TextAsset Source(string file)
	{
		return Player.FirstScene.Text(Player.Program.DataFolder(), "menu3d/" + file);
	}

	internal static RenderPlayerMenuDataManager BuildMenuData()
	{
		EngineLoop.Reset();
		new GameObject("Data").AddComponent<kData>();
		return BuildMenuDataInScene();
	}

	internal static RenderPlayerMenuDataManager BuildMenuDataInScene(RenderPlayerMenuCategorySourceStruct category = null)
	{
		GameObject go = new GameObject("3dmenuData");
		RenderPlayerMenuDataManager manager = go.AddComponent<RenderPlayerMenuDataManager>();
		manager.source.titleExport = new RenderPlayerMenuTitleSourceStruct { sourceCsv = Source("title.csv") };
		manager.source.languageState = new RenderPlayerMenuLanguageSourceStruct { sourceCsv = Source("languages.csv") };
		manager.source.m3dData = new RenderPlayerMenuM3dSourceStruct { sourceCsv = Source("m3d.csv") };
		manager.source.keywordExport = new RenderPlayerMenuKeywordSourceStruct { sourceCsv = Source("keywords.csv") };
		manager.source.category = category ?? new RenderPlayerMenuCategorySourceStruct { sourceCsv = Source("categories.csv") };
		EngineLoop.RunFrame();
		manager.generate = true;
		EngineLoop.RunFrame();
		return manager;
	}

	[Fact]
	public void MenuDataIsParsedFromTheCsvSources()
	{
		RenderPlayerMenuDataManager manager = BuildMenuData();

		Assert.Equal(new[] { "p1", "p2", "p3" }, System.Array.ConvertAll(manager.projects, p => p.id));
		Assert.Equal(new[] { "nat", "hist" }, System.Array.ConvertAll(manager.mainCategories, c => c.id));
		RenderPlayerMenuProjectData p2 = manager.GetProject("p2");
		Assert.Equal("water", p2.subCategory.id);
		Assert.Equal("nat", p2.mainCategory.id);
		Assert.Equal(3f, p2.priority);
		Assert.Equal("Rivers (water)", p2.GetTitleText("en", true));
		Assert.Equal("Folyók", p2.GetTitleText("hu", true));
		Assert.Equal("rain, cloud", manager.GetProject("p1").GetKeywordText("en", true));
		Assert.Equal(new[] { "quiz" }, p2.icons);
		Assert.Equal(new[] { "video", "quiz" }, manager.GetProject("p3").icons);
		Assert.Equal(new[] { "hu" }, p2.languages);
		Assert.Equal(new[] { "hu", "en" }, manager.GetProject("p1").languages);
		Assert.Equal(new[] { "Termeszetismeret", "Foldrajz", "Okor" }, System.Array.ConvertAll(manager.syntheticCategories, c => c.id));
		Assert.Equal(new[] { "p1", "p2" }, System.Array.ConvertAll(manager.syntheticCategories[0].projects, p => p.id));
	}

	/// <summary>
	/// Group ids that are aliases of one group (tortenelem_okor, muveszetek_okor: okor), the same alias on two rows,
	/// make one group of that type holding the projects of every row, and its titles are read from the group title CSV.
	/// </summary>
	[Fact]
	public void AliasedGroupIdsMakeOneGroupWithTheTitlesOfItsCsv()
	{
		EngineLoop.Reset();
		new GameObject("Data").AddComponent<kData>();
		RenderPlayerMenuDataManager manager = BuildMenuDataInScene(new RenderPlayerMenuCategorySourceStruct
		{
			sourceCsv = new TextAsset("p1;tortenelem_okor\np3;tortenelem_okor\np2;muveszetek_okor\n"),
			titleCsv = new TextAsset("\"id\";\"title(hu)\";\"title(en)\"\nokor;Ókor;Antiquity\n")
		});

		Assert.Equal(new[] { "Okor" }, System.Array.ConvertAll(manager.syntheticCategories, c => c.id));
		RenderPlayerMenuSyntheticCategoryData okor = manager.syntheticCategories[0];
		Assert.Equal(RenderPlayerMenuSyntheticCategoryType.Okor, okor.type);
		Assert.Equal(new[] { "p1", "p3", "p2" }, Ids(okor.projects));
		Assert.Equal("Antiquity", okor.GetTitle("en"));
		Assert.Equal("Ókor", okor.GetTitle("hu"));
	}

	/// <summary>The menu data (the test data when none is given) with the search index built and serialized for English, as the authoring flags do.</summary>
	internal static RenderPlayerMenuSearch BuildSearch(RenderPlayerMenuDataManager manager = null)
	{
		manager = manager ?? BuildMenuData();
		RenderPlayerMenuSearch search = manager.search;
		search.UpdateLanguageData();
		EngineLoop.RunFrame();
		RenderPlayerMenuSearchData english = search.GetSearchData("en");
		english.createSearchData = true;
		english.serialize = true;
		search.languageId = "en";
		EngineLoop.RunFrame();
		return search;
	}

	private static string[] Ids(RenderPlayerMenuProjectData[] projects)
	{
		return System.Array.ConvertAll(projects, p => p.id);
	}

	[Fact]
	public void TypingAKeywordSearchesTitlesThenKeywordsByPriority()
	{
		RenderPlayerMenuSearch search = BuildSearch();

		search.keyword = "Water";
		EngineLoop.RunFrame();
		// Both titles hold the word; the higher priority comes first.
		Assert.Equal(new[] { "p2", "p1" }, Ids(search.searchResults));

		// A prefix matches, title hits come before keyword hits, and a project is listed once.
		search.keyword = "r";
		EngineLoop.RunFrame();
		Assert.Equal(new[] { "p2", "p3", "p1" }, Ids(search.searchResults));

		// Words are joined as a union.
		search.keyword = "cloud ancient";
		EngineLoop.RunFrame();
		Assert.Equal(new[] { "p3", "p1" }, Ids(search.searchResults));

		search.excludedProjectIds = new[] { "p2" };
		search.Search("water");
		Assert.Equal(new[] { "p1" }, Ids(search.searchResults));

		search.keyword = string.Empty;
		EngineLoop.RunFrame();
		Assert.Empty(search.searchResults);
	}

	/// <summary>
	/// The editor's button that rebuilds the search index tables: each container's table indexes its own words, so a
	/// group title word (a category word) then added to the main container, which holds no words, is added there.
	/// </summary>
	[Fact]
	public void TheRebuiltSearchTablesIndexEachContainerFromItsOwnWords()
	{
		EngineLoop.Reset();
		new GameObject("Data").AddComponent<kData>();
		RenderPlayerMenuDataManager manager = BuildMenuDataInScene(new RenderPlayerMenuCategorySourceStruct
		{
			sourceCsv = Source("categories.csv"),
			titleCsv = new TextAsset("\"id\";\"title(hu)\";\"title(en)\"\nokor;Ókor;Antiquity\n")
		});
		// The group a project is shown under, as the logo manager picks it: its title's words are the category words.
		manager.GetProject("p3").mainSyntheticCategory = System.Array.Find(manager.syntheticCategories, c => c.id == "Okor");
		RenderPlayerMenuSearchData english = BuildSearch(manager).GetSearchData("en");
		english.initSearchTable = true;
		EngineLoop.RunFrame();

		english.AddSearchData("antiquity", manager.GetProject("p1"));
		Assert.Equal(new[] { "p1", "p3" }, Ids(english.FindProject("antiquity")));
	}

	/// <summary>The editor's buttons: the search data deleted, then read back from its serialized form.</summary>
	[Fact]
	public void DeletedSearchDataIsReadBackFromItsSerializedForm()
	{
		RenderPlayerMenuSearch search = BuildSearch();
		RenderPlayerMenuSearchData english = search.GetSearchData("en");
		english.deleteSearchData = true;
		english.deserialize = true;
		EngineLoop.RunFrame();
		Assert.Equal(new[] { "p1", "p2" }, Ids(english.FindProject("water")));
	}

	private static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		return go;
	}

	/// <summary>A tile's image plane: a quad renderer with a collider.</summary>
	private static MeshRenderer Plane(GameObject tile, string name)
	{
		GameObject plane = Child(tile, name);
		MeshRenderer renderer = plane.AddComponent<MeshRenderer>();
		renderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
		plane.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.1f);
		return renderer;
	}

	/// <summary>
	/// The start, then the 3D menu's content as its scene holds it: the menu data, the manager with its tile prototypes,
	/// one wall of two rows on a closed rail around the menu camera, and the image scene that flies forward.
	/// </summary>
	/// <summary>The menu's image directory (relative: under the data source's address).</summary>
	private static string imageDirectory = "images_high";

	internal static Menu3DManager BuildWall()
	{
		TextTests.Start();
		RenderPlayerMenuDataManager menuData = BuildMenuDataInScene();
		// Generate also loads each project's image from the editor's asset folder, which this checkout lacks; here the
		// scene's projects hold no image and wait for theirs (priority 0).
		for (int i = 0; i < 600 && System.Array.Exists(menuData.projects, p => p.imageState == RenderPlayerMenuProjectDataImageState.Downloading); i++)
		{
			EngineLoop.RunFrame();
		}
		foreach (RenderPlayerMenuProjectData p in menuData.projects)
		{
			p.imageState = RenderPlayerMenuProjectDataImageState.None;
			p.imageLoadingPriority = 0;
		}

		EngineLoop.Suspend();
		GameObject root = Child(null, "3dmenu");
		GameObject prototypes = Child(root, "prototypes");
		prototypes.SetActive(false);
		Menu3DImagePreview preview = Child(prototypes, "preview").AddComponent<Menu3DImagePreview>();
		preview.imagePlane = Plane(preview.gameObject, "imagePlane");
		preview.hitPlane = preview.imagePlane.GetComponent<Collider>();

		Menu3DManager manager = Child(root, "manager").AddComponent<Menu3DManager>();
		manager.renderPlayerMenuDataManager = menuData;
		manager.data.settings.imagePreviewPrototype = preview;
		manager.data.settings.missingImage = new Texture2D(2, 2);
		manager.data.settings.sceneImageDir = imageDirectory;

		Menu3DImage imageScene = Child(root, "imageScene").AddComponent<Menu3DImage>();
		imageScene.imagePlane = Plane(imageScene.gameObject, "imagePlane");
		imageScene.startButton = Child(imageScene.gameObject, "startButton");
		imageScene.startButton.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.1f);
		imageScene.startButton.transform.localPosition = new Vector3(0.2f, -0.1f, -0.05f);
		imageScene.manager = manager;
		GameObject title = Child(imageScene.gameObject, "title");
		title.transform.localPosition = new Vector3(0f, 0.45f, 0f);
		title.AddComponent<MeshRenderer>();
		title.AddComponent<TextMesh>();
		imageScene.text3D = title.AddComponent<kText3D>();
		manager.data.settings.imageScenePrototype = imageScene;

		// The rail: a closed curve of eight points around the camera, 10 units away.
		GameObject wallObject = Child(root, "main");
		Menu3DWall wall = wallObject.AddComponent<Menu3DWall>();
		PathCurve curve = Child(wallObject, "curve").AddComponent<PathCurve>();
		curve.loop = true;
		curve.update = true;
		List<PathCurvePoint> points = new List<PathCurvePoint>();
		for (int i = 0; i < 8; i++)
		{
			float a = i * Mathf.PI * 2f / 8f;
			PathCurvePoint point = Child(curve.gameObject, "point_" + i).AddComponent<PathCurvePoint>();
			point.transform.position = new Vector3((float)System.Math.Sin(a) * 10f, 0f, (float)System.Math.Cos(a) * 10f);
			point.data.anchor = point.transform;
			point.data.anchorPosition = point.transform.position;
			points.Add(point);
		}
		// The rail as the editor bakes it into the scene (the menu stops rebuilding it when it starts).
		curve.points = points.ToArray();
		curve.UpdateCurveData();
		wall.curve = curve;
		Menu3DRow top = Child(wallObject, "row0").AddComponent<Menu3DRow>();
		Menu3DRow bottom = Child(wallObject, "row1").AddComponent<Menu3DRow>();
		wall.rows = new Menu3DRow[] { top, bottom };
		wall.manager = manager;
		wall.sceneData.fullColumnCount = 3;
		wall.sceneData.create = false;
		List<RenderPlayerMenuData> row = new List<RenderPlayerMenuData>();
		foreach (RenderPlayerMenuProjectData p in menuData.projects)
		{
			row.Add(p);
			row.Add(p);
		}
		wall.sceneData.dataRow = row.ToArray();

		GameObject cameraObject = Child(root, "menuCamera");
		cameraObject.AddComponent<Camera>();
		Menu3DCamera menuCamera = cameraObject.AddComponent<Menu3DCamera>();
		menuCamera.target = Child(root, "menuCameraTarget").transform;
		menuCamera.railCurve = curve;
		menuCamera.targetDistance = 4f;
		menuCamera.imageSceneTravelDummy = Child(cameraObject, "travelDummy").transform;
		menuCamera.imageSceneTravelDummy.localPosition = new Vector3(0f, 0f, 2f);
		wall.menu3DCamera = menuCamera;
		manager.walls = new Menu3DWall[] { wall };
		manager.mainWall = wall;
		manager.currentWall = wall;
		EngineLoop.Resume();
		EngineLoop.RefreshTree(root.transform);
		// The content's template root gets the service's events (TemplateEventManager registers "Main Template" so).
		k.events.AddToReceivers(root, MessageSendingMethod.Broadcast, false);

		// The content's camera list holds the menu camera, and it becomes the current one.
		k.cameraManager.cameraIndex = k.cameraManager.AttachCamera(menuCamera);
		for (int i = 0; i < 300 && (k.cameraManager.GetCurrentCamera() != menuCamera || k.cameraManager.GetCurrentTransition() != null); i++)
		{
			EngineLoop.RunFrame();
		}
		wall.sceneData.createWall = true;
		EngineLoop.RunFrame();
		// A saved menu has its wall when it wakes, and links each project to its previews then.
		manager.BuildProjectDataImagePreviewLinks();
		EngineLoop.RunFrame();
		return manager;
	}

	private static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			EngineLoop.RunFrame();
		}
	}

	/// <summary>A left click at the screen point: press in one frame, release in the next.</summary>
	private static void Click(Vector3 screen)
	{
		Input.QueueMouseMove(screen, 0);
		Input.QueueMouseButton(0, true, 1);
		Input.QueueMouseButton(0, false, 2);
		Frames(4);
	}

	/// <summary>The path the host's menu control was sent with Open3D, once the loader has faded in ("" if none).</summary>
	private static string OpenedScene()
	{
		RenderPlayerMenuControl control = GameObject.Find("RENDERPLAYER_MANAGER").GetComponent<RenderPlayerMenuControl>();
		for (int i = 0; i < 600 && string.IsNullOrEmpty(control.bundleID); i++)
		{
			EngineLoop.RunFrame();
		}
		return string.IsNullOrEmpty(control.bundleID) ? string.Empty : control.mainCategory + "/" + control.subCategory + "/" + control.bundleID;
	}

	[Fact]
	public void TheWallIsBuiltDraggedAndAClickedPreviewFliesForwardThenStartsItsScene()
	{
		Menu3DManager manager = BuildWall();
		Menu3DWall wall = manager.mainWall;
		Menu3DCamera menuCamera = wall.menu3DCamera;
		Camera camera = menuCamera.GetComponent<Camera>();
		Frames(60);

		// The data row fills the wall column by column: each row gets one of every pair, in order along the rail.
		foreach (Menu3DRow row in wall.rows)
		{
			Assert.Equal(new[] { "p1_preview", "p2_preview", "p3_preview" }, System.Array.ConvertAll(row.imageObjects, o => o.name));
			Assert.True(row.imageObjects[0].GetRailSegmentIndex() < row.imageObjects[1].GetRailSegmentIndex());
			Assert.True(row.imageObjects[1].GetRailSegmentIndex() < row.imageObjects[2].GetRailSegmentIndex());
		}

		// Dragging to the left scrolls the wall forward along the rail.
		float before = menuCamera.railSegmentIndex;
		Vector2 start = new Vector2(512, 300);
		Input.QueueMouseMove(start, 0);
		Input.QueueMouseButton(0, true, 1);
		for (int i = 1; i <= 10; i++)
		{
			Input.QueueMouseMove(start + new Vector2(-30 * i, 0), 1 + i);
		}
		Input.QueueMouseButton(0, false, 12);
		Frames(15);
		Assert.True(menuCamera.railSegmentIndex > before + 0.2f);
		Frames(120);

		// A click on a preview flies the image scene forward with that project.
		Menu3DImage imageScene = manager.data.settings.imageScenePrototype;
		Menu3DImageBase preview = wall.rows[0].imageObjects[1];
		Click(camera.WorldToScreenPoint(preview.imagePlane.transform.position));
		Assert.Equal(Menu3DImageTravelState.Incoming, imageScene.travelState);
		Assert.Same(preview.data, imageScene.data);
		for (int i = 0; i < 3000 && (imageScene.travelState != Menu3DImageTravelState.Staying || menuCamera.UsingCalculatedControl()); i++)
		{
			EngineLoop.RunFrame();
		}
		Assert.Equal(Menu3DImageTravelState.Staying, imageScene.travelState);
		// It has come out of the wall to the camera's travel dummy, two units in front of the camera.
		Assert.True((imageScene.transform.position - menuCamera.transform.position).magnitude < 2.5f);
		Assert.True((preview.transform.position - menuCamera.transform.position).magnitude > 3f);

		// A second click, on its start button, starts the scene: once the loader has faded in, the host gets Open3D
		// with the project's path.
		Click(camera.WorldToScreenPoint(imageScene.startButton.transform.position));
		Assert.Equal("nat/water/p2", OpenedScene());
	}

	/// <summary>The editor's scene import: a row whose bare id names no scene yet is skipped, and the rows after it are read.</summary>
	[Fact]
	public void TheSceneImportSkipsARowWhoseBareIdNamesNoScene()
	{
		EngineLoop.Reset();
		Menu3DManager manager = new GameObject("manager").AddComponent<Menu3DManager>();
		manager.data.settings.scenesParent = new GameObject("scenes");
		manager.data.sceneData = new TextAsset("\"ID\";\"priority\";\"Quizgame\";\"hu\"\nnat/water/p1;1;1;1\np9;5;0;1\nnat/water/p2;3;1;1\n");
		manager.CreateScenes();
		Assert.Equal(new[] { "p1", "p2" }, System.Array.ConvertAll(manager.scenes, s => s.id));
		Assert.Equal(3, manager.FindSceneById("p2").priority);
	}

	/// <summary>A sub category found before its hierarchy object exists is made under its own main category.</summary>
	[Fact]
	public void ASubCategoryIsMadeUnderItsOwnMainCategory()
	{
		RenderPlayerMenuDataManager menuData = BuildMenuData();
		Menu3DManager manager = new GameObject("manager").AddComponent<Menu3DManager>();
		manager.data.settings.scenesParent = new GameObject("scenes");
		foreach (RenderPlayerMenuMainCategoryData main in menuData.mainCategories)
		{
			manager.FindMainCategory(main);
		}
		Menu3DHierarchySub water = manager.FindSubCategory(menuData.GetProject("p2").subCategory);
		Assert.Equal("nat", water.transform.parent.name);
	}

	/// <summary>A position on the rail a quarter of the way from one of its curve points to the next gets that fraction.</summary>
	[Fact]
	public void APositionBetweenTwoCurvePointsGetsAFractionalRailIndex()
	{
		Menu3DManager manager = BuildWall();
		PathCurve curve = manager.mainWall.curve;
		Vector3[] points = curve.data.curveSegmentPoints;
		Assert.InRange(manager.GetRailSegmentIndex(Vector3.Lerp(points[10], points[11], 0.25f), curve), 10.24f, 10.26f);
	}

	/// <summary>A rail point's swap flags, set as the editor's inspector sets them, move the point one place and are cleared.</summary>
	[Fact]
	public void ARailPointsSwapFlagsMoveItOnePlace()
	{
		TextTests.Start();
		PathCurve curve = Child(null, "curve").AddComponent<PathCurve>();
		PathCurvePoint[] points = new PathCurvePoint[4];
		for (int i = 0; i < points.Length; i++)
		{
			points[i] = Child(curve.gameObject, "point_" + i).AddComponent<PathCurvePoint>();
		}
		curve.points = (PathCurvePoint[])points.Clone();
		points[1].swapNext = true;
		Frames(3);
		Assert.Equal(new[] { points[0], points[2], points[1], points[3] }, curve.points);
		Assert.False(points[1].swapNext);
		points[3].swapPrev = true;
		Frames(3);
		Assert.Equal(new[] { points[0], points[2], points[3], points[1] }, curve.points);
		Assert.False(points[3].swapPrev);
	}

	[Fact]
	public void AClickBesideTheStartButtonSendsTheImageBack()
	{
		Menu3DManager manager = BuildWall();
		Menu3DWall wall = manager.mainWall;
		Menu3DCamera menuCamera = wall.menu3DCamera;
		Camera camera = menuCamera.GetComponent<Camera>();
		Frames(60);
		Menu3DImage imageScene = manager.data.settings.imageScenePrototype;
		Menu3DImageBase preview = wall.rows[1].imageObjects[0];
		Click(camera.WorldToScreenPoint(preview.imagePlane.transform.position));
		for (int i = 0; i < 3000 && (imageScene.travelState != Menu3DImageTravelState.Staying || menuCamera.UsingCalculatedControl()); i++)
		{
			EngineLoop.RunFrame();
		}
		Click(camera.WorldToScreenPoint(imageScene.imagePlane.transform.position + imageScene.transform.up * 0.3f));
		Assert.Equal(Menu3DImageTravelState.Leaving, imageScene.travelState);
		Frames(120);
		Assert.Equal(Menu3DImageTravelState.None, imageScene.travelState);
		Assert.True(preview.gameObject.activeSelf);
		Assert.Empty((Object.FindObjectOfType(typeof(LoaderObjectManager)) as LoaderObjectManager).projectId);
	}

	[Fact]
	public void TheSearchPageCutsTheKeywordToTwentyCharactersAndAClickedResultStartsItsScene()
	{
		Menu3DManager manager = BuildWall();
		RenderPlayerMenuDataManager menuData = manager.renderPlayerMenuDataManager;
		RenderPlayerMenuSearch search = menuData.search;
		search.UpdateLanguageData();
		EngineLoop.RunFrame();
		RenderPlayerMenuSearchData english = search.GetSearchData("en");
		english.createSearchData = true;
		english.serialize = true;
		search.languageId = "en";
		foreach (RenderPlayerMenuProjectData p in menuData.projects)
		{
			// The preview images as their download leaves them.
			p.SetImage(new Texture2D(64, 35));
		}
		Menu3DSearchPage page = new GameObject("Search Page").AddComponent<Menu3DSearchPage>();
		page.manager = manager;
		EngineLoop.RunFrame();
		// The menu's ready message sets the page up; the search button shows it.
		menuData.OnReady();
		page.CallShow();
		Frames(60);
		Assert.True(page.enabled);

		// A keyword typed longer than the field takes (the field keeps the keyboard focus) is cut to 20 characters,
		// then searched.
		Input.QueueText("water cycle and rivers of the world", 0);
		Frames(3);
		Assert.Equal("water cycle and rive", search.keyword);
		Assert.Equal(new[] { "p2", "p1" }, System.Array.ConvertAll(search.searchResults, p => p.id));

		// The field's clear button (drawn inside the page, after the field) empties the keyword; typed again, it is searched again.
		List<GUIUtility.RecordedControl> drawn = new List<GUIUtility.RecordedControl>(GUIUtility.LastFrameControls);
		Rect clear = drawn.Find(c => c.kind == "Button" && drawn.IndexOf(c) > drawn.FindIndex(f => f.kind == "TextField")).rect;
		Click(new Vector3(clear.center.x, Screen.height - clear.center.y, 0f));
		Assert.Equal(string.Empty, search.keyword);
		Input.QueueText("water cycle", 0);
		Frames(3);

		// A click on a result's thumbnail row starts its scene, as the wall's start button does.
		Rect title = new Rect(0f, 0f, 0f, 0f);
		foreach (GUIUtility.RecordedControl c in GUIUtility.LastFrameControls)
		{
			if (c.kind == "Label" && c.text == search.searchResults[0].GetTitleText(k.data.languageId))
			{
				title = c.rect;
			}
		}
		Assert.True(title.width > 0f);
		Click(new Vector3(title.center.x, Screen.height - title.center.y, 0f));
		Assert.Equal("nat/water/p2", OpenedScene());
	}

	/// <summary>A filter display manager without a popup menu gives the previews near the camera their displays.</summary>
	[Fact]
	public void FilterDisplaysAreAttachedWithoutAPopupMenu()
	{
		Menu3DManager manager = BuildWall();
		List<string> errors = new List<string>();
		Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Exception) errors.Add(text); });
		GameObject displays = Child(manager.transform.parent.gameObject, "filterDisplays");
		Menu3DFilterDisplay prototype = Child(displays, "filterDisplay").AddComponent<Menu3DFilterDisplay>();
		prototype.iconPlanes = new Renderer[0];
		prototype.languagePlanes = new Renderer[0];
		prototype.iconPivot = Child(prototype.gameObject, "iconPivot").transform;
		manager.filterDisplayManager = displays.AddComponent<Menu3DFilterDisplayManager>();
		manager.filterDisplayManager.filterDisplayPrototype = prototype;
		Frames(10);
		Assert.Empty(errors);
		Assert.NotNull((manager.mainWall.rows[0].imageObjects[0] as Menu3DImagePreview).filterDisplay);
	}

	/// <summary>Two of three categories combined with And show the previews in both and hide the others.</summary>
	[Fact]
	public void CategoriesCombinedWithAndShowThePreviewsInAllOfThem()
	{
		Menu3DManager manager = BuildWall();
		manager.icons = new[] { new Menu3DManagerIconStruct("Narranim"), new Menu3DManagerIconStruct("Quizgame"), new Menu3DManagerIconStruct("Walking") };
		Menu3DImageBase[] top = manager.mainWall.rows[0].imageObjects;
		Menu3DFilterManager filter = Child(manager.transform.parent.gameObject, "filter").AddComponent<Menu3DFilterManager>();
		filter.wall = manager.mainWall;
		filter.visibilityData = new[]
		{
			new Menu3DFilterManagerVisibilityData(new[] { top[0], top[1] }, "Narranim"),
			new Menu3DFilterManagerVisibilityData(new[] { top[1], top[2] }, "Quizgame")
		};
		filter.combination.@operator = Menu3DFilterManagerIconCombinationOperator.And;
		filter.combination.narranim = true;
		filter.combination.quizgame = true;
		filter.combination.evaluate = true;
		Frames(1);
		Assert.Equal(new[] { top[1] }, filter.visibleImageObjects);
		Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(top, o => !o.hidden));
	}

	[Fact]
	public void PreviewImagesNearTheCameraAreLoadedFromTheImageFolder()
	{
		// The images, named by project id, in the start's data (Player/data/menu3d/images), read through the data source.
		imageDirectory = "/menu3d/images";
		try
		{
			Menu3DManager manager = BuildWall();
			Frames(120);
			RenderPlayerMenuProjectData p1 = manager.renderPlayerMenuDataManager.GetProject("p1");
			Assert.Equal(RenderPlayerMenuProjectDataImageState.Done, p1.imageState);
			Assert.Equal(64, p1.image.width);
			Menu3DImageBase preview = manager.mainWall.rows[0].imageObjects[0];
			Assert.Same(p1.image, preview.GetTexture());
		}
		finally
		{
			imageDirectory = "images_high";
		}
	}

	/// <summary>
	/// The wall's images loaded, its rows stopped: the projects wait for their images again and a list asks for them
	/// (the search page's call: an item's place in the list, the list's scroll position).
	/// </summary>
	private static RenderPlayerMenuProjectData[] WaitingProjects(Menu3DManager manager)
	{
		Frames(60);
		foreach (Menu3DRow row in manager.mainWall.rows)
		{
			row.enabled = false;
		}
		Frames(10);
		RenderPlayerMenuProjectData[] projects = manager.renderPlayerMenuDataManager.projects;
		foreach (RenderPlayerMenuProjectData p in projects)
		{
			p.imageState = RenderPlayerMenuProjectDataImageState.None;
			p.imageLoadingPriority = 0;
		}
		return projects;
	}

	/// <summary>A project asked for as the list scrolls, nearer than those already waiting, leaves them waiting.</summary>
	[Fact]
	public void AProjectAskedForBeforeTheWaitingOnesLeavesThemQueued()
	{
		imageDirectory = "/menu3d/images";
		try
		{
			Menu3DManager manager = BuildWall();
			RenderPlayerMenuProjectData[] projects = WaitingProjects(manager);
			manager.UpdateProjectScrollPositionDifference(projects[0], 100f, 0f);
			manager.UpdateProjectScrollPositionDifference(projects[1], 200f, 0f);
			manager.UpdateProjectScrollPositionDifference(projects[2], 300f, 250f);
			Frames(10);
			Assert.All(projects, p => Assert.Equal(-1f, p.imageLoadingPriority));
		}
		finally
		{
			imageDirectory = "images_high";
		}
	}

	/// <summary>
	/// As the list scrolls, each item is asked for again every frame: a project still waiting takes its new place in the
	/// queue, behind one now nearer to the list's scroll position.
	/// </summary>
	[Fact]
	public void AProjectAskedForAgainAsTheListScrollsTakesItsNewPlace()
	{
		Menu3DManager manager = BuildWall();
		RenderPlayerMenuProjectData[] projects = WaitingProjects(manager);
		manager.data.settings.sceneImageDir = "/menu3d/images";
		manager.UpdateProjectScrollPositionDifference(projects[0], 100f, 0f);
		manager.UpdateProjectScrollPositionDifference(projects[1], 200f, 0f);
		manager.UpdateProjectScrollPositionDifference(projects[0], 100f, 250f);
		for (int i = 0; i < 60 && projects[1].imageState == RenderPlayerMenuProjectDataImageState.None; i++)
		{
			EngineLoop.RunFrame();
		}
		Assert.Equal(RenderPlayerMenuProjectDataImageState.None, projects[0].imageState);
		Frames(10);
		Assert.Equal(RenderPlayerMenuProjectDataImageState.Done, projects[0].imageState);
		Assert.Equal(RenderPlayerMenuProjectDataImageState.Done, projects[1].imageState);
	}
}