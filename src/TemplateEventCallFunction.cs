/*
 * Sends configured messages to a target game object when the event runs. Each
 * TemplateEventWindowSettingsFunction names a method and holds typed parameter lists.
 * StartEventSpecific packs those lists into one object array and sends it with SendMessage, one
 * message per entry in array order, between the start and end registration. SetName builds the
 * object's name from the id, plus a details text that lists every call with its parameters in the
 * order the receiver gets them.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[ExecuteInEditMode()]
[Serializable()]
public class TemplateEventCallFunction : TemplateEvent
{

    /// <summary>
    /// Receiver of every message; all entries target this same object.
    /// </summary>
    public GameObject target;
    public TemplateEventWindowSettingsFunction[] callFunction = new TemplateEventWindowSettingsFunction[] { };

    public override void Awake()
    {
        base.Awake();
        this.color = new Color(float.PositiveInfinity, (float)1, (float)0.11764706, (float)0.5);
    }

    /// <summary>
    /// For example, id "Door" and one call "Open" with bool true and int 3 give the name
    /// "[CallFunction]  Door", with two spaces, and the details "|call Function: Open [ true 3 ]".
    /// Further calls are chained on with only their leading bar between them.
    /// </summary>
    public override void SetName()
    {
        int i = default(int);
        int k = default(int);
        this.gameObject.name = "[CallFunction] ";
        this.gameObject.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.gameObject.name, Boo.Lang.Runtime.RuntimeServices.op_Addition(" ", this.id));
        this.details = "";
        if (this.callFunction.Length > 0)
        {
            for (i = 0; i < this.callFunction.Length; i++)
            {
                // Details list each call as its name followed by its parameters in send order:
                // bools, ints, floats, strings, then objects.
                this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("|call Function: ", this.callFunction[i].functionName), " "));
                this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, "[ ");
                for (k = 0; k < this.callFunction[i].booleanParameters.Length; k++)
                {
                    // Bools are written as the words true or false.
                    this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, !this.callFunction[i].booleanParameters[k] ? "false " : "true ");
                }
                for (k = 0; k < this.callFunction[i].intParameters.Length; k++)
                {
                    this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, Boo.Lang.Runtime.RuntimeServices.op_Addition(this.callFunction[i].intParameters[k], " "));
                }
                for (k = 0; k < this.callFunction[i].floatParameters.Length; k++)
                {
                    this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, Boo.Lang.Runtime.RuntimeServices.op_Addition(this.callFunction[i].floatParameters[k], " "));
                }
                for (k = 0; k < this.callFunction[i].stringParameters.Length; k++)
                {
                    // Strings appear in double quotes, so a value with spaces still reads as one
                    // item.
                    this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("\"", this.callFunction[i].stringParameters[k]), "\" "));
                }
                for (k = 0; k < this.callFunction[i].gameObjectParameters.Length; k++)
                {
                    // Game objects appear by name only.
                    this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, Boo.Lang.Runtime.RuntimeServices.op_Addition(this.callFunction[i].gameObjectParameters[k].name, " "));
                }
                this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, "]");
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

    public override void StartEvent()
    {
        base.StartEvent();
    }

    public override void StartEvent(object[] _params)
    {
        base.StartEvent(_params);
    }

    /// <summary>
    /// Registration always brackets the calls, even when no target is set or the call list is
    /// empty.
    /// </summary>
    public override void StartEventSpecific(object[] param)
    {
        int i = default(int);
        int k = default(int);
        this.RegisterEventStart();
        // The bool cast uses Unity's object test, so a destroyed target counts as missing, just
        // like null.
        if ((bool)this.target)
        {
            for (i = 0; i < this.callFunction.Length; i++)
            {
                // The receiver gets one object[] argument, not separate parameters. Its order is
                // bools, ints, floats, strings, game objects; for example, one bool and two ints
                // give {bool, int, int}.
                object[] all = { };
                // Each value goes into a one-element typed array, which AddArrays joins onto all
                // to make a new object array. Every value thus lands boxed as its own element, and
                // all is rebuilt once per value.
                Array param2 = null;
                for (k = 0; k < this.callFunction[i].booleanParameters.Length; k++)
                {
                    bool[] boolParam = new bool[1];
                    boolParam[0] = this.callFunction[i].booleanParameters[k];
                    param2 = boolParam;
                    all = (object[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(object), new Array[] { all, param2 });
                }
                for (k = 0; k < this.callFunction[i].intParameters.Length; k++)
                {
                    int[] intParam = new int[1];
                    intParam[0] = this.callFunction[i].intParameters[k];
                    param2 = intParam;
                    all = (object[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(object), new Array[] { all, param2 });
                }
                for (k = 0; k < this.callFunction[i].floatParameters.Length; k++)
                {
                    float[] floatParam = new float[1];
                    floatParam[0] = this.callFunction[i].floatParameters[k];
                    param2 = floatParam;
                    all = (object[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(object), new Array[] { all, param2 });
                }
                for (k = 0; k < this.callFunction[i].stringParameters.Length; k++)
                {
                    string[] stringParam = new string[1];
                    stringParam[0] = this.callFunction[i].stringParameters[k];
                    param2 = stringParam;
                    all = (object[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(object), new Array[] { all, param2 });
                }
                for (k = 0; k < this.callFunction[i].gameObjectParameters.Length; k++)
                {
                    GameObject[] gameObjectParam = new GameObject[1];
                    gameObjectParam[0] = this.callFunction[i].gameObjectParameters[k];
                    param2 = gameObjectParam;
                    all = (object[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(object), new Array[] { all, param2 });
                }
                // A missing receiver method is ignored rather than raising an error; a null target
                // sends nothing.
                this.target.SendMessage(this.callFunction[i].functionName, all, SendMessageOptions.DontRequireReceiver);
            }
        }
        this.RegisterEventEnd();
    }

    public override void Main()
    {
    }
}
