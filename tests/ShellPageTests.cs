using System;
using UnityEngine;
using Xunit;

/// <summary>The in-scene shell: toolbar, popup menu, pages and dialogs of the started scene.</summary>
[Collection("Engine")]
public class ShellPageTests
{
	/// <summary>Whether a control with that text was drawn in the last frame.</summary>
	private static bool Drawn(string text)
	{
		foreach (GUIUtility.RecordedControl c in GUIUtility.LastFrameControls)
		{
			if (c.text == text)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>Clicks the middle of the tool button's rect on the toolbar.</summary>
	internal static void ClickTool(string id)
	{
		TemplateEventTests.Frames(2);
		Rect r = k.toolButtons.GetButton(id).rect;
		TemplateEventTests.ClickAt(r.center);
	}

	private static void Key(KeyCode key)
	{
		Input.QueueKey(key, true, 0);
		Input.QueueKey(key, false, 1);
		TemplateEventTests.Frames(2);
	}

	/// <summary>Job: the toolbar's buttons toggle rotation, labels and sound, and open and close the help, info and settings pages with their texts.</summary>
	[Fact]
	public void ToolbarTogglesAndOpensPages()
	{
		TemplateEventCamera flight;
		TemplateEventTests.StartWithTemplates(out flight);
		TemplateEventTests.Frames(10);
		Assert.Equal(10, kToolButtons.buttons.Length);
		bool rotating = kGlobals.rotating;
		ClickTool("Rotating");
		Assert.Equal(!rotating, kGlobals.rotating);
		ClickTool("Texts");
		Assert.False(kGlobals.texts);
		// Muted and unmuted while the master level is off (as a camera change can fade it out): the sound comes back with the master level.
		k.audioListener.SetMasterVolume(0f);
		ClickTool("Volume");
		Assert.Equal(0f, kGlobals.volume);
		ClickTool("Volume");
		k.audioListener.SetMasterVolume(1f);
		Assert.True(AudioListener.volume > 0f, "volume " + AudioListener.volume);

		// An empty slot among the external pages (as the inspector leaves one) does not keep the pages from opening.
		k.pageManager.externalPages = new kPage[] { null };
		ClickTool("Help");
		TemplateEventTests.Frames(40);
		Assert.Same(k.helpPage, k.pageManager.GetCurrentPage());
		Assert.True(Drawn("Moving") && Drawn("Drag to turn the view."));
		ClickTool("Info");
		TemplateEventTests.Frames(40);
		Assert.Same(k.infoPage, k.pageManager.GetCurrentPage());
		Assert.True(Drawn("Intro") && Drawn("The first chapter."));
		// An image tag closed by ">" alone, in the middle of an info text: the text around it still shows.
		k.infoPage.SetInfo("<p>Before</p><p><img src=\"a.png\"></p><p>After</p>");
		TemplateEventTests.Frames(2);
		Assert.True(Drawn("Before") && Drawn("After"));
		ClickTool("Settings");
		TemplateEventTests.Frames(100);
		Assert.Same(k.settingsPage, k.pageManager.GetCurrentPage());
		ClickTool("Settings");
		TemplateEventTests.Frames(100);
		Assert.Null(k.pageManager.GetCurrentPage());

		// The related list asked for again while it downloads (a language update): the language keeps the list.
		k.relatedPage.UpdateRelated();
		k.relatedPage.UpdateRelated();
		TemplateEventTests.Frames(20);
		k.relatedPage.UpdateRelated();
		Assert.True(k.relatedPage.HasRelated());
	}

	/// <summary>Job: an info text with an image between the words of a paragraph shows the words on both sides of the image.</summary>
	[Fact]
	public void InfoPageKeepsTheTextAroundAnImageInAParagraph()
	{
		TemplateEventCamera flight;
		TemplateEventTests.StartWithTemplates(out flight);
		ClickTool("Info");
		TemplateEventTests.Frames(40);
		k.infoPage.SetInfo("<p>Before <img src=\"a.png\"> after</p>");
		TemplateEventTests.Frames(2);
		Assert.True(Drawn("Before") && Drawn("after"));
	}

	/// <summary>
	/// Job: a short right click opens nothing, a held one the popup menu; its Text mode item opens a submenu whose Extra item
	/// (its alt text set, its label kept) sets the text mode; its Settings item opens the settings page, whose stereo toggles switch the anaglyph on and off.
	/// </summary>
	[Fact]
	public void PopupMenuOpensSettings()
	{
		TemplateEventCamera flight;
		TemplateEventTests.StartWithTemplates(out flight);
		Input.QueueMouseMove(new Vector2(400f, 400f), 0);
		Input.QueueMouseButton(1, true, 0);
		Input.QueueMouseButton(1, false, 5);
		TemplateEventTests.Frames(10);
		Assert.False(k.popupMenu.enabled);
		Input.QueueMouseButton(1, true, 0);
		Input.QueueMouseButton(1, false, 25);
		TemplateEventTests.Frames(40);
		Assert.True(k.popupMenu.enabled);
		Assert.True(Drawn("Help"));
		TemplateEventTests.ClickControl("Text mode");
		TemplateEventTests.Frames(20);
		Assert.True(k.submenu.enabled);
		Assert.Equal(TextMode.Common, kGlobals.textMode);
		// An item's alt text set while the submenu shows: its label stays.
		k.submenu.SetItemAltText("TextMode", "TextModeExtra", "More");
		TemplateEventTests.Frames(2);
		Assert.True(Drawn("Extra") && !Drawn("More"));
		Assert.Equal("More", k.submenu.GetItemAltText("TextMode", "TextModeExtra"));
		TemplateEventTests.ClickControl("Extra");
		Assert.Equal(TextMode.ExtraVisible, kGlobals.textMode);

		TemplateEventTests.ClickControl("Settings");
		TemplateEventTests.ClickAt(new Vector2(300f, 300f));
		TemplateEventTests.Frames(40);
		Assert.False(k.popupMenu.enabled);
		Assert.Same(k.settingsPage, k.pageManager.GetCurrentPage());
		TemplateEventTests.Frames(40);
		TemplateEventTests.ClickControl("Red-cyan");
		Assert.True(kGlobals.anaglyph);
		TemplateEventTests.ClickControl("Off");
		Assert.False(kGlobals.anaglyph);
	}

	/// <summary>
	/// Job: as the host's player, Esc hands the quit to the host. With a quit dialog, Esc asks; No closes the dialog, Yes
	/// quits.
	/// </summary>
	[Fact]
	public void EscapeAsksBeforeQuitting()
	{
		TemplateEventCamera flight;
		TemplateEventTests.StartWithTemplates(out flight);
		GameObject host = new GameObject("host");
		QuitProbe probe = host.AddComponent<QuitProbe>();
		k.events.AddToReceivers(host, MessageSendingMethod.Send, false);
		Key(KeyCode.Escape);
		TemplateEventTests.Frames(30);
		Assert.Equal(ApplicationQuitEvent.EscapeKeyCode, probe.quitEvent);
		Assert.Null(k.windowDialogManager.GetWindowDialog(kConstants.WDIALOG_QUITWINDOW));
		Assert.False(Application.quitRequested);

		k.service.quitAction = ServiceQuitAction.QuitDialoge;
		Key(KeyCode.Escape);
		TemplateEventTests.Frames(30);
		kWindowDialog quit = k.windowDialogManager.GetWindowDialog(kConstants.WDIALOG_QUITWINDOW);
		Assert.True(quit.enabled);
		TemplateEventTests.ClickControl("No");
		TemplateEventTests.Frames(30);
		Assert.False(quit.enabled);
		Assert.False(Application.quitRequested);
		Key(KeyCode.Escape);
		TemplateEventTests.Frames(30);
		TemplateEventTests.ClickControl("Yes");
		Assert.True(Application.quitRequested);

	}
}

/// <summary>The host application's end of the quit event.</summary>
public class QuitProbe : MonoBehaviour
{
	public ApplicationQuitEvent? quitEvent;

	public void OnExternalApplicationQuit(object[] p)
	{
		quitEvent = (ApplicationQuitEvent)p[0];
	}
}
