/*
 * Customizes the shared GUI skin and draws a corner logo. OnGUI caches the skin manager's current
 * skin. When the cached skin changes, it flags the logo and font overrides to be applied once. The
 * logo texture is drawn above the control bar and fades out in fullscreen. DoSkinChanged clears
 * the cache so the next OnGUI fetches the skin again. Start passes the exit-icon setting to the
 * tool bar.
 */
using System;
using UnityEngine;

[Serializable]
public class UniqueSkinManager : MonoBehaviour
{
	public int depth;

	public bool updateRects;

	public bool setFontSize;

	public int desiredButtonFontSize;

	public int desiredTitleFontSize;

	public bool setLogo;

	public Vector2 logoPadding;

	public Texture2D desiredLogo;

	public Texture2D desiredLogoBase;

	public Texture2D desiredWatermark;

	public float desiredGuiAlpha;

	public float guiAlphaLerpSpeed;

	public GUISkin currentSkin;

	public bool exitIconVisible;

	private float guiAlpha;

	/// <summary>
	/// Compared with currentSkin to detect a skin change that needs the overrides applied again.
	/// </summary>
	private GUISkin lastSkin;

	public UniqueSkinManager()
	{
		depth = -301;
		desiredButtonFontSize = 18;
		desiredTitleFontSize = 21;
		logoPadding = new Vector2((float)0, (float)22);
		desiredGuiAlpha = 1f;
		guiAlphaLerpSpeed = 1f;
		guiAlpha = 1f;
	}

	public virtual void Start()
	{
		if ((bool)k.toolBar)
		{
			k.toolBar.SetExitIconVisible(exitIconVisible);
		}
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// Clearing the cache makes the next OnGUI fetch the current skin again.
	/// </summary>
	public virtual void DoSkinChanged()
	{
		currentSkin = null;
	}

	public virtual void OnGUI()
	{
		if (!(bool)currentSkin && (bool)k.skinManager && (bool)k.skinManager.GetCurrentGUISkin())
		{
			currentSkin = k.skinManager.GetCurrentGUISkin();
		}
		if (lastSkin != currentSkin)
		{
			setFontSize = true;
			setLogo = true;
			lastSkin = currentSkin;
		}
		// When set, the button and watermark rects are recomputed on every GUI pass.
		if (updateRects)
		{
			k.toolButtons.UpdateRects();
			k.controlButtons.UpdateRects();
			k.watermark.UpdateWatermark();
		}
		if ((bool)desiredLogo)
		{
			GUI.depth = depth;
			// Eases toward 0 in fullscreen; e.g. 1 toward 0 at speed 1 and deltaTime 0.02 gives
			// 0.98.
			desiredGuiAlpha = (kGlobals.fullScreen ? 0f : 1f);
			guiAlpha = Mathf.Lerp(guiAlpha, desiredGuiAlpha, Time.deltaTime * guiAlphaLerpSpeed);
			Rect rect;
			Color color = GUI.color;
			color.a = guiAlpha;
			GUI.color = color;
			// Bottom-right placement, e.g. screen width 1280, logo 100, padding 5 gives x 1175; y
			// sits above the control bar's visible height.
			rect = new Rect(Screen.width - desiredLogo.width - logoPadding.x, Screen.height - k.controlBar.GetVisibleHeight() - logoPadding.y, desiredLogo.width, desiredLogo.height);
			GUI.DrawTexture(rect, desiredLogo);
		}
		if ((bool)currentSkin)
		{
			// Logo and watermark sizes and margins scale with kGlobals.skinSize; the right margin
			// becomes the logo's horizontal padding, e.g. 5 times 2 gives 10.
			if (setLogo && (bool)k.skinManager && (bool)k.skinManager.GetCurrentGUISkin() && (bool)desiredLogoBase)
			{
				k.skinManager.GetCurrentGUISkin().GetStyle("Control Bar Logo").normal.background = desiredLogoBase;
				k.skinManager.GetCurrentGUISkin().GetStyle("Control Bar Logo").fixedWidth = (float)desiredLogoBase.width * kGlobals.skinSize;
				k.skinManager.GetCurrentGUISkin().GetStyle("Control Bar Logo").fixedHeight = -1f;
				k.skinManager.GetCurrentGUISkin().GetStyle("Control Bar Logo").margin.top = (int)(0f * kGlobals.skinSize);
				k.skinManager.GetCurrentGUISkin().GetStyle("Control Bar Logo").margin.bottom = (int)(0f * kGlobals.skinSize);
				k.skinManager.GetCurrentGUISkin().GetStyle("Control Bar Logo").margin.left = (int)(5f * kGlobals.skinSize);
				k.skinManager.GetCurrentGUISkin().GetStyle("Control Bar Logo").margin.right = (int)(5f * kGlobals.skinSize);
				logoPadding.x = k.skinManager.GetCurrentGUISkin().GetStyle("Control Bar Logo").margin.right;
				k.skinManager.GetCurrentGUISkin().GetStyle("Watermark Logo").normal.background = desiredWatermark;
				k.skinManager.GetCurrentGUISkin().GetStyle("Watermark Logo").fixedWidth = (float)desiredWatermark.width * kGlobals.skinSize;
				k.skinManager.GetCurrentGUISkin().GetStyle("Watermark Logo").fixedHeight = (float)desiredWatermark.height * kGlobals.skinSize;
				k.skinManager.GetCurrentGUISkin().GetStyle("Watermark").fixedWidth = (float)desiredWatermark.width * kGlobals.skinSize + 5f * kGlobals.skinSize;
				k.skinManager.GetCurrentGUISkin().GetStyle("Watermark").fixedHeight = (float)desiredWatermark.height * kGlobals.skinSize + 5f * kGlobals.skinSize;
				k.controlButtons.UpdateRects();
				k.watermark.UpdateWatermark();
				setLogo = false;
				lastSkin = currentSkin;
			}
			// Font sizes scale with skin size, e.g. 18 times 1.5 gives 27; the rects are then
			// rebuilt to fit.
			if (setFontSize && (bool)k.skinManager && (bool)k.skinManager.GetCurrentGUISkin())
			{
				k.skinManager.GetCurrentGUISkin().GetStyle("Control Button Label").fontSize = (int)((float)desiredButtonFontSize * kGlobals.skinSize);
				k.skinManager.GetCurrentGUISkin().GetStyle("Tool Bar Title Label").fontSize = (int)((float)desiredTitleFontSize * kGlobals.skinSize);
				k.toolButtons.UpdateRects();
				k.controlButtons.UpdateRects();
				setFontSize = false;
				lastSkin = currentSkin;
			}
		}
	}
}
