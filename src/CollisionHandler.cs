/*
 * Maps chosen colliders to lists of template events. When a physics collision or trigger begins or
 * ends, every entry whose collidingObject is the other collider fires all of its events, with null
 * parameters. An entry fires only when its eventType is that phase or Both.
 */
using System;
using UnityEngine;

[Serializable]
public class CollisionHandlerData
{
	public Collider collidingObject;

	public CollisionEventType eventType;

	public TemplateEvent[] events = new TemplateEvent[0];

	public CollisionHandlerData()
	{
		// New entries react to entering unless changed to Exit or Both.
		eventType = CollisionEventType.Enter;
	}
}

[Serializable]
public class CollisionHandler : MonoBehaviour
{
	public CollisionHandlerData[] collisions = new CollisionHandlerData[0];

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		int i = default(int);
		int j = default(int);
		for (i = 0; i < collisions.Length; i++)
		{
			// Uses Unity's object equality. An entry with no collidingObject matches no real
			// collider, and several entries for the same collider all fire.
			if (!(collisions[i].collidingObject != collision.collider) && (collisions[i].eventType == CollisionEventType.Enter || collisions[i].eventType == CollisionEventType.Both))
			{
				for (j = 0; j < collisions[i].events.Length; j++)
				{
					collisions[i].events[j].StartEvent(null);
				}
			}
		}
	}

	public virtual void OnCollisionExit(Collision collision)
	{
		int i = default(int);
		int j = default(int);
		for (i = 0; i < collisions.Length; i++)
		{
			if (!(collisions[i].collidingObject != collision.collider) && (collisions[i].eventType == CollisionEventType.Exit || collisions[i].eventType == CollisionEventType.Both))
			{
				for (j = 0; j < collisions[i].events.Length; j++)
				{
					collisions[i].events[j].StartEvent(null);
				}
			}
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		int i = default(int);
		int j = default(int);
		for (i = 0; i < collisions.Length; i++)
		{
			// Trigger callbacks apply the same rules to the Collider passed in directly, rather
			// than to collision.collider.
			if (!(collisions[i].collidingObject != other) && (collisions[i].eventType == CollisionEventType.Enter || collisions[i].eventType == CollisionEventType.Both))
			{
				for (j = 0; j < collisions[i].events.Length; j++)
				{
					collisions[i].events[j].StartEvent(null);
				}
			}
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		int i = default(int);
		int j = default(int);
		for (i = 0; i < collisions.Length; i++)
		{
			if (!(collisions[i].collidingObject != other) && (collisions[i].eventType == CollisionEventType.Exit || collisions[i].eventType == CollisionEventType.Both))
			{
				for (j = 0; j < collisions[i].events.Length; j++)
				{
					collisions[i].events[j].StartEvent(null);
				}
			}
		}
	}
}
