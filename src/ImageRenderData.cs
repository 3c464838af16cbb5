/*
 * Holds a texture with a scale factor and draws it through GUILayout. Flexible spaces inside a
 * horizontal group and a nested vertical group place the texture according to the style's
 * alignment, after that alignment is mirrored for RTL. Render stores the drawn size in imageSize,
 * and that size plus skin-scaled padding in usedImageRect, which it returns. When no image is set
 * it returns a zero rect. The constructors replace a non-positive scale with 1.
 */
using UnityHelpers = UnityScript.Lang.UnityBuiltins;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class ImageRenderData : GUIElementRenderData {

	public Texture image;
	public string path;
	public float scale = 1f;
	public bool multiLanguage;
	public Vector2 imageSize;
	public Rect usedImageRect;
	
	public ImageRenderData(string path) {
		this.path = path;
		this.scale = 1;
		this.multiLanguage = false;
	}
	
	public ImageRenderData(string path, float scale) {		
		this.path = path;
		// A scale of 0 or -2 becomes 1, so the computed width cannot collapse to zero or turn
		// negative because of scale.
		this.scale = (scale <= 0) ? 1 : scale;
		this.multiLanguage = false;
	}
	
	public ImageRenderData(string path, bool multiLanguage) {
		this.path = path;
		this.scale = 1;
		this.multiLanguage = multiLanguage;
	}
	
	public ImageRenderData(string path, float scale, bool multiLanguage) {	
		this.path = path;
		this.scale = (scale <= 0) ? 1 : scale;
		this.multiLanguage = multiLanguage;
	}
	
	public virtual Rect Render(GUIStyle imageStyle, GUILayoutOption[] layoutOptions, bool isRTL) {
	
		return Render(imageStyle, layoutOptions, isRTL, Vector2.zero, 0);
	}

	public virtual Rect Render(GUIStyle imageStyle, GUILayoutOption[] layoutOptions, bool isRTL, Vector2 paddingSize) {
	
		return Render(imageStyle, layoutOptions, isRTL, paddingSize, 0);
	}
	
	public virtual Rect Render(GUIStyle imageStyle, GUILayoutOption[] layoutOptions, bool isRTL, Vector2 paddingSize, int maxImageWidth) {
		
		// Writes the converted alignment back into the caller's GUIStyle, so the change lasts
		// after this call.
		imageStyle.alignment = ConvertGUIElementAlignment(imageStyle.alignment, isRTL);
		
		Rect imageRect;
		
		if (image) {
				
			// Compares the texture's runtime type with RenderTexture.
			bool wasRenderTexture = (RuntimeServices.EqualityOperator(image.GetType(), typeof(RenderTexture))) ? true : false;
	
			GUIStyle tmpStyle = new GUIStyle();
			if (wasRenderTexture == false) {
				tmpStyle.normal.background = (Texture2D)image;			
				// Scaled width, capped by maxImageWidth when that is positive, then truncated to
				// int. Example: a 200x100 image with scale 1.5 and skinSize 1 gives 300; with
				// maxImageWidth 256 it gives 256. The height keeps the aspect ratio: 256 * 100/200
				// = 128.
				int width = (int)((maxImageWidth <= 0) ? image.width * scale * kGlobals.skinSize : Mathf.Min(image.width * scale * kGlobals.skinSize, maxImageWidth));								
				imageSize = new Vector2(width, width * ((image.height * 1.0f) / (image.width * 1.0f)));
			}
			else {
				// A render texture keeps its own pixel size and ignores scale, skinSize and
				// maxImageWidth.
				imageSize = new Vector2(image.width, image.height);
			}	
			
			GUILayoutOption[] options = new GUILayoutOption[0];
			GUILayout.BeginHorizontal(layoutOptions);
				// Right or Center puts space before the image. Together with the trailing space at
				// 185, Center ends up with space on both sides.
				if (CheckGUIElementAlignment(imageStyle.alignment, new GUIElementAlignment[] { GUIElementAlignment.Right, GUIElementAlignment.Center })) {
					GUILayout.FlexibleSpace();
				}	
				GUILayout.BeginVertical();

					// Lower or Middle puts space above the image. Middle also gets the space below
					// it at 180, which centers it vertically.
					if (CheckGUIElementAlignment(imageStyle.alignment, new GUIElementAlignment[] { GUIElementAlignment.Lower, GUIElementAlignment.Middle })) {
						GUILayout.FlexibleSpace();
					}

					if (wasRenderTexture == false) {
						// The texture is the style background of an empty label, so explicit Width
						// and Height options set its drawn size.
						options = (GUILayoutOption[])RuntimeServices.AddArrays(typeof(GUILayoutOption), options, new GUILayoutOption[] { GUILayout.Width(imageSize.x) });
						options = (GUILayoutOption[])RuntimeServices.AddArrays(typeof(GUILayoutOption), options, new GUILayoutOption[] { GUILayout.Height(imageSize.y) });
						GUILayout.Label("", tmpStyle, options);
					}
					else {
						// A render texture is drawn as label content with no size options.
						GUILayout.Label(image, tmpStyle, options);
					}
								
					if (CheckGUIElementAlignment(imageStyle.alignment, new GUIElementAlignment[] { GUIElementAlignment.Upper, GUIElementAlignment.Middle })) {
						GUILayout.FlexibleSpace();
					}
				GUILayout.EndVertical();
				
				if (CheckGUIElementAlignment(imageStyle.alignment, new GUIElementAlignment[] { GUIElementAlignment.Left, GUIElementAlignment.Center })) {
					GUILayout.FlexibleSpace();
				}
			GUILayout.EndHorizontal();
			
			// Padding is scaled by kGlobals.skinSize. The origin is always (0,0), so this rect
			// carries a size, not a screen position.
			usedImageRect = new Rect(0, 0, imageSize.x + (paddingSize.x * kGlobals.skinSize), imageSize.y + (paddingSize.y * kGlobals.skinSize));
			imageRect = usedImageRect;
		}
		else {
			imageRect = new Rect(0, 0, 0, 0);
		}

		return imageRect;
	}
	
	/// <summary>
	/// Ignores all parameters and always returns (0,0).
	/// </summary>
	public virtual Vector2 GetSize(string wrappedText, int width, GUIStyle style) {
		
		Vector2 textSize = default(Vector2);
		
		return textSize;
	}
}
