using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The start's input reaching IMGUI controls and uGUI: frames are driven through the input hooks the frame loop calls.</summary>
[Collection("Engine")]
public class InputTests
{
	private static void Frame(Action draw)
	{
		Input.BeginFrame();
		GUIUtility.RunOnGUI(draw);
	}

	/// <summary>A left click at (x, y) in GUI coordinates (y down): press in one frame, release in the next.</summary>
	private static void Click(Action draw, float x, float y)
	{
		Input.QueueMouseMove(new Vector2(x, Screen.height - y));
		Input.QueueMouseButton(0, true);
		Input.QueueMouseButton(0, false, 1);
		Frame(draw);
		Frame(draw);
	}

	[Fact]
	public void ButtonIsTrueOnceForAPressAndReleaseInsideIt()
	{
		int clicks = 0;
		Action draw = () =>
		{
			if (GUI.Button(new Rect(10f, 10f, 100f, 30f), "OK"))
			{
				clicks++;
			}
		};
		Click(draw, 50f, 20f);
		Frame(draw);
		Assert.Equal(1, clicks);
		Click(draw, 200f, 20f);
		Assert.Equal(1, clicks);
		Input.QueueMouseMove(new Vector2(200f, Screen.height - 20f));
		Input.QueueMouseButton(0, true);
		Input.QueueMouseMove(new Vector2(50f, Screen.height - 20f), 1);
		Input.QueueMouseButton(0, false, 1);
		Frame(draw);
		Frame(draw);
		Assert.Equal(1, clicks);
		GUIUtility.RecordedControl button = Assert.Single(GUIUtility.LastFrameControls);
		Assert.Equal("Button", button.kind);
		Assert.Equal(new Rect(10f, 10f, 100f, 30f), button.rect);
	}

	[Fact]
	public void TypedTextReachesOnlyTheFocusedTextField()
	{
		string first = "a";
		string second = string.Empty;
		Action draw = () =>
		{
			first = GUI.TextField(new Rect(10f, 50f, 200f, 20f), first);
			second = GUI.TextField(new Rect(10f, 80f, 200f, 20f), second);
		};
		Click(draw, 20f, 60f);
		Input.QueueText("bc");
		Frame(draw);
		Assert.Equal("abc", first);
		Assert.Equal(string.Empty, second);
		Input.QueueKey(KeyCode.Backspace, true);
		Input.QueueKey(KeyCode.Backspace, false, 1);
		Frame(draw);
		Frame(draw);
		Assert.Equal("ab", first);
		Click(draw, 500f, 500f);
		Input.QueueText("x");
		Frame(draw);
		Assert.Equal("ab", first);
		Assert.Equal(string.Empty, second);
	}

	[Fact]
	public void LayoutButtonsInARowShareItSoAClickHitsTheSecond()
	{
		string hit = null;
		Action draw = () =>
		{
			GUILayout.BeginArea(new Rect(100f, 100f, 400f, 100f));
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("A"))
			{
				hit = "A";
			}
			if (GUILayout.Button("B"))
			{
				hit = "B";
			}
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		};
		Click(draw, 400f, 110f);
		Assert.Equal("B", hit);
		Click(draw, 200f, 110f);
		Assert.Equal("A", hit);
		Rect a = GUIUtility.LastFrameControls.Single(c => c.text == "A").rect;
		Rect b = GUIUtility.LastFrameControls.Single(c => c.text == "B").rect;
		Assert.True(a.x >= 100f && a.x + a.width <= b.x && b.x + b.width <= 500f);
	}

	[Fact]
	public void ClickingAUiButtonByPathCallsOnClickWhileInteractable()
	{
		GameObject go = new GameObject("InputTestsButton");
		Button button = go.AddComponent<Button>();
		int clicks = 0;
		button.onClick.AddListener(() => clicks++);
		Player.Commands commands = new Player.Commands(TextWriter.Null);
		commands.Execute("click InputTestsButton");
		Assert.Equal(1, clicks);
		button.interactable = false;
		commands.Execute("click InputTestsButton");
		Assert.Equal(1, clicks);
		UnityEngine.Object.DestroyImmediate(go);
	}
}
