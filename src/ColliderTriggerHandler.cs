/*
 * Extends the click handler with trigger callbacks. Each entry names a collider, and when that
 * collider enters, stays in or leaves this object's trigger, the entry's message is sent through
 * the inherited DoSendMessage. Every trigger callback does nothing while the component is
 * disabled.
 */
using System;
using UnityEngine;

[Serializable]
public class ColliderTriggerHandler : ColliderClickHandler
{
	public ColliderTriggerHandlerMessageData[] onTriggerEnter;

	public ColliderTriggerHandlerMessageData[] onTriggerExit;

	public ColliderTriggerHandlerMessageData[] onTriggerStay;

	public ColliderTriggerHandler()
	{
		onTriggerEnter = new ColliderTriggerHandlerMessageData[0];
		onTriggerExit = new ColliderTriggerHandlerMessageData[0];
		onTriggerStay = new ColliderTriggerHandlerMessageData[0];
	}

	/// <summary>
	/// Copies the trigger entry into a plain message entry; the target and the parameter arrays are
	/// shared with the entry, not duplicated.
	/// </summary>
	public virtual ColliderClickHandlerMessageData GetMessageData(ColliderTriggerHandlerMessageData triggerData)
	{
		ColliderClickHandlerMessageData colliderClickHandlerMessageData = new ColliderClickHandlerMessageData();
		colliderClickHandlerMessageData.@object = triggerData.@object;
		colliderClickHandlerMessageData.sendingMethod = triggerData.sendingMethod;
		colliderClickHandlerMessageData.functionName = triggerData.functionName;
		colliderClickHandlerMessageData.booleanParameters = triggerData.booleanParameters;
		colliderClickHandlerMessageData.intParameters = triggerData.intParameters;
		colliderClickHandlerMessageData.floatParameters = triggerData.floatParameters;
		colliderClickHandlerMessageData.stringParameters = triggerData.stringParameters;
		colliderClickHandlerMessageData.gameObjectParameters = triggerData.gameObjectParameters;
		return colliderClickHandlerMessageData;
	}

	public virtual void OnTriggerEnter(Collider collider)
	{
		if (!enabled)
		{
			return;
		}
		// Every entry whose collider matches fires, so two entries for the same collider both
		// send, and a collider with no entry sends nothing.
		for (int i = 0; i < onTriggerEnter.Length; i++)
		{
			if (onTriggerEnter[i].collider == collider)
			{
				DoSendMessage(GetMessageData(onTriggerEnter[i]));
			}
		}
	}

	public virtual void OnTriggerExit(Collider collider)
	{
		if (!enabled)
		{
			return;
		}
		for (int i = 0; i < onTriggerExit.Length; i++)
		{
			if (onTriggerExit[i].collider == collider)
			{
				DoSendMessage(GetMessageData(onTriggerExit[i]));
			}
		}
	}

	public virtual void OnTriggerStay(Collider collider)
	{
		if (!enabled)
		{
			return;
		}
		for (int i = 0; i < onTriggerStay.Length; i++)
		{
			if (onTriggerStay[i].collider == collider)
			{
				// Stay messages repeat for each physics step while the collider remains inside.
				DoSendMessage(GetMessageData(onTriggerStay[i]));
			}
		}
	}
}
