/*
 * A preview image that asks the manager's filterDisplayManager to attach a filter display only
 * when none is set, and to detach it only when one is set.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
[ExecuteInEditMode]
public class Menu3DImagePreview : Menu3DImageBase
{

	public Menu3DFilterDisplay filterDisplay;

	public override void AttachFilterDisplay()
	{
		if (!filterDisplay)
		{
			// With no manager or no filterDisplayManager, nothing happens.
			if (manager) if (manager.filterDisplayManager) manager.filterDisplayManager.AttachFilterDisplay(this);
		}
	}

	public override void DeatchFilterDisplay()
	{
		if (filterDisplay)
		{
			if (manager) if (manager.filterDisplayManager) manager.filterDisplayManager.DeatchFilterDisplay(this);
		}
	}
	public virtual void Main(){}
}
