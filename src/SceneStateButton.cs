/*
 * Captures, restores and serializes the on/off state of the scene's control buttons, control icons
 * and tool buttons. SetState copies live state from kToolButtons, kControlButtons and
 * kControlIcons into three serializable arrays, and SetJson fills the same arrays from parsed
 * JSON. ApplyState looks each saved id up through k and raises click events through k.events where
 * live and saved state disagree. GetJson writes the arrays back as tab-indented JSON text, leaving
 * some entries out. Update lets inspector flags run each of these once.
 */
using UnityEngine;
using System;
using System.Linq;

[System.Serializable]
public class SceneStateButton : SceneStateBase
{
	/// <summary>
	/// Inspector triggers polled by Update; each is set back to false right after its action runs,
	/// so one tick of the box gives one run.
	/// </summary>
	public bool getJson;
	public bool setState;
	public bool applyState;
	/// <summary>
	/// The constructor, Reset, SetState and SetJson all leave these as arrays, possibly empty, so
	/// the loops below read Length without null checks.
	/// </summary>
	public ButtonStateControlButtonData[] controlButtons;
	public ButtonStateToolButtonData[] toolButtons;
	public ButtonStateControlIconData[] controlIcons;

	public SceneStateButton()
	{
		this.controlButtons = new ButtonStateControlButtonData[0];
		this.toolButtons = new ButtonStateToolButtonData[0];
		this.controlIcons = new ButtonStateControlIconData[0];
	}

	public override void  Reset()
	{
		this.controlButtons = new ButtonStateControlButtonData[0];
		this.toolButtons = new ButtonStateToolButtonData[0];
		this.controlIcons = new ButtonStateControlIconData[0];
	}

	public override void  Start()
	{
		base.Start();
	}

	/// <summary>
	/// Each array is rebuilt from nothing, one entry per live button or icon, keeping the live
	/// arrays' order.
	/// </summary>
	public override void  SetState()
	{
		base.SetState();
		this.toolButtons = new ButtonStateToolButtonData[0];
		for (int i = 0; i < kToolButtons.buttons.Length; i++)
		{
			this.toolButtons = this.toolButtons.Concat(new ButtonStateToolButtonData[]{new ButtonStateToolButtonData(kToolButtons.buttons[i])}).ToArray();
		}

		this.controlButtons = new ButtonStateControlButtonData[0];
		for (int i = 0; i < kControlButtons.buttons.Length; i++)
		{
			this.controlButtons = this.controlButtons.Concat(new ButtonStateControlButtonData[]{new ButtonStateControlButtonData(kControlButtons.buttons[i])}).ToArray();
		}

		this.controlIcons = new ButtonStateControlIconData[0];
		for (int i = 0; i < kControlIcons.icons.Length; i++)
		{
			this.controlIcons = this.controlIcons.Concat(new ButtonStateControlIconData[]{new ButtonStateControlIconData(kControlIcons.icons[i])}).ToArray();
		}
	}

	/// <summary>
	/// Entries whose id has no live match, or whose visible flag is false, are skipped. Control
	/// buttons are handled first, then icons, then tool buttons.
	/// </summary>
	public override void ApplyState()
	{
		base.ApplyState();

		ControlButtonStruct CB = null;
		for (int i = 0; i < this.controlButtons.Length; i++)
		{
			CB = k.controlButtons.GetButton(this.controlButtons[i].id);
			
			if(CB == null)
			{
				continue;
			}

			if(this.controlButtons[i].visible)
			{
				// The button that is already current is never clicked again, even when its saved
				// state differs.
				if(k.controlButtons.GetCurrentButton() != CB)
				{
					// A saved "on" plain button is always clicked; a toggle is clicked only when its
					// live state differs, so reapplying a matching state makes no change.
					if((!this.controlButtons[i].toggle && this.controlButtons[i].state) || (this.controlButtons[i].toggle && CB.state != this.controlButtons[i].state))
					{
						k.events.DoControlButtonClick(CB, k.controlButtons.GetCurrentButton());
						UnityEngine.Debug.Log(this.gameObject.name + " - DoControlButtonClick " + this.controlButtons[i].id);
					}
				}
			}
		}

		ControlIconStruct CI = null;
		for (int i = 0; i < this.controlIcons.Length; i++)
		{
			CI = k.controlIcons.GetIcon (this.controlIcons[i].id);

			if (CI == null)
			{
				continue;
			}

			if(this.controlIcons[i].visible)
			{
				// Only a mismatch between live and saved state raises a click event.
				if(CI.state != this.controlIcons[i].state)
				{
					k.events.DoControlIconClick(CI);
					UnityEngine.Debug.Log (this.gameObject.name + " - DoControlIconClick " + this.controlIcons[i].id);
				}
			}
		}

		ToolButtonStruct TB = null;
		for (int i = 0; i < this.toolButtons.Length; i++)
		{
			TB = k.toolButtons.GetButton(this.toolButtons[i].id);

			if (TB == null)
			{
				continue;
			}

			if(this.toolButtons[i].visible)
			{
				// Same rule as icons: for example, saved true against live false gives one
				// DoToolButtonClick, while equal states give none.
				if(TB.state != this.toolButtons[i].state)
				{
					k.events.DoToolButtonClick(TB);
					UnityEngine.Debug.Log(this.gameObject.name + " - DoToolButtonClick " + this.toolButtons[i].id);
				}
			}
		}
	}

	/// <summary>
	/// Order is SetState, then ApplyState, then GetJson. If all three flags are set in one frame,
	/// the state is captured, reapplied, then logged from the fresh capture.
	/// </summary>
	public override void  Update()
	{
		base.Update();

		if(this.setState)
		{
			this.SetState();
			this.setState = false;
		}

		if(this.applyState)
		{
			this.ApplyState();
			this.applyState = false;
		}

		if(this.getJson)
		{
			UnityEngine.Debug.Log(this.GetJson ());
			this.getJson = false;
		}
	}

	public override string GetJson()
	{
		return this.GetJson(2);
	}
	
	/// <summary>
	/// Appends a "buttonState" object to the base JSON, indented by depth tabs, with entries two
	/// tabs deeper. With depth 2, the section names sit at three tabs and each entry id at four.
	/// The first two sections end with a comma; toolButtons, the last, does not.
	/// </summary>
	public override string GetJson(int depth)
	{
		string JSON = base.GetJson();
		string tabs = string.Empty;
		for(int j = 0; j < depth; j++)
		{
			tabs += "\t";
		}
		
		JSON += tabs + "\"buttonState\": {" + "\n";
		
		JSON += tabs + "\t\"controlButtons\" : {" + "\n";
		JSON += GetJsonControlButtons(depth + 2);
		JSON += tabs + "\t}," + "\n";
		
		JSON += tabs + "\t\"controlIcons\" : {" + "\n";
		JSON += GetJsonControlIcons(depth + 2);
		JSON += tabs + "\t}," + "\n";
		
		JSON += tabs + "\t\"toolButtons\" : {" + "\n";
		JSON += GetJsonToolButtons(depth + 2);
		JSON += tabs + "\t}" + "\n";
		
		JSON += tabs + "}" + "\n";
		
		return JSON;
	}
	
	public override string GetJsonControlIcons(int depth)
	{
		string JSON = string.Empty;
		string tabs = string.Empty;
		for(int j = 0; j < depth; j++)
		{
			tabs += "\t";
		}

		ButtonStateControlIconData[] Icons = new ButtonStateControlIconData[0];
		for(int i = 0; i < this.controlIcons.Length; i++)
		{
			if(this.controlIcons[i].visible)
			{
				// These ids are left out of the output only. ApplyState still acts on them when
				// they come from SetState or SetJson.
				if(this.controlIcons[i].id != "VR" && this.controlIcons[i].id != "AddTask" && this.controlIcons[i].id != "GiveTask")
				{
					Icons = Icons.Concat(new ButtonStateControlIconData[]{this.controlIcons[i]}).ToArray();
				}
			}
		}
		
		// Filtering into a separate array first lets the comma test use the filtered count, so the
		// last written entry has no trailing comma.
		for(int i = 0; i < Icons.Length; i++)
		{
			JSON += tabs + "\"" + Icons[i].id + "\" : {" + "\n";
			JSON += tabs + "\t\"state\": " + (Icons[i].state ? "true" : "false") + "\n";
			JSON += tabs + "}";
			if(i < Icons.Length - 1)
			{
				JSON += ",";
			}
			JSON += "\n";
		}
		
		return JSON;
	}
	
	public override string GetJsonToolButtons(int depth)
	{
		string JSON = string.Empty;
		string tabs = string.Empty;
		for(int j = 0; j < depth; j++)
		{
			tabs += "\t";
		}
		
		ButtonStateToolButtonData[] Buttons = new ButtonStateToolButtonData[0];
		for(int i = 0; i < this.toolButtons.Length; i++)
		{
			if(this.toolButtons[i].visible && this.toolButtons[i].id != "Menu3D")
			{
				// && binds tighter than ||, so Settings, Help, Related and Info are written only
				// when their state is true, and other visible ids always. Menu3D is never written.
				if (this.toolButtons[i].id != "Settings" && this.toolButtons[i].id != "Help" && this.toolButtons[i].id != "Related" && this.toolButtons[i].id != "Info" || this.toolButtons[i].state)
				{
					Buttons = Buttons.Concat(new ButtonStateToolButtonData[]{this.toolButtons[i]}).ToArray();
				}
			}
		}
		
		for(int i = 0; i < Buttons.Length; i++)
		{
			JSON += tabs + "\"" + Buttons[i].id + "\" : {" + "\n";
			JSON += tabs + "\t\"state\": " + (Buttons[i].state ? "true" : "false") + "\n";
			JSON += tabs + "}";
			if(i < Buttons.Length - 1)
			{
				JSON += ",";
			}
			JSON += "\n";
		}
		
		return JSON;
	}
	
	public override string GetJsonControlButtons(int depth)
	{
		string JSON = string.Empty;
		string tabs = string.Empty;
		for(int j = 0; j < depth; j++)
		{
			tabs += "\t";
		}
		
		ButtonStateControlButtonData[] Buttons = new ButtonStateControlButtonData[0];
		for(int i = 0; i < this.controlButtons.Length; i++)
		{
			if(this.controlButtons[i].visible)
			{
				// Plain buttons are written only when on, and toggles either way. This matches
				// ApplyState, where an off plain button triggers nothing but a toggle is clicked
				// whenever its state differs.
				if (this.controlButtons[i].state || this.controlButtons[i].toggle)
				{
					Buttons = Buttons.Concat(new ButtonStateControlButtonData[]{this.controlButtons[i]}).ToArray();
				}
			}
		}
		
		for(int i = 0; i < Buttons.Length; i++)
		{
			JSON += tabs + "\"" + Buttons[i].id + "\" : {" + "\n";
			JSON += tabs + "\t\"state\": " + (Buttons[i].state ? "true" : "false") + "," + "\n";
			JSON += tabs + "\t\"toggle\": " + (Buttons[i].toggle ? "true" : "false") + "\n";
			JSON += tabs + "}";
			if(i < Buttons.Length - 1)
			{
				JSON += ",";
			}
			JSON += "\n";
		}
		
		return JSON;
	}

	/// <summary>
	/// Each section's keys become ids in enumeration order. A missing section leaves its array
	/// empty rather than keeping old entries.
	/// </summary>
	public override void SetJson(LitJson.JsonData _jsonData)
	{
		base.SetJson(_jsonData);

		this.controlButtons = new ButtonStateControlButtonData[0];
		if(jsonData["controlButtons"] != null)
		{
			foreach(System.Collections.Generic.KeyValuePair<string,LitJson.JsonData> item in jsonData["controlButtons"])
			{
				// The "state" and "toggle" values both go through kJson.JsonToBoolean. Tool
				// buttons and icons below read only "state".
				this.controlButtons = this.controlButtons.Concat(new ButtonStateControlButtonData[]{new ButtonStateControlButtonData(item.Key, kJson.JsonToBoolean(jsonData["controlButtons"][item.Key]["state"]), kJson.JsonToBoolean(jsonData["controlButtons"][item.Key]["toggle"]))}).ToArray();
			}
		}

		this.toolButtons = new ButtonStateToolButtonData[0];
		if(jsonData["toolButtons"] != null)
		{
			foreach(System.Collections.Generic.KeyValuePair<string,LitJson.JsonData> item in jsonData["toolButtons"])
			{
				this.toolButtons = this.toolButtons.Concat(new ButtonStateToolButtonData[]{new ButtonStateToolButtonData(item.Key, kJson.JsonToBoolean(jsonData["toolButtons"][item.Key]["state"]))}).ToArray();
			}
		}

		this.controlIcons = new ButtonStateControlIconData[0];
		if(jsonData["controlIcons"] != null)
		{
			foreach(System.Collections.Generic.KeyValuePair<string,LitJson.JsonData> item in jsonData["controlIcons"])
			{
				this.controlIcons = this.controlIcons.Concat(new ButtonStateControlIconData[]{new ButtonStateControlIconData(item.Key, kJson.JsonToBoolean(jsonData["controlIcons"][item.Key]["state"]))}).ToArray();
			}
		}
	}
	
}
