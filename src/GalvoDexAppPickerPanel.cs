/*
 * Controls a picker panel. When shown, it stops any leftover vertical scrolling. A tap on the
 * fader is sent to the picker as a Dismiss pick. Turning the panel off either fades and destroys
 * the picker or just hides this panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GalvoDexAppPickerPanel : MonoBehaviour
{
    public float destroySpeed = 0.3f;
    public bool isDestroy = true;

    public virtual void OnEnable()
    {
        var picker = m3DStatic.FindObject(this.gameObject, "Picker Scroll");
		if(picker)
		{
            // ScrollRect.velocity is a struct property, so it is copied, changed and assigned
            // back.
            var v2 = picker.GetComponent<ScrollRect>().velocity;
            v2.y = 0;
            picker.GetComponent<ScrollRect>().velocity = v2;
        }
    }

    public virtual void SetupTurnOffPanel(GameObject picker)
    {
        this.TurnOffPanel(picker);
    }

    public virtual void FaderTurnOff()
    {
        GalvoDexAppPicker.HandlePick("Dismiss");
    }

    void TurnOffPanel(GameObject picker)
    {
        GalvoDexAppAnimation anim = null;
        // Finds the GalvoDexAppAnimation whose GameObject is named after the picker's instance ID.
        // One must exist when isDestroy is set, and the last match wins.
        for (int i = 0; i < FindObjectsOfType(typeof(GalvoDexAppAnimation)).Length; i++)
        {
            if (((GalvoDexAppAnimation[])FindObjectsOfType(typeof(GalvoDexAppAnimation)))[i].gameObject.name == picker.GetInstanceID().ToString())
                anim = ((GalvoDexAppAnimation[])FindObjectsOfType(typeof(GalvoDexAppAnimation)))[i];
        }
        
        if (this.isDestroy)
            anim.FadeAndDestroy(picker, this.destroySpeed, 0F);
        else
        {
            // The non-destroy path hides this panel rather than the picker and needs a CanvasGroup
            // on it.
            this.gameObject.SetActive(false);
            this.gameObject.GetComponent<CanvasGroup>().alpha = 0F;
        }
      
    }

}
