/*
 * Captures images of the running scene and sends them, optionally with exercise state as JSON
 * text, through k.telriLiaJsonInspector and k.service.SendMsgToTelriLia. OnScreenshotModeEnabled
 * sets the drop type and, for quizzes, copies question data from the WindowQuiz objects gathered
 * in Awake, so it must run before a capture for that type to apply. DoScreenShot reads the whole
 * screen, switching to full screen for the capture when needed. DoExerciseShot renders the current
 * camera offscreen at a fixed size and, for non-Screenshot types, first calls
 * CreateExerciseStateData to write stateData. Both hand the texture to SendPNG, which reads type
 * and stateData to choose the payload. SendBoardGameDatas builds its own JSON from hinted texts
 * and board game quiz items and sends no image.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Vector2=UnityEngine.Vector2;

/// <summary>
/// Overrides the screenshot hooks of kAsset; every send first gives the data to
/// k.telriLiaJsonInspector and then calls k.service.SendMsgToTelriLia.
/// </summary>
[System.Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Service/System/ImageDrop")]
public class kImageDrop : kAsset
{
	/// <summary>
	/// Scale factor on the default window size for exercise shots: 2 renders at twice the width and
	/// height, and 1 at the default size.
	/// </summary>
	public int supersize = 1;
	/// <summary>
	/// Set by OnScreenshotModeEnabled; it decides the capture payload, whether state data is built,
	/// and which layout CreateExerciseStateData writes.
	/// </summary>
	private ImageDropType type = ImageDropType.@Screenshot;
	/// <summary>
	/// JSON text written by CreateExerciseStateData or CreateBoardGameStateData and read by
	/// SendPNG; it keeps its last value until one of them overwrites it.
	/// </summary>
	private string stateData = string.Empty;
	/// <summary>
	/// Filled once in Awake, so quiz windows created later are not seen; entries are tested for
	/// truth before use because Unity objects may have been destroyed since.
	/// </summary>
	private WindowQuiz[] windowQuiz = new WindowQuiz[0];
	/// <summary>
	/// Copied from a quiz window in OnScreenshotModeEnabled for the Quiz type and read only by the
	/// Quiz branch of CreateExerciseStateData; quizAnswers and quizAnswersIds are indexed together.
	/// </summary>
	private string quizQuestion;
	private string quizTranslationId;
	private string[] quizAnswers;
	private string[] quizAnswersIds;
	/// <summary>
	/// Starts empty, and the Quiz branch reads element 0, so a quiz window with answers must have
	/// been copied before a Quiz shot.
	/// </summary>
	private int[] quizCorrectAnswer = new int[0];
	/// <summary>
	/// True only while DoScreenShot has put the app into full screen for the capture;
	/// IsTakingScreenshot reports it.
	/// </summary>
	private bool switchToFullScreen = false;
	
	public override void Awake ()
	{
		windowQuiz = (WindowQuiz[])UnityEngine.Object.FindObjectsOfType(typeof(WindowQuiz));
	}
	
	void Shot ()
	{
	}
	
	public override IEnumerator DoScreenShot ()
	{
		// The full-screen switch happens only when the app is not already full screen and time is
		// running (timeScale above zero), so a paused app is captured as it is.
		switchToFullScreen = !kGlobals.fullScreen && UnityEngine.Time.timeScale > 0;

		if (switchToFullScreen)
		{
			// Waits for the frame to finish before changing the display, then gives it one second
			// to settle with the menu bar hidden.
			yield return new UnityEngine.WaitForEndOfFrame();
			k.control.SetFullScreen(true);
			k.menuButtonBar.HideImmediate();
			yield return new UnityEngine.WaitForSeconds(1);
		}
		// ReadPixels copies from the current frame buffer, which holds the finished frame only
		// after end of frame.
		yield return new UnityEngine.WaitForEndOfFrame();

		// The texture matches the current screen size, and ReadPixels fills it from the lower-left
		// corner.
		UnityEngine.Texture2D sshot0 = new UnityEngine.Texture2D(UnityEngine.Screen.width, UnityEngine.Screen.height, UnityEngine.TextureFormat.ARGB32, true);
		sshot0.ReadPixels(new UnityEngine.Rect(0, 0, sshot0.width, sshot0.height), 0, 0, true);
		int x;
		int y;
		UnityEngine.Color pixel;
		// Every pixel's alpha is forced to 1 so the PNG is fully opaque whatever alpha the frame
		// buffer held; SetPixel changes only the CPU copy until Apply uploads it.
		for (x = 0; x < UnityEngine.Screen.width; x++)
		{
			for (y = 0; y < UnityEngine.Screen.height; y++)
			{
				pixel = sshot0.GetPixel (x, y);
				pixel.a = 1.0f;
				
				sshot0.SetPixel (x, y, pixel);
			}
		}
		sshot0.Apply();

		// Restores windowed mode and the menu bar after the pixels are captured, and clears the
		// flag so IsTakingScreenshot turns false.
		if (switchToFullScreen)
		{
			k.control.SetFullScreen(false);
			k.menuButtonBar.Show();
			switchToFullScreen = false;
		}

		// SendPNG encodes and sends before the texture is destroyed, and the screenshot event
		// fires last.
		SendPNG(sshot0);

		UnityEngine.Object.Destroy(sshot0);
		k.events.DoScreenshotTaken();
	}
	
	public override IEnumerator DoExerciseShot ()
	{
		// Renders the current camera into an offscreen target of fixed size (default window size
		// times supersize) with 8x antialiasing, instead of reading the screen.
		yield return new UnityEngine.WaitForEndOfFrame();
		UnityEngine.RenderTexture tempRen32 = new UnityEngine.RenderTexture (
			(int)(kConstants.DEFAULT_WINDOW_WIDTH * this.supersize),
			(int)(kConstants.DEFAULT_WINDOW_HEIGHT * this.supersize),
			24,
			UnityEngine.RenderTextureFormat.ARGB32
		);
		tempRen32.antiAliasing = 8;
		kCameraControl camCon = k.cameraManager.GetCurrentCamera();
		UnityEngine.Camera cam = (UnityEngine.Camera)camCon.gameObject.GetComponent(typeof(UnityEngine.Camera));
		UnityEngine.Texture2D sshot24 = new UnityEngine.Texture2D(
			tempRen32.width,
			tempRen32.height,
			UnityEngine.TextureFormat.RGB24,
			false
		);
		
		// Global fog is saved here and restored after rendering only when the camera's own fog
		// settings override it, so the shot uses the camera's fog without leaving it applied to
		// the scene.
		FogStruct tempFog = new FogStruct();
		tempFog.fog = UnityEngine.RenderSettings.fog;
		tempFog.fogColor = UnityEngine.RenderSettings.fogColor;
		tempFog.fogMode = UnityEngine.RenderSettings.fogMode;
		tempFog.fogDensity = UnityEngine.RenderSettings.fogDensity;
		tempFog.linearFogStart = UnityEngine.RenderSettings.fogStartDistance;
		tempFog.linearFogEnd = UnityEngine.RenderSettings.fogEndDistance;
		
		if (camCon.fogSettings.overrideRenderSettings)
		{
			UnityEngine.RenderSettings.fog = camCon.fogSettings.fog;
			UnityEngine.RenderSettings.fogColor = camCon.fogSettings.fogColor;
			UnityEngine.RenderSettings.fogMode = camCon.fogSettings.fogMode;
			UnityEngine.RenderSettings.fogDensity = camCon.fogSettings.fogDensity;
			UnityEngine.RenderSettings.fogStartDistance = camCon.fogSettings.linearFogStart;
			UnityEngine.RenderSettings.fogEndDistance = camCon.fogSettings.linearFogEnd;
		}
		
		// The camera is disabled so it renders only through the manual Render call into tempRen32;
		// ReadPixels then reads from the active render texture.
		cam.enabled = false;
		cam.targetTexture = tempRen32;
		UnityEngine.RenderTexture.active = tempRen32;
		cam.Render();
		sshot24.ReadPixels (new UnityEngine.Rect (0, 0, tempRen32.width, tempRen32.height), 0, 0);
		sshot24.Apply();
		
		// State data is built after rendering and before SendPNG, which reads stateData for every
		// non-Screenshot type.
		if (this.type != ImageDropType.@Screenshot)
		{
			CreateExerciseStateData();
		}
		
		SendPNG(sshot24);
		
		// Returns the camera to normal on-screen rendering; ResetAspect lets it follow the screen
		// aspect again after rendering to a differently sized target.
		cam.enabled = true;
		cam.targetTexture = null;
		UnityEngine.RenderTexture.active = null;
		cam.ResetAspect();
		
		UnityEngine.Object.Destroy(tempRen32);
		UnityEngine.Object.Destroy(sshot24);

		if (camCon.fogSettings.overrideRenderSettings)
		{
			UnityEngine.RenderSettings.fog = tempFog.fog;
			UnityEngine.RenderSettings.fogColor = tempFog.fogColor;
			UnityEngine.RenderSettings.fogMode = tempFog.fogMode;
			UnityEngine.RenderSettings.fogDensity = tempFog.fogDensity;
			UnityEngine.RenderSettings.fogStartDistance = tempFog.linearFogStart;
			UnityEngine.RenderSettings.fogEndDistance = tempFog.linearFogEnd;
		}
		
		k.events.DoExerciseShotTaken();
	}
	
	private void SendPNG (UnityEngine.Texture2D sshot)
	{
		// The Screenshot type sends the base64 PNG with the current control button's text. Other
		// types send state data and a type name: Text is matching, Hint is pair, Quiz is quiz and
		// Info is completion_image. Only Text, Info and Quiz include the image, and Hint passes
		// null.
		byte[] bytes = sshot.EncodeToPNG();
		
		if (this.type == ImageDropType.@Screenshot)
		{
			k.telriLiaJsonInspector.AddImageDropFunction(
				System.Convert.ToBase64String(bytes),
				k.controlButtons.GetCurrentButton().text
			);
		}
		else
		{
			string image = null;
			string exerciseType = null;
			
			if (this.type == ImageDropType.@Text ||
				this.type == ImageDropType.@Info ||
				this.type == ImageDropType.@Quiz)
			{
				image = System.Convert.ToBase64String(bytes);
			}
			
			if      (this.type == ImageDropType.@Text)  exerciseType = "matching";
			else if (this.type == ImageDropType.@Hint)  exerciseType = "pair";
			else if (this.type == ImageDropType.@Quiz)  exerciseType = "quiz";
			else if (this.type == ImageDropType.@Info)  exerciseType = "completion_image";
			
			// stateData has its brackets swapped by kConverter.SwapBrackets before base64
			// encoding; the last argument is empty here, while SendBoardGameDatas passes boardgame
			// in that place.
			k.telriLiaJsonInspector.AddExerciseDropFunction(
				image,
				exerciseType,
				kConverter.EncodeBase64(kConverter.SwapBrackets(this.stateData)),
				string.Empty
			);
		}

		// Sent once per call, after the inspector has been given the data.
		k.service.SendMsgToTelriLia();
	}
	
	public override bool IsTakingScreenshot ()
	{
		return switchToFullScreen;
	}
	
	public override void SendBoardGameDatas ()
	{
		// Board game data carries no image or type name; the JSON from CreateBoardGameStateData is
		// base64 encoded without the bracket swap used in SendPNG.
		k.telriLiaJsonInspector.AddExerciseDropFunction(
			string.Empty,
			string.Empty,
			kConverter.EncodeBase64(this.CreateBoardGameStateData()),
			"boardgame"
		);
		
		k.service.SendMsgToTelriLia();
	}
	
	public override bool HasTextForExercise ()
	{
		// The result is true when at least one active, non-fixed 2D text is above the fade alpha
		// threshold and has its position inside the 0 to 1 range on both axes. The loop does not
		// stop at the first match, and unlike CreateExerciseStateData it does not check
		// GetStoredVisible.
		bool ret = false;

		foreach (kText2D text in k.textManager.text2Ds)
		{
			UnityEngine.Vector3 v = text.GetGUITextComponent().transform.position;
			
			if (text.gameObject.activeInHierarchy && !text.@fixed)
			{
				if (text.GetGUITextComponent().material.color.a <= kConstants.TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD ||
					v.x < 0 || v.x > 1 ||
					v.y < 0 || v.y > 1)
				{
					continue;
				}

				ret = true;
			}
		}
		
		return ret;
	}
	
	private void CreateExerciseStateData ()
	{
		int i;
		int j;
		// n caps the hint/text pairs of the Hint layout at 3, and m - n caps the unpaired texts at
		// 2.
		int n = 3;
		int m = 5;
		JsonData answerItems = null;
		
		int answerCount = 0;
		// Starts with a comma because it is appended right after the num_of_answers number.
		string answers = ",";
		/* Stub, in case there aren't any textbubbles nor textlabels on the screen. */
		string ret = "{";
		
		// Each branch writes the title and the current button with their translation ids, then its
		// own fields; the question text comes from the first language service entry under
		// external/exercise whose type matches the branch.
		if (this.type == ImageDropType.@Text)
		{
			ret += "\"exercise_title\":\""+ kConverter.ReplaceQuoteMarks(k.toolBar.GetTitleRawText()) +"\",";
			ret += "\"exercise_title_trans_id\":\"title\",";
			ret += "\"exercise_button\":\""+ kConverter.ReplaceQuoteMarks(k.controlButtons.GetCurrentButton().text) +"\",";
			ret += "\"exercise_button_trans_id\":\"controlButtons."+ k.controlButtons.GetCurrentButton().id +"\",";

			if (kData.language.service != null && kJson.JsonContainsKey(kData.language.service, "external/exercise"))
			{
				answerItems = kData.language.service["external"]["exercise"];
				
				for (i = 0; i < answerItems.Count; i++)
				{
					// Only the first entry of type Text with a question is used, and its index i
					// becomes part of the translation id.
					if (kJson.JsonContainsKey(answerItems[i], "type") && 
						kJson.JsonContainsKey(answerItems[i], "question") && 
						kUtils.StringsEqual(kJson.JsonToString(answerItems[i]["type"]), "Text")) 
					{
						ret += "\"question_text\":\""+ kConverter.ReplaceQuoteMarks(kJson.JsonToString(answerItems[i]["question"])) +"\",";
						ret += "\"question_text_trans_id\":\"external.exercise."+ i +".question\",";
						break;
					}	
				}				
			}


			ret += "\"num_of_answers\":";

            foreach (kText2D text in k.textManager.text2Ds)
            {
                var v = text.GetGUITextComponent().transform.position;

                // Skips 2D texts that are stored as hidden, inactive or fixed, and those faded to
                // or below the alpha threshold or positioned outside the 0 to 1 range.
                if (!text.GetStoredVisible() || !text.gameObject.activeInHierarchy || text.@fixed)
                {
                    continue;
                }

                if (text.GetGUITextComponent().material.color.a <= kConstants.TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD ||
                    v.x < 0 || v.x > 1 ||
                    v.y < 0 || v.y > 1)
                {
                    continue;
                }

                Vector2 pin = new Vector2(0, 0);

                // Rescales x about the centre by the ratio of the screen aspect to the default
                // window aspect, to match the fixed-size exercise render. If the screen aspect is
                // twice the default, x = 0.75 becomes 0.5 + 0.25 * 2 = 1.0, and anything pushed
                // outside 0 to 1 is dropped below.
                v.x = 0.5f + ((v.x - 0.5f) * ((UnityEngine.Screen.width * 1.0f / (UnityEngine.Screen.height * 1.0f)) / (kConstants.DEFAULT_WINDOW_WIDTH / kConstants.DEFAULT_WINDOW_HEIGHT)));
                pin.x = v.x;
                pin.y = v.y;

                // The pin starts at the text itself; an active line whose base object is this text
                // moves it to that line's viewport position, and the last such line wins.
                foreach (kLine l in text.lines)
                {
                    if (l && l.@base.@object == text.gameObject && l.gameObject.activeInHierarchy)
                    {
                        pin.x = k.cameraManager.GetCurrentCamera().GetComponent<UnityEngine.Camera>().WorldToViewportPoint(l.transform.position).x;
                        pin.y = k.cameraManager.GetCurrentCamera().GetComponent<UnityEngine.Camera>().WorldToViewportPoint(l.transform.position).y;
                    }
                }

                if (v.x < 0 || v.x > 1)
                {
                    continue;
                }
                // y values are flipped with 1 - y so they count from the top, and pinx2 and piny2
                // are the offset from pin to text. With pin (0.2, 0.7) and text (0.5, 0.6) this
                // gives pinx1 0.2, piny1 0.3, pinx2 0.3 and piny2 0.1.
                answers += "\"answer_" + answerCount + "\":{";
                // Newlines become spaces and each pair of spaces is replaced once; numbers use the
                // invariant culture so the decimal separator is always a point.
                answers += "\"text\":\"" + kConverter.ReplaceQuoteMarks(text.GetRawText().Replace("\n", " ").Replace("  ", " ")) + "\",";
                answers += "\"text_trans_id\":\"" + text.GetTranslationId() + ".text\",";
                answers += "\"pinx1\":" + pin.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
                answers += "\"piny1\":" + (1.0f - pin.y).ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
                answers += "\"pinx2\":" + (v.x - pin.x).ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
                answers += "\"piny2\":" + (1.0f - v.y - (1.0f - pin.y)).ToString(System.Globalization.CultureInfo.InvariantCulture);
                answers += "},";
                answerCount++;
            }

            foreach (kText3D text in k.textManager.text3Ds)
            {
                // A 3D text counts only when it is in front of the camera (z above zero), strictly
                // inside the viewport, stored visible, active and above the alpha threshold. Its
                // forward axis must also point the same general way as the camera's, with a dot
                // product above zero.
                var w = k.cameraManager.GetCurrentCamera().camera.WorldToViewportPoint(text.transform.position);
                bool inScreen = w.z > 0
                && w.x > 0 && w.x < 1
                && w.y > 0 && w.y < 1;

                if (!text.GetStoredVisible() || !text.gameObject.activeInHierarchy || text.textColor.a <= kConstants.TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD)
                {
                    continue;
                }

                if (!inScreen || UnityEngine.Vector3.Dot(text.transform.forward.normalized, k.cameraManager.GetCurrentCamera().transform.forward.normalized) <= 0)
                {
                    continue;
                }

                // Same aspect rescale as for 2D texts; 3D texts have no pin line, so pinx2 and
                // piny2 are 0.
                w.x = 0.5f + ((w.x - 0.5f) * ((UnityEngine.Screen.width * 1.0f / (UnityEngine.Screen.height * 1.0f)) / (kConstants.DEFAULT_WINDOW_WIDTH / kConstants.DEFAULT_WINDOW_HEIGHT)));
                if (w.x < 0 || w.x > 1)
                {
                    continue;
                }
                answers += "\"answer_" + answerCount + "\":{";
                answers += "\"text\":\"" + kConverter.ReplaceQuoteMarks(text.GetRawText().Replace("\n", " ").Replace("  ", " ")) + "\",";
                answers += "\"text_trans_id\":\"" + text.GetTranslationId() + ".text\",";
                answers += "\"pinx1\":" + w.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
                answers += "\"piny1\":" + (1.0f - w.y).ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
                answers += "\"pinx2\":0,";
                answers += "\"piny2\":0";
                answers += "},";
                answerCount++;
            }

            // Drops the comma after the last answer; answer numbering runs on from the 2D texts
            // into the 3D texts.
            if (answerCount > 0)
            {
                answers = answers.Remove(answers.Length - 1);
			}
			
			answers += "}";
			
			// The count is written only now, after both loops. With two answers the tail reads
			// "num_of_answers":2,"answer_0":{...},"answer_1":{...}}.
			this.stateData = (ret + answerCount) + answers;
		} //EndIf: this.type == ImageDropType.@Text
		else if (this.type == ImageDropType.@Hint)
		{
			ret += "\"exercise_title\":\""+ kConverter.ReplaceQuoteMarks(k.toolBar.GetTitleRawText()) +"\",";
			ret += "\"exercise_title_trans_id\":\"title\",";
			ret += "\"exercise_button\":\""+ kConverter.ReplaceQuoteMarks(k.controlButtons.GetCurrentButton().rawText) +"\",";
			ret += "\"exercise_button_trans_id\":\"controlButtons."+ k.controlButtons.GetCurrentButton().id +"\",";
			
			if (kData.language.service != null && kJson.JsonContainsKey(kData.language.service, "external/exercise"))
			{
				answerItems = kData.language.service["external"]["exercise"];
				
				for (i = 0; i < answerItems.Count; i++)
				{
					// Same lookup as the Text branch, but for entries of type Hint.
					if (kJson.JsonContainsKey(answerItems[i], "type") && 
						kJson.JsonContainsKey(answerItems[i], "question") && 
						kUtils.StringsEqual(kJson.JsonToString(answerItems[i]["type"]), "Hint")) 
					{
						ret += "\"question_text\":\""+ kConverter.ReplaceQuoteMarks(kJson.JsonToString(answerItems[i]["question"])) +"\",";
						ret += "\"question_text_trans_id\":\"external.exercise."+ i +".question\",";
						break;
					}	
				}				
			}			
			
			string[] extrText = new string[0];
			string[] extrHint = new string[0];
			string[] extrHintTransId = new string[0];
			string[] limitText = new string[0];
			string[] limitTextTransId = new string[0];
			
			// A visible 2D text with a hint gives a pair (hint, text, translation id) in three
			// parallel arrays that must stay aligned; a visible text without a hint goes to the
			// unpaired list.
			foreach (kText2D text in k.textManager.text2Ds)
			{
				if (text.GetStoredVisible())
				{
					if (text.HasHint())
					{
						extrHint = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), extrHint, new string[] {text.hint});
						extrText = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), extrText, new string[] {text.GetRawText()});
						extrHintTransId = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), extrHintTransId, new string[] {text.GetTranslationId()});
					}
					else
					{
						limitText = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), limitText, new string[] {text.GetRawText()});
						limitTextTransId = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), limitTextTransId, new string[] {text.GetTranslationId()});
					}
				}
			}

			/* Remove repeating texts with the same hint. */
			for (i = extrText.Length - 1; i > 0; i--)
			{
				// For each pair, scanning back from the end, the nearest earlier pair with the
				// same text is a duplicate. If the later one carries the current hint from
				// k.textHint, the earlier one is removed, otherwise the later one, so the current
				// hint survives; there is one removal per i.
				for (j = i - 1; j >= 0; j--)
				{
					if (kUtils.StringsEqual(extrText[i], extrText[j]))
					{
						if (kUtils.StringsEqual(extrHint[i], k.textHint.GetHint().rawText))
						{
							/* Delete the previous from the list. */
							extrText = kUtils.RemoveItemFromArrayAtIndex(extrText, j);
							extrHint = kUtils.RemoveItemFromArrayAtIndex(extrHint, j);
							extrHintTransId = kUtils.RemoveItemFromArrayAtIndex(extrHintTransId, j);
						}
						else
						{
							/* Delete the current from the list. */
							extrText = kUtils.RemoveItemFromArrayAtIndex(extrText, i);
							extrHint = kUtils.RemoveItemFromArrayAtIndex(extrHint, i);
							extrHintTransId = kUtils.RemoveItemFromArrayAtIndex(extrHintTransId, i);
						}

						break;
					}
				}
			}
			
			/* Remove repeating texts without hints. */
			for (i = limitText.Length - 1; i >= 0; i--)
			{
				// An unpaired text equal to any hinted text is removed, so the same text never
				// appears both in a pair and unpaired.
				for (j = extrText.Length - 1; j >= 0; j--)
				{
					if (kUtils.StringsEqual(limitText[i], extrText[j]))
					{
						limitText = kUtils.RemoveItemFromArrayAtIndex(limitText, i);
						limitTextTransId = kUtils.RemoveItemFromArrayAtIndex(limitTextTransId, i);
						break;
					}
				}
			}
			
			// Cuts the hinted pairs down to n (3) by removing random entries. Entries carrying the
			// current hint are never removed. If more than n entries carry that hint, they are all
			// kept.
			int removable = 0;
			for (i = 0; i < extrHint.Length; i++)
			{
				if (!kUtils.StringsEqual(extrHint[i], k.textHint.GetHint().rawText))
				{
					removable++;
				}
			}
			// A random pick that lands on an entry carrying the current hint is simply drawn
			// again.
			for (i = 0; extrText.Length > n && removable > 0; )
			{
				i = UnityEngine.Random.Range(0, extrText.Length);

				if (!kUtils.StringsEqual(extrHint[i], k.textHint.GetHint().rawText))
				{
					extrText = kUtils.RemoveItemFromArrayAtIndex(extrText, i);
					extrHint = kUtils.RemoveItemFromArrayAtIndex(extrHint, i);
					extrHintTransId = kUtils.RemoveItemFromArrayAtIndex(extrHintTransId, i);
					removable--;
				}
			}
			
			// Unpaired texts are cut at random to m - n (2), whatever their content.
			while (limitText.Length > m - n)
			{
				i = UnityEngine.Random.Range(0, limitText.Length);
				limitText = kUtils.RemoveItemFromArrayAtIndex(limitText, i);
				limitTextTransId = kUtils.RemoveItemFromArrayAtIndex(limitTextTransId, i);
			}
			
			// Hints are answer_0 to H-1 in group 1, each linking to its text at H + i. Texts are
			// answer_H to 2H-1 in group 2, linking back to i, and unpaired texts follow from 2H in
			// group 2 with no link. With 2 pairs and 1 unpaired text, hints 0 and 1 link to "2"
			// and "3", texts 2 and 3 link to "0" and "1", answer_4 is unpaired, and num_of_answers
			// is 5.
			ret += "\"num_of_answers\":"+ ((extrText.Length*2) + limitText.Length) +",";
			for (i = 0; i < extrHint.Length; i++)
			{
				ret += "\"answer_"+ i +"\":{";
				ret += "\"text\":\""+ kConverter.ReplaceQuoteMarks(extrHint[i]).Replace("\n", " ").Replace("  ", " ") +"\",";
				ret += "\"text_trans_id\":\""+ extrHintTransId[i] + ".hint\",";
				ret += "\"group\":1,";
				ret += "\"link\":\""+ (extrHint.Length + i) +"\"";
				ret += "},";
			}
			
			for (i = 0; i < extrText.Length; i++)
			{
				ret += "\"answer_"+ (extrHint.Length + i) +"\":{";
				ret += "\"text\":\""+ kConverter.ReplaceQuoteMarks(extrText[i]) +"\",";
				ret += "\"text_trans_id\":\""+ extrHintTransId[i] +".text\",";
				ret += "\"group\":2,";
				ret += "\"link\":\""+ i +"\"";
				ret += "},";
			}
			
			for (i = 0; i < limitText.Length; i++)
			{
				ret += "\"answer_"+ ((2*extrText.Length) + i) +"\":{";
				ret += "\"text\":\""+ kConverter.ReplaceQuoteMarks(limitText[i]) +"\",";
				ret += "\"text_trans_id\":\""+ limitTextTransId[i] +".text\",";
				ret += "\"group\":2";
				ret += "},";
			}
			
			// The last character is always a comma, from the last answer or from num_of_answers
			// when there are none, so removing it before closing keeps the object well formed.
			ret = ret.Remove(ret.Length - 1);
			ret += "}";
			this.stateData = ret;
		} //EndIf: this.type == ImageDropType.@Hint
		else if (this.type == ImageDropType.@Quiz)
		{
			ret += "\"exercise_title\":\""+ kConverter.ReplaceQuoteMarks(k.toolBar.GetTitleRawText()) +"\",";
			ret += "\"exercise_title_trans_id\":\"title\",";
			ret += "\"exercise_button\":\""+ kConverter.ReplaceQuoteMarks(k.controlButtons.GetCurrentButton().rawText) +"\",";
			ret += "\"exercise_button_trans_id\":\"controlButtons."+ k.controlButtons.GetCurrentButton().id +"\",";
			// Quiz data comes from the fields filled in OnScreenshotModeEnabled. Only the first
			// entry of quizCorrectAnswer is sent, and each answer's translation id joins the
			// question id and that answer's id.
			ret += "\"question_text\":\""+ kConverter.ReplaceQuoteMarks(this.quizQuestion) +"\",";
			ret += "\"question_text_trans_id\":\""+ this.quizTranslationId +".kerdes\",";
			ret += "\"num_of_answers\":"+ this.quizAnswers.Length +",";
			
			for (i = 0; i < this.quizAnswers.Length; i++)
			{
				ret += "\"answer_"+ i +"\":{";
				ret += "\"text\":\""+ kConverter.ReplaceQuoteMarks(this.quizAnswers[i]) +"\",";
				ret += "\"trans_id\":\""+ this.quizTranslationId +"."+ this.quizAnswersIds[i] +"\"";
				ret += "},";
			}
			
			ret += "\"correct_answer\":"+ this.quizCorrectAnswer[0];
			ret += "}";

			this.stateData = ret;
		} //EndIf: this.type == ImageDropType.@Quiz
		else if (this.type == ImageDropType.@Info)
		{
			ret += "\"exercise_title\":\""+ kConverter.ReplaceQuoteMarks(k.toolBar.GetTitleRawText()) +"\",";
			ret += "\"exercise_title_trans_id\":\"title\",";
			ret += "\"exercise_button\":\""+ kConverter.ReplaceQuoteMarks(k.controlButtons.GetCurrentButton().rawText) +"\",";
			ret += "\"exercise_button_trans_id\":\"controlButtons."+ k.controlButtons.GetCurrentButton().id +"\",";
			
			if (kData.language.service != null && kJson.JsonContainsKey(kData.language.service, "external/exercise"))
			{
				answerItems = kData.language.service["external"]["exercise"];
				
				for (i = 0; i < answerItems.Count; i++)
				{
					// Same lookup, for entries of type Info.
					if (kJson.JsonContainsKey(answerItems[i], "type") && 
						kJson.JsonContainsKey(answerItems[i], "question") && 
						kUtils.StringsEqual(kJson.JsonToString(answerItems[i]["type"]), "Info")) 
					{
						ret += "\"question_text\":\""+ kConverter.ReplaceQuoteMarks(kJson.JsonToString(answerItems[i]["question"])) +"\",";
						ret += "\"question_text_trans_id\":\"external.exercise."+ i +".question\",";
						break;
					}	
				}				
			}	
			
			string[] bolds = new string[0];
			string completionText = string.Empty;
			// Characters treated as spaces or punctuation around a bold word; they are moved out
			// of the answer into the completion text.
			string[] splitChars = new string[] {" ", ".", ",", "?", "!", ":", ";", "\"", "„", "”"};
			
			/* Check the words which are on the "Info Page" and their bold status,
			 * also separate these words into an array.
			 * (Parts of the text with <b> or <b><i> or </i></b> or </b>) */
			string[] groups = k.infoPage.GetSelectedText().Replace("<i>", string.Empty).Replace("</i>", string.Empty).Split(new char[] {"<b>"[0]});
			int[] paragraphIds = k.infoPage.GetSelectedTextParagraphIds();
			
			for (i = 0; i < groups.Length; i++)
			{
				// Both splits use '<', the first character of each tag string, and the <i> tags
				// are already gone. So each piece starts with b> when it followed <b>, or /b> when
				// it followed </b>, and this inner split leaves the piece whole. For The
				// <b>cat</b> sat. the pieces are The , b>cat and /b> sat., which give the
				// completion text The #ANSWER_0# sat. with bolds [cat].
				string[] group = groups[i].Split(new char[] {"</b>"[0]});
				
				for (j = 0; j < group.Length; j++)
				{
					string answer = string.Empty;
					// A piece starting with b> holds bold text; its leading and trailing split
					// characters are moved out so the answer is only the word.
					if (group[j].IndexOf("b>") == 0)
					{
						/* Move preceding spaces and punctuations into the completion text. */
						string spaces = string.Empty;
						// Needs i > 0 so the very first group never loses its leading characters.
						// Stops once the group has no character after "b>".
						while (i > 0 && group[j].Length > 2 && kUtils.IsStringInArray(string.Empty +group[j][2], splitChars, false))
						{
							completionText += string.Empty +group[j][2];
							group[j] = group[j].Substring(0, 2) + group[j].Substring(3, group[j].Length - 3);
						}

						/* Move trailing spaces and punctuations into the completion text. */
						while (i < groups.Length-1 && kUtils.IsStringInArray(string.Empty +group[j][group[j].Length-1], splitChars, false))
						{
							// Trailing characters are collected in spaces and added after the
							// marker; the last group keeps its trailing characters.
							spaces += string.Empty +group[j][group[j].Length-1];
							group[j] = group[j].Substring(0, group[j].Length-1);
						}
						
						answer = group[j].Replace("/b>", string.Empty).Replace("b>", string.Empty);
						
						
						/* Put bold word into the DUMMY list. */
						if (!kUtils.StringEmpty(answer) && answer.Length <= kConstants.EXERCISE_INFOPAGE_BOLD_CHARACTER_LIMIT)
						{
							// A bold word that is non-empty and within the character limit becomes
							// the marker #ANSWER_k#, where k is its index in bolds, and
							// right-to-left text gets spaces around the marker. Longer or empty
							// bold text stays inline.
							if (k.data.IsRightToLeft())
							{
								completionText += " #ANSWER_"+ bolds.Length +"# ";
							}
							else
							{
								completionText += "#ANSWER_"+ bolds.Length +"#";
							}

							bolds = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), bolds, new string[] {answer});
						}
						else
						{
							completionText += answer;
						}

						completionText += spaces;
					}
					else
					{
						// Non-bold pieces, including text after </b>, are copied with the tag
						// remains stripped.
						answer = group[j].Replace("/b>", string.Empty).Replace("b>", string.Empty);
						completionText += answer;
					}
				} //EndFor
			} //EndFor
			
			// Collapses each run of spaces to one: a   b becomes a[][][]b, then a[]b, then a b.
			completionText = completionText.Replace(" ", "[]").Replace("][", string.Empty).Replace("[]", " ");
			
			/* OK! Now we have the DUMMY words list (bolds) and %text (filled with numbered dummy markers) */


			/* I. Put dummy markers next to each other into an array. */
			int[] nextToEachOther = new int[0];
			int dummysCount = 0;
			int newAnswerId = 0;
			int previousAnswer = 0;
			bool isFirstDummy = true;
			
			for (i = 1; i < bolds.Length; i++)
			{
				// pos is the number of characters between the end of marker i-1 and the start of
				// marker i. Markers at most 7 characters apart, with no full stop in between, form
				// a run; the first marker of a run is added along with the second, and -1 marks a
				// break. With markers 0 and 1 one space apart and marker 2 far away,
				// nextToEachOther becomes [0, 1, -1].
				int pos = completionText.IndexOf("#ANSWER_"+ i +"#") - completionText.IndexOf("#ANSWER_"+ (i-1) +"#") - ("#ANSWER_"+ (i-1) +"#").Length;
				
				/* The maximum length of "#ANSWER_xx#".
				 * The number is after that. If the number is next to #ANSWER_xx#,
				 * it has a special meaning, like meter. */
				if (pos <= 7
					&& completionText.Substring(completionText.IndexOf("#ANSWER_"+ (i-1) +"#"),
												("#ANSWER_"+ (i-1) +"#").Length + pos).IndexOf(".") == -1)
				{
					if (isFirstDummy)
					{
						isFirstDummy = false;
						nextToEachOther = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), nextToEachOther, new int[] {i - 1});
					}
					nextToEachOther = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), nextToEachOther, new int[] {i});
				}
				else
				{
					isFirstDummy = true;
					nextToEachOther = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), nextToEachOther, new int[] {-1});
				}
			}
			
			// The original marker count, kept for the renumbering step after bolds has shrunk.
			dummysCount = bolds.Length;



			/* II. Take nextToEachOther backwards, and take one of the items from the dummy words list. */
			int[] dummys = new int[0];
			// Walking backwards, indices collect in dummys until a -1 closes the run. One random
			// member of the run keeps its marker, and the others are replaced by their words in
			// the text and removed from bolds.
			for (i = nextToEachOther.Length - 1; i >= 0; i--)
			{
				if (nextToEachOther[i] == -1)
				{
                    previousAnswer = UnityEngine.Random.Range(0, dummys.Length);
					
					/* Remove all dummy markers which are next to each other EXCEPT previousAnswer. */
					for (j = 0; j < dummys.Length; j++)
					{
						if (j != previousAnswer)
						{
							completionText = completionText.Replace("#ANSWER_"+ dummys[j] +"#", bolds[dummys[j]]);
							bolds = kUtils.RemoveItemFromArrayAtIndex(bolds, dummys[j]);
						}
					}
					
					dummys = new int[0];
				}
				else
				{
					dummys = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), dummys, new int[] {nextToEachOther[i]});
				}
			}
			
			// The run at the start of the list has no -1 before it, so it is resolved here; with
			// no pending indices Random.Range(0, 0) returns 0 and the loop does nothing.
			previousAnswer = UnityEngine.Random.Range(0, dummys.Length);
			
			/* Remove all dummy markers which are next to each other EXCEPT previousAnswer. */
			for (j = 0; j < dummys.Length; j++)
			{
				if (j != previousAnswer)
				{
					completionText = completionText.Replace("#ANSWER_"+ dummys[j] +"#", bolds[dummys[j]]);
					bolds = kUtils.RemoveItemFromArrayAtIndex(bolds, dummys[j]);
				}
			}
			
			

			/* III. Renumber left dummy markers. Because these were numbered non-linear way. */
			for (i = 0; i < dummysCount; i++)
			{
				// Remaining markers are renumbered from 0 in ascending order of their old numbers,
				// so #ANSWER_0# and #ANSWER_2# become #ANSWER_0# and #ANSWER_1#.
				if (completionText.IndexOf("#ANSWER_"+ i +"#") > -1)
				{
					completionText = completionText.Replace("#ANSWER_"+ i +"#", "#ANSWER_"+ newAnswerId +"#");
					newAnswerId++;
				}
			}



			/* Add completion text. */
			ret += "\"completion_text\":\""+ kConverter.ReplaceQuoteMarks(completionText.Trim()) +"\",";
			// The translation id comes from the current button's infoId.
			ret += "\"completion_text_trans_id\":\"infos."+ k.controlButtons.GetCurrentButton().infoId +".text\",";
			
			// Paragraph ids are written only when there are any, as strings with an id_ prefix:
			// [4, 7] gives ["id_4","id_7"].
			if (paragraphIds.Length > 0)
			{
				ret += "\"completion_text_paragraph_ids\":[";
				for (i = 0; i < paragraphIds.Length; i++)
				{
					ret += "\""+ "id_"+ paragraphIds[i] +(i >= paragraphIds.Length-1 ? "\"" : "\",");
				}
				ret += "],";
			}

			/* Add answers. */
			ret += "\"num_of_answers\":"+ bolds.Length +",";
			// Answer i is bolds[i] after the removals, and the last answer has no trailing comma.
			for (i = 0; i < bolds.Length; i++)
			{
				ret += "\"answer_"+ i +"\":{\"text\":\""+ kConverter.ReplaceQuoteMarks(bolds[i]) +(i != bolds.Length-1 ? "\"}," : "\"}");
			}
			
			/* Close function stateData. */
			ret += "}";
			
			this.stateData = ret;
		} //EndIf: this.type == ImageDropType.@Info
	}
	
	private string CreateBoardGameStateData ()
	{
		int a;
		int q;
		
		// Both sections start as null; concatenating null in C# adds nothing, so a skipped section
		// leaves no text in the final string.
		string burSrtExerciseData = null;
		string quiExerciseData = null;
		
		/* BUR-SRT */
		string[] extrHint = new string[0];
		string[] extrText = new string[0];

		
		// Pairs use the text with newlines turned into spaces and carry no translation ids.
		foreach (kText2D text in k.textManager.text2Ds)
		{
			if (text.GetStoredVisible() && text.HasHint())
			{
				extrHint = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), extrHint, new string[] {text.hint});
				extrText = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), extrText, new string[] {text.GetRawText().Replace("\n", " ")});
			}
		}
		
		/* Remove repeating texts with the same hint. */
		for (a = extrText.Length - 1; a > 0; a--)
		{
			// Duplicate texts keep their first occurrence: scanning back, a pair whose text
			// appears earlier is removed, without regard to the current hint.
			for (q = a - 1; q >= 0; q--)
			{
				if (kUtils.StringsEqual(extrText[a], extrText[q]))
				{
					/* Delete the current from the list. */
					extrText = kUtils.RemoveItemFromArrayAtIndex(extrText, a);
					extrHint = kUtils.RemoveItemFromArrayAtIndex(extrHint, a);
					break;
				}
			}
		}

		// The pair exercise is written only with at least BOARD_GAME_REQUIRED_HINT_NUMBER distinct
		// texts, using the same hint/text link layout as the Hint exercise.
		if (extrText.Length >= kConstants.BOARD_GAME_REQUIRED_HINT_NUMBER)
		{
			burSrtExerciseData += ",\"exercise_0\":{";
				burSrtExerciseData += "\"exercise_type\":\"pair\",";
				burSrtExerciseData += "\"question_text\":\"\",";
				burSrtExerciseData += "\"num_of_answers\":"+ (extrHint.Length + extrText.Length) +",";
				
				for (a = 0; a < extrHint.Length; a++)
				{
					burSrtExerciseData += "\"answer_"+ a +"\":{";
					burSrtExerciseData += "\"text\":\""+ kConverter.ReplaceQuoteMarks(extrHint[a]) +"\",";
					burSrtExerciseData += "\"group\":1,";
					burSrtExerciseData += "\"link\":\""+ (extrHint.Length + a) +"\"";
					burSrtExerciseData += "},";
				}
				
				for (a = 0; a < extrText.Length; a++)
				{
					burSrtExerciseData += "\"answer_"+ (extrHint.Length + a) +"\":{";
					burSrtExerciseData += "\"text\":\""+ kConverter.ReplaceQuoteMarks(extrText[a]) +"\",";
					burSrtExerciseData += "\"group\":2,";
					burSrtExerciseData += "\"link\":\""+ a +"\"";
					burSrtExerciseData += "},";
				}
				
				// Drops the comma after the last answer before closing the exercise.
				burSrtExerciseData = burSrtExerciseData.Remove(burSrtExerciseData.Length - 1);
				
			burSrtExerciseData += "}";
		}
		
		/* QUIZ */
		QuizItem[] quizItems = new QuizItem[0];
		
		// The last quiz window with board game items wins.
		for (a = 0; a < this.windowQuiz.Length; a++)
		{
			if (this.windowQuiz[a] && this.windowQuiz[a].GetBoardGameQuizItems().Length > 0)
			{
				quizItems = this.windowQuiz[a].GetBoardGameQuizItems();
			}
		}
		
		if (quizItems != null && quizItems.Length > 0)
		{
			// The quiz becomes exercise_1 when the pair exercise was written, and exercise_0
			// otherwise.
			if (extrText.Length >= kConstants.BOARD_GAME_REQUIRED_HINT_NUMBER)
			{
				quiExerciseData += ",\"exercise_1\":{";
			}
			else
			{
				quiExerciseData += ",\"exercise_0\":{";
			}
			
			quiExerciseData += "\"exercise_type\":\"quiz\",";
			quiExerciseData += "\"num_of_questions\":"+ quizItems.Length +",";
			
			for (q = 0; q < quizItems.Length; q++)
			{
				quiExerciseData += "\"question_"+ q +"\":{";
				quiExerciseData += "\"question_text\":\""+ kConverter.ReplaceQuoteMarks(quizItems[q].question) +"\",";
				quiExerciseData += "\"num_of_answers\":"+ quizItems[q].answers.Length +",";

				for (a = 0; a < quizItems[q].answers.Length; a++)
				{
					quiExerciseData += "\"answer_"+ a +"\":{\"text\":\""+ kConverter.ReplaceQuoteMarks(quizItems[q].answers[a]) +"\"},";
				}
				
				quiExerciseData += "\"correct_answer\":"+ quizItems[q].correctAnswer;
				
				// Questions are separated by commas, with none after the last.
				quiExerciseData += "}"+ (q >= quizItems.Length-1 ? string.Empty : ",");
			}
			
			quiExerciseData += "}";
		}

		/* Pack up all into stateData */		
		this.stateData = "{\"num_of_exercises\":"+
							((extrText.Length < kConstants.BOARD_GAME_REQUIRED_HINT_NUMBER ? 0 : 1) + (quizItems.Length > 0 ? 1 : 0));	
		// num_of_exercises counts the sections written. With enough hints and some quiz items the
		// result is {"num_of_exercises":2,"exercise_0":{...},"exercise_1":{...}}, which is stored
		// in stateData as well as returned.
		this.stateData += burSrtExerciseData + quiExerciseData +"}";

		// The result is logged with newlines flattened.
		RenderSharp.Debug.Log(this.stateData.Replace("\n", " "));
		return this.stateData;
	}
	
	public override void OnScreenshotModeEnabled (object[] @params)
	{
		int i;
		
		// params[0] must hold an ImageDropType; the Screenshot type only records the type.
		this.type = (ImageDropType)@params[0];

		if (this.type != ImageDropType.@Screenshot)
		{
			if (this.type == ImageDropType.@Quiz)
			{
				// For Quiz, the last quiz window with answers supplies the question, the answers,
				// their ids and the correct answers.
				for (i = 0; i < this.windowQuiz.Length; i++)
				{
					if (this.windowQuiz[i] && this.windowQuiz[i].GetAnswersCount() > 0)
					{
						this.quizQuestion = this.windowQuiz[i].GetRawQuestion();
						this.quizTranslationId = this.windowQuiz[i].GetQuestionTranslationId();
						this.quizAnswers = this.windowQuiz[i].GetRawAnswers();
						this.quizAnswersIds = this.windowQuiz[i].GetAnswersIds();
						this.quizCorrectAnswer = this.windowQuiz[i].GetCorrectAnswers();
					}
				}
			} //EndIf: this.type == ImageDropType.@Quiz
			
			// Non-Screenshot types hide the virtual joystick; OnScreenshotModeDisabled turns it
			// back on whenever it is attached, whatever the type.
			if (k.virtualJoystick.IsAttached())
				k.virtualJoystick.SetActive(false);
			
			this.Shot();
		} //EndIf: this.type != ImageDropType.@Screenshot
	}
	
	public override void OnScreenshotModeDisabled ()
	{
		if (k.virtualJoystick.IsAttached())
			k.virtualJoystick.SetActive(true);
	}
	
	public override void Main ()
	{
	}
}
