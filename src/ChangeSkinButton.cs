/*
 * Toggles the screenshot interface between the default and flat skins on each left click. It also
 * resyncs that interface when the skin changes elsewhere. Both paths pass a default-or-not flag to
 * ScreenshotSkinChanger.ChangeSkin.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ChangeSkinButton : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
{
    public ScreenshotSkinChanger screenshotSkinChanger;
    public bool isDefaultSkin;

    public ChangeSkinButton()
    {
        isDefaultSkin = true;
    }

    public virtual void OnPointerClick(UnityEngine.EventSystems.PointerEventData pointerEventData)
    {
        if (pointerEventData.button == UnityEngine.EventSystems.PointerEventData.InputButton.Left)
        {
            // The flag starts true, so the first click switches to the flat skin.
            isDefaultSkin = !isDefaultSkin;
            screenshotSkinChanger.ChangeSkin(isDefaultSkin);
        }
    }

    public virtual void OnSkinChanged(object[] args)
    {
        object arg = args[0];
        if (!(arg is SkinStruct)) arg = Boo.Lang.Runtime.RuntimeServices.Coerce(arg, typeof(SkinStruct));
        SkinStruct skinStruct = (SkinStruct) arg;
        screenshotSkinChanger.ChangeSkin(k.skinManager.GetCurrentSkinBaseId() == "Default");
    }
}
