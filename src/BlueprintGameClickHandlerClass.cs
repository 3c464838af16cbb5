/*
 * Serializable data holder for click handling: a delay, a distance, button and click states, and
 * the clicked object. The constructor sets defaults, and the hidden fields stay out of the
 * inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class BlueprintGameClickHandlerClass
{
    public BlueprintGameClickHandlerClass()
    {
        delay = 0.3f;
        distance = 10;
    }

    public bool onMouseBlink;
    [HideInInspector] public float clickTime;
    public float delay;

    public float distance;

    public bool buttonDown;
    [HideInInspector] public bool lastButtonDown;
    [HideInInspector] public Vector2 lastMousePosition;

    public bool clicked;
    public bool clickEnd;
    public GameObject clickedObject;
}
