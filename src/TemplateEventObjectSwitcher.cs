/*
 * Builds and drives a set of mutually exclusive object groups. Setting AddObjects in the inspector
 * makes Update call InitObjects once. InitObjects creates an activator call function and a start
 * hub as children for each source object and records them together as a SwitchObject. When an
 * activator later calls SwitchObjectEvent with its own GameObject, that group's objects are
 * activated and its hub is started, while every other group's objects are deactivated.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// One group: activator is the event whose GameObject selects this group, startEventHub is started
/// on selection, and gameObjects are the objects switched on or off.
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

    /// <summary>
    /// One-shot trigger checked in Update; it is cleared right after InitObjects runs.
    /// </summary>
    public bool AddObjects;

    public GameObject[] initFromGameObjects;

    /// <summary>
    /// Used only when initFromGameObjects is empty; each string becomes a new, empty GameObject
    /// with that name, which is then treated as a source object.
    /// </summary>
    public string[] initFromStrings;

    public TemplateEventObjectSwitcher()
    {
        this.switchObjects = new SwitchObject[0];
        this.initFromGameObjects = new GameObject[0];
        this.initFromStrings = new string[0];
    }

    public override void TurnOffAllItem(object[] @params)
    {
        // Null params match no activator, so every group's objects are deactivated and no hub is
        // started.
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
        // The prefix already ends in a space, so an id of "A" gives "[ObjectSwitcher]  A" with two
        // spaces.
        this.gameObject.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.gameObject.name, Boo.Lang.Runtime.RuntimeServices.op_Addition(" ", this.id));
        this.details = string.Empty;
    }

    public override void Update()
    {
        base.Update();
        if (this.AddObjects)
        {
            this.InitObjects();
            this.AddObjects = false;
        }
    }

    public override void InitObjects()
    {
        int row = 0;
        IEnumerator enumerator;
        GameObject sourceObject;
        TemplateEventCallFunction templateEventCallFunction;
        GameObject childObject;
        TemplateEventHub templateEventHub;
        if (this.initFromStrings.Length > 0 && this.initFromGameObjects.Length == 0)
        {
            this.initFromGameObjects = new GameObject[this.initFromStrings.Length];
            row = 0;
            while (row < this.initFromStrings.Length)
            {
                // These new objects are the ones that get switched, not references to existing
                // scene objects.
                this.initFromGameObjects[row] = new GameObject(this.initFromStrings[row]);
                row = row + 1;
            }
        }
        if (this.initFromGameObjects.Length > 0)
        {
            row = 0;
            enumerator = this.initFromGameObjects.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    sourceObject = (GameObject)enumerator.Current;
                    childObject = new GameObject();
                    childObject.AddComponent<TemplateEventCallFunction>();
                    childObject.transform.parent = this.transform;
                    // Activators form a column at x = -3 and hubs a column at x = 3, one row per
                    // source: row 0 sits at z = 0 and row 2 at z = -4.
                    childObject.transform.localPosition = new Vector3(-3, 0f, (float)(row * -2));
                    templateEventCallFunction = childObject.GetComponent(typeof(TemplateEventCallFunction)) as TemplateEventCallFunction;
                    templateEventCallFunction.id = Boo.Lang.Runtime.RuntimeServices.op_Addition("Activator: ", sourceObject.name);
                    // The activator is linked to this event and targets this GameObject. Its call
                    // entry names SwitchObjectEvent and passes childObject, the activator itself,
                    // as the GameObject parameter that SwitchObjectEvent compares with params[0].
                    templateEventCallFunction.AddLinkedEvent(this);
                    templateEventCallFunction.target = this.gameObject;
                    templateEventCallFunction.callFunction = (TemplateEventWindowSettingsFunction[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(TemplateEventWindowSettingsFunction), templateEventCallFunction.callFunction, new TemplateEventWindowSettingsFunction[] { new TemplateEventWindowSettingsFunction() });
                    templateEventCallFunction.callFunction[0].functionName = "SwitchObjectEvent";
                    templateEventCallFunction.callFunction[0].gameObjectParameters = (GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), templateEventCallFunction.callFunction[0].gameObjectParameters, new GameObject[] { childObject });
                    childObject = new GameObject();
                    childObject.AddComponent<TemplateEventHub>();
                    childObject.transform.parent = this.transform;
                    childObject.transform.localPosition = new Vector3(3, 0f, (float)(row * -2));
                    templateEventHub = childObject.GetComponent(typeof(TemplateEventHub)) as TemplateEventHub;
                    templateEventHub.id = Boo.Lang.Runtime.RuntimeServices.op_Addition("StartEvent: ", sourceObject.name);
                    templateEventHub.AddLinkedEvent(this);
                    // Groups are appended to the existing ones, so each run of InitObjects adds
                    // groups and never replaces them.
                    this.switchObjects = (SwitchObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(SwitchObject), this.switchObjects, (new SwitchObject[]
					{
						new SwitchObject(templateEventCallFunction, templateEventHub, new GameObject[] { sourceObject })
					}));
                    row = row + 1;
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (!ReferenceEquals(disposable, null))
                {
                    disposable.Dispose();
                }
            }
        }
        // Emptying both inputs keeps a later run from building the same groups again.
        this.initFromGameObjects = new GameObject[0];
        this.initFromStrings = new string[0];
    }

    public override void SwitchObjectEvent(object[] @params)
    {
        foreach (SwitchObject switchObject in this.switchObjects)
        {
            // A group is selected only when params is not null, its activator still exists, and
            // the activator's GameObject is params[0]. Every unselected group, including one whose
            // activator was destroyed, goes to the deactivating branch, and groups are handled in
            // array order.
            if (@params != null && switchObject.activator && switchObject.activator.gameObject == (@params[0] as GameObject))
            {
                if (switchObject.gameObjects.Length > 0)
                {
                    GameObject[] objects = switchObject.gameObjects;
                    int i = 0;
                    int j = objects.Length;
                    while (i < j)
                    {
                        GameObject switchedObject = objects[i];
                        // Destroyed or unassigned entries are skipped instead of being
                        // dereferenced.
                        if (switchedObject)
                        {
                            switchedObject.SetActive(true);
                        }
                        i = i + 1;
                    }
                }
                if (switchObject.startEventHub)
                {
                    // The hub starts only after this group's objects are active.
                    switchObject.startEventHub.StartEvent();
                }
            }
            else if (switchObject.gameObjects.Length > 0)
            {
                GameObject[] objects = switchObject.gameObjects;
                int k = 0;
                int l = objects.Length;
                while (k < l)
                {
                    GameObject switchedObject = objects[k];
                    if (switchedObject)
                    {
                        switchedObject.SetActive(false);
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
