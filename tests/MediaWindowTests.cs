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
	/// Job 38: the label-layout tool's upload button posts the layout (device id and JSON) to its web server, here
	/// pointed at this machine by the tool's setting; with no scene yet it adds one for the current scene id.
	/// </summary>
	[Fact]
	public void TextLayoutToolUploadsItsLayoutToTheConfiguredServer()
	{
		GameScene.Start();
		using (GameScene.LocalServer server = new GameScene.LocalServer("ok"))
		{
			GameObject toolObject = GameScene.Inactive("TextStructureManager", Vector3.zero);
			TextStructureManager tool = toolObject.AddComponent<TextStructureManager>();
			typeof(TextStructureManager).GetField("webServerAddress", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(tool, server.BaseUrl + "/m3d");
			toolObject.SetActive(true);
			GameScene.Frames(2);
			Assert.Single(tool.scenes);
			Assert.Equal(tool.GetCurrentSceneId(), tool.scenes[0].id);

			// The upload button: the third 40-pixel button at the top of the screen (its top edge, clear of the windows).
			Input.QueueMouseMove(new Vector2(100f, Screen.height - (kScreen.rect.top + 5f)));
			Input.QueueMouseButton(0, true, 1);
			Input.QueueMouseButton(0, false, 2);
			GameScene.FramesUntil(() => { lock (server.Paths) { return server.Paths.Count > 0; } });
			lock (server.Paths)
			{
				Assert.Equal(new string[] { "/m3d/text_structure_manager_update.php" }, server.Paths.ToArray());
				Assert.Contains("unity_deviceId=device_", server.Bodies[0]);
				Assert.Contains("unity_json=", server.Bodies[0]);
				Assert.Contains(Uri.EscapeDataString(tool.scenes[0].id), server.Bodies[0]);
			}
		}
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
		kData.language.dataXML = kXML.Parse("<switch><switch0 title=\"Organs\"><button button=\"Heart\" nolang_id=\"heart\" /></switch0></switch>");

		GameObject menuObject = GameScene.Inactive("EventGUI", Vector3.zero);
		EventGUI eventGUI = menuObject.AddComponent<EventGUI>();
		Player.FirstScene.SceneValues(menuObject);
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
		menuObject.SetActive(true);
		// As at a scene's load: the window manager takes the scene's windows and initializes them.
		k.windowManager.Awake();
		eventGUI.Initialize();
		GameScene.Frames(2);
		switcher.SendMessage("OnReady");
		eventGUI.Show();
		GameScene.Frames(30);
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
}
