/*
 * Runs a letter-finding quiz: the player clicks a cube and the quiz checks whether that cube's
 * sound matches the sound currently being asked. SettingUp pairs each cube with its sound by
 * matching names against the current game data's order, and the game flow (enter, start, next
 * question, exit) works on those pairs. Each active frame, Update casts a ray from the mouse and
 * starts UpdateClick, which colours the clicked cube green or red. The shared isClickable flag
 * blocks new clicks until the current answer has played out.
 */
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
[ExecuteInEditMode]
public class LogicBetuKeresoAlphabet : Logic
{
    public GameDataManagerAlphabet gameDataManager;
    public GameDataAlphabet gameData;

    public WindowQuizBetuKereso windowQuizBetuKereso;
    public Camera menuGameCamera;
    public Camera betukFeladatGameCamera;
    public BetuKeresoEditorClass editor;
    public LetterStruct[] letterStruct;
    public GameObject[] cubeObjectsParent;
    public GameObject[] soundObjectsParent;

    public int questionIndex;
    public float selectionSpeed;
    public Color highlightColor;
    public Color selectionColor;
    public float colorLerpProgress;

    protected CommonClickHandler commonClickHandler;
    /// <summary>
    /// Starts empty so UpdateClick does nothing until Update has recorded a raycast hit.
    /// </summary>
    RaycastHit[] hits;
    kCameraControl activeCamera;
    /// <summary>
    /// The cube colour captured before any highlighting, used to restore cubes after a wrong answer
    /// or a reset.
    /// </summary>
    Color originalColor;
    /// <summary>
    /// Set false when a click is accepted and set true again only when that click's sequence ends.
    /// </summary>
    bool isClickable;


    public LogicBetuKeresoAlphabet()
    {
        editor = new BetuKeresoEditorClass();
        selectionSpeed = 5.0f;
        // Green target for a correct cube; selectionColor below is the red target for a wrong one.
        highlightColor = new Color(50 / 255.0f, 180 / 255.0f, 50 / 255.0f, 1.0f);
        selectionColor = new Color(180 / 255.0f, 50 / 255.0f, 50 / 255.0f, 1.0f);
        hits = new RaycastHit[0];
        isClickable = true;
    }

    public override void AwakeEditor()
    {
        // The letter-sound pairing is rebuilt only when the editor's update flag is set.
        if (editor.update)
            SettingUp();
    }

    public override void ActivateBetuKeresoCubes()
    {
        // Only the cube parent at the current game data index stays active; every other parent is
        // hidden, and null slots are skipped.
        for(int i = 0; i < cubeObjectsParent.Length; i++)
            if (cubeObjectsParent[i] != null)
                if(i != gameDataManager.gameDataIndex)
                    cubeObjectsParent[i].SetActive (false);
                else
                    cubeObjectsParent[i].SetActive(true);
    }

    public override void SettingUp()
    {
        gameData = gameDataManager.GetCurrentGameData ();
        // Nothing is rebuilt when the sound parent for the current index is missing.
        if (soundObjectsParent [gameDataManager.gameDataIndex]) {
            ActivateBetuKeresoCubes ();
            Component[] cubes = cubeObjectsParent [gameDataManager.gameDataIndex].GetComponentsInChildren (typeof(Transform));
            Component[] sound = soundObjectsParent [gameDataManager.gameDataIndex].GetComponentsInChildren (typeof(Transform));
            // One entry per item in gameData.order, in the same order, so letterStruct[i] always
            // refers to order[i].
            letterStruct = new LetterStruct[gameData.order.Length];
            for (int i = 0; i < letterStruct.Length; i++) {
                Transform currentTransform = null;
                // Index 0 is skipped because the result also holds the parent's own Transform.
                // Only direct children whose name matches order[i] are taken.
                for (int j = 1; j < sound.Length; j++) {
                    currentTransform = (cubes [j] as Transform);
                    if (currentTransform.parent == cubeObjectsParent [gameDataManager.gameDataIndex].transform && gameData.order [i].name == currentTransform.name) {
                        letterStruct [i] = new LetterStruct ();
                        letterStruct [i].cube = currentTransform.gameObject;
                        letterStruct [i].name = currentTransform.name;
                        break;
                    }
                }
                // Finds the sound child with the same name as the cube just matched, again
                // skipping the parent's own Transform at index 0.
                for (int j = 0; j < sound.Length - 1; j++) {
                    currentTransform = (sound [j + 1] as Transform);
                    if (currentTransform.parent == soundObjectsParent [gameDataManager.gameDataIndex].transform && letterStruct [i].name == currentTransform.name) {
                        letterStruct [i].sound = currentTransform.gameObject;
                        break;
                    }
                }
            }
        }
    }

    public override void DoEnterLogic(bool needReset)
    {
        windowQuizBetuKereso.AwakeEditor();
        windowQuizBetuKereso.Hide();
        // Reads the untinted colour from the first cube before any highlighting is applied.
        originalColor = letterStruct[0].cube.GetComponent<Renderer>().material.color;

        // Index 0 shows the menu camera. Any other index starts the game at once with every letter
        // in play (selectedIndex = last index).
        if (gameDataManager.gameDataIndex == 0) {
            StartCoroutine(DoSwitchCamera(menuGameCamera.gameObject.name, 0.0f));
            base.DoEnterLogic (true);
        }
        else {
            base.DoEnterLogic (true);
            ActivateBetuKeresoCubes ();
            BetuKeresoStartGame (gameData.order.Length - 1);
        }
    }

    public override void BetuKeresoStartGame(int selectedIndex)
    {
        // Restarts at the first question and unlocks clicking before the cubes are reset and
        // shown.
        questionIndex = 0;
        isClickable = true;
        windowQuizBetuKereso.SetScores(questionIndex + 1, 0, questionIndex, windowQuizBetuKereso.characterSounds.Length);
        originalColor = letterStruct[0].cube.GetComponent<Renderer>().material.color;
        ActivateAllCubes();
        StartCoroutine(DoSwitchCamera(betukFeladatGameCamera.gameObject.name, 0.0f));
        // Hides every pair above selectedIndex. For example, with 10 letters and selectedIndex 4,
        // entries 9 down to 5 are hidden and 0–4 stay in play.
        for (int i = letterStruct.Length - 1; i > selectedIndex; i--)
        {
            letterStruct[i].cube.SetActive(false);
            letterStruct[i].sound.SetActive(false);
        }
        windowQuizBetuKereso.SetButtonState(QuizButtonState.Waiting);
        // Loads the audio for the letters still in play. The window is shown only after this
        // coroutine is started.
        StartCoroutine(windowQuizBetuKereso.LoadCurrentAudios(selectedIndex));
        windowQuizBetuKereso.Show();
    }

    public override IEnumerator BetuKeresoStartNextCharacterGame()
    {
        // The short pause keeps the next sound from starting while the previous cube is still
        // disappearing.
        yield return new WaitForSeconds(0.5f);
        // Moves on while sounds remain. After the last one, the window switches to its evaluate
        // state instead of asking again.
        if (questionIndex < windowQuizBetuKereso.characterSounds.Length - 1)
        {
            questionIndex++;
            ResetCubeColor();
            isClickable = true;
            windowQuizBetuKereso.SetScores(questionIndex + 1, 0, questionIndex, windowQuizBetuKereso.characterSounds.Length);
            StartCoroutine (windowQuizBetuKereso.PlayAudio(windowQuizBetuKereso.randomCharacterSounds[questionIndex]));
        }
        else
        {
            windowQuizBetuKereso.SetButtonState (QuizButtonState.Evaluate);
            windowQuizBetuKereso.UpdateTexts ();
        }
    }


    public override void ActivateAllCubes()
    {
        for (int i = 0; i < letterStruct.Length; i++) {
            letterStruct[i].cube.SetActive(true);
            letterStruct[i].sound.SetActive(true);
            // Restores both visibility and colour, which undoes the hiding done in
            // BetuKeresoStartGame and the tinting done in UpdateClick.
            letterStruct[i].cube.GetComponent<Renderer>().material.color = originalColor;
        }
        ResetCubeColor();
    }

    public override void ResetCubeColor()
    {
        for(int i = 0; i < letterStruct.Length; i++)
            letterStruct[i].cube.GetComponent<Renderer>().material.color = originalColor;
    }

    public override void DoExitLogic(bool needReset)
    {
        windowQuizBetuKereso.Hide();
        ActivateAllCubes();
        // Index 0 keeps its cube parent active, matching the menu-camera path in DoEnterLogic.
        if (gameDataManager.gameDataIndex != 0)
            cubeObjectsParent [gameDataManager.gameDataIndex].SetActive(false);
        base.DoExitLogic (needReset);
    }

    public override void DoContinueLogic()
    {
        base.DoContinueLogic();
    }

    public override void DoGetCurrentQuestion()
    {
        base.DoGetCurrentQuestion();
    }
    
    public override void DoStartCurrentQuestion()
    {
        base.DoStartCurrentQuestion();
    }

    public override void Awake()
    {
        base.Awake();
        // Created here, before AwakeEditor runs, because Update calls it every active frame.
        commonClickHandler = new CommonClickHandler(10, 0.05f / 2.0f);
        AwakeEditor();
    }
    
    public override void Start()
    {
        base.Start();
    }
    
    public override void Update()
    {
        base.Update();
        if (isActive)
        {
            commonClickHandler.Update();
            // The ray uses whichever camera the camera manager currently reports and only hits
            // layers in that camera's culling mask.
            activeCamera = k.cameraManager.GetCurrentCamera();
            RaycastHit hit = new RaycastHit();
            // Cleared every frame, so hits holds at most the one hit from this frame.
            hits = new RaycastHit[0];
            if (Physics.Raycast(activeCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, activeCamera.GetComponent<Camera>().cullingMask))
            {
                hits = (RaycastHit[])RuntimeServices.AddArrays(typeof(RaycastHit), hits, new RaycastHit[] { hit });
                // A new UpdateClick coroutine starts on every frame the cursor is over something.
                // Only clicks made while isClickable is true go any further.
                StartCoroutine(UpdateClick());
            }
            // Clears the click state after this frame has read it.
            commonClickHandler.Reset();
        }
    }

    public virtual IEnumerator UpdateClick()
    {
        float minDistance = Mathf.Infinity;
        for (int i = 0; i < hits.Length; i++)
        {
            RaycastHit hit = hits[i];
            int sameSoundCubeIndex = -1;
            int anotherSoundCubeIndex = -1;
            // The shared progress value is rewound only once a previous fade has pushed it past 1.
            if (colorLerpProgress > 1.0f)
                colorLerpProgress = 0;
            // Sorts the hit cube into one of two cases. If its sound is the current question's
            // sound, it goes to sameSoundCubeIndex; otherwise it goes to anotherSoundCubeIndex. A
            // hit that is not a cube leaves both at -1.
            for (int j = 0; j < letterStruct.Length; j++)
                if (hit.collider.gameObject == letterStruct[j].cube && windowQuizBetuKereso.randomCharacterSounds.Length > 0)
                {
                    if (letterStruct[j].sound == windowQuizBetuKereso.randomCharacterSounds[questionIndex])
                    {
                        sameSoundCubeIndex = j;
                        break;
                    }
                    else
                    {
                        anotherSoundCubeIndex = j;
                        break;
                    }
                }
            if (commonClickHandler.leftButton.click && isClickable)
            {
                isClickable = false;
                if (sameSoundCubeIndex != -1)
                {
                    Renderer highlightedCube = letterStruct[sameSoundCubeIndex].cube.GetComponent<Renderer>();
                    if (highlightedCube.material.color != highlightColor)
                    {
                        // No yield happens inside this loop, so it finishes in one frame. For
                        // example, with selectionSpeed 5 and a 0.02 s deltaTime, progress grows by
                        // 0.1 per step until it reaches 1. Color.Lerp clamps t, so the cube ends
                        // exactly at highlightColor.
                        while (colorLerpProgress < 1.0f)
                        {
                            colorLerpProgress += Time.deltaTime * selectionSpeed;
                            highlightedCube.material.color = Color.Lerp(highlightedCube.material.color, highlightColor, colorLerpProgress);
                        }
                        yield return new WaitForSeconds(1.0f);
                        // After a one-second pause the correct pair is removed from play, so it
                        // cannot be picked again later. The next question then re-enables
                        // clicking.
                        letterStruct[sameSoundCubeIndex].cube.SetActive(false);
                        letterStruct[sameSoundCubeIndex].sound.SetActive(false);
                        StartCoroutine(BetuKeresoStartNextCharacterGame());                        
                    }
                }
                else if (anotherSoundCubeIndex != -1)
                {
                    Renderer selectedCube = letterStruct[anotherSoundCubeIndex].cube.GetComponent<Renderer>();
                    if (selectedCube.material.color != selectionColor)
                    {
                        while (colorLerpProgress < 1.0f)
                        {
                            colorLerpProgress += Time.deltaTime * selectionSpeed;
                            selectedCube.material.color = Color.Lerp(selectedCube.material.color, selectionColor, colorLerpProgress);
                        }
                        yield return new WaitForSeconds(1.0f);
                        // Rewound so the fade back to originalColor runs; without this the loop
                        // below would be skipped.
                        colorLerpProgress = 0;
                        while (colorLerpProgress < 1.0f)
                        {
                            colorLerpProgress += Time.deltaTime * selectionSpeed;
                            selectedCube.material.color = Color.Lerp(selectedCube.material.color, originalColor, colorLerpProgress);
                        }
                        // A wrong pick only costs time: the cube returns to its original colour
                        // and the same question stays open.
                        isClickable = true;
                    }
                }
                else
                    isClickable = true;
            }
        }
    }

    public override void ResetLogic()
    {
        base.ResetLogic();
    }
    
    public override void ResetData()
    {
        base.ResetData();
    }
    
    public override void ResetWindows()
    {
        base.ResetWindows();
    }
    
    public override void OnLanguageChanged()
    {
        // Takes the current cube colour first, so the exit and the re-activation below restore
        // that colour.
        originalColor = letterStruct[0].cube.GetComponent<Renderer>().material.color;
        DoExitLogic(true);
        // Rebuilds the letter-sound pairs for the new language before cubes are re-activated and
        // questions are fetched again.
        SettingUp();
        ActivateAllCubes();
        windowQuizBetuKereso.AwakeEditor();
        DoGetQuestions();
    }

	public override void Main ()
	{
	}
}
