/*
 * Language list entry: tapping it shows a ChangeLanguage loading state, switches the app language
 * to id and highlights this entry.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class GalvoDexAppLanguagePickerItem : MonoBehaviour
{
    public Image flagImage;
    public Text text;
    public string id = String.Empty;
    private Image thisPanel;

    public  virtual void Awake()
    {
        thisPanel = this.gameObject.GetComponent<Image>();
    }

    public virtual void ChangeToId()
    {
        app.manager.SetLoading("ChangeLanguage");
        // If app.language is not set yet, the first GalvoDexAppLang found in the scene is used
        // instead.
        if(app.language)
            app.language.ChangeLanguage(id);
        else
            ((GalvoDexAppLang) FindObjectOfType(typeof(GalvoDexAppLang))).ChangeLanguage(id);
        this.ActivateUI();
    }

    public virtual void ActivateUI()
    {
        // Fetched again so highlighting works even before Awake has run.
        thisPanel = this.gameObject.GetComponent<Image>();
        thisPanel.color = new Color32(0, 91, 158, 26);
    }

    public virtual void DeactivateUI()
    {
        // Needs thisPanel from Awake or from an earlier ActivateUI.
        thisPanel.color = new Color32(0, 0, 0, 0);
        
    }
}
