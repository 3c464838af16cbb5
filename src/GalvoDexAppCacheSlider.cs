/*
 * Drives a UI Slider that picks the bundle cache size in megabytes and mirrors it into a
 * localized, colour-coded label and into app.options.tempCacheSize. Awake loads the current size
 * from RenderPlayer before calling Set, and Set is the single place that refreshes the label and
 * stored value. While the slider is enabled, swipe detection on app.controller is off, and
 * OnDisable turns it back on. In right-to-left layouts OnEnable swaps the title and value label
 * once.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using NativeEdit;
using RenderSharp;
using Object = UnityEngine.Object;

[Serializable]
public class GalvoDexAppCacheSlider : MonoBehaviour
{

    public GameObject title;
    public Text textField;

    public GalvoDexAppController appController;

    private bool rtlSwapped;

    public void Awake()
    {
        if (app.controller)
            app.controller.detectSwipes = false;

        GetComponent<Slider>().value = RenderPlayer.renderPlayer.bundleCacheSizeInMB;
        Set();
    }

    public void OnEnable()
    {
        if (app.controller)
            app.controller.detectSwipes = false;

        // OnEnable runs on every activation, so rtlSwapped limits the swap to the first one;
        // without it the labels would swap back each time the slider is shown again.
        if (app.language.isRTLLayoutActive && !rtlSwapped)
        {
            rtlSwapped = true;
            var temp = title.transform.position;
            title.transform.position = textField.gameObject.transform.position;
            title.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
            textField.gameObject.transform.position = temp;
            textField.alignment = TextAnchor.MiddleRight;
        }
    }

    public void Set()
    {
        if (app.controller)
        {
            var slider = GetComponent<Slider>();
            if (slider && textField)
            {
                // The label changes only when the language entry exists, with its %VALUE% token
                // replaced by the slider value.
                if (app.language.GetLanguageItem("options_cache_megabyte") != null)
                    textField.text = app.language.GetLanguageItem("options_cache_megabyte").Replace("%VALUE%", slider.value.ToString());

                // The thresholds use integer division of the maximum: with a maximum of 1000,
                // values below 200 are red, values from 200 up to below 500 are orange, and 500 or
                // more are green.
                int maxCacheSize = (int)slider.maxValue;
                if (slider.value < maxCacheSize / 5)
                {
                    textField.color = new Color32(223, 20, 20, 255);
                }
                else if (slider.value < maxCacheSize / 2)
                {
                    textField.color = new Color32(223, 122, 20, 255);
                }
                else
                {
                    textField.color = new Color32(20, 223, 20, 255);
                }


                // Only the truncated whole-megabyte value is stored, and only into the temporary
                // option field.
                app.options.tempCacheSize = (int)slider.value;
            }
        }
    }

    public void OnDisable()
    {
        if (app.controller)
            app.controller.detectSwipes = true;
    }
}
