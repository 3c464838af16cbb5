using UnityEngine;

[System.Serializable]
public class LogicColorData {

    //Name of the color
    public string name;

    //Array of the clips, which should be triggered
    public AnimationClip[] clips;

    //Id icon of this color on the palette 
    public Texture2D paletteElement;

    //Is the color currently visible
    public bool active;

    //Storage of the last state(active or not) of the color
    public bool lastActive;

    //Refererence color of this color
    public Color color;

    //Event which trigger the color change
    public TemplateEvent triggerEvent;

    //Init color
    public LogicColorData()
    {
        // Empty arrays rather than null let loops over clips run without checks.
        clips = new AnimationClip[] { };
        color = new Color(0f, 0f, 0f, 1f);
    }
}

[System.Serializable]
public class LogicColorCameraData {

    //The camera for the logic
    public Camera camera;

    //The color camera culling mask for cube color
    public LayerMask lightOnMask;

    //The color camera culling maks for normal color
    public LayerMask lightOffMask;
}

[System.Serializable]
public class LogicColorTextData {

    //Cube color text
    public kText2D textLightOn;

    //Cube color text alpha
    public float textLightOnAlpha;

    //Normal color text
    public kText2D textLightOff;

    //Normal color text alpha
    public float textLightOffAlpha;

    //Active color debug text
    public kText2D textColor;

    //Perception color debug text
    public kText2D textPerception;

    //Text fade effect speed
    public float fadeSpeed;

    //Init this class
    public LogicColorTextData()
    {
        // Used as Lerp speed times deltaTime, so 4 closes roughly 4/60 of the gap per frame at 60
        // fps.
        fadeSpeed = 4;
    }
}

[System.Serializable]
public class LogicColor : Logic {

    //Id for the GUI debug texture
    public bool guiOn;

    //Palette playable in this puzzle
    public Texture2D palette;

    //The animations, which should be managed
    public Animation[] animations;

    //Current clip time for the animations
    public float[] clipTimeOffsets;

    //Array of the default clip, which should be used without a color
    public AnimationClip[] defaultClips;

    //Color datas which should be used in the puzzle
    public LogicColorData[] colorData;

    //Controls the palette rect
    public Rect paletteRect;

    //The index of the current color index
    public int currentIndex;

    //Dragon button, which toggles between color states
    public CornerButton cornerButton;

    //Last handled state of the dragon button
    protected bool cornerButtonState;

    //Controls the color camera based on the colors
    public LogicColorCameraData[] cameraData;

    //Controls the colors text data
    public LogicColorTextData textData;

    //Child reference
    protected WindowLogicColor windowLogicColor;

    //Controls the high saturation value
    public float highSaturation;

    //Cotnrols the low saturation value
    public float lowSaturation;

    //Controls the perception rect
    public Rect perceptionRect;

    //Controls the background texture for the perception
    public Texture2D perceptionBackgroundTexture;

    //Backup of the original palette rect
    protected Rect originalPaletteRect;

    //Backup of the original perception rect
    protected Rect originalPerceptionRect;

    //Texture from the seen color
    protected Texture2D perceptionTexture;

    //Init this class
    public LogicColor()
    {
        animations = new Animation[] { };
        clipTimeOffsets = new float[] { };
        defaultClips = new AnimationClip[] { };
        colorData = new LogicColorData[] { };
        // These are default rects in unscaled units; OnSkinChanged rescales them from the Awake
        // backups.
        paletteRect = new Rect(10, 160, 170, 155);
        cameraData = new LogicColorCameraData[] { };
        textData = new LogicColorTextData();
        highSaturation = 0.3f;
        lowSaturation = 0.25f;
        perceptionRect = new Rect(0, 380, 93, 50);
        originalPaletteRect = new Rect(0, 0, 0, 0);
        originalPerceptionRect = new Rect(0, 0, 0, 0);
    }

    //Init the logic color
    public override void Awake()
    {
        // Backups are taken before any skin scaling so repeated skin changes never compound the
        // scale.
        originalPaletteRect = paletteRect;
        originalPerceptionRect = perceptionRect;

        base.Awake();

        //Deactivate all of the colors
        for (int i = 0; i < colorData.Length; i++)
        {
            // Only the colour at currentIndex starts active; lastActive false makes Update treat
            // it as a change and set up its animations.
            if (i == currentIndex)
            {
                colorData[i].active = true;
                colorData[i].lastActive = false;
            }
            else
            {
                colorData[i].active = false;
                colorData[i].lastActive = false;
            }
        }
        // Offsets are grown to match the animations so RestartAnimations can index them; existing
        // values are lost when grown.
        if (clipTimeOffsets.Length < animations.Length)
            clipTimeOffsets = new float[animations.Length];
        windowLogicColor = (WindowLogicColor)FindObjectOfType(typeof(WindowLogicColor));
    }

    //Control the toggles of the dragon button
    public override void UpdateCornerButton()
    {
        int i;
        // The masks and texts only change when the button state differs from the last handled one.
        if (cornerButton && cornerButton.state != cornerButtonState)
        {
            for (i = 0; i < cameraData.Length; ++i)
                if (cornerButton.state)
                {
                    cameraData[i].camera.cullingMask = cameraData[i].lightOnMask;
                    textData.textLightOnAlpha = 1;
                    textData.textLightOffAlpha = 0;
                }
                else
                {
                    cameraData[i].camera.cullingMask = cameraData[i].lightOffMask;
                    textData.textLightOnAlpha = 0;
                    textData.textLightOffAlpha = 1;
                }
            RestartAnimations();
            cornerButtonState = cornerButton.state;
        }
    }

    //Control the color texts
    public override void UpdateTexts()
    {
        // The alpha eases toward its target each frame rather than jumping, giving a fade.
        textData.textLightOn.textColor.a = Mathf.Lerp(textData.textLightOn.textColor.a, textData.textLightOnAlpha, Time.deltaTime * textData.fadeSpeed);
        textData.textLightOff.textColor.a = Mathf.Lerp(textData.textLightOff.textColor.a, textData.textLightOffAlpha, Time.deltaTime * textData.fadeSpeed);
        if (isActive)
        {
            textData.textColor.visible = true;
            textData.textPerception.visible = true;
        }
        else
        {
            textData.textColor.visible = false;
            textData.textPerception.visible = false;
        }
        // With no colour selected (-1) the light on and light off texts are both hidden.
        if (currentIndex == -1)
        {
            textData.textLightOn.visible = false;
            textData.textLightOff.visible = false;
        }
        else
        {
            textData.textLightOn.visible = true;
            textData.textLightOff.visible = true;
        }
    }

    //Handles the camera fade in event
    public override void OnCameraFadingIn(object[] _params)
    {
        // Setting the handled state to the opposite forces UpdateCornerButton to reapply masks on
        // the next update.
        cornerButtonState = !cornerButton.state;
        RestartAnimations();
    }

    //Construct the logic
    public override void DoEnterLogic(bool needReset)
    {
        base.DoEnterLogic(needReset);
        SetupAnimations();
        StartAnimations();
    }

    //Handles the continue logic event
    public override void DoContinueLogic()
    {
        base.DoContinueLogic();
        SetupAnimations();
        StartAnimations();
    }

    //Setup the animations
    public override void SetupAnimations()
    {
        int i, j;
        for (i = 0; i < animations.Length; ++i)
        {
            bool found = false;
            // Each animation gets the first clip of the current colour that it contains; with no
            // colour the default clips are searched instead. An animation with no match keeps its
            // previous clip.
            if (currentIndex > -1)
            {
                for (j = 0; j < colorData[currentIndex].clips.Length; ++j)
                {
                    foreach (AnimationState state in animations[i])
                    {
                        if (state.clip == colorData[currentIndex].clips[j])
                        {
                            animations[i].clip = colorData[currentIndex].clips[j];
                            found = true;
                        }
                        if (found)
                            break;
                    }
                    if (found)
                        break;
                }
            }
            else
            {
                for (j = 0; j < defaultClips.Length; ++j)
                {
                    foreach (AnimationState state in animations[i])
                    {
                        if (state.clip == defaultClips[j])
                        {
                            animations[i].clip = defaultClips[j];
                            found = true;
                        }
                        if (found)
                            break;
                    }
                    if (found)
                        break;
                }
            }
        }
    }

    //Start the animation
    public override void StartAnimations()
    {
        int i;
        for (i = 0; i < animations.Length; ++i)
            animations[i].Play();
    }

    //Handles the animation restart events
    public override void RestartAnimations()
    {
        int i;
        for (i = 0; i < animations.Length; ++i)
        {
            animations[i].Play();
            // Playback is moved to the stored offset so restarted clips stay in step with one
            // another.
            animations[i][animations[i].clip.name].time = clipTimeOffsets[i];
        }
    }

    //Get the current question
    public override void DoGetCurrentQuestion()
    {
        base.DoGetCurrentQuestion();
    }

    //Start the current question
    public override void DoStartCurrentQuestion()
    {
        base.DoStartCurrentQuestion();
    }

    //Refresh the logic
    public override void Update()
    {
        base.Update();

        int i, j;
        if (isActive)
        {
            // Activating a colour makes it the only active one; deactivating the current one
            // leaves none active with currentIndex -1.
            for (i = 0; i < colorData.Length; ++i)
                if (colorData[i].active != colorData[i].lastActive)
                {
                    if (colorData[i].active)
                    {
                        currentIndex = i;

                        for (j = 0; j < colorData.Length; ++j)
                            if (j != i)
                            {
                                colorData[j].active = false;
                                colorData[j].lastActive = false;
                            }
                        colorData[i].lastActive = true;
                    }
                    else
                    {
                        currentIndex = -1;
                        for (j = 0; j < colorData.Length; ++j)
                        {
                            colorData[j].active = false;
                            colorData[j].lastActive = false;
                        }
                    }
                    SetupAnimations();
                    RestartAnimations();
                }
        }
        UpdateCornerButton();
        UpdateTexts();
        UpdatePerceptionTexture();
    }

    //Handles the button click events
    public override void ButtonColorClick(object[] _params)
    {
        string buttonName = (string)_params[0];
        int i;
        bool found = false;
        for (i = 0; i < colorData.Length; ++i)
        {
            if (colorData[i].name == buttonName)
            {
                colorData[i].active = true;
                found = true;
                break;
            }
        }
        if (!found)
        {
            // These two names set the brightness mode instead of a colour.
            if (buttonName == "magas")
            {
                found = true;
                cornerButton.state = true;
            }
            if (buttonName == "alacsony")
            {
                found = true;
                cornerButton.state = false;
            }
        }
        // Any unknown name clears every colour; Update then sets currentIndex to -1.
        if (!found)
        {
            for (i = 0; i < colorData.Length; ++i)
                colorData[i].active = false;
        }
    }

    //Update the GUI in case of debug texture
    public override void OnGUI()
    {
        int i;
        if (isActive && guiOn)
        {
            //Palette
            Rect paletteResizedRect = new Rect(kScreen.rect.left + paletteRect.x, kScreen.rect.bottom - paletteRect.y - paletteRect.height, paletteRect.width, paletteRect.height);
            if (palette)
                GUI.DrawTexture(paletteResizedRect, palette);
            for (i = 0; i < colorData.Length; ++i)
                if (colorData[i].paletteElement && colorData[i].active)
                    GUI.DrawTexture(paletteResizedRect, colorData[i].paletteElement);

            if (Event.current.type == EventType.MouseDown && (paletteResizedRect.Contains(Event.current.mousePosition)))
            {
                Vector2 posOnPalette = Event.current.mousePosition - new Vector2(paletteResizedRect.x, paletteResizedRect.y);
                // The click is mirrored, scaled to texture pixels and mirrored back on x, leaving
                // only y flipped, to match bottom-up texture coordinates.
                posOnPalette.x = paletteResizedRect.width - posOnPalette.x;
                posOnPalette.y = paletteResizedRect.height - posOnPalette.y;
                posOnPalette.x = posOnPalette.x * ((float)palette.width / (float)paletteResizedRect.width);
                posOnPalette.y = posOnPalette.y * ((float)palette.height / (float)paletteResizedRect.height);
                posOnPalette.x = (float)palette.width - posOnPalette.x;
                for (i = 0; i < colorData.Length; ++i)
                    if (colorData[i].paletteElement.GetPixelBilinear(posOnPalette.x / ((float)palette.width + 0.00001f), posOnPalette.y / ((float)palette.height + 0.00001f)).a == 1)
                    {
                        colorData[i].active = !colorData[i].active;
                        break;
                    }
            }

            //Perception
            if (perceptionTexture)
            {
                Rect perceptionResizedRect = new Rect(kScreen.rect.left + perceptionRect.x, kScreen.rect.bottom - perceptionRect.y - perceptionRect.height, perceptionRect.width, perceptionRect.height);
                if (perceptionBackgroundTexture)
                {
                    int borderSize = 1;
                    // The background is 1 pixel larger on every side to frame the colour swatch.
                    Rect backgroundResizedRect = new Rect(perceptionResizedRect.x - borderSize, perceptionResizedRect.y - borderSize, perceptionResizedRect.width + borderSize * 2, perceptionResizedRect.height + borderSize * 2);
                    GUI.DrawTexture(backgroundResizedRect, perceptionBackgroundTexture);
                }
                GUI.DrawTexture(perceptionResizedRect, perceptionTexture);
            }
        }
    }

    // Update the debug texture for the seen color
    public override void UpdatePerceptionTexture()
    {
        // A 1x1 texture is created once and reused to hold the seen colour.
        if (!perceptionTexture)
            perceptionTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        perceptionTexture.SetPixel(0, 0, GetSeenColor());
        perceptionTexture.Apply();
        if (windowLogicColor)
            windowLogicColor.image = perceptionTexture;
    }

    //Get the seen color based on the active color
    public override Color GetSeenColor()
    {
        if (currentIndex > -1)
        {
            Color newColor = colorData[currentIndex].color;
            if (cornerButton)
            {
                // Each channel becomes all-or-nothing: in high mode on channels are 1 and off ones
                // 0; in low mode on channels are highSaturation and off ones lowSaturation, so red
                // becomes (0.3, 0.25, 0.25) by default.
                float activeRatio = (!cornerButton.state) ? highSaturation : 1.0f;
                float deactiveRatio = (!cornerButton.state) ? lowSaturation : 0.0f;
                newColor.r = (newColor.r <= 0) ? deactiveRatio : activeRatio;
                newColor.g = (newColor.g <= 0) ? deactiveRatio : activeRatio;
                newColor.b = (newColor.b <= 0) ? deactiveRatio : activeRatio;
            }

            return newColor;
        }
        // Black is returned when no colour is selected.
        return Color.black;
    }

    //Logic reset event
    public override void ResetLogic()
    {
        base.ResetLogic();
    }

    //Handles the data reset event
    public override void ResetData()
    {
        base.ResetData();
    }

    //Hadnles the window reset event
    public override void ResetWindows()
    {
    }

    //Handles the quiz window reset event
    public override void ResetWindowQuiz()
    {
    }

    //Hadnles the skin change event
    public override void OnSkinChanged()
    {
        // Rects are always scaled from the backups, so a skin size of 2 doubles the defaults, not
        // the previous values.
        paletteRect.x = originalPaletteRect.x * kGlobals.skinSize;
        paletteRect.y = originalPaletteRect.y * kGlobals.skinSize;
        paletteRect.width = originalPaletteRect.width * kGlobals.skinSize;
        paletteRect.height = originalPaletteRect.height * kGlobals.skinSize;

        perceptionRect.x = originalPerceptionRect.x * kGlobals.skinSize;
        perceptionRect.y = originalPerceptionRect.y * kGlobals.skinSize;
        perceptionRect.width = originalPerceptionRect.width * kGlobals.skinSize;
        perceptionRect.height = originalPerceptionRect.height * kGlobals.skinSize;
    }
}
