/*
 * Hide closes dialogs and the page, hides the bars at once, disables input and sends the current
 * GUI skin. Show starts the bars' show coroutines and enables input again.
 */
using System;

[Serializable]
public class TyrannoGUIController : global::UnityEngine.MonoBehaviour
{
	public virtual void Hide()
	{
		k.windowDialogManager.HideAllDialogs();
		k.pageManager.HidePage();
		k.controlBar.HideImmediate();
		k.toolBar.HideImmediate();
		k.watermark.HideImmediate();
		k.menuButtonBar.HideImmediate();
		k.input.enabled = false;
		// SendMessage reaches every component on this GameObject that has a SetGUISkin method.
		this.SendMessage("SetGUISkin", k.skinManager.GetCurrentGUISkin());
	}

	public virtual void Show()
	{
		StartCoroutine_Auto(k.controlBar.Show());
		StartCoroutine_Auto(k.toolBar.Show());
		k.watermark.Show();
		k.menuButtonBar.Show();
		k.input.enabled = true;
	}
}
