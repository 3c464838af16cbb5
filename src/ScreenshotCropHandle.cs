/*
 * Forwards each drag delta on one crop-frame handle to the crop manager, passing itself so the
 * manager knows which edge or corner moved.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ScreenshotCropHandle : MonoBehaviour, UnityEngine.EventSystems.IDragHandler
{
    public ScreenshotCropInterfaceManager screenshotCropInterfaceManager;

    public ScreenshotCropHandle()
    {
    }

    public virtual void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        screenshotCropInterfaceManager.AddDelta(eventData.delta, this);
    }
}
