/*
 * Builds and manages one shared list of control-bar icons, taken from the "controlIcons" section
 * of the init configuration plus built-in VR, add-task and give-task icons. The list is built once
 * per component in Initialize and then sorted by each icon's order. Callers then use string ids to
 * read or change an icon's visibility and on/off state. Changing visibility recomputes icon rects
 * and refreshes the control bar. In right-to-left layouts the control buttons are refreshed as
 * well.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ControlIcons")]

public class kControlIcons : kGUIBase {
	
	/// <summary>
	/// Static, so every kControlIcons instance reads and replaces the same array; CreateIconsArray
	/// overwrites it wholesale.
	/// </summary>
	[NonSerialized]
	public static ControlIconStruct[] icons = new ControlIconStruct[0];

	/// <summary>
	/// The initialized flag guards the build, so calling Initialize again does not add the built-in
	/// icons a second time.
	/// </summary>
	public override void Initialize() {
		base.Initialize();
		
		if(!this.initialized) {
			CreateIconsArray();
			this.initialized = true;
		}
	}
	
	/// <summary>
	/// Linear scan that returns the first icon whose id matches, or null when none does; every
	/// id-based accessor below goes through it.
	/// </summary>
	public override ControlIconStruct GetIcon(string id) {
		ControlIconStruct retVal = null;
		
		foreach(ControlIconStruct iconItem in icons) {
			if(kUtils.StringsEqual(id, iconItem.id, true)) {
				retVal = iconItem;
				break;
			}
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Unknown ids are ignored; a known icon also forces UpdateRects because showing or hiding one
	/// icon shifts the layout of the others.
	/// </summary>
	public override void SetVisible(string id, bool visible) {
		ControlIconStruct iconItem = GetIcon(id);
		
		if(iconItem != null) {
			iconItem.SetVisible(visible);
			UpdateRects();
		}
	}
	
	/// <summary>
	/// Returns false both for a hidden icon and for an id that does not exist.
	/// </summary>
	public override bool GetVisible(string id) {
		bool retVal = false;
		
		ControlIconStruct iconItem = GetIcon(id);
		if(iconItem != null) {
			retVal = iconItem.visible;
		}
		
		return retVal;
	}
	
	public override void SetState(string id, bool state) {
		ControlIconStruct iconItem = GetIcon(id);
		
		if(iconItem != null) {
			iconItem.SetState(state);
		}
	}
	
	/// <summary>
	/// As with GetVisible, an unknown id reads as false.
	/// </summary>
	public override bool GetState(string id) {
		bool retVal = false;
		
		ControlIconStruct iconItem = GetIcon(id);
		if(iconItem != null) {
			retVal = iconItem.state;
		}
		
		return retVal;
	}
	
	public override void ResetStates() {
		foreach(ControlIconStruct iconItem in icons) {
			iconItem.SetState(false);
		}
	}
	
	/// <summary>
	/// Rects are reset first so that the controls refreshed afterwards see the new icon geometry.
	/// </summary>
	public override void UpdateRects() {
		foreach(ControlIconStruct iconItem in icons) {
			iconItem.ResetRect();
		}
		
		if(k.data.IsRightToLeft()) {
			k.controlButtons.UpdateRects();
		}
		
		k.controlBar.UpdateGUI();
	}
	
	public override void UpdateIcons() {
		foreach(ControlIconStruct iconItem in icons) {
			iconItem.ReloadIcons();
		}
	}
	
	/// <summary>
	/// Rebuilds the static array from scratch: configured icons in JSON key order, then VR, then
	/// the two task icons, then a sort by order.
	/// </summary>
	private void CreateIconsArray() {
		icons = new ControlIconStruct[0];
		
		LitJson.JsonData jsonData = null;
		
		// Load from config
		if(kJson.JsonContainsKey(kData.dbinit, "controlIcons")) {
			jsonData = kData.dbinit["controlIcons"];
		
			if(jsonData != null) {
				foreach(KeyValuePair<string, LitJson.JsonData> jsonItem in jsonData) {
					ControlIconStruct iconItem = new ControlIconStruct();
					iconItem.JsonToObject(jsonItem.Key, jsonItem.Value);
					
					icons = (ControlIconStruct[]) RuntimeServices.AddArrays(typeof(ControlIconStruct), icons, new ControlIconStruct[] { iconItem });
				}
			}
		}
		
		
		// Entries under "infos" are only counted; a non-zero count alone keeps the task icons
		// visible.
		bool exercisePresent = false;
		bool showGiveTask = true;
		int infosCount = 0;
		
		if(kJson.JsonContainsKey(kData.dbinit, "infos")) {
			jsonData = kData.dbinit["infos"];
			
			if(jsonData != null) {
				foreach(KeyValuePair<string, LitJson.JsonData> infoItem in jsonData) {
					infosCount++;
				}
			}
		}
		
		// Task icons are hidden only when all three sources are empty: no 2D texts, no info
		// entries and no default quiz.
		if(k.textManager.text2Ds.Length == 0 && infosCount == 0 && !k.windowExerciseExport.HasDefaultQuiz()) {
			showGiveTask = false;
		}
		
		// The init configuration's "settings/exercise" wins; the service setting is used only when
		// the init configuration lacks that key, and exercisePresent stays false when neither has
		// it.
		if(kJson.JsonContainsKey(kData.dbinit, "settings/exercise")) {
			exercisePresent = kJson.JsonToBoolean(kData.dbinit["settings"]["exercise"]);
		} else if(kJson.JsonContainsKey(kData.service, "settings/exercise") && kJson.JsonContainsKey(kData.dbinit, "settings/exercise") == false) {
			exercisePresent = kJson.JsonToBoolean(kData.service["settings"]["exercise"]);
		}
		
		// The VR icon is always added, but it is visible only when VR is enabled and the device is
		// not a tablet.
		bool hasVr = kGlobals.vrVisible && !k.screen.IsDeviceTablet();
		icons = (ControlIconStruct[]) RuntimeServices.AddArrays(typeof(ControlIconStruct), icons, new ControlIconStruct[] { new ControlIconStruct(kConstants.CI_TYPE_VR, ControlIconStyle.VR, 997, hasVr, false) });
		
		// The add-task and give-task icons exist only when exercise is on, and share the
		// showGiveTask visibility.
		if(exercisePresent) {
			icons = (ControlIconStruct[]) RuntimeServices.AddArrays(typeof(ControlIconStruct), icons, new ControlIconStruct[] { new ControlIconStruct(kConstants.CI_TYPE_ADDTASK, ControlIconStyle.AddTask, 998, showGiveTask, false) });
		}
		
		if(exercisePresent) {
			icons = (ControlIconStruct[]) RuntimeServices.AddArrays(typeof(ControlIconStruct), icons, new ControlIconStruct[] { new ControlIconStruct(kConstants.CI_TYPE_GIVETASK, ControlIconStyle.GiveTask, 999, showGiveTask, false) });
		}
		
		if(icons.Length > 0) {
			kUtils.SelectionSort(icons, CompareIconOrders);
		}
	}
	
	/// <summary>
	/// Ascending by order: -1 when item1 is lower, 0 when equal, 1 when higher; for example 997
	/// against 999 gives -1, so VR precedes the task icons.
	/// </summary>
	private Comparison<object> CompareIconOrders = delegate(object item1, object item2) {
		return ((ControlIconStruct) item1).order >= ((ControlIconStruct) item2).order ? ((ControlIconStruct) item1).order <= ((ControlIconStruct) item2).order ? 0 : 1 : -1;
	};
	
	public override void Main() {

	}
}
