using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The first scene the code expects, built as the scene file would hold it: the host RENDERPLAYER_MANAGER with
	/// the player shell's components, then the content's "Main Service" tree (found by kService by its children's
	/// names) and a scene camera, the content joined to the host as a loaded bundle's is. The objects are built while the engine holds back Awake, their serialized fields set,
	/// then woken in order as a scene load wakes them, the host first, each finding the others already there. The engine
	/// assets the code loads from Resources are registered blank: prefabs holding only the components the code reads, and
	/// the development skin's GUISkins and fonts (the skin the code loads from Resources when it is given no skin bundle).
	/// </summary>
	public static partial class FirstScene
	{
		/// <summary>The host's player mode: the desktop player driven by its host application.</summary>
		public static RenderPlayerMode PlayerMode = RenderPlayerMode.TelriLia_Windows;

		/// <summary>The level RenderPlayerBundleLoadFailed loads additively: a blank content (its Main Service waits to be initialized) to show the error in.</summary>
		public const string BlankAssetScene = "BlankAssetScene";

		/// <summary>
		/// Builds the prefabs, the host and the content, in the order Unity wakes them (at once, or at the start's first frame
		/// when the engine holds the wake), then, once awake, joins the content to the host as the shell joins a loaded
		/// bundle's instance: the project's bundles are named for the data folder's address (the bundle address the content's
		/// data is read from), the content becomes the running bundle, and EndSuccessfullBundleLoadProcess hands the service
		/// its start and quit actions, makes the host a receiver of its events and initializes it.
		/// </summary>
		public static void Build(string dataFolder)
		{
			WebFetch.HostsPort = ServerPort;
			RegisterPrefabs();
			if (CatalogMode)
			{
				BuildCatalog(dataFolder);
				return;
			}
			List<GameObject> roots = Wake(() => BuildHost(dataFolder), () => BuildMainService(dataFolder, DataAccessMode.External), BuildSceneContent);
			EngineLoop.WhenAwake(() =>
			{
				RenderPlayer player = RenderPlayer.renderPlayer;
				string bundleUrl = "file://" + Path.GetFullPath(dataFolder).Replace('\\', '/').TrimEnd('/');
				player.GetProjectAssetBundleContainers(bundleUrl);
				player.SetBundleGameObject(roots[1]);
				player.EndSuccessfullBundleLoadProcess(roots[1], Path.GetFileName(bundleUrl));
			});
		}

		/// <summary>
		/// Builds the blank content of BlankAssetScene: a Main Service (holding the data folder's files as its internal
		/// data) that waits for RenderPlayerBundleLoadFailed to initialize it, and its camera.
		/// </summary>
		public static void BuildBlankAssetScene(string dataFolder)
		{
			Wake(() => BuildMainService(dataFolder, DataAccessMode.Internal), BuildSceneContent);
		}

		/// <summary>Builds every object while the engine holds back Awake, then wakes each tree in the order given.</summary>
		private static List<GameObject> Wake(params Func<GameObject>[] builders)
		{
			List<GameObject> roots = new List<GameObject>();
			EngineLoop.Suspend();
			try
			{
				foreach (Func<GameObject> build in builders)
				{
					roots.Add(build());
				}
			}
			finally
			{
				EngineLoop.Resume();
			}
			foreach (GameObject root in roots)
			{
				EngineLoop.RefreshTree(root.transform);
			}
			return roots;
		}

		/// <summary>A file of the data folder (text, or binary as a movie) as the TextAsset a scene would reference, keeping its bytes; null when it is missing.</summary>
		public static TextAsset Text(string dataFolder, string relativePath)
		{
			string path = Path.Combine(dataFolder, relativePath);
			if (!File.Exists(path))
			{
				return null;
			}
			return TextAsset.FromBytes(Path.GetFileNameWithoutExtension(path), File.ReadAllBytes(path));
		}

		/// <summary>The engine assets the code instantiates from Resources: blank, with the components the code reads.</summary>
		private static void RegisterPrefabs()
		{
			// The draw tool: a drawing camera looking down on its strokes, and the dot its strokes are made of.
			GameObject dot = EngineLoop.CreatePrefab("Prefabs/Draw Tool/Dot", "Dot");
			dot.AddComponent<MeshFilter>().sharedMesh = new Mesh();
			dot.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Color"));
			foreach (string drawTool in new string[] { "DrawTool", "DrawToolLoader" })
			{
				GameObject prefab = EngineLoop.CreatePrefab("Prefabs/Draw Tool/" + drawTool, drawTool);
				Camera camera = prefab.AddComponent<Camera>();
				camera.orthographic = true;
				camera.orthographicSize = 5f;
				prefab.transform.position = new Vector3(0f, 50f, 0f);
				prefab.transform.eulerAngles = new Vector3(90f, 0f, 0f);
				kDrawTool tool = prefab.AddComponent<kDrawTool>();
				tool.dotPrefab = dot.transform;
				tool.colors = new Color[] { Color.red, Color.blue };
			}

			GameObject loader = EngineLoop.CreatePrefab(kConstants.LOADER_PREFAB, "Loader");
			Child(loader, kConstants.LOADER_OBJECT_OBJECT);
			GameObject loaderCamera = Child(loader, kConstants.LOADER_CAMERA_OBJECT);
			loaderCamera.AddComponent<Camera>();
			loaderCamera.AddComponent<kCameraFixed>();

			EngineLoop.CreatePrefab(kConstants.FPS_CLICK_ARROW_PREFAB, kConstants.FPS_CLICK_ARROW_OBJECT).AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
			// The first-person camera's auto walk icon (a renderer under the walker) and its two materials.
			EngineLoop.CreatePrefab("Prefabs/Auto Walk Icon/Auto Walk Icon", "Auto Walk Icon").AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
			Asset("Materials/Auto Walk Icon Enabled", new Material((Shader)null));
			Asset("Materials/Auto Walk Icon Disabled", new Material((Shader)null));
			// The sound player's lead animation: one clip, which the player gives the length of its sounds.
			Animation lead = EngineLoop.CreatePrefab(kConstants.SOUND_PLAYER_LEAD_AMIMATION_PREFAB, kConstants.SOUND_PLAYER_LEAD_AMIMATION_OBJECT).AddComponent<Animation>();
			AnimationClip leadClip = new AnimationClip();
			leadClip.name = "lead";
			lead.AddClip(leadClip, leadClip.name);
			lead.clip = leadClip;

			string prefix = "(" + kConstants.SKIN_DEFAULT_ID + ") ";
			Asset(kConstants.SKIN_GUI_SKINS + "/" + prefix + kConstants.SKIN_SKINNAME_LTR, DevelopmentSkin());
			Asset(kConstants.SKIN_GUI_SKINS + "/" + prefix + kConstants.SKIN_SKINNAME_RTL, DevelopmentSkin());
			Asset(kConstants.SKIN_TESTMODE, new GUISkin());
			foreach (string state in new string[] { kConstants.QUIZ_BUTTON_TEXTURE_CORRECT, kConstants.QUIZ_BUTTON_TEXTURE_NEXT, kConstants.QUIZ_BUTTON_TEXTURE_WAITING, kConstants.QUIZ_BUTTON_TEXTURE_WRONG, kConstants.QUIZ_BUTTON_TEXTURE_RESTART })
			{
				string button = kConstants.SKIN_GUI_MISC + "/" + prefix + kConstants.QUIZ_BUTTON_TEXTURE_PREFIX + " " + state;
				Asset(button, new Texture2D(40, 40));
				Asset(button + " RTL", new Texture2D(40, 40));
			}
			// The exercise export window's item icons, one pair for each item of the service's windowExerciseExportItems.
			foreach (string item in new string[] { kConstants.EE_ID_1, kConstants.EE_ID_2, kConstants.EE_ID_7 })
			{
				Asset(prefix + kConstants.EE_IMAGE_PREFIX + " " + item + " Active", new Texture2D(16, 16));
				Asset(prefix + kConstants.EE_IMAGE_PREFIX + " " + item + " Inactive", new Texture2D(16, 16));
			}
			Asset(kConstants.SKIN_FONTS + "/" + prefix + kConstants.SKIN_FONTNAME_REGULAR, new Font());
			Asset(kConstants.SKIN_FONTS + "/" + prefix + kConstants.SKIN_FONTNAME_BOLD, new Font());
			Asset(kConstants.CONTRAST_MATERIAL, new Material((Shader)null));
			RegisterJobAssets();

			GameObject joystick = EngineLoop.CreatePrefab(kConstants.JOYSTICK_PREFAB, kConstants.JOYSTICK_OBJECT);
			// The joystick's textures are sized by their pixel insets alone (a zero scale).
			foreach (string part in new string[] { kConstants.JOYSTICK_STICK_OBJECT, kConstants.JOYSTICK_BACKGROUND_OBJECT })
			{
				GameObject texture = Child(joystick, part);
				texture.transform.localScale = Vector3.zero;
				texture.AddComponent<GUITexture>();
			}
			// Its development skin textures, which size the stick and the background it is pressed on.
			Asset(kConstants.SKIN_TEXTURES_JOYSTICK + "/" + prefix + kConstants.JOYSTICK_STICK_TEXTURE, new Texture2D(32, 32));
			Asset(kConstants.SKIN_TEXTURES_JOYSTICK + "/" + prefix + kConstants.JOYSTICK_BACKGROUND_TEXTURE, new Texture2D(96, 96));
		}

		/// <summary>RENDERPLAYER_MANAGER: the shell's components, its InternalData holding the service settings.</summary>
		private static GameObject BuildHost(string dataFolder)
		{
			GameObject host = new GameObject(kConstants.RENDERPLAYER_UNIQUE_NAME);
			host.AddComponent<Camera>();
			InternalData internalData = host.AddComponent<InternalData>();
			internalData.internalFiles = InternalFiles(dataFolder, false);
			TextAsset service = internalData.internalFiles.service;
			RenderPlayerDevGUI devGUI = host.AddComponent<RenderPlayerDevGUI>();
			string server = ServerAddress(service);
			devGUI.developmentBundleBaseUrlReleaseMode = server + "/m3d/WEB_NG/";
			devGUI.developmentBundleBaseUrlTestMode = server + "/teszt/";
			devGUI.developmentProjectListApiUrlBase = server + "/list.php?testmode=";
			host.AddComponent<kDownloadManager>();
			RenderPlayerExternalCommunication external = host.AddComponent<RenderPlayerExternalCommunication>();
			host.AddComponent<RenderPlayerOfflineBundleManager>();
			RenderPlayerLoadingProgress progress = host.AddComponent<RenderPlayerLoadingProgress>();
			host.AddComponent<RenderPlayerProjectFilter>();
			host.AddComponent<RenderPlayerAssetBundleLoader>();
			host.AddComponent<RenderPlayerMenuControl>();
			host.AddComponent<RenderPlayerSelfUpdater>();

			GameObject failed = Child(host, "bundleLoadFailed");
			RenderPlayerBundleLoadFailed failedDisplay = failed.AddComponent<RenderPlayerBundleLoadFailed>();
			failed.SetActive(false);

			RenderPlayer player = host.AddComponent<RenderPlayer>();
			player.playerMode = PlayerMode;
			player.externalCommunication = external;
			player.internalDataService = internalData;
			player.serviceJson = service;
			player.bundleLoadFailedDisplay = failedDisplay;
			player.keepTheseObjects = new GameObject[] { host };
			BuildHostParts(host, dataFolder);
			return host;
		}

		/// <summary>
		/// "Main Service": kService, kControl and kVersionInfo on the root, and the children kService.CreateScriptReferences
		/// finds by name. The data source reads the data folder's files as its internal files.
		/// </summary>
		private static GameObject BuildMainService(string dataFolder, DataAccessMode accessMode)
		{
			GameObject root = new GameObject(kConstants.MAIN_SERVICE);

			GameObject camera = Child(root, kConstants.MAIN_CAMERA);
			Add(camera, typeof(kCameraManager), typeof(kAnaglyph), typeof(kContrast), typeof(kMenuButton), typeof(kZoom));

			GameObject data = Child(root, kConstants.MAIN_DATA);
			Add(data, typeof(kData));
			kDataSource dataSource = data.AddComponent<kDataSource>();
			dataSource.accessMode = accessMode;
			dataSource.internalFiles = InternalFiles(dataFolder, accessMode == DataAccessMode.Internal);
			Add(Child(root, kConstants.MAIN_DEPRECATED), typeof(kAnimations), typeof(kObjects), typeof(kRender), typeof(kSounds));

			GameObject gui = Child(root, kConstants.MAIN_GUI);
			Add(gui,
				typeof(kSkinManager), typeof(kGUIManager), typeof(kToolBar), typeof(kControlBar), typeof(kPopupMenu), typeof(kMenuButtonBar),
				typeof(kWatermark), typeof(kContrastBar), typeof(kZoomBar), typeof(kPageManager), typeof(kHelpPage), typeof(kInfoPage),
				typeof(kRelatedPage), typeof(kSettingsPage), typeof(kWindowManager), typeof(kControlButtons), typeof(kControlIcons),
				typeof(kInfos), typeof(kSubmenu), typeof(kTextHint), typeof(kTextGameWindow), typeof(kThumbnail), typeof(kToolButtons));
			// The label quiz's window as the editor makes it (a header and the scores' footer), off until the quiz shows it.
			kTextGameWindow textGameWindow = gui.GetComponent<kTextGameWindow>();
			textGameWindow.Reset();
			textGameWindow.enabled = false;
			kSkinManager skinManager = gui.GetComponent<kSkinManager>();
			skinManager.developmentSkin = true;
			skinManager.developmentSkinId = kConstants.SKIN_DEFAULT_ID;
			Add(Child(root, kConstants.MAIN_LOG), typeof(kLog), typeof(kLogProjectData), typeof(kLogUsers));
			Add(Child(root, kConstants.MAIN_OBJECTS), typeof(kLoader), typeof(kTemporary), typeof(kFpsClickArrow), typeof(kVirtualJoystick));
			Add(Child(root, kConstants.MAIN_STATIC), typeof(kConstants), typeof(kGlobals), typeof(kLogMessages));
			Add(Child(root, kConstants.MAIN_SYSTEM),
				typeof(kEvents), typeof(kAudioListener), typeof(kPlatform), typeof(kTextManager), typeof(kDragDrop), typeof(kHacks),
				typeof(kInput), typeof(kPerformance), typeof(kScenes), typeof(kScreen), typeof(kTextGame), typeof(kTransition));
			Add(Child(root, kConstants.MAIN_UTILS),
				typeof(kTestMode), typeof(kUtils), typeof(kXML), typeof(kJson), typeof(kHTML), typeof(kExternal), typeof(kFps),
				typeof(kExecuteInEditMode), typeof(kConverter));

			kService service = root.AddComponent<kService>();
			root.AddComponent<kControl>();
			root.AddComponent<kVersionInfo>();
			service.startAction = ServiceStartAction.Wait;
			return root;
		}

		/// <summary>
		/// The scene's own camera: the one the loader camera hands the view to, named without spaces as the scene state
		/// names it (SceneStateManager.GetJsonContent drops them). The scene keeps states: a SceneStateContainer, none named.
		/// </summary>
		private static GameObject BuildSceneContent()
		{
			GameObject scene = new GameObject("jelenet");
			Child(scene, "Scene States").AddComponent<SceneStateContainer>().serializedData = (SerializableSceneStateContainer)ScriptableObject.CreateInstance(typeof(SerializableSceneStateContainer));
			GameObject camera = Child(scene, "CameraOrbit");
			camera.transform.position = new Vector3(0f, 2f, -10f);
			camera.AddComponent<Camera>();
			camera.AddComponent<kCameraOrbit>().target = Child(scene, "Camera Orbit Target").transform;
			return scene;
		}

		/// <summary>
		/// The content's data as its data source holds it: the service and each language's service_lang.txt (which the
		/// shell always reads from the content), and with all, dbinit.txt and data.xml and each language's dbinit_lang.txt
		/// and data/data.xml (without, those are read from the bundle address). The languages are the folders of languages/.
		/// </summary>
		private static InternalFileStruct InternalFiles(string dataFolder, bool all)
		{
			InternalFileStruct files = new InternalFileStruct();
			files.service = Service(dataFolder);
			if (all)
			{
				files.dbinit = Text(dataFolder, "dbinit.txt");
				files.dataXML = Text(dataFolder, "data.xml");
			}
			List<InternalFileLanguageStruct> languages = new List<InternalFileLanguageStruct>();
			string languagesFolder = Path.Combine(dataFolder, "languages");
			if (Directory.Exists(languagesFolder))
			{
				string[] folders = Directory.GetDirectories(languagesFolder);
				Array.Sort(folders, StringComparer.Ordinal);
				foreach (string folder in folders)
				{
					string relative = Path.Combine("languages", Path.GetFileName(folder));
					InternalFileLanguageStruct language = new InternalFileLanguageStruct();
					language.id = Path.GetFileName(folder).ToLowerInvariant();
					language.service = Text(dataFolder, Path.Combine(relative, "service_lang.txt"));
					if (all)
					{
						language.dbinit = Text(dataFolder, Path.Combine(relative, "dbinit_lang.txt"));
						language.dataXML = Text(dataFolder, Path.Combine(relative, "data", "data.xml"));
					}
					languages.Add(language);
				}
			}
			files.languages = languages.ToArray();
			return files;
		}

		/// <summary>
		/// The development skin: the engine's default styles, and the shell's bars, icon buttons, windows, pages and menus as
		/// plain styles of a fixed size (nothing drawn), so that they lie on the screen and their buttons can be clicked.
		/// </summary>
		private static GUISkin DevelopmentSkin()
		{
			GUISkin skin = new GUISkin();
			List<GUIStyle> styles = new List<GUIStyle>();
			foreach (string bar in new string[] { "Tool Bar", "Control Bar" })
			{
				styles.Add(Style(bar, 0f, 32f));
			}
			foreach (string icon in new string[] { "Tool Bar Button", "Tool Bar Title Icon", "Tool Bar Title Icon Exit", "Menu Button",
				"Tool Bar Button Back", "Tool Bar Button Back Inactive", "Tool Bar Button Forward", "Tool Bar Button Forward Inactive" })
			{
				styles.Add(Style(icon, 32f, 32f));
			}
			// The window, page and menu styles: a header of fixed height and thin separators so a dialog's buttons lie
			// inside it, pages of a width, and menu items of a height.
			styles.Add(Style("Window Header", 0f, 24f));
			styles.Add(Style("Window Dialog Separator Horizontal", 0f, 2f));
			styles.Add(Style("Window Dialog Separator Vertical", 2f, 0f));
			// A window's footer (the text game's score, a task window's button), a quiz window's footer (where it keeps its
			// state button), its answer rows and its restart button.
			styles.Add(Style("Window Footer", 0f, 16f));
			styles.Add(Style("Window Footer Quiz", 0f, 40f));
			styles.Add(Style("Quiz State Button", 40f, 40f));
			styles.Add(Style("Quiz Game Button", 0f, 32f));
			styles.Add(Style("Evaluate Button Restart", 0f, 32f));
			styles.Add(Style("Text Game Restart Button", 0f, 32f));
			// The header icon buttons: a window's and a page's close button, the quiz window's inspector (eye) button, the
			// label quiz window's mode and help buttons.
			foreach (string icon in new string[] { "Window Close Button", kConstants.PAGE_STYLE_LIGHT + " Close Button", kConstants.PAGE_STYLE_DARK + " Close Button",
				"Window Icon Eye", "Text Game Window Button Full", "Text Game Window Button Compact", "Text Game Window Button Help" })
			{
				styles.Add(Style(icon, 16f, 16f));
			}
			// The full screen's watermark: its logo button leaves full screen (the split view, VR).
			styles.Add(Style("Watermark", 32f, 32f));
			styles.Add(Style("Watermark Logo", 32f, 32f));
			styles.Add(Style(kConstants.PAGE_STYLE_LIGHT, 300f, 0f));
			styles.Add(Style(kConstants.PAGE_STYLE_DARK, 300f, 0f));
			styles.Add(Style("Popup Menu", 200f, 0f));
			styles.Add(Style("Popup Menu Item", 0f, 24f));
			styles.Add(Style("Submenu", 150f, 0f));
			styles.Add(Style("Submenu Item", 120f, 24f));
			// The related page's thumbnail: its height is the height of an entry's title and description.
			styles.Add(Style("Related Image", 64f, 64f));
			skin.customStyles = styles.ToArray();
			return skin;
		}

		private static GUIStyle Style(string name, float width, float height)
		{
			GUIStyle style = new GUIStyle();
			style.name = name;
			style.fixedWidth = width;
			style.fixedHeight = height;
			return style;
		}

		/// <summary>A blank engine asset Resources.Load gives at the path, named as its file would be.</summary>
		private static void Asset(string path, UnityEngine.Object asset)
		{
			asset.name = Path.GetFileName(path);
			Resources.Registered[path] = asset;
		}

		private static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			return child;
		}

		private static void Add(GameObject go, params Type[] types)
		{
			foreach (Type type in types)
			{
				go.AddComponent(type);
			}
		}
	}
}
