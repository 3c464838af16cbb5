/*
 * Dismisses the dialog on the first frame the internet check reports mobile or wifi; Start finds
 * the controller by type.
 */
using UnityEngine;
using UnityEngine.UI;
using Debug = RenderSharp.Debug;

[System.Serializable]
public class GalvoDexAppHideDialog : MonoBehaviour
{
    public GalvoDexAppController appController;

    // Use this for initialization
    public virtual void Start ()
	{
	    appController = (GalvoDexAppController) FindObjectOfType(typeof (GalvoDexAppController));
	}
	
    // Update is called once per frame
    public bool flick = false;
    public virtual void Update () {
	    if (( app.server.internet.IsMobileAndPlay() || app.server.internet.IsWifi())
	        && !flick)
	    {
	        // Latch so the dismissal runs only once per component.
	        flick = true;
            Debug.Log("Hide Data");
            GalvoDexAppDialog.DismissCallback();
	    }
	}
}
