using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The in-scene texts: labels, hints, text-to-speech and the label quiz.</summary>
[Collection("Engine")]
public class TextTests
{
	/// <summary>A speech server on this machine: answers every request with a short WAV and notes the paths.</summary>
	private sealed class SpeechServer : IDisposable
	{
		private readonly HttpListener listener = new HttpListener();
		public readonly List<string> Paths = new List<string>();
		public readonly string Url;

		public SpeechServer()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port + "/text2speech/convert";
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		private void Serve()
		{
			try
			{
				while (listener.IsListening)
				{
					HttpListenerContext c = listener.GetContext();
					lock (Paths)
					{
						Paths.Add(c.Request.Url.AbsolutePath);
					}
					byte[] wav = Wav(800, 200);
					c.Response.ContentLength64 = wav.Length;
					c.Response.OutputStream.Write(wav, 0, wav.Length);
					c.Response.Close();
				}
			}
			catch (Exception)
			{
			}
		}

		public void Dispose()
		{
			listener.Close();
		}
	}

	/// <summary>A mono 8 kHz 16-bit WAV: sound samples, then silence.</summary>
	internal static byte[] Wav(int sound, int silence)
	{
		MemoryStream m = new MemoryStream();
		BinaryWriter w = new BinaryWriter(m);
		int data = (sound + silence) * 2;
		w.Write("RIFF".ToCharArray()); w.Write(36 + data); w.Write("WAVE".ToCharArray());
		w.Write("fmt ".ToCharArray()); w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
		w.Write("data".ToCharArray()); w.Write(data);
		for (int i = 0; i < sound + silence; i++)
		{
			w.Write((short)(i < sound ? 16000 : 0));
		}
		return m.ToArray();
	}

	/// <summary>The start: the host and the Main Service, run for a few frames.</summary>
	internal static void Start()
	{
		EngineLoop.Reset();
		Player.Program.Start();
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

	[Fact]
	public void ControlButtonTextIsSpokenChunkByChunkFromTheLocalSpeechServer()
	{
		using (SpeechServer server = new SpeechServer())
		{
			Start();
			// The popup's text-to-speech toggle.
			k.control.SetTextToSpeech(true);
			kData.language.id = "en";
			kTextToSpeech tts = k.textToSpeech;
			// The speech server's address is a setting of the component: here, this machine.
			typeof(kTextToSpeech).GetField("RENDER_TTS_URL", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(tts, server.Url);

			ControlButtonStruct button = new ControlButtonStruct();
			button.rawText = "The heart pumps blood. It has 4 chambers";
			tts.OnControlButtonClick(new object[] { button });

			// One request per chunk: language, chunk count, index, length and the chunk in Base64.
			Assert.Equal(2, tts.speechData.Length);
			Assert.Equal("The heart pumps blood. ", tts.speechData[0].chunk);
			Assert.False(tts.speechData[0].cropEndSilence);
			Assert.True(tts.speechData[1].cropEndSilence);
			AudioSource speaker = tts.GetSpeaker();
			for (int i = 0; i < 200 && !tts.speechData[0].isPlaying; i++)
			{
				Thread.Sleep(5);
				EngineLoop.RunFrame();
			}
			Assert.True(tts.speechData[0].isPlaying);
			Assert.True(speaker.isPlaying);
			Assert.Equal(0.1f, tts.speechData[0].endTime, 3);
			lock (server.Paths)
			{
				Assert.Contains("/text2speech/convert/en/2/0/23/" + kConverter.EncodeBase64("The heart pumps blood. "), server.Paths);
			}
			Assert.False(tts.speechData[1].isPlaying);

			// The first chunk plays to its end, then the second starts.
			for (int i = 0; i < 400 && !tts.speechData[1].isPlaying; i++)
			{
				Thread.Sleep(1);
				EngineLoop.RunFrame();
			}
			Assert.True(tts.speechData[1].isPlaying);
			Assert.Null(tts.speechData[0].GetDownload());

			// Speech is off: nothing is asked for.
			k.control.SetTextToSpeech(false);
			tts.StopAudio();
			tts.OnControlButtonClick(new object[] { button });
			Assert.Empty(tts.speechData);
			Assert.False(speaker.gameObject.activeSelf);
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

	private static TextGameButton[] Buttons()
	{
		return (TextGameButton[])typeof(kTextGameWindow).GetField("buttons", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(k.textGameWindow);
	}

	/// <summary>A click on an answer button of the quiz window: the window selects it and has it checked.</summary>
	private static void ClickButton(TextGameButton button)
	{
		k.textGameWindow.SelectButton(button);
		k.textGame.DoCheckButtonWithItem();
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