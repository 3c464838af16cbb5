/*
 * Holds five serializable on/off flags, and the constructor sets each one to true so every option
 * starts enabled.
 */
using System;

[Serializable]
public class AutomatedStruct
{
    public bool changeInfo;
    public bool changeTitle;
    public bool changeControlButtonState;
    public bool changeControlIconState;

    public bool startButton;

    public AutomatedStruct()
    {
        changeInfo = true;
        changeTitle = true;
        changeControlButtonState = true;
        changeControlIconState = true;
        startButton = true;
    }
}
