/*
 * Turns mouse clicks and hover events on this object's collider into Unity messages described by
 * ColliderClickHandlerMessageData entries. Awake appends the shared onAllEvent parameters to every
 * entry. Each Update polls the buttons through a CommonClickHandler, and a left click counts only
 * while the cursor is inside the screen and over the collider. A click also needs the component
 * enabled and the input manager to report mouse and touch free of the exclude list, which
 * ClickHandlerFreeExcludeSettings can set. Enter, over and exit messages fire straight from
 * Unity's mouse callbacks.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ColliderClickHandler : MonoBehaviour
{
	public bool debug;

	public ColliderClickHandlerMessageData[] onClickEvents;

	public ColliderClickHandlerMessageData[] onMouseEnterEvents;

	public ColliderClickHandlerMessageData[] onMouseOverEvents;

	public ColliderClickHandlerMessageData[] onMouseExitEvents;

	/// <summary>
	/// onAllEvent's target and parameters are merged into every other entry once, in Awake.
	/// </summary>
	public ColliderClickHandlerMessageData onAllEvent;

	/// <summary>
	/// Set by OnMouseEnter and OnMouseOver and cleared by OnMouseExit; Update requires it before it
	/// accepts a click.
	/// </summary>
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
		// A fresh handler replaces the one made in the constructor, so free excludes have to be
		// set after Awake.
		commonClickHandler = new CommonClickHandler();
		AddonAllEvent();
	}

	/// <summary>
	/// Entries are changed in place, so calling this again appends onAllEvent's parameters a second
	/// time.
	/// </summary>
	public virtual void AddonAllEvent()
	{
		int i = default(int);
		for (i = 0; i < onClickEvents.Length; i++)
		{
			onClickEvents[i] = AddonAllEvent(onClickEvents[i]);
		}
		for (i = 0; i < onMouseEnterEvents.Length; i++)
		{
			onMouseEnterEvents[i] = AddonAllEvent(onMouseEnterEvents[i]);
		}
		for (i = 0; i < onMouseOverEvents.Length; i++)
		{
			onMouseOverEvents[i] = AddonAllEvent(onMouseOverEvents[i]);
		}
		for (i = 0; i < onMouseExitEvents.Length; i++)
		{
			onMouseExitEvents[i] = AddonAllEvent(onMouseExitEvents[i]);
		}
	}

	/// <summary>
	/// Returns the same entry it was given, after changing it.
	/// </summary>
	public virtual ColliderClickHandlerMessageData AddonAllEvent(ColliderClickHandlerMessageData messageData)
	{
		int i = default(int);
		object joined;
		// The target is filled in only when the entry has none; an entry's own target wins.
		if ((bool)onAllEvent.@object && !(bool)messageData.@object)
		{
			messageData.@object = onAllEvent.@object;
		}
		// Shared parameters go after the entry's own, one element at a time: entry ints [1] with
		// onAllEvent ints [7, 8] become [1, 7, 8].
		for (i = 0; i < onAllEvent.booleanParameters.Length; i++)
		{
			joined = RuntimeServices.AddArrays(typeof(bool), messageData.booleanParameters, new bool[1] { onAllEvent.booleanParameters[i] });
			messageData.booleanParameters = (bool[])((joined is bool[]) ? joined : RuntimeServices.Coerce(joined, typeof(bool[])));
		}
		for (i = 0; i < onAllEvent.intParameters.Length; i++)
		{
			joined = RuntimeServices.AddArrays(typeof(int), messageData.intParameters, new int[1] { onAllEvent.intParameters[i] });
			messageData.intParameters = (int[])((joined is int[]) ? joined : RuntimeServices.Coerce(joined, typeof(int[])));
		}
		for (i = 0; i < onAllEvent.floatParameters.Length; i++)
		{
			joined = RuntimeServices.AddArrays(typeof(float), messageData.floatParameters, new float[1] { onAllEvent.floatParameters[i] });
			messageData.floatParameters = (float[])((joined is float[]) ? joined : RuntimeServices.Coerce(joined, typeof(float[])));
		}
		for (i = 0; i < onAllEvent.stringParameters.Length; i++)
		{
			joined = RuntimeServices.AddArrays(typeof(string), messageData.stringParameters, new string[1] { onAllEvent.stringParameters[i] });
			messageData.stringParameters = (string[])((joined is string[]) ? joined : RuntimeServices.Coerce(joined, typeof(string[])));
		}
		for (i = 0; i < onAllEvent.gameObjectParameters.Length; i++)
		{
			joined = RuntimeServices.AddArrays(typeof(GameObject), messageData.gameObjectParameters, new GameObject[1] { onAllEvent.gameObjectParameters[i] });
			messageData.gameObjectParameters = (GameObject[])((joined is GameObject[]) ? joined : RuntimeServices.Coerce(joined, typeof(GameObject[])));
		}
		return messageData;
	}

	public virtual void Update()
	{
		// The buttons are polled before the check and their click flags are cleared right after
		// it, so each click is acted on in one frame only.
		commonClickHandler.Update();
		// A click with the cursor outside 0..Screen.width by 0..Screen.height is ignored, for
		// example a release at x = -5.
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

	public virtual void DoSendMessage(ColliderClickHandlerMessageData messageData)
	{
		int i = default(int);
		string text = string.Empty;
		// Parameters are packed in a fixed order: booleans, ints, floats, strings, then
		// GameObjects.
		object[] packedParameters = new object[0];
		Array nextParameter = null;
		for (i = 0; i < messageData.booleanParameters.Length; i++)
		{
			nextParameter = new bool[1] { messageData.booleanParameters[i] };
			packedParameters = (object[])RuntimeServices.AddArrays(typeof(object), packedParameters, nextParameter);
			string str = text;
			object boolText;
			if (messageData.booleanParameters[i])
			{
				boolText = "true";
			}
			else
			{
				boolText = "false";
			}
			text = str + ((string)boolText + " ");
		}
		for (i = 0; i < messageData.intParameters.Length; i++)
		{
			nextParameter = new int[1] { messageData.intParameters[i] };
			packedParameters = (object[])RuntimeServices.AddArrays(typeof(object), packedParameters, nextParameter);
			text += messageData.intParameters[i] + " ";
		}
		for (i = 0; i < messageData.floatParameters.Length; i++)
		{
			nextParameter = new float[1] { messageData.floatParameters[i] };
			packedParameters = (object[])RuntimeServices.AddArrays(typeof(object), packedParameters, nextParameter);
			text += messageData.floatParameters[i] + " ";
		}
		for (i = 0; i < messageData.stringParameters.Length; i++)
		{
			nextParameter = new string[1] { messageData.stringParameters[i] };
			packedParameters = (object[])RuntimeServices.AddArrays(typeof(object), packedParameters, nextParameter);
			text = text + "\"" + messageData.stringParameters[i] + "\" ";
		}
		for (i = 0; i < messageData.gameObjectParameters.Length; i++)
		{
			nextParameter = new GameObject[1] { messageData.gameObjectParameters[i] };
			packedParameters = (object[])RuntimeServices.AddArrays(typeof(object), packedParameters, nextParameter);
			text = text + messageData.gameObjectParameters[i].name + " ";
		}
		// A non-empty list gets a trailing null element and an empty one becomes null: booleans
		// [true] and ints [3] pack as {true, 3, null}.
		if (packedParameters.Length > 0)
		{
			packedParameters = (object[])RuntimeServices.AddArrays(typeof(object), packedParameters, new object[1]);
		}
		else
		{
			packedParameters = null;
		}
		// The packed array goes as the single message argument, and a missing receiver is not an
		// error; Broadcast also reaches the target's children.
		if (messageData.sendingMethod == MessageSendingMethod.Broadcast)
		{
			messageData.@object.BroadcastMessage(messageData.functionName, packedParameters, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			messageData.@object.SendMessage(messageData.functionName, packedParameters, SendMessageOptions.DontRequireReceiver);
		}
		text = messageData.@object.name + " <- SendMessage([ " + text + "])";
	}

	public virtual void DoClick()
	{
		DoClick(false);
	}

	public virtual void DoClick(bool externalCall)
	{
		// An external call always sends; otherwise the component must be enabled and both mouse
		// and touch free of the exclude list.
		doSendMessage = false;
		if (externalCall)
		{
			doSendMessage = true;
		}
		if (enabled && k.input.IsMouseFree(exclude) && k.input.IsTouchFree(exclude))
		{
			doSendMessage = true;
		}
		if (doSendMessage)
		{
			for (int i = 0; i < onClickEvents.Length; i++)
			{
				DoSendMessage(onClickEvents[i]);
			}
		}
	}

	public virtual void OnMouseEnter()
	{
		mouseOver = true;
		// Enter, over and exit messages fire without the enabled and exclude checks that clicks
		// use.
		for (int i = 0; i < onMouseEnterEvents.Length; i++)
		{
			DoSendMessage(onMouseEnterEvents[i]);
		}
	}

	public virtual void OnMouseOver()
	{
		mouseOver = true;
		for (int i = 0; i < onMouseOverEvents.Length; i++)
		{
			DoSendMessage(onMouseOverEvents[i]);
		}
	}

	public virtual void OnMouseExit()
	{
		mouseOver = false;
		for (int i = 0; i < onMouseExitEvents.Length; i++)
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
