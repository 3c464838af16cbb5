/*
 * Applies visibility settings to groups of objects when the event starts. Each setting has a type
 * (GameObject, Renderer, Text2D or Text3D), a mode (Visible, Hidden, Set or Reset) and the objects
 * it covers. At play time Awake expands each setting's objects into allObjectsChildren, which
 * holds every matching object in their hierarchies. For Renderer settings in Set or Reset mode,
 * Awake also saves each renderer's materials under its hierarchy path. StartEventSpecific applies
 * all settings in order: Visible and Hidden toggle activity, renderers or text, and Set or Reset
 * swap or restore materials.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

[Serializable]
[ExecuteInEditMode]
public class TemplateEventSetVisibility : TemplateEvent
{
    /// <summary>
    /// Applied in array order, so a later setting overrides an earlier one on any object both
    /// cover.
    /// </summary>
    public TemplateEventSetVisibilitySettings[] settings;

    public TemplateEventSetVisibility()
    {
        this.settings = new TemplateEventSetVisibilitySettings[0];
    }

    public override void Awake()
    {
        base.Awake();
        this.color = new Color(1f, 0.5f, 1f, 0.5f);

        // allObjectsChildren is filled only here, and only while playing. SetVisibility works on
        // that list, so it relies on this step having run.
        if (Application.isPlaying)
        {
            int i = 0;
            int j = 0;
            i = 0;
            while (i < this.settings.Length)
            {
                // Rebuilt from empty on each Awake, so entries never pile up across runs.
                this.settings[i].allObjectsChildren = new GameObject[0];
                j = 0;
                while (j < this.settings[i].objects.Length)
                {
                    // The true argument includes inactive objects, and the result includes the
                    // listed object itself. If one listed object is a descendant of another, its
                    // hierarchy is collected twice.
                    Component[] componentsInChildren = this.settings[i].objects[j].GetComponentsInChildren(typeof(Transform), true);
                    IEnumerator enumerator = componentsInChildren.GetEnumerator();
                    try
                    {
                        while (true)
                        {
                            if (!enumerator.MoveNext())
                            {
                                break;
                            }
                            Component child = (Component)enumerator.Current;
                            // GameObject keeps every object in the hierarchy. The other types keep
                            // only objects that carry a Renderer, kText2D or kText3D component.
                            if (this.settings[i].type == TemplateEventSetVisibilityType.GameObject)
                            {
                                this.settings[i].allObjectsChildren = (GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), this.settings[i].allObjectsChildren, new GameObject[] { child.gameObject });
                            }
                            else if (this.settings[i].type == TemplateEventSetVisibilityType.Renderer)
                            {
                                if (child.gameObject.GetComponent<Renderer>())
                                {
                                    this.settings[i].allObjectsChildren = (GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), this.settings[i].allObjectsChildren, new GameObject[] { child.gameObject });
                                }
                            }
                            else if (this.settings[i].type == TemplateEventSetVisibilityType.Text2D)
                            {
                                if (child.gameObject.GetComponent(typeof(kText2D)))
                                {
                                    this.settings[i].allObjectsChildren = (GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), this.settings[i].allObjectsChildren, new GameObject[] { child.gameObject });
                                }
                            }
                            else if (this.settings[i].type == TemplateEventSetVisibilityType.Text3D)
                            {
                                if (child.gameObject.GetComponent(typeof(kText3D)))
                                {
                                    this.settings[i].allObjectsChildren = (GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), this.settings[i].allObjectsChildren, new GameObject[] { child.gameObject });
                                }
                            }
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
                    j = j + 1;
                }

                bool hasRenderer = false;
                if (this.settings[i].mode == TemplateEventSetVisibilityMode.Set || this.settings[i].mode == TemplateEventSetVisibilityMode.Reset)
                {
                    if (this.settings[i].type == TemplateEventSetVisibilityType.Renderer)
                    {
                        hasRenderer = true;
                    }
                }

                // Reset needs the materials each renderer had at startup, so they are saved before
                // any Set can replace them.
                if (hasRenderer)
                {
                    j = 0;
                    while (j < this.settings[i].allObjectsChildren.Length)
                    {
                        if (this.settings[i].allObjectsChildren[j].GetComponent<Renderer>())
                        {
                            // The key is the full hierarchy path, so two objects with the same
                            // path share one entry and the later one's materials overwrite the
                            // earlier one's.
                            this.settings[i].rendererSettings.defaultMaterials[this.GetObjectPath(this.settings[i].allObjectsChildren[j])] = this.settings[i].allObjectsChildren[j].GetComponent<Renderer>().materials;
                        }
                        j = j + 1;
                    }
                }

                i = i + 1;
            }

        }

    }

    public override void SetName()
    {
        int i = 0;
        int j = 0;
        this.gameObject.name = "[Set Visibility] ";
        this.gameObject.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.gameObject.name, Boo.Lang.Runtime.RuntimeServices.op_Addition(" ", this.id));
        // A Renderer setting in Hidden mode over objects A and B gives "|Set Renderer Hidden |  A
        // B", and a "|" is added before the next setting. Settings without objects add nothing.
        this.details = "|";
        i = 0;
        while (i < this.settings.Length)
        {
            if (this.settings[i].objects.Length > 0)
            {
                this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, "Set ");
                if (this.settings[i].type == TemplateEventSetVisibilityType.GameObject)
                {
                    this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, "GameObject");
                }
                else if (this.settings[i].type == TemplateEventSetVisibilityType.Renderer)
                {
                    this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, "Renderer");
                }
                else if (this.settings[i].type == TemplateEventSetVisibilityType.Text2D)
                {
                    this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, "Text2D");
                }
                else if (this.settings[i].type == TemplateEventSetVisibilityType.Text3D)
                {
                    this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, "Text3D");
                }
                if (this.settings[i].mode == TemplateEventSetVisibilityMode.Visible)
                {
                    this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, " Visible ");
                }
                else if (this.settings[i].mode == TemplateEventSetVisibilityMode.Hidden)
                {
                    this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, " Hidden ");
                }
                else if (this.settings[i].mode == TemplateEventSetVisibilityMode.Set)
                {
                    this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, " Set ");
                }
                else if (this.settings[i].mode == TemplateEventSetVisibilityMode.Reset)
                {
                    this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, " Reset ");
                }
                this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, "|  ");
                j = 0;
                while (j < this.settings[i].objects.Length)
                {
                    this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, this.settings[i].objects[j].name);
                    if (j < this.settings[i].objects.Length - 1)
                    {
                        this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, " ");
                    }
                    j = j + 1;
                }
                // The separator depends on the index rather than on whether a later setting has
                // objects, so an empty last setting still leaves a trailing "|".
                if (i < this.settings.Length - 1)
                {
                    this.details = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.details, "|");
                }
            }
            i = i + 1;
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

    public override void SetVisibility()
    {
        int i = 0;
        i = 0;
        while (i < this.settings.Length)
        {
            this.SetVisibility(i);
            i = i + 1;
        }
    }

    public override void SetVisibility(int i)
    {
        // Set and Reset go to the type's material or content handler, which receives the collected
        // objects; Visible and Hidden go to the matching visibility toggle.
        if (this.settings[i].mode == TemplateEventSetVisibilityMode.Set || this.settings[i].mode == TemplateEventSetVisibilityMode.Reset)
        {
            if (this.settings[i].type == TemplateEventSetVisibilityType.GameObject)
            {
                this.SetGameObjects(this.settings[i].allObjectsChildren);
            }
            else
            {
                if (this.settings[i].type == TemplateEventSetVisibilityType.Renderer)
                { 
                    this.SetRenderers(this.settings[i].allObjectsChildren, this.settings[i].mode, this.settings[i].rendererSettings); 
                }
                else if (this.settings[i].type == TemplateEventSetVisibilityType.Text2D)
                {
                    this.SetText2Ds(this.settings[i].allObjectsChildren);
                }
                else if (this.settings[i].type == TemplateEventSetVisibilityType.Text3D)
                {
                    this.SetText3Ds(this.settings[i].allObjectsChildren);
                }
            }
        }
        else
        {
            bool visible = false;
            if (this.settings[i].mode == TemplateEventSetVisibilityMode.Visible)
            {
                // Only Visible maps to true, so Hidden and any other mode reaching this branch
                // hide the objects.
                visible = true;
            }
            else
            {
                visible = false;
            }
            if (this.settings[i].type == TemplateEventSetVisibilityType.GameObject)
            { 
                this.SetGameObjectsVisible(this.settings[i].allObjectsChildren, visible);
            }
            else if (this.settings[i].type == TemplateEventSetVisibilityType.Renderer)
            { 
                this.SetRenderersVisible(this.settings[i].allObjectsChildren, visible); 
            }
            else if (this.settings[i].type == TemplateEventSetVisibilityType.Text2D)
            {
                this.SetText2DsVisible(this.settings[i].allObjectsChildren, visible);
            }
            else if (this.settings[i].type == TemplateEventSetVisibilityType.Text3D)
            {
                this.SetText3DsVisible(this.settings[i].allObjectsChildren, visible);
            }
        }
    }

    public override void SetGameObjectsVisible(GameObject[] gameObjects, bool visibility)
    {
        int i = 0;
        i = 0;
        while (i < gameObjects.Length)
        {
            // Every collected object is toggled, including the listed roots, so descendants are
            // changed individually as well as through their parent.
            gameObjects[i].SetActive(visibility);
            i = i + 1;
        }
    }

    public override void SetRenderersVisible(GameObject[] gameObjects, bool visibility)
    {
        int i = 0;
        i = 0;
        while (i < gameObjects.Length)
        {
            if (gameObjects[i].GetComponent<Renderer>())
            {
                // Only the Renderer is enabled or disabled, so the object stays active and its
                // scripts keep running.
                gameObjects[i].GetComponent<Renderer>().enabled = visibility;
            }
            i = i + 1;
        }
    }

    public override void SetText2DsVisible(GameObject[] gameObjects, bool visibility)
    {
        int i = 0;
        int j = 0;
        i = 0;
        while (i < gameObjects.Length)
        {
            kText2D text2D = (kText2D)gameObjects[i].GetComponent(typeof(kText2D));
            if (text2D)
            {
                // The text component and each of its existing line objects are set to the same
                // visibility. Lines that are missing are skipped.
                text2D.SetVisible(visibility);
                j = 0;
                while (j < text2D.lines.Length)
                {
                    if (text2D.lines[j])
                    {
                        text2D.lines[j].SetVisible(visibility);
                    }
                    j = j + 1;
                }
            }
            i = i + 1;
        }
    }

    public override void SetText3DsVisible(GameObject[] gameObjects, bool visibility)
    {
        int i = 0;
        i = 0;
        while (i < gameObjects.Length)
        {
            // Objects without a kText3D component are left untouched.
            if ((kText3D)gameObjects[i].GetComponent(typeof(kText3D)))
            {
                ((kText3D)gameObjects[i].GetComponent(typeof(kText3D))).SetVisible(visibility);
            }
            i = i + 1;
        }
    }

    public override void SetGameObjects(GameObject[] gameObjects)
    {
    }

    public override void SetRenderers(GameObject[] gameObjects, TemplateEventSetVisibilityMode mode, TemplateEventSetVisibilityRendererSettings rendererSettings)
    {
        int i = 0;
        i = 0;
        while (i < gameObjects.Length)
        {
            // Renderers on objects that also carry kText3D are excluded, so material swaps never
            // touch 3D text.
            if (gameObjects[i].GetComponent<Renderer>() && (kText3D)gameObjects[i].GetComponent(typeof(kText3D)) == null)
            {
                // An empty materials list in Set mode leaves the current materials unchanged
                // instead of clearing them.
                if (mode == TemplateEventSetVisibilityMode.Set && rendererSettings.materials.Length > 0)
                {
                    gameObjects[i].GetComponent<Renderer>().materials = rendererSettings.materials;
                }
                if (mode == TemplateEventSetVisibilityMode.Reset)
                {
                    Renderer renderer = gameObjects[i].GetComponent<Renderer>();
                    // Restores the materials Awake saved under this object's path. The path is
                    // rebuilt now, so it matches only if the object still has the same name and
                    // parents it had at startup. A stored value that is not already a Material[]
                    // is converted before it is assigned.
                    object storedMaterials = rendererSettings.defaultMaterials[this.GetObjectPath(gameObjects[i])];
                    if (!(storedMaterials is Material[]))
                    {
                        storedMaterials = Boo.Lang.Runtime.RuntimeServices.Coerce(storedMaterials, typeof(Material[]));
                    }
                    renderer.materials = (Material[])storedMaterials;
                }
            }
            i = i + 1;
        }
    }

    public override void SetText2Ds(GameObject[] gameObjects)
    {
    }

    public override void SetText3Ds(GameObject[] gameObjects)
    {
    }

    public override void StartEventSpecific(object[] @params)
    {
        // The visibility changes happen between the start and end registrations, so they complete
        // as one step of the event.
        this.RegisterEventStart();
        this.SetVisibility();
        this.RegisterEventEnd();
    }

    /// <summary>
    /// Walks from the object up to the scene root and puts each name in front: Hand under Arm under
    /// Root gives "Root/Arm/Hand/", with a trailing slash. Sibling objects that share a name get
    /// identical paths.
    /// </summary>
    public override string GetObjectPath(GameObject go)
    {
        Transform transform = go.transform;
        string path = string.Empty;
        while (transform)
        {
            path = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(transform.name, "/"), path);
            transform = transform.parent;
        }
        return path;
    }

    public override void Main()
    {
    }
}
