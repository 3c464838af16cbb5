/*
 * Replaces the arrow buttons of WindowImages with a row of labelled buttons, one per image in the
 * current group. AddImageGroupData lets the base build the entries, then reads each child's label
 * attribute into the matching entry. ContentLabelButtons lays the row out under the image and
 * starts a fade to the clicked image.
 */
using UnityEngine;



[System.Serializable]
[RequireComponent(typeof(ImageLoader))]
public class WindowImagesLabeled : WindowImages
{
	[System.NonSerialized]
	public static string version = "1.0.1";

	/// <summary>
	/// Pixels between buttons; each button's width also loses this amount.
	/// </summary>
	public int buttonGap = 3;
	
	private string ATTR_LABEL = "button";
	
	public override void AddImageGroupData(XMLNode node)
	{
		// The base call must run first so every file path already has an entry that the label can
		// be set on.
		base.AddImageGroupData(node);
		
		GUISkin skin = k.skinManager.GetCurrentGUISkin();
		
		for(int i = 0; i < node.children.Length; i++)
		{
			if(node.children[i].HasAttribute(ATTR_FILE_PATH))
			{
				Vector2 index = GetImageIndexByFilePath(node.children[i].attributes[ATTR_FILE_PATH]);
				
				// Children without a non-empty label attribute get an empty label.
				string _label = string.Empty;
				if(node.children[i].HasAttribute(ATTR_LABEL) && node.children[i].attributes[ATTR_LABEL] != string.Empty)
				{
					_label = node.children[i].attributes[ATTR_LABEL];
				}
				if(k.data.IsRightToLeft())
				{
					for(int j = 0; j < skin.customStyles.Length; j ++)
					{
						if(skin.customStyles[j].name == "Window Button Disabled")
						{
							 // Right-to-left conversion fits the label to the current buttonWidth
							 // using the disabled-button style.
							 _label = kConverter.TextToRTL(_label, buttonWidth, skin.customStyles[j]);
						}
					}
				}
				if(index != new Vector2(-1, -1))
				{
					imageGroupData[(int)index.x].imageData[(int)index.y].SetLabel(_label);
				}
			}
		}
	}
	
	public override void OnLanguageChanged(object[] _params)
	{
		base.OnLanguageChanged(_params);
	}
	
	protected override void ContentLabelButtons(Rect rect, bool isRTL, Event _event)
	{
		string label = null;
		
		GUIStyle enabledStyle = GUI.skin.GetStyle("Window Button Enabled");
		GUIStyle disabledStyle = GUI.skin.GetStyle("Window Button Disabled");
		
		// Width is split evenly: content width 300 with 3 images and a gap of 3 gives 300 / 3 - 3
		// = 97 per button. These values overwrite the inherited fields, so ContentImage's button
		// row height uses them next frame.
		int buttonCount = imageGroupData[imageGroupIndex].imageData.Length;
		buttonWidth = (int) ((contentRect.width * 1.0f) / (buttonCount * 1.0f) - buttonGap);
		buttonHeight = 0;
		// Height is the tallest label wrapped to buttonWidth in the disabled style, padding
		// included.
		for(int i = 0; i < buttonCount; i ++)
		{
			label = imageGroupData[imageGroupIndex].imageData[i].GetLabel();
			
			if(buttonHeight < disabledStyle.CalcHeight(new GUIContent(label), buttonWidth) + disabledStyle.padding.top + disabledStyle.padding.bottom) buttonHeight = (int)(disabledStyle.CalcHeight(new GUIContent(label), buttonWidth) + disabledStyle.padding.top + disabledStyle.padding.bottom);
		}
	
		Vector2 leftTextSize = new Vector2();
		Vector2 rightTextSize = new Vector2();
		GUIStyle currentStyle = null;
		if(isRTL)
		{
			for(int i = 0; i < buttonCount; i ++)
			{
				label = imageGroupData[imageGroupIndex].imageData[i].GetLabel();
				currentStyle = (i != desiredImageIndex)? disabledStyle : enabledStyle;
				
				leftTextSize = currentStyle.CalcSize(new GUIContent(label));
				leftTextSize.x += currentStyle.padding.left; 
				leftTextSize.x += currentStyle.padding.right; 
				leftTextSize.y += currentStyle.padding.top; 
				leftTextSize.y += currentStyle.padding.bottom; 
				
				// Right to left mirrors the order: with 3 buttons of 97 and a gap of 3, image 0
				// sits at x = 3 * 3 + 2 * 97 = 203 and image 2 at 3.
				if(GUI.Button(new Rect((buttonCount - i) * buttonGap + (buttonCount - (i + 1)) * buttonWidth, imageRect.y + imageRect.height + imageBorder, buttonWidth, buttonHeight), label, currentStyle))
				{
					// GUI.color still holds what ContentImage set; during a fade that is the
					// incoming image's opacity, so clicks are ignored until it passes 0.75.
					if(GUI.color.a > 0.75f)
					{
						imageFadingState = WindowImagesFadingState.Fading;
						desiredImageIndex = i;
						lastImageIndex = imageIndex;
					}
				}
			}
		}
		else 
		{	
			for(int i = imageGroupData[imageGroupIndex].imageData.Length - 1; i >= 0; i --)
			{
				label = imageGroupData[imageGroupIndex].imageData[i].GetLabel();
				currentStyle = (i != desiredImageIndex)? disabledStyle : enabledStyle;
				
				rightTextSize = currentStyle.CalcSize(new GUIContent(label));
				rightTextSize.x += currentStyle.padding.left; 
				rightTextSize.x += currentStyle.padding.right; 
				rightTextSize.y += currentStyle.padding.top; 
				rightTextSize.y += currentStyle.padding.bottom; 
				
				
				// Left to right, image i sits at x = (i + 1) * gap + i * width, e.g. 3, 103 and
				// 203.
				if(GUI.Button(new Rect((i + 1) * buttonGap + i * buttonWidth, imageRect.y + imageRect.height + imageBorder, buttonWidth, buttonHeight), label, currentStyle))
				{
					if(GUI.color.a > 0.75f)
					{
						imageFadingState = WindowImagesFadingState.Fading;
						desiredImageIndex = i;
						lastImageIndex = imageIndex;
					}
				}
			}
		}
		
		// Only the last label measured counts, index 0 left to right and the last index right to
		// left; the content becomes at least twice its padded width.
		contentSizeWidth = Mathf.Max(contentSizeWidth, Mathf.Max(leftTextSize.x, rightTextSize.x) * 2);
	}
	
	protected override void Content(Rect rect, bool isRTL, Event _event)
	{
		ContentImage(rect, isRTL, _event);
		// The labelled row takes the place of the step buttons and is drawn after the image has
		// set imageRect.
		ContentLabelButtons(rect, isRTL, _event);
		
		ResizeToContentSize((int) contentSizeWidth, (int) contentSizeHeight);
	}
}
