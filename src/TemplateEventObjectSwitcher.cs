using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// One switchable group: the activator that selects it, an optional hub started on selection, and
/// the objects shown for it.
/// </summary>
[Serializable]
public class SwitchObject
{
    public TemplateEvent activator;
    public TemplateEvent startEventHub;
    public GameObject[] gameObjects;

    public SwitchObject(TemplateEvent activator, TemplateEvent startEventHub, GameObject[] gameObjects)
    {
        this.activator = activator;
        this.startEventHub = startEventHub;
        this.gameObjects = gameObjects;
    }
}

[Serializable]
[ExecuteInEditMode]
public class TemplateEventObjectSwitcher : TemplateEvent
{
    public SwitchObject[] switchObjects;

    public bool AddObjects;

    public GameObject[] initFromGameObjects;

    public string[] initFromStrings;

    public TemplateEventObjectSwitcher()
    {
        this.switchObjects = new SwitchObject[0];
        this.initFromGameObjects = new GameObject[0];
        this.initFromStrings = new string[0];
    }

    /// <summary>
    /// A null argument matches no activator, so every group is hidden.
    /// </summary>
    public override void TurnOffAllItem(object[] @params)
    {
        this.SwitchObjectEvent(null);
    }

    public override void Awake()
    {
        base.Awake();
        this.color = new Color(0.63529414f, 0.87058824f, 0f, 0.5f);
    }

    public override void SetName()
    {
        this.gameObject.name = "[ObjectSwitcher] ";
        this.gameObject.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.gameObject.name, Boo.Lang.Runtime.RuntimeServices.op_Addition(" ", this.id));
        this.details = string.Empty;
    }

    public override void Update()
    {
        base.Update();
        // An inspector checkbox used as a one-shot button: it runs InitObjects once and clears
        // itself, also in edit mode.
        if (this.AddObjects)
        {
            this.InitObjects();
            this.AddObjects = false;
        }
    }

    public override void InitObjects()
    {
        int num = 0;
        IEnumerator enumerator;
        GameObject gameObject;
        TemplateEventCallFunction templateEventCallFunction;
        GameObject gameObject2;
        TemplateEventHub templateEventHub;
        // Names are used only when no objects are given; each name creates a new empty GameObject
        // in the scene.
        if ((int)this.initFromStrings.Length > 0 && (int)this.initFromGameObjects.Length == 0)
        {
            this.initFromGameObjects = new GameObject[(int)this.initFromStrings.Length];
            num = 0;
            while (num < (int)this.initFromStrings.Length)
            {
                this.initFromGameObjects[num] = new GameObject(this.initFromStrings[num]);
                num = num + 1;
            }
        }
        if ((int)this.initFromGameObjects.Length > 0)
        {
            num = 0;
            enumerator = this.initFromGameObjects.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    gameObject = (GameObject)enumerator.Current;
                    gameObject2 = new GameObject();
                    gameObject2.AddComponent<TemplateEventCallFunction>();
                    gameObject2.transform.parent = this.transform;
                    // Activators go in a column at x -3 and hubs at x 3, 2 units apart along z,
                    // one row per entry.
                    gameObject2.transform.localPosition = new Vector3(-3, 0f, (float)(num * -2));
                    templateEventCallFunction = gameObject2.GetComponent(typeof(TemplateEventCallFunction)) as TemplateEventCallFunction;
                    templateEventCallFunction.id = Boo.Lang.Runtime.RuntimeServices.op_Addition("Activator: ", gameObject.name);
                    // The activator links to this switcher and calls SwitchObjectEvent on it,
                    // passing its own object so the matching group can be found.
                    templateEventCallFunction.AddLinkedEvent(this);
                    templateEventCallFunction.target = this.gameObject;
                    templateEventCallFunction.callFunction = (TemplateEventWindowSettingsFunction[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(TemplateEventWindowSettingsFunction), (Array)templateEventCallFunction.callFunction, (Array)(new TemplateEventWindowSettingsFunction[] { new TemplateEventWindowSettingsFunction() }));
                    templateEventCallFunction.callFunction[0].functionName = "SwitchObjectEvent";
                    templateEventCallFunction.callFunction[0].gameObjectParameters = (GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), (Array)templateEventCallFunction.callFunction[0].gameObjectParameters, (Array)(new GameObject[] { gameObject2 }));
                    gameObject2 = new GameObject();
                    gameObject2.AddComponent<TemplateEventHub>();
                    gameObject2.transform.parent = this.transform;
                    gameObject2.transform.localPosition = new Vector3(3, 0f, (float)(num * -2));
                    templateEventHub = gameObject2.GetComponent(typeof(TemplateEventHub)) as TemplateEventHub;
                    templateEventHub.id = Boo.Lang.Runtime.RuntimeServices.op_Addition("StartEvent: ", gameObject.name);
                    templateEventHub.AddLinkedEvent(this);
                    // Groups are appended, so running again adds new activators and hubs beside
                    // the existing ones.
                    this.switchObjects = (SwitchObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(SwitchObject), (Array)this.switchObjects, (Array)(new SwitchObject[]
					{
						new SwitchObject(templateEventCallFunction, templateEventHub, new GameObject[] { gameObject })
					}));
                    num = num + 1;
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                IDisposable disposable2 = disposable;
                if (!ReferenceEquals(disposable, null))
                {
                    disposable2.Dispose();
                }
            }
        }
        // Inputs are cleared so the next AddObjects run does not create the same groups again.
        this.initFromGameObjects = new GameObject[0];
        this.initFromStrings = new string[0];
    }

    public override void SwitchObjectEvent(object[] @params)
    {
        foreach (SwitchObject switchObject in this.switchObjects)
        {
            // The matching group is shown and its hub started; every other group is hidden, so at
            // most one group stays visible.
            if (@params != null && switchObject.activator && switchObject.activator.gameObject == (@params[0] as GameObject))
            {
                if ((int)switchObject.gameObjects.Length > 0)
                {
                    GameObject[] array = switchObject.gameObjects;
                    int i = 0;
                    int j = (int)array.Length;
                    while (i < j)
                    {
                        GameObject gameObject = array[i];
                        if (gameObject)
                        {
                            gameObject.SetActive(true);
                        }
                        i = i + 1;
                    }
                }
                if (switchObject.startEventHub)
                {
                    switchObject.startEventHub.StartEvent();
                }
            }
            else if ((int)switchObject.gameObjects.Length > 0)
            {
                GameObject[] array2 = switchObject.gameObjects;
                int k = 0;
                int l = (int)array2.Length;
                while (k < l)
                {
                    GameObject gameObject2 = array2[k];
                    if (gameObject2)
                    {
                        gameObject2.SetActive(false);
                    }
                    k = k + 1;
                }
            }
        }
    }

    public override void Main()
    {
    }
}
