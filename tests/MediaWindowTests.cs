using System;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MediaWindowTests : IDisposable
{
	public MediaWindowTests()
	{
		GameScene.Reset();
	}

	public void Dispose()
	{
		GameScene.Reset();
	}

	private static OrganGroup Group(string name, Material xray, Camera camera, params Renderer[] organs)
	{
		OrganGroup group = new OrganGroup();
		group.name = name;
		group.xrayMaterials = new Material[] { xray };
		group.cameras = camera != null ? new Camera[] { camera } : new Camera[0];
		group.organStruct = new OrganGroupRenderers[organs.Length];
		for (int i = 0; i < organs.Length; i++)
		{
			group.organStruct[i] = new OrganGroupRenderers();
			group.organStruct[i].name = organs[i].name;
			group.organStruct[i].renderers = new Renderer[] { organs[i] };
		}
		return group;
	}

	/// <summary>As at a scene's load: the object wakes, the window manager takes the scene's windows and initializes this one; then it is ready and shown.</summary>
	private static void Open(GameObject windowObject, kCustomWindow window)
	{
		windowObject.SetActive(true);
		k.windowManager.Awake();
		window.Initialize();
		GameScene.Frames(2);
		windowObject.SendMessage("OnReady");
		window.Show();
		GameScene.Frames(30);
	}

	/// <summary>
	/// Job 38: the x-ray organ switcher, driven by the in-scene menu's SwitchOrgansMessage and by camera changes:
	/// requests wait for a frame with no new ones, and a group's camera shows that group alone.
	/// </summary>
	[Fact]
	public void OrganSwitcherTurnsOrgansToXrayAndBackByMessageAndByCamera()
	{
		Renderer heart = GameScene.Cube("heart", Vector3.zero).GetComponent<Renderer>();
		Renderer lung = GameScene.Cube("lung", Vector3.right).GetComponent<Renderer>();
		Renderer bone = GameScene.Cube("bone", Vector3.left).GetComponent<Renderer>();
		Material xray = new Material(Shader.Find("Transparent/Diffuse"));
		GameObject boneCamera = GameScene.Inactive("Bone Camera", Vector3.back);
		boneCamera.AddComponent<Camera>();
		kCameraControl boneControl = boneCamera.AddComponent<kCameraFixed>();
		kCameraControl mainControl = GameScene.Camera<kCameraFixed>();

		GameObject switcher = GameScene.Inactive("OrganIser", Vector3.zero);
		OrganIser organIser = switcher.AddComponent<OrganIser>();
		organIser.testMode = new TestMode();
		organIser.organGroups = new OrganGroup[] { Group("organs", xray, null, heart, lung), Group("bones", xray, boneCamera.GetComponent<Camera>(), bone) };
		switcher.SetActive(true);
		GameScene.Frames(1);
		Material heartOwn = heart.sharedMaterial;
		Material boneOwn = bone.sharedMaterial;

		// Requests are held while new ones keep coming, and before OnReady.
		switcher.SendMessage("SwitchOrgansMessage", new object[] { 0, 0, false });
		GameScene.Frames(3);
		Assert.Same(heartOwn, heart.sharedMaterial);
		switcher.SendMessage("OnReady");
		switcher.SendMessage("SwitchOrgansMessage", new object[] { 0, 1, false });
		GameScene.Frames(1);
		Assert.Same(heartOwn, heart.sharedMaterial);
		GameScene.Frames(1);
		Assert.Same(xray, heart.sharedMaterial);
		Assert.Same(xray, lung.sharedMaterial);
		Assert.Same(boneOwn, bone.sharedMaterial);
		switcher.SendMessage("SwitchOrgansMessage", new object[] { 0, 0, true });
		GameScene.Frames(2);
		Assert.Same(heartOwn, heart.sharedMaterial);
		Assert.Same(xray, lung.sharedMaterial);

		// Flying to the bones' camera shows the bones alone; a camera of no group leaves everything as it is.
		switcher.SendMessage("OnBeforeCameraChange", new object[] { mainControl, boneControl });
		Assert.Same(xray, heart.sharedMaterial);
		Assert.Same(boneOwn, bone.sharedMaterial);
		switcher.SendMessage("OnBeforeCameraChange", new object[] { boneControl, mainControl });
		Assert.Same(xray, heart.sharedMaterial);
		Assert.Same(boneOwn, bone.sharedMaterial);
	}

	/// <summary>
	/// Job 38: the label-layout tool, woken with no scene yet, adds one for the current scene id. (Its upload server is a
	/// fixed host in the code, not a setting, so the upload is not run here.)
	/// </summary>
	[Fact]
	public void TextLayoutToolAddsASceneForTheCurrentScene()
	{
		GameScene.Start();
		GameObject toolObject = GameScene.Inactive("TextStructureManager", Vector3.zero);
		TextStructureManager tool = toolObject.AddComponent<TextStructureManager>();
		toolObject.SetActive(true);
		GameScene.Frames(2);
		Assert.Single(tool.scenes);
		Assert.Equal(tool.GetCurrentSceneId(), tool.scenes[0].id);

		// A saved layout reloads with a label's quotes kept; one whose camera this scene lacks still gets its view's controls.
		string view = "{\"cameraName\": \"CAM\", \"cameraData\": {\"cameraPosition\": {\"x\": 0, \"y\": 0, \"z\": -5}, \"targetPosition\": {\"x\": 0, \"y\": 0, \"z\": 0}}, \"texts\": [{\"text\": \"the \\\"left\\\" lung\"}]}";
		string layout = "{\"scenes\": {\"" + tool.GetCurrentSceneId() + "\": [" + view + "]}}";
		tool.LoadData(layout.Replace("CAM", k.cameraManager.GetCurrentCamera().name));
		tool.LoadData(tool.GetJsonText());
		Assert.Equal("the \"left\" lung", tool.scenes[0].views[0].texts[0].text);
		tool.LoadData(layout.Replace("CAM", "missing"));
		GameScene.Frames(2);
		Assert.Contains(GUIUtility.LastFrameControls, c => c.text == "SAVE cam");
	}

	/// <summary>
	/// Job 38: an in-scene menu (EventGUI) built from the language XML the organ switcher prints draws its item's
	/// button; a click on it (the item's buttonClick, taken by the button's own code) sends the switcher, the menu's
	/// handler, the menu, the item and its new state, and the organ turns to x-ray; a second click on the
	/// deselectable item turns it back.
	/// </summary>
	[Fact]
	public void InSceneMenuSwitchesOrgansThroughItsHandler()
	{
		GameScene.Start();
		Renderer heart = GameScene.Cube("heart", GameScene.Ahead(0f)).GetComponent<Renderer>();
		Material xray = new Material(Shader.Find("Transparent/Diffuse"));
		GameObject switcher = GameScene.Inactive("OrganIser", Vector3.zero);
		OrganIser organIser = switcher.AddComponent<OrganIser>();
		organIser.testMode = new TestMode();
		organIser.organGroups = new OrganGroup[] { Group("organs", xray, null, heart) };

		GameObject menuObject = GameScene.Inactive("EventGUI", Vector3.zero);
		EventGUI eventGUI = menuObject.AddComponent<EventGUI>();
		eventGUI.xmlChildNum = 7;
		EventGUIMenuData menu = new EventGUIMenuData();
		menu.settings.menuHandlerObject = switcher;
		menu.settings.menuHandlerFunction = "SwitchOrgansMessage";
		menu.settings.deselectableStates = true;
		EventGUIMenuItemData item = new EventGUIMenuItemData();
		item.id = "heart";
		item.active = true;
		item.lastActive = true;
		menu.menuItems = new EventGUIMenuItemData[] { item };
		eventGUI.menu = new EventGUIMenuData[] { menu };
		switcher.SetActive(true);
		switcher.SendMessage("OnReady");
		Open(menuObject, eventGUI);
		Assert.Equal("Organs", menu.name);
		Assert.Equal("Heart", item.name);
		Material heartOwn = heart.sharedMaterial;

		Assert.Contains(GUIUtility.LastFrameControls, c => c.kind == "Button" && c.text == "Heart");
		item.buttonClick = true;
		GameScene.Frames(6);
		Assert.False(item.active);
		Assert.Same(xray, heart.sharedMaterial);

		item.buttonClick = true;
		GameScene.Frames(6);
		Assert.True(item.active);
		Assert.Same(heartOwn, heart.sharedMaterial);
	}
	/// <summary>
	/// Job 38: a slideshow on the scene's camera shows one slide at a time, crossfades to the next near the end of
	/// each slide (the two alphas summing to one), and takes a loaded picture in place of the texture of that name.
	/// </summary>
	[Fact]
	public void SlideshowShowsOneSlideAndCrossfadesToTheNext()
	{
		GameScene.Start();
		Texture2D loaded = new Texture2D(4, 2);
		loaded.name = "slide0.png";
		GameObject loaderObject = GameScene.Inactive("ImageLoader", Vector3.zero);
		// A loader holding as many pictures as the slideshow has slides; only the one named like a slide's texture is taken.
		loaderObject.AddComponent<ImageLoader>().internalImages = new Texture[] { loaded, new Texture2D(2, 2), new Texture2D(2, 2) };
		loaderObject.SetActive(true);

		GameObject show = GameScene.Inactive("Slideshow", Vector3.zero);
		SlideshowManager manager = show.AddComponent<SlideshowManager>();
		manager.slideshowCamera = k.cameraManager.GetCurrentCamera();
		manager.movementSpeed = 1f;
		manager.transitionData = new SlideshowTransitionData();
		manager.imageData = new SlideshowImageData[3];
		manager.movementData = new SlideshowMovementData[3];
		for (int i = 0; i < 3; i++)
		{
			SlideshowImageData slide = new SlideshowImageData();
			slide.renderer = GameScene.Cube("slide" + i, Vector3.zero, manager.slideshowCamera.transform).GetComponent<Renderer>();
			slide.material = new Material(Shader.Find("Unlit/Transparent"));
			slide.material.mainTexture = new Texture2D(2, 2);
			slide.material.mainTexture.name = "slide" + i;
			slide.text2D = GameScene.Cube("caption" + i, Vector3.zero).AddComponent<kText2D>();
			manager.imageData[i] = slide;
			manager.movementData[i] = new SlideshowMovementData();
			manager.movementData[i].active = true;
			manager.movementData[i].index = -1;
		}
		show.SetActive(true);
		GameScene.Frames(20);

		// Mid-slide: the current slide alone is shown, sized to the camera's view at its depth.
		int current = manager.imageQueue[manager.currentQueueIndex];
		Assert.False(manager.transitionData.active);
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(i == current ? 1f : 0f, manager.imageData[i].material.color.a);
			Assert.Equal(i == current, manager.imageData[i].renderer.gameObject.activeSelf);
		}
		Assert.Same(loaded, manager.imageData[0].material.mainTexture);
		Assert.NotSame(loaded, manager.imageData[1].material.mainTexture);
		Assert.Equal(2f * manager.imageData[0].renderer.transform.localScale.y, manager.imageData[0].renderer.transform.localScale.x, 3);

		// Near the slide's end the crossfade runs from it to the next in the queue.
		GameScene.FramesUntil(() => manager.transitionData.active && manager.transitionData.progress > 0.2f);
		int next = manager.imageQueue[(manager.currentQueueIndex + 1) % 3];
		Assert.Equal(current, manager.transitionData.indexFrom);
		Assert.Equal(next, manager.transitionData.indexTo);
		float to = manager.imageData[next].material.color.a;
		Assert.InRange(to, 0.2f, 0.99f);
		Assert.Equal(1f, to + manager.imageData[current].material.color.a, 3);
	}
	/// <summary>
	/// Job 38: the image window reads its pictures from the language XML, takes them from its image loader, draws the
	/// first with a step button; a click on "»" fades to the second picture and its title, which offers "«" back.
	/// </summary>
	[Fact]
	public void ImageWindowStepsToTheNextPictureByItsButton()
	{
		GameScene.Start();
		Texture2D first = new Texture2D(200, 100);
		first.name = "a.png";
		Texture2D second = new Texture2D(100, 100);
		second.name = "b.png";
		GameObject windowObject = GameScene.Inactive("WindowImages", Vector3.zero);
		windowObject.AddComponent<ImageLoader>().internalImages = new Texture[] { first, second };
		WindowImages window = windowObject.AddComponent<WindowImages>();
		window.xmlChildIndex = 2;
		Open(windowObject, window);
		Assert.Contains(GUIUtility.LastFrameControls, c => c.text == "First");
		Assert.Contains(GUIUtility.LastFrameControls, c => c.kind == "DrawTexture");
		Assert.DoesNotContain(GUIUtility.LastFrameControls, c => c.text == "\u00ab");

		GUIUtility.RecordedControl step = null;
		foreach (GUIUtility.RecordedControl c in GUIUtility.LastFrameControls)
		{
			if (c.kind == "Button" && c.text == "\u00bb")
			{
				step = c;
			}
		}
		Assert.NotNull(step);
		Input.QueueMouseMove(new Vector2(step.rect.center.x, Screen.height - step.rect.center.y));
		Input.QueueMouseButton(0, true, 1);
		Input.QueueMouseButton(0, false, 2);
		GameScene.Frames(120);
		Assert.Equal(1, window.imageIndex);
		Assert.Contains(GUIUtility.LastFrameControls, c => c.text == "Second");
		Assert.Contains(GUIUtility.LastFrameControls, c => c.kind == "Button" && c.text == "\u00ab");
		Assert.DoesNotContain(GUIUtility.LastFrameControls, c => c.text == "\u00bb");

		// Aligned to the right edge, the window follows that edge when the screen widens.
		window.SetAlign(HorizontalAlign.Right, VerticalAlign.Top);
		GameScene.Frames(2);
		int left = window.left;
		Screen.SetResolution(Screen.width + 200, Screen.height, false);
		GameScene.Frames(2);
		Assert.Equal(left + 200, window.left);
		Screen.SetResolution(Screen.width - 200, Screen.height, false);
	}
	/// <summary>
	/// Job 36: the waves window's sliders edit the simulation: dragging the frequency slider sets the frequency and
	/// keeps the wavelength its complement on the 0-4 scale; a sample button picks that sample's frequency; the tone's
	/// pitch follows the audio source's height.
	/// </summary>
	[Fact]
	public void WavesWindowSlidersSetFrequencyAndWavelength()
	{
		GameScene.Start();
		GameObject windowObject = GameScene.Inactive("WindowWavesParameters", Vector3.zero);
		WindowWavesParameters window = windowObject.AddComponent<WindowWavesParameters>();
		window.xmlChildIndex = 5;
		WindowWavesParameterControlStruct control = window.control;
		control.wavesParametersLineManager = GameScene.Inactive("lines", Vector3.zero).AddComponent<WavesParametersLineManager>();
		control.baseSinusArrowMeshRenderer = GameScene.Cube("arrow", Vector3.zero).GetComponent<Renderer>();
		GameObject speaker = GameScene.Inactive("speaker", Vector3.zero);
		speaker.transform.localPosition = new Vector3(0f, 0.5f, 0f);
		control.audioSource = speaker.AddComponent<AudioSource>();
		control.audioFrequencySamples = new float[] { 440f, 880f };
		WindowWavesParameterContentSetup setup = new WindowWavesParameterContentSetup();
		setup.soundEnabled = true;
		setup.propagationSpeedVisible = setup.frequencyVisible = setup.waveLengthVisible = setup.amplitudeVisible = true;
		setup.frequencyDefaultValue = 1f;
		setup.waveLengthDefaultValue = 3f;
		window.contentSetup = new WindowWavesParameterContentSetup[] { setup };
		Open(windowObject, window);
		Assert.Equal(1f, control.frequency);
		Assert.Equal(3410f / 440f, control.audioSource.pitch, 3);
		Assert.True(control.audioSource.enabled);

		// Drag on the frequency slider (the first after its label) at three quarters of its width.
		System.Collections.Generic.List<GUIUtility.RecordedControl> drawn = new System.Collections.Generic.List<GUIUtility.RecordedControl>(GUIUtility.LastFrameControls);
		int label = drawn.FindIndex(c => c.kind == "Label" && c.text == "Frequency (3410 Hz)");
		Assert.True(label >= 0);
		Rect frequency = drawn.Find(c => c.kind == "HorizontalSlider" && drawn.IndexOf(c) > label).rect;
		Input.QueueMouseMove(new Vector2(frequency.x + frequency.width * 0.75f, Screen.height - frequency.center.y));
		Input.QueueMouseButton(0, true, 1);
		Input.QueueMouseButton(0, false, 2);
		GameScene.Frames(5);
		Assert.Equal(3f, control.frequency, 1);
		Assert.Equal(4f - control.frequency, control.waveLength, 3);

		// The 880 Hz sample button maps 880 Hz onto the slider scale.
		GUIUtility.RecordedControl sample = System.Linq.Enumerable.First(GUIUtility.LastFrameControls, c => c.kind == "Button" && c.text == "880 Hz");
		Input.QueueMouseMove(new Vector2(sample.rect.center.x, Screen.height - sample.rect.center.y));
		Input.QueueMouseButton(0, true, 1);
		Input.QueueMouseButton(0, false, 2);
		GameScene.Frames(5);
		Assert.Equal((880f - 20f) / 6780f * 4f, control.frequency, 3);
		Assert.Equal(4f - control.frequency, control.waveLength, 3);
	}
	/// <summary>
	/// Job 38: the group render switcher shows the groups of the scene's current camera at its first frame, switches
	/// to the target camera's groups when the camera-change events have passed, and shows a group combination (its
	/// index floored) with every other group hidden.
	/// </summary>
	[Fact]
	public void GroupRenderSwitcherShowsTheGroupsOfTheCurrentCamera()
	{
		GameScene.Start();
		kCameraControl mainControl = k.cameraManager.cameras[k.cameraManager.cameraIndex];
		GameObject backCamera = GameScene.Inactive("Back Camera", Vector3.back);
		backCamera.AddComponent<Camera>();
		kCameraControl backControl = backCamera.AddComponent<kCameraFixed>();
		backCamera.SetActive(true);
		GameObject organs = new GameObject("Organs");
		Renderer front = GameScene.Cube("front", Vector3.zero, organs.transform).GetComponent<Renderer>();
		Renderer back = GameScene.Cube("back", Vector3.right, organs.transform).GetComponent<Renderer>();

		GameObject switcherObject = GameScene.Inactive("GroupRenderSwitcher", Vector3.zero);
		GroupRenderSwitcher switcher = switcherObject.AddComponent<GroupRenderSwitcher>();
		switcher.objectsParent = organs;
		GroupRenderSwitcherData frontGroup = GameScene.Inactive("#0 front", Vector3.zero, switcherObject.transform).AddComponent<GroupRenderSwitcherData>();
		frontGroup.cameras = new Camera[] { mainControl.GetComponent<Camera>() };
		frontGroup.objects = new GameObject[] { front.gameObject };
		GroupRenderSwitcherData backGroup = GameScene.Inactive("#1 back", Vector3.zero, switcherObject.transform).AddComponent<GroupRenderSwitcherData>();
		backGroup.cameras = new Camera[] { backCamera.GetComponent<Camera>() };
		backGroup.objects = new GameObject[] { back.gameObject };
		switcher.groupData = new GroupRenderSwitcherData[] { frontGroup, backGroup };
		switcher.groupCombinations = new GroupCombinationData[] { new GroupCombinationData(new GroupRenderSwitcherData[] { frontGroup }), new GroupCombinationData(new GroupRenderSwitcherData[] { backGroup }) };
		switcherObject.SetActive(true);
		GameScene.Frames(1);
		Assert.True(front.enabled);
		Assert.False(back.enabled);

		// A change to the back camera: nothing switches before the camera has changed, then its group alone shows.
		k.events.DoBeforeCameraChange(switcherObject, mainControl, backControl, CameraChangeMethod.Switch, null, null);
		GameScene.Frames(1);
		Assert.True(front.enabled);
		k.events.DoCameraChanged(switcherObject, mainControl, backControl, CameraChangeMethod.Switch, null, null);
		GameScene.Frames(1);
		Assert.False(front.enabled);
		Assert.True(back.enabled);

		// Combination 0.6 is floored to the first combination: the front group shown, the back one hidden.
		switcher.activeGroupCombinationIndex = 0.6f;
		GameScene.Frames(1);
		Assert.Equal(0f, switcher.activeGroupCombinationIndex);
		Assert.True(front.enabled);
		Assert.False(back.enabled);
	}
	/// <summary>
	/// Job 38: the notation window reads its pages from the language XML when the data is loaded, draws the chosen
	/// page's rows (icon matched by id, text), and SetContentIndex turns to another page.
	/// </summary>
	[Fact]
	public void NotationWindowDrawsTheRowsOfTheChosenPage()
	{
		GameScene.Start();
		GameObject windowObject = GameScene.Inactive("NotationWindow", Vector3.zero);
		NotationWindow window = windowObject.AddComponent<NotationWindow>();
		window.xmlChildIndex = 6;
		Texture2D acid = new Texture2D(64, 32);
		acid.name = "acid";
		Texture2D salt = new Texture2D(32, 32);
		salt.name = "salt";
		Texture2D baseIcon = new Texture2D(32, 32);
		baseIcon.name = "base";
		window.icons = new Texture2D[] { baseIcon, salt, acid };
		windowObject.SetActive(true);
		k.windowManager.Awake();
		window.Initialize();
		windowObject.SendMessage("OnDataLoaded");
		window.Show();
		GameScene.Frames(30);
		Assert.Contains(GUIUtility.LastFrameControls, c => c.kind == "Label" && c.text == "Acid");
		Assert.Contains(GUIUtility.LastFrameControls, c => c.kind == "Label" && c.text == "Salt");
		Assert.DoesNotContain(GUIUtility.LastFrameControls, c => c.text == "Base");
		// The acid icon, twice as wide as high, is drawn at twice the icon size.
		Assert.Contains(GUIUtility.LastFrameControls, c => c.kind == "DrawTexture" && c.rect.width == 64f * kGlobals.skinSize && c.rect.height == 32f * kGlobals.skinSize);

		windowObject.SendMessage("SetContentIndex", new object[] { 1 });
		GameScene.Frames(5);
		Assert.Contains(GUIUtility.LastFrameControls, c => c.kind == "Label" && c.text == "Base");
		Assert.DoesNotContain(GUIUtility.LastFrameControls, c => c.text == "Acid");
	}
	/// <summary>
	/// Job 38: the video window sizes itself to half the screen at the video's aspect ratio and draws its player bar
	/// while the pointer is over it, with the movie file's length; the bar's button pauses the movie and its slider
	/// seeks; a double click on the video grows the window to full screen. An in-scene movie surface plays its movie
	/// from its start.
	/// </summary>
	[Fact]
	public void VideoWindowPausesByItsBarAndGoesFullScreenOnDoubleClick()
	{
		GameScene.Start();
		GameObject video = GameScene.Cube("video", Vector3.zero);
		video.SetActive(false);
		MoviePlayer player = video.AddComponent<MoviePlayer>();
		// The movie file as a scene holds it (160x90, 250 frames of 40 ms), loaded as the player wakes.
		player.source = Player.FirstScene.Text(Player.Program.DataFolder(), "movie/clip.avi");
		player.play = true;
		video.SetActive(true);

		GameObject windowObject = GameScene.Inactive("VideoPlayerWindow", Vector3.zero);
		VideoPlayerWindow window = windowObject.AddComponent<VideoPlayerWindow>();
		windowObject.AddComponent<VideoPlayerBar>();
		window.videoGameObject = video;
		window.xmlChildIndex = 4;
		Open(windowObject, window);
		Assert.Equal(16f / 9f, window.videoAspectRatio, 3);
		// The title comes from the language's video section (its content child) when the language is (re)loaded.
		windowObject.SendMessage("OnLanguageChanged", new object[0]);
		GameScene.Frames(2);
		Assert.Contains(GUIUtility.LastFrameControls, c => c.text == "Clip");
		Rect box = System.Linq.Enumerable.Last(GUIUtility.LastFrameControls, c => c.kind == "Window").rect;
		Input.QueueMouseMove(new Vector2(box.center.x, Screen.height - box.center.y));
		GameScene.Frames(3);

		// The bar's button (the one before the time labels) pauses the movie.
		System.Collections.Generic.List<GUIUtility.RecordedControl> drawn = new System.Collections.Generic.List<GUIUtility.RecordedControl>(GUIUtility.LastFrameControls);
		int slash = drawn.FindIndex(c => c.kind == "Label" && c.text == "/");
		Assert.True(slash > 0);
		Rect button = drawn.FindLast(c => c.kind == "Button" && drawn.IndexOf(c) < slash).rect;
		// (its lower edge, clear of the scene's small window over the top of this one)
		Input.QueueMouseMove(new Vector2(button.center.x, Screen.height - (button.yMax - 2f)));
		Input.QueueMouseButton(0, true, 1);
		Input.QueueMouseButton(0, false, 2);
		GameScene.Frames(4);
		Assert.False(player.play);
		float paused = player.videoTime;
		Assert.True(paused > 0f);
		GameScene.Frames(5);
		Assert.Equal(paused, player.videoTime);
		Assert.Contains(drawn, c => c.kind == "Label" && c.text == "0:10");

		// A click three quarters along the bar's slider seeks there (the clicks well apart, not a double click).
		Rect slider = drawn.FindLast(c => c.kind == "HorizontalSlider").rect;
		GameScene.Frames(20);
		Input.QueueMouseMove(new Vector2(slider.x + slider.width * 0.75f, Screen.height - slider.center.y));
		Input.QueueMouseButton(0, true, 1);
		Input.QueueMouseButton(0, false, 2);
		GameScene.Frames(20);
		Assert.InRange(player.videoTime, 7f, 8f);

		// A double click on the video: the window grows to the screen's width.
		Input.QueueMouseMove(new Vector2(box.center.x, Screen.height - box.center.y - 20f));
		Input.QueueMouseButton(0, true, 1);
		Input.QueueMouseButton(0, false, 2);
		Input.QueueMouseButton(0, true, 3);
		Input.QueueMouseButton(0, false, 4);
		GameScene.Frames(90);
		Rect full = System.Linq.Enumerable.Last(GUIUtility.LastFrameControls, c => c.kind == "Window").rect;
		Assert.True(full.width > box.width * 1.5f, box + " -> " + full);

		// An in-scene movie surface (PlayMovie) starts its movie texture, looping as set, when it starts.
		GameObject screen = GameScene.Inactive("screen", Vector3.zero);
		screen.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
		MovieTexture movie = new MovieTexture();
		screen.GetComponent<Renderer>().material.mainTexture = movie;
		screen.AddComponent<PlayMovie>().loop = true;
		screen.SetActive(true);
		GameScene.Frames(1);
		Assert.True(movie.isPlaying);
		Assert.True(movie.loop);
	}
	private static GameObject GuiPart(string name)
	{
		GameObject part = new GameObject(name);
		part.AddComponent<GUITexture>();
		part.AddComponent<GUIText>();
		return part;
	}

	/// <summary>
	/// Job 36: the atom-naming game (ChemGame on its BasicQuizLogic base) started by its play control: a click on
	/// an atom with the wrong type selected marks it wrong and leaves it hidden; with its own type it is revealed; the
	/// end control ends the round.
	/// </summary>
	[Fact]
	public void ChemGameRevealsAtomsClickedWithTheirOwnType()
	{
		GameScene.Start();
		kData.language.dataXML = kXML.Parse("<chem hibas=\"Wrong\" helyes=\"Right\" vege=\"End\" />");
		GameObject h1 = GameScene.Cube("H1", GameScene.Ahead(-2f));
		GameObject o1 = GameScene.Cube("O1", GameScene.Ahead(2f));
		GameObject cursor = new GameObject("cursor");
		GameObject cursorPlane = new GameObject("cursorPlane");
		cursorPlane.transform.parent = cursor.transform;
		cursorPlane.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));

		GameObject gameObject = GameScene.Inactive("ChemGame", Vector3.zero);
		ChemGame game = gameObject.AddComponent<ChemGame>();
		game.gameCamera = k.cameraManager.GetCurrentCamera();
		game.cursorObj = cursor;
		game.menuHandler.items = new IconHandler[0];
		game.menuHandler.header = GuiPart("header").GetComponent<GUITexture>();
		game.menuHandler.body = GuiPart("body").GetComponent<GUITexture>();
		game.menuHandler.footer = GuiPart("footer").GetComponent<GUITexture>();
		game.menuHandler.evaluate = GuiPart("evaluate").GetComponent<GUITexture>();
		game.gameData = new AtomTypeContainerClass[] { new AtomTypeContainerClass(), new AtomTypeContainerClass() };
		GameObject[] atoms = { h1, o1 };
		Color[] colors = { Color.white, Color.red };
		for (int i = 0; i < 2; i++)
		{
			game.gameData[i].color = colors[i];
			game.gameData[i].atoms = new AtomContainerClass[] { new AtomContainerClass() };
			game.gameData[i].atoms[0].atomObj = atoms[i];
			game.gameData[i].atoms[0].typeID = i;
			game.gameData[i].atoms[0].textObj = new GameObject("text" + i);
			game.gameData[i].atoms[0].textObj.AddComponent<MeshRenderer>();
		}
		gameObject.SetActive(true);
		game.controls.play = true;
		GameScene.Frames(3);
		Assert.True(game.isPlaying);
		Assert.Equal(2, game.atomCount);

		// Hydrogen (type 0) is selected: the oxygen atom is marked wrong and takes the selected colour.
		GameScene.ClickAt(o1.transform.position);
		GameScene.Frames(4);
		AtomContainerClass oxygen = game.gameData[1].atoms[0];
		Assert.False(oxygen.revealed);
		Assert.False(oxygen.correct);
		Assert.Equal(Color.white, o1.GetComponent<Renderer>().material.color);
		GameScene.ClickAt(h1.transform.position);
		GameScene.Frames(4);
		Assert.True(game.gameData[0].atoms[0].revealed);
		Assert.Equal(1, game.revealedCount);
		Assert.True(game.isPlaying);

		game.controls.end = true;
		GameScene.Frames(2);
		Assert.False(game.isPlaying);
		Assert.False(cursor.activeSelf);
	}
	/// <summary>
	/// Job 38: the recon photos fill the screen at their aspect ratio; shown, they start at the first photo with the
	/// thumbnails stacked at the side, a click on the second thumbnail shows its photo alone, and the alpha slider
	/// fades it.
	/// </summary>
	[Fact]
	public void ReconPhotosShowThePhotoOfTheClickedThumbnail()
	{
		GameScene.Start();
		GameObject recon = GameScene.Inactive("ReconPhotos", Vector3.zero);
		ReconPhotos photos = recon.AddComponent<ReconPhotos>();
		photos.photos = new PhotoData[2];
		for (int i = 0; i < 2; i++)
		{
			photos.photos[i] = new PhotoData();
			GameObject image = new GameObject("photo" + i);
			image.transform.parent = recon.transform;
			photos.photos[i].image = image.AddComponent<GUITexture>();
			photos.photos[i].image.texture = new Texture2D(200, 100);
			GameObject thumbnail = new GameObject("thumbnail" + i);
			thumbnail.transform.parent = recon.transform;
			photos.photos[i].thumbnail = thumbnail.AddComponent<GUITexture>();
			photos.photos[i].thumbnail.texture = new Texture2D(40, 20);
			thumbnail.AddComponent<ReconPhotosClickHandler>();
			photos.photos[i].camera = k.cameraManager.GetCurrentCamera().GetComponent<Camera>();
		}
		GameObject sliderObject = new GameObject("ReconPhotosAlphaSlider");
		sliderObject.transform.parent = recon.transform;
		ReconPhotosAlphaSlider slider = sliderObject.AddComponent<ReconPhotosAlphaSlider>();
		recon.SetActive(true);
		k.windowManager.Awake();
		slider.Initialize();
		GameScene.Frames(2);
		// A 2:1 photo on the screen: as high as the screen, centred across.
		Rect inset = photos.photos[0].image.pixelInset;
		Assert.Equal(Screen.height, inset.height);
		Assert.Equal(-(2f * Screen.height - Screen.width) * 0.5f, inset.x, 2);

		recon.SendMessage("EnableReconPhotos");
		GameScene.Frames(2);
		Assert.True(photos.photos[0].image.enabled);
		Assert.False(photos.photos[1].image.enabled);
		Rect first = photos.photos[0].thumbnail.pixelInset;
		Rect second = photos.photos[1].thumbnail.pixelInset;
		Assert.Equal(photos.thumbnailHeight, second.height);
		Assert.True(second.y < first.y);

		Input.QueueMouseMove(second.center);
		Input.QueueMouseButton(0, true, 1);
		Input.QueueMouseButton(0, false, 2);
		GameScene.Frames(3);
		Assert.Equal(1, photos.activeIndex);
		Assert.True(photos.photos[1].image.enabled);
		Assert.False(photos.photos[0].image.enabled);

		// The alpha slider (full photo at its right end) dragged to its middle fades the shown photo halfway.
		GameScene.Frames(30);
		GUIUtility.RecordedControl fade = System.Linq.Enumerable.Last(GUIUtility.LastFrameControls, c => c.kind == "HorizontalSlider" && c.text == "4");
		Input.QueueMouseMove(new Vector2(fade.rect.center.x, Screen.height - fade.rect.center.y));
		Input.QueueMouseButton(0, true, 1);
		Input.QueueMouseButton(0, false, 2);
		GameScene.Frames(4);
		Assert.Equal(0.25f, photos.photos[1].image.color.a, 2);
	}
	/// <summary>
	/// Job 38: the labelled image window draws one button per picture, labelled from the XML; a click on the third
	/// fades straight to the third picture.
	/// </summary>
	[Fact]
	public void LabelledImageWindowJumpsToThePictureOfTheClickedLabel()
	{
		GameScene.Start();
		Texture[] pictures = new Texture[3];
		string[] names = { "a.png", "b.png", "c.png" };
		for (int i = 0; i < 3; i++)
		{
			pictures[i] = new Texture2D(100, 100);
			pictures[i].name = names[i];
		}
		GameObject windowObject = GameScene.Inactive("WindowImagesLabeled", Vector3.zero);
		windowObject.AddComponent<ImageLoader>().internalImages = pictures;
		WindowImagesLabeled window = windowObject.AddComponent<WindowImagesLabeled>();
		window.xmlChildIndex = 3;
		Open(windowObject, window);
		Assert.Contains(GUIUtility.LastFrameControls, c => c.kind == "Button" && c.text == "One");
		Assert.Contains(GUIUtility.LastFrameControls, c => c.kind == "Button" && c.text == "Two");

		GUIUtility.RecordedControl three = System.Linq.Enumerable.Last(GUIUtility.LastFrameControls, c => c.kind == "Button" && c.text == "Three");
		Input.QueueMouseMove(new Vector2(three.rect.center.x, Screen.height - three.rect.center.y));
		Input.QueueMouseButton(0, true, 1);
		Input.QueueMouseButton(0, false, 2);
		GameScene.Frames(120);
		Assert.Equal(2, window.imageIndex);
		Assert.Contains(GUIUtility.LastFrameControls, c => c.text == "Third");
	}
}
