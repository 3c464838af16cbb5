#pragma warning disable 0109
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using LitJson;
using NVorbis;
using BralaVel;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class TextToSpeechData
{
	public string chunk;

	public WWW speech;

	public string speechType;

	public bool isPlaying;

	public bool cropEndSilence;

	public float endTime;

	private DownloadStruct speechDownload;

	private bool caf;

	public TextToSpeechData(string _chunk, DownloadStruct _speech)
	{
		// caf is false on every new instance, so these defaults are always applied before the
		// arguments overwrite them.
		if (!caf)
		{
			chunk = string.Empty;
			speech = new WWW(string.Empty);
			speechType = string.Empty;
			caf = true;
		}
		chunk = _chunk;
		speechDownload = _speech;
	}

	public TextToSpeechData(string _chunk, DownloadStruct _speech, string _speechType)
	{
		if (!caf)
		{
			chunk = string.Empty;
			speech = new WWW(string.Empty);
			speechType = string.Empty;
			caf = true;
		}
		chunk = _chunk;
		speechDownload = _speech;
		speechType = _speechType;
	}

	public virtual DownloadStruct GetDownload()
	{
		return speechDownload;
	}

	public virtual void SetDownload(DownloadStruct _download)
	{
		speechDownload = _download;
	}
}

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/TextToSpeech")]
public class kTextToSpeech : kAsset
{
	public bool testMode;

	public TextToSpeechData[] speechData;

	private string RENDER_TTS_URL;

	private string RENDER_CACHE_URL;

	private GameObject speakerObject;

	private string speechType;

	public kTextToSpeech()
	{
		speechData = new TextToSpeechData[0];
		RENDER_TTS_URL = "http://tts.service.example/api/convert";
		RENDER_CACHE_URL = "http://tts.service.example/api/cache";
		speechType = string.Empty;
	}

	public override void Awake()
	{
		testMode = false;
		Create();
	}

	public override void Create()
	{
		// The speaker is created once and attached to the kTemporary object; it is active only
		// while kGlobals.textToSpeech is set.
		if (!(bool)speakerObject)
		{
			kTemporary kTemporary = (kTemporary)UnityEngine.Object.FindObjectOfType(typeof(kTemporary));
			speakerObject = new GameObject("TTS Audio (TextToSpeech)", new System.Type[1] { typeof(AudioSource) });
			kTemporary.Attach(speakerObject);
			speakerObject.SetActive(kGlobals.textToSpeech);
		}
	}

	public override AudioSource GetSpeaker()
	{
		Create();
		return (!(bool)speakerObject) ? null : speakerObject.GetComponent<AudioSource>();
	}

	public override string GetSpeechType()
	{
		return speechType;
	}

	public override void OnHintShow(object[] @params)
	{
		object obj = @params[0];
		if (!(obj is HintStruct))
		{
			obj = RuntimeServices.Coerce(obj, typeof(HintStruct));
		}
		HintStruct hintStruct = (HintStruct)obj;
		speechType = "Hint";
		if (hintStruct.languageMode == TextLanguageMode.Secondary)
		{
			GetSpeech(((kHint)k.textHint).GetHint().rawText, kData.secondaryLanguage.id);
		}
		else
		{
			GetSpeech(((kHint)k.textHint).GetHint().rawText);
		}
	}

	public override void OnHintHide(object[] @params)
	{
		StopAudio("Hint");
	}

	public override void OnText2DClick(object[] @params)
	{
		object obj = @params[0];
		if (!(obj is kText2D))
		{
			obj = RuntimeServices.Coerce(obj, typeof(kText2D));
		}
		kText2D text2D = (kText2D)obj;
		TextRegion region = (TextRegion)@params[1];
		if (region == TextRegion.Text && text2D.GetHiddenState() == TextHiddenState.Visible && !((Behaviour)k.textGameWindow).enabled)
		{
			speechType = "Text2D";
			if (text2D.GetLanguageMode() == TextLanguageMode.Secondary)
			{
				GetSpeech(text2D.GetRawText(), kData.secondaryLanguage.id);
			}
			else
			{
				GetSpeech(text2D.GetRawText());
			}
		}
	}

	public override void OnText3DClick(object[] @params)
	{
		object obj = @params[0];
		if (!(obj is kText3D))
		{
			obj = RuntimeServices.Coerce(obj, typeof(kText3D));
		}
		kText3D text3D = (kText3D)obj;
		TextRegion region = (TextRegion)@params[1];
		if (region == TextRegion.Text && text3D.GetHiddenState() == TextHiddenState.Visible && !((Behaviour)k.textGameWindow).enabled)
		{
			speechType = "Text3D";
			if (text3D.GetLanguageMode() == TextLanguageMode.Secondary)
			{
				GetSpeech(text3D.GetRawText(), kData.secondaryLanguage.id);
			}
			else
			{
				GetSpeech(text3D.GetRawText());
			}
		}
	}

	public override void OnControlButtonClick(object[] @params)
	{
		object obj = @params[0];
		if (!(obj is ControlButtonStruct))
		{
			obj = RuntimeServices.Coerce(obj, typeof(ControlButtonStruct));
		}
		ControlButtonStruct controlButtonStruct = (ControlButtonStruct)obj;
		speechType = "ControlButton";
		GetSpeech(controlButtonStruct.rawText);
	}

	public override void OnPageHide(object[] @params)
	{
		StopAudio("InfoPage");
		StopAudio("HelpPage");
	}

	public override void OnPageShow(object[] @params)
	{
		object obj = @params[0];
		if (!(obj is kPage))
		{
			obj = RuntimeServices.Coerce(obj, typeof(kPage));
		}
		kPage kPage = (kPage)obj;
		string id = kPage.GetId();
		if (id == kConstants.PAGE_ID_HELP)
		{
			GetSpeechByType(k.helpPage.GetContentRawTexts(), "HelpPage");
		}
		else
		{
			if (id != kConstants.PAGE_ID_INFO)
			{
				return;
			}
			int num = 0;
			ExternalAudio[] array = UnityEngine.Object.FindObjectsOfType<ExternalAudio>();
			// Info-page speech is skipped while any ExternalAudio of type Audio is playing.
			for (int i = array.Length; num < i; num++)
			{
				if (array[num].type == ExternalAudioType.Audio && array[num].gameObject.GetComponent<AudioSource>().isPlaying)
				{
					return;
				}
			}
			GetSpeechByType(k.infoPage.GetInfo(), "InfoPage");
		}
	}

	public override void GetSpeechByType(string _text, string _type)
	{
		speechType = _type;
		GetSpeech(_text);
	}

	public virtual void GetSpeech(string text)
	{
		GetSpeech(text, kData.language.id);
	}

	public virtual void GetSpeech(string text, string lang)
	{
		int num = default(int);
		// Null or blank text is ignored. The test-mode log runs before the kGlobals.textToSpeech
		// check, so it logs even when speech is off.
		if (text != null && !(text.Trim() == string.Empty))
		{
			if (testMode)
			{
				BralaVel.Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, " ["), lang), "]"), (!(speechType != string.Empty)) ? string.Empty : RuntimeServices.op_Addition(" - ", speechType)));
			}
			if (!kGlobals.textToSpeech)
			{
				return;
			}
			TextToSpeechData currentSpeechData = GetCurrentSpeechData();
			// A control-button utterance is not cut off by other speech types, but a new
			// control-button request always replaces whatever is queued.
			if (currentSpeechData == null || currentSpeechData.speechType != "ControlButton" || speechType == "ControlButton")
			{
				StopAudio();
			}
			string[] array = FormatText(text);
			num = 0;
			while (num < array.Length)
			{
				if (string.IsNullOrEmpty(array[num]) || !(array[num].Trim() != string.Empty))
				{
					num++;
					continue;
				}
				// Each request URL carries the language, the total chunk count, this chunk's
				// index, its length and the Base64 chunk, separated by slashes.
				string url = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RENDER_TTS_URL, "/"), FormatLanguage(lang)), "/"), array.Length), "/"), num), "/"), array[num].Length), "/"), kConverter.EncodeBase64(array[num]));
				TextToSpeechData textToSpeechData = new TextToSpeechData(array[num], k.downloadManager.CreateDownload(url), speechType);
				TextToSpeechData textToSpeechData2 = textToSpeechData;
				// Trailing silence is trimmed when the chunk has no sentence mark at its end, or
				// when its last word is a number.
				bool flag3 = !WordEndsWithMark(array[num]);
				if (!flag3)
				{
					flag3 = IsLastWordNumber(array[num]);
				}
				if (!flag3)
				{
					// Otherwise it is trimmed only if the next chunk starts with a negative number
					// and this chunk has no end mark or ends in a number.
					flag3 = num < array.Length - 1;
					if (flag3)
					{
						flag3 = IsWordNegativeNumber(array[num + 1]);
					}
					if (flag3)
					{
						flag3 = !WordEndsWithMark(array[num]);
						if (!flag3)
						{
							flag3 = IsLastWordNumber(array[num]);
						}
					}
				}
				textToSpeechData2.cropEndSilence = flag3;
				speechData = (TextToSpeechData[])RuntimeServices.AddArrays(typeof(TextToSpeechData), speechData, new TextToSpeechData[1] { textToSpeechData });
				num++;
			}
			// A chunk never trims its trailing silence right before a chunk of a different speech
			// type, so there is always a pause when the source changes.
			for (num = 0; num < speechData.Length - 1; num++)
			{
				if (speechData[num].speechType != speechData[num + 1].speechType)
				{
					speechData[num].cropEndSilence = false;
				}
			}
		}
	}

	public override void StopAudio()
	{
		if ((bool)speakerObject.GetComponent<AudioSource>().clip && speakerObject.GetComponent<AudioSource>().isPlaying)
		{
			speakerObject.GetComponent<AudioSource>().Stop();
		}
		// In test mode the entries stay in the list and only their downloads and play flags are
		// cleared; otherwise the queue is emptied.
		if (testMode)
		{
			int num = 0;
			TextToSpeechData[] array = speechData;
			for (int i = array.Length; num < i; num++)
			{
				array[num].SetDownload(null);
				array[num].isPlaying = false;
			}
		}
		else
		{
			speechData = new TextToSpeechData[0];
		}
	}

	public override void StopAudio(string _type)
	{
		// Stops only when the current speech type matches, so hiding one source does not cut off
		// another.
		if (kUtils.StringsEqual(speechType, _type))
		{
			StopAudio();
			speechType = string.Empty;
		}
	}

	public override void Update()
	{
		int num = default(int);
		bool flag = true;
		// Only the first entry with a live download is handled each frame; flag becomes false
		// after it, so later entries wait until this one's download is cleared.
		for (num = 0; num < speechData.Length; num++)
		{
			if (speechData[num] == null || speechData[num].GetDownload() == null)
			{
				continue;
			}
			if (speechData[num].GetDownload().isDone)
			{
				// The clip is started once, when its download finishes; isPlaying keeps it from
				// being restarted on later frames.
				if (!speechData[num].isPlaying && flag)
				{
					speakerObject.GetComponent<AudioSource>().clip = speechData[num].GetDownload().GetAudioClip(false, false, AudioType.OGGVORBIS);
					speakerObject.GetComponent<AudioSource>().Play();
					speechData[num].isPlaying = true;
					if ((bool)speakerObject.GetComponent<AudioSource>().clip && speakerObject.GetComponent<AudioSource>().clip.samples > 0)
					{
						float[] array = new float[speakerObject.GetComponent<AudioSource>().clip.samples * speakerObject.GetComponent<AudioSource>().clip.channels];
						speakerObject.GetComponent<AudioSource>().clip.GetData(array, 0);
						int num2 = default(int);
						// Scans backward for the last sample above zero and stores its time in
						// seconds. For example, index 44100 at 22050 Hz gives an endTime of 2.
						for (num2 = array.Length - 1; num2 >= 0; num2--)
						{
							if (!(array[num2] <= 0f))
							{
								speechData[num].endTime = (float)num2 / (float)speakerObject.GetComponent<AudioSource>().clip.frequency;
								break;
							}
						}
					}
				}
				bool flag2 = !speakerObject.GetComponent<AudioSource>().isPlaying;
				// With cropEndSilence, the chunk counts as finished once playback passes endTime,
				// even while the source keeps playing silence.
				if (speechData[num].cropEndSilence && !(speakerObject.GetComponent<AudioSource>().time <= speechData[num].endTime))
				{
					flag2 = true;
				}
				if (speechData[num].isPlaying && flag2 && flag)
				{
					// Clearing the download marks the chunk as finished, so the next frame moves
					// on to the following chunk.
					speechData[num].SetDownload(null);
					speechData[num].isPlaying = false;
				}
			}
			flag = false;
		}
	}

	public override string FormatLanguage(string lang)
	{
		return LanguageData.GetAlternateLanguageId(lang);
	}

	public override string[] FormatText(string text)
	{
		int num = default(int);
		for (num = 0; num < kConstants.HTML_CHARS.Length; num++)
		{
			text = text.Replace(kConstants.HTML_SUBS[num], kConstants.HTML_CHARS[num]);
		}
		// Bold, italic and underline tags are removed, and underscores become spaces.
		text = text.Replace("/<b>", string.Empty).Replace("<b>/", string.Empty).Replace("<b>", string.Empty).Replace("</b>", string.Empty)
			.Replace("<i>", string.Empty)
			.Replace("</i>", string.Empty)
			.Replace("<u>", string.Empty)
			.Replace("</u>", string.Empty)
			.Replace("_", " ");
		text = text.Replace("\n", " ");
		string[] words = text.Split(" "[0]);
		string[] array = new string[0];
		string text2 = string.Empty;
		for (num = 0; num < words.Length; num++)
		{
			// Each word gets a trailing space again, so marks can be matched as ". ", "? ", "! "
			// or "; ".
			words[num] = RuntimeServices.op_Addition(words[num], " ");
		}
		string text3 = default(string);
		int num2 = 0;
		string[] array2 = words;
		for (int num3 = array2.Length; num2 < num3; num2++)
		{
			text3 = text2;
			text2 = RuntimeServices.op_Addition(text2, array2[num2]);
			// Starts a new chunk before a word that would push it past 100 characters or that
			// starts with a negative number. The current word opens the next chunk.
			if (text2.Length > 100 || IsWordNegativeNumber(array2[num2]))
			{
				array = (string[])RuntimeServices.AddArrays(typeof(string), array, new string[1] { text3 });
				text2 = array2[num2];
			}
			else if (WordEndsWithMark(text2, ". ") && !IsWordNumber(array2[num2]))
			{
				array = (string[])RuntimeServices.AddArrays(typeof(string), array, new string[1] { RuntimeServices.op_Addition(text3, array2[num2]) });
				text2 = string.Empty;
			}
			else if (WordEndsWithMark(text2, "? "))
			{
				array = (string[])RuntimeServices.AddArrays(typeof(string), array, new string[1] { RuntimeServices.op_Addition(text3, array2[num2]) });
				text2 = string.Empty;
			}
			else if (WordEndsWithMark(text2, "! "))
			{
				array = (string[])RuntimeServices.AddArrays(typeof(string), array, new string[1] { RuntimeServices.op_Addition(text3, array2[num2]) });
				text2 = string.Empty;
			}
			else if (WordEndsWithMark(text2, "; "))
			{
				array = (string[])RuntimeServices.AddArrays(typeof(string), array, new string[1] { RuntimeServices.op_Addition(text3, array2[num2]) });
				text2 = string.Empty;
			}
		}
		// The remainder is always appended, even if it is empty; GetSpeech skips blank chunks.
		return (string[])RuntimeServices.AddArrays(typeof(string), array, new string[1] { text2 });
	}

	public override bool WordEndsWithMark(string word)
	{
		string[] array = new string[4] { ". ", "? ", "! ", "; " };
		int num = default(int);
		for (num = 0; num < array.Length; num++)
		{
			if (WordEndsWithMark(word, array[num]))
			{
				return true;
			}
		}
		return false;
	}

	public override bool WordEndsWithMark(string word, string mark)
	{
		// A word shorter than the mark never matches.
		bool flag = word.Length >= mark.Length;
		if (flag)
		{
			flag = word.Substring(word.Length - mark.Length) == mark;
		}
		return flag;
	}

	public override bool IsLastWordNumber(string text)
	{
		int num = default(int);
		string[] array = new string[1] { ". " };
		// Only the last space-separated word is tested, after any ". " has been removed.
		string[] array2 = text.Trim().Split(" "[0]);
		string text2 = array2[array2.Length - 1];
		for (num = 0; num < array.Length; num++)
		{
			text2 = text2.Replace(array[num], string.Empty);
		}
		return IsWordNumber(text2);
	}

	public override bool IsWordNumber(string word)
	{
		word = word.Trim();
		float result = default(float);
		return float.TryParse(word, out result);
	}

	public override bool IsWordNegativeNumber(string word)
	{
		bool result;
		if (word.Length > 1)
		{
			word = word.Trim();
			float result2 = default(float);
			// Only the first character after the minus sign is checked, so "-5x" counts as a
			// negative number while "-" and "-a" do not.
			bool flag = word.Length > 1 && kUtils.StringsEqual(word.Substring(0, 1), "-") && float.TryParse(word.Substring(1, 1), out result2);
			result = flag;
		}
		else
		{
			result = false;
		}
		return result;
	}

	public override void OnPopupMenuItemTextToSpeechClick(object[] @params)
	{
		StopAudio();
	}

	public override void OnLanguageChanged(object[] @params)
	{
		StopAudio();
	}

	public override TextToSpeechData GetCurrentSpeechData()
	{
		int num = default(int);
		// Returns the newest playing entry; if none is playing, the last queued one; if the queue
		// is empty, null.
		for (num = speechData.Length - 1; num >= 0; num--)
		{
			if (speechData[num].isPlaying)
			{
				return speechData[num];
			}
		}
		return (speechData.Length <= 0) ? null : speechData[speechData.Length - 1];
	}

	public override void Main()
	{
	}
}
