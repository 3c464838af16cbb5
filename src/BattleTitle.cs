/*
 * Draws a banner texture near the screen bottom with left, centre and right captions. Update
 * recomputes the wanted visibility when kGlobals.texts and lastTextActive differ. UpdateFade turns
 * each change of visible into a timed alpha fade. UpdateCameraTransition fades the banner back in
 * during or after a change to a listed camera. OnGUI scales the banner, fits each caption to its
 * box and draws everything with the current alpha. LoadTexts rebuilds captions from the language
 * data on enable, data load and language change.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

[Serializable]
public class Title 
{
	/// <summary>
	/// Recomputed by UpdateSize to fit the caption box, then evened out between left and right by
	/// BattleTitle.
	/// </summary>
	public int fontSize = 16;
	/// <summary>
	/// In unscaled banner-image coordinates; BattleTitle multiplies it by rectScale into
	/// absolutePosition, which is the caption's centre.
	/// </summary>
	public Vector2 position = Vector2.zero;
	public string text = string.Empty;
	public Color textColor = new Color(0.12f,0.12f,0.12f,1);
	/// <summary>
	/// Index of this caption's node under child XMLChildren1 of the language XML root.
	/// </summary>
	public int XMLChildren2;
	
	[HideInInspector] public Vector2 absoluteSize;
	[HideInInspector] public Vector2 absolutePosition;
	[HideInInspector] public int currentFontSize = 16;
	[HideInInspector] public int lastFontSize = 16;
	
	private string lastText;
	private Vector2 lastMaxSize;
	private Vector2 size;
			
	/// <summary>
	/// Measures the text once at size 16 and scales the size linearly to fit maxSize;
	/// style.fontSize is left at 16, so callers restore the style. Work is skipped while text and
	/// maxSize equal lastText and lastMaxSize.
	/// </summary>
	public virtual void UpdateSize(GUIStyle style, Vector2 maxSize)
	{
		float min = 16;
		
		if(text != lastText || lastMaxSize.x != maxSize.x || lastMaxSize.y != maxSize.y)
		{
			style.fontSize = (int)min;
			Vector2 textSize = style.CalcSize(new GUIContent(text));
			
			//Calculate rate
			float textRate = ((textSize.x) / (textSize.y));
			float maxRate = ((maxSize.x) / (maxSize.y));
			
			float fontSize = 0;
			
			// The axis that is tighter for the text's aspect ratio decides: a 200x20 text (ratio
			// 10) in a 160x30 box (ratio 5.3) is width-bound, giving 160 / 200 * 16 = 12.8,
			// truncated to 12.
			if(textRate > maxRate)
			fontSize = (((maxSize.x))  / ((textSize.x))) * min;
			else
			fontSize = (((maxSize.y))  / ((textSize.y))) * min;
				
			this.fontSize = (int)fontSize;
			lastText = text;
		}
	}
}


[Serializable]
public class BattleTitle : MonoBehaviour 
{
	//Camera dependencies
	public kCameraControl[] cameras = new kCameraControl[0];
	/// <summary>
	/// Wanted visibility; UpdateFade starts a fade whenever it differs from lastVisible.
	/// </summary>
	public bool visible = false;

	public int bottomOffset = 10;
	public Texture2D titleTexture;
	
	public Title titleLeft;
	public Title titleCenter;
	public Title titleRight;
	public int XMLChildren1;
	public bool updateLabelSize = false;
	/// <summary>
	/// When set, the banner is scaled to screen width instead of kGlobals.skinSize; either way
	/// OnGUI caps it at 90% of the width.
	/// </summary>
	public bool changeSize = false;

	private float usedSize = 1;
	
	protected bool hasLeftEditorText = false;
	protected bool hasCenterEditorText = false;
	protected bool hasRightEditorText = false;
	
	public float epsilon = 0.05f;
	
	protected Dictionary<string, string> texts = new Dictionary<string, string>();
	/// <summary>
	/// Ids read from the language JSON by LoadTexts; they must neither repeat nor reuse the three
	/// title ids, since texts.Add throws on a duplicate key.
	/// </summary>
	protected string[] textIds = new string[]{}; 
	protected XMLNode rootNode;

	protected kCameraControl cameraFrom;
	protected kCameraControl cameraTo;
	protected CameraChangeMethod changeMethod;
	protected FlyingStruct flyingStruct;
	protected FadingStruct fadingStruct;
	
	private bool ready = false;
	
	private bool fadeIn = false;
	private bool fadeOut = false;

	
	private float alpha = 0;
			
	private BattleTitleFadeState fadeState = BattleTitleFadeState.None;
	
	private float alphaFrom = 0;
	private float alphaTo = 1.0f;
	private float fadingTime = 0;
	private float fadingSpeed = 2;
	
	private bool lastVisible = false;
	
	private bool cameraInTransition = false;
	private bool onCameraTransitionEnd = false;
	
	private float rotationAngle = 0;

	private float sideLabelHeight = 30;
	private float sideLabelWidth = 160;
	private float centerLabelHeight = 34;
	private float centerLabelWidth = 410;
	/// <summary>
	/// Width of the banner art that positions and label sizes are authored against; rectScale is
	/// the drawn width divided by it.
	/// </summary>
	private float originalTitleImageWidth = 970;

	private float rectScale;
	private bool lastTextActive = false;
	private BattleTitleRectangleSettings battleTitleRectangleSettings;

	/// <summary>
	/// Expects, in order, the source and target cameras, the change method and the flying and
	/// fading settings. A fade out starts at once when the target is not listed.
	/// </summary>
	public virtual void OnBeforeCameraChange(object[] _params)
	{
		cameraFrom = (kCameraControl)_params[0];
		cameraTo = (kCameraControl)_params[1];
		
		changeMethod = (CameraChangeMethod)_params[2];
		
		flyingStruct = (FlyingStruct)_params[3];
		fadingStruct = (FadingStruct)_params[4];
		
		cameraInTransition = true;
		onCameraTransitionEnd = false;
		
		if(!IsCameraControlInArray(cameraTo, cameras) && visible)
			FadeOut();
	}
	
	public virtual void ManageFadeIn()
	{
		if(IsCameraControlInArray(cameraTo, cameras) && visible)
			FadeIn();
	}
	
	public virtual void UpdateCameraTransition()
	{
		if(cameraInTransition && cameraFrom != cameraTo && k.cameraManager)
		{
			TransitionStruct transition = k.cameraManager.GetCurrentTransition();
			
			if(transition.fadingStruct != null)
			{
				if(transition.fadingStruct.method == FadingMethod.SolidColor
				|| transition.fadingStruct.method == FadingMethod.Texture)
				{
					// For solid-colour or texture fades, the banner starts fading in once
					// smoothTime reaches 0.5, not at the end; clearing cameraInTransition makes
					// this happen once.
					if(transition.smoothTime >= 0.5f)
					{
						ManageFadeIn();
						cameraInTransition = false;
					}
				}
			}
		}
		else
		{
			// Set by OnCameraChanged, so same-camera changes and other transitions fade in on the
			// next Update after the change.
			if(onCameraTransitionEnd)
			{
				ManageFadeIn();
				onCameraTransitionEnd = false;
			}
		}
	}	
	
	public virtual void OnCameraChanged(object[] _params)
	{
		cameraInTransition = false;
		onCameraTransitionEnd = true;

		// Setting lastTextActive opposite to kGlobals.texts forces the next Update to re-evaluate
		// visible against the new camera.
		lastTextActive = !kGlobals.texts;
	}
	
	/// <summary>
	/// Cancels any fade and shows at full alpha at once; Hide is the instant opposite.
	/// </summary>
	public virtual void Show()
	{
		//Reset values
		fadeState = BattleTitleFadeState.None;
		
		this.enabled = true;
		alpha = 1.0f;
	}
	
	public virtual void Hide()
	{
		//Reset values
		fadeState = BattleTitleFadeState.None;
		
		this.enabled = false;
		alpha = 0;
	}
		
	public virtual void FadeIn()
	{
		fadeState = BattleTitleFadeState.FadingIn;
		
		// Starting from the current alpha lets a reversed fade continue without a jump.
		alphaFrom = alpha;
		alphaTo = 1.0f;
		fadingTime = 0;
		
		this.enabled = true;
	}
	
	public virtual void FadeOut()
	{
		fadeState = BattleTitleFadeState.FadingOut;
		
		alphaFrom = alpha;
		alphaTo = 0;
		fadingTime = 0;
		
		// The component stays enabled while fading out so Update and OnGUI keep running;
		// afterwards it stays enabled with alpha 0.
		this.enabled = true;
	}
	
	public virtual void Update()
	{
		if(k.globals)
		{
			if(kGlobals.texts != lastTextActive)
			{
				// Visible needs texts on, OnReady already called and the current camera listed in
				// cameras.
				if(kGlobals.texts && ready && IsCameraControlInArray(k.cameraManager.GetCurrentCamera(), cameras))
				{
					visible = true;
				}
				else
				{
					visible = false;
				}
				
				lastTextActive = kGlobals.texts;
			}
		}
		UpdateFade();
		UpdateCameraTransition();
	}

	public virtual void UseBattleTitleRectangleSettings()
	{
		if(battleTitleRectangleSettings)
		{
			titleLeft.position = battleTitleRectangleSettings.titleLeft.position;
			titleCenter.position = battleTitleRectangleSettings.titleCenter.position;
			titleRight.position = battleTitleRectangleSettings.titleRight.position;

			sideLabelHeight = battleTitleRectangleSettings.sideLabelHeight;
			sideLabelWidth = battleTitleRectangleSettings.sideLabelWidth;
			centerLabelHeight = battleTitleRectangleSettings.centerLabelHeight;
			centerLabelWidth = battleTitleRectangleSettings.centerLabelWidth;
		}
	}

    public virtual void UpdateFade()
    {
        // Only a change of visible starts a fade, so setting the same value again does nothing.
        if (lastVisible != visible)
        {
            if (visible)
                fadeIn = true;
            else
                fadeOut = true;

            lastVisible = visible;
        }

        if (fadeIn)
        {
            FadeIn();
            fadeIn = false;
        }
        if (fadeOut)
        {
            FadeOut();
            fadeOut = false;
        }

        if (fadeState == BattleTitleFadeState.FadingIn || fadeState == BattleTitleFadeState.FadingOut)
        {
            // At fadingSpeed 2 a fade from 0 to 1 reaches 0.5 after 0.25 s and ends after 0.5 s.
            fadingTime += Time.deltaTime * fadingSpeed;

            alpha = Mathf.Lerp(alphaFrom, alphaTo, fadingTime);

            if (fadingTime >= 1)
                EndFading();
        }
    }
	
	public virtual void EndFading()
	{
		fadeState = BattleTitleFadeState.None;
		alpha = alphaTo;
	}
	
	public virtual bool IsCameraControlInArray(kCameraControl cameraControl, kCameraControl[] array)
	{
		foreach(kCameraControl item in array)
		{
			if(item == cameraControl)
			{
				return true;
			}
		}
		return false;
	}
	
	public virtual void Awake()
	{	
		// Get the generic rectangle settings component
		battleTitleRectangleSettings = (BattleTitleRectangleSettings)gameObject.GetComponent(typeof(BattleTitleRectangleSettings));
		// Use the usable rect settings if it contains the right values
		if(battleTitleRectangleSettings)
		{
			UseBattleTitleRectangleSettings();
		}
		else
		{
			// Defaults in unscaled banner coordinates, used only without a
			// BattleTitleRectangleSettings on the same object.
			if(titleLeft != null)
				titleLeft.position = new Vector2(162,112);
	
			if(titleCenter != null)
				titleCenter.position = new Vector2(480,98);
	
			if(titleRight != null)
				titleRight.position = new Vector2(798,112);
		}
		
	}
	public virtual void OnGUI()
	{
		usedSize = 1.0f;
		
		if(changeSize && titleTexture)
			usedSize *= ((float)Screen.width / titleTexture.width);
		else
			usedSize =  kGlobals.skinSize;
		
		// E.g. a 970-wide texture on an 800-wide screen: any scale above 720 / 970 is capped to
		// about 0.74.
		if(titleTexture && usedSize * titleTexture.width > Screen.width * 0.9f)
			usedSize =  (Screen.width * 0.9f) / (titleTexture.width * 1.0f);

		GUI.skin = k.skinManager.GetCurrentGUISkin();
		
		// rectScale is set further down, so these positions use the value from the previous OnGUI
		// pass.
		titleLeft.absolutePosition = titleLeft.position * rectScale;
		titleCenter.absolutePosition = titleCenter.position * rectScale;
		titleRight.absolutePosition = titleRight.position * rectScale;
		
		float _alpha = alpha;
		Color _color = GUI.color;
		_color.a = _alpha;
		// Every later draw in this pass, banner and captions alike, takes the fade alpha.
		GUI.color = _color;
		
		if(titleTexture && this.enabled)
		{
			Vector2 size = new Vector2(titleTexture.width,titleTexture.height) * usedSize;

			rectScale = size.x / originalTitleImageWidth;

			Vector2 textSize = new Vector2();
			
			// Centred horizontally; y simplifies to kScreen.rect.bottom - bottomOffset - size.y,
			// so the banner sits bottomOffset above that edge.
			Rect rect = new Rect(Screen.width * 0.5f - size.x * 0.5f,Screen.height - size.y - (Screen.height - kScreen.rect.bottom + bottomOffset),size.x,size.y);
			
			GUIStyle s = new GUIStyle();
			s.normal.background = titleTexture;
			
			GUI.Box(rect,string.Empty,s);
			
			// This is the skin's shared label style, so its font size and colour are backed up and
			// restored after drawing.
			GUIStyle style = GUI.skin.GetStyle("label");

			float sideLabelAdaptedHeight = sideLabelHeight * rectScale;
			float sideLabelAdaptedWidth = sideLabelWidth * rectScale;
			float centerLabelAdaptedHeight = centerLabelHeight * rectScale;
			float centerLabelAdaptedWidth = centerLabelWidth * rectScale;

			Rect labelRect = new Rect();
	
			if(style != null)
			{
				int backupFontSize = style.fontSize;
				Color backupColor = style.normal.textColor;
				Matrix4x4 backupMatrix = GUI.matrix;
			
				// Sizes are fitted before this pass assigns the texts, so they match the texts
				// from the previous pass.
				titleLeft.UpdateSize(style, new Vector2(sideLabelAdaptedWidth,sideLabelAdaptedHeight));
				titleCenter.UpdateSize(style, new Vector2(centerLabelAdaptedWidth,centerLabelAdaptedHeight));
				titleRight.UpdateSize(style, new Vector2(sideLabelAdaptedWidth,sideLabelAdaptedHeight));
				
				// Both side captions take the smaller of their two fitted sizes so they match.
				titleLeft.fontSize = Mathf.Min(titleLeft.fontSize, titleRight.fontSize);
				titleRight.fontSize = titleLeft.fontSize;
				
				titleLeft.text = GetText("titleLeft");
				titleCenter.text = GetText("titleCenter");
				titleRight.text = GetText("titleRight");
				
				//Title Left
				GUIUtility.RotateAroundPivot(rotationAngle, new Vector2(rect.x + titleLeft.absolutePosition.x, rect.y + titleLeft.absolutePosition.y));
				
				if(!string.IsNullOrEmpty(titleLeft.text) && titleLeft.text != string.Empty)
				{
					style.fontSize = titleLeft.fontSize;
					style.normal.textColor = titleLeft.textColor;
					
					textSize = style.CalcSize(new GUIContent(titleLeft.text));
					
					// The label rectangle is centred on the caption's absolute position inside the
					// banner.
					labelRect = new Rect(rect.x + titleLeft.absolutePosition.x - textSize.x * 0.5f, 
					                     rect.y + titleLeft.absolutePosition.y - textSize.y * 0.5f, 
					                     textSize.x, 
					                     textSize.y);
					
					GUI.Label(labelRect, titleLeft.text, style);
				}
				GUI.matrix = backupMatrix;
				
				//Title Center
				if(!string.IsNullOrEmpty(titleCenter.text) && titleCenter.text != string.Empty)
				{
					style.fontSize = titleCenter.fontSize;
					style.normal.textColor = titleCenter.textColor;
					
					textSize = style.CalcSize(new GUIContent(titleCenter.text));
					
					labelRect = new Rect(rect.x + titleCenter.absolutePosition.x - textSize.x * 0.5f, 
					                     rect.y + titleCenter.absolutePosition.y - textSize.y * 0.5f, 
					                     textSize.x, 
					                     textSize.y);
					
					GUI.Label(labelRect, titleCenter.text, style);
				}
				
				//Title Right
				GUIUtility.RotateAroundPivot(-rotationAngle, new Vector2(rect.x + titleRight.absolutePosition.x, rect.y + titleRight.absolutePosition.y));
				
				if(!string.IsNullOrEmpty(titleRight.text) && titleRight.text != string.Empty)
				{
					style.fontSize = titleRight.fontSize;
					style.normal.textColor = titleRight.textColor;
					
					textSize = style.CalcSize(new GUIContent(titleRight.text));
					
					labelRect = new Rect(rect.x + titleRight.absolutePosition.x - textSize.x * 0.5f, 
					                     rect.y + titleRight.absolutePosition.y - textSize.y * 0.5f, 
					                     textSize.x, 
					                     textSize.y);
					
					GUI.Label(labelRect, titleRight.text, style);
				}
				
				titleRight.fontSize = Mathf.Min(titleRight.fontSize, titleLeft.fontSize);
				titleLeft.fontSize = Mathf.Min(titleRight.fontSize, titleLeft.fontSize);
				
				GUI.matrix = backupMatrix;
				style.fontSize = backupFontSize;
				style.normal.textColor = backupColor;
			}
		}
	}
	
	public virtual void SetVisible(bool _visible)
	{ 
		this.enabled = _visible; 
	}
	
	public virtual void OnDataLoaded()
	{
		LoadTexts();
	}
		
	public virtual void OnReady()
	{
		ready = true;

		lastTextActive = !kGlobals.texts;
	}
		
	public virtual void OnEnable()
	{
		LoadTexts();
	}
	
	public virtual void OnDisable()
	{
	}
	
	public virtual void OnLanguageChanged(object[] _params)
	{
		LoadTexts();
	}
	
	public virtual void OnSkinChanged(object[] _params)
	{
	}
	
	protected virtual string GetText(string id)
	{
		string text = string.Empty;
		
		if(texts.ContainsKey(id))
		{
			text = texts[id];
		}
		else
		{
			text = kConstants.STRING_TRIPLE_DOTS;
		}
		
		return text;
	}
	
	protected virtual void LoadTexts()
	{
		// Rebuilding from empty keeps texts.Add from failing on ids already loaded.
		texts.Clear();
		
		foreach(string id in textIds)
		{
			AddText(id);
		}
		
		//For the editor mode
		AddText("titleLeft", new int[]{XMLChildren1,titleLeft.XMLChildren2}, "text");
		AddText("titleCenter", new int[]{XMLChildren1,titleCenter.XMLChildren2}, "text");
		AddText("titleRight", new int[]{XMLChildren1,titleRight.XMLChildren2}, "text");
	}
	
	protected virtual void AddText(string id)
	{
		AddText(id, new int[0]);
	}
	
	protected virtual void AddText(string id, int[] indexList)
	{
		AddText(id, indexList, id);
	}
	
	protected virtual void AddText(string id, int[] indexList, string attrName)
	{
		// A non-empty index list selects an XML path; otherwise id is a JSON path.
		if(indexList.Length > 0)
		{
			rootNode = kData.language.dataXML;
			
			if(rootNode != null)
			{
				XMLNode node = rootNode;
				for(int i = 0; i < indexList.Length;i ++)
				{
					// An out-of-range index ends the walk and the id gets "?"; with no XML root,
					// nothing is added and GetText falls back to the triple dots.
					if(node.children.Length > indexList[i])
					{
						node = node.children[indexList[i]];
					}
					else
					{
						node = null;
						break;
					}
				}
				
				if(node != null && node.HasAttribute(attrName))
				{
					if(k.data.IsRightToLeft())
						texts.Add(id, kConverter.TextToRTL(node.attributes[attrName], this.GetType().Name + node.attributes[attrName]));
					else
						texts.Add(id, node.attributes[attrName]);
				}
				else
				{
					texts.Add(id, "?");
				}
			}
		}
		else if(!kUtils.StringEmpty(id))
		{
			string[] splits = id.Split('/');
			
			string unitKey = string.Empty;
			string key = string.Empty;
			
			// Everything before the last slash becomes unitKey with a trailing slash:
			// "menu/battle/title" gives unitKey "menu/battle/" and key "title".
			for (int i = 0; i < splits.Length; i++)
			{
				if (i < splits.Length - 1)
					unitKey += splits[i] + "/";
				else
					key = splits[i];
			}
			if (kJson.JsonContainsKey(kData.language.service, id))
			{
				// Any exception while reading or converting falls back to the triple dots, like a
				// missing key.
				try
				{
					JsonData unitData = kJson.JsonGetData(kData.language.service, unitKey);
					string text = kJson.JsonToString(unitData[key]);
					
					if(kService.data.IsRightToLeft())
							text = kConverter.TextToRTL(text);
						
					texts.Add(id, text);
	
				}
				catch(Exception)
				{
					texts.Add(id, kConstants.STRING_TRIPLE_DOTS);
				}
			}
			else
			{
				texts.Add(id, kConstants.STRING_TRIPLE_DOTS);
			}
			
		}
	}
	
}
