/*
 * Switches which child of this object is visible. Awake registers the "jelenet" object through
 * k.events and reads isIonType from the child names, Start shows the matching default view, and
 * control-button clicks then map each button id to a child name to show.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]

public class MoleculeSwitchAminosavak : MonoBehaviour
{
	public bool isIonType = true;
	
	public virtual void Awake(){
		GameObject container = GameObject.Find("jelenet");
		if(container)
			k.events.AddToReceivers(container,MessageSendingMethod.Broadcast,false);
		
		// If both "Kis" and "kis_ion" exist, the later child in hierarchy order decides isIonType.
		foreach(Transform child in transform){
			string childName = child.name;
			if(childName == "Kis")
				isIonType = false;
			else if(childName == "kis_ion")
				isIonType = true;
		}
	}
	
	public virtual void Start(){
		//For Editor
		if(isIonType)
			ShowView("kis_ion");
		else
			ShowView("Kis");
	}
	
	public virtual void ShowView(string name){
		// Every child not named exactly name is deactivated, so an unmatched name hides all
		// children.
		foreach(Transform child in transform){
			child.gameObject.SetActive(child.name.Equals(name));
		}
	}
	
	public virtual void OnControlButtonClick(object[] @params){
		if(@params != null && @params[0] != null){
			ControlButtonStruct cbs = @params[0] as ControlButtonStruct;
			if(cbs != null){
				string id = cbs.id;
				if(id == "Ion")
					ShowView("kis_ion");
				else if(id == "Ionter")
					ShowView("nagy_ion");
				else if(id == "Molekula")
					ShowView("kis_molekula");
				else if(id == "Molekulater")
					ShowView("nagy_molekula");
				else if(id == "Golyo")
					ShowView("Kis");
				else if(id == "Terkitoltes")
					ShowView("Nagy");
			}
		}
	}
}
