/*
 * Relays the Dismiss message and button clicks to the static GalvoDexAppDialog; other messages are
 * ignored.
 */
using UnityEngine;

public class GalvoDexAppDialogEntity : MonoBehaviour
{
    public virtual void MessageReceiver(string msg)
    {
        if(msg == "Dismiss")
            GalvoDexAppDialog.DismissCallback();
    }

    public virtual void ButtonCallback(DialogBoxButton button)
    {
        GalvoDexAppDialog.ButtonCallback(button);
    }
}
