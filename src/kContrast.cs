/*
 * Adjusts a contrast value through a material's "_C" float and lets the user drag vertically on
 * two strips at the screen edges to change it. Each LateUpdate rebuilds both strips, tracks press
 * and drag in isTouched, and turns vertical axis motion into contrast steps. SetContrast clamps
 * the value and sends it to the material, the contrast bar and k.control. It raises a change event
 * only when the clamped value moves. While the bar is hidden or draw mode is on, contrast is
 * reverted to lastContrast. Awake must run first, since SetContrast does nothing until the
 * material exists.
 */
using Boo.Lang;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Camera/Contrast")]
public class kContrast : kModifiedInput
{
	/// <summary>
	/// Set on a press inside either strip, kept while the drag continues, and cleared once the
	/// button is no longer held.
	/// </summary>
	[HideInInspector]
	public bool isTouched;
	public float contrast;
	public float minimum;
	public float maximum;
	/// <summary>
	/// Strip width, multiplied by kGlobals.skinSize when the strips are built.
	/// </summary>
	public float rectWidth;
	public float rectRelativeHeight;
	private Material contrastMaterial;
	/// <summary>
	/// Last applied contrast. A differing contrast means the field was edited from outside and must
	/// be applied or reverted.
	/// </summary>
	private float lastContrast;
	private Rect rectLeft;
	private Rect rectRight;
	public kContrast()
	{
		this.contrast = 0.5f;
		this.minimum = 0.4f;
		this.maximum = 0.6f;
		this.rectWidth = 45f;
		this.rectRelativeHeight = 0.25f;
		this.rectLeft = kConstants.NULLRECT;
		this.rectRight = kConstants.NULLRECT;
	}
	public override void Awake()
	{
		this.CreateMaterial();
		this.contrastMaterial.SetFloat("_C", this.contrast);
		this.lastContrast = this.contrast;
	}
	public override void LateUpdate()
	{
		base.StoreOldAxes();
		// Bounds are public, so they are clamped to 0..1 every frame before use.
		this.minimum = Mathf.Clamp(this.minimum, 0f, 1f);
		this.maximum = Mathf.Clamp(this.maximum, 0f, 1f);
		checked
		{
			if (kGlobals.contrastVisible && k.contrastBar.IsVisible() && (k.drawTool == null || (k.drawTool != null && !k.drawTool.GetDrawMode())))
			{
                if (this.lastContrast != this.contrast)
                {
                    // Applies outside edits to contrast, but shows the bar only once it is
                    // initialized and the scene has started.
                    this.SetContrast(this.contrast, k.contrastBar.initialized && kGlobals.sceneStarted);
                }
                if (k.contrastBar.initialized && kGlobals.sceneStarted)
                {
                    // Example: a screen height of 800 with rectRelativeHeight 0.25 gives strips
                    // 200 high.
                    float barHeight = kScreen.rect.height * this.rectRelativeHeight;
                    float axisY = 0f;
                    bool overBar = false;
                    float top = kUtils.ReverseY(kScreen.rect.top + barHeight);
                    this.rectLeft = new Rect(kScreen.rect.left, top, this.rectWidth * kGlobals.skinSize, barHeight);
                    this.rectRight = new Rect(kScreen.rect.right - this.rectWidth * kGlobals.skinSize, top, this.rectWidth * kGlobals.skinSize, barHeight);
                    if (Input.GetButtonDown("Fire1") && k.input.IsMouseFree(new FreeExclude[] { FreeExclude.GUIElement, FreeExclude.ContrastBar, FreeExclude.ZoomBar, FreeExclude.MenuButton, FreeExclude.Text2D, FreeExclude.Text3D }))
                    {
                        bool pressOverBar;
                        if (!this.rectLeft.Contains(Input.mousePosition))
                        {
                            pressOverBar = this.rectRight.Contains(Input.mousePosition);
                        }
                        else
                        {
                            pressOverBar = true;
                        }
                        overBar = pressOverBar;
                        this.isTouched = overBar;
                    }
                    else if (this.isTouched && Input.GetButton("Fire1") && k.input.IsMouseFree(new FreeExclude[] { FreeExclude.GUIElement, FreeExclude.ContrastBar, FreeExclude.ZoomBar, FreeExclude.MenuButton, FreeExclude.Text2D, FreeExclude.Text3D }))
                    {
                        bool dragOverBar;
                        if (!this.rectLeft.Contains(Input.mousePosition))
                        {
                            dragOverBar = this.rectRight.Contains(Input.mousePosition);
                        }
                        else
                        {
                            dragOverBar = true;
                        }
                        overBar = dragOverBar;
                        // Dragging does not change contrast while the zoom control is being
                        // touched.
                        if (overBar && !k.zoom.isTouched)
                        {
                            k.menuButtonBar.Show();
                            axisY = this.GetInputAxisY();
                            // Subtracting -axisY adds axisY. With range 0.2 and barHeight 200,
                            // each axis unit moves contrast by 0.001 * 1.5 = 0.0015. The bar is
                            // shown only when the axis actually moved.
                            this.SetContrast(this.contrast - -axisY * ((this.maximum - this.minimum) / barHeight) * 1.5f, axisY != 0f);
                            this.isTouched = true;
                        }
                    }
                    else if (this.isTouched)
                    {
                        this.isTouched = false;
                    }
                }
			}
			else
			{
				// While the bar is hidden or drawing is active, any change to contrast is undone.
				this.contrast = this.lastContrast;
			}
		}
		base.StoreNewAxes();
	}
	public override void SetContrast(float value, bool showContrastBar)
	{
		if (this.contrastMaterial)
		{
			// Example: with maximum 0.6, a value of 0.7 becomes 0.6.
			this.contrast = Mathf.Clamp(value, this.minimum, this.maximum);
			bool raiseEvent = this.lastContrast != this.contrast;
			this.lastContrast = this.contrast;
			this.contrastMaterial.SetFloat("_C", this.contrast);
			if (showContrastBar)
			{
				k.contrastBar.Show();
			}
			// The bar and k.control get value as passed, not the clamped contrast. The bar gets
			// one minus the normalized value.
			k.contrastBar.SetValue(1f - kUtils.NormalizeMinMax(value, this.minimum, this.maximum));
			k.control.SetContrast(value, this.minimum, this.maximum, SenderType.Value);
			// Setting the same value again fires no event.
			if (raiseEvent)
			{
				k.events.DoContrastChanged(this.contrast);
			}
		}
	}
	/// <summary>
	/// This overload always shows the bar.
	/// </summary>
	public override void SetContrast(float value)
	{
		this.SetContrast(value, true);
	}
	public override bool IsMouseOverBar()
	{
		checked
		{
			return base.enabled && kGlobals.contrastVisible && this.isTouched && (this.rectLeft.Contains(Input.mousePosition) || this.rectRight.Contains(Input.mousePosition));
		}
	}
	public override bool IsTouchOverBar()
	{
		checked
		{
			bool touchOverBar;
			// Touch 0 is tested only when more than one touch is active. A single touch counts as
			// not over the strips.
			if (Input.touchCount > 1)
			{
				if (!this.rectLeft.Contains(Input.GetTouch(0).position))
				{
					touchOverBar = this.rectRight.Contains(Input.GetTouch(0).position);
				}
				else
				{
					touchOverBar = true;
				}
			}
			else
			{
				touchOverBar = false;
			}
			return base.enabled && kGlobals.contrastVisible && this.isTouched && touchOverBar;
		}
	}
	public override Material GetMaterial()
	{
		return this.contrastMaterial;
	}
	public override Rect GetLeftRect()
	{
		// Returns NULLRECT while contrast is hidden, so callers see no strip.
		return (!kGlobals.contrastVisible) ? kConstants.NULLRECT : this.rectLeft;
	}
	public override Rect GetRightRect()
	{
		return (!kGlobals.contrastVisible) ? kConstants.NULLRECT : this.rectRight;
	}
	private void CreateMaterial()
	{
		// Instantiate clones the loaded material, so SetFloat calls change this copy rather than
		// the resource asset.
		this.contrastMaterial = UnityEngine.Object.Instantiate(Resources.Load(kConstants.CONTRAST_MATERIAL, typeof(Material)) as Material) as Material;
	}
	public override void Main()
	{
	}
}
