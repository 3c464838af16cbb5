using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using EasyAR;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// The catalog app's part of the first scene: in a GalvoDex mode the scene holds the host and the EventSystem alone
	/// (RenderPlayer opens the catalog itself when no content was opened), and Resources holds the catalog's canvas, a scene
	/// tile and the dialog box as their prefabs would: every app component on the canvas, the uGUI parts the code finds by
	/// name under it, each control a Button whose click calls what the prefab's would. The addresses of the shell and the
	/// catalog's server are the service's baseUrl (service.txt).
	/// </summary>
	public static partial class FirstScene
	{
		/// <summary>The port given in place of the one the service's addresses and hosts.txt name (0: as the files say).</summary>
		public static int ServerPort;

		/// <summary>Whether the player mode is one of the catalog app's (GalvoDex_*).</summary>
		private static bool CatalogMode
		{
			get { return PlayerMode.ToString().StartsWith("GalvoDex_", StringComparison.Ordinal); }
		}

		/// <summary>Registers the catalog's prefabs and wakes the host and the EventSystem: no content is joined.</summary>
		private static void BuildCatalog(string dataFolder)
		{
			RegisterCatalog(ServerAddress(Service(dataFolder)));
			Wake(() => BuildHost(dataFolder), () => new GameObject("EventSystem").AddComponent<EventSystem>().gameObject);
		}

		/// <summary>The service settings (service.txt), their addresses at ServerPort when it is set.</summary>
		private static TextAsset Service(string dataFolder)
		{
			TextAsset service = Text(dataFolder, "service.txt");
			if (ServerPort == 0 || service == null)
			{
				return service;
			}
			string address = ServerAddress(service);
			UriBuilder moved = new UriBuilder(address);
			moved.Port = ServerPort;
			TextAsset asset = new TextAsset(service.text.Replace(address, moved.Uri.GetLeftPart(UriPartial.Authority)));
			asset.name = service.name;
			return asset;
		}

		/// <summary>The address of this machine's server: the service's settings/baseUrl.</summary>
		private static string ServerAddress(TextAsset service)
		{
			return ((string)JsonNode.Parse(service.text)["settings"]["baseUrl"]).TrimEnd('/');
		}

		private static T Child<T>(GameObject parent, string name) where T : Component
		{
			return Child(parent, name).AddComponent<T>();
		}

		/// <summary>Gives the control a Button whose click calls the method, a call saved with the prefab as the editor saves it.</summary>
		private static Button Clicked(GameObject control, UnityAction call)
		{
			Button button = control.AddComponent<Button>();
			UnityEventTools.AddPersistentListener(button.onClick, call);
			return button;
		}

		private static void Clicked(GameObject control, UnityAction<string> call, string argument)
		{
			UnityEventTools.AddStringPersistentListener(control.AddComponent<Button>().onClick, call, argument);
		}

		private static void Clicked(GameObject control, UnityAction<int> call, int argument)
		{
			UnityEventTools.AddIntPersistentListener(control.AddComponent<Button>().onClick, call, argument);
		}

		/// <summary>
		/// The catalog's prefabs: a scene tile (projectContainer_big) for each view and the related list, a language picker
		/// row, the country picker's holder and row, a screenshot, the dialog box, and the canvas
		/// (RenderPlayer/Prefabs/galvoDexFreeViewCanvas), saved inactive so that it wakes once RenderPlayer has named it.
		/// </summary>
		private static void RegisterCatalog(string serverAddress)
		{
			GameObject tile = EngineLoop.CreatePrefab("Prefabs/Containers/projectContainer_big", "projectContainer_big");
			GalvoDexAppProject project = tile.AddComponent<GalvoDexAppProject>();
			project.thumbnail = Child<Image>(tile, "thumbnail");
			project.mainImage = project.thumbnail;
			project.title = Child<Text>(tile, "Title");
			project.description = Child<Text>(tile, "Description");
			// The play and played marks sit on the play button, where the access check turns it back on.
			GameObject playButton = Child(tile, "PlayButton");
			Clicked(playButton, project.Play);
			project.play = Child(playButton, "Play");
			project.played = Child(playButton, "Played");
			project.giftImage = Child(tile, "Gift");
			project.giftImage.SetActive(false);
			project.favImage = Child<Image>(tile, "Fav");
			Clicked(project.favImage.gameObject, project.Favorites);
			Clicked(Child(tile, "Details"), project.CallDetailsSetup);
			project.container = new GalvoDex3DContainer();
			// The related list's tile: the same.
			Resources.Registered["Prefabs/Containers/projectContainer_list_basic"] = tile;
			// A row of the language picker (its panel, caption and flag), named for its language as it is made.
			GameObject language = EngineLoop.CreatePrefab("Prefabs/Picker/language_%id%", "language_%id%");
			language.AddComponent<Image>();
			GalvoDexAppLanguagePickerItem languageItem = language.AddComponent<GalvoDexAppLanguagePickerItem>();
			languageItem.text = Child<Text>(language, "Caption");
			languageItem.flagImage = Child<Image>(language, "Flag");
			Clicked(language, languageItem.ChangeToId);
			// The country picker's holder and row, filled from the country list (Resources Data/country).
			EngineLoop.CreatePrefab("Prefabs/Picker/PickerHolderCountry", "PickerHolderCountry").AddComponent<RectTransform>();
			GameObject countryRow = EngineLoop.CreatePrefab("Prefabs/PickerPrefab", "PickerPrefab");
			Clicked(countryRow, countryRow.AddComponent<GalvoDexAppPickerItem>().PickerCallback);
			Child<Text>(countryRow, "picker_text");
			GameObject dialog = EngineLoop.CreatePrefab(GalvoDexAppDialog.ELNONO_STYLE_PREFAB_PATH, "Dialog");
			dialog.AddComponent<GalvoDexAppDialogEntity>();
			dialog.AddComponent<CanvasGroup>();
			Child<Text>(dialog, "Title");
			Child<Text>(dialog, "Description");
			GameObject button = Child(Child(dialog, "Buttons"), "Button");
			Clicked(button, button.AddComponent<GalvoDexAppDialogEntityButton>().OnButtonClicked);
			Child<Text>(button, "Name");
			button.SetActive(false);

			GameObject canvas = EngineLoop.CreatePrefab("RenderPlayer/Prefabs/galvoDexFreeViewCanvas", "galvoDexFreeViewCanvas");
			GalvoDexFreeViewManager manager = canvas.AddComponent<GalvoDexFreeViewManager>();
			manager.numberOfTilesPerPage = 20;
			// The app's languages: the one the start's data holds.
			manager.appSupportedLanguages = new SupportedLanguage[] { new SupportedLanguage() };
			manager.appSupportedLanguages[0].id = "en";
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

			// The views (big tiles, list, tablet), each with its holder in the scroll area; the big one shows first.
			GalvoDexAppViews views = canvas.AddComponent<GalvoDexAppViews>();
			views.appObject = Child(canvas, "App");
			views.appBackgroundObject = Child<Image>(canvas, "AppBackground").gameObject;
			List<View> viewList = new List<View>();
			foreach (ViewType type in new ViewType[] { ViewType.big, ViewType.list, ViewType.tablet })
			{
				View view = new View();
				view.type = type;
				view.name = type.ToString();
				view.containerName = "projectContainer_big";
				view.holder = Child(manager.pageScroll, "Holder_" + type);
				view.holder.AddComponent<RectTransform>();
				view.holder.SetActive(false);
				viewList.Add(view);
			}
			views.views = viewList.ToArray();
			views.activeView = new View();
			manager.pageHolder = views.views[0].holder;
			scroll.content = manager.pageHolder.GetComponent<RectTransform>();

			GalvoDexAppHeader appHeader = canvas.AddComponent<GalvoDexAppHeader>();
			appHeader.header = headerRect;
			appHeader.scroll = scroll;

			// The one server, this machine's (http://HOST:PORT/galvodex.local), is also the core server the QR data and the
			// registration are asked from.
			GalvoDexAppServer appServer = canvas.AddComponent<GalvoDexAppServer>();
			Server local = new Server();
			local.id = "eu";
			local.useWWW = false;
			local.serverPrefix = serverAddress.Substring(serverAddress.IndexOf("//", StringComparison.Ordinal) + 2) + "/";
			local.serverPostfix = "local";
			appServer.servers = new Server[] { local };
			appServer.forcedCoreID = local.id;

			// Login asks the server's config (mw_config) first; a refused login is tried again until that check is done.
			GalvoDexAppLogin login = canvas.AddComponent<GalvoDexAppLogin>();
			login.useValdatroCore = true;
			login.loginErrorText = Child<Text>(Child(canvas, "LoginError"), "login_error").gameObject;
			login.loginErrorText.transform.parent.gameObject.SetActive(false);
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
			Clicked(search.searchButton, search.Search);
			search.cancelSearchButton = Child(finder, "CancelSearchButton");
			GalvoDexAndroidUtilities utilities = canvas.AddComponent<GalvoDexAndroidUtilities>();
			utilities.about_version = Child<Text>(canvas, "about_version");
			utilities.about_version.gameObject.AddComponent<GalvoDexAppTextItem>().element = new GalvoDexAppTextElement(TextGroup.None, utilities.about_version, "about_version");
			// The registration panel: its age question, parent panel and form; the form's fields, notification panel and button,
			// and its error lines (the online one a button).
			GameObject registerPanel = Child(canvas, "Register");
			GameObject registration = Child(registerPanel, "Registration");
			GalvoDexAppRegistration register = canvas.AddComponent<GalvoDexAppRegistration>();
			register.registrationPanel = registration;
			register.agePanel = Child(registerPanel, "AgePanel");
			register.parentPanel = Child(registerPanel, "ParentPanel");
			Clicked(Child(register.agePanel, "Over16"), register.Over16Button);
			Child<Text>(registration, "register_error");
			Child<Text>(registration, "register_online").gameObject.AddComponent<Button>();
			foreach (string name in new string[] { "REmail", "RPassword", "RName" })
			{
				Child<InputField>(registration, name);
			}
			register.notificationPanel = Child<Image>(registration, "NotificationPanel").gameObject;
			GameObject registerButton = Child(registration, "RegisterButton");
			registerButton.AddComponent<CanvasGroup>();
			registerButton.AddComponent<GalvoDexAppButtonToLoading>().text = Child<Text>(registerButton, "Text").gameObject;
			Clicked(registerButton, register.RegisterWrapper);
			Child(canvas, "Language Picker Holder");
			foreach (string name in new string[] { "Corusel", "ExtrasScroll", "RelatedsScroll" })
			{
				Child<ScrollRect>(canvas, name);
			}
			Child(canvas, "KeywordsHolder");
			canvas.AddComponent<GalvoDexAppQR>().backgroundImage = Child<RawImage>(canvas, "QRBackground");
			Child<Image>(canvas, "HSearchImage");
			Clicked(Child<Text>(registration, "RCountryInput").gameObject, register.CountryPicker);
			// The country picker: the registration puts its rows in the scroll and opens it; it is hidden after a pick.
			GameObject picker = Child(canvas, "Country Picker");
			picker.AddComponent<CanvasGroup>().alpha = 0f;
			Child<ScrollRect>(picker, "Country Picker Scroll");
			picker.AddComponent<GalvoDexAppPickerPanel>().isDestroy = false;
			picker.SetActive(false);
			// The options page: the energy and stay-logged-in switches, deleting the favourites, the web pages and the server picker.
			GameObject optionsPage = Child(canvas, "Options");
			GameObject toggle = Child(optionsPage, "SaveEnergyToggle");
			GalvoDexAppToggle energy = toggle.AddComponent<GalvoDexAppToggle>();
			Clicked(toggle, energy.ToggleAnimation);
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

			// The panels: login (with its fields), book code, QR, registration, the details sheet and the options; then the
			// profile. The QR panel's code starts the QR data and the AR camera, the registration's sets up its form.
			GalvoDexAppPanels panels = canvas.AddComponent<GalvoDexAppPanels>();
			List<_Panel> stored = new List<_Panel>();
			foreach (GameObject @object in new GameObject[] { Child(canvas, "Login"), Child(canvas, "BookCode"), Child(canvas, "QRMain"), registerPanel, Child(canvas, "DetailsSheet"), optionsPage })
			{
				_Panel panel = new _Panel(@object, AnimType.Fade, AnimDirection.None, 0.1f, false, false, 0);
				panel.@object.AddComponent<CanvasGroup>().alpha = 0f;
				panel.@object.SetActive(false);
				stored.Add(panel);
			}
			stored[2].hasInit = true;
			stored[2].hasTransitionFinishedCallback = true;
			stored[3].hasInit = true;
			panels.storedPanels = stored.ToArray();
			foreach (string name in new string[] { "LLogin", "LPassword" })
			{
				InputField field = Child<InputField>(stored[0].@object, name);
				field.gameObject.AddComponent<NativeEdit.NativeEditBox>();
				field.contentType = name == "LPassword" ? InputField.ContentType.Password : InputField.ContentType.Standard;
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
			for (int i = 0; i < bookCode.fields.Length; i++)
			{
				bookCode.fields[i] = new BookCodeFieldStruct();
				bookCode.fields[i].field = Child<InputField>(stored[1].@object, "Code" + i);
				bookCode.fields[i].fieldLength = 4;
			}
			canvas.AddComponent<GalvoDexAppBackButton>().statusHistoryStack = new AppStatus[0];
			Option stayLoggedIn = new Option();
			stayLoggedIn.name = "StayLoggedIn";
			stayLoggedIn.optionToSet = "isStayLoggedIn";
			GameObject stay = Child(optionsPage, stayLoggedIn.name);
			stay.AddComponent<Toggle>();
			stayLoggedIn.toggle = stay.AddComponent<AppToggle>();
			GalvoDexAppOptions options = canvas.AddComponent<GalvoDexAppOptions>();
			options.options = new Option[] { stayLoggedIn };
			Clicked(Child(optionsPage, "DeleteFavorites"), options.SetOption, "deleteFavorites");
			foreach (Type type in new Type[] { typeof(GalvoDexAppAccess), typeof(GalvoDexAppLang), typeof(GalvoDexAppDetails), typeof(ValdatroPrefs), typeof(GalvoDexAppModel),
				typeof(GalvoDexAppCategory), typeof(GalvoDexAppAnimation), typeof(GalvoDexAppState), typeof(GalvoDexAppWebView), typeof(GalvoDexAppWebViewController),
				typeof(GalvoDexAppDev), typeof(GalvoDexAppObjectManager), typeof(GalvoDexAppCountry), typeof(GalvoDexAppNative), typeof(GalvoDexAppLocationServices) })
			{
				canvas.AddComponent(type);
			}
			canvas.GetComponent<GalvoDexAppQR>().easyARObject = CatalogAR(canvas);
			// The controls' calls: the categories, reload, book code, QR, options and login buttons, the login panel's and the
			// book code's buttons, the web pages and the server picker.
			foreach (string name in new string[] { "BIO", "MAT", "FIZ", "FAV", "REC" })
			{
				Clicked(m3D.m3DStatic.FindObject(categories, name + "Image"), canvas.GetComponent<GalvoDexAppCategory>().CallCategoryPicker, name);
			}
			Clicked(Child(canvas, "Reload"), manager.CallReloadPage);
			Clicked(Child(canvas, "BookCodeButton"), bookCode.BookCodePanel);
			Clicked(Child(stored[1].@object, "Connect"), bookCode.CallConnectCode);
			Clicked(Child(canvas, "QRButton"), panels.PanelTransitionByName, "QRMain");
			Clicked(Child(canvas, "OptionsButton"), panels.PanelTransitionByName, "Options");
			Clicked(login.loginButton, panels.PanelTransitionByName, "Login");
			Clicked(Child(stored[0].@object, "LoginSubmit"), login.LoginFromButton);
			GalvoDexAppWebView webView = canvas.GetComponent<GalvoDexAppWebView>();
			Clicked(Child(optionsPage, "Eula"), webView.ShowWebViewEula);
			Clicked(Child(optionsPage, "Privacy"), webView.ShowWebViewPrivacy);
			Clicked(Child(optionsPage, "UserSettings"), webView.ShowWebViewUserSettings);
			GalvoDexAppDev dev = canvas.GetComponent<GalvoDexAppDev>();
			Clicked(Child(optionsPage, "ServerPrevious"), dev.ChangeServer, -1);
			Clicked(Child(optionsPage, "ServerNext"), dev.ChangeServer, 1);
			Clicked(Child(optionsPage, "ServerEu"), dev.ChangeServerToEu);
			// The details sheet: the scene's picture, texts, play state and favourite icon, its extras and screenshots (each
			// from the screenshot prefab), and the grid of its related scenes.
			GameObject sheet = stored[4].@object;
			GalvoDexAppDetails details = canvas.GetComponent<GalvoDexAppDetails>();
			Child<Image>(sheet, "MainImage").rectTransform.sizeDelta = new Vector2(960f, 540f);
			Clicked(Child<Image>(sheet, "FavoriteImage").gameObject, details.DetailsFavorite);
			Clicked(Child(sheet, "DetailsBack"), details.DetailsBackButton);
			Child<GridLayoutGroup>(sheet, "RelatedsHolder");
			Child<RectTransform>(sheet, "ExtrasNewContent");
			Child<RectTransform>(sheet, "CoruselHolder").gameObject.AddComponent<GridLayoutGroup>();
			GameObject screenshot = EngineLoop.CreatePrefab("Prefabs/CoruselImage", "CoruselImage");
			screenshot.AddComponent<RectTransform>().sizeDelta = new Vector2(980f, 610f);
			screenshot.AddComponent<Image>();
			screenshot.AddComponent<ScreenshotHolder>();
			details.title = Child<Text>(sheet, "DetailsTitle").gameObject;
			details.description = Child<Text>(sheet, "DetailsDescription").gameObject;
			details.play = Child(sheet, "DetailsPlay");
			details.played = Child(sheet, "DetailsPlayed");
			canvas.SetActive(false);
		}

		/// <summary>
		/// The QR panel's AR object (GalvoDexAppQR.easyARObject), inactive until the panel turns it on: the camera device and
		/// the RenderCamera, whose Camera renders the device's picture into the Resources render texture `render_texture` (the
		/// panel's background) and whose QRCodeReader hands the codes it reads to the canvas; the "not valid" toast on.
		/// </summary>
		private static GameObject CatalogAR(GameObject canvas)
		{
			RenderTexture texture = new RenderTexture(640, 360, 24);
			Asset("render_texture", texture);
			GameObject ar = Child(canvas, "EasyAR");
			ar.SetActive(false);
			CameraDeviceBehaviour device = Child<CameraDeviceBehaviour>(ar, "CameraDevice");
			device.CameraSize = new Vector2(texture.width, texture.height);
			GameObject render = Child(ar, "RenderCamera");
			render.AddComponent<Camera>().targetTexture = texture;
			device.renderCam = render.AddComponent<RenderCameraBehaviour>();
			device.renderCam.camDevice = device;
			device.renderCam.scanRecImg = Child<RawImage>(ar, "ScanRecImage");
			render.AddComponent<QRCodeReader>().targetObject = canvas;
			canvas.GetComponent<GalvoDexAppQR>().showQrPop = true;
			return ar;
		}
	}
}
