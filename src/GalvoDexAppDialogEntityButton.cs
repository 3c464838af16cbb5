/*
 * When clicked, forwards its DialogBoxButton through the currently active dialog's entity.
 */
using UnityEngine;

public class GalvoDexAppDialogEntityButton : MonoBehaviour
{
    public GameObject seperator;
    public DialogBoxButton button;
    
    public virtual void OnButtonClicked()
    {
        GalvoDexAppDialog.activateDialog.entity.ButtonCallback(this.button);
    }
}
