/*
 * Quiz window that shows a task text, one picture per question and a score footer, and plays the
 * audio for the question's word. LoadCurrentQuestionImage maps a word through the wordTranslates
 * lines under externalSzavak[gameDataManager.gameDataIndex] to an image URL and an audio clip
 * name. It then clears currentImage, so ContentQuiz fetches the picture through imageLoader on
 * later passes. GetAllExternalAudio must fill allExternalAudio or allAudioSource first, since the
 * clip lookup searches those arrays. ContentImage lays out the text and picture, and ContentQuiz
 * adds up the same items to size the window once.
 */
using System;
using UnityEngine;

[System.Serializable]
[UnityEngine.ExecuteInEditMode]
public class WindowQuizAlphabet : WindowQuiz
{
	public Texture2D image;
	public string soundName;
	public float gameTime;
	public bool playSounds = false;
	
	public ImageLoader imageLoader;
	public string currentImageName = string.Empty;
	public string currentImageURL = string.Empty;
	public Texture currentImage;
	public GUIStyle imageStyle;
	public GUIStyle questionStyle;
	public Texture2D noImage;
	public Texture2D usedImage;
	public Texture2D soundImage;
	public ExternalAudio externalAudio;
	public bool loadExternalAudio;
	public ExternalAudio[] allExternalAudio = new ExternalAudio[0];
	public GameObject[] externalSzavak;
	public GameDataManagerAlphabet gameDataManager;
	public PictureSoundDataAlphabet psData;
	public GUIStyle buttonStyle;
	
	public int xmlChildIndex;
	public string taskDescription = string.Empty;
	protected int imageBorder = 5;
	protected Rect desiredImageRect = new Rect(0, 0, 0, 0);
	private float alpha = 1.0f;
	private XMLNode dataNode;
	private bool gameDataIsReady = true;
	private AudioSource[] allAudioSource = new AudioSource[0];
	private AudioSource audioSource;		
	private float imagePadding = 5f;
	
	public override void Awake()
	{
		base.Awake();
		AwakeEditor();
	}
	
	public override void AwakeEditor()
	{
		gameDataIsReady = true;
		// taskDescription comes from the "leiras" attribute of the data XML child at
		// xmlChildIndex, and stays empty when there is no data XML or no such attribute.
		if (kData.language.dataXML != null)
		{
			dataNode = kData.language.dataXML.children[xmlChildIndex];
			if (dataNode.HasAttribute("leiras")) taskDescription = dataNode.attributes["leiras"];
		}
	}
	
	public override void Update()
	{
		base.Update();
		// One-shot request: setting loadExternalAudio loads the current externalAudio on the next
		// Update, and the flag then clears itself.
		if (loadExternalAudio)
		{
			LoadExternalAudio();
			loadExternalAudio = false;
		}
	}
	
	public override void GetAllExternalAudio()
	{
		Component[] allComp;
		if (gameDataIsReady && gameDataManager.gameDataIndex != null)
		{
			allComp = null;
			allExternalAudio = new ExternalAudio[]{};
			// Collects each ExternalAudio below the object for the current game data index,
			// appending it to a freshly emptied array; gameDataIsReady is cleared afterwards, so
			// this runs once until AwakeEditor sets it again.
			allComp = externalSzavak[gameDataManager.gameDataIndex].GetComponentsInChildren(typeof(ExternalAudio));
			foreach (Component audioComp in allComp)
			{
				allExternalAudio = (ExternalAudio[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(ExternalAudio), allExternalAudio, new ExternalAudio[]{(ExternalAudio)audioComp});
			}
			// When no ExternalAudio is found, plain AudioSource components under the same object
			// become the lookup set used by LoadCurrentQuestionImage.
			if (allExternalAudio.Length == 0)
			{
				allAudioSource = new AudioSource[]{};
				allComp = externalSzavak[gameDataManager.gameDataIndex].GetComponentsInChildren(typeof(AudioSource));
				foreach (Component audioComp in allComp)
				{
					allAudioSource = (AudioSource[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(AudioSource), allAudioSource, new AudioSource[]{(AudioSource)audioComp});
				}
			}
			gameDataIsReady = false;
		}		
	}
	
	public override void LoadExternalAudio()
	{
		// Does nothing while no clip has been picked; passes false and the current language id to
		// Load.
		if (externalAudio) externalAudio.Load(false, gameDataManager.langId);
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
		SetQuestion(taskDescription);

		if (!textsUpdated)
		{
			GetWindowTitle();
			textsUpdated = true;
		}
		
		// noImage is shown until the loader returns a texture; the request repeats on every GUI
		// pass while currentImage is empty, so a loaded picture appears from the following pass.
		usedImage = noImage;
		if (currentImage) usedImage = (Texture2D)currentImage;
		else currentImage = imageLoader.GetImage(currentImageURL);
		
		ContentImage(rect, isRTL, @event);	

		// Only right-to-left text is converted here; questionUpdated stays false for left-to-right
		// layouts.
		if (!questionUpdated)
		{		
			if (isRTL)
			{
				question = kConverter.TextToRTL(rawQuestion, rect.width, questionStyle);
				UpdateHeight();
				questionUpdated = true;
			}
		}
		
		// Mirrors ContentImage's layout: label margins and height, picture height and two padding
		// spaces. With margins 4 and 4, a 30 px label, a 100 px picture and skinSize 1:
		// 4+30+4+100+5+5 = 148.
		int contentHeight = 0;
		
		contentHeight += questionStyle.margin.top;
		int questionHeight = (int)questionStyle.CalcHeight(new GUIContent(taskDescription), rect.width);
		contentHeight += questionHeight + questionStyle.margin.bottom;
		
		contentHeight = (int)(contentHeight + imageStyle.fixedHeight);
		contentHeight = (int)(contentHeight + (imagePadding * kGlobals.skinSize)); //GUILayout.Space top
		contentHeight = (int)(contentHeight + (imagePadding * kGlobals.skinSize)); //GUILayout.Space bottom
		
		// The window is resized only while heightUpdated is false, so it uses the picture size
		// present on that pass, which may be noImage's.
		if (!heightUpdated)
		{
			int height = (int)(headerStyle.fixedHeight + footerStyle.fixedHeight + contentStyle.padding.top + contentStyle.padding.bottom + contentHeight + 4); //4: Quiz Game BG padding
			SetSize(width, height);
			heightUpdated = true;
		}
	}
	
	/// <summary>
	/// Each wordTranslates entry is split on ';'. For a nonzero index, field 1 is matched against
	/// word, field 0 names the audio and field 2 the image. For index 0, field 0 is both the match
	/// and the audio name, and field 1 is the image. For example, with index 1, entry "a;b;c d" and
	/// word "b", the audio is "a" and the URL is images/cd.png.
	/// </summary>
	public override void LoadCurrentQuestionImage(string word)
	{
		int x;
		currentImageName = word;
		string audioName = null;
		string[] allWordTranslates;
		if (gameDataManager.gameDataIndex != 0)
		{
			allWordTranslates = ((MultiLanguageLoaderAlphabet)externalSzavak[gameDataManager.gameDataIndex].GetComponentInChildren(typeof(MultiLanguageLoaderAlphabet))).wordTranslates;
			for (x=0; x<allWordTranslates.Length; x++)
			{
				string[] cuttedWordTranslates=allWordTranslates[x].Split(";"[0]);
				if (cuttedWordTranslates[1] == word)
				{
					audioName=cuttedWordTranslates[0];
					// An image field of one character or less falls back to the audio name; spaces
					// and line breaks are stripped from longer ones.
					if(cuttedWordTranslates[2].Length>1)
						currentImageName = cuttedWordTranslates[2].Replace(" ", string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty);
					else
						currentImageName = cuttedWordTranslates[0];
					break;
				}
			}
		}
		else
		{
			allWordTranslates = ((MultiLanguageLoaderAlphabet)externalSzavak[gameDataManager.gameDataIndex].GetComponentInChildren(typeof(MultiLanguageLoaderAlphabet))).wordTranslates;
			for (x=0; x<allWordTranslates.Length; x++)
			{
				string[] cuttedWordTranslates=allWordTranslates[x].Split(";"[0]);
				if (cuttedWordTranslates[0] == word)
				{
					audioName=cuttedWordTranslates[0];
					if(cuttedWordTranslates[1].Length>1)
						currentImageName = cuttedWordTranslates[1].Replace(" ", string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty);
					else
						currentImageName = cuttedWordTranslates[0];
					break;					
				}
			}
		}
		currentImageURL = "images/" + currentImageName + ".png";
		currentImage = null;
		
		// Names are compared case-insensitively; when nothing matches, externalAudio or
		// audioSource keeps the clip from the previous question.
		if (allExternalAudio.Length > 0)
		{
			for (x=0; x<allExternalAudio.Length; x++)
			{
				if (allExternalAudio[x].name.ToLower() == audioName.ToLower())
				{
					externalAudio = allExternalAudio[x];
					break;
				}
			}
		}
		else
		{
			for (x=0; x<allAudioSource.Length; x++)
			{
				if (allAudioSource[x].name.ToLower() == audioName.ToLower())
				{
					audioSource = allAudioSource[x];
					break;
				}
			}
		}

		// externalAudio is preferred: it is loaded with true and the language id and then played;
		// otherwise the matched AudioSource plays directly.
		if (externalAudio)
		{
			externalAudio.Load(true, gameDataManager.langId);
			ExternalAudioPlayAfterLoad();
		}
		else if(audioSource)
			audioSource.Play();
		else
			UnityEngine.Debug.Log("externalAudio Baj");
	}
	
	public override void ContentImage (Rect rect, bool isRTL, Event @event)
	{
		if (usedImage)
		{	
			// The skin's box style is copied on every pass, so the picture background and sizes
			// are set on this copy only.
			imageStyle = new GUIStyle(GUI.skin.GetStyle("box"));
			imageStyle.normal.background = usedImage;

			// The box takes the texture's pixel size scaled by skinSize, e.g. 200x100 at 1.5
			// becomes 300x150.
			imageStyle.fixedHeight = usedImage.height * kGlobals.skinSize;
			imageStyle.fixedWidth = usedImage.width * kGlobals.skinSize;

			GUILayout.FlexibleSpace();
			GUILayout.Label(taskDescription, questionStyle, GUILayout.Width(rect.width));
			GUILayout.Space(imagePadding * kGlobals.skinSize);
			GUILayout.Box(string.Empty, imageStyle);
			GUILayout.Space(imagePadding * kGlobals.skinSize);
		}
	}
	
	public override void ExternalAudioPlayAfterLoad ()
	{
		if(externalAudio.type == ExternalAudioType.Audio)
			externalAudio.GetComponent<AudioSource>().Play();
	}
	
	protected override void Footer (Rect rect, bool isRTL, Event @event)
	{
		GUIStyle scoreStyle = GUI.skin.GetStyle("Quiz Game Score Label");
		// Rebuilt on every pass from the skin style, so the sound-button look applied for
		// QuizButtonState.None does not carry over to other states.
		buttonStyle = new GUIStyle((GUIStyle)"Quiz State Button");
		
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
						GUILayout.Label(string.Empty + (currentQuestion + 1) + "/" + maxQuestion, scoreStyle);
						GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
				
				GUILayout.Box(string.Empty, "Quiz State Button Separator");
				
					buttonTexture = GetButtonTexture(buttonState);
				// In state None the button becomes a replay button with soundImage as its
				// background and a margin of 5 scaled by skinSize; a click replays the current
				// word, preferring externalAudio.
				if(buttonState == QuizButtonState.None)
				{
					buttonStyle.normal.background = soundImage;
					buttonStyle.alignment = TextAnchor.MiddleCenter;
					buttonStyle.margin = new RectOffset((int)(5*kGlobals.skinSize), (int)(5*kGlobals.skinSize), (int)(5*kGlobals.skinSize), (int)(5*kGlobals.skinSize));
				}				
				if (GUILayout.Button(new GUIContent(buttonTexture), buttonStyle))
				{
					if(buttonState == QuizButtonState.None)
					{
						if (externalAudio) externalAudio.GetComponent<AudioSource>().Play();
						else if(audioSource) audioSource.Play();
					}
					else if (buttonState == QuizButtonState.Next) DoNextClick();
					else if (buttonState == QuizButtonState.Evaluate) DoRestartClick();
				}
			}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	public override void Main()
	{
		
	}
}
