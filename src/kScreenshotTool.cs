/*
 * Captures the current view into a texture, either straight from the screen after the frame is
 * drawn or, for exercise exports, by rendering the current camera once into an offscreen texture
 * with 8x antialiasing. Before an exercise capture, the scene's 2D texts, lines and 3D texts are
 * hidden or restyled according to an export type, and the same type later drives the restore; the
 * hasScreenshotColors flag pairs each restyle with one restore. One flow runs from
 * GetScreenshot(GameObject, type), which restyles and raises "OnScreenshotModeEnabled" carrying
 * the type, to OnScreenshotModeEnabled, which starts Shot(true). Shot may switch to full screen
 * first, then DoScreenshot captures, encodes a base64 PNG, undoes full screen and the restyle, and
 * sends the string to the callback object. Other entry points capture and then hand the texture to
 * SendPNG or return it at once.
 */
using UnityEngine;

using Boo.Lang.Runtime;
using UnityScript.Lang;


using System;
using System.Collections;
using System.Collections.Generic;
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/ScreenshotTool")]
public class kScreenshotTool : kAsset
{
    public int supersize;
    /// <summary>
    /// Export type of the pending exercise shot; DisableFullscreenMode passes it to
    /// SetOriginalColors, so it must still hold the type that SetScreenshotColors used when the
    /// restore runs.
    /// </summary>
    private ExerciseExportType type;
    private string stateData;
    /// <summary>
    /// True only while Shot has put the view into full screen on its own; DisableFullscreenMode
    /// reads it to decide whether to leave full screen again.
    /// </summary>
    private bool switchToFullScreen;
    private bool screenshotInProgress;
    private GameObject screenshotObject;
    /// <summary>
    /// The latest capture; each DoScreenshot destroys it and allocates a new one, so callers must
    /// not keep a reference past the next shot.
    /// </summary>
    private Texture2D screenshotTexture;
    /// <summary>
    /// Placeholder written over the correct answer text in Choice exports; SetTexts may replace it
    /// from the language data.
    /// </summary>
    private string questionMarkChar;
    private float screenshotFontMultiplier;
    private float screenshotLineMultiplier;
    private GameObject callbackObject;
    /// <summary>
    /// Set when SetScreenshotColors restyles and cleared by SetOriginalColors, so repeated calls to
    /// either one do nothing until the other has run.
    /// </summary>
    private bool hasScreenshotColors;
    
    public kScreenshotTool()
    {
        // Defaults: the fonts of the Choice answer text are scaled by 2.5 and its lines by 3.0
        // while a shot is taken, and "?" is used until language text is loaded.
        supersize = 1;
        type = ExerciseExportType.None;
        stateData = string.Empty;
        questionMarkChar = "?";
        screenshotFontMultiplier = 2.5f;
        screenshotLineMultiplier = 3.0f;
    }
    
    public override void Awake()
    {
        // If the scene has no TakeScreenshotButton, screenshotObject stays null and
        // SetScreenshotMode only changes the time scale and the draw tool.
        var takeScreenshotButton = (TakeScreenshotButton) FindObjectOfType(typeof(TakeScreenshotButton));
        if (takeScreenshotButton != null) screenshotObject = takeScreenshotButton.screenshotPanel;
    }
    
    private void Shot()
    {
        StartCoroutine_Auto(Shot(false));
    }
    
    private IEnumerator Shot(bool _exercise)
    {
        // Full screen is entered only when the view is windowed and time is running; with
        // timeScale 0 the one second wait below would never end.
        switchToFullScreen = !kGlobals.fullScreen && Time.timeScale > 0;
        if (switchToFullScreen)
        {
            // Waits for the end of the current frame before switching, then waits one second and
            // one more frame end so the full screen layout and hidden menu bar are drawn before
            // pixels are read.
            yield return new WaitForEndOfFrame();
            k.control.SetFullScreen(true);
            k.menuButtonBar.HideImmediate();
            yield return new WaitForSeconds(1);
            yield return new WaitForEndOfFrame();
        }
        
        // Exercise shots render the camera offscreen at the default window size; plain shots read
        // the full screen.
        if (_exercise) yield return StartCoroutine_Auto(DoScreenshotExercise());
        else yield return StartCoroutine_Auto(DoScreenshot());
    }
    
    public override void GetScreenshot(GameObject _gameObject, ExerciseExportType _type)
    {
        // Stores the type and callback first, because SetScreenshotColors raises the event that
        // leads to the capture, and the capture reads both fields when it finishes.
        type = _type;
        callbackObject = _gameObject;
        SetScreenshotColors(type);
    }
    
    public override Texture2D GetScreenshot()
    {
        return GetScreenshot(new Rect(0.0f, 0.0f, Screen.width, Screen.height));
    }
    
    public override Texture2D GetScreenshot(Rect _rect)
    {
        // The shot is run through at once, so the texture is taken before it is returned.
        IEnumerator shot = DoScreenshot(_rect, _rect, false);
        // Each yielded WaitForEndOfFrame is only an object handed back to MoveNext here, so no
        // frame passes and the pixels come from whatever render target is current at the call. The
        // tail of DoScreenshot still runs, so the full screen reset, both events and the callback
        // message also happen.
        while (shot.MoveNext()) {}
        return screenshotTexture;
    }
    
    public override bool IsScreenshotInProgress()
    {
        return screenshotInProgress;
    }
    
    public override IEnumerator CreateAndSendScreenshot()
    {
        // The flag covers the whole coroutine so IsScreenshotInProgress reports true across the
        // frame waits.
        screenshotInProgress = true;
        k.windowManager.HideActiveWindowsForDrawing();
        yield return new WaitForEndOfFrame();
        // Resets time to normal speed, undoing the pause set by SetScreenshotMode(true), before
        // the frame is captured.
        Time.timeScale = 1.0f;
        yield return StartCoroutine_Auto(DoScreenshot());
        SendPNG(screenshotTexture);
        screenshotInProgress = false;
    }
    
    public override IEnumerator CreateAndSendScreenshot(Rect _rect)
    {
        screenshotInProgress = true;
        k.windowManager.HideActiveWindowsForDrawing();
        yield return new WaitForEndOfFrame();
        Time.timeScale = 1.0f;
        // The frame is the whole screen and only _rect is read from it, so the texture has the
        // size of _rect.
        yield return StartCoroutine_Auto(DoScreenshot(new Rect(0, 0, Screen.width, Screen.height), _rect, false));
        SendPNG(screenshotTexture);
        screenshotInProgress = false;
    }
    
    public override IEnumerator DoScreenshotExercise()
    {
        // Frame and crop are both the default window size, so the export has the same pixel size
        // whatever the screen size is.
        yield return StartCoroutine_Auto(DoScreenshot(new Rect(0.0f, 0.0f, kConstants.DEFAULT_WINDOW_WIDTH, kConstants.DEFAULT_WINDOW_HEIGHT), new Rect(0.0f, 0.0f, kConstants.DEFAULT_WINDOW_WIDTH, kConstants.DEFAULT_WINDOW_HEIGHT), true));
    }
    
    public override IEnumerator DoScreenshot()
    {
        yield return StartCoroutine_Auto(DoScreenshot(new Rect(0.0f, 0.0f, Screen.width, Screen.height), new Rect(0.0f, 0.0f, Screen.width, Screen.height), false));
    }
    
    public override IEnumerator DoScreenshot(Rect _frameRect)
    {
        yield return StartCoroutine_Auto(DoScreenshot(_frameRect, _frameRect, false));
    }
    
    public override IEnumerator DoScreenshot(Rect _frameRect, Rect _cropRect, bool _isExercise)
    {
        // Waiting for the end of the frame lets the screen be fully drawn, so ReadPixels on the
        // screen path reads the finished image.
        yield return new WaitForEndOfFrame();
        var camCon = k.cameraManager.GetCurrentCamera();
        Camera cam = (Camera) camCon.gameObject.GetComponent(typeof(Camera));
        // Holds the scene fog while the camera's own fog settings are applied for the offscreen
        // render; it is only filled on the exercise path.
        FogStruct tempFog = new FogStruct();
        if (_isExercise)
        {
            // Sized to the frame rect with a 24 bit depth buffer; for example, a default window
            // size of W by H gives a W by H target whatever the screen size.
            var tempRen32 = new RenderTexture(((int) _frameRect.width), ((int) _frameRect.height), 24, RenderTextureFormat.ARGB32);
            tempRen32.antiAliasing = 8;
            tempFog.fog = RenderSettings.fog;
            tempFog.fogColor = RenderSettings.fogColor;
            tempFog.fogMode = RenderSettings.fogMode;
            tempFog.fogDensity = RenderSettings.fogDensity;
            tempFog.linearFogStart = RenderSettings.fogStartDistance;
            tempFog.linearFogEnd = RenderSettings.fogEndDistance;
            if (camCon.fogSettings.overrideRenderSettings)
            {
                RenderSettings.fog = camCon.fogSettings.fog;
                RenderSettings.fogColor = camCon.fogSettings.fogColor;
                RenderSettings.fogMode = camCon.fogSettings.fogMode;
                RenderSettings.fogDensity = camCon.fogSettings.fogDensity;
                RenderSettings.fogStartDistance = camCon.fogSettings.linearFogStart;
                RenderSettings.fogEndDistance = camCon.fogSettings.linearFogEnd;
            }
            
            // The camera is disabled so it does not draw on its own, then rendered once by hand
            // into the texture; setting RenderTexture.active makes the ReadPixels below read from
            // that texture and not from the screen.
            cam.enabled = false;
            cam.targetTexture = tempRen32;
            RenderTexture.active = tempRen32;
            cam.Render();
        }
        
        // The previous shot is released only now, so the texture a shot hands out stays whole until
        // the next shot.
        Destroy(screenshotTexture);
        // The texture is sized to the crop rect and has mipmaps; ReadPixels copies that rect of
        // the active target to its lower left corner and recalculates the mipmaps, and Apply
        // uploads the result.
        screenshotTexture = new Texture2D(((int) _cropRect.width), ((int) _cropRect.height), TextureFormat.RGB24, true);
        screenshotTexture.ReadPixels(_cropRect, 0, 0, true);
        screenshotTexture.Apply();
        if (_isExercise)
        {
            // Puts the camera back on screen; ResetAspect makes it follow the screen aspect again
            // after rendering into the offscreen target.
            cam.enabled = true;
            cam.targetTexture = null;
            RenderTexture.active = null;
            cam.ResetAspect();
        }
        
        // The scene fog is restored only under the same condition under which it was replaced, so
        // a camera that does not override fog leaves the scene fog untouched.
        if (_isExercise && camCon.fogSettings.overrideRenderSettings)
        {
            RenderSettings.fog = tempFog.fog;
            RenderSettings.fogColor = tempFog.fogColor;
            RenderSettings.fogMode = tempFog.fogMode;
            RenderSettings.fogDensity = tempFog.fogDensity;
            RenderSettings.fogStartDistance = tempFog.linearFogStart;
            RenderSettings.fogEndDistance = tempFog.linearFogEnd;
        }
        
        // The callback receives an empty string when there is no texture to encode.
        string imageData = string.Empty;
        byte[] png = null;
        if (screenshotTexture != null) {
            png = screenshotTexture.EncodeToPNG();
            imageData = Convert.ToBase64String(png);
        }
        
        // Runs after the capture so the full screen view and the restyled texts stay in place
        // until the pixels are read.
        DisableFullscreenMode();
        k.events.DoExerciseShotTaken();
        if (callbackObject != null) callbackObject.SendMessage("OnScreenshotCreated", imageData);
    }
    
    public override void DisableFullscreenMode()
    {
        // Leaves full screen only if Shot entered it; a view that was already full screen stays as
        // it is.
        if (switchToFullScreen)
        {
            k.control.SetFullScreen(false);
            k.menuButtonBar.Show();
        }
        
        switchToFullScreen = false;
        // Uses the stored type; if nothing was restyled, SetOriginalColors returns at once.
        SetOriginalColors(type);
        k.events.DoScreenshotTaken();
    }
    
    public override void SendPNG(Texture2D sshot)
    {
        // With the telrilia flag set, the image goes out as a base64 PNG labelled with the text of
        // the current control button; otherwise it goes to CopyImageToClipboard.
        if (kGlobals.telrilia) {
            var png = sshot.EncodeToPNG();
            k.telriLiaJsonInspector.AddImageDropFunction(Convert.ToBase64String(png), k.controlButtons.GetCurrentButton().text);
            k.service.SendMsgToTelriLia();
        }
        else CopyImageToClipboard(sshot);
    }
    
    private void CopyImageToClipboard(Texture2D _texture)
    {
    }
    
    public override bool IsTakingScreenshot()
    {
        // True only when Shot switched to full screen for this shot, so a capture taken from a
        // view that is already full screen reports false here.
        return switchToFullScreen;
    }
    
    public override void SetScreenshotMode(bool _enabled)
    {
        if (screenshotObject != null)
        {
            screenshotObject.SetActive(_enabled);
            kGlobals.screenshot = _enabled;
            // Freezes the camera when screenshot mode is enabled; when it is disabled the camera
            // is unfrozen only if draw mode is off, so drawing stays on a still view.
            if (_enabled || (!_enabled && !k.drawTool.GetDrawMode())) k.cameraManager.GetCurrentCamera().freezed = _enabled;
        }
        
        // A time scale of 0 pauses the scene while the panel is shown; CreateAndSendScreenshot
        // sets it back to 1 before capturing.
        Time.timeScale = _enabled ? 0 : 1;
        // On leaving screenshot mode, a draw tool that is in draw mode but hidden is shown again.
        if (!_enabled && k.drawTool.GetDrawMode() && !k.drawTool.GetVisible()) k.drawTool.SetVisible(true);
    }
    
    public override void SetScreenshotColors(ExerciseExportType type)
    {
        int i = default(int);
        if (!hasScreenshotColors)
        {
            kText2D[] text2Ds = k.windowExerciseExport.GetText2DsByCurrentCamera();
            var textPos = default(Vector3);
            // Set before the type is checked, so even the types that change nothing still count as
            // restyled and need one SetOriginalColors call.
            hasScreenshotColors = true;
            if (type == ExerciseExportType.None || type == ExerciseExportType.Pair || type == ExerciseExportType.Complete)
            {
            }
            else if (type == ExerciseExportType.Place)
            {
                foreach (var item in text2Ds)
                {
                    // StoreVisible runs before each hide so SetOriginalColors can bring back the
                    // earlier visibility and not simply show everything.
                    item.StoreVisible();
                    item.visible = false;
                    textPos = item.GetGUITextComponent().transform.position;
                    // A text counts as live when it is not fixed, its alpha is above the fade
                    // threshold and its position lies inside the 0 to 1 viewport range. For a live
                    // text only lines whose base object is the text itself are hidden; for any
                    // other text every line in its list is hidden.
                    if (!item.@fixed && !(item.GetGUITextComponent().material.color.a <= kConstants.TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD || textPos.x < 0 || textPos.x > 1 || textPos.y < 0 || textPos.y > 1))
                    {
                        foreach (var line in item.lines)
                        {
                            // The implicit bool test of Unity objects skips null and destroyed
                            // lines.
                            if (line && line.@base.@object == item.gameObject)
                            {
                                line.StoreVisible();
                                line.visible = false;
                            }
                        }
                        
                        continue;
                    }
                    
                    foreach (var line in item.lines)
                    {
                        if (line)
                        {
                            line.StoreVisible();
                            line.visible = false;
                        }
                    }
                }
                
                // Every 3D text is hidden for Place exports, whatever its state.
                foreach (var item in k.textManager.text3Ds)
                {
                    item.StoreVisible();
                    item.visible = false;
                }
            }
            else if (type == ExerciseExportType.Choice)
            {
                // The correct answer text is turned into a question placeholder; all other texts
                // are hidden with the same live test as in Place.
                var textRight = k.windowExerciseExport.GetSelectedTextRight();
                var textsWrong = k.windowExerciseExport.GetSelectedTextWrong();
                foreach (var item in text2Ds)
                {
                    if ((item == textRight))
                    {
                        if (String.IsNullOrEmpty(questionMarkChar)) questionMarkChar = "?";
                        // A single character gets a thin space on each side so the padded marker
                        // sits inside the coloured background.
                        if (questionMarkChar.Length == 1) questionMarkChar = kConstants.STRING_THIN_SPACE + questionMarkChar + kConstants.STRING_THIN_SPACE;
                        item.SetText(questionMarkChar, false);
                        item.SetBackgroundTexture(k.textManager.text2DResources.backgroundColored);
                        item.SetBackgroundAlphaModifier(false);
                        item.textColor = new Color(0.361f, 0.451f, 0.608f, 1);
                        item.backgroundColor = new Color(0.949f, 0.973f, 1, 1);
                        item.background = true;
                        item.SetHint(string.Empty);
                        // The font size is multiplied and truncated to an int; for example, size
                        // 20 becomes 50, and SetOriginalColors divides by the same factor to get
                        // back to 20.
                        item.SetFontSize((int) (item.fontSize * screenshotFontMultiplier));
                        item.SetNonTextComponentsVisible(false);
                        item.SetSelectedState(TextSelectedState.None);
                        for (i = 0; i < item.lines.Length; i++)
                        {
                            if ((item.lines[i] != null))
                            {
                                // Widths and symbol scales of both ends of each line are tripled
                                // here and divided by 3 in SetOriginalColors, so the two factors
                                // must stay equal.
                                item.lines[i].@base.lineWidth = item.lines[i].@base.lineWidth * screenshotLineMultiplier;
                                item.lines[i].peak.lineWidth = item.lines[i].peak.lineWidth * screenshotLineMultiplier;
                                item.lines[i].@base.symbolScale = item.lines[i].@base.symbolScale * screenshotLineMultiplier;
                                item.lines[i].peak.symbolScale = item.lines[i].peak.symbolScale * screenshotLineMultiplier;
                            }
                        }
                    }
                    else
                    {
                        item.StoreVisible();
                        item.visible = false;
                        textPos = item.GetGUITextComponent().transform.position;
                        if (!item.@fixed && !(item.GetGUITextComponent().material.color.a <= kConstants.TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD || textPos.x < 0 || textPos.x > 1 || textPos.y < 0 || textPos.y > 1))
                        {
                            foreach (var line in item.lines)
                            {
                                if (line && line.@base.@object == item.gameObject)
                                {
                                    line.StoreVisible();
                                    line.visible = false;
                                }
                            }
                            
                            continue;
                        }
                        
                        foreach (var line in item.lines)
                        {
                            if (line)
                            {
                                line.StoreVisible();
                                line.visible = false;
                            }
                        }
                    }
                }
                
                foreach (var item in k.textManager.text3Ds)
                {
                    item.StoreVisible();
                    item.visible = false;
                }
            }
            else if (type == ExerciseExportType.Quiz)
            {
                // Quiz exports hide every 2D text, every line of the text manager and every 3D
                // text.
                foreach (var item in text2Ds)
                {
                    item.StoreVisible();
                    item.visible = false;
                }
                
                foreach (var item in k.textManager.lines)
                {
                    item.StoreVisible();
                    item.visible = false;
                }
                
                foreach (var item in k.textManager.text3Ds)
                {
                    item.StoreVisible();
                    item.visible = false;
                }
            }
            
            // The event carries the type as its first element, which is the element
            // OnScreenshotModeEnabled reads.
            k.events.DoCustomEvent("OnScreenshotModeEnabled", new object[] {type, null});
        }
    }
    
    public override void SetOriginalColors(ExerciseExportType type)
    {
        // Nothing was restyled since the last restore, so there is nothing to put back.
        if (!hasScreenshotColors)
        {
            return;
        }
        int i = default(int);
        var textPos = default(Vector3);
        kText2D[] text2Ds = k.windowExerciseExport.GetText2DsByCurrentCamera();
        // The restore branch is chosen by the type passed in, so it must be the type used to
        // restyle; the flag alone does not record which restyle ran.
        if (type == ExerciseExportType.None || type == ExerciseExportType.Pair || type == ExerciseExportType.Complete)
        {
            foreach (var item in text2Ds)
            {
                item.textColor = item.GetOriginalTextColor();
                item.background = item.GetOriginalBackground();
            }
            
            // Line colours are set again from each line's peak and base colours, both on the
            // LineRenderer and on its symbols.
            foreach (var item in k.textManager.lines)
            {
                LineRenderer lrend = null;
                lrend = (LineRenderer) item.GetComponent(typeof(LineRenderer));
                lrend.SetColors(item.peak.color, item.@base.color);
                item.SetSymbolsColor(item.peak.color, item.@base.color);
            }
        }
        else if (type == ExerciseExportType.Place)
        {
            foreach (var item in text2Ds)
            {
                item.visible = item.GetStoredVisible();
                textPos = item.GetGUITextComponent().transform.position;
                // This test must match the one in SetScreenshotColors, because it chooses which
                // lines had their visibility stored and may now be restored.
                if (!item.@fixed && !(item.GetGUITextComponent().material.color.a <= kConstants.TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD || textPos.x < 0 || textPos.x > 1 || textPos.y < 0 || textPos.y > 1))
                {
                    foreach (var line in item.lines)
                    {
                        if (line && line.@base.@object == item.gameObject) line.visible = line.GetStoredVisible();
                    }
                    
                    continue;
                }
                
                foreach (var line in item.lines)
                {
                    if (line) line.visible = line.GetStoredVisible();
                }
            }
            
            foreach (var item in k.textManager.text3Ds)
            {
                item.visible = item.GetStoredVisible();
            }
        }
        else if (type == ExerciseExportType.Choice)
        {
            var textRight = k.windowExerciseExport.GetSelectedTextRight();
            var textsWrong = k.windowExerciseExport.GetSelectedTextWrong();
            foreach (var item in text2Ds)
            {
                if ((item == textRight))
                {
                    // Dividing by the same multiplier reverses the enlargement, for example 50
                    // times 0.4 gives 20.
                    item.SetFontSize((int) (item.fontSize * (1.0f / screenshotFontMultiplier)));
                    // The restored answer text gets white text and a fixed background colour, not
                    // the colours it had before the shot.
                    item.ResetBackgroundTexture();
                    item.SetBackgroundAlphaModifier(true);
                    item.textColor = Color.white;
                    item.backgroundColor = new Color(0, 1, 0, 0.5f);
                    item.background = true;
                    item.SetNonTextComponentsVisible(true);
                    for (i = 0; i < item.lines.Length; i++)
                    {
                        if ((item.lines[i] != null))
                        {
                            item.lines[i].@base.lineWidth = item.lines[i].@base.lineWidth * (1.0f / screenshotLineMultiplier);
                            item.lines[i].peak.lineWidth = item.lines[i].peak.lineWidth * (1.0f / screenshotLineMultiplier);
                            item.lines[i].@base.symbolScale = item.lines[i].@base.symbolScale * (1.0f / screenshotLineMultiplier);
                            item.lines[i].peak.symbolScale = item.lines[i].peak.symbolScale * (1.0f / screenshotLineMultiplier);
                        }
                    }
                }
                else
                {
                    // IndexOf returns a negative value when the text is not among the wrong
                    // answers; such texts get their original colours back, while wrong answers get
                    // white text on a fixed background.
                    if (System.Array.IndexOf(textsWrong, item) < 0)
                    {
                        item.textColor = item.GetOriginalTextColor();
                        item.backgroundColor = item.GetOriginalBackgroundColor();
                        item.background = item.GetOriginalBackground();
                    }
                    else
                    {
                        item.textColor = Color.white;
                        item.backgroundColor = new Color(1, 0, 0, 0.5f);
                        item.background = true;
                    }
                    
                    // Visibility and lines are then restored with the same live test as in the
                    // Place branch.
                    item.visible = item.GetStoredVisible();
                    textPos = item.GetGUITextComponent().transform.position;
                    if (!item.@fixed && !(item.GetGUITextComponent().material.color.a <= kConstants.TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD || textPos.x < 0 || textPos.x > 1 || textPos.y < 0 || textPos.y > 1))
                    {
                        foreach (var line in item.lines)
                        {
                            if (line && line.@base.@object == item.gameObject) line.visible = line.GetStoredVisible();
                        }
                        
                        continue;
                    }
                    
                    foreach (var line in item.lines)
                    {
                        if (line) line.visible = line.GetStoredVisible();
                    }
                }
            }
            
            foreach (var item in k.textManager.text3Ds)
            {
                item.visible = item.GetStoredVisible();
            }
            
            k.textManager.UpdateTexts();
        }
        else if (type == ExerciseExportType.Quiz)
        {
            foreach (var item in text2Ds)
            {
                item.visible = item.GetStoredVisible();
            }
            
            foreach (var item in k.textManager.lines)
            {
                item.visible = item.GetStoredVisible();
            }
            
            foreach (var item in k.textManager.text3Ds)
            {
                item.visible = item.GetStoredVisible();
            }
        }
        
        // The event is raised with a single null argument, and the flag is cleared last so the
        // next SetScreenshotColors call restyles again.
        k.events.DoCustomEvent("OnScreenshotModeDisabled", new object[1]);
        hasScreenshotColors = false;
    }
    
    public override void SetTexts()
    {
        // The placeholder is replaced only when the language data has the key; otherwise the
        // current value stays.
        if (kJson.JsonContainsKey(kData.language.service, "windows/exerciseExportItems/questionMark")) questionMarkChar = kJson.JsonToString(kData.language.service["windows"]["exerciseExportItems"]["questionMark"]);
    }
    
    public override void OnScreenshotModeEnabled(object[] @params)
    {
        // The type comes from the first element of the event arguments and is kept for the restore
        // that DisableFullscreenMode runs after the capture.
        type = (ExerciseExportType) @params[0];
        if (k.virtualJoystick.IsAttached()) k.virtualJoystick.SetActive(false);
        StartCoroutine_Auto(Shot(true));
    }
    
    public override void OnScreenshotModeDisabled()
    {
        if (k.virtualJoystick.IsAttached()) k.virtualJoystick.SetActive(true);
        // Clearing the flag means a later DisableFullscreenMode no longer leaves full screen.
        switchToFullScreen = false;
    }
    
    public override void OnBeforeCameraChange()
    {
        // Screenshot mode is turned off through the control before the camera changes.
        if (kGlobals.screenshot) k.control.SetScreenshot(false);
    }
    
    public override void OnLanguageChanged()
    {
        // Reloads the placeholder so the next Choice export uses the new language.
        SetTexts();
    }
    public override void Main() {}
}
