using System;
using UnityEngine;
using Xunit;

/// <summary>The in-scene flow: control buttons (bar clicks, keys 0-9) starting the scene's template events.</summary>
[Collection("Engine")]
public class TemplateEventTests
{
	/// <summary>
	/// The start with the scene content a project holds: a second camera and the "templateManager" root with a
	/// TemplateEventManager and one TemplateEventButton per control button of the data (intro, tour), the tour button
	/// linked to a camera event flying to the second camera. Built before the start wakes its scene, run until ready.
	/// </summary>
	internal static TemplateEventManager StartWithTemplates(out TemplateEventCamera flight)
	{
		return StartWithTemplates(out flight, null);
	}

	/// <summary>The same, with more scene content built (by the given action) before the start wakes the scene.</summary>
	internal static TemplateEventManager StartWithTemplates(out TemplateEventCamera flight, Action<GameObject> content)
	{
		EngineLoop.Reset();
		Application.quitRequested = false;
		Player.Program.Start();
		GameObject scene = new GameObject("jelenet2");
		GameObject cam = new GameObject("CameraOrbit2");
		cam.transform.SetParent(scene.transform, false);
		cam.transform.position = new Vector3(10f, 5f, 0f);
		cam.AddComponent<Camera>();
		GameObject target = new GameObject("Target 2");
		target.transform.SetParent(scene.transform, false);
		cam.AddComponent<kCameraOrbit>().target = target.transform;
		GameObject manager = new GameObject("templateManager");
		TemplateEventManager tem = manager.AddComponent<TemplateEventManager>();
		tem.buttons = new TemplateEventButton[] { Button(manager, "intro", 0), Button(manager, "tour", 1) };
		GameObject fly = new GameObject("fly");
		fly.transform.SetParent(manager.transform, false);
		flight = fly.AddComponent<TemplateEventCamera>();
		flight.cameraTo = cam.GetComponent<Camera>();
		tem.buttons[1].linkedEvents = new TemplateEvent[] { flight };
		manager.AddComponent<AudioManager>().soundData = new AudioManagerStruct[] { new AudioManagerStruct() };
		if (content != null)
		{
			content(scene);
		}
		EngineLoop.Wake();
		// The camera links the editor saves with the scene: an entry per camera, the first flying (matching) to the second.
		CameraLinkManager links = manager.GetComponent<CameraLinkManager>();
		links.UpdateLinkData();
		links.data[0].matchWidth = new Camera[] { flight.cameraTo };
		for (int frames = 0; !kGlobals.sceneStarted && frames < 600; frames++)
		{
			EngineLoop.RunFrame();
		}
		return tem;
	}

	private static TemplateEventButton Button(GameObject manager, string id, int index)
	{
		GameObject go = new GameObject(id);
		go.transform.SetParent(manager.transform, false);
		TemplateEventButton b = go.AddComponent<TemplateEventButton>();
		b.id = id;
		b.index = index;
		return b;
	}

	/// <summary>Clicks the middle of the control drawn last frame with that text (press in one frame, release in the next), as the start's click command does.</summary>
	internal static void ClickControl(string text)
	{
		GUIUtility.RecordedControl found = null;
		foreach (GUIUtility.RecordedControl c in GUIUtility.LastFrameControls)
		{
			if (c.text == text && found == null)
			{
				found = c;
			}
		}
		Assert.True(found != null, "no control " + text);
		ClickAt(found.rect.center);
	}

	/// <summary>Clicks at the GUI point (y down), pressing in one frame and releasing in the next.</summary>
	internal static void ClickAt(Vector2 gui)
	{
		Vector2 p = new Vector2(gui.x, Screen.height - gui.y);
		Input.QueueMouseMove(p, 0);
		Input.QueueMouseButton(0, true, 0);
		Input.QueueMouseButton(0, false, 1);
		Frames(2);
	}

	internal static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			EngineLoop.RunFrame();
		}
	}

	private static void Key(KeyCode key)
	{
		Input.QueueKey(key, true, 0);
		Input.QueueKey(key, false, 1);
		Frames(2);
	}

	private static string Current()
	{
		ControlButtonStruct current = k.controlButtons.GetCurrentButton();
		return current == null ? null : current.id;
	}

	/// <summary>Job: the start button is current at ready; key 1 starts the second button's events (a camera flight), a bar click the first's.</summary>
	[Fact]
	public void ControlButtonsStartTheirEvents()
	{
		TemplateEventCamera flight;
		StartWithTemplates(out flight);
		Assert.True(kGlobals.sceneStarted);
		Assert.Equal("intro", Current());
		Assert.Equal("CameraOrbit", k.cameraManager.GetCurrentCamera().name);

		Key(KeyCode.Alpha1);
		Assert.Equal("tour", Current());
		Assert.True(flight.IsActive());
		Frames(200);
		Assert.Equal("CameraOrbit2", k.cameraManager.GetCurrentCamera().name);
		Assert.False(flight.IsActive());

		ClickControl("Intro");
		Frames(2);
		Assert.Equal("intro", Current());
		Assert.Equal("intro", kGlobals.currentButtonId);
	}

	/// <summary>A view carried into a matched field of another scale: the helper camera and its target keep the reference field's distances, and the field its scale.</summary>
	[Fact]
	public void AlignedHelperCameraTakesTheReferenceFieldsScale()
	{
		TemplateEventCamera flight;
		CameraMovementManager movement = StartWithTemplates(out flight).GetComponent<CameraMovementManager>();
		Transform reference = new GameObject("fieldA").transform;
		reference.localScale = new Vector3(2f, 2f, 2f);
		Transform align = new GameObject("fieldB").transform;
		align.position = new Vector3(100f, 0f, 0f);
		Transform view = new GameObject("viewA").transform;
		view.position = new Vector3(0f, 0f, -10f);
		Transform viewTarget = new GameObject("viewATarget").transform;
		viewTarget.position = new Vector3(0f, 4f, 0f);
		Transform helper = new GameObject("helperB").transform;
		Transform helperTarget = new GameObject("helperBTarget").transform;

		movement.AlignCamera(reference, align, view, viewTarget, helper, helperTarget);
		Assert.True(Vector3.Distance(new Vector3(100f, 0f, -10f), helper.position) < 0.001f, "helper at " + helper.position);
		Assert.True(Vector3.Distance(new Vector3(100f, 4f, 0f), helperTarget.position) < 0.001f, "target at " + helperTarget.position);
		Assert.Equal(Vector3.one, align.localScale);
	}

	/// <summary>Keys reach only visible buttons within the bar; next and previous wrap round, skipping hidden buttons.</summary>
	[Fact]
	public void ButtonKeysAndOrderSkipHiddenButtons()
	{
		TemplateEventCamera flight;
		StartWithTemplates(out flight);
		k.controlButtons.SetVisible("tour", false);
		Key(KeyCode.Alpha1);
		Key(KeyCode.Alpha5);
		Assert.Equal("intro", Current());
		Assert.False(flight.IsActive());
		Assert.Equal(0, k.controlButtons.GetNextControlButtonIndex(0));

		k.controlButtons.SetVisible("tour", true);
		Assert.Equal(1, k.controlButtons.GetNextControlButtonIndex(0));
		Assert.Equal(0, k.controlButtons.GetNextControlButtonIndex(1));
		Assert.Equal(1, k.controlButtons.GetPreviousControlButtonIndex(0));
		k.controlButtons.SwitchToNextButton();
		Frames(2);
		Assert.Equal("tour", Current());
		Assert.True(flight.IsActive());
	}

	/// <summary>
	/// A delayed event starts its own part only after the delay; started with false it ends without starting its linked
	/// events, started plainly it starts them. An idle demo starts its event after the wait and a mouse move ends it.
	/// </summary>
	[Fact]
	public void EventDelaysLinksAndIdleDemo()
	{
		TemplateEventCamera flight;
		TemplateEventManager tem = StartWithTemplates(out flight);
		TemplateEvent delayed = tem.AddTemplateEvent();
		delayed.delay = 0.5f;
		delayed.linkedEvents = new TemplateEvent[] { flight };
		Frames(1);

		delayed.StartEvent(new object[] { false, null });
		Frames(10);
		Assert.True(delayed.IsActive());
		Frames(20);
		Assert.False(delayed.IsActive());
		Assert.False(flight.IsActive());

		delayed.StartEvent();
		Frames(30);
		Assert.True(flight.IsActive());
		Frames(200);
		Assert.Equal("CameraOrbit2", k.cameraManager.GetCurrentCamera().name);

		Key(KeyCode.Alpha1);
		SceneDemoManager demo = tem.gameObject.AddComponent<SceneDemoManager>();
		demo.templateEventManager = tem;
		demo.startEvent = tem.buttons[0];
		demo.waitInterval = 1f;
		Input.QueueMouseMove(new Vector2(200f, 200f), 0);
		Frames(30);
		Assert.Equal("tour", Current());
		Frames(30);
		Assert.Equal("intro", Current());
		Input.QueueMouseMove(new Vector2(210f, 200f), 0);
		Frames(1);
		Key(KeyCode.Alpha1);
		Frames(30);
		Assert.Equal("tour", Current());
		Frames(30);
		Assert.Equal("intro", Current());
	}

	/// <summary>
	/// Job: the scene's animation player, told to play, runs its animation with its narration sound, raising the play
	/// event that an animation-player template event turns into its linked events (here the camera flight); at the end it pauses.
	/// </summary>
	[Fact]
	public void AnimationPlayerPlaysWithNarrationAndStartsEvents()
	{
		kAnimationPlayer player = null;
		TemplateEventCamera flight;
		TemplateEventManager tem = StartWithTemplates(out flight, scene =>
		{
			GameObject go = new GameObject("Animation Player");
			go.transform.SetParent(scene.transform, false);
			AnimationClip clip = new AnimationClip();
			clip.name = "swing";
			clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, 0f, 2f, 5f));
			Animation animation = go.AddComponent<Animation>();
			animation.AddClip(clip, "swing");
			animation.clip = clip;
			AudioSource narration = go.AddComponent<AudioSource>();
			narration.clip = AudioClip.Create("narration", 44100 * 2, 1, 44100, false, false);
			player = go.AddComponent<kAnimationPlayer>();
			AnimationListItem item = new AnimationListItem();
			item.autoplay = false;
			item.animations = new Animation[] { animation };
			item.sounds = new AudioSource[] { narration };
			player.animationList = new AnimationListItem[] { item };
		});
		GameObject onPlayObject = new GameObject("on play");
		onPlayObject.transform.SetParent(tem.transform, false);
		TemplateEventAnimationPlayer onPlay = onPlayObject.AddComponent<TemplateEventAnimationPlayer>();
		onPlay.linkedEvents = new TemplateEvent[] { flight };
		Frames(5);
		Assert.True(onPlay.IsActive());
		Assert.False(flight.IsActive());
		Assert.Equal(2f, player.GetLength());
		Assert.False(player.IsPlaying());

		player.gameObject.SendMessage("Play");
		Frames(25);
		Assert.True(player.IsPlaying());
		Assert.True(player.GetComponent<AudioSource>().isPlaying);
		Assert.InRange(player.GetTime(), 0.4f, 0.6f);
		Assert.True(flight.IsActive());
		Frames(100);
		Assert.False(player.IsPlaying());
		Assert.Equal("CameraOrbit2", k.cameraManager.GetCurrentCamera().name);
	}

	/// <summary>
	/// Job: the narration phase manager, its phases read by the start from config/narrationphasemanager.xml, follows
	/// the animation player's narration time: a 1 s phase stretched onto 3 s of animation, the rest (3 s) onto the last 1 s.
	/// </summary>
	[Fact]
	public void NarrationPhasesDriveTheAnimationWithTheNarrationTime()
	{
		kAnimationPlayer player = null;
		NarrationPhaseManager phases = null;
		Animation scenery = null;
		TemplateEventCamera flight;
		StartWithTemplates(out flight, scene =>
		{
			GameObject go = new GameObject("Animation Player");
			go.transform.SetParent(scene.transform, false);
			Animation animation = go.AddComponent<Animation>();
			animation.clip = Clip("narrated", 4f);
			animation.AddClip(animation.clip, "narrated");
			AudioSource narration = go.AddComponent<AudioSource>();
			narration.clip = AudioClip.Create("narration", 44100 * 4, 1, 44100, false, false);
			player = go.AddComponent<kAnimationPlayer>();
			AnimationListItem item = new AnimationListItem();
			item.autoplay = false;
			item.animations = new Animation[] { animation };
			item.sounds = new AudioSource[] { narration };
			player.animationList = new AnimationListItem[] { item };
			GameObject moving = new GameObject("Scenery");
			moving.transform.SetParent(scene.transform, false);
			scenery = moving.AddComponent<Animation>();
			scenery.clip = Clip("scenery", 4f);
			scenery.AddClip(scenery.clip, "scenery");
			GameObject manager = new GameObject("Narration Phases");
			manager.transform.SetParent(GameObject.Find("templateManager").transform, false);
			phases = manager.AddComponent<NarrationPhaseManager>();
			phases.dummyAnimation = manager.AddComponent<Animation>();
			phases.animations = new Animation[] { scenery };
			phases.phaseArray = new float[] { 0f, 3f };
		});
		Frames(5);
		Assert.Equal("en", phases.languageData[phases.GetCurrentLanguageIndex()].name);
		Assert.Equal(3f, phases.languageData[0].phaseData[0].speed, 3);
		player.gameObject.SendMessage("Play");
		Frames(15);
		Assert.True(scenery.isPlaying);
		Assert.InRange(scenery["scenery"].time, player.GetTime() * 3f - 0.1f, player.GetTime() * 3f);
		Frames(100);
		Assert.InRange(player.GetTime(), 1.5f, 4f);
		Assert.InRange(scenery["scenery"].time, 3f + (player.GetTime() - 1.1f) / 3f, 3f + (player.GetTime() - 1f) / 3f);
	}

	/// <summary>An animations event whose list holds an unset slot beside its animation ends once that animation reaches its end.</summary>
	[Fact]
	public void AnimationsEventWithAnUnsetSlotEnds()
	{
		TemplateEventCamera flight;
		TemplateEventManager tem = StartWithTemplates(out flight);
		GameObject go = new GameObject("[Anim]");
		go.transform.SetParent(tem.transform, false);
		Animation animation = go.AddComponent<Animation>();
		animation.clip = Clip("door", 0.5f);
		animation.clip.wrapMode = WrapMode.ClampForever;
		animation.AddClip(animation.clip, "door");
		TemplateEventAnimations anim = go.AddComponent<TemplateEventAnimations>();
		anim.settings.animations = new Animation[] { animation, null };
		Frames(1);
		anim.StartEvent();
		Frames(5);
		Assert.True(anim.IsActive());
		Frames(40);
		Assert.False(anim.IsActive());
	}

	/// <summary>A case event polling the manager's global state starts its case's events (the camera flight) once the state changes to that case's value.</summary>
	[Fact]
	public void GlobalStateCaseStartsItsEventsOnAChange()
	{
		TemplateEventCaseGlobalState caseEvent = null;
		TemplateEventCamera flight;
		TemplateEventManager tem = StartWithTemplates(out flight, scene =>
		{
			GameObject go = new GameObject("[Case Global State]");
			go.transform.SetParent(GameObject.Find("templateManager").transform, false);
			go.transform.parent.GetComponent<TemplateEventManager>().globalStates = new int[] { 0 };
			caseEvent = go.AddComponent<TemplateEventCaseGlobalState>();
			caseEvent.type = TemplateEventCaseGlobalStateType.TemplateManager;
			caseEvent.updateCase = true;
			TemplateEventCaseGlobalStateCase one = new TemplateEventCaseGlobalStateCase();
			one.value = 1;
			caseEvent.templateManagerGlobalState.caseEvent = new TemplateEventCaseGlobalStateCase[] { one };
		});
		caseEvent.templateManagerGlobalState.caseEvent[0].events = new TemplateEvent[] { flight };
		Frames(10);
		Assert.False(flight.IsActive());
		tem.globalStates[0] = 1;
		Frames(10);
		Assert.True(flight.IsActive());
		Frames(200);
		Assert.Equal("CameraOrbit2", k.cameraManager.GetCurrentCamera().name);
	}

	private static AnimationClip Clip(string name, float length)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, 0f, length, 5f));
		return clip;
	}

	/// <summary>Job: the scene's sound player, told by messages to take its second item and play, plays that item's sound alone over its length, then stops.</summary>
	[Fact]
	public void SoundPlayerPlaysTheChosenItemByMessage()
	{
		kSoundPlayer player = null;
		AudioSource[] sounds = new AudioSource[2];
		TemplateEventCamera flight;
		StartWithTemplates(out flight, scene =>
		{
			GameObject go = new GameObject("Sound Player");
			go.transform.SetParent(scene.transform, false);
			player = go.AddComponent<kSoundPlayer>();
			player.soundList = new SoundListItem[2];
			for (int i = 0; i < 2; i++)
			{
				GameObject sound = new GameObject("sound " + i);
				sound.transform.SetParent(go.transform, false);
				sounds[i] = sound.AddComponent<AudioSource>();
				sounds[i].clip = AudioClip.Create("sound " + i, 44100 * (i + 1), 1, 44100, false, false);
				player.soundList[i] = new SoundListItem();
				player.soundList[i].autoplay = false;
				player.soundList[i].sounds = new AudioSource[] { sounds[i] };
			}
		});
		player.gameObject.SendMessage("SetSoundIndex", new object[] { 1 });
		Frames(2);
		Assert.Equal(2f, player.GetLength());
		player.gameObject.SendMessage("Play");
		Frames(25);
		Assert.True(player.IsPlaying());
		Assert.True(sounds[1].isPlaying);
		Assert.False(sounds[0].isPlaying);
		Assert.InRange(player.GetTime(), 0.4f, 0.6f);
		Frames(100);
		Assert.False(player.IsPlaying());
		Assert.False(sounds[1].isPlaying);
	}
}
