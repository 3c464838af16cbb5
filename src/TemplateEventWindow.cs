/*
 * Drives one custom window from the template event system. Each start of the event can show or
 * hide the window, resize it, and send messages to its GameObject. SetName first links window and
 * windowObject to each other and builds the editor label. StartEventSpecific relies on that link:
 * it uses window to show, hide and resize, and windowObject for SendMessage and the kPlayer check.
 * OnWindowShow and OnWindowHide receive the shown or hidden window in params and can start this
 * event's linked events afterwards.
 */
using System;
using UnityEngine;
using LitJson;

/// <summary>
/// Visibility change for a window: value is the target state, and negate toggles the current state
/// instead.
/// </summary>
[Serializable]
public class TemplateEventWindowSettingsVisible
{
    /// <summary>
    /// Only when true is the window's visibility changed or printed in details; otherwise value and
    /// negate are ignored by StartEventSpecific and SetName.
    /// </summary>
    public bool setVariable;
    public bool value;
    /// <summary>
    /// Negate takes precedence over value when the event starts, but OnWindowShow and OnWindowHide
    /// still read value to decide whether linked events run.
    /// </summary>
    public bool negate;
}

/// <summary>
/// Target window size; a component at zero or below keeps the window's current width or height.
/// </summary>
[Serializable]
public class TemplateEventWindowSettingsSize
{
    /// <summary>
    /// Only when true does StartEventSpecific call SetSize and SetName print the size.
    /// </summary>
    public bool setVariable;
    /// <summary>
    /// Positive components are cast to int, so 300.7 becomes 300.
    /// </summary>
    public Vector2 value;
}

/// <summary>
/// One SendMessage call; all parameters are flattened in the fixed order bools, ints, floats,
/// strings, game objects.
/// </summary>
[Serializable]
public class TemplateEventWindowSettingsFunction
{
    /// <summary>
    /// Message name that StartEventSpecific sends to windowObject, with one object[] argument built
    /// from the arrays below.
    /// </summary>
    public string functionName;
    public bool[] booleanParameters;
    public int[] intParameters;
    public float[] floatParameters;
    public string[] stringParameters;
    public GameObject[] gameObjectParameters;

    /// <summary>
    /// Every array starts empty, not null, so the Length loops in SetName and StartEventSpecific
    /// can run at once. It also lets AddArrays append to gameObjectParameters, which the object
    /// switcher does when it builds activators.
    /// </summary>
    public TemplateEventWindowSettingsFunction()
    {
        this.booleanParameters = new bool[0];
        this.intParameters = new int[0];
        this.floatParameters = new float[0];
        this.stringParameters = new string[0];
        this.gameObjectParameters = new GameObject[0];
    }

}

/// <summary>
/// Event that acts on one kCustomWindow. It is configured by the visible, size and callFunction
/// settings and is also notified when windows are shown or hidden.
/// </summary>
[Serializable]
[ExecuteInEditMode]
public class TemplateEventWindow : TemplateEvent
{
    /// <summary>
    /// Component type name, looked up with GetComponent(string) on windowObject in SetName; if it
    /// does not resolve, window is left as set.
    /// </summary>
    public string windowType;

    /// <summary>
    /// Needed by StartEventSpecific for SendMessage and by HideWindow for its kPlayer lookup, even
    /// though show and size go through window.
    /// </summary>
    public GameObject windowObject;

    public kCustomWindow window;

    public TemplateEventWindowSettingsVisible visible;

    public TemplateEventWindowSettingsSize size;

    /// <summary>
    /// Starts as OnAny. Any other value means a hide only starts linked events when params[1] of
    /// OnWindowHide is true, and a show never starts them.
    /// </summary>
    public TemplateEventWindowLinkedEventStart linkedEventStart;

    /// <summary>
    /// Sent in array order on each start; it is empty by default, so no messages are sent.
    /// </summary>
    public TemplateEventWindowSettingsFunction[] callFunction;

    public TemplateEventWindow()
    {
        this.visible = new TemplateEventWindowSettingsVisible();
        this.size = new TemplateEventWindowSettingsSize();
        this.linkedEventStart = TemplateEventWindowLinkedEventStart.OnAny;
        this.callFunction = new TemplateEventWindowSettingsFunction[0];
    }

    public override void Awake()
    {
        base.Awake();
        this.color = Color.yellow;
    }

    /// <summary>
    /// Builds the object name and the details string. For example, a call "Open" with bool true and
    /// string a adds |call Function: Open [ true "a" ].
    /// </summary>
    public override void SetName()
    {
        this.gameObject.name = "[Window] ";
        // Resolves window and windowObject from each other: the component named by windowType on
        // windowObject wins, otherwise windowObject follows window.
        if (this.windowObject && this.windowObject.GetComponent(this.windowType))
        {
            this.window = (kCustomWindow)this.windowObject.GetComponent(this.windowType);
        }
        else if (this.window)
        {
            this.windowObject = this.window.gameObject;
        }

        // The label shows the runtime class name of the resolved window in brackets, not
        // windowType.
        if (this.window)
        {
            this.gameObject.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.gameObject.name, Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("(", this.window.GetType().Name), ")"));
        }
        // An empty id adds nothing, so the name can end with the window class or just "[Window] ".
        if (this.id != string.Empty)
        {
            this.gameObject.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.gameObject.name, Boo.Lang.Runtime.RuntimeServices.op_Addition(" ", this.id));
        }
        this.details = string.Empty;
        // Each detail section starts with "|", so sections run together, e.g. visibility followed
        // by size.
        if (this.visible.setVariable)
        {
            if (this.visible.negate)
            {
                this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, "|set Visible: <- !visible");
            }
            else
            {
                this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("|set Visible <- ", this.visible.value), " "));
            }
        }
        if (this.size.setVariable)
        {
            string widthText;
            // Zero or negative sizes print nothing, matching how StartEventSpecific keeps the
            // current dimension.
            if (this.size.value.x <= 0)
            {
                widthText = string.Empty;
            }
            else
            {
                widthText = Boo.Lang.Runtime.RuntimeServices.op_Addition("W: ", this.size.value.x);
            }
            string heightText;
            if (this.size.value.y <= 0)
            {
                heightText = string.Empty;
            }
            else
            {
                heightText = Boo.Lang.Runtime.RuntimeServices.op_Addition("H: ", this.size.value.y);
            }
            this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("|set Size: <- ", widthText), " "), heightText));
        }
        int functionIndex = 0;
        int parameterIndex = 0;
        if (this.callFunction.Length > 0)
        {
            functionIndex = 0;
            while (functionIndex < this.callFunction.Length)
            {
                // Parameters are listed in the same order they are packed for SendMessage, so the
                // label matches the real argument order.
                this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("|call Function: ", this.callFunction[functionIndex].functionName), " "));
                this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, "[ ");
                parameterIndex = 0;
                while (parameterIndex < this.callFunction[functionIndex].booleanParameters.Length)
                {
                    this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, (!this.callFunction[functionIndex].booleanParameters[parameterIndex]) ? "false " : "true ");
                    parameterIndex = parameterIndex + 1;
                }
                parameterIndex = 0;
                while (parameterIndex < this.callFunction[functionIndex].intParameters.Length)
                {
                    this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, Boo.Lang.Runtime.RuntimeServices.op_Addition(this.callFunction[functionIndex].intParameters[parameterIndex], " "));
                    parameterIndex = parameterIndex + 1;
                }
                parameterIndex = 0;
                while (parameterIndex < this.callFunction[functionIndex].floatParameters.Length)
                {
                    this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, Boo.Lang.Runtime.RuntimeServices.op_Addition(this.callFunction[functionIndex].floatParameters[parameterIndex], " "));
                    parameterIndex = parameterIndex + 1;
                }
                parameterIndex = 0;
                while (parameterIndex < this.callFunction[functionIndex].stringParameters.Length)
                {
                    this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("\"", this.callFunction[functionIndex].stringParameters[parameterIndex]), "\" "));
                    parameterIndex = parameterIndex + 1;
                }
                parameterIndex = 0;
                while (parameterIndex < this.callFunction[functionIndex].gameObjectParameters.Length)
                {
                    this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, Boo.Lang.Runtime.RuntimeServices.op_Addition(this.callFunction[functionIndex].gameObjectParameters[parameterIndex].name, " "));
                    parameterIndex = parameterIndex + 1;
                }
                this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, "]");
                functionIndex = functionIndex + 1;
            }
        }
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Expects window and windowObject to be set; StartEventSpecific only calls this once window is
    /// resolved.
    /// </summary>
    public override void HideWindow()
    {
        // A window that is fading, or whose kPlayer is not opaque, is also hidden immediately
        // after Hide, so it does not stay partly visible.
        GUIFadingState fadingState = this.window.GetFadingState();
        kPlayer player = (kPlayer)this.windowObject.GetComponent(typeof(kPlayer));
        // The bool cast checks that a kPlayer exists; without one, only the fading state decides
        // whether HideImmediate follows Hide.
        if (fadingState != GUIFadingState.None || (bool)player && !player.IsOpaque())
        {
            this.window.Hide();
            this.window.HideImmediate();
        }
        else
        {
            this.window.Hide();
        }
    }

    /// <summary>
    /// Steps run in a fixed order: visibility first, then size, then each function call, all
    /// between RegisterEventStart and RegisterEventEnd.
    /// </summary>
    public override void StartEventSpecific(object[] param)
    {
        this.RegisterEventStart();
        // Without a resolved window nothing happens, but start and end are still registered.
        if (this.window)
        {
            if (this.visible.setVariable)
            {
                if (this.visible.negate)
                {
                    // With negate, the window's enabled flag is taken as its current visibility.
                    if (this.window.enabled)
                    {
                        this.HideWindow();
                    }
                    else
                    {
                        this.window.Show();
                    }
                }
                else if (!this.visible.value)
                {
                    this.HideWindow();
                }
                else
                {
                    this.window.Show();
                }
            }
            // Size is applied after Show or Hide, so a window shown here is resized in the same
            // start.
            if (this.size.setVariable)
            {
                int width;
                // For example value (0, 300) on a 640x480 window gives SetSize(640, 300).
                if (this.size.value.x <= 0)
                {
                    // The current width and height are read from the window at this moment, so a
                    // zero component keeps whatever size it has now.
                    width = this.window.width;
                }
                else
                {
                    width = (int)this.size.value.x;
                }
                int height;
                if (this.size.value.y <= 0)
                {
                    height = this.window.height;
                }
                else
                {
                    height = (int)this.size.value.y;
                }
                this.window.SetSize(width, height);
            }
            int functionIndex = 0;
            int parameterIndex = 0;
            functionIndex = 0;
            // Every configured function is sent even when visibility or size are not set.
            while (functionIndex < this.callFunction.Length)
            {
                // Each call builds its argument list again from an empty array, so parameters do
                // not carry over between calls.
                object[] args = new object[0];
                parameterIndex = 0;
                while (parameterIndex < this.callFunction[functionIndex].booleanParameters.Length)
                {
                    // Each value is wrapped in a one-element array so AddArrays can append it to
                    // args. For example, bools {true}, ints {2} and strings {"x"} give args {true,
                    // 2, "x"}.
                    bool[] booleanArg = new bool[1];
                    booleanArg[0] = this.callFunction[functionIndex].booleanParameters[parameterIndex];
                    args = (object[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(object), args, booleanArg);
                    parameterIndex = parameterIndex + 1;
                }
                parameterIndex = 0;
                while (parameterIndex < this.callFunction[functionIndex].intParameters.Length)
                {
                    int[] intArg = new int[1];
                    intArg[0] = this.callFunction[functionIndex].intParameters[parameterIndex];
                    args = (object[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(object), args, intArg);
                    parameterIndex = parameterIndex + 1;
                }
                parameterIndex = 0;
                while (parameterIndex < this.callFunction[functionIndex].floatParameters.Length)
                {
                    float[] floatArg = new float[1];
                    floatArg[0] = this.callFunction[functionIndex].floatParameters[parameterIndex];
                    args = (object[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(object), args, floatArg);
                    parameterIndex = parameterIndex + 1;
                }
                parameterIndex = 0;
                while (parameterIndex < this.callFunction[functionIndex].stringParameters.Length)
                {
                    string[] stringArg = new string[1];
                    stringArg[0] = this.callFunction[functionIndex].stringParameters[parameterIndex];
                    args = (object[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(object), args, stringArg);
                    parameterIndex = parameterIndex + 1;
                }
                parameterIndex = 0;
                while (parameterIndex < this.callFunction[functionIndex].gameObjectParameters.Length)
                {
                    GameObject[] gameObjectArg = new GameObject[1];
                    gameObjectArg[0] = this.callFunction[functionIndex].gameObjectParameters[parameterIndex];
                    args = (object[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(object), args, gameObjectArg);
                    parameterIndex = parameterIndex + 1;
                }
                // The whole argument list goes as one object[]; the receiver must accept a single
                // array parameter, and a missing receiver is ignored.
                this.windowObject.SendMessage(this.callFunction[functionIndex].functionName, (object)args, SendMessageOptions.DontRequireReceiver);
                functionIndex = functionIndex + 1;
            }
        }
        this.RegisterEventEnd();
    }

    /// <summary>
    /// Starts linked events when the window this event shows is reported as shown.
    /// </summary>
    public override void OnWindowShow(object[] @params)
    {
        int eventIndex = 0;
        // params[0] must be the window; any other shown window is ignored.
        object obj = @params[0];
        if (!(obj is kCustomWindow))
        {
            // Coerce is used only when params[0] is not already a kCustomWindow; the result is
            // compared to window by reference.
            obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(kCustomWindow));
        }
        kCustomWindow shownWindow = (kCustomWindow)obj;
        // Linked events start on show only when this event is set to show the window and
        // linkedEventStart is OnAny.
        if (shownWindow == this.window && this.visible.setVariable && this.visible.value && this.startLinkedEvents && this.linkedEventStart == TemplateEventWindowLinkedEventStart.OnAny)
        {
            eventIndex = 0;
            while (eventIndex < this.linkedEvents.Length)
            {
                // Linked events are started in array order with a null argument.
                this.linkedEvents[eventIndex].StartEvent(null);
                eventIndex = eventIndex + 1;
            }
        }
    }

    /// <summary>
    /// Starts linked events when the window this event hides is reported as hidden, subject to
    /// linkedEventStart and the flag in params[1].
    /// </summary>
    public override void OnWindowHide(object[] @params)
    {
        int eventIndex = 0;
        object obj = @params[0];
        if (!(obj is kCustomWindow))
        {
            obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(kCustomWindow));
        }
        kCustomWindow hiddenWindow = (kCustomWindow)obj;
        // params[1] is a flag passed with the hide; when linkedEventStart is not OnAny, linked
        // events start only if it is true.
        bool closedWithButton = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(@params[1]);
        // For example, with linkedEventStart not OnAny and params[1] false, nothing starts. With
        // OnAny, the flag is not consulted.
        if (this.linkedEventStart == TemplateEventWindowLinkedEventStart.OnAny || closedWithButton)
        {
            // It also requires visible.value to be false, so an event set to show the window never
            // starts linked events on hide.
            if (hiddenWindow == this.window && this.visible.setVariable && !this.visible.value && this.startLinkedEvents)
            {
                eventIndex = 0;
                while (eventIndex < this.linkedEvents.Length)
                {
                    this.linkedEvents[eventIndex].StartEvent(null);
                    eventIndex = eventIndex + 1;
                }
            }
        }
    }

    public override void Main()
    {
    }
}
