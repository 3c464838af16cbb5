using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A local server on 127.0.0.1 that answers the catalog's API paths as the real server does for a
/// free account (scenes listed, auth without premium, scene access refused for premium scenes).
/// Every request path is recorded.
/// </summary>
public sealed class CatalogServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly Thread thread;
	public readonly int Port;
	public readonly List<string> Requests = new List<string>();
	public byte[] Image;
	public readonly Dictionary<string, Func<HttpListenerRequest, string>> Answers = new Dictionary<string, Func<HttpListenerRequest, string>>();

	public CatalogServer()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
		listener.Start();
		thread = new Thread(Serve) { IsBackground = true };
		thread.Start();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			string path = context.Request.Url.AbsolutePath;
			lock (Requests)
			{
				Requests.Add(context.Request.Url.PathAndQuery);
			}
			Func<HttpListenerRequest, string> answer = null;
			lock (Answers)
			{
				foreach (KeyValuePair<string, Func<HttpListenerRequest, string>> pair in Answers)
				{
					if (path.EndsWith(pair.Key, StringComparison.Ordinal))
					{
						answer = pair.Value;
					}
				}
			}
			// The time a real network takes: the catalog's views settle before the first list arrives.
			Thread.Sleep(60);
			byte[] body = Encoding.UTF8.GetBytes(answer == null ? "" : answer(context.Request));
			if (path.EndsWith(".jpg", StringComparison.Ordinal) && Image != null)
			{
				body = Image;
				answer = r => "";
			}
			context.Response.StatusCode = answer == null ? 404 : 200;
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	public void Answer(string pathEnd, string json)
	{
		lock (Answers)
		{
			Answers[pathEnd] = r => json;
		}
	}

	public string[] Seen(string part)
	{
		lock (Requests)
		{
			return Requests.Where(r => r.Contains(part)).ToArray();
		}
	}

	public void Dispose()
	{
		listener.Stop();
		listener.Close();
	}
}

[CollectionDefinition("Catalog", DisableParallelization = true)]
public class CatalogCollection
{
}

/// <summary>
/// The GalvoDex catalog app (notes §3 jobs 7–11): its canvas, an engine prefab not in the first
/// commit, is built here as the prefab holds it (every app component on one object, the uGUI
/// children the code finds by name), hosted by a RENDERPLAYER_MANAGER in GalvoDex_Android mode,
/// and driven by frames against a local server that answers as the real one does for a free account.
/// The collection runs alone: it shares the engine and the persistent data folder.
/// </summary>
[Collection("Catalog")]
public class CatalogTests : IDisposable
{
	readonly CatalogServer server = new CatalogServer();
	readonly StringWriter console = new StringWriter();
	readonly TextWriter oldOut;
	readonly string dir = Path.Combine(Path.GetTempPath(), "CatalogTests-" + Guid.NewGuid().ToString("N"));
	readonly string oldFolder;
	GameObject host;
	GameObject canvas;

	public CatalogTests()
	{
		EngineLoop.Reset();
		Directory.CreateDirectory(dir);
		oldFolder = Application.DataFolder;
		Application.DataFolder = dir;
		oldOut = Console.Out;
		Console.SetOut(TextWriter.Synchronized(console));
		server.Answer("/ping.php", "ok");
		server.Answer("/Mobile/api/mw_config", "{\"base_server\":{\"id\":\"eu_1\"}}");
		server.Answers["/Media/api/list"] = ListAnswer;
		Texture2D image = new Texture2D(8, 4);
		server.Image = image.EncodeToPNG();
	}

	public void Dispose()
	{
		Console.SetOut(oldOut);
		if (Environment.GetEnvironmentVariable("CATALOG_LOG") != null)
		{
			oldOut.WriteLine(console.ToString());
		}
		EngineLoop.Reset();
		Application.DataFolder = oldFolder;
		server.Dispose();
		try
		{
			Directory.Delete(dir, true);
		}
		catch (IOException)
		{
		}
	}

	/// <summary>The scenes the server lists: id, title, category, free.</summary>
	static readonly (string id, string title, string category, bool free)[] Scenes =
	{
		("101", "Heart", "BIO/Human", true),
		("102", "Cell", "BIO/Cell", false),
		("201", "Pyramid", "MAT/Solids", false),
		("301", "Lever", "FIZ/Mechanics", false),
	};

	/// <summary>The list API: the scenes of the asked subject (all for ALL and for the suggestions), or those whose title holds the search text.</summary>
	static string ListAnswer(HttpListenerRequest r)
	{
		string subject = r.QueryString["subject_id"];
		string search = r.QueryString["search"];
		if (search == app.SUGGESTED_TAG)
		{
			search = null;
			subject = "ALL";
		}
		var items = Scenes.Where(x => search != null ? x.title.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0 : string.IsNullOrEmpty(subject) || subject == "ALL" || x.category.StartsWith(subject + "/", StringComparison.Ordinal));
		string json = string.Join(",", items.Select(x => "\"" + x.id + "\":{\"url\":\"scene-" + x.title.ToLowerInvariant() + "-" + x.id + "0\",\"title\":\"" + x.title + "\",\"description\":\"About " + x.title + "\",\"isFree\":" + (x.free ? "true" : "false") + ",\"category\":\"" + x.category + "\",\"fileUrl\":\"f?PHPSESSID=s1&x\"}"));
		return "{\"data\":{\"number_of_pages\":1,\"number_of_items\":" + items.Count() + ",\"items\":{" + json + "}}}";
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	static TextAsset Text(string text)
	{
		return new TextAsset(text);
	}

	/// <summary>The host and the catalog canvas as the first scene and the canvas prefab hold them.</summary>
	void Build()
	{
		GalvoDexAppDialog.activateDialog = null;
		new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
		host = new GameObject("RENDERPLAYER_MANAGER");
		host.SetActive(false);
		RenderPlayer rp = host.AddComponent<RenderPlayer>();
		rp.playerMode = RenderPlayerMode.GalvoDex_Android;
		host.AddComponent<RenderPlayerDevGUI>();
		host.AddComponent<kDownloadManager>();
		rp.externalCommunication = host.AddComponent<RenderPlayerExternalCommunication>();
		host.AddComponent<RenderPlayerOfflineBundleManager>();
		InternalData data = host.AddComponent<InternalData>();
		data.internalFiles.service = Text("{\"supportedLanguages\":{\"en\":{\"caption\":\"English\",\"captionHu\":\"Angol\",\"latin\":true,\"arNum\":false,\"order\":1,\"textDir\":\"ltr\"}}}");
		InternalFileLanguageStruct en = new InternalFileLanguageStruct();
		en.id = "en";
		en.service = Text("""
			{
				"valdatroApp": {
					"search_results": "Results:",
					"recent_empty": "Nothing played yet",
					"favorites_empty": "No favourites yet",
					"login_error": "Wrong name or password",
					"login_toast": "Logged in",
					"offline_expired": "Offline use expired",
					"sandwich_go_back": "Back",
					"profile_free": "Free account",
					"profile_premium": "Premium"
				},
				"windows": {
					"galvodexFreeLimitReachedDialog": { "titleMessage": "Limit", "dialogMessage": "Free scenes again from %limitResetDate%", "yesButton": "Subscribe" },
					"galvodexRegisterNewAccountDialog": { "titleMessage": "Register", "dialogMessage": "Register to continue", "yesButton": "Yes", "noButton": "No" }
				},
				"cnl": {
					"book_code_error_used": "This code was used",
					"book_code_error_general": "The code cannot be redeemed",
					"book_code_error_empty": "Fill in every field"
				}
			}
			""");
		data.internalFiles.languages = new InternalFileLanguageStruct[] { en };
		rp.internalDataService = data;

		// Prefabs the canvas loads from Resources: a scene tile per view and the dialog box.
		GameObject tile = EngineLoop.CreatePrefab("Prefabs/Containers/projectContainer_big", "projectContainer_big");
		GalvoDexAppProject project = tile.AddComponent<GalvoDexAppProject>();
		project.thumbnail = Child<Image>(tile, "thumbnail");
		project.mainImage = project.thumbnail;
		project.title = Child<Text>(tile, "Title");
		project.description = Child<Text>(tile, "Description");
		project.play = Child(tile, "Play");
		project.played = Child(tile, "Played");
		project.giftImage = Child(tile, "Gift");
		project.giftImage.SetActive(false);
		project.favImage = Child<Image>(tile, "Fav");
		project.container = new GalvoDex3DContainer();
		GameObject dialog = EngineLoop.CreatePrefab(GalvoDexAppDialog.ELNONO_STYLE_PREFAB_PATH, "Dialog");
		dialog.AddComponent<GalvoDexAppDialogEntity>();
		dialog.AddComponent<CanvasGroup>();
		Child<Text>(dialog, "Title");
		Child<Text>(dialog, "Description");
		GameObject button = Child(Child(dialog, "Buttons"), "Button");
		button.AddComponent<GalvoDexAppDialogEntityButton>();
		Child<Text>(button, "Name");
		button.SetActive(false);

		canvas = Child(host, "galvoDexFreeViewCanvas");
		GalvoDexFreeViewManager manager = canvas.AddComponent<GalvoDexFreeViewManager>();
		rp.galvoDexFreeViewCanvas = manager;
		manager.numberOfTilesPerPage = 4;
		manager.playQueue = new GalvoDex3DContainer[0];
		GalvoDexAppController controller = canvas.AddComponent<GalvoDexAppController>();
		controller.scriptHolder = Child(canvas, "Scripts");
		Child<AppOffline>(controller.scriptHolder, "Offline");
		Child<GalvoDexAppCenterDummy>(canvas, "CenterDummy");
		GameObject header = Child(canvas, "Header");
		RectTransform headerRect = header.AddComponent<RectTransform>();
		header.AddComponent<CanvasGroup>();
		manager.pageScroll = Child(canvas, "Scroll");
		manager.pageScroll.AddComponent<RectTransform>();
		ScrollRect scroll = manager.pageScroll.AddComponent<ScrollRect>();
		manager.pageScroll.AddComponent<CanvasGroup>();
		manager.pageScroll.AddComponent<GalvoDexAppScrollExtensions>();
		manager.pageState = Child(canvas, "PageState");
		manager.pageState.AddComponent<CanvasGroup>();
		GameObject more = Child(canvas, "MoreHolder");
		more.AddComponent<RectTransform>();
		controller.moreButton = Child(more, "More");
		Child(controller.moreButton, "MoreBackground");
		manager.moreButton = controller.moreButton;
		GameObject adverts = Child(canvas, "Adverts");
		controller.adv_guest = Child(adverts, "adv_guest");
		controller.adv_user = Child(adverts, "adv_user");
		controller.adv_premium = Child(adverts, "adv_premium");
		controller.slideshow = Child<Animation>(adverts, "Slideshow");
		controller.rawImageOne = Child<RawImage>(controller.slideshow.gameObject, "One");
		controller.rawImageTwo = Child<RawImage>(controller.slideshow.gameObject, "Two");
		controller.rawImageThree = Child<RawImage>(controller.slideshow.gameObject, "Three");
		controller.sceneResults = new SceneResults();
		controller.favorites = string.Empty;
		controller.played = string.Empty;

		GalvoDexAppViews views = canvas.AddComponent<GalvoDexAppViews>();
		views.appObject = Child(canvas, "App");
		views.appBackgroundObject = Child<Image>(canvas, "AppBackground").gameObject;
		List<View> viewList = new List<View>();
		foreach (ViewType type in new ViewType[] { ViewType.big, ViewType.list, ViewType.tablet })
		{
			View v = new View();
			v.type = type;
			v.name = type.ToString();
			v.containerName = "projectContainer_big";
			v.holder = Child(manager.pageScroll, "Holder_" + type);
			v.holder.AddComponent<RectTransform>();
			v.holder.SetActive(false);
			viewList.Add(v);
		}
		views.views = viewList.ToArray();
		views.activeView = new View();
		manager.pageHolder = views.views[0].holder;
		scroll.content = manager.pageHolder.GetComponent<RectTransform>();

		GalvoDexAppHeader appHeader = canvas.AddComponent<GalvoDexAppHeader>();
		appHeader.header = headerRect;
		appHeader.scroll = scroll;

		GalvoDexAppServer appServer = canvas.AddComponent<GalvoDexAppServer>();
		Server local = new Server();
		local.id = "eu";
		local.useWWW = false;
		local.serverPrefix = "127.0.0.1:" + server.Port + "/";
		local.serverPostfix = "test";
		appServer.servers = new Server[] { local };
		// The core server the prefab names for the addresses that must reach it (the QR data).
		appServer.forcedCoreID = "eu";

		GalvoDexAppLogin login = canvas.AddComponent<GalvoDexAppLogin>();
		login.loginErrorText = Child<Text>(Child(canvas, "LoginError"), "LoginErrorText").gameObject;
		GalvoDexAppLoading loading = canvas.AddComponent<GalvoDexAppLoading>();
		loading.loadingPanel = Child<Image>(canvas, "LoadingPanel").gameObject;
		loading.loadingPanel.AddComponent<CanvasGroup>();
		loading.loadingCircle = Child(loading.loadingPanel, "LoadingCircle");
		loading.loadingError = Child(loading.loadingPanel, "LoadingError");
		GalvoDexAppSearch search = canvas.AddComponent<GalvoDexAppSearch>();
		GameObject finder = Child(canvas, "Finder");
		Child(finder, "FinderFader");
		search.searchInputField = Child<InputField>(finder, "SearchInputField");
		search.searchButton = Child(finder, "SearchButton");
		search.cancelSearchButton = Child(finder, "CancelSearchButton");
		GalvoDexAndroidUtilities utilities = canvas.AddComponent<GalvoDexAndroidUtilities>();
		utilities.about_version = Child<Text>(canvas, "about_version");
		utilities.about_version.gameObject.AddComponent<GalvoDexAppTextItem>().element = new GalvoDexAppTextElement(TextGroup.None, utilities.about_version, "about_version");
		GameObject registration = Child(canvas, "Registration");
		canvas.AddComponent<GalvoDexAppRegistration>();
		Child<Text>(registration, "register_error");
		Child<Text>(registration, "register_online");
		Child(canvas, "Language Picker Holder");
		foreach (string name in new string[] { "Corusel", "ExtrasScroll", "RelatedsScroll" })
		{
			Child<ScrollRect>(canvas, name);
		}
		Child(canvas, "KeywordsHolder");
		canvas.AddComponent<GalvoDexAppQR>().backgroundImage = Child<RawImage>(canvas, "QRBackground");
		Child<Image>(canvas, "HSearchImage");
		Child<Text>(registration, "RCountryInput");
		GameObject picker = Child(canvas, "Country Picker");
		picker.AddComponent<CanvasGroup>().alpha = 0f;
		ScrollRect pickerScroll = Child<ScrollRect>(picker, "Country Picker Scroll");
		pickerScroll.content = Child<RectTransform>(pickerScroll.gameObject, "PickerHolder");
		foreach (string country in new string[] { "AT", "HU" })
		{
			GameObject row = Child(pickerScroll.content.gameObject, "Row" + country);
			row.AddComponent<GalvoDexAppPickerItem>();
			Child<Text>(row, "picker_text").text = country;
		}
		picker.AddComponent<GalvoDexAppPickerPanel>();
		picker.SetActive(false);
		GameObject toggle = Child(canvas, "SaveEnergyToggle");
		toggle.SetActive(false);
		GalvoDexAppToggle energy = toggle.AddComponent<GalvoDexAppToggle>();
		energy.optionToChange = "isSaveEnergy";
		energy.knob = Child<RectTransform>(toggle, "Knob").gameObject;
		energy.knob.transform.localPosition = new Vector3(-20f, 0f, 0f);
		energy.knobColor = Child<Image>(energy.knob, "KnobColor").gameObject;
		energy.@base = Child(toggle, "Base");
		energy.baseColor = Child<Image>(energy.@base, "BaseColor").gameObject;
		energy.baseOnColor = new Color32(30, 214, 96, 255);
		energy.baseOffColor = new Color32(183, 183, 183, 255);
		GameObject categories = Child(canvas, "Categories");
		Child<Image>(categories, "CategoryIcon");
		foreach (CatType category in Enum.GetValues(typeof(CatType)))
		{
			Child<Text>(categories, category + "Text");
			Child<Image>(categories, category + "Image");
		}
		GalvoDexAppText texts = canvas.AddComponent<GalvoDexAppText>();
		GalvoDexAppTextGroup group = new GalvoDexAppTextGroup(TextGroup.None, 24);
		group.predefinedSizeOnMobile = 24;
		group.predefinedSizeOnTablet = 28;
		texts.groups = new GalvoDexAppTextGroup[] { group };

		// Panels: login (with its fields), book code, QR and finder.
		GalvoDexAppPanels panels = canvas.AddComponent<GalvoDexAppPanels>();
		List<_Panel> stored = new List<_Panel>();
		foreach (string name in new string[] { "Login", "BookCode", "QRMain", "Registration" })
		{
			_Panel panel = new _Panel(name == "Registration" ? registration : Child(canvas, name), AnimType.Fade, AnimDirection.None, 0.1f, false, false, 0);
			panel.@object.AddComponent<CanvasGroup>().alpha = 0f;
			panel.@object.SetActive(false);
			stored.Add(panel);
		}
		panels.storedPanels = stored.ToArray();
		GameObject loginPanel = stored[0].@object;
		foreach (string name in new string[] { "LLogin", "LPassword" })
		{
			InputField field = Child<InputField>(loginPanel, name);
			field.gameObject.AddComponent<NativeEdit.NativeEditBox>();
		}
		GameObject profile = Child(canvas, "Profile");
		GameObject dataHolder = Child(profile, "DataHolder");
		foreach (string name in new string[] { "usernameData", "emailData", "countryData", "typeData", "typeDataDate" })
		{
			Child<Text>(dataHolder, name);
		}
		Child<Text>(profile, "ProfileFullName");
		Child<Image>(profile, "ProfileImage");
		Child(profile, "Buy Premium Button");
		login.loginButton = Child(canvas, "LoginButton");
		login.profileButton = Child(canvas, "ProfileButton");
		GalvoDexAppBookCodePanel bookCode = canvas.AddComponent<GalvoDexAppBookCodePanel>();
		bookCode.errorText = Child<Text>(stored[1].@object, "BookCodeError");
		bookCode.fields = new BookCodeFieldStruct[2];
		for (int i = 0; i < 2; i++)
		{
			bookCode.fields[i] = new BookCodeFieldStruct();
			bookCode.fields[i].field = Child<InputField>(stored[1].@object, "Code" + i);
			bookCode.fields[i].fieldLength = 4;
		}
		canvas.AddComponent<GalvoDexAppBackButton>().statusHistoryStack = new AppStatus[0];
		canvas.AddComponent<GalvoDexAppOptions>().options = new Option[0];

		foreach (Type t in new Type[] { typeof(GalvoDexAppAccess), typeof(GalvoDexAppLang), typeof(GalvoDexAppDetails), typeof(ValdatroPrefs), typeof(GalvoDexAppModel), typeof(GalvoDexAppCategory), typeof(GalvoDexAppAnimation), typeof(GalvoDexAppState), typeof(GalvoDexAppWebView), typeof(GalvoDexAppWebViewController), typeof(GalvoDexAppDev), typeof(GalvoDexAppObjectManager), typeof(GalvoDexAppCountry), typeof(GalvoDexAppNative) })
		{
			canvas.AddComponent(t);
		}
		host.SetActive(true);
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			EngineLoop.RunFrame();
		}
	}

	/// <summary>
	/// Runs frames until the condition holds (at most 20 s of wall time), 5 ms apart, so the simulated
	/// clock (20 ms a frame) does not run far ahead of the real network.
	/// </summary>
	bool RunUntil(Func<bool> done)
	{
		DateTime end = DateTime.UtcNow.AddSeconds(20);
		while (DateTime.UtcNow < end)
		{
			EngineLoop.RunFrame();
			if (done())
			{
				return true;
			}
			Thread.Sleep(5);
		}
		return false;
	}

	GalvoDexFreeViewManager Manager
	{
		get { return canvas.GetComponent<GalvoDexFreeViewManager>(); }
	}

	bool Logged(string part)
	{
		lock (console)
		{
			return console.ToString().Contains(part);
		}
	}

	/// <summary>Builds the scene and runs it until the catalog shows its first page of tiles.</summary>
	void Open()
	{
		Build();
		Assert.True(RunUntil(() => Manager.containersSet && Idle()), "the catalog did not load");
	}

	static T[] FindObjectsOfType<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectsOfType<T>();
	}

	static GalvoDexAppProject Tile(string title)
	{
		return FindObjectsOfType<GalvoDexAppProject>().Single(p => p.container.title == title);
	}

	static string[] Titles()
	{
		return app.manager.containers.Select(c => c.title).ToArray();
	}

	/// <summary>
	/// The scene-access API as the real server answers it for a guest or a free account: free scenes
	/// open, others are refused with the weekly demo limit used up.
	/// </summary>
	static string AccessAnswer(HttpListenerRequest r)
	{
		string query = Encoding.UTF8.GetString(Convert.FromBase64String(r.Url.Query.TrimStart('?')));
		string scene = LitJson.JsonMapper.ToObject(query)["scene_id"].ToString();
		bool free = Scenes.Any(x => x.id == scene && x.free);
		return free ? "{\"valid\":true,\"access\":{\"reason\":\"free\",\"show_dialog\":false}}" : "{\"valid\":false,\"access\":{\"reason\":\"demo_limit_reached\",\"show_dialog\":true},\"weekly_limit\":{\"remaining\":0,\"reset_date\":\"2026-12-21\"}}";
	}

	[Fact]
	public void CatalogOpensFromTheStartAndATapPlaysAFreeScene()
	{
		server.Answers["/Lexikon/api/open3D"] = AccessAnswer;
		Open();
		Assert.Equal(new[] { "Heart", "Cell", "Pyramid", "Lever" }, Titles());
		Assert.True(Tile("Heart").giftImage.activeSelf);
		Assert.False(Tile("Cell").giftImage.activeSelf);

		Tile("Heart").Play();
		Assert.True(RunUntil(() => !canvas.activeSelf), "the scene did not start");
		Assert.Single(server.Seen("/Lexikon/api/open3D"));
		Assert.True(Logged("internals={\"lexikonID\":\"1010\",\"bundleUrl\":\"http://127.0.0.1:" + server.Port + "/galvodex.test/elnono3D/BIO/Human/101\""));
		Assert.Contains("101#1010", app.controller.played);
		Assert.Contains("101#1010", DataManager.Load().dataSet.Single(u => u.GetUsername() == "guest").played);
	}

	/// <summary>The detail API: one scene by lexikon id (the scene id and a trailing 0).</summary>
	static string DetailAnswer(HttpListenerRequest r)
	{
		var x = Scenes.Single(y => y.id + "0" == r.QueryString["lexikon_id"]);
		return "{\"data\":{\"item\":{\"url\":\"scene-" + x.title.ToLowerInvariant() + "-" + x.id + "0\",\"title\":\"" + x.title + "\",\"description\":\"About\",\"isFree\":" + (x.free ? "true" : "false") + ",\"category\":\"" + x.category + "\"}}}";
	}

	bool Idle()
	{
		return Manager.doneLoading && !Manager.IsLoading();
	}

	/// <summary>Picks a category as its button does and waits for the list.</summary>
	void Pick(CatType category)
	{
		app.category.CategoryPicker(category);
		Assert.True(RunUntil(() => app.category.currentCategory == category && Idle()), "category " + category + " did not load");
	}

	[Fact]
	public void CategoriesFavouritesAndRecentsListTheirScenes()
	{
		server.Answers["/Media/api/detail"] = DetailAnswer;
		Open();
		Pick(CatType.BIO);
		Assert.Equal(new[] { "Heart", "Cell" }, Titles());
		Assert.Contains("subject_id=BIO", server.Seen("/Media/api/list").Last());

		// A star toggles the favourite and stores it for the user; the favourites list is read back by id.
		Tile("Cell").Favorites();
		Assert.Equal("102#1020", app.controller.favorites);
		Assert.Equal("102#1020", DataManager.Load().dataSet.Single(u => u.GetUsername() == "guest").favorites);
		Pick(CatType.FAV);
		Assert.Equal(new[] { "Cell" }, Titles());
		Assert.Contains("lexikon_id=1020", server.Seen("/Media/api/detail").Last());

		// Recently played is empty: picking it only tells so and keeps the list.
		app.category.CategoryPicker(CatType.REC);
		Assert.True(RunUntil(() => Logged("Toast: Nothing played yet")));
		Assert.Equal(CatType.FAV, app.category.currentCategory);
		Tile("Cell").Favorites();
		Assert.Equal(string.Empty, app.controller.favorites.Trim());

		// A reload straight into a category is kept in the history, so the back key returns to it.
		app.manager.DirectReloadPage("MAT", string.Empty);
		Assert.True(RunUntil(() => Idle() && Titles().SequenceEqual(new[] { "Pyramid" })));
		Pick(CatType.FIZ);
		Input.QueueKey(KeyCode.Escape, true);
		Input.QueueKey(KeyCode.Escape, false, 1);
		Assert.True(RunUntil(() => app.category.currentCategory == CatType.MAT && Idle() && Titles().SequenceEqual(new[] { "Pyramid" })), "the back key did not return to the category");
	}

	[Fact]
	public void SceneAccessRefusesPremiumScenesAndFailedChecks()
	{
		server.Answers["/Lexikon/api/open3D"] = AccessAnswer;
		Open();
		GalvoDex3DContainer cell = Tile("Cell").container;

		// A premium scene for a guest: the demo limit is used up, the limit dialog opens, no scene starts.
		app.manager.StartCoroutine(app.access.CheckSceneAccessForGalvodexApp(cell));
		Assert.True(RunUntil(() => GameObject.Find("SessionLimitReached") != null));
		Frames(2);
		GalvoDexAppDialog.DismissCallback();

		// An answer the server marks invalid for another reason asks a guest to register.
		server.Answer("/Lexikon/api/open3D", "{\"valid\":false,\"access\":{\"reason\":\"premium\"}}");
		app.manager.StartCoroutine(app.access.CheckSceneAccessForGalvodexApp(cell));
		Assert.True(RunUntil(() => GalvoDexAppDialog.activateDialog != null));
		Assert.Equal("Registration", GalvoDexAppDialog.activateDialog.name);
		Frames(2);
		GalvoDexAppDialog.DismissCallback();

		// A failed request counts as invalid.
		lock (server.Answers)
		{
			server.Answers.Remove("/Lexikon/api/open3D");
		}
		app.manager.StartCoroutine(app.access.CheckSceneAccessForGalvodexApp(cell));
		Assert.True(RunUntil(() => server.Seen("/Lexikon/api/open3D").Length == 3 && GalvoDexAppDialog.activateDialog != null));
		Assert.Equal("Registration", GalvoDexAppDialog.activateDialog.name);
		Frames(30);
		Assert.True(canvas.activeSelf);
		Assert.Empty(app.manager.playQueue);
		Assert.False(Logged("internals="));
	}

	[Fact]
	public void SearchListsTheMatchingScenes()
	{
		Open();
		app.search.searchInputField.text = "ram";
		app.search.Search();
		Assert.True(RunUntil(() => app.controller.isSearchActive && Idle() && Titles().Length == 1), "the search did not list");
		Assert.Equal(new[] { "Pyramid" }, Titles());
		Assert.Contains("search=ram", server.Seen("/Media/api/list").Last());
		Assert.True(Logged("Toast: Results: 1"));

		// One character starts no search.
		int lists = server.Seen("/Media/api/list").Length;
		app.search.searchInputField.text = "r";
		app.search.Search();
		Frames(30);
		Assert.Equal(lists, server.Seen("/Media/api/list").Length);
	}

	/// <summary>The auth API as the real server answers it: a free account for anna/secret, login_failed otherwise.</summary>
	static string AuthAnswer(HttpListenerRequest r)
	{
		if (r.QueryString["loginname"] != "anna" || r.QueryString["password"] != "secret")
		{
			return "{\"error\":\"login_failed\"}";
		}
		return "{\"login_token\":\"tok-anna\",\"session_id\":\"s-anna\",\"premium\":\"0\",\"loginname\":\"anna\",\"userNev\":\"Anna\",\"userEmail\":\"anna@example.org\",\"country_code\":\"HU\",\"legal_notice_status\":\"1\",\"legal_notice_url\":\"\",\"avatar\":\"\"}";
	}

	/// <summary>Types the name and password into the login panel's fields and presses its button.</summary>
	void LogIn(string name, string password)
	{
		m3D.m3DStatic.FindObject(canvas, "LLogin").GetComponent<InputField>().text = name;
		m3D.m3DStatic.FindObject(canvas, "LPassword").GetComponent<InputField>().text = password;
		int before = server.Seen("/Mobile/api/auth").Length;
		app.login.LoginFromButton();
		Assert.True(RunUntil(() => server.Seen("/Mobile/api/auth").Length > before && !app.manager.IsLoading("Login") && Idle()), "the login did not end");
	}

	[Fact]
	public void LoginChecksTheLicencesOfAFreeAccountAndStoresTheUser()
	{
		server.Answers["/Mobile/api/auth"] = AuthAnswer;
		Open();
		GalvoDex3DContainer cell = Tile("Cell").container;
		LogIn("anna", "secret");
		GalvodexLoginInfo info = app.manager.galvodexLoginInfo;
		Assert.Equal((SubscriptionType.freeUser, "tok-anna"), (info.subscriptionType, info.loginToken));
		Assert.True(RunUntil(() => m3D.m3DStatic.FindObject(canvas, "typeData").GetComponent<Text>().text == "Free account"));
		Assert.Equal(("anna", "Anna", "HU"), (m3D.m3DStatic.FindObject(canvas, "usernameData").GetComponent<Text>().text, m3D.m3DStatic.FindObject(canvas, "ProfileFullName").GetComponent<Text>().text, m3D.m3DStatic.FindObject(canvas, "countryData").GetComponent<Text>().text));
		Assert.True(m3D.m3DStatic.FindObject(canvas, "Buy Premium Button").activeSelf);
		Assert.Contains("loginname=anna&password=secret", server.Seen("/Mobile/api/auth").Last());
		UserData stored = DataManager.Load().dataSet.Single(u => u.GetUsername() == "anna");
		Assert.Equal(("secret", true, "eu"), (stored.password, stored.stayLoggedIn, stored.serverId));
		Assert.False(app.login.loginButton.activeSelf);
		Assert.True(app.login.profileButton.activeSelf);

		// A free account is refused premium content: its weekly session limit is used up.
		server.Answer("/Lexikon/api/open3D", "{\"valid\":false,\"access\":{\"reason\":\"session\"},\"weekly_limit\":{\"remaining\":0,\"reset_date\":\"2026-12-21\"},\"username\":\"anna\"}");
		app.manager.StartCoroutine(app.access.CheckSceneAccessForGalvodexApp(cell));
		Assert.True(RunUntil(() => GalvoDexAppDialog.activateDialog != null));
		Assert.Equal("SessionLimitReached", GalvoDexAppDialog.activateDialog.name);
		Assert.Equal(SubscriptionType.freeUser, app.manager.galvodexLoginInfo.subscriptionType);
	}

	[Fact]
	public void LoginRefusesWrongPasswordsAndTheStoredUserLogsInAtStart()
	{
		server.Answers["/Mobile/api/auth"] = AuthAnswer;
		UserDataSet set = new UserDataSet();
		set.dataSet.Add(new UserData("anna", "secret", true, "eu", "en"));
		DataManager.Save(set);
		Open();
		Assert.Contains("loginname=anna&password=secret", server.Seen("/Mobile/api/auth").Single());
		Assert.Equal(SubscriptionType.freeUser, app.manager.galvodexLoginInfo.subscriptionType);

		LogIn("anna", "wrong");
		Assert.NotEqual(SubscriptionType.freeUser, app.manager.galvodexLoginInfo.subscriptionType);
		Assert.NotEqual(SubscriptionType.premiumUser, app.manager.galvodexLoginInfo.subscriptionType);
		Assert.Equal("Wrong name or password", app.login.loginErrorText.GetComponent<Text>().text);
		Assert.False(app.login.IsLoggedIn());
	}

	[Fact]
	public void BookCodeRedeemsForTheLoggedInUserAndAnErrorStatusShowsItsMessage()
	{
		server.Answers["/Mobile/api/auth"] = AuthAnswer;
		server.Answer("/Mobile/api/redeem_book_code", "{\"status\":\"used\"}");
		Open();
		// A guest is sent to log in first.
		app.bookcode.BookCodePanel();
		Assert.True(RunUntil(() => app.panels.IsPanelActive("Login")));
		LogIn("anna", "secret");

		GalvoDexAppBookCodePanel panel = app.bookcode;
		panel.fields[0].field.text = "ab12";
		panel.fields[1].field.text = "cd3";
		panel.CallConnectCode();
		Frames(10);
		Assert.Equal(("Fill in every field", true), (panel.errorText.text, panel.errorText.gameObject.activeSelf));
		Assert.Empty(server.Seen("redeem_book_code"));

		panel.fields[1].field.text = "cd34";
		panel.CallConnectCode();
		Assert.True(RunUntil(() => panel.errorText.text == "This code was used"));
		Assert.Contains("login_token=tok-anna&licence_key=AB12-CD34", server.Seen("redeem_book_code").Single());

		// The server's own error statuses are one general message.
		server.Answer("/Mobile/api/redeem_book_code", "{\"status\":\"wrong\"}");
		panel.fields[1].field.text = "ef56";
		panel.CallConnectCode();
		Assert.True(RunUntil(() => panel.errorText.text == "The code cannot be redeemed"));
	}

	[Fact]
	public void QRCodeOpensAFreeSceneAndSendsARefusedOneToTheBookCode()
	{
		server.Answers["/Lexikon/api/open3D"] = AccessAnswer;
		server.Answers["/Mobile/api/auth"] = AuthAnswer;
		server.Answer("/qr_data.txt", "{ \"B12\": { \"sceneId\": \"102\", \"categoryPath\": \"BIO/Cell\" }, \"F1\": { \"sceneId\": \"101\", \"categoryPath\": \"BIO/Human\" } }");
		Open();
		app.manager.StartCoroutine(app.qr.LoadQRData());
		Assert.True(RunUntil(() => app.qr.qrData != null));
		Assert.Contains("/galvodex.test/service_ng/js/qr_data.txt", server.Seen("qr_data").Single());

		// A guest scanning a refused scene is asked to log in; a logged-in free user to enter a book code.
		app.manager.StartCoroutine(app.qr.ScanQR("https://qr.example/qr/B12"));
		Assert.True(RunUntil(() => app.panels.IsPanelActive("Login")));
		LogIn("anna", "secret");
		app.panels.PanelTransitionAllOut();
		app.manager.StartCoroutine(app.qr.ScanQR("https://qr.example/qr/B12"));
		Assert.True(RunUntil(() => app.panels.IsPanelActive("BookCode")));
		Assert.True(canvas.activeSelf);

		// A free scene passes the access check and opens.
		app.manager.StartCoroutine(app.qr.ScanQR("https://qr.example/qr/F1"));
		Assert.True(RunUntil(() => !canvas.activeSelf));
		Assert.True(Logged("/BIO/Human/101/"));
	}

	[Fact]
	public void SettingsServerPickerTogglesPickerAndShop()
	{
		server.Answers["/Mobile/api/auth"] = AuthAnswer;
		Open();
		// The server picker builds each server's address from its own settings and pings it.
		Server dead = new Server();
		dead.id = "off";
		dead.useWWW = true;
		dead.serverPrefix = "127.0.0.1:1/";
		dead.serverPostfix = "x";
		Assert.Equal("http://www.127.0.0.1:1/galvodex.x", app.server.CreateUrlForServer(dead));
		Assert.Equal("http://127.0.0.1:" + server.Port + "/galvodex.test", app.server.CreateUrl());
		lock (server.Answers)
		{
			server.Answers.Remove("/ping.php");
		}
		app.manager.StartCoroutine(app.server.CheckInternetConnection(app.server.CreateUrl()));
		Assert.True(RunUntil(() => !app.server.internet.online));
		server.Answer("/ping.php", "ok");
		Assert.True(RunUntil(() => app.server.internet.online && !app.manager.IsLoading("Internet")), "the catalog did not find the server again");

		// The energy-saving switch stores its option for the user and slows the idle frame rate.
		GameObject toggle = m3D.m3DStatic.FindObject(canvas, "SaveEnergyToggle");
		toggle.SetActive(true);
		toggle.GetComponent<GalvoDexAppToggle>().ToggleAnimation();
		Assert.True(RunUntil(() => toggle.GetComponent<GalvoDexAppToggle>().knob.transform.localPosition.x == 20f));
		Assert.True(DataManager.Load().dataSet.Single(u => u.GetUsername() == "guest").isSaveEnergy);
		Assert.Equal((Color)new Color32(30, 214, 96, 255), m3D.m3DStatic.FindObject(toggle, "BaseColor").GetComponent<Image>().color);
		Frames(2);
		Assert.Equal(25, Application.targetFrameRate);

		// The country picker hands the picked row to the registration form.
		app.register.CountryPicker();
		Assert.True(RunUntil(() => m3D.m3DStatic.FindObject(canvas, "Country Picker").activeSelf));
		m3D.m3DStatic.FindObject(canvas, "RowHU").GetComponent<GalvoDexAppPickerItem>().PickerCallback();
		Assert.True(RunUntil(() => m3D.m3DStatic.FindObject(canvas, "RCountryInput").GetComponent<Text>().text == "HU"));

		// The shop opens in the browser, signed in with the login token, unless the server subscribes in-app.
		LogIn("anna", "secret");
		app.webview.ShowWebViewPayPal();
		Assert.True(Logged("Application.OpenURL: https://127.0.0.1:" + server.Port + "/galvodex.test/en/shop.php?cmd=software_details&type=galvodex&login_token=tok-anna"));
	}
}
