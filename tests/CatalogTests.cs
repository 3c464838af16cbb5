using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[CollectionDefinition("Catalog", DisableParallelization = true)]
public class CatalogCollection
{
}

/// <summary>
/// The GalvoDex catalog app (notes §3 jobs 7–11) from the start in GalvoDex_Android mode: RenderPlayer opens the
/// start's catalog canvas, which works against the one server stand-in (stubs/CatalogServer) serving Player/data and its
/// scenes file. Sign-in is not rebuilt, so every login, book code and scene access is refused: each job begins behind
/// those checks. The controls are clicked as the start's `click PATH` does. The collection runs alone: it shares the engine
/// and the persistent data folder.
/// </summary>
[Collection("Catalog")]
public class CatalogTests : IDisposable
{
	readonly LocalServer server = new LocalServer(Player.Program.DataFolder());
	readonly StringWriter console = new StringWriter();
	readonly TextWriter oldOut;
	readonly Player.Commands player = new Player.Commands(TextWriter.Null);
	GameObject canvas;

	public CatalogTests()
	{
		oldOut = Console.Out;
		Console.SetOut(TextWriter.Synchronized(console));
		GalvoDexAppDialog.activateDialog = null;
		Player.FirstScene.PlayerMode = RenderPlayerMode.GalvoDex_Android;
	}

	public void Dispose()
	{
		Console.SetOut(oldOut);
		if (Environment.GetEnvironmentVariable("CATALOG_LOG") != null)
		{
			oldOut.WriteLine(console.ToString());
		}
		EngineLoop.Reset();
		Player.FirstScene.PlayerMode = RenderPlayerMode.TelriLia_Windows;
		server.Dispose();
		DataManager.Delete();
	}

	/// <summary>
	/// Runs frames until the condition holds (at most 20 s of wall time), 5 ms apart, so the simulated
	/// clock (20 ms a frame) does not run far ahead of the real network.
	/// </summary>
	static bool RunUntil(Func<bool> done)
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

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			EngineLoop.RunFrame();
		}
	}

	GalvoDexFreeViewManager Manager
	{
		get { return canvas.GetComponent<GalvoDexFreeViewManager>(); }
	}

	bool Idle()
	{
		return Manager.doneLoading && !Manager.IsLoading();
	}

	bool Logged(string part)
	{
		lock (console)
		{
			return console.ToString().Contains(part);
		}
	}

	string[] Seen(string part)
	{
		return server.Requests().Where(r => r.Contains(part)).ToArray();
	}

	/// <summary>Starts as the program does with no user stored (or the one given, or an older version's favourites), and runs until the catalog shows its first page.</summary>
	void Open(UserData stored = null, string oldFavourites = null)
	{
		EngineLoop.Reset();
		// The start points the engine at the data folder, so the user is stored after it (the scene wakes at the first frame).
		Player.Program.Start();
		DataManager.Delete();
		if (oldFavourites != null)
		{
			PlayerPrefs.SetString("Favorites", oldFavourites);
		}
		if (stored != null)
		{
			UserDataSet set = new UserDataSet();
			set.dataSet.Add(stored);
			DataManager.Save(set);
		}
		Assert.True(RunUntil(() => (canvas = GameObject.Find("galvoDexFreeViewCanvas")) != null && Manager.containersSet && Idle()), "the catalog did not load");
	}

	/// <summary>Clicks the control at the path (a uGUI click, as the start's click command gives it).</summary>
	void Click(string path)
	{
		Assert.True(GameObject.Find(path) != null, "no control at " + path);
		player.Execute("click \"" + path + "\"");
	}

	/// <summary>The path of a control of the first tile of the page.</summary>
	string FirstTile(string control)
	{
		return "galvoDexFreeViewCanvas/Scroll/" + Manager.pageHolder.name + "/projectContainer_big(Clone)/" + control;
	}

	static GalvoDexAppProject Tile(string title)
	{
		return UnityEngine.Object.FindObjectsOfType<GalvoDexAppProject>().Single(p => p.container.title == title);
	}

	static string[] Titles()
	{
		return app.manager.containers.Select(c => c.title).ToArray();
	}

	/// <summary>Clicks a category's button and waits for the list.</summary>
	void Pick(CatType category)
	{
		Click("galvoDexFreeViewCanvas/Categories/" + category + "Image");
		Assert.True(RunUntil(() => app.category.currentCategory == category && Idle()), "category " + category + " did not load");
	}

	/// <summary>Opens the login panel, types the name and password into its fields, clicks its button and waits until the login has ended.</summary>
	void LogIn(string name, string password)
	{
		Click("galvoDexFreeViewCanvas/LoginButton");
		Assert.True(RunUntil(() => app.panels.IsPanelActive("Login")), "the login panel did not open");
		m3D.m3DStatic.FindObject(canvas, "LLogin").GetComponent<InputField>().text = name;
		m3D.m3DStatic.FindObject(canvas, "LPassword").GetComponent<InputField>().text = password;
		int before = Seen("/Mobile/api/auth").Length;
		Click("galvoDexFreeViewCanvas/Login/LoginSubmit");
		Assert.True(RunUntil(() => Seen("/Mobile/api/auth").Length > before && !app.manager.IsLoading("Login") && Idle()), "the login did not end");
	}

	[Fact]
	public void CatalogOpensFromTheStartAndATapAsksAGuestToLogIn()
	{
		Open();
		Assert.Equal(new[] { "Heart", "Cell", "Kidney stones", "Pyramid", "Lever" }, Titles());
		Assert.Equal(5, UnityEngine.Object.FindObjectsOfType<GalvoDexAppProject>().Length);
		Assert.True(Tile("Heart").giftImage.activeSelf);
		Assert.False(Tile("Cell").giftImage.activeSelf);

		// The server refuses the scene: a guest is asked to log in or register, and no scene starts.
		Click(FirstTile("PlayButton"));
		Assert.True(RunUntil(() => GalvoDexAppDialog.activateDialog != null), "no dialog came");
		Assert.Equal("Registration", GalvoDexAppDialog.activateDialog.name);
		Assert.Single(Seen("/Lexikon/api/open3D"));
		Frames(30);
		Assert.True(canvas.activeSelf);
		Assert.Empty(app.manager.playQueue);
		Assert.False(Logged("internals="));

		// "Log in" opens the login panel, to play the scene after it, and the tiles' play buttons work again.
		Click("galvoDexFreeViewCanvas/Registration/Buttons/Registration Yes");
		Assert.Null(GalvoDexAppDialog.activateDialog);
		Assert.True(RunUntil(() => app.panels.IsPanelActive("Login")), "the login panel did not open");
		Assert.Equal("Heart", app.login.containerToPlay.title);
		Assert.True(Tile("Heart").play.transform.parent.GetComponent<Button>().interactable);
	}

	[Fact]
	public void CategoriesFavouritesAndRecentsListTheirScenes()
	{
		Open();
		Pick(CatType.BIO);
		Assert.Equal(new[] { "Heart", "Cell", "Kidney stones" }, Titles());
		Assert.Contains("subject_id=BIO", Seen("/Media/api/list").Last());

		// A star toggles the favourite and stores it for the user; the favourites list is read back by id.
		Click(FirstTile("Fav"));
		Assert.Equal("101#1010", app.controller.favorites);
		Assert.Equal("101#1010", DataManager.Load().dataSet.Single(u => u.GetUsername() == "guest").favorites);
		Pick(CatType.FAV);
		Assert.Equal(new[] { "Heart" }, Titles());
		Assert.Contains("lexikon_id=1010", Seen("/Media/api/detail").Last());

		// Recently played is empty: picking it only tells so and keeps the list.
		Click("galvoDexFreeViewCanvas/Categories/RECImage");
		Assert.True(RunUntil(() => Logged("Toast: Nothing played yet")));
		Assert.Equal(CatType.FAV, app.category.currentCategory);
		Click(FirstTile("Fav"));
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
	public void AReplayedSceneStaysInTheRecentList()
	{
		Open();
		// Heart, Cell and Heart again are played, as each play records its scene.
		foreach (string title in new[] { "Heart", "Cell", "Heart" })
		{
			app.manager.StartCoroutine(app.manager.AddtoPlayed(Tile(title).container));
		}
		Assert.Equal("101#1010 102#1020 101#1010", app.controller.played);

		// The list drops the repeat alone, and the history saved for the user keeps both scenes.
		Pick(CatType.REC);
		Assert.Equal(new[] { "Heart", "Cell" }, Titles());
		Assert.Equal("101#1010 102#1020", DataManager.Load().dataSet.Single(u => u.GetUsername() == "guest").played);
		Pick(CatType.BIO);
		Pick(CatType.REC);
		Assert.Equal(new[] { "Heart", "Cell" }, Titles());
	}

	[Fact]
	public void SearchListsTheMatchingScenes()
	{
		Open();
		app.search.searchInputField.text = "kidney stones";
		Click("galvoDexFreeViewCanvas/Finder/SearchButton");
		Assert.True(RunUntil(() => app.controller.isSearchActive && Idle() && Titles().Length == 1), "the search did not list");
		Assert.Equal(new[] { "Kidney stones" }, Titles());
		Assert.Contains("search=kidney%2Bstones", Seen("/Media/api/list").Last());
		Assert.True(Logged("Toast: Results: 1"));

		// One character starts no search.
		int lists = Seen("/Media/api/list").Length;
		app.search.searchInputField.text = "r";
		Click("galvoDexFreeViewCanvas/Finder/SearchButton");
		Frames(30);
		Assert.Equal(lists, Seen("/Media/api/list").Length);
	}

	[Fact]
	public void ARestoredSearchLoadsItsNextPage()
	{
		// A server of 21 scenes that the search "bone" finds: two pages of search results.
		string folder = Path.Combine(Path.GetTempPath(), "CatalogBones-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(folder, "catalog"));
		File.Copy(Path.Combine(Player.Program.DataFolder(), "catalog", "thumbnail.png"), Path.Combine(folder, "catalog", "thumbnail.png"));
		File.WriteAllText(Path.Combine(folder, "catalog", "scenes.txt"), "{" + string.Join(",", Enumerable.Range(1, 21).Select(i => "\"" + (400 + i) + "\": {\"url\": \"scene-bone-" + (4000 + i) + "\", \"title\": \"Bone " + i + "\", \"isFree\": false, \"category\": \"BIO/Skeleton\"}")) + "}");
		try
		{
			using (LocalServer bones = new LocalServer(folder))
			{
				Open();
				app.search.LoadFromStateSearch("bone");
				Assert.True(RunUntil(() => !app.manager.IsLoading("Search") && Idle() && Titles().Length == 20), "the search did not list");

				// Load more asks for the search's second page, not the plain list's.
				app.manager.LoadMore();
				Assert.True(RunUntil(() => Idle() && Titles().Length == 21), "no more scenes came");
				Assert.Contains("search=bone&page=2", bones.Requests().Last(r => r.Contains("/Media/api/list")));
			}
		}
		finally
		{
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void LoginIsRefusedAfterTheServerCheckAndNoUserIsStored()
	{
		Open();
		LogIn("anna", "secret");
		// The server's config is asked first; the refused login is retried once, which ends the config check, and the error shows.
		Assert.True(RunUntil(() => app.login.loginErrorText.GetComponent<Text>().text != string.Empty), "no login error");
		Assert.Single(Seen("/Mobile/api/auth?loginname=anna&password=secret"));
		Assert.Single(Seen("/Mobile/api/mw_config"));
		Assert.Equal("Wrong name or password", app.login.loginErrorText.GetComponent<Text>().text);
		Assert.False(app.login.IsLoggedIn());
		Assert.True(app.login.loginButton.activeSelf);
		Assert.DoesNotContain(DataManager.Load().dataSet, u => u.GetUsername() == "anna");
	}

	[Fact]
	public void RegistrationIsRefusedAndItsErrorShows()
	{
		Open();
		// A refused scene's "Register" opens the registration panel; past its age question, the form shows the first country.
		Click(FirstTile("PlayButton"));
		Assert.True(RunUntil(() => GalvoDexAppDialog.activateDialog != null), "no dialog came");
		Click("galvoDexFreeViewCanvas/Registration/Buttons/Registration No");
		Assert.True(RunUntil(() => app.panels.IsPanelActive("Register")), "the registration did not open");
		Click("galvoDexFreeViewCanvas/Register/AgePanel/Over16");
		GameObject form = m3D.m3DStatic.FindObject(canvas, "Registration");
		Text country = m3D.m3DStatic.FindObject(form, "RCountryInput").GetComponent<Text>();
		Assert.Equal("Austria", country.text);

		// A one-word name is refused by the form; a full name goes to the server with the picked country's code.
		m3D.m3DStatic.FindObject(form, "REmail").GetComponent<InputField>().text = "anna@example.org";
		m3D.m3DStatic.FindObject(form, "RPassword").GetComponent<InputField>().text = "secret123";
		m3D.m3DStatic.FindObject(form, "RName").GetComponent<InputField>().text = "Anna";
		Click("galvoDexFreeViewCanvas/Register/Registration/RegisterButton");
		Assert.True(RunUntil(() => !app.register.registrationInProgress));
		Assert.Equal("Give your first and last name", m3D.m3DStatic.FindObject(form, "register_online").GetComponent<Text>().text);
		m3D.m3DStatic.FindObject(form, "RName").GetComponent<InputField>().text = "Anna Kovacs";
		Click("galvoDexFreeViewCanvas/Register/Registration/RCountryInput");
		Assert.True(RunUntil(() => m3D.m3DStatic.FindObject(canvas, "Country Picker").activeSelf));
		Assert.Equal(4, m3D.m3DStatic.FindObject(canvas, "PickerHolderCountry(Clone)").transform.childCount);
		player.Execute("click \"galvoDexFreeViewCanvas/Country Picker/Country Picker Scroll/PickerHolderCountry(Clone)/PickerPrefab(Clone)[1]\"");
		Assert.True(RunUntil(() => country.text == "Germany"));
		Click("galvoDexFreeViewCanvas/Register/Registration/RegisterButton");
		Assert.True(RunUntil(() => Seen("/Mobile/api/register").Length == 1 && !app.register.registrationInProgress), "the registration did not end");
		Assert.Contains("reg_email=anna%40example.org", Seen("/Mobile/api/register").Single());
		Assert.Contains("reg_country_id=DE", Seen("/Mobile/api/register").Single());
		// The password goes in the posted form, not in the address.
		Assert.StartsWith("POST ", Seen("/Mobile/api/register").Single());
		Assert.DoesNotContain("secret123", Seen("/Mobile/api/register").Single());
		Assert.Equal("The registration failed", m3D.m3DStatic.FindObject(form, "register_error").GetComponent<Text>().text);
		Assert.True(m3D.m3DStatic.FindObject(form, "register_online").activeSelf);
	}

	[Fact]
	public void DetailsShowTheSceneWithItsScreenshotsAndRelatedScenes()
	{
		Open();
		Click(FirstTile("Details"));
		Assert.True(RunUntil(() => app.panels.IsPanelActive("DetailsSheet") && Idle()), "the details did not open");
		Assert.Equal("Heart", app.details.title.GetComponent<Text>().text);
		// The scene's dbinit names its screenshots (one for each control button); its related scenes are those of its subject.
		Assert.Equal(2, Seen("/elnono3D/BIO/Human/101/preview/").Length);
		Assert.Single(Seen("related_json&azon=101"));
		GalvoDexAppProject[] related = m3D.m3DStatic.FindObject(canvas, "RelatedsHolder").GetComponentsInChildren<GalvoDexAppProject>();
		Assert.Equal(new[] { "Cell", "Kidney stones" }, related.Select(p => p.container.title).ToArray());
	}

	[Fact]
	public void DetailsOfASceneWithNoRelatedScenesFinishLoading()
	{
		Open();
		// The pyramid is the only scene of its subject, so its related list comes back empty.
		Pick(CatType.MAT);
		Click(FirstTile("Details"));
		Assert.True(RunUntil(() => app.panels.IsPanelActive("DetailsSheet") && Idle()), "the details did not finish loading");
		Assert.Equal("Pyramid", app.details.title.GetComponent<Text>().text);
		Assert.Single(Seen("related_json&azon=201"));
	}

	[Fact]
	public void AnOlderVersionsFavouritesAreAllMovedToTheGuest()
	{
		Open(null, "101#1010 1#1010");
		Assert.Equal("101#1010 1#1010", DataManager.Load().dataSet.Single(u => u.GetUsername() == "guest").favorites.Trim());
		Assert.False(PlayerPrefs.HasKey("Favorites"));

		// An entry that holds the Heart's id inside it is not the Heart's: the Heart's star adds it and leaves that entry whole.
		Pick(CatType.BIO);
		app.controller.favorites = "1101#1010";
		Click(FirstTile("Fav"));
		Assert.Equal("1101#1010 101#1010", app.controller.favorites);
	}

	[Fact]
	public void TheStoredUserIsRefusedAtTheStart()
	{
		Open(new UserData("anna", "secret", true, "eu", "en"));
		Assert.Contains("loginname=anna&password=secret", Seen("/Mobile/api/auth").Single());
		Assert.False(app.login.IsLoggedIn());
		Assert.NotEqual(SubscriptionType.freeUser, app.manager.galvodexLoginInfo.subscriptionType);
		Assert.NotEqual(SubscriptionType.premiumUser, app.manager.galvodexLoginInfo.subscriptionType);
	}

	[Fact]
	public void BookCodeSendsAGuestToLogInAndSendsNoCodeForAGuest()
	{
		Open();
		Click("galvoDexFreeViewCanvas/BookCodeButton");
		Assert.True(RunUntil(() => app.panels.IsPanelActive("Login")));
		Assert.True(Logged("Toast: Log in to enter a book code"));

		// Only a logged-in user's code goes to the server (a guest is never shown the book code panel).
		GalvoDexAppBookCodePanel panel = app.bookcode;
		panel.fields[0].field.text = "ab12";
		panel.fields[1].field.text = "cd34";
		panel.CallConnectCode();
		Frames(30);
		Assert.Empty(Seen("redeem_book_code"));
	}

	/// <summary>Names the camera's picture in the setting (Player/data/camera.txt): a file under Player/data, or a QR code of the text made here.</summary>
	static void CameraSees(string file, string code = null)
	{
		if (code != null)
		{
			ZXing.Rendering.PixelData data = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.QR_CODE, Options = { Width = 640, Height = 360 } }.Write(code);
			Texture2D picture = new Texture2D(data.Width, data.Height);
			picture.SetPixels32(Enumerable.Range(0, data.Width * data.Height).Select(i => new Color32(data.Pixels[i * 4 + 2], data.Pixels[i * 4 + 1], data.Pixels[i * 4], 255)).ToArray());
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, file), picture.EncodeToPNG());
			file = "persistent/" + file;
		}
		File.WriteAllText(Path.Combine(Player.Program.DataFolder(), "camera.txt"), file);
	}

	/// <summary>Opens the QR panel (as its button does) and runs until the toast shows; whether the reader's box showed the text meanwhile.</summary>
	bool ScanShows(string text, string toast)
	{
		bool shown = false;
		Click("galvoDexFreeViewCanvas/QRButton");
		Assert.True(RunUntil(() => (shown |= GUIUtility.LastFrameControls.Any(c => c.kind == "Box" && c.text == text)) && Logged("Toast: " + toast)));
		return shown;
	}

	[Fact]
	public void TheQRPanelReadsASceneCodeFromTheCameraAndAsksAGuestToLogIn()
	{
		try
		{
			Open();
			CameraSees("qr.png", "https://qr.example/qr/B12");
			Assert.True(ScanShows("https://qr.example/qr/B12", "Log in to open this scene"));
			Assert.Contains("/galvodex.local/service_ng/js/qr_data.txt", Seen("qr_data").Single());
			Assert.Equal("102", app.qr.qrData["B12"]["sceneId"].ToString());
			Assert.Single(Seen("/Lexikon/api/open3D"));
			Assert.True(app.panels.IsPanelActive("Login"));
			Assert.False(Logged("internals="));
		}
		finally
		{
			File.Delete(Path.Combine(Player.Program.DataFolder(), "camera.txt"));
		}
	}

	[Fact]
	public void APictureWithNoCodeShowsNothingAndACodeOfNoSceneIsNotValid()
	{
		try
		{
			Open();
			CameraSees("catalog/thumbnail.png");
			Click("galvoDexFreeViewCanvas/QRButton");
			Assert.True(RunUntil(() => app.qr.qrData != null));
			Frames(150);
			Assert.DoesNotContain(GUIUtility.LastFrameControls, c => c.kind == "Box");
			Assert.False(Logged("Toast: "));

			// The panel closed and opened again: the camera opens the new picture.
			Click("galvoDexFreeViewCanvas/QRButton");
			Assert.True(RunUntil(() => !app.qr.easyARObject.activeSelf));
			CameraSees("qr.png", "https://qr.example/qr/X9");
			Assert.True(ScanShows("https://qr.example/qr/X9", "Not a valid code"));
			Assert.Empty(Seen("/Lexikon/api/open3D"));
		}
		finally
		{
			File.Delete(Path.Combine(Player.Program.DataFolder(), "camera.txt"));
		}
	}

	[Fact]
	public void ScalingALanguageRowAgainScalesItsFlagOnce()
	{
		Open();
		GameObject row = m3D.m3DStatic.FindObject(canvas, "language_en");
		RectTransform flag = m3D.m3DStatic.FindObject(row, "Flag").GetComponent<RectTransform>();
		Text caption = m3D.m3DStatic.FindObject(row, "Caption").GetComponent<Text>();
		Vector2 size = flag.sizeDelta;
		int fontSize = caption.fontSize;
		ProccesTextParameterObject scale = new ProccesTextParameterObject { obj = row, divider = 1.5f, scaleMatchingImage = true };
		app.texts.ScaleSimpleTexts(scale);
		app.texts.ScaleSimpleTexts(scale);
		Assert.Equal((int)(fontSize * 1.5f), caption.fontSize);
		Assert.Equal(size * 1.5f, flag.sizeDelta);
	}

	[Fact]
	public void ServerCheckAndEnergySwitch()
	{
		Open();
		// The server picker builds each server's address from its own settings; a server that does not answer its ping is offline.
		Server other = new Server();
		other.id = "off";
		other.useWWW = true;
		other.serverPrefix = "127.0.0.1:1/";
		other.serverPostfix = "x";
		Assert.Equal("http://www.127.0.0.1:1/galvodex.x", app.server.CreateUrlForServer(other));
		Assert.Equal(server.url + "/galvodex.local", app.server.CreateUrl());
		app.manager.StartCoroutine(app.server.CheckInternetConnection("http://127.0.0.1:1"));
		Assert.True(RunUntil(() => !app.server.internet.online));
		app.manager.StartCoroutine(app.server.CheckInternetConnection(app.server.CreateUrl()));
		Assert.True(RunUntil(() => app.server.internet.online && !app.manager.IsLoading("Internet")), "the catalog did not find the server again");

		// The options page's energy-saving switch stores its option for the user and slows the idle frame rate.
		Click("galvoDexFreeViewCanvas/OptionsButton");
		Assert.True(RunUntil(() => app.panels.IsPanelActive("Options")), "the options did not open");
		GameObject toggle = m3D.m3DStatic.FindObject(canvas, "SaveEnergyToggle");
		Click("galvoDexFreeViewCanvas/Options/SaveEnergyToggle");
		Assert.True(RunUntil(() => toggle.GetComponent<GalvoDexAppToggle>().knob.transform.localPosition.x == 20f));
		Assert.True(DataManager.Load().dataSet.Single(u => u.GetUsername() == "guest").isSaveEnergy);
		Assert.Equal((Color)new Color32(30, 214, 96, 255), m3D.m3DStatic.FindObject(toggle, "BaseColor").GetComponent<Image>().color);
		Frames(2);
		Assert.Equal(25, Application.targetFrameRate);
	}
}
