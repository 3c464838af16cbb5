/*
 * Drives an event GUI object by message. Each show call sends Show, then OnGUIMenuChange, then
 * SetMenuIndex with a one-element array. The index is 1 after death, 0 otherwise, and 3 for the
 * starting menu.
 */
using System;
using UnityEngine;

[Serializable]
public class TyrannoEventGUIController : MonoBehaviour
{
	public GameObject eventGUI;

	public virtual void Update()
	{
	}

	public virtual void DoEventGUIHide()
	{
		eventGUI.SendMessage("Hide");
	}

	public virtual void DoEventGUIShow(bool isDead)
	{
		eventGUI.SendMessage("Show");
		// SetMenuIndex receives the index boxed in an object array.
		object[] menuIndexArgs = new object[1];
		if (isDead)
		{
			menuIndexArgs[0] = 1;
		}
		else
		{
			menuIndexArgs[0] = 0;
		}
		eventGUI.SendMessage("OnGUIMenuChange");
		eventGUI.SendMessage("SetMenuIndex", menuIndexArgs);
	}

	public virtual void ShowStartingGUI()
	{
		eventGUI.SendMessage("Show");
		object[] menuIndexArgs = new object[1];
		menuIndexArgs[0] = 3;
		menuIndexArgs[0] = 3;
		eventGUI.SendMessage("OnGUIMenuChange");
		eventGUI.SendMessage("SetMenuIndex", menuIndexArgs);
	}
}
