using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The scene's dead menu (an EventGUI in the game's scene): records the messages TyrannoEventGUIController sends it.</summary>
public class ToolMenuProbe : MonoBehaviour
{
	public readonly List<string> messages = new List<string>();

	private void Show() { messages.Add("Show"); }
	private void OnGUIMenuChange() { messages.Add("OnGUIMenuChange"); }
	private void SetMenuIndex(object[] args) { messages.Add("SetMenuIndex " + args[0]); }
}

/// <summary>The tools over the scene, the dinosaur runner and AR tracking, each joined as its scene sets it up and driven by frames and input.</summary>
[Collection("Engine")]
public class ToolTests
{
	private static readonly List<string> errors = new List<string>();

	/// <summary>Starts a test from an empty scene, collecting the errors the code logs.</summary>
	private static void Begin()
	{
		EngineLoop.Reset();
		errors.Clear();
		Application.RegisterLogCallback((text, trace, type) =>
		{
			if (type == LogType.Error || type == LogType.Exception)
			{
				errors.Add(text + " " + trace);
			}
		});
	}

	private static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			EngineLoop.RunFrame();
		}
	}

	/// <summary>Holds the key down for n frames, then releases it.</summary>
	private static void Hold(KeyCode key, int n)
	{
		Input.QueueKey(key, true);
		Input.QueueKey(key, false, n);
		Frames(n + 1);
	}

	private static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		child.transform.localPosition = localPosition;
		return child;
	}

	/// <summary>The dinosaur scene: the game manager with its dead menu, the dinosaur with head, body and foot, as the scene holds them.</summary>
	private static TyrannoCharacterController Dinosaur(out TyrannoGameManager manager, out ToolMenuProbe menu)
	{
		GameObject game = new GameObject("Game");
		manager = game.AddComponent<TyrannoGameManager>();
		TyrannoEventGUIController gui = game.AddComponent<TyrannoEventGUIController>();
		menu = new GameObject("EventGUI").AddComponent<ToolMenuProbe>();
		gui.eventGUI = menu.gameObject;
		manager.eventGUIController = gui;
		manager.isPlaying = true;

		GameObject dino = new GameObject("Tyranno");
		dino.SetActive(false);
		dino.AddComponent<Animator>();
		dino.AddComponent<BoxCollider>();
		TyrannoCharacterController c = dino.AddComponent<TyrannoCharacterController>();
		c.head = Child(dino, "head", new Vector3(0f, 2.5f, 0.8f)).transform;
		c.head.gameObject.AddComponent<SphereCollider>().radius = 0.5f;
		c.body = Child(dino, "body", new Vector3(0f, 1f, 0f)).transform;
		c.body.gameObject.AddComponent<SphereCollider>().radius = 1f;
		c.foot = Child(dino, "foot", Vector3.zero);
		c.blockingObjectsFromLeft = new List<GameObject>();
		c.blockingObjectsFromRight = new List<GameObject>();
		c.blockingObjectsFromAbove = new List<GameObject>();
		c.blockingObjectsFromBelow = new List<GameObject>();
		c.jumpForce = 10f;
		c.jumpDuration = 0.2f;
		dino.SetActive(true);
		return c;
	}

	/// <summary>A pooled meteor (its pool object the parent) with its explosion, as ObjectPooler's prefab holds it.</summary>
	private static TyrannoCollisionDetector Meteor(Vector3 position)
	{
		GameObject pooled = new GameObject("Meteor");
		pooled.SetActive(false);
		GameObject rock = Child(pooled, "rock", Vector3.zero);
		rock.AddComponent<MeshCollider>();
		rock.AddComponent<Animation>();
		rock.AddComponent<MeshRenderer>();
		GameObject explosion = Child(rock, "explosion", Vector3.zero);
		ParticleSystem particles = explosion.AddComponent<ParticleSystem>();
		particles.loop = false;
		particles.duration = 0.5f;
		particles.startLifetime = 0.5f;
		explosion.AddComponent<AudioSource>();
		explosion.SetActive(false);
		TyrannoCollisionDetector meteor = rock.AddComponent<TyrannoCollisionDetector>();
		meteor.collisionType = TyrannoCollisionDetector.CollisionType.Meteor;
		meteor.meteorParticle = particles;
		pooled.transform.position = position;
		pooled.SetActive(true);
		return meteor;
	}

	[Fact]
	public void DinosaurRunsJumpsAndDiesUnderAMeteor()
	{
		Begin();
		TyrannoGameManager manager;
		ToolMenuProbe menu;
		TyrannoCharacterController dino = Dinosaur(out manager, out menu);
		TyrannoCollisionDetector meteor = Meteor(new Vector3(0f, 20f, 0f));
		Frames(1);

		// D runs toward +z and faces right (negative z scale); A runs back.
		Hold(KeyCode.D, 10);
		float z = dino.transform.localPosition.z;
		Assert.True(z > 1f, "ran right: " + z);
		Assert.True(dino.transform.localScale.z < 0f);
		Hold(KeyCode.A, 5);
		Assert.True(dino.transform.localPosition.z < z);
		Assert.True(dino.transform.localScale.z > 0f);

		// Space rises for jumpDuration, then falls back to the ground.
		Input.QueueKey(KeyCode.Space, true);
		Input.QueueKey(KeyCode.Space, false, 1);
		Frames(3);
		Assert.True(dino.transform.localPosition.y > 0f);
		Frames(60);
		Assert.Equal(0f, dino.transform.localPosition.y);
		Assert.False(dino.isDead);

		// A meteor reaching the body kills: the round pauses, the dead menu (index 1) shows, and the keys stop working.
		meteor.transform.parent.position = dino.body.position;
		Frames(1);
		Assert.Empty(errors);
		Assert.True(dino.isDead);
		Assert.False(manager.isPlaying);
		Assert.Equal(new[] { "Show", "OnGUIMenuChange", "SetMenuIndex 1" }, menu.messages);
		Assert.True(meteor.meteorParticle.gameObject.activeSelf);
		Assert.True(meteor.gameObject.activeInHierarchy, "the meteor stays while its explosion plays");
		z = dino.transform.localPosition.z;
		Hold(KeyCode.D, 5);
		Assert.Equal(z, dino.transform.localPosition.z);
		Frames(80);
		Assert.False(meteor.transform.parent.gameObject.activeSelf, "back in the pool once the explosion ended");
	}

	[Fact]
	public void WallsBlockTheSideTheyStandOnAndThePoolReusesFreeObjects()
	{
		Begin();
		TyrannoGameManager manager;
		ToolMenuProbe menu;
		TyrannoCharacterController dino = Dinosaur(out manager, out menu);
		GameObject wall = new GameObject("wall");
		wall.AddComponent<BoxCollider>();
		wall.AddComponent<TyrannoCollisionDetector>().collisionType = TyrannoCollisionDetector.CollisionType.Wall;
		wall.transform.position = new Vector3(0f, 1f, 2f);
		Frames(2);
		Assert.Contains(wall, dino.blockingObjectsFromRight);
		Assert.DoesNotContain(wall, dino.blockingObjectsFromLeft);
		Hold(KeyCode.D, 5);
		Assert.Equal(0f, dino.transform.localPosition.z);
		Hold(KeyCode.A, 20);
		Assert.True(dino.transform.localPosition.z < -1f);
		Assert.DoesNotContain(wall, dino.blockingObjectsFromRight);

		// The pool: prewarmed inactive copies are handed out until all are in use; meteors grow up to their maximum.
		GameObject pool = new GameObject("Pool");
		ObjectPooler pooler = pool.AddComponent<ObjectPooler>();
		pooler.meteor = new GameObject("meteorPrefab");
		pooler.fallenMeteorite = new GameObject("fallenPrefab");
		pooler.fallenMeteorite.AddComponent<SpriteRenderer>();
		TyrannoCollisionDetector piece = pooler.fallenMeteorite.AddComponent<TyrannoCollisionDetector>();
		piece.collisionType = TyrannoCollisionDetector.CollisionType.BoxColl;
		piece.cinder = Child(pooler.fallenMeteorite, "cinder", Vector3.zero);
		piece.cinder.AddComponent<SpriteRenderer>();
		pooler.fallenMeteorite.SetActive(false);
		pooler.meteors = new List<GameObject>();
		pooler.fallenMeteorites = new List<GameObject>();
		pooler.meteorPoolAmount = 2;
		pooler.maximumMeteorPoolAmoun = 3;
		pooler.fallenMeteoritePoolAmount = 2;
		pooler.poolParent = pool.transform;
		pooler.GenerateNewPool();
		Assert.Equal(2, pooler.fallenMeteorites.Count);
		Assert.Equal(new[] { 1, 2 }, new[] { pooler.fallenMeteorites[0].GetComponent<SpriteRenderer>().sortingOrder, pooler.fallenMeteorites[1].GetComponent<SpriteRenderer>().sortingOrder });
		GameObject first = pooler.GetPooledMeteor();
		Assert.Same(first, pooler.GetPooledMeteor());
		first.SetActive(true);
		pooler.GetPooledMeteor().SetActive(true);
		GameObject grown = pooler.GetPooledMeteor();
		Assert.NotNull(grown);
		Assert.Equal(3, pooler.meteors.Count);
		Assert.Null(pooler.GetPooledMeteor());
		pooler.fallenMeteorites.ForEach(f => f.SetActive(true));
		Assert.Null(pooler.GetPooledFallenMeteorite());
	}

	[Fact]
	public void ARSampleIsRefusedItsLicenceAndTheQRCameraScansNothing()
	{
		Begin();
		new GameObject("EasyAR").AddComponent<EasyAR.EasyARBehaviour>().Key = "===PLEASE ENTER YOUR KEY HERE===";
		EasyAR.ARCameraBehaviour arCamera = new GameObject("ARCamera").AddComponent<EasyAR.ARCameraBehaviour>();
		GameObject tracker = new GameObject("ImageTracker");
		tracker.AddComponent<EasyAR.ImageTrackerBehaviour>();
		Child(tracker, "target", Vector3.zero).AddComponent<EasyAR.ImageTargetBehaviour>();

		// The QR panel's camera: the device asks the render camera for the centred square every half second.
		GameObject device = new GameObject("CameraDevice");
		device.SetActive(false);
		EasyAR.CameraDeviceBehaviour cameraDevice = device.AddComponent<EasyAR.CameraDeviceBehaviour>();
		cameraDevice.CameraSize = new Vector2(320f, 180f);
		GameObject render = new GameObject("RenderCamera");
		render.SetActive(false);
		EasyAR.RenderCameraBehaviour renderCamera = render.AddComponent<EasyAR.RenderCameraBehaviour>();
		renderCamera.camDevice = cameraDevice;
		renderCamera.scanRecImg = Child(render, "scan", Vector3.zero).AddComponent<UnityEngine.UI.RawImage>();
		QRCodeReader reader = render.AddComponent<QRCodeReader>();
		reader.thisCamera = render.GetComponent<Camera>();
		cameraDevice.renderCam = renderCamera;
		render.SetActive(true);
		device.SetActive(true);
		new GameObject("AR").AddComponent<EasyAR.ARIsEasyBehaviour>();

		// The placeholder key is reported, the licence check refuses, and the camera is still registered for events that never come.
		Assert.Contains(errors, e => e.StartsWith("Please enter KEY first!"));
		Assert.Contains(errors, e => e.Contains("licence key cannot be validated"));
		Assert.Equal(new EasyAR.ARCameraBaseBehaviour[] { arCamera }, EasyAR.ARBuilder.Instance.ARCameraBehaviours);
		Assert.Same(renderCamera.tex2d, renderCamera.scanRecImg.texture);
		Assert.Equal(160, renderCamera.tex2d.width);

		// QRCodeReader renders its camera each frame: the scan reads the (blank) picture, no text box ever shows.
		renderCamera.tex2d.SetPixel(5, 5, Color.white);
		Frames(70);
		Assert.Equal(new Color(0f, 0f, 0f, 1f), renderCamera.tex2d.GetPixel(5, 5));
		Assert.DoesNotContain(GUIUtility.LastFrameControls, c => c.kind == "Box");

		// The QR panel turns scanning off by message: the camera is no longer rendered.
		GameObject.Find("RenderCamera").SendMessage("ScanEnabledOff");
		renderCamera.tex2d.SetPixel(5, 5, Color.white);
		Frames(5);
		Assert.Equal(Color.white, renderCamera.tex2d.GetPixel(5, 5));
		GameObject.Find("RenderCamera").SendMessage("ScanEnabledOn");
		Frames(1);
		Assert.Equal(new Color(0f, 0f, 0f, 1f), renderCamera.tex2d.GetPixel(5, 5));
	}

	/// <summary>The labels drawn in the last frame.</summary>
	private static List<string> Labels()
	{
		List<string> labels = new List<string>();
		foreach (GUIUtility.RecordedControl c in GUIUtility.LastFrameControls)
		{
			labels.Add(c.text);
		}
		return labels;
	}

	private static void Run(params string[] commands)
	{
		Player.Commands player = new Player.Commands(new System.IO.StringWriter());
		foreach (string command in commands)
		{
			player.Execute(command);
		}
	}

	[Fact]
	public void CtrlShiftF12TogglesTheTestModeOverlayWhoseKeysSwitchCameras()
	{
		CameraTests.StartPlayer();
		GameObject top = new GameObject("Camera Top");
		top.transform.position = new Vector3(0f, 10f, 0f);
		top.transform.eulerAngles = new Vector3(90f, 0f, 0f);
		top.AddComponent<Camera>();
		kCameraFixed fixedCamera = top.AddComponent<kCameraFixed>();
		k.cameraManager.cameras = new kCameraControl[] { k.cameraManager.cameras[0], fixedCamera };
		Frames(2);
		Assert.False(k.testMode.enabled);
		Assert.DoesNotContain(Labels(), l => l.StartsWith("Service version: "));

		// Ctrl+Shift+F12 shows the overlay: versions, the current camera, and the frame rate once it is measured.
		Run("key LeftControl+LeftShift+F12", "frames 120");
		Assert.True(k.testMode.enabled);
		List<string> labels = Labels();
		Assert.Contains(kService.versionString, labels);
		Assert.Contains(labels, l => l.StartsWith("Service version: "));
		Assert.Contains(labels, l => l.StartsWith(kConstants.FPS_CURRENT + ": ") && k.fps.GetFPS() > 1f);

		// Digit keys switch to that camera, keypad minus steps back, and never below the first.
		Run("key 1", "frames 120");
		Assert.Same(fixedCamera, k.cameraManager.GetCurrentCamera());
		Assert.True(top.GetComponent<Camera>().enabled);
		Run("key [-]", "frames 120", "key [-]", "frames 120");
		Assert.Equal(0, k.cameraManager.cameraIndex);

		// The log keeps every message; the same keys again hide the overlay.
		Debug.LogError("diagnostics probe");
		Assert.Contains("diagnostics probe", k.log.GetString(new LogType[] { LogType.Error }, false));
		Run("key LeftControl+LeftShift+F12", "frames 2");
		Assert.False(k.testMode.enabled);
		Assert.DoesNotContain(Labels(), l => l.StartsWith("Service version: "));
	}

	/// <summary>The messages sent to the host since the log was last cleared ("TelriLia&lt;&lt; {json}" lines).</summary>
	private static List<string> HostMessages()
	{
		List<string> messages = new List<string>();
		for (int i = 0; i < kLog.log.Count; i++)
		{
			string line = ((LogStruct)kLog.log[i]).logString;
			if (line.StartsWith("TelriLia<< "))
			{
				messages.Add(line.Substring("TelriLia<< ".Length));
			}
		}
		return messages;
	}

	private static GameObject[] Strokes(kDrawTool tool)
	{
		List<GameObject> strokes = new List<GameObject>();
		foreach (Transform child in tool.transform)
		{
			if (child.name == "newStroke")
			{
				strokes.Add(child.gameObject);
			}
		}
		return strokes.ToArray();
	}

	[Fact]
	public void DrawingStrokesOverTheSceneWithUndoAndRedo()
	{
		CameraTests.StartPlayer();
		kDrawTool tool = k.drawTool;
		Frames(2);

		// The popup's Drawing item: the screen goes full, time and the camera freeze, the pencil is on.
		k.control.SetDrawing(true);
		Frames(120);
		Assert.True(tool.GetDrawMode());
		Assert.Equal(0f, Time.timeScale);
		Assert.True(k.cameraManager.GetCurrentCamera().freezed);

		// Two strokes, each a mesh that grows as the pointer moves.
		CameraTests.Drag(0, new Vector2(300f, 500f), new Vector2(700f, 500f), 20);
		CameraTests.Drag(0, new Vector2(300f, 300f), new Vector2(300f, 600f), 20);
		GameObject[] strokes = Strokes(tool);
		Assert.Equal(2, strokes.Length);
		Mesh first = strokes[0].GetComponent<MeshFilter>().sharedMesh;
		Assert.True(first.vertices.Length >= 8, "vertices: " + first.vertices.Length);
		Assert.Equal(0f, first.vertices[0].y - first.vertices[first.vertices.Length - 1].y, 3);

		// Undo hides the last stroke, redo brings it back; a new stroke after an undo drops what could be redone.
		tool.DoUndo();
		Assert.False(strokes[1].activeSelf);
		tool.DoRedo();
		Assert.True(strokes[1].activeSelf);
		tool.DoUndo();
		CameraTests.Drag(0, new Vector2(500f, 300f), new Vector2(500f, 600f), 20);
		tool.DoRedo();
		Assert.False(strokes[1].activeSelf);
		Assert.Equal(3, Strokes(tool).Length);

		// Turning drawing off removes every stroke and lets time and the camera run again.
		k.control.SetDrawing(false);
		Frames(2);
		Assert.Empty(Strokes(tool));
		Assert.False(tool.GetDrawMode());
		Assert.Equal(1f, Time.timeScale);
		Assert.False(k.cameraManager.GetCurrentCamera().freezed);
	}

	[Fact]
	public void DraggingAModelOutOfTheWindowSendsItsMeshToTheHost()
	{
		CameraTests.StartPlayer();
		k.service.telriLiaCommunicationMode = TelriLiaCommunicationMode.InternalService;

		// The scene's model (a quad in front of the camera) and its Export Manager.
		GameObject models = new GameObject("Models");
		models.SetActive(false);
		GameObject model = Child(models, "Model One", new Vector3(0f, 0f, 0f));
		GameObject part = Child(model, "part", Vector3.zero);
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { new Vector3(-1f, -1f, 0f), new Vector3(1f, -1f, 0f), new Vector3(1f, 1f, 0f), new Vector3(-1f, 1f, 0f) };
		mesh.normals = new Vector3[] { Vector3.back, Vector3.back, Vector3.back, Vector3.back };
		mesh.uv = new Vector2[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(0f, 1f) };
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
		part.AddComponent<MeshFilter>().sharedMesh = mesh;
		Material material = new Material(Shader.Find("Diffuse"));
		material.name = "Skin Mat";
		material.color = new Color(1f, 0.5f, 0.25f, 1f);
		part.AddComponent<MeshRenderer>().sharedMaterial = material;
		DragComponent drag = model.AddComponent<DragComponent>();
		drag.dragIkon = new Texture2D(8, 8);
		GameObject exportManager = new GameObject("Export Manager");
		exportManager.SetActive(false);
		ExportManager manager = exportManager.AddComponent<ExportManager>();
		models.SetActive(true);
		exportManager.SetActive(true);
		Frames(2);

		// The drag-and-drop switch turns the mode on; the model under the camera can then be dragged.
		Assert.True(ExportManager.SetDragDropEnabled(true, true));
		Frames(5);
		Assert.True(drag.enabled);
		Vector3 onModel = k.cameraManager.GetCurrentCamera().GetComponent<Camera>().WorldToScreenPoint(part.transform.position);
		kLog.log.Clear();
		Input.QueueMouseMove(new Vector2(onModel.x, onModel.y));
		Frames(2);
		Assert.True(drag.highlighted);
		Input.QueueMouseButton(0, true);
		for (int i = 1; i <= 10; i++)
		{
			Input.QueueMouseMove(new Vector2(onModel.x + i * 60f, onModel.y), i);
		}
		Frames(11);
		Assert.NotNull(GameObject.Find("dragIkon"));
		Assert.False(k.cameraManager.GetCurrentCamera().enabled);

		// Released past the window's edge: the host gets the start and stop of the drag and, between them, the mesh.
		Input.QueueMouseMove(new Vector2(Screen.width + 5f, onModel.y));
		Input.QueueMouseButton(0, false, 1);
		Frames(3);
		Assert.Null(GameObject.Find("dragIkon"));
		List<string> sent = HostMessages();
		Assert.Equal(3, sent.Count);
		Assert.Contains("StartDrag", sent[0]);
		Assert.Contains("StopDrag", sent[2]);
		LitJson.JsonData drop = LitJson.JsonMapper.ToObject(sent[1]);
		Assert.Contains("MeshDrop", sent[1]);
		string text = drop.ToJson();
		Assert.Contains("ModelOne.obj", text);
		Assert.Contains("ModelOne.mtl", text);
		Assert.Contains("SkinMat_diffuse.png", text);

		// A release inside the window sends no mesh.
		kLog.log.Clear();
		Input.QueueMouseMove(new Vector2(onModel.x, onModel.y));
		Input.QueueMouseButton(0, true, 1);
		Input.QueueMouseMove(new Vector2(onModel.x + 50f, onModel.y), 2);
		Input.QueueMouseButton(0, false, 3);
		Frames(5);
		Assert.DoesNotContain(HostMessages(), m => m.Contains("MeshDrop"));
	}

	/// <summary>
	/// A model whose drag files are stored in Resources (Drags/NAME/1 the drag count, then a name and a content a drag,
	/// from Drags/NAME/2 on): dragged out of the window, it sends those files to the host, not an export.
	/// </summary>
	[Fact]
	public void DraggingAModelWithStoredDragFilesSendsThoseFiles()
	{
		CameraTests.StartPlayer();
		k.service.telriLiaCommunicationMode = TelriLiaCommunicationMode.InternalService;
		Resources.Registered["Drags/Model Two/1"] = new TextAsset("1");
		Resources.Registered["Drags/Model Two/2"] = new TextAsset("Stored.obj");
		Resources.Registered["Drags/Model Two/3"] = new TextAsset("g stored");
		GameObject models = new GameObject("Models");
		models.SetActive(false);
		GameObject model = Child(models, "Model Two", Vector3.zero);
		GameObject part = Child(model, "part", Vector3.zero);
		part.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		part.GetComponent<MeshFilter>().sharedMesh.vertices = new Vector3[] { new Vector3(-1f, -1f, 0f), new Vector3(1f, -1f, 0f), new Vector3(1f, 1f, 0f) };
		part.GetComponent<MeshFilter>().sharedMesh.triangles = new int[] { 0, 1, 2 };
		part.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
		DragComponent drag = model.AddComponent<DragComponent>();
		drag.dragIkon = new Texture2D(8, 8);
		GameObject exportManager = new GameObject("Export Manager");
		exportManager.SetActive(false);
		exportManager.AddComponent<ExportManager>();
		models.SetActive(true);
		exportManager.SetActive(true);
		Frames(2);
		Assert.True(ExportManager.SetDragDropEnabled(true, true));
		Frames(5);
		Vector3 onModel = k.cameraManager.GetCurrentCamera().GetComponent<Camera>().WorldToScreenPoint(part.transform.position + new Vector3(0.3f, -0.3f, 0f));
		kLog.log.Clear();
		Input.QueueMouseMove(new Vector2(onModel.x, onModel.y));
		Frames(2);
		Input.QueueMouseButton(0, true);
		for (int i = 1; i <= 10; i++)
		{
			Input.QueueMouseMove(new Vector2(onModel.x + i * 60f, onModel.y), i);
		}
		Frames(11);
		Input.QueueMouseMove(new Vector2(Screen.width + 5f, onModel.y));
		Input.QueueMouseButton(0, false, 1);
		Frames(3);

		string drop = Assert.Single(HostMessages(), m => m.Contains("MeshDrop"));
		Assert.Contains("Stored.obj", drop);
		Assert.DoesNotContain("ModelTwo.obj", drop);
		Assert.Contains("StopDrag", HostMessages()[HostMessages().Count - 1]);
	}

	private static string FromBase64(string text)
	{
		return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(text));
	}

	/// <summary>Turns the orbit camera by a drag, then asks for the state as the host does: the state of the answer (Base64 JSON).</summary>
	private static string TurnAndSaveState(float dragX, out Vector3 position)
	{
		CameraTests.Drag(0, new Vector2(512f, 384f), new Vector2(512f + dragX, 384f), 10);
		Frames(60);
		position = k.cameraManager.GetCurrentCamera().transform.position;
		kLog.log.Clear();
		GameObject.Find(kConstants.RENDERPLAYER_UNIQUE_NAME).SendMessage("ExecuteTelriLiaRequest", "{\"OnRequestForUpdateState\":{}}");
		string answer = Assert.Single(HostMessages(), m => m.StartsWith("{\"OnUpdateState\""));
		return (string)LitJson.JsonMapper.ToObject(answer)["OnUpdateState"]["state"];
	}

	[Fact]
	public void SceneStateIsSavedForTheHostAndRestoredWhenTheHostSendsItBack()
	{
		CameraTests.StartPlayer();
		kCameraControl orbit = k.cameraManager.GetCurrentCamera();
		Vector3 first, saved, elsewhere;
		TurnAndSaveState(140f, out first);
		// Each answer holds the camera as it is then, not as the request before found it.
		string state = TurnAndSaveState(-300f, out saved);
		Assert.True(Vector3.Distance(first, saved) > 1f);
		string sceneState = FromBase64((string)LitJson.JsonMapper.ToObject(FromBase64(state))["locals"]["sceneState"]);
		Assert.Contains("\"savedCamera\":\"" + orbit.name + "\"", sceneState);

		// Turned elsewhere, then the host sends the state back: the camera returns to where it was saved.
		TurnAndSaveState(200f, out elsewhere);
		Assert.True(Vector3.Distance(saved, elsewhere) > 1f);
		GameObject.Find(kConstants.RENDERPLAYER_UNIQUE_NAME).SendMessage("ExecuteTelriLiaRequest", "{\"OnGetSavedState\":{\"state\":\"" + state + "\"}}");
		Frames(240);
		Assert.True(Vector3.Distance(saved, orbit.transform.position) < 0.05f, "at " + orbit.transform.position + ", saved " + saved);

		// Under a culture that writes decimal commas the camera's numbers still make valid JSON.
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("hu-HU");
		try
		{
			state = TurnAndSaveState(100f, out saved);
			LitJson.JsonData camera = LitJson.JsonMapper.ToObject("{" + FromBase64((string)LitJson.JsonMapper.ToObject(FromBase64(state))["locals"]["sceneState"]) + "}")["cameraControlState"];
			Assert.Equal(3, camera["cameraTransform"]["position"].Count);
			Assert.Equal(saved.x, (double)camera["cameraTransform"]["position"][0], 3);
		}
		finally
		{
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void ScreenshotCropsTheViewAndSendsItToTheHostAsAPng()
	{
		CameraTests.StartPlayer();
		k.service.telriLiaCommunicationMode = TelriLiaCommunicationMode.InternalService;
		GameObject panel = GameObject.Find("Screenshot Canvas").transform.Find("Screenshot Panel").gameObject;
		ScreenshotCropInterfaceManager crop = panel.GetComponentInChildren<ScreenshotCropInterfaceManager>(true);

		// The screenshot button: the crop panel opens over a frozen view, its frame 60% of the screen.
		k.control.SetScreenshot(true);
		Frames(2);
		Assert.True(panel.activeSelf && kGlobals.screenshot);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(new Vector2(Screen.width * 0.6f, Screen.height * 0.6f), crop.rectTransform.sizeDelta);

		// Dragging the corner handle resizes the frame at its ratio, never below its minimum size.
		UnityEngine.EventSystems.PointerEventData drag = new UnityEngine.EventSystems.PointerEventData(null);
		drag.delta = new Vector2(-100f, 0f);
		UnityEngine.EventSystems.ExecuteEvents.Execute(crop.bottomRightCornerHandle.gameObject, drag, UnityEngine.EventSystems.ExecuteEvents.dragHandler);
		Frames(1);
		Vector2 size = crop.rectTransform.sizeDelta;
		Assert.Equal(Screen.width * 0.6f - 100f, size.x, 1);
		Assert.Equal(size.x * Screen.height / Screen.width, size.y, 1);
		drag.delta = new Vector2(-5000f, 0f);
		UnityEngine.EventSystems.ExecuteEvents.Execute(crop.bottomRightCornerHandle.gameObject, drag, UnityEngine.EventSystems.ExecuteEvents.dragHandler);
		Frames(1);
		Assert.Equal(size, crop.rectTransform.sizeDelta);

		// A ratio button gives the frame its ratio.
		Run("click \"RENDERPLAYER_MANAGER/Screenshot Canvas/Screenshot Panel/Crop Frame/Navigation/Ratio/16x9\"", "frames 1");
		size = crop.rectTransform.sizeDelta;
		Assert.Equal(16f / 9f, size.x / size.y, 2);

		// A click on the crop button takes the framed part and sends it to the host as a PNG; the panel closes and time runs again.
		kLog.log.Clear();
		Run("click \"RENDERPLAYER_MANAGER/Screenshot Canvas/Screenshot Panel/Crop Frame/Navigation/Take/Crop\"", "frames 3");
		Assert.False(panel.activeSelf || kGlobals.screenshot);
		Assert.Equal(1f, Time.timeScale);
		string drop = Assert.Single(HostMessages(), m => m.Contains("mageDrop"));
		int at = drop.IndexOf("iVBOR");
		Texture2D image = new Texture2D(1, 1);
		Assert.True(image.LoadImage(Convert.FromBase64String(drop.Substring(at, drop.IndexOf('"', at) - at))));
		Assert.Equal((int)size.x, image.width);
		Assert.Equal((int)size.y, image.height);
	}

	[Fact]
	public void ScreenshotGetterReturnsThePictureItTakes()
	{
		CameraTests.StartPlayer();
		// The getter hands back the framed part it takes, and the picture stays whole after the frame ends.
		Texture2D shot = k.screenshotTool.GetScreenshot(new Rect(0f, 0f, 40f, 30f));
		Frames(1);
		Assert.True(shot != null);
		Assert.Equal(40, shot.width);
	}

	[Fact]
	public void GiveTaskWindowSendsThePlaceExerciseWithAScreenshotToTheHost()
	{
		TemplateEventCamera flight;
		TemplateEventTests.StartWithTemplates(out flight);
		TextTests.Labels("Heart", "Lung", "Liver");
		WindowExerciseExport window = k.windowExerciseExport;

		// The add-task icon (the start's settings turn exercises on) opens the window; with labels in view the first type is chosen, and Quiz (no default quiz) is hidden.
		k.controlBar.ClickOnIcon(kConstants.CI_TYPE_ADDTASK);
		Frames(60);
		Assert.True(window.enabled);
		Assert.Equal(ExerciseExportType.Choice, window.GetSelectedType());
		Assert.False(Array.Find(window.exerciseExportItems, i => i.type == ExerciseExportType.Quiz).visible);

		// Place, then Generate: the exercise (brackets swapped, Base64) and a PNG of the screen go to the host; its question (a text with quotes) stays a JSON string.
		kData.language.service["external"] = LitJson.JsonMapper.ToObject("{\"exercise\":[{\"type\":\"Text\",\"question\":\"Name the \\\"organs\\\"\"}]}");
		kLog.log.Clear();
		Vector2 place = StartTests.Control("Place");
		StartTests.Click(place.x, place.y);
		Assert.Equal(ExerciseExportType.Place, window.GetSelectedType());
		Vector2 generate = StartTests.Control("Generate");
		StartTests.Click(generate.x, generate.y);
		StartTests.RunUntil(() => HostMessages().Exists(m => m.Contains("OnExerciseDrop")), 400);
		LitJson.JsonData drop = LitJson.JsonMapper.ToObject(HostMessages().Find(m => m.Contains("OnExerciseDrop")))["OnExerciseDrop"];
		Assert.Equal("matching", (string)drop["exerciseType"]);
		Assert.True(new Texture2D(2, 2).LoadImage(Convert.FromBase64String((string)drop["imageData"])));
		LitJson.JsonData exercise = LitJson.JsonMapper.ToObject(kConverter.SwapBrackets(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String((string)drop["stateData"]))));
		Assert.Equal(3, (int)exercise["num_of_answers"]);
		Assert.Equal("Name the \"organs\"", (string)exercise["question_text"]);
		List<string> answers = new List<string>();
		for (int i = 0; i < 3; i++)
		{
			answers.Add((string)exercise["answer_" + i]["text"]);
			double x = Convert.ToDouble(exercise["answer_" + i]["pinx1"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
			Assert.True(x > 0 && x < 1, "pin inside the screen: " + x);
		}
		answers.Sort();
		Assert.Equal(new[] { "Heart", "Liver", "Lung" }, answers);
	}
}
