/*
 * Turns on-screen text into spoken audio: hints, clicked 2D/3D text, control buttons and the help
 * or info page. The text is cleaned and split into chunks by FormatText. Each chunk becomes a
 * download from the speech service, wrapped in a TextToSpeechData entry and appended to
 * speechData. Update plays queued entries one at a time through the AudioSource on speakerObject,
 * clearing each entry's download when it finishes so the next can start. speechType records which
 * source made the latest request, so StopAudio(type) only interrupts speech of that kind.
 */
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

/// <summary>
/// One queued chunk of speech. Update treats an entry whose download is null as already finished
/// and skips it.
/// </summary>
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

	/// <summary>
	/// caf starts false on a new instance, so the defaults are always assigned first and then
	/// overwritten by the arguments.
	/// </summary>
	public TextToSpeechData(string _chunk, DownloadStruct _speech)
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
	/// <summary>
	/// When set, GetSpeech logs each request, and StopAudio keeps the queue but marks entries
	/// finished instead of discarding them.
	/// </summary>
	public bool testMode;

	/// <summary>
	/// Playback queue in request order. GetSpeech appends to it, and StopAudio empties it outside
	/// test mode.
	/// </summary>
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

	/// <summary>
	/// Builds the speaker only once, parents it through the scene's kTemporary, and enables it
	/// according to kGlobals.textToSpeech.
	/// </summary>
	public override void Create()
	{
		if (!(bool)speakerObject)
		{
			kTemporary temporary = (kTemporary)UnityEngine.Object.FindObjectOfType(typeof(kTemporary));
			speakerObject = new GameObject("TTS Audio (TextToSpeech)", new System.Type[1] { typeof(AudioSource) });
			temporary.Attach(speakerObject);
			speakerObject.SetActive(kGlobals.textToSpeech);
		}
	}

	/// <summary>
	/// Returns null if the speaker object could not be created.
	/// </summary>
	public override AudioSource GetSpeaker()
	{
		Create();
		return (!(bool)speakerObject) ? null : speakerObject.GetComponent<AudioSource>();
	}

	public override string GetSpeechType()
	{
		return speechType;
	}

	/// <summary>
	/// The struct only selects the language; the spoken text comes from k.textHint's current hint.
	/// </summary>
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
			GetSpeech(k.textHint.GetHint().rawText, kData.secondaryLanguage.id);
		}
		else
		{
			GetSpeech(k.textHint.GetHint().rawText);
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
		// Speaks only for a click on the text region of visible text, and only while the game text
		// window is closed.
		if (region == TextRegion.Text && text2D.GetHiddenState() == TextHiddenState.Visible && !k.textGameWindow.enabled)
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
		if (region == TextRegion.Text && text3D.GetHiddenState() == TextHiddenState.Visible && !k.textGameWindow.enabled)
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
		kPage page = (kPage)obj;
		string id = page.GetId();
		// The help page always speaks its content. The info page stays silent while any
		// ExternalAudio of type Audio is playing. All other pages are ignored.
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
			int audioIndex = 0;
			ExternalAudio[] externalAudios = UnityEngine.Object.FindObjectsOfType<ExternalAudio>();
			for (int i = externalAudios.Length; audioIndex < i; audioIndex++)
			{
				if (externalAudios[audioIndex].type == ExternalAudioType.Audio && externalAudios[audioIndex].gameObject.GetComponent<AudioSource>().isPlaying)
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

	/// <summary>
	/// Empty or whitespace-only text does nothing. Apart from test-mode logging, nothing is queued
	/// while kGlobals.textToSpeech is off.
	/// </summary>
	public virtual void GetSpeech(string text, string lang)
	{
		int chunkIndex = default(int);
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
			// Existing speech is kept only when the current entry is a control-button reading and
			// the new request is not one. In that case the new chunks queue behind the button
			// speech.
			if (currentSpeechData == null || currentSpeechData.speechType != "ControlButton" || speechType == "ControlButton")
			{
				StopAudio();
			}
			string[] chunks = FormatText(text);
			chunkIndex = 0;
			while (chunkIndex < chunks.Length)
			{
				if (string.IsNullOrEmpty(chunks[chunkIndex]) || !(chunks[chunkIndex].Trim() != string.Empty))
				{
					chunkIndex++;
					continue;
				}
				// Builds base/lang/chunkCount/chunkIndex/chunkLength/base64(chunk). For example,
				// the second of three chunks, 12 characters long, gives .../lang/3/1/12/<base64>.
				string url = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RENDER_TTS_URL, "/"), FormatLanguage(lang)), "/"), chunks.Length), "/"), chunkIndex), "/"), chunks[chunkIndex].Length), "/"), kConverter.EncodeBase64(chunks[chunkIndex]));
				TextToSpeechData textToSpeechData = new TextToSpeechData(chunks[chunkIndex], k.downloadManager.CreateDownload(url), speechType);
				// The nested checks below re-test the first two conditions. cropEndSilence
				// therefore ends up true exactly when the chunk lacks a closing mark or ends in a
				// number, and sentence-ending chunks keep their trailing pause.
				bool cropSilence = !WordEndsWithMark(chunks[chunkIndex]);
				if (!cropSilence)
				{
					cropSilence = IsLastWordNumber(chunks[chunkIndex]);
				}
				if (!cropSilence)
				{
					cropSilence = chunkIndex < chunks.Length - 1;
					if (cropSilence)
					{
						cropSilence = IsWordNegativeNumber(chunks[chunkIndex + 1]);
					}
					if (cropSilence)
					{
						cropSilence = !WordEndsWithMark(chunks[chunkIndex]);
						if (!cropSilence)
						{
							cropSilence = IsLastWordNumber(chunks[chunkIndex]);
						}
					}
				}
				textToSpeechData.cropEndSilence = cropSilence;
				speechData = (TextToSpeechData[])RuntimeServices.AddArrays(typeof(TextToSpeechData), speechData, new TextToSpeechData[1] { textToSpeechData });
				chunkIndex++;
			}
			// Runs over the whole queue, including older entries. A chunk followed by one of a
			// different speechType keeps its trailing silence.
			for (chunkIndex = 0; chunkIndex < speechData.Length - 1; chunkIndex++)
			{
				if (speechData[chunkIndex].speechType != speechData[chunkIndex + 1].speechType)
				{
					speechData[chunkIndex].cropEndSilence = false;
				}
			}
		}
	}

	/// <summary>
	/// In test mode, entries stay in the array but have no download, so Update passes over them.
	/// </summary>
	public override void StopAudio()
	{
		if ((bool)speakerObject.GetComponent<AudioSource>().clip && speakerObject.GetComponent<AudioSource>().isPlaying)
		{
			speakerObject.GetComponent<AudioSource>().Stop();
		}
		if (testMode)
		{
			int entryIndex = 0;
			TextToSpeechData[] entries = speechData;
			for (int i = entries.Length; entryIndex < i; entryIndex++)
			{
				entries[entryIndex].SetDownload(null);
				entries[entryIndex].isPlaying = false;
			}
		}
		else
		{
			speechData = new TextToSpeechData[0];
		}
	}

	/// <summary>
	/// Lets hiding a hint or page stop only speech that came from that source, leaving other speech
	/// playing.
	/// </summary>
	public override void StopAudio(string _type)
	{
		if (kUtils.StringsEqual(speechType, _type))
		{
			StopAudio();
			speechType = string.Empty;
		}
	}

	public override void Update()
	{
		int entryIndex = default(int);
		bool isFirstPending = true;
		// Only the first entry with a live download is handled each frame; isFirstPending becomes false
		// after it, so later entries wait until this one's download is cleared.
		for (entryIndex = 0; entryIndex < speechData.Length; entryIndex++)
		{
			if (speechData[entryIndex] == null || speechData[entryIndex].GetDownload() == null)
			{
				continue;
			}
			if (speechData[entryIndex].GetDownload().isDone)
			{
				if (!speechData[entryIndex].isPlaying && isFirstPending)
				{
					// The downloaded data is decoded as Ogg Vorbis.
					speakerObject.GetComponent<AudioSource>().clip = speechData[entryIndex].GetDownload().GetAudioClip(false, false, AudioType.OGGVORBIS);
					speakerObject.GetComponent<AudioSource>().Play();
					speechData[entryIndex].isPlaying = true;
					if ((bool)speakerObject.GetComponent<AudioSource>().clip && speakerObject.GetComponent<AudioSource>().clip.samples > 0)
					{
						// The buffer holds samples times channels values. Scanning backwards finds
						// the last positive value, and its index divided by frequency gives
						// endTime. For a mono clip, index 88200 at 44100 Hz yields 2.0 seconds.
						float[] samples = new float[speakerObject.GetComponent<AudioSource>().clip.samples * speakerObject.GetComponent<AudioSource>().clip.channels];
						speakerObject.GetComponent<AudioSource>().clip.GetData(samples, 0);
						int sampleIndex = default(int);
						for (sampleIndex = samples.Length - 1; sampleIndex >= 0; sampleIndex--)
						{
							// Zero and negative samples both count as silence in this scan.
							if (!(samples[sampleIndex] <= 0f))
							{
								speechData[entryIndex].endTime = (float)sampleIndex / (float)speakerObject.GetComponent<AudioSource>().clip.frequency;
								break;
							}
						}
					}
				}
				// An entry is finished when the source stops, or, for cropped entries, as soon as
				// playback time passes endTime.
				bool finished = !speakerObject.GetComponent<AudioSource>().isPlaying;
				if (speechData[entryIndex].cropEndSilence && !(speakerObject.GetComponent<AudioSource>().time <= speechData[entryIndex].endTime))
				{
					finished = true;
				}
				if (speechData[entryIndex].isPlaying && finished && isFirstPending)
				{
					speechData[entryIndex].SetDownload(null);
					speechData[entryIndex].isPlaying = false;
				}
			}
			// Cleared after any entry that still has a download, even one not yet loaded, so later
			// entries wait.
			isFirstPending = false;
		}
	}

	public override string FormatLanguage(string lang)
	{
		return LanguageData.GetAlternateLanguageId(lang);
	}

	/// <summary>
	/// Decodes the HTML substitutes, strips b/i/u tags, and turns underscores and newlines into
	/// spaces. It then splits on spaces and rebuilds chunks with a trailing space after each word.
	/// A chunk closes before a word that pushes it past 100 characters or that is a negative
	/// number. It also closes after a word ending in ". ", "? ", "! " or "; ", except that "." is
	/// ignored after a number. For example, "Hi there. Go" gives "Hi there. " and "Go ".
	/// </summary>
	public override string[] FormatText(string text)
	{
		int index = default(int);
		for (index = 0; index < kConstants.HTML_CHARS.Length; index++)
		{
			text = text.Replace(kConstants.HTML_SUBS[index], kConstants.HTML_CHARS[index]);
		}
		text = text.Replace("/<b>", string.Empty).Replace("<b>/", string.Empty).Replace("<b>", string.Empty).Replace("</b>", string.Empty)
			.Replace("<i>", string.Empty)
			.Replace("</i>", string.Empty)
			.Replace("<u>", string.Empty)
			.Replace("</u>", string.Empty)
			.Replace("_", " ");
		text = text.Replace("\n", " ");
		// Consecutive spaces produce empty words. These add a single space, and the resulting
		// blank chunks are skipped by GetSpeech.
		string[] words = text.Split(" "[0]);
		string[] chunks = new string[0];
		string chunk = string.Empty;
		for (index = 0; index < words.Length; index++)
		{
			words[index] = RuntimeServices.op_Addition(words[index], " ");
		}
		string previousChunk = default(string);
		int wordIndex = 0;
		for (int wordCount = words.Length; wordIndex < wordCount; wordIndex++)
		{
			previousChunk = chunk;
			chunk = RuntimeServices.op_Addition(chunk, words[wordIndex]);
			if (chunk.Length > 100 || IsWordNegativeNumber(words[wordIndex]))
			{
				// previousChunk can be empty here, for instance when the first word is a negative
				// number. That empty chunk is skipped later.
				chunks = (string[])RuntimeServices.AddArrays(typeof(string), chunks, new string[1] { previousChunk });
				chunk = words[wordIndex];
			}
			else if (WordEndsWithMark(chunk, ". ") && !IsWordNumber(words[wordIndex]))
			{
				chunks = (string[])RuntimeServices.AddArrays(typeof(string), chunks, new string[1] { RuntimeServices.op_Addition(previousChunk, words[wordIndex]) });
				chunk = string.Empty;
			}
			else if (WordEndsWithMark(chunk, "? "))
			{
				chunks = (string[])RuntimeServices.AddArrays(typeof(string), chunks, new string[1] { RuntimeServices.op_Addition(previousChunk, words[wordIndex]) });
				chunk = string.Empty;
			}
			else if (WordEndsWithMark(chunk, "! "))
			{
				chunks = (string[])RuntimeServices.AddArrays(typeof(string), chunks, new string[1] { RuntimeServices.op_Addition(previousChunk, words[wordIndex]) });
				chunk = string.Empty;
			}
			else if (WordEndsWithMark(chunk, "; "))
			{
				chunks = (string[])RuntimeServices.AddArrays(typeof(string), chunks, new string[1] { RuntimeServices.op_Addition(previousChunk, words[wordIndex]) });
				chunk = string.Empty;
			}
		}
		// The remainder is always appended, even when empty.
		return (string[])RuntimeServices.AddArrays(typeof(string), chunks, new string[1] { chunk });
	}

	/// <summary>
	/// True for any of the four sentence marks, each including the trailing space that FormatText
	/// gives every word.
	/// </summary>
	public override bool WordEndsWithMark(string word)
	{
		string[] marks = new string[4] { ". ", "? ", "! ", "; " };
		int markIndex = default(int);
		for (markIndex = 0; markIndex < marks.Length; markIndex++)
		{
			if (WordEndsWithMark(word, marks[markIndex]))
			{
				return true;
			}
		}
		return false;
	}

	public override bool WordEndsWithMark(string word, string mark)
	{
		// Strings shorter than the mark return false instead of failing in Substring.
		bool endsWithMark = word.Length >= mark.Length;
		if (endsWithMark)
		{
			endsWithMark = word.Substring(word.Length - mark.Length) == mark;
		}
		return endsWithMark;
	}

	/// <summary>
	/// Takes the last space-separated word of the trimmed text and tests it with IsWordNumber.
	/// </summary>
	public override bool IsLastWordNumber(string text)
	{
		int markIndex = default(int);
		string[] marks = new string[1] { ". " };
		string[] words = text.Trim().Split(" "[0]);
		string lastWord = words[words.Length - 1];
		for (markIndex = 0; markIndex < marks.Length; markIndex++)
		{
			lastWord = lastWord.Replace(marks[markIndex], string.Empty);
		}
		return IsWordNumber(lastWord);
	}

	public override bool IsWordNumber(string word)
	{
		word = word.Trim();
		float result = default(float);
		// float.TryParse uses the current culture's number format.
		return float.TryParse(word, out result);
	}

	/// <summary>
	/// True when the trimmed word starts with "-" and its second character parses as a number. "-5
	/// " is true, while "-x" and "- " (trimmed to "-") are false.
	/// </summary>
	public override bool IsWordNegativeNumber(string word)
	{
		bool result;
		if (word.Length > 1)
		{
			word = word.Trim();
			float digit = default(float);
			result = word.Length > 1 && kUtils.StringsEqual(word.Substring(0, 1), "-") && float.TryParse(word.Substring(1, 1), out digit);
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

	/// <summary>
	/// A language change drops all queued speech.
	/// </summary>
	public override void OnLanguageChanged(object[] @params)
	{
		StopAudio();
	}

	/// <summary>
	/// Returns the newest entry that is playing, otherwise the last queued entry, or null when the
	/// queue is empty.
	/// </summary>
	public override TextToSpeechData GetCurrentSpeechData()
	{
		int index = default(int);
		for (index = speechData.Length - 1; index >= 0; index--)
		{
			if (speechData[index].isPlaying)
			{
				return speechData[index];
			}
		}
		return (speechData.Length <= 0) ? null : speechData[speechData.Length - 1];
	}

	public override void Main()
	{
	}
}
