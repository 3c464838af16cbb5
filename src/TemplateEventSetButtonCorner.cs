/*
 * When started, applies each configured entry's visibility and state to the scene's CornerButton
 * objects whose id matches, between RegisterEventStart and RegisterEventEnd calls. Awake names the
 * object through SetName, which also writes a details summary of the entries, and then sets the
 * event's color.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[Serializable]
public class TemplateEventSetButtonCorner : TemplateEvent
{
	public TemplateEventSetCornerButton[] cornerButtons = new TemplateEventSetCornerButton[0];
	
	public override void Awake()
	{
		base.Awake();
		
		SetName();
		color = new Color(0.5882353f, 0.84313726f, 1f, 0.5f);
	}

	public override void SetName() 
	{
		var j = 0;
		gameObject.name = "[Set Button Corner] ";
		gameObject.name = gameObject.name + (" " + id);
		// Details is rebuilt from empty so repeated calls don't pile up text; each entry adds its
		// id, then only the changes it enables.
		details = string.Empty;
		for (j=0;j<cornerButtons.Length;j++)
		{
			details = details + ("|" + cornerButtons[j].id + " ");
			if (cornerButtons[j].setVisible)
				details = details + ("|  set Visible <- " + cornerButtons[j].visible + " ");
			if (cornerButtons[j].setState)
				details = details + ("|  set State <- " + cornerButtons[j].state + " ");
		}
	}

	public override void Start()
	{
			base.Start();
	}

	public override void Update()
	{
		base.Update();
	}
	
	public override void StartEventSpecific(object[] @params)
	{
		RegisterEventStart();
		
		var j = 0;
		var n = 0;
		var buttons = UnityEngine.Object.FindObjectsOfType(typeof(CornerButton)) as CornerButton[];
		for (j=0;j<cornerButtons.Length;j++)
		{
			// Entries with an empty id are skipped and change no button.
			if (cornerButtons[j].id != string.Empty)
			{
				for (n=0;n<buttons.Length;n++)
				{
					// Every found button with a matching id is updated, so buttons sharing an id
					// all get the change.
					if (cornerButtons[j].id == buttons[n].id)
					{
						if (cornerButtons[j].setVisible)
						{
							var args = new object[]{cornerButtons[j].visible, null};
							buttons[n].SetVisible(args);
						}
						if (cornerButtons[j].setState)
						{
							var args2 = new object[]{cornerButtons[j].state, null};
							buttons[n].SetState(args2);
						}
					}
				}
			}
		}
		
		RegisterEventEnd();
	}

	public override void Main()
	{

	}
}
