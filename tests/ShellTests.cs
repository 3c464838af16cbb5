using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The one server stand-in (stubs/CatalogServer), run here on a free port of 127.0.0.1 and serving a folder; the start's
/// addresses (the service's baseUrl, at the port its setting names) are moved to that port. Its requests are kept, one
/// "METHOD PATH?QUERY" each. Stops when disposed.
/// </summary>
internal sealed class LocalServer : IDisposable
{
	private readonly StringWriter log = new StringWriter();
	private readonly TextWriter synchronizedLog;
	private readonly CatalogServer.Server server;
	private string madeFolder;
	internal readonly int port;
	internal readonly string url;

	internal LocalServer(string folder)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		url = "http://127.0.0.1:" + port;
		synchronizedLog = TextWriter.Synchronized(log);
		server = new CatalogServer.Server(port, folder, synchronizedLog);
		Player.FirstScene.ServerPort = port;
	}

	/// <summary>A server of a new folder holding the files given (a path, then its text), removed when the server stops.</summary>
	internal static LocalServer OfFiles(params string[] pathsAndTexts)
	{
		string folder = Path.Combine(Path.GetTempPath(), "LocalServer-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		for (int i = 0; i < pathsAndTexts.Length; i += 2)
		{
			string file = Path.Combine(folder, pathsAndTexts[i]);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, pathsAndTexts[i + 1]);
		}
		LocalServer server = new LocalServer(folder);
		server.madeFolder = folder;
		return server;
	}

	internal List<string> Requests()
	{
		lock (synchronizedLog)
		{
			return log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries).ToList();
		}
	}

	public void Dispose()
	{
		server.Dispose();
		Player.FirstScene.ServerPort = 0;
		if (madeFolder != null)
		{
			Directory.Delete(madeFolder, true);
		}
	}
}

/// <summary>The player shell's jobs, each from the start (the first scene the program builds) or joined to it as a scene would be.</summary>
[Collection("Engine")]
public class ShellTests
{
	private static kWindowDialog LoadFailedDialog()
	{
		return k.windowDialogManager != null ? k.windowDialogManager.GetWindowDialog(kConstants.WDIALOG_LOAD_FAILED_WINDOW) : null;
	}

	[Fact]
	public void HostBundleRequestPostsVersioningThenShowsTheLoadFailedDialogForAnEmptyBundle()
	{
		using (LocalServer server = LocalServer.OfFiles("MOZ/tool/proj/bundle/desktop/MainBundle/proj.d3d.txt", "3\n0", "MOZ/tool/proj/bundle/desktop/MainBundle/proj.d3d", "bundle bytes"))
		{
			StartTests.StartScene(0);
			kService first = k.service;

			// The host asks for the bundle as it does right after it has started the player.
			GameObject.Find("RENDERPLAYER_MANAGER").SendMessage("RunAsValdatroApp", "{\"bundleUrl\":\"" + server.url + "/MOZ/tool/proj\",\"globals\":{}}");
			RenderPlayerBundleLoadFailed failed = RenderPlayer.renderPlayer.bundleLoadFailedDisplay;
			// Frames 10 ms apart, so the bundle's downloads keep pace with the content's own start (simulated time, 20 ms a
			// frame): the content must not become ready before the load fails, or the failure is not shown.
			StartTests.RunUntil(() => LoadFailedDialog() != null && LoadFailedDialog().enabled, 900, 10);

			// The server has no versioning answer (it grants nothing), so the player goes on to the bundle.
			Assert.StartsWith("POST /versioning", ShellRequests(server)[0]);
			Assert.True(Asked(server, "GET /MOZ/tool/proj/bundle/desktop/MainBundle/proj.d3d.txt"));
			Assert.True(Asked(server, "GET /MOZ/tool/proj/bundle/desktop/MainBundle/proj.d3d"));

			// The bundle holds no scene, so the load fails: the running content is cleared and the error shown in a dialog of the
			// blank scene that the display loads.
			Assert.False(RenderPlayer.renderPlayer.loadingInProgress);
			Assert.True(failed.gameObject.activeSelf);
			Assert.Equal("errorUnknown", failed.errorId);
			Assert.True(first == null && k.service != null);
			Assert.Equal("The scene could not be loaded.", kJson.JsonToString(kData.language.service["windows"]["loadFailedDialog"]["dialogMessage"]));
		}
	}

	[Fact]
	public void HostBundleRequestGoesOnToTheBundleWhenNoConfigFileNamesASkin()
	{
		using (LocalServer server = LocalServer.OfFiles("MOZ/tool/proj/bundle/desktop/MainBundle/proj.d3d.txt", "3\n0", "MOZ/tool/proj/bundle/desktop/MainBundle/proj.d3d", "bundle bytes"))
		{
			StartTests.StartScene(0);
			// The host's service names no skin, nor does its dbinit override: the loader takes the default skin.
			RenderPlayer.renderPlayer.serviceJson = new TextAsset(RenderPlayer.renderPlayer.serviceJson.text.Replace("\"skin\": \"Default\",", string.Empty));

			GameObject.Find("RENDERPLAYER_MANAGER").SendMessage("RunAsValdatroApp", "{\"bundleUrl\":\"" + server.url + "/MOZ/tool/proj\",\"globals\":{}}");
			StartTests.RunUntil(() => Asked(server, "GET /MOZ/tool/proj/bundle/desktop/MainBundle/proj.d3d") && !RenderPlayer.renderPlayer.loadingInProgress, 900, 10);

			Assert.True(Asked(server, "GET /MOZ/tool/proj/bundle/desktop/MainBundle/proj.d3d.txt"));
			Assert.True(Asked(server, "GET /MOZ/tool/proj/bundle/desktop/MainBundle/proj.d3d"));
		}
	}

	[Fact]
	public void ProjectsDirRequestAnsweredWithoutJsonShowsTheLoadFailedDialog()
	{
		using (LocalServer server = LocalServer.OfFiles())
		{
			StartTests.StartScene(0);

			// The host asks for a projects directory; the server has none there and answers its page of text, not JSON.
			GameObject.Find("RENDERPLAYER_MANAGER").SendMessage("RunAsValdatroApp", "{\"bundleUrl\":\"" + server.url + "/MOZ/projects/\",\"globals\":{}}");
			StartTests.RunUntil(() => LoadFailedDialog() != null && LoadFailedDialog().enabled, 900, 10);

			Assert.True(Asked(server, "POST /MOZ/projects/"));
			Assert.True(LoadFailedDialog() != null && LoadFailedDialog().enabled);
			Assert.Equal("errorNotFound", RenderPlayer.renderPlayer.bundleLoadFailedDisplay.errorId);
			Assert.False(RenderPlayer.renderPlayer.loadingInProgress);
		}
	}

	[Fact]
	public void ProjectsDirRequestPostsTheDirectory()
	{
		using (LocalServer server = LocalServer.OfFiles())
		{
			StartTests.StartScene(0);
			// The projects directory's server: it keeps the request's form and answers that the directory is closed.
			string posted = null;
			TcpListener projects = Answering("HTTP/1.1 200 OK\r\nContent-Length: 18\r\nConnection: close\r\n\r\n{\"error\":\"closed\"}", body => posted = body);
			string projectsUrl = "http://127.0.0.1:" + ((IPEndPoint)projects.LocalEndpoint).Port + "/MOZ/projects/";

			GameObject.Find("RENDERPLAYER_MANAGER").SendMessage("RunAsValdatroApp", "{\"bundleUrl\":\"" + projectsUrl + "\",\"globals\":{}}");
			StartTests.RunUntil(() => posted != null && !RenderPlayer.renderPlayer.loadingInProgress, 900, 10);
			projects.Stop();

			Assert.StartsWith("projectsDir=", posted);
		}
	}

	[Fact]
	public void VersioningThatGetsNoAnswerWaitsInFramesAndItsErrorLetsTheLoadGoOn()
	{
		using (LocalServer server = LocalServer.OfFiles())
		{
			StartTests.StartScene(600);
			// The host's service points the versioning request at a server that takes it and never answers.
			TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
			silent.Start();
			InternalData host = RenderPlayer.renderPlayer.internalDataService;
			host.internalFiles.service = new TextAsset(host.internalFiles.service.text.Replace(server.url, "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port));

			System.Diagnostics.Stopwatch waited = System.Diagnostics.Stopwatch.StartNew();
			GameObject.Find("RENDERPLAYER_MANAGER").SendMessage("RunAsValdatroApp", "{\"bundleUrl\":\"" + server.url + "/MOZ/tool/proj\",\"globals\":{}}");
			StartTests.RunUntil(() => false, 30);
			Assert.True(waited.Elapsed.TotalSeconds < 5, "the frames stopped for " + waited.Elapsed);
			Assert.Empty(ShellRequests(server));

			// The server goes away: the request ends in its error, and the load goes on to the bundle.
			silent.Stop();
			StartTests.RunUntil(() => ShellRequests(server).Count > 0, 600);
			Assert.Contains("GET /MOZ/tool/proj/bundle/desktop/MainBundle/proj.d3d.txt", server.Requests());
		}
	}

	/// <summary>Runs the frames with the console captured; what was written.</summary>
	private static string Logged(System.Action run)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			run();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}

	private static void Frames(int n)
	{
		StartTests.RunUntil(() => false, n);
	}

	[Fact]
	public void HostRequestsChangeFullScreenAndGetTheStateThroughTheExternalChannel()
	{
		StartTests.StartScene(600);
		GameObject host = GameObject.Find("RENDERPLAYER_MANAGER");
		string log = Logged(() =>
		{
			host.SendMessage("ExecuteTelriLiaRequest", "{\"OnRequestForFullScreen\":{\"fullScreen\":1}}");
			Frames(60);
			host.SendMessage("ExecuteTelriLiaRequest", "{\"OnRequestForUpdateState\":{}}");
		});
		Assert.True(kGlobals.fullScreen);
		Assert.Equal(ControlBarState.Closed, k.controlBar.GetState());

		// The state goes to the host as Base64 JSON: the player's globals, the language among them.
		string prefix = "TelriLia<< {\"OnUpdateState\":{\"state\":\"";
		int at = log.IndexOf(prefix);
		Assert.True(at >= 0, log);
		string base64 = log.Substring(at + prefix.Length, log.IndexOf('"', at + prefix.Length) - at - prefix.Length);
		LitJson.JsonData state = LitJson.JsonMapper.ToObject(Encoding.UTF8.GetString(Convert.FromBase64String(base64)));
		Assert.Equal("en", state["globals"]["language"].ToString());

		// A request whose value has the wrong type is refused; a valid one leaves full screen again.
		host.SendMessage("ExecuteTelriLiaRequest", "{\"OnRequestForFullScreen\":{\"fullScreen\":\"0\"}}");
		Assert.True(kGlobals.fullScreen);
		host.SendMessage("ExecuteTelriLiaRequest", "{\"OnRequestForFullScreen\":{\"fullScreen\":0}}");
		Assert.False(kGlobals.fullScreen);
	}

	[Fact]
	public void SelfUpdateChecksTheVersionFileAndOfflineListKeepsOnlyCachedBundles()
	{
		// Version 6 is out, but this build (4) is below the minimum that may update itself: nothing is downloaded.
		using (LocalServer server = LocalServer.OfFiles("elnono3D/service_ng/install/update/version.txt", "{\"TelriLia\":{\"Windows_updater\":{\"latest_version\":6,\"minimum_version\":5,\"updater_url\":\"/updater.exe\"}}}"))
		{
			StartTests.StartScene(0);
			RenderPlayerSelfUpdater.updateChecked = false;
			RenderPlayer.renderPlayer.buildNumber = "4";

			// The offline list as an earlier run saved it: one bundle still in the cache, one not.
			RenderPlayerBundleVersionData version = new RenderPlayerBundleVersionData(3, 0u, new DateTime(2020, 1, 1));
			string cached = LitJson.JsonMapper.ToJson(new RenderPlayerOfflineBundleStruct("MOZ", "tool", "kept", version, true));
			string gone = LitJson.JsonMapper.ToJson(new RenderPlayerOfflineBundleStruct("MOZ", "tool", "gone", version, true));
			PlayerPrefs.SetString("RENDERPLAYER_OFFLINE_BUNDLE_LIST", cached + "\n" + gone + "\n");
			Caching.Add("kept.d3d", 3);

			string log = Logged(() => StartTests.RunUntil(() => RenderPlayerSelfUpdater.updateChecked, 900));

			Assert.Contains("Updater: No update available for this version.", log);
			Assert.Equal(new List<string> { "GET /elnono3D/service_ng/install/update/version.txt" }, ShellRequests(server));
			Assert.NotNull(RenderPlayer.offlineBundleManager.GetOfflineBundleStruct("kept"));
			Assert.Null(RenderPlayer.offlineBundleManager.GetOfflineBundleStruct("gone"));
			Assert.DoesNotContain("gone", PlayerPrefs.GetString("RENDERPLAYER_OFFLINE_BUNDLE_LIST"));
		}
	}

	[Fact]
	public void Menu3DAndHistoryAskTheServerForTheirBundles()
	{
		using (LocalServer server = LocalServer.OfFiles())
		{
			StartTests.StartScene(0);
			StartTests.RunUntil(() => kGlobals.sceneStarted, 600);
			string first = RenderPlayer.renderPlayer.bundleUrlHistory[0];
			Assert.StartsWith("file://", first);

			// The 3D-menu button's message: the menu bundle is asked for at the service's base address. It holds nothing,
			// so the running scene stays and the history does not grow.
			GameObject host = GameObject.Find("RENDERPLAYER_MANAGER");
			host.SendMessage("OnExternalExecuteMenu3D", new object[0]);
			StartTests.RunUntil(() => Asked(server, "GET /MOZ/tool/3dmenu/bundle/desktop/MainBundle/3dmenu.d3d.txt") && !RenderPlayer.renderPlayer.loadingInProgress, 600);
			Assert.Equal(new string[] { first }, RenderPlayer.renderPlayer.bundleUrlHistory);
			Assert.True(kGlobals.sceneStarted);

			// With two bundles in the history (the second opened at its "b2" button), back asks for the first and
			// forward for the second.
			RenderPlayer.renderPlayer.bundleUrlHistory = new string[] { server.url + "/MOZ/tool/a", server.url + "/MOZ/tool/b#" + kConverter.EncodeBase64("{\"locals\":{\"initButton\":\"b2\"}}") };
			host.SendMessage("LoadNextBundle");
			StartTests.RunUntil(() => Asked(server, "GET /MOZ/tool/b/bundle/desktop/MainBundle/b.d3d.txt") && !RenderPlayer.renderPlayer.loadingInProgress, 600);
			host.SendMessage("LoadPreviousBundle");
			StartTests.RunUntil(() => Asked(server, "GET /MOZ/tool/a/bundle/desktop/MainBundle/a.d3d.txt") && !RenderPlayer.renderPlayer.loadingInProgress, 600);
			Assert.True(Asked(server, "GET /MOZ/tool/a/bundle/desktop/MainBundle/a.d3d.txt"));
		}
	}

	[Fact]
	public void GoingBackInTheHistoryKeepsTheForwardEntry()
	{
		using (LocalServer server = LocalServer.OfFiles())
		{
			StartTests.StartScene(600);
			RenderPlayer player = RenderPlayer.renderPlayer;
			GameObject host = GameObject.Find("RENDERPLAYER_MANAGER");
			GameObject content = GameObject.Find("Main Service");
			// Bundles at an address that takes the requests and never answers; each is joined as the start joins a loaded
			// bundle once its load has begun.
			TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
			silent.Start();
			string a = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/MOZ/tool/a";
			string b = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/MOZ/tool/b";
			System.Action<string> join = url =>
			{
				StartTests.RunUntil(() => player.loadingInProgress, 600);
				player.GetProjectAssetBundleContainers(url);
				player.SetBundleGameObject(content);
				player.EndSuccessfullBundleLoadProcess(content, url.Substring(url.LastIndexOf('/') + 1));
			};

			// The host opens a, after the start's bundle; that first entry is b's address.
			host.SendMessage("RunAsValdatroApp", "{\"bundleUrl\":\"" + a + "\",\"globals\":{}}");
			join(a);
			player.bundleUrlHistory[0] = b;
			Assert.Equal(new string[] { b, a }, player.bundleUrlHistory);

			// Back to b: the history keeps a ahead of it, and forward opens a again.
			host.SendMessage("LoadPreviousBundle");
			join(b);
			Assert.Equal(new string[] { b, a }, player.bundleUrlHistory);
			host.SendMessage("LoadNextBundle");
			Assert.True(StartTests.RunUntil(() => player.loadingInProgress, 600) < 600);
			silent.Stop();
		}
	}

	[Fact]
	public void ProxyErrorShowsTheProxyWindowAndSavedSettingsReloadTheScene()
	{
		using (LocalServer server = LocalServer.OfFiles())
		{
			StartTests.StartScene(0);
			PlayerPrefs.DeleteKey(kConstants.PLAYERPREFS_PROXY_SERVER);
			PlayerPrefs.DeleteKey(kConstants.PLAYERPREFS_PROXY_USERNAME);
			PlayerPrefs.DeleteKey(kConstants.PLAYERPREFS_PROXY_PASSWORD);
			// The start's proxy window, beside the load-failed display.
			WindowProxySettings window = GameObject.Find("RENDERPLAYER_MANAGER/proxySettings").GetComponent<WindowProxySettings>();
			GameObject host = GameObject.Find("RENDERPLAYER_MANAGER");

			// A bundle load fails as a proxy asks for authentication (no proxy is here): the load-failed display opens the proxy
			// window, with its three fields.
			RenderPlayer.renderPlayer.BundleLoadFailedDisplay(false, "errorProxyAuthenticationRequired");
			StartTests.RunUntil(() => window.enabled && HasControl("OK"), 900);
			Assert.Equal("errorProxyAuthenticationRequired", RenderPlayer.renderPlayer.bundleLoadFailedDisplay.errorId);
			Assert.Equal(3, GUIUtility.LastFrameControls.Count(c => c.kind == "TextField" || c.kind == "PasswordField"));
			// Once the window has opened, a click on the user name field gives it the focus, and it takes typed text.
			for (int i = 0; i < 30; i++)
			{
				EngineLoop.RunFrame();
			}
			Rect field = GUIUtility.LastFrameControls.Where(c => c.kind == "TextField").ElementAt(1).rect;
			Input.QueueMouseMove(new Vector2(field.center.x, Screen.height - field.center.y));
			Input.QueueMouseButton(0, true, 1);
			Input.QueueMouseButton(0, false, 2);
			Input.QueueText("user", 4);
			StartTests.RunUntil(() => HasControl("user"), 20);
			Assert.Contains(GUIUtility.LastFrameControls, c => c.kind == "TextField(focused)" && c.text == "user");

			// The host sends the proxy settings: saved (Base64) and used by the downloads.
			host.SendMessage("SetRenderPlayerProxySettings", "{\"server\":\"127.0.0.1:3128\",\"username\":\"user\",\"password\":\"secret\"}");
			Assert.Equal(kConverter.EncodeBase64("127.0.0.1:3128"), PlayerPrefs.GetString(kConstants.PLAYERPREFS_PROXY_SERVER));
			Assert.Equal("user", kConverter.DecodeBase64(PlayerPrefs.GetString(kConstants.PLAYERPREFS_PROXY_USERNAME)));
			Assert.Equal("secret", kConverter.DecodeBase64(PlayerPrefs.GetString(kConstants.PLAYERPREFS_PROXY_PASSWORD)));
			Assert.True(RenderPlayer.downloadManager.useProxy);

			// With settings saved, a proxy error reloads the scene with them instead of showing the error.
			int posts = server.Requests().FindAll(r => r.StartsWith("POST /versioning")).Count;
			RenderPlayer.renderPlayer.BundleLoadFailedDisplay(false, "errorProxyAuthenticationRequired");
			Assert.True(StartTests.RunUntil(() => server.Requests().FindAll(r => r.StartsWith("POST /versioning")).Count == posts + 1, 300) < 300);
		}
	}

	[Fact]
	public void WrongSavedProxySettingsReloadTheSceneOnceThenShowTheProxyWindow()
	{
		using (LocalServer server = LocalServer.OfFiles())
		{
			StartTests.StartScene(0);
			// A proxy that asks for authentication whatever it is sent, and the settings an earlier run saved for it (wrong).
			TcpListener proxy = Answering("HTTP/1.1 407 Proxy Authentication Required\r\nContent-Length: 0\r\nConnection: close\r\n\r\n", body => { });
			string proxyUrl = "http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port;
			PlayerPrefs.SetString(kConstants.PLAYERPREFS_PROXY_SERVER, kConverter.EncodeBase64(proxyUrl));
			PlayerPrefs.SetString(kConstants.PLAYERPREFS_PROXY_USERNAME, kConverter.EncodeBase64("user"));
			PlayerPrefs.SetString(kConstants.PLAYERPREFS_PROXY_PASSWORD, kConverter.EncodeBase64("wrong"));
			WindowProxySettings window = GameObject.Find("RENDERPLAYER_MANAGER/proxySettings").GetComponent<WindowProxySettings>();

			// The bundle asks for authentication: the saved settings are used for one more try, which the proxy refuses too,
			// so the proxy window opens.
			GameObject.Find("RENDERPLAYER_MANAGER").SendMessage("RunAsValdatroApp", "{\"bundleUrl\":\"" + proxyUrl + "/MOZ/tool/proj\",\"globals\":{}}");
			StartTests.RunUntil(() => window.enabled, 900, 10);
			proxy.Stop();
			Assert.True(window.enabled);
			Assert.Equal("errorProxyAuthenticationRequired", RenderPlayer.renderPlayer.bundleLoadFailedDisplay.errorId);
			Assert.Equal(2, server.Requests().FindAll(r => r.StartsWith("POST /versioning")).Count);
		}
	}

	/// <summary>
	/// The server's requests, less the menu logo data that the loader's progress bar asks for at each load and the probe of
	/// the text-to-speech voice host (its root, which hosts.txt points here) that the content's start sends.
	/// </summary>
	private static List<string> ShellRequests(LocalServer server)
	{
		return server.Requests().FindAll(r => !r.Contains(kConstants.FILENAME_MENU_LOGO_DATA) && r != "GET /");
	}

	/// <summary>
	/// A server on a free port of 127.0.0.1 that answers each request with the HTTP response given and hands the request's
	/// body to the action given; it stops with its listener.
	/// </summary>
	private static TcpListener Answering(string response, Action<string> posted)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		new Thread(() =>
		{
			try
			{
				while (true)
				{
					using (TcpClient client = listener.AcceptTcpClient())
					{
						NetworkStream stream = client.GetStream();
						StreamReader reader = new StreamReader(stream);
						int length = 0;
						for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
						{
							if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
							{
								length = int.Parse(line.Substring(15).Trim());
							}
						}
						char[] body = new char[length];
						for (int read = 0; read < length; read += reader.Read(body, read, length - read))
						{
						}
						posted(new string(body));
						byte[] answer = Encoding.ASCII.GetBytes(response);
						stream.Write(answer, 0, answer.Length);
					}
				}
			}
			catch (Exception)
			{
			}
		}) { IsBackground = true }.Start();
		return listener;
	}

	/// <summary>Whether the server was asked for the path (with any query).</summary>
	private static bool Asked(LocalServer server, string methodAndPath)
	{
		return server.Requests().Any(r => r == methodAndPath || r.StartsWith(methodAndPath + "?"));
	}

	private static bool HasControl(string text)
	{
		return GUIUtility.LastFrameControls.Any(c => c.text == text);
	}

	[Fact]
	public void DevelopmentBrowserListsTheProjectsInTheOrderSavedByAnEarlierRun()
	{
		using (LocalServer server = LocalServer.OfFiles("m3d/WEB_NG/MOZ/tool/p1/.keep", "", "m3d/WEB_NG/MOZ/tool/p2/.keep", ""))
		{
			// An earlier run saved the descending order.
			StartTests.StartScene(600);
			PlayerPrefs.SetInt("RENDERPLAYER_PROJECT_ORDER_STATE", 1);
			PlayerPrefs.SetInt("RENDERPLAYER_PROJECT_ORDER_FILTER_STARTWITH", 0);
			try
			{
				StartTests.StartScene(600);
				RenderPlayer.renderPlayer.playerMode = RenderPlayerMode.Development_Windows;
				RenderPlayer.renderPlayer.useGUIServerLoader = true;
				GameObject.Find("RENDERPLAYER_MANAGER").SendMessage("ClearRunningScene");
				StartTests.RunUntil(() => HasControl("MOZ"), 300, 10);
				Vector2 moz = StartTests.Control("MOZ");
				StartTests.Click(moz.x, moz.y);
				StartTests.RunUntil(() => RenderPlayer.devGUI.levelUpdated && HasControl("tool"), 300, 10);
				Vector2 tool = StartTests.Control("tool");
				StartTests.Click(tool.x, tool.y);
				StartTests.RunUntil(() => RenderPlayer.devGUI.levelUpdated && HasControl("p1"), 300, 10);

				// The order button shows the saved order, and the projects are listed in it.
				Assert.True(HasControl("Rendezés:\nCBA"));
				Assert.True(StartTests.Control("p2").y > StartTests.Control("p1").y);
			}
			finally
			{
				PlayerPrefs.DeleteKey("RENDERPLAYER_PROJECT_ORDER_STATE");
				PlayerPrefs.DeleteKey("RENDERPLAYER_PROJECT_ORDER_FILTER_STARTWITH");
			}
		}
	}

	[Fact]
	public void DevelopmentBrowserWalksIntoTheListAndLoadsTheChosenProjectWhichEscCancels()
	{
		using (LocalServer server = LocalServer.OfFiles("m3d/WEB_NG/MOZ/tool/p1/bundle/desktop/MainBundle/p1.d3d.txt", "3\n0", "m3d/WEB_NG/MOZ/tool/p1/bundle/desktop/MainBundle/p1.d3d", "bundle bytes", "m3d/WEB_NG/BIO/cell/.keep", ""))
		{
			StartTests.StartScene(600);
			RenderPlayer player = RenderPlayer.renderPlayer;
			player.playerMode = RenderPlayerMode.Development_Windows;
			player.useGUIServerLoader = true;

			// The running content is cleared as on leaving it; with the loader menu in use the browser lists the categories.
			GameObject.Find("RENDERPLAYER_MANAGER").SendMessage("ClearRunningScene");
			StartTests.RunUntil(() => HasControl("MOZ"), 300);
			Assert.True(HasControl("BIO"));
			Assert.True(HasControl("Kilépés!"));

			Vector2 moz = StartTests.Control("MOZ");
			StartTests.Click(moz.x, moz.y);
			StartTests.RunUntil(() => server.Requests().Count(r => r.StartsWith("GET /list.php")) >= 2 && RenderPlayer.devGUI.levelUpdated, 300);
			Assert.Equal("MOZ/", player.directory);
			Assert.Equal(1, RenderPlayer.devGUI.GetMenuLevel());
			Assert.Equal(2, server.Requests().Count(r => r.StartsWith("GET /list.php")));

			// Into a category: a click on one of its projects loads the project's bundles from the development bundle
			// address, and the loader's progress bar fills as the main bundle downloads.
			StartTests.RunUntil(() => HasControl("tool"), 300);
			Vector2 tool = StartTests.Control("tool");
			StartTests.Click(tool.x, tool.y);
			StartTests.RunUntil(() => RenderPlayer.devGUI.levelUpdated && HasControl("p1"), 300);
			Vector2 p1 = StartTests.Control("p1");
			StartTests.Click(p1.x, p1.y);
			StartTests.RunUntil(() => server.Requests().Contains("GET /m3d/WEB_NG/MOZ/tool/p1/bundle/desktop/MainBundle/p1.d3d") && !player.loadingInProgress, 600);
			Assert.Contains("GET /m3d/WEB_NG/MOZ/tool/p1/bundle/desktop/MainBundle/p1.d3d.txt", server.Requests());
			Assert.True(RenderPlayer.loadingProgress.GetLoaderObject().GetComponent<RenderPlayerLoadingProgressData>().progressBarImage.fillAmount > 0f);

			// Another project, from an address that never answers: Esc cancels its load (in this mode the player then quits).
			TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
			silent.Start();
			RenderPlayer.devGUI.developmentBundleBaseUrl = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/m3d/";
			p1 = StartTests.Control("p1");
			StartTests.Click(p1.x, p1.y);
			Assert.True(player.loadingInProgress);
			Input.QueueKey(KeyCode.Escape, true);
			Input.QueueKey(KeyCode.Escape, false, 1);
			StartTests.RunUntil(() => false, 2);
			silent.Stop();
			Assert.False(player.loadingInProgress);
			Assert.True(Application.quitRequested);

			// The browser lists again; its quit button quits.
			Application.quitRequested = false;
			StartTests.RunUntil(() => HasControl("Kilépés!"), 600);
			Vector2 quit = StartTests.Control("Kilépés!");
			StartTests.Click(quit.x, quit.y);
			Assert.True(Application.quitRequested);
		}
	}
}
