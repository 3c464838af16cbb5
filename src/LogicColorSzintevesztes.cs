using UnityEngine;

[System.Serializable]
public class LogicColorSzintevesztes : LogicColor {

    //Light gradient objects, which should change their material emission color
    public GameObject[] lightGradientObjects;

    //Debug for the default color
    public Color debugColor1;

    //Debug for the modified color
    public Color debugColor2;

    //Id for the missing red color
    protected bool missingRed;

    //Id for the missing green color
    protected bool missingGreen;

    //Id for the missing blue color
    protected bool missingBlue;

    //Init this class
    public LogicColorSzintevesztes()
        : base()
    {
        lightGradientObjects = new GameObject[] { };
    }

    //Setup color vision changes
    public override void Awake()
    {
        base.Awake();
    }

    //Handles the button click action
    //_params - First element is color, which created the event
    public override void ButtonColorClick(object[] _params)
    {
        string buttonName = (string)_params[0];
        int i;
        bool found = false;
        for (i = 0; i < colorData.Length; ++i)
        {
            if (colorData[i].name == buttonName)
            {
                colorData[i].active = true;
                found = true;
                break;
            }
        }
        if (!found)
        {
            // Unlike the base class, the second name is only checked when the first did not match.
            if (buttonName == "magas")
            {
                found = true;
                cornerButton.state = true;
            }
            else if (buttonName == "alacsony")
            {
                found = true;
                cornerButton.state = false;
            }
        }
        if (!found)
        {
            for (i = 0; i < colorData.Length; ++i)
                colorData[i].active = false;
        }
    }

    //Set the missing colors
    //_params - The missing colors
    public override void SetMissingColor(object[] _params)
    {
        string missingColor = (string)_params[0];
        // All flags are cleared first so only one channel can be missing; an unknown name means
        // none missing.
        missingRed = false;
        missingGreen = false;
        missingBlue = false;
        switch (missingColor)
        {
            case "piros_t":
                missingRed = true;
                break;
            case "zold_t":
                missingGreen = true;
                break;
            case "kek_t":
                missingBlue = true;
                break;
        }
    }

    //Apply the seen color
    public override Color GetSeenColor()
    {
        int i;
        if (currentIndex > -1)
        {
            Color newColor = colorData[currentIndex].color;
            if (cornerButton)
            {
                float activeRatio = (!cornerButton.state) ? highSaturation : 1.0f;
                float deactiveRatio = (!cornerButton.state) ? lowSaturation : 0.0f;
                newColor.r = (newColor.r <= 0) ? deactiveRatio : activeRatio;
                newColor.g = (newColor.g <= 0) ? deactiveRatio : activeRatio;
                newColor.b = (newColor.b <= 0) ? deactiveRatio : activeRatio;
            }
            //Apply to gradient light
            for (i = 0; i < lightGradientObjects.Length; ++i)
                if (newColor == Color.black)
                    lightGradientObjects[i].GetComponent<Renderer>().material.SetColor("_Emission", new Color(newColor.r, newColor.g, newColor.b, 0));
                else
                    lightGradientObjects[i].GetComponent<Renderer>().material.SetColor("_Emission", newColor);
            debugColor1 = newColor;

            // Subtracting 1 and clamping drops a missing channel to 0; (1, 0.3, 0.3) without red
            // becomes (0, 0.3, 0.3).
            if (missingRed || missingGreen || missingBlue)
                newColor = new Color(
                    Mathf.Clamp01(newColor.r - (!missingRed ? 0f : 1f)),
                    Mathf.Clamp01(newColor.g - (!missingGreen ? 0f : 1f)),
                    Mathf.Clamp01(newColor.b - (!missingBlue ? 0f : 1f)),
                    newColor.a
                );
            debugColor2 = newColor;

            return newColor;
        }
        return Color.black;
    }
}
