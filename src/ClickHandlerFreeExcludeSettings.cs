/*
 * Passes one list of free-exclude entries to a set of collider click handlers at Start, falling
 * back to the handler on the same object when none are assigned.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ClickHandlerFreeExcludeSettings : MonoBehaviour
{
	public FreeExclude[] exclude;

	public ColliderClickHandler[] colliderClickHandlers;

	public ClickHandlerFreeExcludeSettings()
	{
		exclude = new FreeExclude[0];
		colliderClickHandlers = new ColliderClickHandler[0];
	}

	public virtual void Start()
	{
		ColliderClickHandler colliderClickHandler = null;
		if (colliderClickHandlers.Length == 0)
		{
			colliderClickHandler = (ColliderClickHandler)gameObject.GetComponent(typeof(ColliderClickHandler));
			if ((bool)colliderClickHandler)
			{
				colliderClickHandlers = (ColliderClickHandler[])RuntimeServices.AddArrays(typeof(ColliderClickHandler), colliderClickHandlers, new ColliderClickHandler[1] { colliderClickHandler });
			}
		}
		int handlerIndex = default(int);
		// Doing this in Start matters: ColliderClickHandler.Awake replaces its CommonClickHandler,
		// so excludes pushed before that would be lost.
		for (handlerIndex = 0; handlerIndex < colliderClickHandlers.Length; handlerIndex++)
		{
			colliderClickHandlers[handlerIndex].SetFreeExclude(exclude);
		}
	}

	public virtual void Update()
	{
	}
}
