/*
 * Holds the GUI scale and passes scale changes on as a GUI scale event. It answers whether the
 * mouse or a touch is over any GUI element by asking each GUI component in a fixed order. On a
 * skin change it tells each component that is already initialized to reload its skinned images.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
[AddComponentMenu( "Teltatix Assets NG/Service/GUI/GUIManager")]

public class kGUIManager : kAsset {
	
	/// <summary>
	/// May be changed directly; Update notices that it differs from lastScale and applies it
	/// through SetScale.
	/// </summary>
	public float scale;
	
	private float lastScale;
	
	public kGUIManager() {
		scale = 1.0f;
		lastScale = 1.0f;
	}
	
	public override void Awake() {
		this.lastScale = scale;
	}
	
	public override void Update() {
		if(this.lastScale != this.scale) {
			SetScale(this.scale);
		}
	}
	
	public override void Initialize() {
		base.Initialize();
		
		this.EndInitialization();
	}
	
	/// <summary>
	/// Stops at the first component that reports the mouse over it, so components later in the
	/// order are not queried.
	/// </summary>
	public override bool IsMouseOverAnyGUI() {
		bool retVal = false;
		
		retVal = k.controlBar.IsMouseOverBar();
		if(!retVal) retVal = k.popupMenu.IsMouseOverMenu();
		if(!retVal) retVal = k.submenu.IsMouseOverMenu();
		if(!retVal) retVal = k.watermark.IsMouseOverWatermark();
		if(!retVal) retVal = k.toolBar.IsMouseOverBar();
		if(!retVal) retVal = k.textHint.IsMouseOverTextHint();
		
		return retVal;
	}
	
	public override bool IsTouchOverAnyGUI() {
		bool retVal = false;
		
		retVal = k.controlBar.IsTouchOverBar();
		if(!retVal) retVal = k.popupMenu.IsTouchOverMenu();
		if(!retVal) retVal = k.submenu.IsTouchOverMenu();
		if(!retVal) retVal = k.watermark.IsTouchOverWatermark();
		if(!retVal) retVal = k.toolBar.IsTouchOverBar();
		if(!retVal) retVal = k.textHint.IsTouchOverTextHint();
		
		return retVal;
	}
	
	public override void SetScale(float _scale) {
		// Zero, negative and NaN values all fail the > 0 test and are clamped to 0.01, so
		// listeners never get a non-positive scale.
		if(!(_scale > 0)) _scale = 0.01f;
		this.scale = _scale;
		// lastScale is synced here so that Update does not fire the same scale event again on the
		// next frame.
		this.lastScale = _scale;
		kService.events.DoGUIScale(_scale);
	}
	
	/// <summary>
	/// Skin changes that arrive before this manager is initialized are ignored; each component is
	/// refreshed only if it has already initialized.
	/// </summary>
	public override void OnSkinChanged(object[] _params) {
		// Update skinned images
		if(this.initialized) {
			if(kService.controlButtons.initialized) kService.controlButtons.UpdateIcons();
			if(kService.controlIcons.initialized) kService.controlIcons.UpdateIcons();
			if(kService.toolButtons.initialized) kService.toolButtons.UpdateIcons();
			// Rects are rebuilt after the popup menu icons change, and the submenu's rects are
			// rebuilt with them.
			if(kService.popupMenu.initialized) {
				kService.popupMenu.UpdateIcons();
				kService.popupMenu.UpdateRects();
				kService.submenu.UpdateRects();
			}
			
			if(kService.settingsPage.initialized) kService.settingsPage.UpdateIcons();
			if(kService.helpPage.initialized) kService.helpPage.UpdateImages();
			if(kService.textGameWindow.initialized) kService.textGameWindow.UpdateHeight();
		}

	}
	
	public override void Main() {

	}
}
