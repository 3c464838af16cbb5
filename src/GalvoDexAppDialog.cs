/*
 * Shows one modal dialog at a time, built from a DialogBox description of its name, localized text
 * ids, style and buttons. CreateDialog picks a prefab by style and instantiates it under the app
 * manager. It clones the prefab's "Button" template once per button, fills in the localized texts
 * and fades the dialog in. The static activateDialog holds the open dialog: while it is set, new
 * CreateDialog calls do nothing and swipe detection stays off. ButtonCallback or DismissCallback
 * notifies the "galvoDexFreeViewCanvas" object by a message built from the dialog name, fades and
 * destroys the dialog, clears activateDialog and turns swipes back on.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using RenderSharp;
using Object = UnityEngine.Object;
using Debug = RenderSharp.Debug;

[Serializable]
public class DialogBox
{

    public string name;
    public string titleId;
    public string descriptionId;
    public DialogStyle style;
    public DialogBoxButton[] buttons;
    /// <summary>
    /// When true, CreateDialog adds a GalvoDexAppHideDialog component to the dialog instance.
    /// </summary>
    public bool hide;
    /// <summary>
    /// Read only when style is DialogStyle.custom, as a Resources path.
    /// </summary>
    public string customPrefabPath;
    /// <summary>
    /// Filled in by CreateDialog from the instantiated prefab, and used by the callbacks to find
    /// the object to destroy.
    /// </summary>
    public GalvoDexAppDialogEntity entity;

    public DialogBox(string _name, string _titleId, string _descriptionId, DialogStyle _style, DialogBoxButton[] _buttons, bool _hide)
    {
        this.name = _name;
        this.titleId = _titleId;
        this.descriptionId = _descriptionId;
        this.style = _style;
        this.buttons = _buttons;
        this.hide = _hide;

        this.customPrefabPath = string.Empty;
    }

    public DialogBox(string _name, string _titleId, string _descriptionId, DialogStyle _style, DialogBoxButton[] _buttons, bool _hide, string _customPrefabPath)
    {
        this.name = _name;
        this.titleId = _titleId;
        this.descriptionId = _descriptionId;
        this.style = _style;
        this.buttons = _buttons;
        this.hide = _hide;

        this.customPrefabPath = _customPrefabPath;
    }
}

[Serializable]
public class DialogBoxButton
{
    public string id;
    public string name;
    public ButtonValue value;
    public string customValue;
    public int priority;
    public bool clickable;

    /// <summary>
    /// Defaults for the short form: empty custom value, priority -1 and clickable.
    /// </summary>
    public DialogBoxButton(string _id, string _name, ButtonValue _value)
    {
        this.id = _id;
        this.name = _name;
        this.value = _value;

        this.customValue = string.Empty;
        this.priority = -1;
        this.clickable = true;
    }

    public DialogBoxButton(string _id, string _name, ButtonValue _value, string _customValue, int _priority, bool _clickable)
    {
        this.id = _id;
        this.name = _name;
        this.value = _value;
        this.customValue = _customValue;
        this.priority = _priority;
        this.clickable = _clickable;
    }
}

public static class GalvoDexAppDialog
{

    /// <summary>
    /// The one open dialog; null means none is shown and the next CreateDialog may proceed.
    /// </summary>
    [NonSerialized]
    public static DialogBox activateDialog;

    [NonSerialized]
    public static string ANDROID_STYLE_PREFAB_PATH = "Prefabs/Dialog/Dialog_Prefab_Android_Style";

    [NonSerialized]
    public static string ELNONO_STYLE_PREFAB_PATH = "Prefabs/Dialog/Dialog_Prefab_Elnono_Style";

    //Create a dialog by passing in a name, the type of dialog style to use, and the buttons you wish to create...
    public static void CreateDialog(string name, string titleId, string descriptionId, DialogStyle style, DialogBoxButton[] buttons, bool hide)
    {
        DialogBox box = new DialogBox(name, titleId, descriptionId, style, buttons, hide);
        CreateDialog(box);
    }

    public static void CreateDialog(string name, string titleId, string descriptionId, DialogStyle style, DialogBoxButton[] buttons, bool hide, string customPrefabPath)
    {
        DialogBox box = new DialogBox(name, titleId, descriptionId, style, buttons, hide, customPrefabPath);
        CreateDialog(box);
    }

    public static void CreateDialog(DialogBox _dialog)
    {
        // A request made while a dialog is open is dropped, not queued.
        if (activateDialog == null)
        {
            app.controller.detectSwipes = false;
            activateDialog = _dialog;
            GalvoDexAppAnimation animation = m3DStatic.CreateAnimationObject("dialogAnim");

            if (animation)
            {
                GameObject prefab = null;

                if (_dialog.style == DialogStyle.android)
                {
                    prefab = (GameObject)Resources.Load(ANDROID_STYLE_PREFAB_PATH, typeof(GameObject));
                }
                else if (_dialog.style == DialogStyle.elnono)
                {
                    prefab = (GameObject)Resources.Load(ELNONO_STYLE_PREFAB_PATH, typeof(GameObject));
                }
                else if (_dialog.style == DialogStyle.custom)
                {
                    prefab = (GameObject)Resources.Load(_dialog.customPrefabPath, typeof(GameObject));
                }

                // The prefab variable is reused to hold the new instance from here on.
                prefab = (GameObject)Object.Instantiate(prefab);

                activateDialog.entity = prefab.GetComponent<GalvoDexAppDialogEntity>();

                prefab.name = _dialog.name;
                // Passing false keeps the prefab's local layout instead of its world position
                // under the manager's transform.
                prefab.transform.SetParent(app.manager.gameObject.transform, false);

                var buttonTemplate = m3DStatic.FindObject(prefab, "Button");
                if (buttonTemplate)
                {
                    // Clones go under the template's parent so they line up beside it in the same
                    // layout.
                    var box = buttonTemplate.transform.parent;

                    for (int i = 0; i < _dialog.buttons.Length; i++)
                    {
                        var currentButton = (GameObject)Object.Instantiate(buttonTemplate);
                        currentButton.name = _dialog.buttons[i].name;
                        currentButton.transform.SetParent(box, false);

                        if (_dialog.hide)
                        {
                            prefab.AddComponent(typeof(GalvoDexAppHideDialog));
                        }

                        var text = m3DStatic.FindObject(currentButton, "Name").GetComponent<Text>();
                        // The button caption comes from the language table by the button id, not
                        // its name.
                        text.text = app.language.GetLanguageItem(_dialog.buttons[i].id, text);

                        // Each clone is activated explicitly, so the template itself can stay
                        // hidden in the prefab.
                        currentButton.SetActive(true);

                        // Links the clone to its data, so the button component can pass the right
                        // DialogBoxButton back when clicked.
                        currentButton.GetComponent<GalvoDexAppDialogEntityButton>().button = _dialog.buttons[i];

						//Toggle on the seperator if its active and not the last button in the array...
						if (currentButton.GetComponent<GalvoDexAppDialogEntityButton>().seperator && (i+1 <= (_dialog.buttons.Length - 1)))
						{
							// The check i+1 <= Length-1 holds for every index but the last: with
							// three buttons, only the first two get a visible separator.
							currentButton.GetComponent<GalvoDexAppDialogEntityButton>().seperator.SetActive(true);
						}
                    }
                }

				// Title and Description are optional in a prefab; each one is filled in only if it
				// is found.
				if (m3DStatic.FindObject(prefab, "Title")) {
					var titleElem = m3DStatic.FindObject( prefab, "Title" ).GetComponent<Text>();
					titleElem.text = app.language.GetLanguageItem( _dialog.titleId, titleElem );
				}

				if (m3DStatic.FindObject(prefab, "Description")) {
					var descriptionElem = m3DStatic.FindObject( prefab, "Description" ).GetComponent<Text>();
					descriptionElem.text = app.language.GetLanguageItem( _dialog.descriptionId, descriptionElem );
				}

                animation.Fade(prefab, 0.5f, 1.0f, true);
            }
        }
    }

    /// <summary>
    /// The message name is the dialog name plus "Callback", so a dialog named "quit" calls
    /// quitCallback with the button's value. No error occurs if nothing receives it. activateDialog
    /// must still be set here, since its name and entity are read before it is cleared.
    /// </summary>
    public static void ButtonCallback(DialogBoxButton button)
    {
        Debug.Log(activateDialog.name + "Callback");
        GameObject.Find("galvoDexFreeViewCanvas").SendMessage(activateDialog.name + "Callback", button.value, SendMessageOptions.DontRequireReceiver);

        GalvoDexAppAnimation animation = m3DStatic.CreateAnimationObject("dialogAnim");
        animation.FadeAndDestroy(activateDialog.entity.gameObject, 0.2f, 0.0f, true);
        activateDialog = null;
        app.controller.detectSwipes = true;
    }

    /// <summary>
    /// The dismiss message puts the dialog name after the prefix and passes no argument: "quit"
    /// becomes DialogDissmissCallbackquit.
    /// </summary>
    public static void DismissCallback()
    {
        GameObject.Find("galvoDexFreeViewCanvas").SendMessage("DialogDissmissCallback" + activateDialog.name, SendMessageOptions.DontRequireReceiver);
        GalvoDexAppAnimation animation = m3DStatic.CreateAnimationObject("dialogAnim");
        animation.FadeAndDestroy(activateDialog.entity.gameObject, 0.2f, 0.0f, true);
        // Clearing the active dialog lets the next CreateDialog build a new one.
        activateDialog = null;
        app.controller.detectSwipes = true;
    }

}
