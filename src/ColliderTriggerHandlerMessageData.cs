/*
 * A message entry that fires only for the named collider's trigger events.
 */
using System;
using UnityEngine;

[Serializable]
public class ColliderTriggerHandlerMessageData : ColliderClickHandlerMessageData
{
	public Collider collider;

	public ColliderTriggerHandlerMessageData()
	{
	}
}
