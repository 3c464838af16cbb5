/*
 * Animates an on/off switch bound to the option named by optionToChange in app.options. OnEnable
 * brings value, knob side and colours in line with the stored option. ToggleAnimation flips value,
 * starts a knob slide and writes 1 or 0 to the option. FixedUpdate slides the knob to the mirror
 * of its start position over timeTaken seconds, then colours the switch by the side it ended on.
 * Clicks made during a slide are counted and replayed one per finished slide.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using RenderSharp;

[Serializable]
public class GalvoDexAppToggle : MonoBehaviour
{

    public GalvoDexAppController appController;

    public string optionToChange;

    public GameObject knob;
    public GameObject knobColor;
    public GameObject @base;
    public GameObject baseColor;
    public Color32 knobOnColor;
    public Color32 knobOffColor;
    public Color32 baseOnColor;
    public Color32 baseOffColor;

    private bool isLerping;
    private float startTime;
    public float timeTaken;
    private float startPosition;
    private float endPosition;
    private int clicked;
    public bool value;
    public bool initialState;

    /// <summary>
    /// Defaults to 0.1 seconds; a value serialized on the component replaces it.
    /// </summary>
    public GalvoDexAppToggle()
    {
        this.timeTaken = 0.1f;
    }

    public void Awake()
    {
    }

    public void OnEnable()
    {
        bool enabled = true;
        // Finds the options component in the scene if none is assigned yet.
        if (!app.options)
        {
            app.options = FindObjectOfType<GalvoDexAppOptions>();
        }
        //Set toggle switch to current value of option...
        if (app.options.GetOptionValue(optionToChange) == enabled)
        {
            if (value == enabled)
            {
                // Nothing changes when value already matches the stored option.
                return;
            }
            // Slides only when the knob sits on the wrong side for the stored state; the colours
            // are set either way.
            if (knob.GetComponent<RectTransform>().localPosition.x < 0)
            {
                ToggleLerp();
            }
            SetToggleStatus("ON");
        }
        else if (!app.options.GetOptionValue(optionToChange))
        {
            if (!value)
            {
                return;
            }
            if (knob.GetComponent<RectTransform>().localPosition.x > 0)
            {
                ToggleLerp();
            }
            SetToggleStatus("OFF");
        }
    }

    public void Update()
    {
    }

    public void FixedUpdate()
    {

        if (isLerping)
        {
            var timeCovered = (Time.time - startTime);
            // With timeTaken 0.1 and 0.05 seconds elapsed, lerpValue is 0.5, so a slide from -20
            // to 20 puts the knob at 0. Mathf.Lerp clamps past 1, so the last step lands exactly
            // on the end.
            var lerpValue = (timeCovered / timeTaken);
            float x;
            knob.GetComponent<RectTransform>().localPosition = new Vector3(x = Mathf.Lerp(startPosition, endPosition, lerpValue), knob.GetComponent<RectTransform>().localPosition.y, knob.GetComponent<RectTransform>().localPosition.z);

            if (lerpValue >= 1)
            {
                isLerping = false;
                SetStatus();
                // A queued click starts another slide and write: two quick clicks slide across and
                // then back, leaving the option as it was.
                if (clicked > 0)
                {
                    clicked--;
                    ToggleAnimation();
                }
            }
        }
    }

    public void ToggleAnimation()
    {
        bool enabled = true;
        if (!isLerping)
        {
            ToggleLerp();
            if (value == enabled)
            {
                app.options.SetOption(optionToChange, 1);
            }
            else
            {
                app.options.SetOption(optionToChange, 0);
            }
        }
        else
        {
            clicked++;
        }
    }

    public void ToggleLerp()
    {
        // value flips when the slide starts, not when it ends, so the option is written at once.
        value = !value;

        isLerping = true;
        startTime = Time.time;
        startPosition = knob.GetComponent<RectTransform>().localPosition.x;
        // The end is the mirror of the start across zero, so the knob must rest off centre; at x
        // equal to 0 it would not move.
        endPosition = knob.GetComponent<RectTransform>().localPosition.x * -1;
    }

    public void SetStatus()
    {
        // A knob resting exactly at 0 leaves the colours unchanged.
        if (knob.GetComponent<RectTransform>().localPosition.x > 0)
        {
            SetToggleStatus("ON");
        }
        else if (knob.GetComponent<RectTransform>().localPosition.x < 0)
        {
            SetToggleStatus("OFF");
        }
    }

    public void SetToggleStatus(string status)
    {
        // Only the exact strings "ON" and "OFF" have any effect.
        if (status == "ON")
        {
            Image baseImage = baseColor.GetComponent<Image>();
            baseImage.color = baseOnColor;
            Image knobImage = knobColor.GetComponent<Image>();
            knobImage.color = knobOnColor;
        }
        else if (status == "OFF")
        {
            Image baseImage = baseColor.GetComponent<Image>();
            baseImage.color = baseOffColor;
            Image knobImage = knobColor.GetComponent<Image>();
            knobImage.color = knobOffColor;
        }
    }

}
