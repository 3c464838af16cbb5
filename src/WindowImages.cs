/*
 * Shows images listed in the language XML in a window, sorted into groups so that one group is
 * browsed at a time, and crossfades between images of that group. GetXMLData and AddImageGroupData
 * build imageGroupData from the XML. UpdateImages asks the ImageLoader for textures every frame.
 * Content draws the image through ContentImage and then the arrow buttons through
 * ContentStepButtons, which start a fade by setting desiredImageIndex. The fade state, alpha and
 * image rects are shared by these drawing methods, so ContentImage must run first each frame; skin
 * size scales the border and button sizes.
 */
using UnityEngine;
using System;
using System.Collections;


using System.Collections.Generic;

[Serializable]
[RequireComponent(typeof(ImageLoader))]
public class WindowImages : kWindow
{
	[NonSerialized]
	public static string version = "1.0.5";

	/// <summary>
	/// Textures used by entries whose internalImageIndex is 0 or more, instead of a texture from
	/// the ImageLoader.
	/// </summary>
	public Texture[] internalImages = new Texture[0];
	/// <summary>
	/// Multiplier on texture size; ContentImage treats 0 or less as 1 when skinBasedScale is off.
	/// </summary>
	public float imageScale = 1.0f;
	
	/// <summary>
	/// Which child of the language XML root GetXMLData reads; an index past the end only logs a
	/// warning.
	/// </summary>
	public int xmlChildIndex = 0;
	/// <summary>
	/// Group and image currently shown; during a fade imageIndex stays on the outgoing image until
	/// the fade ends.
	/// </summary>
	public int imageGroupIndex = 0;
	public int imageIndex = 0;

	/// <summary>
	/// Recomputed every frame in ContentImage when skinBasedScale is off, so this value is only a
	/// starting default.
	/// </summary>
	protected float imageHeightPercent = 0.8f;

	protected WindowImageGroupStruct[] imageGroupData = new WindowImageGroupStruct[0];
	
	protected int imageBorder = 5;
	protected int buttonWidth = 80;
	protected int buttonHeight = 25;
	/// <summary>
	/// Unscaled copies of the three sizes above, taken in Awake so OnSkinChanged scales from them
	/// rather than from already scaled values.
	/// </summary>
	protected int origImageBorder;
	protected int origButtonWidth;
	protected int origButtonHeight;
	
	protected WindowImagesFadingState imageFadingState = WindowImagesFadingState.None;
	
	/// <summary>
	/// Target image of a fade; lastImageIndex and lastImageGroupIndex name the outgoing image drawn
	/// while it fades out.
	/// </summary>
	protected int desiredImageIndex;
	protected int lastImageIndex;
	protected int lastImageGroupIndex;
	
	/// <summary>
	/// Rects of the incoming and outgoing image; the step buttons sit under the taller of the two.
	/// </summary>
	protected Rect desiredImageRect;
	protected Rect imageRect;
	
	protected ImageLoader imageLoader = null;
	
	/// <summary>
	/// XML attribute names that AddImageGroupData reads for the file path, the title and the
	/// multi-language flag.
	/// </summary>
	protected string ATTR_FILE_PATH = "nolang_file";
	protected string ATTR_TITLE = "cim";
	protected string ATTR_MULTILANG = "nolang_multilang";
	/// <summary>
	/// Fraction of the fade covered per second: at 0.7 a crossfade lasts about 1.43 seconds, as
	/// fadePosition rises from 0 until alpha falls under 0.01.
	/// </summary>
	protected float fadeSpeed = 0.7f;
	protected float fadePosition = 0.0f;
	/// <summary>
	/// Opacity of the outgoing image; the incoming one is drawn with its complement.
	/// </summary>
	protected float alpha = 1.0f;
	
	/// <summary>
	/// Set by ContentImage when the current group has more than one image.
	/// </summary>
	protected bool imageStepButton = false;
	
	protected float contentSizeHeight = 0;
	protected float contentSizeWidth = 0;
	
	protected bool skinBasedScale = false;
	
	/// <summary>
	/// Set by UpdateImages and cleared by ReloadImages; CheckIfForceHidden waits on it.
	/// </summary>
	protected bool imageUpdateFinished = false;
	
	public override void Awake()
	{
		base.Awake();
		
		origImageBorder = imageBorder;
		origButtonWidth = buttonWidth;
		origButtonHeight = buttonHeight;
		
		// Example: with skinSize 2 the border becomes 10 and the buttons 160 by 50; the cast drops
		// any fraction.
		imageBorder = (int) (imageBorder * kGlobals.skinSize);
		buttonWidth = (int) (buttonWidth * kGlobals.skinSize);
		buttonHeight = (int) (buttonHeight * kGlobals.skinSize);
		
		imageLoader = (ImageLoader) GetComponent(typeof(ImageLoader));
		// Skipped when no loader is present; UpdateImages also loads nothing while imageLoader is
		// null.
		if(imageLoader) imageLoader.SetSkinSizeBasedRenderTextures(false);
	}
	
	public override void OnReady()
	{
		// The XML must be read before UpdateImages, which walks the entries it creates.
		GetXMLData();
		
		UpdateImages();
	}
	
	protected override bool IsForceHidden()
	{
		bool hasImage = false;
		
		// The current entry has an image either when its internalImageIndex is within
		// internalImages and that slot holds a texture, or when the index is negative and a loaded
		// texture is present; out-of-range group or image indices count as no image.
		if(imageGroupData.Length > imageGroupIndex && imageGroupData[imageGroupIndex].imageData.Length > imageIndex &&
			(imageGroupData[imageGroupIndex].imageData[imageIndex].internalImageIndex > -1 && 
			 imageGroupData[imageGroupIndex].imageData[imageIndex].internalImageIndex < internalImages.Length && 
			 internalImages[imageGroupData[imageGroupIndex].imageData[imageIndex].internalImageIndex] != null || 
			 imageGroupData[imageGroupIndex].imageData[imageIndex].internalImageIndex < 0 && 
			 imageGroupData[imageGroupIndex].imageData[imageIndex].image != null
			 ))
		{
			hasImage = true;
		}
		
		bool condition = !hasImage;
		
		if(!condition)
		{
			// Even with an image, the window is hidden while kGlobals.vr is true.
			condition = (kGlobals.vr);
		}
		
		return condition;
	}
	
	public override void Update()
	{
		base.Update();
		
		// Runs every frame so that entries reset to the None state pick up a texture from the
		// loader.
		UpdateImages();
	}
	
	public override string GetLanguagePath()
	{
		return "languages/" + kGlobals.languageId + "/";
	}
	
	/// <summary>
	/// Linear search returning the first entry, as (group, image), whose path matches either as
	/// stored or with the language folder in front, e.g. a stored "a.png" matches "a.png" and
	/// "languages/" + languageId + "/a.png"; (-1, -1) means no match.
	/// </summary>
	public override Vector2 GetImageIndexByFilePath(string _filePath)
	{
		Vector2 index = new Vector2(-1, -1);
		
		for(int groupIndex = 0; groupIndex < imageGroupData.Length; groupIndex++)
		{
			for(int i = 0; i < imageGroupData[groupIndex].imageData.Length; i ++)
			{
				if(imageGroupData[groupIndex].imageData[i].filePath == _filePath ||
				   GetLanguagePath() + imageGroupData[groupIndex].imageData[i].filePath == _filePath)
				{
					return new Vector2(groupIndex, i);
				}
			}
		}
		
		return index;
	}
	
	/// <summary>
	/// Returns the first internalImages slot whose texture name equals name, or -1 when none does.
	/// </summary>
	public override int FindInternalImageIndex(string name)
	{
		for(int i = 0; i < internalImages.Length; i ++)
		{
			if(internalImages[i].name == name) 
			{
				return i;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Only multi-language entries go back to the None state, so the next UpdateImages asks the
	/// loader for them again while other textures are kept.
	/// </summary>
	public override void ReloadImages()
	{
		imageUpdateFinished = false;
		for(int groupIndex = 0; groupIndex < imageGroupData.Length; groupIndex++)
		{
			for(int i = 0; i < imageGroupData[groupIndex].imageData.Length; i ++)
			{
				if(imageGroupData[groupIndex].imageData[i].multiLanguage) imageGroupData[groupIndex].imageData[i].loadingState = WindowImageLoadingState.None;
			}
		}
	}
	
	/// <summary>
	/// Entries in the None state get their texture from the loader; canStop records whether any
	/// entry is still without a texture in state Error, Done or None, and isLoaded stays true only
	/// while no entry has a texture.
	/// </summary>
	public override void UpdateImages()
	{
		bool canStop = false;
		bool isLoaded = true;
		for(int groupIndex = 0; groupIndex < imageGroupData.Length; groupIndex++)
		{
			for(int i = 0; i < imageGroupData[groupIndex].imageData.Length; i ++)
			{
				if(imageGroupData[groupIndex].imageData[i].loadingState == WindowImageLoadingState.None && imageLoader != null) imageGroupData[groupIndex].imageData[i].image = imageLoader.GetImage(imageGroupData[groupIndex].imageData[i].filePath, imageGroupData[groupIndex].imageData[i].multiLanguage);
				if(imageGroupData[groupIndex].imageData[i].image == null && 
					(imageGroupData[groupIndex].imageData[i].loadingState == WindowImageLoadingState.Error || 
				 imageGroupData[groupIndex].imageData[i].loadingState == WindowImageLoadingState.Done || 
				 imageGroupData[groupIndex].imageData[i].loadingState == WindowImageLoadingState.None)
				) canStop = true;
				
				if(imageGroupData[groupIndex].imageData[i].image != null) isLoaded = false;
			}
		}
		
		// The flag is set unless some entry has a texture while another is still without one; with
		// no entries at all isLoaded stays true, so the flag is set. Nothing in this method clears
		// it.
		if((!canStop && !isLoaded) || isLoaded) imageUpdateFinished = true;
	}
	
	public override void GetXMLData()
	{
		if(kData.language.dataXML.children.Length > xmlChildIndex)
		{
			XMLNode node = kData.language.dataXML.children[xmlChildIndex];
			
			// If the node's first child has children of its own, each child is read as a separate
			// group; otherwise the node itself is one group. A null node or one without children
			// adds nothing, since the else belongs to the inner if.
			if(node != null && node.children.Length > 0) if(node.children[0].children.Length > 0)
			{
				for(int i = 0; i < node.children.Length; i++)
				{
					AddImageGroupData(node.children[i]);
				}
			}
			else
			{
				AddImageGroupData(node);
			}
		} 
		else
		{
			Debug.LogWarning(GetType().Name + " - " + "k.data.language.dataXML.children.Length <= xmlChildIndex");
		}
	}
	
	/// <summary>
	/// Only children with a file path attribute become entries. A path already known from an
	/// earlier call, such as a re-read after a language change, updates that entry's title, raw
	/// title and multi-language flag in place; new paths go into a fresh group, which is appended
	/// only if it got at least one entry.
	/// </summary>
	public override void AddImageGroupData(XMLNode node)
	{
		WindowImageGroupStruct group = new WindowImageGroupStruct();
		for(int i = 0; i < node.children.Length; i++)
		{
			if(node.children[i].HasAttribute(ATTR_FILE_PATH))
			{
				Vector2 index = GetImageIndexByFilePath(node.children[i].attributes[ATTR_FILE_PATH]);
				
				string _filePath = node.children[i].attributes[ATTR_FILE_PATH];
				string _title = string.Empty;
				
				bool multiLanguage = false;
				if(node.children[i].HasAttribute(ATTR_MULTILANG))
				{
					// Any value other than "1" leaves the flag off.
					if(node.children[i].attributes[ATTR_MULTILANG] == "1") multiLanguage = true;
				}
				
				// The child's own non-empty title wins over the node's title; if neither exists
				// the title stays empty and rawTitle keeps the value it held before.
				if(node.children[i].HasAttribute(ATTR_TITLE) && node.children[i].attributes[ATTR_TITLE] != string.Empty)
				{
					_title = node.children[i].attributes[ATTR_TITLE];
					rawTitle = _title;
				}
				else
				if(node.HasAttribute(ATTR_TITLE))
				{
					_title = node.attributes[ATTR_TITLE];
					rawTitle = _title;
				}
				
				// Only the displayed title is converted for right-to-left text; rawTitle keeps the
				// unconverted text.
				if(k.data.IsRightToLeft()) _title = kConverter.TextToRTL(_title);
				
				if(index != new Vector2(-1, -1))
				{
					imageGroupData[(int)index.x].imageData[(int)index.y].title = _title;
					imageGroupData[(int)index.x].imageData[(int)index.y].rawTitle = rawTitle;
					imageGroupData[(int)index.x].imageData[(int)index.y].multiLanguage = multiLanguage;
				}
				else
				{
					WindowImageStruct imageData = new WindowImageStruct(_title, rawTitle, _filePath);
					imageData.multiLanguage = multiLanguage;
					group.AddImage(imageData);
				}
			}
		}
		
		// AddArrays returns a new array with the old groups followed by this one, so group indices
		// already in use stay valid.
		if(group.imageData.Length > 0) imageGroupData = (WindowImageGroupStruct[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(WindowImageGroupStruct), imageGroupData, new WindowImageGroupStruct[1]{group});
		
	}
	
	/// <summary>
	/// Parameters arrive as objects and go through Convert.ToInt32. Switching group resets all
	/// image indices to 0 and also sets lastImageGroupIndex, so the new group starts at its first
	/// image without a fade.
	/// </summary>
	public override void SetImageGroupIndex(object[] _params)
	{
		if(_params.Length > 0)
		{
			imageGroupIndex = Convert.ToInt32(_params[0]);
			lastImageGroupIndex = Convert.ToInt32(_params[0]);
			
			desiredImageIndex = 0;
			imageIndex = 0;
			lastImageIndex = 0;
		}
	}
	
	/// <summary>
	/// Jumps to the image without a fade by setting the shown, target and outgoing indices to the
	/// same value; the index is not range-checked here.
	/// </summary>
	public override void SetImageIndex(object[] _params)
	{
		if(_params.Length > 0)
		{
			desiredImageIndex = Convert.ToInt32(_params[0]);
			imageIndex = Convert.ToInt32(_params[0]);
			lastImageIndex = Convert.ToInt32(_params[0]);
		}
	}
	
	/// <summary>
	/// Expects the group at position 0 and the image at position 1, and jumps to that image without
	/// a fade.
	/// </summary>
	public override void SetIndex(object[] _params)
	{
		if(_params.Length > 0)
		{
			imageGroupIndex = Convert.ToInt32(_params[0]);
			lastImageGroupIndex = Convert.ToInt32(_params[0]);
			
			desiredImageIndex = Convert.ToInt32(_params[1]);
			imageIndex = Convert.ToInt32(_params[1]);
			lastImageIndex = Convert.ToInt32(_params[1]);
		}
	}
	
	public override void SetSkinBasedScale(bool _state)
	{
		skinBasedScale = _state;
	}
	
	/// <summary>
	/// Reading direction comes from k.data.IsRightToLeft(), not from isRTL. The forward button, in
	/// leftButtonRect, sits at the left edge in right-to-left layouts and at the right edge
	/// otherwise, with the arrow texts swapped to match.
	/// </summary>
	protected override void ContentStepButtons(Rect rect, bool isRTL, Event _event)
	{
		if(imageStepButton)
		{
			string leftStep = "«";
			string rightStep = "»";
			
			Rect leftButtonRect = new Rect();
			Rect rightButtonRect = new Rect();
			
			string leftStepString = string.Empty;
			string rightStepString = string.Empty;
			
			if(k.data.IsRightToLeft())
			{
				// Buttons go one border below the taller of the outgoing and incoming images, so
				// they don't jump while a fade changes the image size.
				leftButtonRect = new Rect(imageBorder, imageRect.y + Mathf.Max(imageRect.height, desiredImageRect.height) + imageBorder, buttonWidth, buttonHeight);
				rightButtonRect = new Rect(contentRect.width - imageBorder - buttonWidth, imageRect.y + Mathf.Max(imageRect.height, desiredImageRect.height) + imageBorder, buttonWidth, buttonHeight);
				leftStepString = leftStep;
				rightStepString = rightStep;
			}
			else
			{
				rightButtonRect = new Rect(imageBorder, imageRect.y + Mathf.Max(imageRect.height, desiredImageRect.height) + imageBorder, buttonWidth, buttonHeight);
				leftButtonRect = new Rect(contentRect.width - imageBorder - buttonWidth, imageRect.y + Mathf.Max(imageRect.height, desiredImageRect.height) + imageBorder, buttonWidth, buttonHeight);
				leftStepString = rightStep;
				rightStepString = leftStep;
			}
			
			int step = 0;
			// Forward is drawn only while a later image exists; when the fade target is already
			// the last image, the button fades out with alpha.
			if(imageIndex < imageGroupData[imageGroupIndex].imageData.Length - 1)
			{
				if(desiredImageIndex < imageGroupData[imageGroupIndex].imageData.Length - 1)
				{
					Color guiColor = GUI.color;
					guiColor.a = currentAlpha * 1;
					GUI.color = guiColor;
				}
				else
				{
					Color guiColor = GUI.color;
					guiColor.a = currentAlpha * alpha;
					GUI.color = guiColor;
				}
				if(GUI.Button(leftButtonRect, leftStepString))
				{
					// Clicks count only while GUI.color is above 0.75 opacity, so a button dimmed
					// by alpha stops responding.
					if(GUI.color.a > 0.75f)
						step ++;
				}
			}
			
			if(imageIndex > 0)
			{
				if(desiredImageIndex > 0)
				{
					Color guiColor = GUI.color;
					guiColor.a = currentAlpha * 1;
					GUI.color = guiColor;
				}
				else
				{
					Color guiColor = GUI.color;
					guiColor.a = currentAlpha * alpha;
					GUI.color = guiColor;
				}
				if(GUI.Button(rightButtonRect, rightStepString))
				{
					if(GUI.color.a > 0.75f)
						step --;
				}
			}
			
			// A click starts a fade from imageIndex to its neighbour; imageIndex itself changes
			// only when ContentImage finishes the fade.
			if(step != 0)
			{
				imageFadingState = WindowImagesFadingState.Fading;
				desiredImageIndex = imageIndex + step;
				lastImageIndex = imageIndex;
			}
			
			// Keeps room for both buttons and three borders: at skin size 1 that is 2 * 80 + 3 * 5
			// = 175.
			if(contentSizeWidth < 2 * buttonWidth + 3 * imageBorder) contentSizeWidth = 2 * buttonWidth + 3 * imageBorder;
		}
	}
	
	/// <summary>
	/// Width is the header minimum and height is 0.
	/// </summary>
	public override Vector2 GetTitleSize()
	{
		return new Vector2(minimumHeaderWidth, 0);
	}
	
	/// <summary>
	/// The local imageScale starts both image sizes at 0 and hides the field, which is reached as
	/// this.imageScale.
	/// </summary>
	protected virtual void ContentImage(Rect rect, bool isRTL, Event _event)
	{
		int imageScale = 0;
		
		if(imageFadingState == WindowImagesFadingState.Fading)
		{
			// alpha falls from 1 to 0 as fadePosition rises; it is read before the step, so the
			// first fading frame still draws at 1.
			alpha = Mathf.Lerp(1.0f, 0.0f, fadePosition);
			fadePosition += Time.deltaTime * fadeSpeed;
		}
		
		
		// Ends the fade: the target becomes the shown image, the group is synced, and alpha and
		// fadePosition reset for the next fade.
		if(alpha < 0.01f && imageFadingState == WindowImagesFadingState.Fading)
		{
			imageIndex = desiredImageIndex;
			lastImageGroupIndex = imageGroupIndex;
			alpha = 1.0f;
			fadePosition = 0;
			imageFadingState = WindowImagesFadingState.None;
		}
		
		
		// Nothing is drawn when either index is out of range.
		if(imageGroupIndex >= 0 && imageGroupIndex < imageGroupData.Length && imageIndex >= 0 && imageIndex < imageGroupData[imageGroupIndex].imageData.Length)
		{
			Texture imageToDraw = null;
			
			// Entries with an internal index draw from internalImages; the others draw their
			// loaded texture.
			if(imageGroupData[imageGroupIndex].imageData[imageIndex].internalImageIndex > -1) imageToDraw = internalImages[imageGroupData[imageGroupIndex].imageData[imageIndex].internalImageIndex];
			else
				imageToDraw = imageGroupData[imageGroupIndex].imageData[imageIndex].image;
			
			if(imageToDraw)
			{		
				title = imageGroupData[imageGroupIndex].imageData[imageIndex].title;
				rawTitle = imageGroupData[imageGroupIndex].imageData[imageIndex].rawTitle;

				// Arrows appear only for groups with more than one image; buttonOffset then
				// reserves a border plus a button row below the image.
				imageStepButton = imageGroupData[imageGroupIndex].imageData.Length > 1;
							
				int buttonOffset = !imageStepButton ? 0 : imageBorder + buttonHeight;
				
				int imageWidth = imageScale;
				int imageHeight = imageScale;
				float imagePositionX = 0;
				float lastImagePositionX = 0;
				
				if(skinBasedScale)
				{
					imageWidth = (int) (imageToDraw.width * this.imageScale);
					imageHeight = (int) (imageToDraw.height * this.imageScale);
				}
				else
				{
					// Screen share is the scaled texture height over the default window height,
					// clamped to 3 to 97 percent, and the pixel height never drops below the
					// scaled texture height. Example: a share of 0.5 on a 1080-pixel screen gives
					// 540, kept for a 400-pixel scaled texture.
					imageHeightPercent = Mathf.Clamp(imageToDraw.height * (this.imageScale <= 0? 1.0f : this.imageScale) / kConstants.DEFAULT_WINDOW_HEIGHT, 0.03f, 0.97f);
					imageHeight = (int)Mathf.Clamp(Mathf.Round(Screen.height * imageHeightPercent), this.imageScale <= 0? imageToDraw.height : imageToDraw.height * this.imageScale, Mathf.Infinity);
					
					// If the image plus borders, button row and header won't fit the screen rect
					// height, the height is cut to what remains.
					if(kScreen.rect.height - (buttonOffset + imageBorder * 2 + headerRect.height) < imageHeight) imageHeight = (int)Mathf.Clamp(imageHeight, 0, kScreen.rect.bottom - kScreen.rect.top - (buttonOffset + imageBorder * 2 + headerRect.height));
					
					// Integer arithmetic: a 300 by 200 texture at height 540 gives width 810, and
					// uneven results are truncated.
					imageWidth = imageHeight * imageToDraw.width / imageToDraw.height;
					
					//dont go off screen
					if(imageWidth + imageBorder * 2 + GetCurrentContentStyle().padding.horizontal > kScreen.rect.width)
					{
						// Width becomes the screen rect's right edge less borders and padding, but
						// no less than the header width less borders; the height follows from the
						// aspect ratio.
						imageWidth = (int)Mathf.Max(kScreen.rect.right - imageBorder * 2 - GetCurrentContentStyle().padding.horizontal, minimumHeaderWidth - imageBorder * 2);
						imageHeight = imageWidth * imageToDraw.height / imageToDraw.width;
					}
				}
				
				// Layout is recomputed only when the target entry has a loaded texture; otherwise
				// the rects and content size keep their previous values.
				if(imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image)
				{
					// Each image is centred in the previous frame's content width using its own
					// aspect ratio at the shared height, e.g. width 400, border 5 and a
					// 300-pixel-wide image give (400 - 10 - 300) / 2 = 45.
					imagePositionX = (contentSizeWidth - imageBorder * 2 - Mathf.Round(imageHeight * (imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image.width * 1.0f) / (imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image.height * 1.0f))) * 0.5f;
					
					// The outgoing image falls back to its internalImages slot when it has no
					// loaded texture.
					Texture lastTexture = imageGroupData[lastImageGroupIndex].imageData[lastImageIndex].image ? (Texture) imageGroupData[lastImageGroupIndex].imageData[lastImageIndex].image : internalImages[imageGroupData[lastImageGroupIndex].imageData[lastImageIndex].internalImageIndex];
					lastImagePositionX = (contentSizeWidth - imageBorder * 2 - Mathf.Round(imageHeight * (lastTexture.width * 1.0f) / (lastTexture.height * 1.0f))) * 0.5f;
					
					// Content width covers the header minimum, the computed width and the target
					// image's aspect width, each plus borders; Content passes it to
					// ResizeToContentSize.
					contentSizeWidth = Mathf.Max(minimumHeaderWidth, imageWidth + imageBorder * 2, Mathf.Round(imageHeight * (imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image.width * 1.0f) / (imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image.height * 1.0f)) + imageBorder * 2);
					contentSizeHeight = imageHeight + imageBorder * 2 + buttonOffset;
				
					// While fading, each rect keeps its own image's aspect ratio; otherwise both
					// use the computed width.
					if(imageFadingState == WindowImagesFadingState.Fading)
					{
						imageRect = new Rect(imageBorder + lastImagePositionX, imageBorder, Mathf.Round(imageHeight * (lastTexture.width * 1.0f) / (lastTexture.height * 1.0f)), imageHeight);
						desiredImageRect = new Rect(imageBorder + imagePositionX, imageBorder, Mathf.Round(imageHeight * (imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image.width * 1.0f) / (imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image.height * 1.0f)), imageHeight);
					}
					else
					{
						imageRect = new Rect(imageBorder + lastImagePositionX, imageBorder, imageWidth, imageHeight);
						desiredImageRect = new Rect(imageBorder + imagePositionX, imageBorder, imageWidth, imageHeight);
					}
				}
				
				
				// Outgoing image drawn at alpha, incoming at currentAlpha minus alpha: with
				// currentAlpha 1 and alpha 0.3 the old image shows at 0.3 and the new at 0.7. This
				// color is still set when the buttons are drawn after this method.
				Color guiColor = GUI.color;
				guiColor.a = currentAlpha * alpha;
				GUI.color = guiColor;
				if(imageFadingState == WindowImagesFadingState.Fading)
				{
					if(imageGroupData[lastImageGroupIndex].imageData[lastImageIndex].image)
						GUI.DrawTexture(imageRect, imageGroupData[lastImageGroupIndex].imageData[lastImageIndex].image);
					else GUI.DrawTexture(imageRect, internalImages[imageGroupData[lastImageGroupIndex].imageData[lastImageIndex].internalImageIndex]);
					guiColor = GUI.color;
					guiColor.a = currentAlpha * 1 - alpha;
					GUI.color = guiColor;
					if(imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image)
						GUI.DrawTexture(desiredImageRect, imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image);
					else GUI.DrawTexture(desiredImageRect, internalImages[imageGroupData[imageGroupIndex].imageData[desiredImageIndex].internalImageIndex]);
				}
				else
				{
					// Without a fade only the target entry is drawn, at desiredImageRect.
					if(imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image)
						GUI.DrawTexture(desiredImageRect, imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image);
					else GUI.DrawTexture(desiredImageRect, internalImages[imageGroupData[imageGroupIndex].imageData[desiredImageIndex].internalImageIndex]);
				}
				
			}
		}
	}
	
	/// <summary>
	/// Image first, because it sets imageStepButton, the rects and the content size that the
	/// buttons and the resize read.
	/// </summary>
	protected override void Content(Rect rect, bool isRTL, Event _event)
	{	
		ContentImage(rect, isRTL, _event);
		ContentStepButtons(rect, isRTL, _event);
		
		ResizeToContentSize((int) contentSizeWidth, (int) contentSizeHeight);
	}
	
	/// <summary>
	/// Waits one frame at a time until UpdateImages reports done, then shows or hides the window
	/// through currentAlpha.
	/// </summary>
	public override IEnumerator CheckIfForceHidden()
	{
		while(!imageUpdateFinished) yield return null;
		
		currentAlpha = (!IsForceHidden()) ? 1 : 0;
		
		yield break;
	}
	
	/// <summary>
	/// Drops any running fade by restoring full opacity and the idle state; imageIndex keeps the
	/// image shown before the fade started.
	/// </summary>
	public override void OnDisable()
	{
		base.OnDisable();
		
		alpha = 1.0f;
		imageFadingState = WindowImagesFadingState.None;
	}
	
	public override void OnEnable()
	{
		// Aligns the outgoing group with the current one, so a fade after re-enabling draws from
		// the right group.
		lastImageGroupIndex = imageGroupIndex;
	}
	
	/// <summary>
	/// Re-reading the XML updates the titles of known paths in place before multi-language entries
	/// are marked for reload; the base handler runs last.
	/// </summary>
	public override void OnLanguageChanged(object[] _params)
	{
		GetXMLData();
		
		ReloadImages();
		
		base.OnLanguageChanged(_params);
	}
	
	/// <summary>
	/// Rescales from the values saved in Awake, so repeated skin changes don't compound.
	/// </summary>
	public override void OnSkinChanged(object[] _params)
	{
		imageBorder = (int) (origImageBorder * kGlobals.skinSize);
		buttonWidth = (int) (origButtonWidth * kGlobals.skinSize);
		buttonHeight = (int) (origButtonHeight * kGlobals.skinSize);
	}
}
