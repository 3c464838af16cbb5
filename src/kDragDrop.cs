/*
 * Drag-and-drop service switched on or off by the "settings/dragDrop" flag. The flag is read from
 * kData.dbinit first and from kData.service only when dbinit lacks the key. When the service is
 * off, Initialize deactivates the export objects. When it is on, initialized is set, and every
 * later call checks initialized and Exists before acting. Requests are forwarded by SendMessage to
 * the export manager object, which is looked up by name on each call. Icon visibility and state
 * both go through k.control.SetDragDrop and are read back from kGlobals.dragDrop.
 */
using UnityEngine;
using LitJson;
using System;
using UnityScript.Lang;

[Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Service/System/DragDrop")]
public class kDragDrop : kAsset
{
	public kDragDrop()
	{
		
	}
	public override void Initialize()
	{
		base.Initialize();
		// The feature is off in three cases: neither source has the key; dbinit has it set false;
		// or dbinit lacks it and service has it false. For example, dbinit true with service false
		// stays enabled.
		if (!kJson.JsonContainsKey(kData.dbinit, "settings/dragDrop") && !kJson.JsonContainsKey(kData.service, "settings/dragDrop") ||
			(kJson.JsonContainsKey(kData.dbinit,  "settings/dragDrop") && !kJson.JsonToBoolean(kData.dbinit["settings"]["dragDrop"])) ||
            (!kJson.JsonContainsKey(kData.dbinit,  "settings/dragDrop") && (kJson.JsonContainsKey(kData.service, "settings/dragDrop") && !kJson.JsonToBoolean(kData.service["settings"]["dragDrop"])))
        )
		{
			DestroyExports();
		}
		else
		{
			initialized = true;
		}
	}
	public override bool Exists()
	{
		var value = false;
		// Exists needs the manager object found by name and also a component on it named by
		// kConstants.DND_EXPORT_MANAGER_COMPONENT.
		if (initialized)
		{
			var manager = GetExportManagerObject();
			if (manager)
			{
				var exportManagerComponent = manager.GetComponent(kConstants.DND_EXPORT_MANAGER_COMPONENT);
                if (exportManagerComponent != null)
                    value = true;
			}
		}
		return value;
	}
	public override GameObject GetExportObject()
	{
		var exportObject = GameObject.Find(kConstants.DND_EXPORT_OBJECT);
		var isValid = false;
		// An export object with no children is returned unchecked. One with children is kept only
		// if it or a descendant has a component whose type name is exactly "DragComponent";
		// otherwise null is returned.
		if (exportObject && exportObject.transform.childCount > 0)
		{
			foreach(var c in exportObject.GetComponentsInChildren<Component>())
            if (c.GetType().ToString()=="DragComponent")
            {
                isValid = true;
            break;
            }
			if (!isValid)
				exportObject = null;
		}
		return exportObject;
	}
	public override GameObject GetExportManagerObject()
	{
		return GameObject.Find(kConstants.DND_EXPORT_MANAGER_OBJECT);
	}
	public override void SetIconVisible(bool visible)
	{
		if (initialized && Exists())
		{
			k.control.SetDragDrop(visible);
		}
	}
	public override bool GetIconVisible()
	{
		// Visibility and state are not tracked separately; both getters return the same
		// kGlobals.dragDrop flag.
		return initialized && Exists() && kGlobals.dragDrop;
	}
	public override void SetIconState(bool state)
	{
		if (initialized && Exists())
		{
			k.control.SetDragDrop(state);
		}
	}
	public override bool GetIconState()
	{
		return initialized && Exists() && kGlobals.dragDrop;
	}
	public override void GetDragDropInformation()
	{
		if (initialized && Exists())
		{
			var exportManager = k.dragDrop.GetExportManagerObject();
			// DontRequireReceiver means a manager without a matching handler is silently ignored.
			exportManager.SendMessage("GetDragDropInformation", null, SendMessageOptions.DontRequireReceiver);
		}
	}
	public override void GetDragDropAvailable()
	{
		if (initialized && Exists())
		{
			var exportManager = kService.dragDrop.GetExportManagerObject();
			exportManager.SendMessage("GetDragDropAvailable", null, SendMessageOptions.DontRequireReceiver);
		}
	}
	public override void GetDragDropAvailableOnCamera(Camera cam)
	{
		if (initialized && Exists() && cam)
		{
			var exportManager = kService.dragDrop.GetExportManagerObject();
			exportManager.SendMessage("GetDragDropAvailableOnCamera", new Camera[]{cam, null}, SendMessageOptions.DontRequireReceiver);
		}
	}
	public override void GetDragDropAvailableOnCamera(kCameraControl camControl)
	{
		// Nothing is sent when the control is missing or has no Camera component.
		if (camControl && camControl.GetComponent<Camera>()) GetDragDropAvailableOnCamera(camControl.GetComponent<Camera>());
	}
	public override void SetDragDropEnabled(bool _enabled, bool immediate)
	{
		if (initialized && Exists())
		{
			// Any active rotation is switched off before the enable request is forwarded.
			if (kGlobals.rotating)
			    k.control.SetRotating(false);
			var exportManager = kService.dragDrop.GetExportManagerObject();
			exportManager.SendMessage("SetDragDropEnabled", new object[]{ _enabled, immediate, null }, SendMessageOptions.DontRequireReceiver);
		}
	}
	public override void SetDragDropEnabled(bool _enabled)
	{
		SetDragDropEnabled(_enabled, false);
	}
	private void DestroyExports()
	{
		// The exports are only deactivated, not destroyed. An export object that GetExportObject
		// rejects as invalid comes back null and so stays active.
		var manager = GetExportManagerObject();
		if (manager)
			manager.SetActive(false);
		var exp = GetExportObject();
		if (exp)
			exp.SetActive(false);
	}
	public override void Main()
	{
	}
}
