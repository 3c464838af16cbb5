/*
 * Serializable record of one control button's id, toggle flag, on/off state and visibility, filled
 * by one of three constructors. One copies all four fields from a ControlButtonStruct, and the
 * other two take the values as arguments. The class has no behaviour of its own: every section
 * banner below the constructors is empty.
 */
using UnityEngine;

[System.Serializable]
public class ButtonStateControlButtonData {

	public string id = string.Empty;
	public bool toggle;
	public bool state;
	public bool visible;

	//*********************************************************************************************
	//	Constructor
	//*********************************************************************************************

	public ButtonStateControlButtonData(ControlButtonStruct controlButtonStruct) {
		id = controlButtonStruct.id;
		toggle = controlButtonStruct.toggle;
		visible = controlButtonStruct.visible;
		state = controlButtonStruct.state;
	}

	/// <summary>
	/// Shortcut for a button that starts shown: same as the four-argument form with visible set to
	/// true.
	/// </summary>
	public ButtonStateControlButtonData(string id, bool state, bool toggle) {
		this.id = id;
		this.state = state;
		this.toggle = toggle;
		this.visible = true;
	}

	public ButtonStateControlButtonData(string id, bool state, bool toggle, bool visible) {
		this.id = id;
		this.state = state;
		this.toggle = toggle;
		this.visible = visible;
	}

	//*********************************************************************************************
	//	Update Methods
	//*********************************************************************************************

	//*********************************************************************************************
	//	Public Methods
	//*********************************************************************************************

	//*********************************************************************************************
	//	Local Methods
	//*********************************************************************************************

	//*********************************************************************************************
	//	Getter - Setter Methods
	//*********************************************************************************************

	//*********************************************************************************************
	//	Event Methods
	//*********************************************************************************************

	//*********************************************************************************************
	//	Handler Methods
	//*********************************************************************************************

}
