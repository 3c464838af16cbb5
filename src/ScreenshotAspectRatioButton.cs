/*
 * On a left click, sends this button's fixed width and height ratio to the crop manager, which
 * refits the crop frame to that ratio.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ScreenshotAspectRatioButton : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
{
    public float widthRatio;
    public float heightRatio;
    public ScreenshotCropInterfaceManager screenshotCropInterfaceManager;

    public ScreenshotAspectRatioButton()
    {
    }

    public virtual void OnPointerClick(UnityEngine.EventSystems.PointerEventData pointerEventData)
    {
        if (pointerEventData.button == UnityEngine.EventSystems.PointerEventData.InputButton.Left)
            screenshotCropInterfaceManager.SetRatio(widthRatio, heightRatio);
    }
}
