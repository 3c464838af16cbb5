/*
 * Manages the on-screen picture of one render camera: a main GUITexture and four border strips,
 * all children of one parent object, laid out and faded each frame. SetHandler must come first,
 * because Update reads size, alignment, border and fade settings from that shared handler.
 * CreateRenderGUITexture builds the textures once a renderCamera is set. After that, each Update
 * lays out the picture, fits the borders around it, applies the current alpha and then advances
 * the fade. Changes to the visible, enabled and active flags become fades rather than instant
 * switches.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CornerCameraClass
{
	[HideInInspector]
	public string name;
	public Camera renderCamera;
	public kCameraControl[] hostCameras = new kCameraControl[0];
	public bool visibleFlyingTo;
	public bool visibleFlyingFrom;
	public bool enabled;
	public bool visible;
	public bool active;
	public FixedAlignTo fixedAlignTo = FixedAlignTo.VirtualScreen;
	public int localZ = -100;
	public CornerCameraTextureLayerUsage layerUsage = CornerCameraTextureLayerUsage.FirstSeenLayer;
	public int usedLayer = -1;

	[HideInInspector]
	public GUITexture renderGUITexture;
	[HideInInspector]
	public RenderTexture renderTexture;

	/// <summary>
	/// Clear flags the render camera had when Init ran, so they can be read back through
	/// GetRenderCameraClearFlags even if the camera's flags change later.
	/// </summary>
	private CameraClearFlags renderCameraClearFlags;
	/// <summary>
	/// Visibility that UpdateFade last saw from IsAbsoluteVisible; a difference from the current
	/// value starts a fade.
	/// </summary>
	private bool lastVisible;
	private CornerCameraHandler handler;
	private GUITexture renderGUITextureTop;
	private GUITexture renderGUITextureBottom;
	private GUITexture renderGUITextureLeft;
	private GUITexture renderGUITextureRight;
	private Transform guiTextureParent;
	/// <summary>
	/// Requests set by UpdateFade on a visibility change and cleared as soon as the matching fade
	/// has started.
	/// </summary>
	private bool fadeIn;
	private bool fadeOut;
	/// <summary>
	/// Current opacity from 0 to 1, and its value at the end of the previous Update;
	/// IsAbsoluteVisible compares the two to notice alpha set from outside the fade.
	/// </summary>
	private float alpha;
	private float lastAlpha;
	private CornerCameraFadeState fadeState = CornerCameraFadeState.None;
	/// <summary>
	/// Fade endpoints and progress: fadingTime runs from 0 to 1 and is the Lerp factor between
	/// alphaFrom and alphaTo.
	/// </summary>
	private float alphaFrom;
	private float alphaTo = 1;
	private float fadingTime;
	/// <summary>
	/// Layer given to every created texture by SetLayer; it is stored so that textures created
	/// later still get it.
	/// </summary>
	private int renderLayer;

	[HideInInspector]
	public kCameraControl attachedTo;
	public Vector2 usedScreenSize;

	public virtual void SetHandler(CornerCameraHandler _handler)
	{
		handler = _handler;
		
		Init();
	}
	
	public virtual void SetLayer(int _renderLayer)
	{
		renderLayer = _renderLayer;
		SetLayer();
	}
	
	/// <summary>
	/// Only textures that exist are changed. CreateRenderGUITexture calls this again after building
	/// them, so the stored layer reaches them whichever call comes first.
	/// </summary>
	public virtual void SetLayer()
	{
		if(renderGUITexture)
			renderGUITexture.gameObject.layer = renderLayer;
		if(renderGUITextureTop)
			renderGUITextureTop.gameObject.layer = renderLayer;
		if(renderGUITextureBottom)
			renderGUITextureBottom.gameObject.layer = renderLayer;
		if(renderGUITextureLeft)
			renderGUITextureLeft.gameObject.layer = renderLayer;
		if(renderGUITextureRight)
			renderGUITextureRight.gameObject.layer = renderLayer;
	}
	
	public virtual void Init()
	{
		alpha = 0;
		fadeState = CornerCameraFadeState.None;
		alphaFrom = 0;
		alphaTo = 1;
		
		visible = false;
		lastVisible = false;
		
		if(renderCamera) renderCameraClearFlags = renderCamera.clearFlags;
	}
	
	public virtual CameraClearFlags GetRenderCameraClearFlags()
	{
		return renderCameraClearFlags;
	}
	
	public virtual void Update()
	{
		// Layout uses the alpha from the previous fade step, so drawn opacity trails the fade by
		// one frame. lastAlpha is stored last so the next IsAbsoluteVisible compares against this
		// frame's final value.
		UpdateRenderGUITexture();
		UpdateFade();
		
		lastAlpha = alpha;
	}
	
	public virtual bool GetVisible()
	{
		return visible;
	}
	
	public virtual void SetVisible(bool _visible)
	{
		visible = _visible;
	}
	
	public virtual bool GetEnabled()
	{
		return enabled;
	}
	
	public virtual void SetEnabled(bool _enabled)
	{
		enabled = _enabled;
	}

	public virtual bool GetActive()
	{
		return active;
	}
	
	public virtual void SetActive(bool _active)
	{
		active = _active;
	}
	
	public virtual void UpdateRenderGUITexture()
	{
		if(renderGUITexture)
		{
			var disableAlignTo = false;
			var keepPosition = true;
			
			usedScreenSize = new Vector2(Screen.width, Screen.height);
			if(handler.fixSize) usedScreenSize = handler.fixScreenSize;
				
			// Size depends on screen height only, so the picture keeps its aspect ratio on any
			// screen width. For example, height 1080, defaultScreenRatio 1.6 and sizeVector (0.25,
			// 0.25) give 432 x 270 pixels. The result is written to the shared handler and
			// clamped, so a negative sizeVector gives zero size.
			handler.pixelSizeVector = new Vector2(usedScreenSize.y * handler.defaultScreenRatio * handler.sizeVector.x, usedScreenSize.y * handler.sizeVector.y);
			handler.pixelSizeVector.x = Mathf.Max(0, handler.pixelSizeVector.x);
			handler.pixelSizeVector.y = Mathf.Max(0, handler.pixelSizeVector.y);
			
			var inset = renderGUITexture.pixelInset;
			inset.width = handler.pixelSizeVector.x;
			inset.height = handler.pixelSizeVector.y;
			
			// pixelInset is in screen pixels from the bottom-left corner. With VirtualScreen
			// alignment the edges come from kScreen.rect, otherwise from the full screen.
			// borderSize is added so the border strips fit inside the offset.
			if(handler.horizontalAlign == HorizontalAlign.Left || handler.horizontalAlign == HorizontalAlign.None)
			{
				inset.x = handler.offsetVector.x + handler.borderSize + (fixedAlignTo != FixedAlignTo.VirtualScreen ? 0 : kScreen.rect.left);
			}
			else if(handler.horizontalAlign == HorizontalAlign.Right)
			{
				inset.x = (fixedAlignTo != FixedAlignTo.VirtualScreen ? Screen.width : kScreen.rect.right) - handler.offsetVector.x - handler.borderSize - inset.width;
			}
			else if(handler.horizontalAlign == HorizontalAlign.Center)
			{
				inset.x = (fixedAlignTo != FixedAlignTo.VirtualScreen ? Screen.width : kScreen.rect.width) * 0.5f - inset.width * 0.5f;
			}

			if(handler.verticalAlign == VerticalAlign.Top || handler.verticalAlign == VerticalAlign.None)
			{
				// y grows upward, so top alignment subtracts from Screen.height. Height 1080,
				// offset 10, border 2 and inset height 270 give y = 798, which puts the top border
				// at 1068 to 1070, 10 pixels below the edge.
				inset.y = Screen.height - handler.offsetVector.y - handler.borderSize - inset.height;
				if(!disableAlignTo) inset.y = inset.y - (fixedAlignTo != FixedAlignTo.VirtualScreen ? 0 : kScreen.rect.top);
			}
			else if(handler.verticalAlign == VerticalAlign.Bottom)
			{
				inset.y = handler.offsetVector.y + handler.borderSize;
				// Both vertical cases read kScreen.rect with y counted from the top; Screen.height
				// minus its bottom converts that into the inset's bottom-up y.
				if(!disableAlignTo) inset.y = inset.y + (fixedAlignTo != FixedAlignTo.VirtualScreen ? 0 : Screen.height - kScreen.rect.bottom);
			}
			else if(handler.verticalAlign == VerticalAlign.Center)
			{
				inset.y = Screen.height * 0.5f - inset.height * 0.5f;
			}

			renderGUITexture.pixelInset = inset;

			var color = renderGUITexture.color;
			// MAX_ALPHA caps the picture's opacity; the borders below use the border colour's own
			// alpha scaled by the same fade value.
			color.a = alpha * handler.MAX_ALPHA;
			renderGUITexture.color = color;
		}
		
		// The four strips interlock so that each corner square is covered by exactly one strip:
		// top takes top-right, right takes bottom-right, bottom takes bottom-left and left takes
		// top-left. With a picture at x 100, width 432 and border 2, the top strip runs from 100
		// to 534. Translucent corners therefore are not blended twice.
		if(renderGUITextureTop)
		{
			var topInset = renderGUITextureTop.pixelInset;
			topInset.width = renderGUITexture.pixelInset.width + handler.borderSize;
			topInset.height = handler.borderSize;
			topInset.x = renderGUITexture.pixelInset.x;
			topInset.y = renderGUITexture.pixelInset.y + renderGUITexture.pixelInset.height;
			renderGUITextureTop.pixelInset = topInset;
			// Color is a struct, so it is assigned, copied back, given the faded alpha and
			// assigned again.
			renderGUITextureTop.color = handler.borderColor;
			var topColor = renderGUITextureTop.color;
			topColor.a = handler.borderColor.a * alpha;
			renderGUITextureTop.color = topColor;
			renderGUITextureTop.gameObject.layer = renderGUITexture.gameObject.layer;
		}

		if(renderGUITextureBottom)
		{
			var bottomInset = renderGUITextureBottom.pixelInset;
			bottomInset.width = renderGUITexture.pixelInset.width + handler.borderSize;
			bottomInset.height = handler.borderSize;
			bottomInset.x = renderGUITexture.pixelInset.x - handler.borderSize;
			bottomInset.y = renderGUITexture.pixelInset.y - handler.borderSize;
			renderGUITextureBottom.pixelInset = bottomInset;
			renderGUITextureBottom.color = handler.borderColor;
			var bottomColor = renderGUITextureBottom.color;
			bottomColor.a = handler.borderColor.a * alpha;
			renderGUITextureBottom.color = bottomColor;
			renderGUITextureBottom.gameObject.layer = renderGUITexture.gameObject.layer;
		}
		
		if(renderGUITextureLeft)
		{
			var leftInset = renderGUITextureLeft.pixelInset;
			leftInset.width = handler.borderSize;
			leftInset.height = renderGUITexture.pixelInset.height + handler.borderSize;
			leftInset.x = renderGUITexture.pixelInset.x - handler.borderSize;
			leftInset.y = renderGUITexture.pixelInset.y;
			renderGUITextureLeft.pixelInset = leftInset;
			renderGUITextureLeft.color = handler.borderColor;
			var leftColor = renderGUITextureLeft.color;
			leftColor.a = handler.borderColor.a * alpha;
			renderGUITextureLeft.color = leftColor;
			renderGUITextureLeft.gameObject.layer = renderGUITexture.gameObject.layer;
		}
		
		if(renderGUITextureRight)
		{
			var rightInset = renderGUITextureRight.pixelInset;
			rightInset.width = handler.borderSize;
			rightInset.height = renderGUITexture.pixelInset.height + handler.borderSize;
			rightInset.x = renderGUITexture.pixelInset.x + renderGUITexture.pixelInset.width;
			rightInset.y = renderGUITexture.pixelInset.y - handler.borderSize;
			renderGUITextureRight.pixelInset = rightInset;
			renderGUITextureRight.color = handler.borderColor;
			var rightColor = renderGUITextureRight.color;
			rightColor.a = handler.borderColor.a * alpha;
			renderGUITextureRight.color = rightColor;
			renderGUITextureRight.gameObject.layer = renderGUITexture.gameObject.layer;
		}
		
	}
	
	public virtual void CreateRenderGUITexture(GameObject temporaryParent, float localZ)
	{
		// Nothing is built without a render camera, since the parent's name comes from it.
		if(renderCamera)
		{
			// Only missing textures are created, so repeated calls keep the existing ones.
			if(!renderGUITexture) renderGUITexture = CreateRenderGUITexture(renderCamera.name, "renderGUITexture", temporaryParent, localZ);
			if(!renderGUITextureTop) renderGUITextureTop = CreateRenderGUITexture(renderCamera.name, "renderGUITextureTop", temporaryParent, localZ);
			if(!renderGUITextureBottom) renderGUITextureBottom = CreateRenderGUITexture(renderCamera.name, "renderGUITextureBottom", temporaryParent, localZ);
			if(!renderGUITextureLeft) renderGUITextureLeft = CreateRenderGUITexture(renderCamera.name, "renderGUITextureLeft", temporaryParent, localZ);
			if(!renderGUITextureRight) renderGUITextureRight = CreateRenderGUITexture(renderCamera.name, "renderGUITextureRight", temporaryParent, localZ);
			
			SetLayer();
		}
	}
	
	public virtual GUITexture CreateRenderGUITexture(string renderCameraName, string guiTextureName, GameObject temporaryParent, float localZ)
	{
		// The parent is created on first use and shared by all five textures.
		if(!guiTextureParent) guiTextureParent = CreateRenderTextureParent(renderCameraName, temporaryParent);

		var guiTexture = new GameObject(guiTextureName);
		guiTexture.transform.parent = guiTextureParent;
		// localZ here is the parameter, not the field; for a GUITexture the z value orders drawing
		// among GUI elements.
		guiTexture.transform.localPosition = new Vector3(0, 0, localZ);
		guiTexture.transform.rotation = Quaternion.identity;
		// Zero x and y scale make the size come only from pixelInset; position zero anchors the
		// inset at the screen's bottom-left corner.
		guiTexture.transform.localScale = new Vector3(0, 0, 1);
		var renderGUITexture = (GUITexture)guiTexture.AddComponent(typeof(GUITexture));
		// Textures start hidden until Show, SetAlpha or a fade enables them.
		renderGUITexture.enabled = false;
		// This is a solid texture, tinted by the colour set in UpdateRenderGUITexture.
		renderGUITexture.texture = (Texture2D)Resources.Load(kConstants.CAMERA_FADER_SOLID_TEXTURE, typeof(Texture2D));
		return renderGUITexture;
	}

	public virtual Transform CreateRenderTextureParent(string renderCameraName, GameObject temporaryParent)
	{
		var renderTextureParent = new GameObject("CornerCameraHandler_" + renderCameraName);
		renderTextureParent.transform.position = Vector3.zero;
		// Without a temporaryParent, the object stays at the scene root.
		if(temporaryParent) renderTextureParent.transform.parent = temporaryParent.transform;
		return renderTextureParent.transform;
	}
	 
	public virtual void SetAlpha(float _alpha)
	{
		// Sets opacity directly without touching fadeState, so a running fade overwrites this
		// value on its next step.
		SetGUITextureVisible(true);
		alpha = _alpha;
	}
	
	public virtual void Show()
	{
		// Show and FadeIn do nothing while the camera is disabled; Hide and FadeOut work
		// regardless.
		if(enabled)
		{
			fadeState = CornerCameraFadeState.None;
			SetGUITextureVisible(true);
			alpha = 1;
		}
	}
	
	public virtual void Hide()
	{
		fadeState = CornerCameraFadeState.None;
		SetGUITextureVisible(false);
		alpha = 0;
	}
	
	public virtual void FadeIn()
	{
		if(enabled)
		{
			fadeState = CornerCameraFadeState.FadingIn;
			// Starting from the current alpha lets a fade reverse midway without a jump. Fading in
			// from 0.4 covers only the rest of the way to 1, over a full fade time.
			alphaFrom = alpha;
			alphaTo = 1;
			fadingTime = 0;
			SetGUITextureVisible(true);
		}
	}
	
	public virtual void FadeOut()
	{
		fadeState = CornerCameraFadeState.FadingOut;
		alphaFrom = alpha;
		alphaTo = 0;
		fadingTime = 0;
		// Textures stay enabled until EndFading so the fade-out can be seen.
		SetGUITextureVisible(true);
	}
	
	public virtual void UpdateFade()
	{
		var lastAbsoluteVisible = IsAbsoluteVisible();
		if(lastVisible != lastAbsoluteVisible)
		{
			if(lastAbsoluteVisible) fadeIn = true; else fadeOut = true;
			lastVisible = lastAbsoluteVisible;
		}
		
		if(fadeIn)
		{
			FadeIn();
			fadeIn = false;
		}
		
		if(fadeOut)
		{
			FadeOut();
			fadeOut = false;
		}
		
		if(fadeState == CornerCameraFadeState.FadingIn || fadeState == CornerCameraFadeState.FadingOut)
		{
			// fadingSpeed counts fades per second, so a value of 2 completes a fade in 0.5 s.
			// Mathf.Lerp clamps its factor, so overshooting 1 still lands on alphaTo.
			fadingTime = fadingTime + Time.deltaTime * handler.fadingSpeed;
			alpha = Mathf.Lerp(alphaFrom, alphaTo, fadingTime);
			if(fadingTime >= 1) EndFading();
		}
	}
	
	public virtual bool IsAbsoluteVisible()
	{
		// && binds tighter than ||. The camera counts as visible when all three flags are set, or
		// when alpha is nonzero and was changed since the last Update, as after SetAlpha.
		return active && visible && enabled || alpha > 0 && lastAlpha != alpha;
	}
	
	public virtual void EndFading()
	{
		// Fading out leaves visible false, so a faded-out camera stays hidden until visible is set
		// again.
		if(fadeState == CornerCameraFadeState.FadingIn) visible = true; else visible = false;
		fadeState = CornerCameraFadeState.None;
		alpha = alphaTo;
		SetGUITextureVisible(visible);
	}

	public virtual void SetGUITextureVisible(bool visible)
	{
		if(renderGUITexture) SetGUITextureVisible(renderGUITexture, visible);
		if(renderGUITextureTop) SetGUITextureVisible(renderGUITextureTop, visible);
		if(renderGUITextureBottom) SetGUITextureVisible(renderGUITextureBottom, visible);
		if(renderGUITextureLeft) SetGUITextureVisible(renderGUITextureLeft, visible);
		if(renderGUITextureRight) SetGUITextureVisible(renderGUITextureRight, visible);
	}
	
	public virtual void SetGUITextureVisible(GUITexture renderGUITexture, bool visible)
	{
		renderGUITexture.enabled = visible;
	}
	
	public virtual void SetGUITextureActive(bool _active)
	{
		if(renderGUITexture) SetGUITextureActive(renderGUITexture, _active);
		if(renderGUITextureTop) SetGUITextureActive(renderGUITextureTop, _active);
		if(renderGUITextureBottom) SetGUITextureActive(renderGUITextureBottom, _active);
		if(renderGUITextureLeft) SetGUITextureActive(renderGUITextureLeft, _active);
		if(renderGUITextureRight) SetGUITextureActive(renderGUITextureRight, _active);
	}
	
	public virtual void SetGUITextureActive(GUITexture renderGUITexture, bool _active)
	{
		// SetActive is called only when the state differs.
		if(renderGUITexture.gameObject.activeSelf != _active) renderGUITexture.gameObject.SetActive(_active);
	}
}
