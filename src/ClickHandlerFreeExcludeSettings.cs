using System;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Hands one exclude list to click handlers; with none assigned, the ColliderClickHandler on the
/// same object is used.
/// </summary>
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
		// The fallback runs only when the list is empty, so a filled list is never extended with
		// the local handler.
		if (((Array)colliderClickHandlers).Length == 0)
		{
			colliderClickHandler = ((ColliderClickHandler)(object)((Component)this).gameObject.GetComponent(typeof(ColliderClickHandler)));
			if ((bool)(UnityEngine.Object)colliderClickHandler)
			{
				colliderClickHandlers = (ColliderClickHandler[])RuntimeServices.AddArrays(typeof(ColliderClickHandler), (Array)colliderClickHandlers, (Array)new ColliderClickHandler[1] { colliderClickHandler });
			}
		}
		int num = default(int);
		for (num = 0; num < ((Array)colliderClickHandlers).Length; num++)
		{
			colliderClickHandlers[num].SetFreeExclude(exclude);
		}
	}

	public virtual void Update()
	{
	}
}
