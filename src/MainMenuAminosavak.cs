using System;
using UnityEngine;

[System.Serializable]
public class MainMenuAminosavak : MonoBehaviour
{
	public int screenOffsetX = 50; // Offsets for amino menu
 	public int screenOffsetY = 25;
 	public int textHeight = 20;
 	public int cols = 5; // rows and columns count
 	public int rows = 4;
 
 	public Texture2D textureEmpty; // empty texture
 
 	public bool menuEnabled; // is this menu enabled
 
 	public int XMLChildNum; // XML node with labels and function names
 
	public AminoMenuItem[] aminoMenuItems = new AminoMenuItem[0]; // list of objects to use
 	
 	public float textFadeSpeed = 2.0F; // speed of the fade animation
	public float fadeSpeed = 2.0F; // speed of the fade animation
  	public kCameraControl menuCamera; // camera of the menu
 
 	private int x, y, xAdd = 40, yAdd = 3; // x, y used to draw text
 	private float alpha; // alpha value for GUI
	private float textAlpha;
 	private bool isRTL; // is language RTL
 	private bool isStarted; // make sure things happens only once
 
 	private kControlButtons controlButtons;
 
 	private Color labelColor = Color.white;
 	private int fontSize = 14; // font size
 
 	private MainMenuAminosavakFadingState fadingState = MainMenuAminosavakFadingState.None;	
	
	public virtual void TurnOnMenu(params object[] p)
	{
		menuEnabled = true;
	}
	
	public virtual void Awake()
	{
		controlButtons = (kControlButtons) FindObjectOfType(typeof(kControlButtons));
	}
	
	public virtual void OnCameraFadedOut(params object[] p)
	{
		kCameraControl tmpInCam = p[0] as kCameraControl;
		kCameraControl tmpOutCam = p[1] as kCameraControl;
		FadingStruct tmpFadeStruct = p[2] as FadingStruct;
		
		// Fades the menu in only when the camera coming in is the loader camera; other camera
		// fades leave the state alone.
		if (tmpInCam.name == kConstants.LOADER_CAMERA_OBJECT)
			OnFadingIn();
	}
	
	public virtual void OnBeforeCameraChange(params object[] p)
	{
		kCameraControl inCam = p[0] as kCameraControl;
		kCameraControl outCam = p[1] as kCameraControl;
		
		// p[0] is the camera being left and p[1] the one coming in (kEvents.DoBeforeCameraChange),
		// so the menu fades out when its own camera is left and fades in when it becomes active.
		if (inCam == menuCamera)
			fadingState = MainMenuAminosavakFadingState.FadingOut;
		else if (outCam == menuCamera)
			fadingState = MainMenuAminosavakFadingState.FadingIn;
	}
	
	public virtual void OnFadingIn()
	{
		fadingState = MainMenuAminosavakFadingState.FadingIn;
	}
	
	public virtual void Update()
	{
		// fade effect
		if (fadingState == MainMenuAminosavakFadingState.FadingIn)
		{
			if (alpha < 1)
			{
				// Lerp toward 1 never quite arrives, so alpha snaps to 1 once past 0.9 to end the
				// fade.
				alpha = Mathf.Lerp (alpha, 1, Time.deltaTime * fadeSpeed);
				if (alpha > 0.9f)
					alpha = 1;
			}
		}
		else if (fadingState == MainMenuAminosavakFadingState.FadingOut)
		{
			if (alpha > 0)
			{
				// Lerp toward 0 never quite arrives, so alpha snaps to 0 once below 0.1; OnGUI
				// then draws nothing.
				alpha = Mathf.Lerp(alpha, 0, Time.deltaTime * fadeSpeed);
				if (alpha < 0.1f)
					alpha = 0;
			}
		}
		
		if (kGlobals.texts)
		{
			if (textAlpha < 1.0f)
			{
				textAlpha = Mathf.Lerp(textAlpha, 1.0f, Time.deltaTime * textFadeSpeed);
				if (textAlpha > 0.9f)
					textAlpha = 1.0f;
			}
		}
		else
		{
			if (textAlpha > 0.0f)
			{
				// Mirror of the fade-in: lerping the complement toward 1 moves textAlpha toward 0
				// at the same rate.
				textAlpha = 1.0f - Mathf.Lerp(1.0f - textAlpha, 1.0f, Time.deltaTime * textFadeSpeed);
				if (textAlpha < 0.1f)
					textAlpha = 0.0f;
			}
		}
	}

	public virtual void OnGUI()
	{
		GUISkin skin = k.skinManager.GetCurrentGUISkin(); // skin
 		if (kData.language.dataXML != null && skin != null && alpha > 0) // dataXML isn't null and skin isn't null and alpha is bigger than 0
 		{
 			GUIStyle labelStyle = new GUIStyle("label"); // custom label style
 
 			isRTL = k.data.IsRightToLeft(); // cache setting it here since its the best place to do that
 
 			XMLNode _node = kData.language.dataXML.children[this.XMLChildNum]; // get xmlNode with menu items
 
 			int _xOffset = this.screenOffsetX, // x = X offset
 				_yOffset = (int) (this.screenOffsetY + skin.GetStyle("Tool Bar").fixedHeight), // y = Y offset + tool bar height
 				_width = (int) ((Screen.width - _xOffset * 2) * 1.0f/this.cols), // width = (screen width - 2 * X offset) / cols count
 				_height = (int) ((Screen.height - skin.GetStyle("Control Bar").fixedHeight - _yOffset - this.screenOffsetY) * 1.0f/this.rows); // height = (screen height - control bar height - offsetY - this.screenOffsetY) / rows count
 			
 			int _length = kData.language.dataXML.children[this.XMLChildNum].children.Length; // xml nodes count
 			
			// Item count comes from the XML node, so aminoMenuItems must hold at least as many
			// entries or indexing throws.
			for(int i = 0 ; i < _length ; i ++)
 			{
 				string title = null; // title
 
 				// Fills row by row: with 5 cols, item 7 lands in column 2 of row 1.
 				this.x = _xOffset + i % this.cols * _width; // x = x + mod / cols * width
 				this.y = _yOffset + i / this.cols * _height; // y = y + round down / cols * height
 
 				GUIContent _label = new GUIContent(); // label
 
 				if (isRTL) // is RTL
 					title = kConverter.TextToRTL(_node.children[i].attributes["nev"], this.GetType().Name + _node.children[i].attributes["nev"]); // get RTL converted text
 				else // is not RTL
 					title = _node.children[i].attributes["nev"]; // use raw text
 
 				if(this.aminoMenuItems[i].texture) // aminoMenuItem texture isn't null
 					_label.image = this.aminoMenuItems[i].texture; // label image = amino menu item texture
 				else // aminoMenuItem texture is null
 					_label.image = this.textureEmpty; // label image = texture empty
 
				labelStyle.imagePosition = ImagePosition.ImageAbove; // image above text
			    labelStyle.normal.textColor = new Color(0f, 0f, 0f); // black
				labelStyle.alignment = TextAnchor.MiddleCenter; // center text and image
 				
 				Rect _rect = new Rect(); // rectangle	
 
 				// Keeps the image square, sized by the smaller cell side, centred in the longer
 				// direction; textHeight is reserved below for the title.
 				if (_width >= _height) // is width bigger than height
					_rect = new Rect(x + (_width - _height) / 2, y, _height, _height - this.textHeight); // rect = x + (width - height) / 2, y, height, height - text height
 				else // height is bigger than width
					_rect = new Rect(x, y + (_height - _width - this.textHeight) / 2, _width, _width); // rect = x, y + (height - width - this.textHeight) / 2, width, width
 
 				// The title takes whatever height is left between the image bottom and the cell
 				// bottom.
 				Rect _textRect = new Rect(x, _rect.y + _rect.height, _width, (y + _height) - (_rect.y + _rect.height)); // text rectangle
 
 				GUI.color = new Color(1f, 1f, 1f, alpha); // set GUI color
 
 				GUI.Label(_rect, _label, labelStyle); // label drawing with label

				// The skin style is shared, so these assignments persist on it for every other
				// user of "Label Black".
				GUIStyle skinStyle = skin.GetStyle("Label Black"); // get skin style for the label
				skinStyle.alignment = TextAnchor.MiddleCenter; // center text and image
				skinStyle.normal.textColor = new Color (labelColor.r, labelColor.g, labelColor.b, this.textAlpha); // set text alpha
				// Scales the font with screen height relative to the default window height; at
				// twice that height 14 becomes 28.
				skinStyle.fontSize = (int) (this.fontSize * (Screen.height * 1.0f/kConstants.DEFAULT_WINDOW_HEIGHT)); // resolution changes

 				GUI.Label(_textRect, title, skinStyle); // text drawing with label

 				// A click starts the item's event only when controls are ready, the popup menu
 				// isn't under the mouse and the item has a template.
 				if(this.controlButtons.IsInitialized() && // control buttons are initialized
 					Event.current.type == EventType.MouseDown && // mouse key is pressed
 					_rect.Contains(Event.current.mousePosition) && // mouse is inside rectangle
 					!k.popupMenu.IsMouseOverMenu() && // mouse isn't over popupMenu
 					this.aminoMenuItems[i].callTemplate) // aminoMenuItem has a callTemplate
 				{
 					this.aminoMenuItems[i].callTemplate.StartEvent(); // start event template
					this.menuEnabled = false; // disable menu
 				}
 			}
 		}
 	}
	
	public virtual void SetLabelColor(params object[] _params)
	{
		// Exactly three values are needed; any other count leaves the colour unchanged.
		if (_params.Length == 3)
			this.labelColor = new Color(Convert.ToSingle(_params[0]), Convert.ToSingle(_params[1]), Convert.ToSingle(_params[2]));		
	}
	
	public virtual void SetFontSize(params object[] _params)
	{
		this.fontSize = Convert.ToInt32(_params[0]);		
	}
	
	public virtual void OnSkinChanged()
	{
		// Only the first skin change enables the menu; later ones do nothing.
		if (!this.isStarted)
		{
			this.isStarted = true;
			
			this.menuEnabled = true;
		}
	}
}
