/*
 * Event that, when started, hands its tool-button settings to the template event manager and then
 * applies visibility and state changes to control buttons and icons looked up by id. SetName
 * builds the editor label and a details string listing only the changes whose set flags are on.
 * StartEventSpecific wraps its work between RegisterEventStart and RegisterEventEnd. The three
 * fields are serialized configuration and are only read here.
 */
using System;
using UnityEngine;

[System.Serializable]

[ExecuteInEditMode]
public class TemplateEventSetButton : TemplateEvent{
	/// <summary>
	/// Passed whole to SetToolButtons on start. Its per-button set flags decide which entries
	/// SetName lists.
	/// </summary>
	public TemplateEventButtonToolbuttonSettings toolButtons = new TemplateEventButtonToolbuttonSettings();
	/// <summary>
	/// Defaults to an empty array, so the loops in SetName and StartEventSpecific simply run zero
	/// times when nothing is configured.
	/// </summary>
	public TemplateEventSetControlButton[] controlButtons = new TemplateEventSetControlButton[0];
	public TemplateEventSetControlIcon[] controlIcons = new TemplateEventSetControlIcon[0];

	public override void Awake(){
		base.Awake();
		// Gives RGB of about 0.33, 0.55, 0.55 at half alpha.
		color = new Color( (85f/255f), (140f/255f), (140f/255f), 0.50f);
	}

	/// <summary>
	/// The name becomes "[Set Button] " plus " " plus id, so two spaces come before the id; for
	/// example, id 7 gives "[Set Button]  7". details is reset first so that repeated calls do not
	/// pile up text, and each configured change adds "|" followed by one line.
	/// </summary>
	public override void SetName(){
		this.gameObject.name = "[Set Button] ";
		this.gameObject.name += " "+id;
		details = "";

		// The visibility entries come first, for eight tool buttons. rotationGesture has none.
		if(toolButtons.info.setVisibility == true){
			details += "|";
			// The ternary writes lowercase "true"/"false", unlike bool.ToString, which would give
			// "True".
			details += "  "+"info "+"visible <- "+( toolButtons.info.visible == false ? "false" : "true" ); 
		}
		if(toolButtons.anaglyph.setVisibility == true){
			details += "|";
			details += "  "+"anaglyph "+"visible <- "+( toolButtons.anaglyph.visible == false ? "false" : "true" );
		}
		if(toolButtons.sound.setVisibility == true){
			details += "|";
			details += "  "+"sound "+"visible <- "+( toolButtons.sound.visible == false ? "false" : "true" );
		}
		if(toolButtons.panning.setVisibility == true){
			details += "|";
			details += "  "+"panning "+"visible <- "+( toolButtons.panning.visible == false ? "false" : "true" );
		}
		if(toolButtons.rotating.setVisibility == true){
			details += "|";
			details += "  "+"rotating "+"visible <- "+( toolButtons.rotating.visible == false ? "false" : "true" );
		}
		if(toolButtons.titles.setVisibility == true){
			details += "|";
			details += "  "+"titles "+"visible <- "+( toolButtons.titles.visible == false ? "false" : "true" );
		}
		if(toolButtons.textGame.setVisibility == true){
			details += "|";
			details += "  "+"textGame "+"visible <- "+( toolButtons.textGame.visible == false ? "false" : "true" );
		}
		if(toolButtons.textMode.setVisibility == true){
			details += "|";
			details += "  "+"textMode "+"visible <- "+( toolButtons.textMode.visible == false ? "false" : "true" );
		}

		// The state entries follow. sound reports its volume instead of a state, and textGame has
		// no state entry.
		if(toolButtons.info.setState == true){
			details += "|";
			details += "  "+"info "+"state <- "+( toolButtons.info.state == false ? "false" : "true" );
		}
		if(toolButtons.anaglyph.setState == true){
			details += "|";
			details += "  "+"anaglyph "+"state <- "+( toolButtons.anaglyph.state == false ? "false" : "true" );
		}
		if(toolButtons.sound.setVolume == true){
			details += "|";
			details += "  "+"sound "+"volume <- "+toolButtons.sound.volume;
		}
		if(toolButtons.panning.setState == true){
			details += "|";
			details += "  "+"panning "+"state <- "+( toolButtons.panning.state == false ? "false" : "true" );
		}
		if(toolButtons.rotating.setState == true){
			details += "|";
			details += "  "+"rotating "+"state <- "+( toolButtons.rotating.state == false ? "false" : "true" );
		}
		if(toolButtons.rotationGesture.setState == true){
			details += "|";
			details += "  "+"rotationGesture "+"state <- "+( toolButtons.rotationGesture.state == false ? "false" : "true" );
		}
		if(toolButtons.titles.setState == true){
			details += "|";
			details += "  "+"titles "+"state <- "+( toolButtons.titles.state == false ? "false" : "true" );
		}
		if(toolButtons.textMode.setState == true){
			details += "|";
			// textMode's state is concatenated directly rather than through the true/false
			// ternary, so it appears in its own ToString form.
			details += "  "+"textMode "+"state <- "+toolButtons.textMode.state;
		}

		// Each control button adds a header line with its id, then indented lines for its flags.
		// An entry can list both a set state and a negate.
		if(controlButtons.Length > 0){
			for(int i = 0; i < controlButtons.Length; i++){
				details += "|";
				details += "  "+"Control Button - "+controlButtons[i].id;

				if(controlButtons[i].setVisible == true){
					details += "|";
					details += "  "+"  "+"visible <- "+( controlButtons[i].visible == false ? "false" : "true" );
				}

				if(controlButtons[i].setState == true){
					details += "|";
					details += "  "+"  "+"state <- "+( controlButtons[i].state == false ? "false" : "true" );
				}

				if(controlButtons[i].negateState == true){
					details += "|";
					details += "  "+"  "+"state <- "+"negate";
				}
			}
		}

		if(controlIcons.Length > 0){
			for(int i = 0; i < controlIcons.Length; i++){
				details += "|";
				details += "  "+"Control Icon - "+controlIcons[i].id;

				if(controlIcons[i].setVisible == true){
					details += "|";
					details += "  "+"  "+"visible <- "+( controlIcons[i].visible == false ? "false" : "true" );
				}

				if(controlIcons[i].setState == true){
					details += "|";
					details += "  "+"  "+"state <- "+( controlIcons[i].state == false ? "false" : "true" );
				}
			}
		}
	}

	public override void Start(){
		base.Start();
	}

	public override void Update () {
		base.Update();
	}

	/// <summary>
	/// The tool buttons are applied first, then the control buttons, then the icons.
	/// </summary>
	public override void StartEventSpecific(object[] @params){
		RegisterEventStart();

		templateEventManager.SetToolButtons(toolButtons);

		for(int i=0; i<controlButtons.Length; i++){
			// Entries with an empty id are skipped entirely.
			if(controlButtons[i].id != ""){
				if(controlButtons[i].setVisible == true) k.controlButtons.SetVisible(controlButtons[i].id, controlButtons[i].visible);	
				if(controlButtons[i].setState == true) k.controlButtons.SetState(controlButtons[i].id, controlButtons[i].state);	
				// Negate runs after setState and reads the current state back. With setState true,
				// state true and negateState true, the button ends up false.
				if(controlButtons[i].negateState == true) k.controlButtons.SetState(controlButtons[i].id, !k.controlButtons.GetState(controlButtons[i].id));	
			}
		}

		// Icons support visibility and state only; they have no negate option.
		for(int i=0; i<controlIcons.Length; i++){
			if(controlIcons[i].id != ""){
				if(controlIcons[i].setVisible == true) k.controlIcons.SetVisible(controlIcons[i].id, controlIcons[i].visible);	
				if(controlIcons[i].setState == true) k.controlIcons.SetState(controlIcons[i].id, controlIcons[i].state);	
			}
		}

		RegisterEventEnd();
	}

	public override void Main(){

	}

}
