/*
 * Shows a palette image on screen and keeps the color picked from it. On mouse down inside the
 * image, the mask pixel under the cursor must be fully opaque. The first ColorSelection whose
 * texture is non-clear there then becomes the picked color, and its texture is drawn as an
 * overlay. GetColor hands this color out, but gives a clear color while the mouse is over the
 * palette. Show and Hide only take effect on the next OnCameraFadingIn, and the palette realigns
 * when the screen size or skin changes.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class ColorSelection{
	public Color color = Color.white;
	public Texture2D texture;
}

[Serializable]
public class PaletteKifesto : MonoBehaviour{
	public Texture2D texture;
	public Texture2D mask;
	
	public Vector2 padding = Vector2.zero;
	public float sizeMultiplier = 1.0f;
	
	public horzAlign horzAlign = horzAlign.None;
	public vertAlign vertAlign = vertAlign.None;
	
	public ColorSelection[] colorSelections = new ColorSelection[0];

	public bool showing;
	public bool hiding;

	private LogicKifesto logic;
	
	private Color color = Color.white;
	
	private Vector2 position = Vector2.zero;

	private Texture2D selectionTexture;
	
	/// <summary>
	/// This is the size multiplier from Awake, which OnSkinChanged scales by the skin size.
	/// </summary>
	float originalSizeMultiplier = 1.0f;
	
	float lastScreenWidth;
	float lastScreenHeight;
	
	private Color COLOR_NULL = new Color(0, 0, 0, 0);

	private ColorSelection selection;
	
	public virtual void Awake(){
		originalSizeMultiplier = sizeMultiplier;
		
		logic = (LogicKifesto) FindObjectOfType(typeof(LogicKifesto));
	}
	
	public virtual void Start(){
		Align();
	}
	
	/// <summary>
	/// An alignment of None leaves that coordinate unchanged. Center on a 1280-wide screen with a
	/// 200-wide palette gives x = 540.
	/// </summary>
	private void Align(){
		if(texture && mask){
			Vector2 size = GetSize();
			
			if(horzAlign == horzAlign.Left)
				position.x = padding.x * kGlobals.skinSize;
			else if(horzAlign == horzAlign.Center)
				position.x = Mathf.Round(Screen.width / 2 - size.x / 2);
			else if(horzAlign == horzAlign.Right)
				position.x = Screen.width - size.x - (padding.x * kGlobals.skinSize);
			
			if(vertAlign == vertAlign.Top)
				position.y = padding.y * kGlobals.skinSize;
			else if(vertAlign == vertAlign.Center)
				position.y = Mathf.Round(Screen.height / 2 - size.y / 2);
			else if(vertAlign == vertAlign.Bottom)
				position.y = Screen.height - size.y - (padding.y * kGlobals.skinSize);
		}
	}
	
	public virtual void SetColor(Color _color){
		color = _color;
	}
	
	public virtual void ResetColor(){
		SetColor(COLOR_NULL);
		selectionTexture = null;
	}
	
	public virtual Color GetColor(){
		// A new Color is (0, 0, 0, 0), equal to COLOR_NULL, which is what callers get while the
		// mouse is over the palette.
		Color color = new Color();
		
		Vector2 size = GetSize();
		// This is the same rect OnGUI draws, with the mouse position passed through
		// kUtils.ReverseY before the test.
		if(new Rect(position.x, position.y - (Screen.height - kScreen.rect.bottom), size.x, size.y).Contains(kUtils.ReverseY(Input.mousePosition))){
		}
		else
			color = this.color;
		
		return color;
	}
	
	public virtual Vector2 GetPosition(){
		return position;
	}
	
	public virtual Vector2 GetSize(){
		return new Vector2(texture.width * sizeMultiplier, texture.height * sizeMultiplier);
	}

	public virtual void Show(){
		// Show only raises showing when the component is disabled; OnCameraFadingIn then enables
		// it.
		if(!enabled){
			enabled = false;
			showing = true;
			hiding = false;
		}
	}
	
	public virtual void Hide(){
		if(enabled){
			enabled = true;
			hiding = true;
			showing = false;
		}
	}
	
	public virtual void OnCameraFadingIn(object[] @params){
		if(showing)
			enabled = true;
		
		if(hiding)
			enabled = false;
		
		showing = false;
		hiding = false;
	}
	
	private Color GetPixelColorFromMask(Vector2 clickPos, Rect textureRect){
		return GetPixelColorFromMask(clickPos, textureRect, mask);
	}
	
	private Color GetPixelColorFromMask(Vector2 clickPos, Rect textureRect, Texture2D _mask){
		Color color = new Color(0, 0, 0, 0);
		
		if(_mask){
			clickPos.x = clickPos.x - textureRect.x;
			clickPos.y = clickPos.y - textureRect.y;

			// The click is made relative to the rect and divided by sizeMultiplier, then Y is
			// flipped because GetPixel counts from the bottom. With a multiplier of 2, a click at
			// (40, 30) inside the rect and a mask 128 high reads pixel (20, 113).
			Color pixelColor = _mask.GetPixel((int) (clickPos.x / sizeMultiplier), (int) (_mask.height - (clickPos.y / sizeMultiplier)));
			// Only fully opaque mask pixels count as a color; any other pixel gives clear.
			if(pixelColor.a == 1)
				color = pixelColor;
		}
		
		return color;
	}

	private ColorSelection GetSelectionByPosition(Vector2 mousePosition, Rect rect){
		ColorSelection selection = null;

		for(int i = 0; i < colorSelections.Length; i++){
			// Any non-zero alpha in a selection texture counts, and the first match in array order
			// wins.
			if(GetPixelColorFromMask(mousePosition, rect, colorSelections[i].texture).a > 0){
				selection = colorSelections[i];
				break;
			}
		}

		return selection;
	}
	
	public virtual void Update(){
		// The palette realigns only when the screen size changes.
		if(lastScreenWidth != Screen.width || lastScreenHeight != Screen.height){
			lastScreenWidth = Screen.width;
			lastScreenHeight = Screen.height;
			
			Align();
		}
	}
	
	public virtual void OnGUI(){
		if(logic){
			float alpha = logic.guiAlpha;
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		}
		
		if(texture && mask){
			Vector2 size = GetSize();
			Rect rect = new Rect(position.x, position.y - (Screen.height - kScreen.rect.bottom), size.x, size.y);
			GUI.DrawTexture(rect, texture);
			
			if(selectionTexture)
				GUI.DrawTexture(rect, selectionTexture);
			
			if(Event.current.type == EventType.MouseDown && rect.Contains(Event.current.mousePosition)){
				Color color = GetPixelColorFromMask(Event.current.mousePosition, rect);
				// A click sets a color only if the mask is opaque and a selection texture also
				// covers that point. Otherwise the color and overlay are cleared.
				if(color != COLOR_NULL && (selection = GetSelectionByPosition(Event.current.mousePosition, rect)) != null){
					selectionTexture = selection.texture;
					SetColor(selection.color);
				}
				else{
					SetColor(COLOR_NULL);
					selectionTexture = null;
				}
				
				// Using the event stops later GUI code from handling this click as well.
				Event.current.Use();
			}
		}
	}
	
	public virtual void OnSkinChanged(){
		// This scales from the multiplier saved in Awake, so repeated skin changes do not
		// compound.
		sizeMultiplier = (originalSizeMultiplier * kGlobals.skinSize);
		Align();
	}
}
