using System;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Turns mouse clicks, enter, over and exit on this collider into configured SendMessage or
/// BroadcastMessage calls.
/// </summary>
[Serializable]
public class ColliderClickHandler : MonoBehaviour
{
	public bool debug;

	public ColliderClickHandlerMessageData[] onClickEvents;

	public ColliderClickHandlerMessageData[] onMouseEnterEvents;

	public ColliderClickHandlerMessageData[] onMouseOverEvents;

	public ColliderClickHandlerMessageData[] onMouseExitEvents;

	public ColliderClickHandlerMessageData onAllEvent;

	private bool mouseOver;

	private CommonClickHandler commonClickHandler;

	private FreeExclude[] exclude;

	private bool doClick;

	private bool doSendMessage;

	public ColliderClickHandler()
	{
		onClickEvents = new ColliderClickHandlerMessageData[0];
		onMouseEnterEvents = new ColliderClickHandlerMessageData[0];
		onMouseOverEvents = new ColliderClickHandlerMessageData[0];
		onMouseExitEvents = new ColliderClickHandlerMessageData[0];
		onAllEvent = new ColliderClickHandlerMessageData();
		commonClickHandler = new CommonClickHandler();
		exclude = new FreeExclude[0];
	}

	public virtual void Awake()
	{
		// A fresh handler here replaces the one from the constructor, so the button history starts
		// empty on each Awake.
		commonClickHandler = new CommonClickHandler();
		AddonAllEvent();
	}

	/// <summary>
	/// Merges onAllEvent into every entry once; calling it again appends the shared parameters a
	/// second time.
	/// </summary>
	public virtual void AddonAllEvent()
	{
		int num = default(int);
		for (num = 0; num < ((Array)onClickEvents).Length; num++)
		{
			onClickEvents[num] = AddonAllEvent(onClickEvents[num]);
		}
		for (num = 0; num < ((Array)onMouseEnterEvents).Length; num++)
		{
			onMouseEnterEvents[num] = AddonAllEvent(onMouseEnterEvents[num]);
		}
		for (num = 0; num < ((Array)onMouseOverEvents).Length; num++)
		{
			onMouseOverEvents[num] = AddonAllEvent(onMouseOverEvents[num]);
		}
		for (num = 0; num < ((Array)onMouseExitEvents).Length; num++)
		{
			onMouseExitEvents[num] = AddonAllEvent(onMouseExitEvents[num]);
		}
	}

	public virtual ColliderClickHandlerMessageData AddonAllEvent(ColliderClickHandlerMessageData messageData)
	{
		int num = default(int);
		object obj;
		// The shared target is used only where an entry has none of its own.
		if ((bool)(UnityEngine.Object)onAllEvent.@object && !(bool)(UnityEngine.Object)messageData.@object)
		{
			messageData.@object = onAllEvent.@object;
		}
		// Shared parameters are appended after the entry's own, keeping their order within each
		// type.
		for (num = 0; num < ((Array)onAllEvent.booleanParameters).Length; num++)
		{
			obj = RuntimeServices.AddArrays(typeof(bool), (Array)messageData.booleanParameters, (Array)new bool[1] { onAllEvent.booleanParameters[num] });
			messageData.booleanParameters = (bool[])((obj is bool[]) ? obj : RuntimeServices.Coerce(obj, typeof(bool[])));
		}
		for (num = 0; num < ((Array)onAllEvent.intParameters).Length; num++)
		{
			obj = RuntimeServices.AddArrays(typeof(int), (Array)messageData.intParameters, (Array)new int[1] { onAllEvent.intParameters[num] });
			messageData.intParameters = (int[])((obj is int[]) ? obj : RuntimeServices.Coerce(obj, typeof(int[])));
		}
		for (num = 0; num < ((Array)onAllEvent.floatParameters).Length; num++)
		{
			obj = RuntimeServices.AddArrays(typeof(float), (Array)messageData.floatParameters, (Array)new float[1] { onAllEvent.floatParameters[num] });
			messageData.floatParameters = (float[])((obj is float[]) ? obj : RuntimeServices.Coerce(obj, typeof(float[])));
		}
		for (num = 0; num < ((Array)onAllEvent.stringParameters).Length; num++)
		{
			obj = RuntimeServices.AddArrays(typeof(string), (Array)messageData.stringParameters, (Array)new string[1] { onAllEvent.stringParameters[num] });
			messageData.stringParameters = (string[])((obj is string[]) ? obj : RuntimeServices.Coerce(obj, typeof(string[])));
		}
		for (num = 0; num < ((Array)onAllEvent.gameObjectParameters).Length; num++)
		{
			obj = RuntimeServices.AddArrays(typeof(GameObject), (Array)messageData.gameObjectParameters, (Array)new GameObject[1] { onAllEvent.gameObjectParameters[num] });
			messageData.gameObjectParameters = (GameObject[])((obj is GameObject[]) ? obj : RuntimeServices.Coerce(obj, typeof(GameObject[])));
		}
		return messageData;
	}

	public virtual void Update()
	{
		commonClickHandler.Update();
		// A click counts only while the cursor is inside the screen and over this collider in the
		// same frame.
		if (!((double)Input.mousePosition.x < 0.0))
		{
			if (!((double)Input.mousePosition.x > (double)Screen.width))
			{
				if (!((double)Input.mousePosition.y < 0.0))
				{
					if (!((double)Input.mousePosition.y > (double)Screen.height) && commonClickHandler.leftButton.click && mouseOver)
					{
						doClick = true;
					}
				}
			}
		}
		// The click flag is cleared after reading so one press is handled once.
		commonClickHandler.Reset();
		if (doClick)
		{
			DoClick();
			doClick = false;
		}
	}

	public virtual void SetFreeExclude(FreeExclude[] _exclude)
	{
		exclude = _exclude;
		commonClickHandler.SetFreeExclude(_exclude);
	}

	/// <summary>
	/// Packs all parameters into one object array in the order bools, ints, floats, strings,
	/// GameObjects, so the receiver must unpack by position. Nothing set sends null instead of an
	/// array.
	/// </summary>
	public virtual void DoSendMessage(ColliderClickHandlerMessageData messageData)
	{
		int num = default(int);
		string text = string.Empty;
		object[] array = new object[0];
		Array array2 = null;
		for (num = 0; num < ((Array)messageData.booleanParameters).Length; num++)
		{
			array2 = new bool[1] { messageData.booleanParameters[num] };
			array = (object[])RuntimeServices.AddArrays(typeof(object), (Array)array, array2);
			string str = text;
			object obj;
			if (messageData.booleanParameters[num])
			{
				obj = "true";
			}
			else
			{
				obj = "false";
			}
			text = str + ((string)obj + " ");
		}
		for (num = 0; num < ((Array)messageData.intParameters).Length; num++)
		{
			array2 = new int[1] { messageData.intParameters[num] };
			array = (object[])RuntimeServices.AddArrays(typeof(object), (Array)array, array2);
			text += messageData.intParameters[num] + " ";
		}
		for (num = 0; num < ((Array)messageData.floatParameters).Length; num++)
		{
			array2 = new float[1] { messageData.floatParameters[num] };
			array = (object[])RuntimeServices.AddArrays(typeof(object), (Array)array, array2);
			text += messageData.floatParameters[num] + " ";
		}
		for (num = 0; num < ((Array)messageData.stringParameters).Length; num++)
		{
			array2 = new string[1] { messageData.stringParameters[num] };
			array = (object[])RuntimeServices.AddArrays(typeof(object), (Array)array, array2);
			text = text + "\"" + messageData.stringParameters[num] + "\" ";
		}
		for (num = 0; num < ((Array)messageData.gameObjectParameters).Length; num++)
		{
			array2 = new GameObject[1] { messageData.gameObjectParameters[num] };
			array = (object[])RuntimeServices.AddArrays(typeof(object), (Array)array, array2);
			text = text + ((UnityEngine.Object)messageData.gameObjectParameters[num]).name + " ";
		}
		if (((Array)array).Length > 0)
		{
			// One null slot is appended, so an entry with two ints sends a three-item array.
			array = (object[])RuntimeServices.AddArrays(typeof(object), (Array)array, (Array)new object[1]);
		}
		else
		{
			array = null;
		}
		if (messageData.sendingMethod == MessageSendingMethod.Broadcast)
		{
			// Missing receivers are ignored; a null target throws.
			messageData.@object.BroadcastMessage(messageData.functionName, (object)array, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			messageData.@object.SendMessage(messageData.functionName, (object)array, SendMessageOptions.DontRequireReceiver);
		}
		// Built for debug output only; it is not logged here.
		text = ((UnityEngine.Object)messageData.@object).name + " <- SendMessage([ " + text + "])";
	}

	public virtual void DoClick()
	{
		DoClick(false);
	}

	/// <summary>
	/// An external call always sends; otherwise the component must be enabled and the mouse and
	/// touch free of the exclude list.
	/// </summary>
	public virtual void DoClick(bool externalCall)
	{
		doSendMessage = false;
		if (externalCall)
		{
			doSendMessage = true;
		}
		if (((Behaviour)this).enabled && k.input.IsMouseFree(exclude) && k.input.IsTouchFree(exclude))
		{
			doSendMessage = true;
		}
		if (doSendMessage)
		{
			for (int i = 0; i < ((Array)onClickEvents).Length; i++)
			{
				DoSendMessage(onClickEvents[i]);
			}
		}
	}

	public virtual void OnMouseEnter()
	{
		mouseOver = true;
		for (int i = 0; i < ((Array)onMouseEnterEvents).Length; i++)
		{
			DoSendMessage(onMouseEnterEvents[i]);
		}
	}

	public virtual void OnMouseOver()
	{
		mouseOver = true;
		for (int i = 0; i < ((Array)onMouseOverEvents).Length; i++)
		{
			DoSendMessage(onMouseOverEvents[i]);
		}
	}

	public virtual void OnMouseExit()
	{
		mouseOver = false;
		for (int i = 0; i < ((Array)onMouseExitEvents).Length; i++)
		{
			DoSendMessage(onMouseExitEvents[i]);
		}
	}

	public virtual void Main()
	{
	}
	
	// Methods that subclasses override (their UnityScript sources made every method virtual), empty here.
	public virtual ColliderClickHandlerMessageData GetMessageData (ColliderClickHandlerMessageData triggerData) { return default; }
}
