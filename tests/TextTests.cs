using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The in-scene texts: labels, hints, text-to-speech and the label quiz.</summary>
[Collection("Engine")]
public class TextTests
{
	/// <summary>The start: the host and the Main Service, run for a few frames.</summary>
	internal static void Start()
	{
		EngineLoop.Reset();
		Player.Program.Start();
		EngineLoop.Wake();
		for (int i = 0; i < 300 && !(k.service.IsInitialized() && k.cameraManager.GetCurrentTransition() == null); i++)
		{
			EngineLoop.RunFrame();
		}
	}

	private static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			EngineLoop.RunFrame();
		}
	}

	/// <summary>A held right click opens the popup menu; then a click on its item of that text.</summary>
	private static void ClickPopupItem(string text)
	{
		Input.QueueMouseMove(new Vector2(400f, 400f), 0);
		Input.QueueMouseButton(1, true, 0);
		Input.QueueMouseButton(1, false, 25);
		Frames(40);
		TemplateEventTests.ClickControl(text);
	}

	/// <summary>
	/// Job: hosts.txt points the voice service's names at the server stand-in, so the start's probe of the voice host
	/// lets the popup offer speech; switched on there, a control button's text is asked for chunk by chunk, in order, and
	/// the answers play on the speaker; switched off again, the playing stops and nothing more is asked for.
	/// </summary>
	[Fact]
	public void ControlButtonTextIsAskedForChunkByChunk()
	{
		using (LocalServer server = new LocalServer(Player.Program.DataFolder()))
		{
			Start();
			StartTests.RunUntil(() => kGlobals.textToSpeechVisible, 300);
			ClickPopupItem("Read aloud");
			Assert.True(kGlobals.textToSpeech);
			kTextToSpeech tts = k.textToSpeech;
			AudioSource speaker = tts.GetSpeaker();

			ControlButtonStruct button = new ControlButtonStruct();
			button.rawText = "The heart pumps blood. It has 4 chambers";
			tts.OnControlButtonClick(new object[] { button });

			// One request per chunk: language, chunk count, index, length and the chunk in Base64.
			Assert.Equal(2, tts.speechData.Length);
			Assert.Equal("The heart pumps blood. ", tts.speechData[0].chunk);
			Assert.EndsWith("/en/2/0/23/" + kConverter.EncodeBase64("The heart pumps blood. "), tts.speechData[0].GetDownload().url);
			Assert.False(tts.speechData[0].cropEndSilence);
			Assert.True(tts.speechData[1].cropEndSilence);
			StartTests.RunUntil(() => tts.speechData[1].isPlaying, 300);
			Assert.True(speaker.isPlaying);
			Assert.Equal(0.5f, speaker.clip.length, 2);
			// The two downloads run side by side, so the server may take them in either order.
			Assert.Equal(new[] { "speech en: It has 4 chambers ", "speech en: The heart pumps blood. " }, server.Requests().Where(r => r.StartsWith("speech ")).OrderBy(r => r, System.StringComparer.Ordinal));

			ClickPopupItem("Read aloud");
			Assert.False(speaker.isPlaying);
			Assert.False(speaker.gameObject.activeSelf);
			tts.OnControlButtonClick(new object[] { button });
			Assert.Empty(tts.speechData);
		}
	}

	/// <summary>Scene labels in front of the current camera, registered with the text manager as labels made after its Awake are.</summary>
	internal static kText2D[] Labels(params string[] texts)
	{
		Transform cam = k.cameraManager.GetCurrentCamera().transform;
		kText2D[] labels = new kText2D[texts.Length];
		for (int i = 0; i < texts.Length; i++)
		{
			GameObject go = new GameObject(texts[i]);
			go.transform.position = cam.position + cam.forward * 5f + cam.right * (i - 1) * 2.5f + cam.up * (i - 1) * 1.5f;
			labels[i] = go.AddComponent<kText2D>();
			labels[i].loadFromDataFile = false;
			k.textManager.AddText2DReference(labels[i]);
		}
		EngineLoop.RunFrame();
		for (int i = 0; i < texts.Length; i++)
		{
			labels[i].SetText(texts[i]);
		}
		Frames(3);
		return labels;
	}

	private static int Field(object target, string name)
	{
		return (int)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	/// <summary>A click on the label's text, as the text manager takes it.</summary>
	private static void ClickLabel(kText2D label)
	{
		Rect r = label.GetScreenRect();
		k.textManager.DoClick(new Vector3(r.center.x, r.center.y, 0f));
		Frames(1);
	}

	[Fact]
	public void ClickingALabelSelectsItAndAnotherClickLetsItGo()
	{
		Start();
		kText2D[] labels = Labels("Heart", "Lung");
		// As when the camera they belong to becomes current.
		k.textManager.ActivateTexts(k.cameraManager.GetCurrentCamera(), true);
		Frames(2);

		ClickLabel(labels[0]);
		Assert.Equal(TextSelectedState.Normal, labels[0].GetSelectedState());
		Assert.Same(labels[0], k.textManager.GetSelectedText2D());
		// Another label takes the selection; a second click on it lets it go.
		ClickLabel(labels[1]);
		Assert.Equal(TextSelectedState.None, labels[0].GetSelectedState());
		Assert.Same(labels[1], k.textManager.GetSelectedText2D());
		ClickLabel(labels[1]);
		Assert.Null(k.textManager.GetSelectedText2D());
	}

	/// <summary>Job: a click on a label's hint icon shows its hint beside the label.</summary>
	[Fact]
	public void HintIconShowsTheHintAtItsLabel()
	{
		Start();
		kText2D label = Labels("Heart")[0];
		label.SetHint("It pumps the blood.");
		k.textManager.ActivateTexts(k.cameraManager.GetCurrentCamera(), true);
		Frames(2);
		Rect icon = label.GetGUIHintComponent().GetScreenRect();
		// The pointer reaches the icon before it is pressed (a jump while pressed would turn the camera).
		Input.QueueMouseMove(icon.center, 0);
		Frames(1);
		StartTests.Click(icon.center.x, icon.center.y);
		Frames(30);
		// Drawn where the label is (the screen rect in GUI coordinates, y down).
		Rect at = kUtils.ReverseY(label.GetScreenRect());
		Assert.Contains(GUIUtility.LastFrameControls, c => c.text == "It pumps the blood." && Mathf.Abs(c.rect.x - at.x) < at.width && Mathf.Abs(c.rect.y - at.y) < at.height);
	}

	private static TextGameButton[] Buttons()
	{
		return (TextGameButton[])typeof(kTextGameWindow).GetField("buttons", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(k.textGameWindow);
	}

	/// <summary>A click on an answer button where the quiz window draws it.</summary>
	private static void ClickButton(TextGameButton button)
	{
		Vector2 at = StartTests.Control(button.GetText());
		StartTests.Click(at.x, at.y);
	}

	private static kText2D LabelOf(kText2D[] labels, string text)
	{
		return System.Array.Find(labels, l => l.GetRawText() == text);
	}

	[Fact]
	public void LabelQuizMarksRightAndWrongAnswersAndGradesTheScore()
	{
		Start();
		kText2D[] labels = Labels("Heart", "Lung", "Liver");
		// The popup menu's "Text game" item.
		PopupMenuItemStruct item = new PopupMenuItemStruct();
		item.id = kConstants.PMI_ID_TEXTGAME;
		k.control.OnPopupMenuItemTextGameClick(new object[] { item });
		Frames(2);
		Assert.True(k.textGame.isPlaying);
		Assert.Equal(3, k.textGameWindow.GetButtonsCount());
		Assert.All(labels, l => Assert.Equal(TextHiddenState.Hidden, l.GetHiddenState()));

		// A label, then a button with another name: wrong.
		TextGameButton first = Buttons()[0];
		kText2D right = LabelOf(labels, first.rawText);
		kText2D wrong = System.Array.Find(labels, l => l != right);
		ClickLabel(wrong);
		Assert.Equal(wrong.GetRawText(), k.textGame.GetSelectedItem().text);
		ClickButton(first);
		Assert.Equal(TextGameButtonState.Wrong, first.state);
		Assert.Equal(1, Field(k.textGame, "scoreWrong"));
		Assert.Equal(TextHiddenState.Hidden, wrong.GetHiddenState());

		// With that button still chosen, its own label: right. The label shows again and the button goes.
		ClickLabel(right);
		Assert.Equal(TextHiddenState.Visible, right.GetHiddenState());
		Assert.Equal(2, k.textGameWindow.GetButtonsCount());
		Assert.Equal(1, Field(k.textGame, "scoreCorrect"));

		// The rest right at once: 3 answers in 4 tries grade as 75%, the fourth of five grades.
		foreach (TextGameButton button in Buttons())
		{
			ClickButton(button);
			ClickLabel(LabelOf(labels, button.rawText));
		}
		Assert.Equal(3, Field(k.textGame, "scoreCorrect"));
		Assert.Equal(0, k.textGameWindow.GetButtonsCount());
		Assert.Equal(3, Field(k.textGameWindow, "evaluationIndex"));
		Assert.All(labels, l => Assert.Equal(TextHiddenState.Visible, l.GetHiddenState()));
	}
}