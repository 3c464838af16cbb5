using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>A scene object registered with k.events: records the click events it receives.</summary>
public class CameraEventProbe : MonoBehaviour
{
	public readonly List<string> events = new List<string>();

	private void Note(string name, object[] args)
	{
		ClickPosition p = (ClickPosition)args[0];
		events.Add(name + " " + p.x + "," + p.y);
	}

	private void OnDoubleClicked(object[] args) { Note("double", args); }
	private void OnLongClicked(object[] args) { Note("long", args); }
	private void OnRightClicked(object[] args) { Note("right", args); }
}

/// <summary>Camera control, stereo and VR: the start's scene (Player.Program.Start) run to ready, then driven by the mouse, the wheel and keys.</summary>
[Collection("Engine")]
public class CameraTests
{
	private readonly StringWriter output = new StringWriter();

	private void Run(params string[] commands)
	{
		Player.Commands player = new Player.Commands(output);
		foreach (string command in commands)
		{
			player.Execute(command);
		}
	}

	private static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			EngineLoop.RunFrame();
		}
	}

	/// <summary>
	/// The start, run until the scene is ready (the loader camera has handed the view to the scene's camera). Scene objects
	/// a job needs beside the start's are built after the start, before its first frame wakes them with its own, as one scene.
	/// </summary>
	internal static void StartPlayer(Func<GameObject> sceneContent = null)
	{
		EngineLoop.Reset();
		Player.Program.Start();
		if (sceneContent != null)
		{
			sceneContent();
		}
		EngineLoop.Wake();
		for (int i = 0; i < 600 && !kGlobals.sceneStarted; i++)
		{
			EngineLoop.RunFrame();
		}
		Assert.True(kGlobals.sceneStarted, "the start reaches ready");
	}

	/// <summary>Holds a mouse button from one point to another over the given frames, then releases it and lets the camera settle.</summary>
	internal static void Drag(int button, Vector2 from, Vector2 to, int steps)
	{
		Input.QueueMouseMove(from);
		Input.QueueMouseButton(button, true, 1);
		for (int i = 1; i <= steps; i++)
		{
			Input.QueueMouseMove(Vector2.Lerp(from, to, (float)i / steps), 1 + i);
		}
		Input.QueueMouseButton(button, false, steps + 2);
		Frames(steps + 3);
	}

	private static float Distance(kCameraOrbit orbit)
	{
		return Vector3.Distance(orbit.transform.position, orbit.target.position);
	}

	[Fact]
	public void OrbitCameraTurnsOnADragAndZoomsOnTheWheel()
	{
		StartPlayer();
		kCameraOrbit orbit = Assert.IsType<kCameraOrbit>(k.cameraManager.GetCurrentCamera());
		float distance = Distance(orbit);
		float yaw = orbit.transform.eulerAngles.y;

		// Dragging right with the left button turns the camera around its target, keeping the distance.
		Drag(0, new Vector2(512f, 384f), new Vector2(612f, 384f), 10);
		Frames(60);
		float turned = Vector3.Angle(Quaternion.Euler(0f, yaw, 0f) * Vector3.forward, Quaternion.Euler(0f, orbit.transform.eulerAngles.y, 0f) * Vector3.forward);
		Assert.True(turned > 10f, "turned by " + turned);
		Assert.Equal(distance, Distance(orbit), 3);
		Assert.True(Vector3.Angle(orbit.transform.forward, orbit.target.position - orbit.transform.position) < 1f, "still looks at the target");

		// The wheel toward the user zooms in, and the distance stops at the camera's minimum; away from the user zooms out.
		Run("mouse 512 384", "scroll -0.5", "frames 60");
		float closer = Distance(orbit);
		Assert.True(closer < distance - 3f && closer > orbit.zoomPositionMinimum + 1f, "zoomed in to " + closer);
		Run("scroll -1", "scroll -1", "frames 60");
		Assert.Equal(orbit.zoomPositionMinimum, Distance(orbit), 1);
		Run("scroll 0.2", "frames 60");
		Assert.True(Distance(orbit) > orbit.zoomPositionMinimum + 1f);

		// A drag that starts outside the screen does not turn the camera.
		yaw = orbit.transform.eulerAngles.y;
		Drag(0, new Vector2(-50f, 384f), new Vector2(-50f, 200f), 5);
		Frames(30);
		Assert.Equal(yaw, orbit.transform.eulerAngles.y, 2);
	}

	/// <summary>The views kept for both orientations: turning the device to portrait applies the portrait view, back to landscape the landscape one.</summary>
	[Fact]
	public void OrbitCameraTakesTheViewOfTheScreensOrientation()
	{
		StartPlayer();
		kCameraOrbit orbit = Assert.IsType<kCameraOrbit>(k.cameraManager.GetCurrentCamera());
		k.cameraManager.KeepCameraViewSize(orbit);
		Frames(2);
		float landscape = Distance(orbit);

		// Portrait: the narrower screen moves the camera back so the scene's width still fits.
		Screen.SetResolution(768, 1024, false);
		k.events.DoScreenOrientationChanged(orbit.gameObject, ScreenOrientation.LandscapeLeft, ScreenOrientation.Portrait);
		Frames(2);
		float portrait = Distance(orbit);
		Screen.SetResolution(1024, 768, false);
		k.events.DoScreenOrientationChanged(orbit.gameObject, ScreenOrientation.Portrait, ScreenOrientation.LandscapeLeft);
		Frames(2);
		Assert.True(portrait > landscape + 1f, "portrait " + portrait + ", landscape " + landscape);
		Assert.Equal(landscape, Distance(orbit), 2);
	}

	[Fact]
	public void InputTellsDoubleLongAndRightClicksApart()
	{
		StartPlayer();
		CameraEventProbe probe = new GameObject("clickProbe").AddComponent<CameraEventProbe>();
		k.events.AddToReceivers(probe.gameObject, MessageSendingMethod.Send);

		// Two clicks within 0.35 s and 20 px make a double click at the first press.
		Run("click 300 300", "click 305 300", "frames 30");
		Assert.Equal(new[] { "double 300,300" }, probe.events);

		// A lone click lets its double-click window close; a double click later is still one.
		probe.events.Clear();
		Run("click 400 400", "frames 30", "click 400 400", "click 405 400", "frames 30");
		Assert.Equal(new[] { "double 400,400" }, probe.events);

		// Two clicks further apart than 20 px are two single clicks.
		probe.events.Clear();
		Run("click 100 100", "click 150 100", "frames 30");
		Assert.Empty(probe.events);

		// Holding the left button still for over a second is a long click; the right button held still for 0.3 s is a right click.
		Input.QueueMouseMove(new Vector2(200f, 200f));
		Input.QueueMouseButton(0, true, 1);
		Input.QueueMouseButton(0, false, 80);
		Frames(82);
		Input.QueueMouseButton(1, true);
		Input.QueueMouseButton(1, false, 30);
		Frames(32);
		Assert.Equal(new[] { "long 200,200", "right 200,200" }, probe.events);
	}

	[Fact]
	public void AnaglyphSplitsTheCameraIntoTwoEyesThatTheKeysAdjust()
	{
		StartPlayer();
		kCameraControl cam = k.cameraManager.GetCurrentCamera();

		// The settings page turns anaglyph on: two eye cameras render into textures beside the camera, which stops rendering.
		k.control.SetAnaglyph(true);
		Frames(2);
		Assert.True(kGlobals.anaglyph && k.anaglyph.IsActivated());
		GameObject left = GameObject.Find("leftCamera");
		GameObject right = GameObject.Find("rightCamera");
		Assert.NotNull(left);
		Assert.NotNull(right);
		Assert.False(cam.GetComponent<Camera>().enabled);
		Assert.NotNull(left.GetComponent<Camera>().targetTexture);
		float eye = cam.anaglyphSettings.eyeDistance;
		Assert.Equal(2f * eye, Vector3.Distance(left.transform.position, right.transform.position), 3);
		Assert.Equal(-eye, cam.transform.InverseTransformPoint(left.transform.position).x, 3);

		// P and O widen and narrow the eyes by 0.01 (auto adjust off, as the keys are for setting by hand).
		k.anaglyph.autoAdjust = false;
		Run("key P", "key P", "key O");
		Assert.Equal(eye + 0.01f, cam.anaglyphSettings.eyeDistance, 4);
		float focal = cam.anaglyphSettings.focalPointDistance;
		Run("key L", "key K", "key K");
		Assert.Equal(focal - 0.5f, cam.anaglyphSettings.focalPointDistance, 4);

		// Turning it off removes the eyes and gives the picture back to the camera.
		k.control.SetAnaglyph(false);
		Frames(2);
		Assert.Null(GameObject.Find("leftCamera"));
		Assert.True(cam.GetComponent<Camera>().enabled);
		Run("key P");
		Assert.Equal(eye + 0.01f, cam.anaglyphSettings.eyeDistance, 4);
	}

	[Fact]
	public void VRModeAsksForTheWarningThenHelpThenGoesStereo()
	{
		StartPlayer();
		foreach (kCameraControl camera in k.cameraManager.cameras)
		{
			Assert.Same(k.cameraSensorInterface.cameraInputTransform, camera.GetCameraInputTransform());
		}
		PlayerPrefs.DeleteKey(kConstants.VR_WARNING_ACCEPTED);
		CanvasGroup warning = GameObject.Find("VrWarningUI").GetComponent<CanvasGroup>();
		CanvasGroup help = GameObject.Find("VrHelpUI").GetComponent<CanvasGroup>();

		// The VR control icon (drawn in the control bar) enters VR mode: full screen, and the warning fades in until it is accepted.
		Rect icon = k.controlIcons.GetIcon(kConstants.CI_TYPE_VR).rect;
		Rect drawn = System.Linq.Enumerable.First(GUIUtility.LastFrameControls, c => c.rect.x == icon.x && c.rect.width == icon.width).rect;
		Run("click " + drawn.center.x + " " + (Screen.height - drawn.center.y), "frames 90");
		Assert.True(kGlobals.fullScreen);
		Assert.Equal(1f, warning.alpha);
		Assert.True(warning.blocksRaycasts);
		Assert.False(kGlobals.vr);

		// Its accept button: accepting is remembered, the warning fades out and the help fades in: head-tracked mode is on.
		Run("click \"Main Service/Temporary/VR_UI(Clone)/VrWarningUI/Accept\"", "frames 90");
		Assert.Equal(1, PlayerPrefs.GetInt(kConstants.VR_WARNING_ACCEPTED));
		Assert.Equal(0f, warning.alpha);
		Assert.Equal(1f, help.alpha);
		Assert.True(kGlobals.vr);

		// The help's close button: when the help has faded out the split stereo view starts.
		Run("click \"Main Service/Temporary/VR_UI(Clone)/VrHelpUI/Hide Help\"", "frames 90");
		Assert.Equal(0f, help.alpha);
		Assert.False(help.interactable);
		Assert.True(k.anaglyph.IsActivated());
		Assert.NotNull(GameObject.Find("leftCamera"));

		// The full screen's watermark (top left) leaves full screen, which turns head-mounted mode off.
		Run("click 16 " + (Screen.height - 16), "frames 2");
		Assert.False(kGlobals.fullScreen);
		Assert.False(kGlobals.vr);
		Assert.False(k.anaglyph.activated);
	}

	/// <summary>Frames before the temporary root exists (no service woken yet): the VR control waits for it and throws nothing.</summary>
	[Fact]
	public void VRControlWaitsForTheTemporaryRootWithoutErrors()
	{
		EngineLoop.Reset();
		List<string> errors = new List<string>();
		Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Exception) errors.Add(text); });
		new GameObject("Camera").AddComponent<kVR>();
		EngineLoop.Wake();
		Frames(3);
		Assert.Empty(errors);
	}

	/// <summary>A walking viewpoint of the scene: a character controller on the floor carrying a first-person camera at eye height.</summary>
	private static GameObject Walker()
	{
		GameObject scene = new GameObject("walkScene");
		GameObject floor = new GameObject("floor");
		floor.transform.SetParent(scene.transform, false);
		floor.transform.localScale = new Vector3(100f, 1f, 100f);
		floor.transform.localPosition = new Vector3(0f, -0.5f, 0f);
		floor.AddComponent<BoxCollider>();
		GameObject body = new GameObject("walker");
		body.transform.SetParent(scene.transform, false);
		body.transform.localPosition = new Vector3(0f, 1f, 20f);
		CharacterController controller = body.AddComponent<CharacterController>();
		GameObject eye = new GameObject("Camera Walk");
		eye.transform.SetParent(body.transform, false);
		eye.transform.localPosition = new Vector3(0f, 0.7f, 0f);
		eye.AddComponent<Camera>();
		kCameraFirstPerson camera = eye.AddComponent<kCameraFirstPerson>();
		camera.controller = controller;
		GameObject target = new GameObject("walkTarget");
		target.transform.SetParent(eye.transform, false);
		target.transform.localPosition = new Vector3(0f, 0f, 1f);
		camera.target = target.transform;
		return scene;
	}

	[Fact]
	public void FirstPersonCameraWalksWithTheKeys()
	{
		StartPlayer(Walker);
		Transform walker = GameObject.Find("walker").transform;
		k.cameraManager.Switch("Camera Walk");
		Frames(120);
		Assert.Equal("Camera Walk", k.cameraManager.GetCurrentCamera().name);
		Vector3 start = walker.position;

		// W walks forward (+z, where the camera looks) on the floor; A steps to the left.
		Input.QueueKey(KeyCode.W, true);
		Input.QueueKey(KeyCode.W, false, 60);
		Frames(62);
		Vector3 walked = walker.position - start;
		Assert.True(walked.z > 2f, "walked " + walked);
		Assert.Equal(0f, walked.x, 2);
		Input.QueueKey(KeyCode.A, true);
		Input.QueueKey(KeyCode.A, false, 30);
		Frames(32);
		Assert.True(walker.position.x < start.x - 1f, "stepped to " + walker.position);
	}

	/// <summary>A look-around viewpoint of the scene: a free-view camera at a fixed spot, its look up and down limited to 20 degrees.</summary>
	private static GameObject Lookout()
	{
		GameObject scene = new GameObject("lookScene");
		GameObject eye = new GameObject("Camera Free");
		eye.transform.SetParent(scene.transform, false);
		eye.transform.localPosition = new Vector3(0f, 1.7f, 30f);
		eye.AddComponent<Camera>();
		kCameraFreeview camera = eye.AddComponent<kCameraFreeview>();
		camera.lookMinimumY = -20f;
		camera.lookMaximumY = 20f;
		GameObject target = new GameObject("lookTarget");
		target.transform.SetParent(scene.transform, false);
		target.transform.localPosition = new Vector3(0f, 1.7f, 31f);
		camera.target = target.transform;
		return scene;
	}

	/// <summary>The size of the turn between two angles in degrees (0 to 180).</summary>
	private static float Turn(float from, float to)
	{
		return Mathf.Abs(((to - from) % 360f + 540f) % 360f - 180f);
	}

	[Fact]
	public void FreeviewCameraLooksAroundOnADragWithinItsLimitsAndStaysInPlace()
	{
		StartPlayer(Lookout);
		k.cameraManager.Switch("Camera Free");
		Frames(120);
		kCameraFreeview free = Assert.IsType<kCameraFreeview>(k.cameraManager.GetCurrentCamera());
		Vector3 place = free.transform.position;
		float yaw = free.transform.eulerAngles.y;

		// A sideways drag turns the view around its own spot.
		Drag(0, new Vector2(400f, 400f), new Vector2(700f, 400f), 20);
		Frames(120);
		Assert.True(Turn(yaw, free.transform.eulerAngles.y) > 5f, "yaw " + free.transform.eulerAngles.y);
		Assert.Equal(place, free.transform.position);

		// Two long sideways drags turn the view past a full turn, never back the other way.
		for (int d = 0; d < 2; d++)
		{
			Input.QueueMouseMove(new Vector2(100f, 400f));
			Input.QueueMouseButton(0, true, 1);
			for (int i = 1; i <= 10; i++)
			{
				Input.QueueMouseMove(new Vector2(100f + 90f * i, 400f), 1 + i);
			}
			Input.QueueMouseButton(0, false, 12);
			for (int f = 0; f < 13; f++)
			{
				float before = free.transform.eulerAngles.y;
				Frames(1);
				Assert.True(Mathf.DeltaAngle(before, free.transform.eulerAngles.y) > -1f, "turned back from " + before);
			}
		}

		// A long upward drag tilts the view no further than the 20 degree limit.
		Drag(0, new Vector2(500f, 100f), new Vector2(500f, 700f), 30);
		Frames(120);
		float pitch = Turn(0f, free.transform.eulerAngles.x);
		Assert.True(pitch > 5f && pitch <= 20.5f, "pitch " + pitch);
	}

	/// <summary>A flight: a rig whose legacy animation carries an animated camera 10 units sideways in 2 seconds, past a fixed target.</summary>
	private static GameObject Flight()
	{
		GameObject scene = new GameObject("flightScene");
		GameObject rig = new GameObject("rig");
		rig.transform.SetParent(scene.transform, false);
		rig.transform.localPosition = new Vector3(0f, 5f, 40f);
		AnimationClip clip = new AnimationClip();
		clip.name = "fly";
		clip.legacy = true;
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, 0f, 2f, 10f));
		Animation animation = rig.AddComponent<Animation>();
		animation.clip = clip;
		GameObject eye = new GameObject("Camera Fly");
		eye.transform.SetParent(rig.transform, false);
		eye.AddComponent<Camera>();
		kCameraAnimated camera = eye.AddComponent<kCameraAnimated>();
		GameObject target = new GameObject("flyTarget");
		target.transform.SetParent(scene.transform, false);
		target.transform.localPosition = new Vector3(5f, 0f, 50f);
		camera.target = target.transform;
		return scene;
	}

	[Fact]
	public void AnimatedCameraRidesItsAnimationLookingAtItsTarget()
	{
		StartPlayer(Flight);
		k.cameraManager.Switch("Camera Fly");
		Frames(120);
		kCameraAnimated fly = Assert.IsType<kCameraAnimated>(k.cameraManager.GetCurrentCamera());
		Transform target = fly.target;
		GameObject.Find("rig").GetComponent<Animation>().Play("fly");

		// Halfway through the flight and at its end the camera is where the animation put it, and faces the target.
		Frames(50);
		Assert.Equal(5f, fly.transform.position.x, 0);
		Assert.True(Vector3.Angle(fly.transform.forward, target.position - fly.transform.position) < 0.5f);
		Frames(60);
		Assert.Equal(10f, fly.transform.position.x, 1);
		Assert.True(Vector3.Angle(fly.transform.forward, target.position - fly.transform.position) < 0.5f);

		// A drag does not steer it.
		Vector3 place = fly.transform.position;
		Drag(0, new Vector2(400f, 400f), new Vector2(700f, 400f), 20);
		Assert.Equal(place, fly.transform.position);
	}

	[Fact]
	public void FirstPersonCameraWalksToAClickedFloorPointUnderTheArrow()
	{
		StartPlayer(Walker);
		Transform walker = GameObject.Find("walker").transform;
		kCameraFirstPerson camera = GameObject.Find("Camera Walk").GetComponent<kCameraFirstPerson>();
		camera.clickSettings.floorLayer = 1;
		k.cameraManager.Switch("Camera Walk");
		Frames(120);
		Assert.Same(camera, k.cameraManager.GetCurrentCamera());

		// A click on the floor 8 units ahead (the pointer resting there first): the arrow stands there and the walker heads straight to it.
		Vector3 spot = new Vector3(0f, 0f, 28f);
		Vector3 screen = camera.GetComponent<Camera>().WorldToScreenPoint(spot);
		Input.QueueMouseMove(new Vector2(screen.x, screen.y));
		Frames(1);
		StartTests.Click(screen.x, screen.y);
		Frames(2);
		GameObject arrow = k.fpsClickArrow.GetObject();
		Assert.True(arrow.activeSelf);
		Assert.True(Mathf.Abs(arrow.transform.position.z - spot.z) < 0.5f, "arrow at " + arrow.transform.position);
		// The walk ends once the walker is within the trigger distance of the spot.
		Frames(400);
		Assert.InRange(walker.position.z, spot.z - camera.clickSettings.triggerDistance - 0.5f, spot.z - 1f);
		Assert.Equal(0f, walker.position.x, 1);

		// A click while the arrow fades out after a walk: the arrow stays at the new spot.
		Input.QueueMouseMove(new Vector2(screen.x, screen.y));
		Frames(1);
		StartTests.Click(screen.x, screen.y);
		for (int i = 0; i < 400 && !k.fpsClickArrow.IsFading(); i++)
		{
			Frames(1);
		}
		Vector3 next = new Vector3(0f, 0f, 45f);
		screen = camera.GetComponent<Camera>().WorldToScreenPoint(next);
		Input.QueueMouseMove(new Vector2(screen.x, screen.y));
		Frames(1);
		StartTests.Click(screen.x, screen.y);
		Frames(90);
		Assert.True(arrow.activeSelf);
		Assert.True(Mathf.Abs(arrow.transform.position.z - next.z) < 0.5f, "arrow at " + arrow.transform.position);
	}

	[Fact]
	public void DraggingAlongTheZoomBarZoomsWithoutTurning()
	{
		StartPlayer();
		kCameraOrbit orbit = Assert.IsType<kCameraOrbit>(k.cameraManager.GetCurrentCamera());
		float distance = Distance(orbit);
		Quaternion rotation = orbit.transform.rotation;

		// A vertical drag on the left edge bar moves the camera along its view and shows the bar; the view does not turn.
		Drag(0, new Vector2(4f, 300f), new Vector2(4f, 500f), 20);
		Frames(60);
		Assert.True(Math.Abs(Distance(orbit) - distance) > 0.5f, "distance " + distance + " -> " + Distance(orbit));
		Assert.True(Quaternion.Angle(rotation, orbit.transform.rotation) < 0.5f);
		Assert.True(k.zoomBar.enabled);
	}

	/// <summary>A target-camera animation whose phase is outside its data leaves the camera be and throws nothing.</summary>
	[Fact]
	public void TargetCameraAnimationOutsideItsPhasesThrowsNothing()
	{
		StartPlayer();
		List<string> errors = new List<string>();
		Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Exception) errors.Add(text); });
		new GameObject("Target Camera Animation").AddComponent<UseTargetCameraAnimation>().animationCamera = k.cameraManager.GetCurrentCamera().GetComponent<Camera>();
		Frames(3);
		Assert.Empty(errors);
	}

	/// <summary>A camera-view fade set up again mid-fade shows the new clone's view: the old clone goes, the new one stays.</summary>
	[Fact]
	public void ACameraViewFadeSetUpAgainKeepsItsNewClone()
	{
		StartPlayer();
		kCameraControl camera = k.cameraManager.GetCurrentCamera();
		CameraFader fader = k.cameraManager.CreateCameraFader();
		fader.Setup(camera, camera, FadingMethod.CameraView, 1f);
		Frames(2);
		fader.Setup(camera, camera, FadingMethod.CameraView, 1f);
		Frames(2);
		List<kCameraControl> clones = new List<kCameraControl>();
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(kCameraControl)))
		{
			if (o.name.StartsWith(kConstants.FADER_CAMERA_OBJ))
			{
				clones.Add((kCameraControl)o);
			}
		}
		Assert.Single(clones);
		Assert.NotNull(fader.GetComponent<GUITexture>().texture);
		Assert.Same(fader.GetComponent<GUITexture>().texture, clones[0].GetComponent<Camera>().targetTexture);
	}
}
