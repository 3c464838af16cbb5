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
/// A web server on 127.0.0.1 (a free port) for the shell's requests: answers each path from a table (404 when absent)
/// and records every request. Stops when disposed.
/// </summary>
internal sealed class LocalServer : IDisposable
{
	internal sealed class Reply
	{
		internal int status = 200;
		internal string body = string.Empty;
		internal Dictionary<string, string> headers = new Dictionary<string, string>();
	}

	internal readonly Dictionary<string, Reply> answers = new Dictionary<string, Reply>();
	internal readonly List<string> requests = new List<string>();
	internal readonly List<string> bodies = new List<string>();
	private readonly HttpListener listener = new HttpListener();
	private readonly Thread thread;
	internal readonly string url;

	internal LocalServer()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		url = "http://127.0.0.1:" + port;
		listener.Prefixes.Add(url + "/");
		listener.Start();
		thread = new Thread(Serve);
		thread.IsBackground = true;
		thread.Start();
	}

	internal void Answer(string path, string body, int status = 200, string header = null, string headerValue = null)
	{
		Reply a = new Reply { status = status, body = body };
		if (header != null)
		{
			a.headers[header] = headerValue;
		}
		lock (answers)
		{
			answers[path] = a;
		}
	}

	internal List<string> Requests()
	{
		lock (requests)
		{
			return new List<string>(requests);
		}
	}

	private void Serve()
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
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			lock (requests)
			{
				requests.Add(context.Request.HttpMethod + " " + path);
				bodies.Add(body);
			}
			Reply a;
			lock (answers)
			{
				answers.TryGetValue(path, out a);
			}
			a = a ?? new Reply { status = 404, body = "not found" };
			context.Response.StatusCode = a.status;
			foreach (KeyValuePair<string, string> h in a.headers)
			{
				context.Response.Headers[h.Key] = h.Value;
			}
			byte[] data = Encoding.UTF8.GetBytes(a.body);
			context.Response.OutputStream.Write(data, 0, data.Length);
			context.Response.Close();
		}
	}

	public void Dispose()
	{
		listener.Stop();
		listener.Close();
	}
}

/// <summary>The player shell's jobs, each from the start (the first scene the program builds) or joined to it as a scene would be.</summary>
[Collection("Engine")]
public class ShellTests
{
	/// <summary>Points the host's service settings (its baseUrl) at the server, as the service file would.</summary>
	private static void PointHostAt(LocalServer server)
	{
		TextAsset service = new TextAsset(RenderPlayer.renderPlayer.internalDataService.internalFiles.service.text.Replace("http://127.0.0.1", server.url));
		RenderPlayer.renderPlayer.internalDataService.internalFiles.service = service;
		RenderPlayer.renderPlayer.serviceJson = service;
	}

	private static kWindowDialog LoadFailedDialog()
	{
		return k.windowDialogManager != null ? k.windowDialogManager.GetWindowDialog(kConstants.WDIALOG_LOAD_FAILED_WINDOW) : null;
	}

	[Fact]
	public void HostBundleRequestPostsVersioningThenShowsTheLoadFailedDialogForAnEmptyBundle()
	{
		using (LocalServer server = new LocalServer())
		{
			StartTests.StartScene(0);
			kService first = k.service;
			PointHostAt(server);
			server.Answer("/versioning", "{\"hash\":\"h\",\"myUrl\":\"\"}", 200, kConstants.OPEN_NETWORK, "{\"openIsDenied\":false,\"pingPeriod\":7}");
			server.Answer("/MOZ/tool/proj/bundle/desktop/MainBundle/proj.d3d.txt", "3\n0");
			server.Answer("/MOZ/tool/proj/bundle/desktop/MainBundle/proj.d3d", "bundle bytes");

			// The host asks for the bundle as it does right after it has started the player.
			GameObject.Find("RENDERPLAYER_MANAGER").SendMessage("RunAsValdatroApp", "{\"bundleUrl\":\"" + server.url + "/MOZ/tool/proj\",\"globals\":{}}");
			RenderPlayerBundleLoadFailed failed = RenderPlayer.renderPlayer.bundleLoadFailedDisplay;
			StartTests.RunUntil(() => LoadFailedDialog() != null && LoadFailedDialog().enabled, 900);

			List<string> requests = server.Requests();
			Assert.Equal("POST /versioning", requests[0]);
			Assert.Contains("SID=", server.bodies[0]);
			Assert.Contains("PHPSESSID=", server.bodies[0]);
			Assert.Equal(7, kConstants.REQUEST_INTERVAL);
			Assert.Contains("GET /MOZ/tool/proj/bundle/desktop/MainBundle/proj.d3d.txt", requests);
			Assert.Contains("GET /MOZ/tool/proj/bundle/desktop/MainBundle/proj.d3d", requests);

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
	public void DeniedOpenRunsTheRunningContentAsRunninvalidWithoutLoadingTheBundle()
	{
		using (LocalServer server = new LocalServer())
		{
			StartTests.StartScene(600);
			kService running = k.service;
			PointHostAt(server);
			server.Answer("/versioning", "{}", 200, kConstants.OPEN_NETWORK, "{\"openIsDenied\":true}");

			GameObject.Find("RENDERPLAYER_MANAGER").SendMessage("RunAsValdatroApp", "{\"bundleUrl\":\"" + server.url + "/MOZ/tool/proj\",\"globals\":{}}");
			StartTests.RunUntil(() => false, 30);

			// Only the versioning request and the restarted content's loader (its menu logo data) went out; the player runs
			// without the bundle, its content started again from the bundle's address.
			Assert.Equal(new List<string> { "POST /versioning", "GET /service_ng/js/" + kConstants.FILENAME_MENU_LOGO_DATA }, server.Requests());
			Assert.True(RenderPlayer.renderPlayer.IsProjectRun());
			Assert.False(RenderPlayer.renderPlayer.loadingInProgress);
			Assert.Same(running, k.service);
			Assert.Equal(server.url + "/MOZ/tool/proj", k.dataSource.GetBundlePath());
			Assert.Equal(DataAccessMode.External, k.dataSource.accessMode);
		}
	}

	/// <summary>Points the content's service settings (its baseUrl) at the server, before the service reads them.</summary>
	private static void PointContentAt(LocalServer server)
	{
		k.dataSource.internalFiles.service = new TextAsset(k.dataSource.internalFiles.service.text.Replace("http://127.0.0.1", server.url));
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
			host.SendMessage("ExecuteTelriLiaRequest", "{\"OnGetSavedState\":{\"state\":\"s1\"}}");
		});
		Assert.True(kGlobals.fullScreen);
		Assert.Equal(ControlBarState.Closed, k.controlBar.GetState());
		Assert.Contains("THE STATE: s1", log);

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
		using (LocalServer server = new LocalServer())
		{
			StartTests.StartScene(0);
			PointContentAt(server);
			RenderPlayerSelfUpdater.updateChecked = false;
			RenderPlayer.renderPlayer.buildNumber = "4";
			// Version 6 is out, but this build is below the minimum that may update itself: nothing is downloaded.
			server.Answer("/elnono3D/service_ng/install/update/version.txt", "{\"TelriLia\":{\"Windows_updater\":{\"latest_version\":6,\"minimum_version\":5,\"updater_url\":\"/updater.exe\"}}}");

			// The offline list as an earlier run saved it: one bundle still in the cache, one not.
			RenderPlayerBundleVersionData version = new RenderPlayerBundleVersionData(3, 0u, new DateTime(2020, 1, 1));
			string cached = LitJson.JsonMapper.ToJson(new RenderPlayerOfflineBundleStruct("MOZ", "tool", "kept", version, true));
			string gone = LitJson.JsonMapper.ToJson(new RenderPlayerOfflineBundleStruct("MOZ", "tool", "gone", version, true));
			PlayerPrefs.SetString("RENDERPLAYER_OFFLINE_BUNDLE_LIST", cached + "\n" + gone + "\n");
			Caching.Add("kept.d3d", 3);

			string log = Logged(() => StartTests.RunUntil(() => RenderPlayerSelfUpdater.updateChecked, 900));

			Assert.Contains("Updater: No update available for this version.", log);
			Assert.Equal(new List<string> { "GET /elnono3D/service_ng/install/update/version.txt" }, server.Requests());
			Assert.NotNull(RenderPlayer.offlineBundleManager.GetOfflineBundleStruct("kept"));
			Assert.Null(RenderPlayer.offlineBundleManager.GetOfflineBundleStruct("gone"));
			Assert.DoesNotContain("gone", PlayerPrefs.GetString("RENDERPLAYER_OFFLINE_BUNDLE_LIST"));
		}
	}

	[Fact]
	public void Menu3DAndHistoryAskTheServerForTheirBundles()
	{
		using (LocalServer server = new LocalServer())
		{
			StartTests.StartScene(0);
			PointContentAt(server);
			PointHostAt(server);
			server.Answer("/versioning", "{\"hash\":\"h\",\"myUrl\":\"\"}");
			StartTests.RunUntil(() => kGlobals.sceneStarted, 600);
			string first = RenderPlayer.renderPlayer.bundleUrlHistory[0];
			Assert.StartsWith("file://", first);

			// The 3D-menu button's message: the menu bundle is asked for at the service's base address. It holds nothing,
			// so the running scene stays and the history does not grow.
			GameObject host = GameObject.Find("RENDERPLAYER_MANAGER");
			host.SendMessage("OnExternalExecuteMenu3D", new object[0]);
			StartTests.RunUntil(() => server.Requests().Contains("GET /MOZ/tool/3dmenu/bundle/desktop/MainBundle/3dmenu.d3d.txt") && !RenderPlayer.renderPlayer.loadingInProgress, 600);
			Assert.Equal(new string[] { first }, RenderPlayer.renderPlayer.bundleUrlHistory);
			Assert.True(kGlobals.sceneStarted);

			// With two bundles in the history (the second opened at its "b2" button), back asks for the first and
			// forward for the second.
			RenderPlayer.renderPlayer.bundleUrlHistory = new string[] { server.url + "/MOZ/tool/a", server.url + "/MOZ/tool/b#" + kConverter.EncodeBase64("{\"locals\":{\"initButton\":\"b2\"}}") };
			host.SendMessage("LoadNextBundle");
			StartTests.RunUntil(() => server.Requests().Contains("GET /MOZ/tool/b/bundle/desktop/MainBundle/b.d3d.txt") && !RenderPlayer.renderPlayer.loadingInProgress, 600);
			host.SendMessage("LoadPreviousBundle");
			StartTests.RunUntil(() => server.Requests().Contains("GET /MOZ/tool/a/bundle/desktop/MainBundle/a.d3d.txt") && !RenderPlayer.renderPlayer.loadingInProgress, 600);
			Assert.Contains("GET /MOZ/tool/a/bundle/desktop/MainBundle/a.d3d.txt", server.Requests());
		}
	}

	[Fact]
	public void ProxyErrorShowsTheProxyWindowAndSavedSettingsReloadTheScene()
	{
		using (LocalServer server = new LocalServer())
		{
			StartTests.StartScene(0);
			PlayerPrefs.DeleteKey(kConstants.PLAYERPREFS_PROXY_SERVER);
			PlayerPrefs.DeleteKey(kConstants.PLAYERPREFS_PROXY_USERNAME);
			PlayerPrefs.DeleteKey(kConstants.PLAYERPREFS_PROXY_PASSWORD);
			PointHostAt(server);
			// The start's proxy window, beside the load-failed display.
			WindowProxySettings window = GameObject.Find("RENDERPLAYER_MANAGER/proxySettings").GetComponent<WindowProxySettings>();
			server.Answer("/versioning", "{\"hash\":\"h\",\"myUrl\":\"\"}");
			server.Answer("/MOZ/tool/proj/bundle/desktop/MainBundle/proj.d3d.txt", "proxy", 407);
			GameObject host = GameObject.Find("RENDERPLAYER_MANAGER");

			// The server asks for proxy authentication: the load-failed display opens the proxy window, with its three fields.
			host.SendMessage("RunAsValdatroApp", "{\"bundleUrl\":\"" + server.url + "/MOZ/tool/proj\",\"globals\":{}}");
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
			int posts = server.Requests().FindAll(r => r == "POST /versioning").Count;
			RenderPlayer.renderPlayer.BundleLoadFailedDisplay(false, "errorProxyAuthenticationRequired");
			Assert.Equal(posts + 1, server.Requests().FindAll(r => r == "POST /versioning").Count);
		}
	}

	private static bool HasControl(string text)
	{
		return GUIUtility.LastFrameControls.Any(c => c.text == text);
	}

	[Fact]
	public void DevelopmentBrowserListsProjectsFromTheListServerAndWalksIntoThem()
	{
		using (LocalServer server = new LocalServer())
		{
			StartTests.StartScene(600);
			RenderPlayer player = RenderPlayer.renderPlayer;
			player.playerMode = RenderPlayerMode.Development_Windows;
			player.useGUIServerLoader = true;
			RenderPlayer.devGUI.developmentProjectListApiUrlBase = server.url + "/list.php?testmode=";
			RenderPlayer.devGUI.developmentBundleBaseUrl = server.url + "/m3d/";
			server.Answer("/list.php", "MOZ\nBIO\n");

			// The running content is cleared as on leaving it; with the loader menu in use the browser lists the categories.
			GameObject.Find("RENDERPLAYER_MANAGER").SendMessage("ClearRunningScene");
			StartTests.RunUntil(() => HasControl("MOZ"), 300);
			Assert.True(HasControl("BIO"));
			Assert.True(HasControl("Kilépés!"));

			Vector2 moz = StartTests.Control("MOZ");
			StartTests.Click(moz.x, moz.y);
			StartTests.RunUntil(() => server.Requests().Count >= 2 && RenderPlayer.devGUI.levelUpdated, 300);
			Assert.Equal("MOZ/", player.directory);
			Assert.Equal(1, RenderPlayer.devGUI.GetMenuLevel());
			Assert.Equal(2, server.Requests().Count);

			// The quit button quits.
			StartTests.RunUntil(() => HasControl("Kilépés!"), 600);
			Vector2 quit = StartTests.Control("Kilépés!");
			StartTests.Click(quit.x, quit.y);
			Assert.True(Application.quitRequested);
		}
	}
}
