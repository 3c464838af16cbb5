/*
 * Quiz window for letter sounds: LoadCurrentAudios takes the sounds of the first letters from
 * logicBetuKeresoAlphabet, shuffles their order and plays the first one after a second. Clicking
 * the speaker image replays the sound at currentQuestion, and PlayAudio swaps the speaker icon
 * while a clip plays. The footer shows progress and, on Evaluate, sets restartInbound. Update then
 * restarts the quiz; for gameDataIndex 0 it waits until the camera manager is transitioning toward
 * menuGameCamera.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
[UnityEngine.ExecuteInEditMode]
public class WindowQuizBetuKereso : WindowQuiz
{
	public LogicDragAndDropAlphabet logicDragAndDropAlphabet;
	public LogicBetuKeresoAlphabet logicBetuKeresoAlphabet;
	public GameDataManagerAlphabet gameDataManager;
	public Texture2D image;
	public string soundName;
	public float gameTime;
	public bool playSounds = false;
	
	public GUIStyle imageStyle;
	public GUIStyle buttonStyle;
	public GUIStyle questionStyle;
	public Texture2D usedImage;
	public Texture2D soundImageOn;
	public Texture2D soundImageOff;
	public GameObject[] characterSounds;
	public int[] randomCharacterSoundsIndex;
	public GameObject[] randomCharacterSounds;
	
	public int xmlChildIndex = 1;
	public string taskDescription = string.Empty;
	protected int imageBorder = 5;
	protected Rect desiredImageRect = new Rect(0, 0, 0, 0);
	private float alpha = 1.0f;
	private XMLNode dataNode;
	public kCameraControl menuGameCamera;
	
	public TransitionStruct currentTransition;
	/// <summary>
	/// Set by the footer's Evaluate button and cleared by Update once DoRestartClick has run.
	/// </summary>
	private bool restartInbound = false;	
	public override void Awake ()
	{
		base.Awake();
		AwakeEditor();
	}
	
	public override void AwakeEditor()
	{
		// The speaker starts in its off state; PlayAudio switches it.
		usedImage = soundImageOff;
		if (kData.language.dataXML != null)
		{
			dataNode = kData.language.dataXML.children[xmlChildIndex];
			if (dataNode.HasAttribute("leiras")) taskDescription = dataNode.attributes["leiras"];
		}
	}
	
	public override void Update ()
	{
		base.Update();		
		if(restartInbound)
		{
			if(gameDataManager.gameDataIndex == 0)
			{
				currentTransition = k.cameraManager.GetCurrentTransition();
				// Waits until the camera manager's current transition targets menuGameCamera with
				// smoothTime above 0.5, so the restart follows the camera switch requested in
				// Footer.
				if (menuGameCamera && currentTransition != null && currentTransition.toCamera == menuGameCamera && currentTransition.smoothTime > 0.5f)
				{
					DoRestartClick();
					restartInbound = false;
				}
			}
			else
			{
				// Other game data indices restart on the first Update after the click.
				DoRestartClick();
				restartInbound = false;
			}
			
		}
	}
	
	public override void SetSoundName(string _soundName)
	{
		soundName = _soundName;
	}
	
	public override void SetImage(Texture2D _image)
	{
		image = _image;
	}
	
	public override void SetTime(float _gameTime)
	{
		gameTime = _gameTime;
	}
	
	protected override void ContentQuiz(Rect rect, bool isRTL, Event @event)
	{
		questionStyle = GUI.skin.GetStyle("Quiz Game Question Label");
		// questionUpdated is set only in the right-to-left branch below, so left-to-right layouts
		// call SetQuestion on every pass.
		if (!questionUpdated) SetQuestion(taskDescription);		
		
		ContentImage(rect, isRTL, @event);
				
		if (!textsUpdated)
		{
			GetWindowTitle();
			textsUpdated = true;
		}
	
		if (!questionUpdated)
		{		
			if (isRTL)
			{
				question = kConverter.TextToRTL(rawQuestion, rect.width, questionStyle);
				UpdateHeight();
				questionUpdated = true;
			}
		}
		
		// Unlike the picture quiz, no padding is added: label margins, the label height of
		// question and the speaker image's scaled height. For example, margins 4+4, a 30 px label
		// and a 48 px image give 86.
		int contentHeight = 0;
		
		contentHeight += questionStyle.margin.top;
		int questionHeight = (int)questionStyle.CalcHeight(new GUIContent(question.ToString()), rect.width);
		contentHeight += questionHeight + questionStyle.margin.bottom;
				
		contentHeight = (int)(contentHeight + imageStyle.fixedHeight);
		
		if (!heightUpdated)
		{
			int height = (int)(headerStyle.fixedHeight + footerStyle.fixedHeight + contentStyle.padding.top + contentStyle.padding.bottom + contentHeight + 4); //4: Quiz Game BG padding
			SetSize(width, height);
			heightUpdated = true;
		}
	}
	
	public override IEnumerator LoadCurrentAudios(int selectedIndex)
	{
		characterSounds = new GameObject[]{};
		randomCharacterSoundsIndex = new int[]{};
		randomCharacterSounds = new GameObject[]{};
		
		int x, y;
		// The bound is inclusive: selectedIndex 2 takes letters 0, 1 and 2, giving three sounds
		// and indices [0,1,2].
		for (x=0; x<=selectedIndex; x++)
		{
			characterSounds = (GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), characterSounds, new GameObject[]{logicBetuKeresoAlphabet.letterStruct[x].sound});	
			randomCharacterSoundsIndex = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), randomCharacterSoundsIndex, new int[]{x});
		}
				
		randomCharacterSoundsIndex = logicDragAndDropAlphabet.Randomize(randomCharacterSoundsIndex);
		
		// Maps each shuffled index to its sound; the inner search matches y to the index, so
		// shuffled [2,0,1] yields the sounds of letters 2, 0 and 1.
		for (x=0; x<randomCharacterSoundsIndex.Length; x++)
		{
			for (y=0; y<characterSounds.Length; y++)
			{
				if (randomCharacterSoundsIndex[x] == y)
				{
					randomCharacterSounds = (GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), randomCharacterSounds, new GameObject[]{characterSounds[y]});
					break;
				}
			}	
		}
				
		// After one second the first shuffled sound plays, which is the one question 0 replays.
		yield return new WaitForSeconds(1);
		StartCoroutine(PlayAudio(randomCharacterSounds[0]));
	}
	
	public override void ContentImage(Rect rect, bool isRTL, Event @event)
	{
		if (usedImage)
		{	
			// The skin's box style is given no border and 0.75 of the texture size scaled by
			// skinSize, e.g. a 64 px texture at skinSize 1 is drawn at 48 px.
			imageStyle = GUI.skin.GetStyle("box");
			imageStyle.normal.background = usedImage;
			imageStyle.border = new RectOffset(0, 0, 0, 0);
			imageStyle.fixedHeight = usedImage.height * kGlobals.skinSize * .75f;
			imageStyle.fixedWidth = usedImage.width * kGlobals.skinSize *.75f;
			
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.Label(question, questionStyle, GUILayout.Width(rect.width));
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// Clicking the speaker replays randomCharacterSounds[currentQuestion], so
			// LoadCurrentAudios must have filled that array past currentQuestion first.
			if (GUILayout.Button(string.Empty, imageStyle, GUILayout.Width(imageStyle.fixedWidth), GUILayout.Height(imageStyle.fixedHeight)))
			{
				StartCoroutine(PlayAudio(randomCharacterSounds[currentQuestion]));
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
		}
	}
	
	public override IEnumerator PlayAudio(GameObject characterSound)
	{
		// The on icon appears only if the source reports playing right after Play; after 1.1
		// seconds it reverts to off only when playback has ended, otherwise it stays on.
		characterSound.GetComponent<AudioSource>().Play();
		if(characterSound.GetComponent<AudioSource>().isPlaying)
			usedImage = soundImageOn;
		
		yield return new WaitForSeconds(1.1f);
		
		if(!characterSound.GetComponent<AudioSource>().isPlaying)
			usedImage = soundImageOff;
	}	
	
	protected override void Footer (Rect rect, bool isRTL, Event @event)
	{
		GUIStyle scoreStyle = GUI.skin.GetStyle("Quiz Game Score Label");
		GUIStyle buttonStyle = GUI.skin.GetStyle("Quiz State Button");
		
		Texture2D buttonTexture = null;
		
		GUILayout.BeginArea(rect);
		GUILayout.BeginHorizontal();
			if (isRTL)
			{
				buttonTexture = GetButtonTexture(buttonState);
				if (GUILayout.Button(new GUIContent(buttonTexture), "Quiz State Button"))
				{
					if (buttonState == QuizButtonState.Next) DoNextClick();
					else if (buttonState == QuizButtonState.Evaluate) DoRestartClick();
				}
				
				GUILayout.Box(string.Empty, "Quiz State Button Separator");
				
				GUILayout.BeginVertical();
					GUILayout.FlexibleSpace();
					GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
						GUILayout.Label(string.Empty + kConverter.TextToRTL(string.Empty.ToString() + (currentQuestion + 1)) + "/" + kConverter.TextToRTL(string.Empty + maxQuestion), scoreStyle);
						GUILayout.Box(string.Empty, "Quiz Game Score Icon All");
						GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
			}
			else
			{
				GUILayout.BeginVertical();
					GUILayout.FlexibleSpace();
					GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
						GUILayout.Box(string.Empty, "Quiz Game Score Icon All");
						// The total comes from selectedCubeIndex + 1 for game data index 0 and
						// from the collected sound count otherwise.
						if(gameDataManager.gameDataIndex == 0)
							GUILayout.Label(string.Empty + (currentQuestion + 1) + "/"+ (logicDragAndDropAlphabet.selectedCubeIndex + 1), scoreStyle);
						else
							GUILayout.Label(string.Empty + (currentQuestion + 1) + "/"+ characterSounds.Length, scoreStyle);
						GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
				
				GUILayout.Box(string.Empty, "Quiz State Button Separator");
				
				buttonTexture = GetButtonTexture(buttonState);
				if (GUILayout.Button(new GUIContent(buttonTexture), "Quiz State Button"))
				{
					if (buttonState == QuizButtonState.Next) DoNextClick();
					else if (buttonState == QuizButtonState.Evaluate)
					{
						// Index 0 first switches to menuGameCamera by name; the restart itself is
						// deferred to Update through restartInbound.
						if(gameDataManager.gameDataIndex == 0)
							logicBetuKeresoAlphabet.DoSwitchCamera(menuGameCamera.name);
						restartInbound = true;
					}
				}
			}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Clearing questionUpdated after refreshing the question lets ContentQuiz call SetQuestion and
	/// redo the right-to-left conversion on the next pass.
	/// </summary>
	public override void OnLanguageChanged (object[] @params)
	{
		base.OnLanguageChanged (@params);
		UpdateQuestion();
		questionUpdated = false;
	}
	
	public override void Main()
	{
		
	}
}
