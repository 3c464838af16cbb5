using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The start: the first scene the program builds, run frame by frame until the content is ready.</summary>
[Collection("Engine")]
public class StartTests
{
	/// <summary>Empties the engine, builds the first scene as the program does, wakes it (as the first frame does), and runs frames until the scene is ready (at most limit).</summary>
	internal static int StartScene(int limit)
	{
		EngineLoop.Reset();
		Application.quitRequested = false;
		Player.Program.Start();
		EngineLoop.Wake();
		return RunUntil(() => kGlobals.sceneStarted, limit);
	}

	/// <summary>Runs frames until the condition holds (at most limit), sleep milliseconds apart so that downloads can answer; the number of frames run.</summary>
	internal static int RunUntil(System.Func<bool> done, int limit, int sleep = 1)
	{
		int frames = 0;
		while (!done() && frames < limit)
		{
			EngineLoop.RunFrame();
			System.Threading.Thread.Sleep(sleep);
			frames++;
		}
		return frames;
	}

	/// <summary>A left click at the screen point (y up): pressed in one frame, released in the next.</summary>
	internal static void Click(float x, float y)
	{
		Input.QueueMouseMove(new Vector2(x, y), 0);
		Input.QueueMouseButton(0, true, 0);
		Input.QueueMouseButton(0, false, 1);
		EngineLoop.RunFrame();
		EngineLoop.RunFrame();
	}

	/// <summary>The centre of the control with that text drawn in the last frame, in screen coordinates (y up).</summary>
	internal static Vector2 Control(string text)
	{
		foreach (GUIUtility.RecordedControl c in GUIUtility.LastFrameControls)
		{
			if (c.text == text)
			{
				return new Vector2(c.rect.center.x, Screen.height - c.rect.center.y);
			}
		}
		throw new KeyNotFoundException("no control " + text);
	}

	[Fact]
	public void StartReachesReady()
	{
		StartScene(600);

		// The whole chain ran: the data and every GUI part of the initialization list, the loader gone, the ready event sent.
		Assert.True(kGlobals.sceneStarted);
		Assert.Equal(InitState.Done, k.service.GetInitState());
		foreach (InitializationProcess p in k.service.initializationProcessData)
		{
			Assert.True(p.target.IsInitialized(), p.target.GetType().Name);
		}
		Assert.False(k.loader.Exists());
		Assert.Equal("start", kJson.JsonToString(kData.dbinit["id"]));
		Assert.Equal("en", kGlobals.languageId);
		Assert.Same(GameObject.Find("jelenet/CameraOrbit").GetComponent<kCameraOrbit>(), k.cameraManager.GetCurrentCamera());
		// The start button named by dbinit is made current.
		Assert.Equal("intro", k.controlButtons.GetCurrentButton().id);
	}

	/// <summary>Job: a skin that fails to load (no skin file here) raises its error once; at base size 100 it is not asked for again and again.</summary>
	[Fact]
	public void FailedBaseSkinIsNotRequestedAgain()
	{
		StartScene(600);
		SkinErrorProbe probe = new GameObject("host").AddComponent<SkinErrorProbe>();
		k.events.AddToReceivers(probe.gameObject, MessageSendingMethod.Send, false);
		k.skinManager.SetSkin("Blue", 100f);
		RunUntil(() => probe.errors > 3, 200, 5);
		Assert.Equal(1, probe.errors);
		// A larger size that fails falls back to the base skin, already current: the error is raised once, the skin kept.
		k.skinManager.SetSkin(kConstants.SKIN_DEFAULT_ID, 150f);
		RunUntil(() => probe.errors > 4, 200, 5);
		Assert.Equal(2, probe.errors);
		Assert.Equal(kConstants.SKIN_DEFAULT_ID, kSkinManager.skin.id);
	}

	/// <summary>Job: a skin id set from outside that the manager sets as another (no sizes are listed, so Default150 is the base skin) is taken up once, not again each frame.</summary>
	[Fact]
	public void OutsideSkinIdIsTakenUpOnce()
	{
		StartScene(600);
		SkinReadyProbe probe = new GameObject("host").AddComponent<SkinReadyProbe>();
		k.events.AddToReceivers(probe.gameObject, MessageSendingMethod.Send, false);
		kSkinManager.skinId = kConstants.SKIN_DEFAULT_ID + "150";
		RunUntil(() => probe.ready > 3, 20);
		Assert.Equal(1, probe.ready);
		Assert.Equal(kConstants.SKIN_DEFAULT_ID, kSkinManager.skin.id);
	}

	/// <summary>Job: setting a skin that is known sends the skin-ready event with that skin, not with none.</summary>
	[Fact]
	public void KnownSkinIsReadyWithItself()
	{
		StartScene(600);
		SkinReadyProbe probe = new GameObject("host").AddComponent<SkinReadyProbe>();
		k.events.AddToReceivers(probe.gameObject, MessageSendingMethod.Send, false);
		k.skinManager.SetSkin(kConstants.SKIN_DEFAULT_ID);
		Assert.Equal(1, probe.ready);
		Assert.Same(kSkinManager.skin, probe.skin);
	}

	[Fact]
	public void ControlBarClickMakesItsButtonCurrent()
	{
		StartScene(600);
		EngineLoop.RunFrame();

		// Both bars are drawn: the toolbar's exit icon at the top left, the control buttons at the bottom.
		Assert.Contains(GUIUtility.LastFrameControls, c => c.rect.y == 0f && c.rect.width == 32f && c.rect.height == 32f);
		Vector2 tour = Control("Tour");
		Assert.True(tour.y > 0f && tour.y < 40f);
		Click(tour.x, tour.y);
		Assert.Equal("tour", k.controlButtons.GetCurrentButton().id);
		Assert.Equal("tour", kGlobals.currentButtonId);
	}
}

/// <summary>Counts the skin load errors sent to the receivers.</summary>
public class SkinErrorProbe : MonoBehaviour
{
	public int errors;

	public void OnSkinLoadError(object[] p)
	{
		errors++;
	}
}

/// <summary>Counts the skin-ready events sent to the receivers and keeps the last skin they named.</summary>
public class SkinReadyProbe : MonoBehaviour
{
	public int ready;
	public SkinStruct skin;

	public void OnSkinReady(object[] p)
	{
		ready++;
		skin = p[0] as SkinStruct;
	}
}
