/*
 * Runs a click-on-the-picture quiz question in a Unity scene: the player clicks 3D objects, and
 * the clicked collider is checked against the objects named by the current XML question node. In
 * play mode, Awake records every renderer and its material colours per click object.
 * DoShowQuestion reads the node's click attribute and fills rightClickObjects, either as a flat
 * list of correct answers or as one queue entry of ordered steps. Update raycasts each left click,
 * judges it, tints objects through FlashObject and pulses them until ResetObjects restores the
 * colours. In the editor, Update runs CreateReferences once when edit.createReferences is set,
 * pairing visible meshes with click meshes by name.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
[ExecuteInEditMode()]
public class LogicQuizClickImageGyerekszoba : LogicQuiz
{
    /// <summary>
    /// Delay in seconds before a wrong answer switches the view to the camera of the first right
    /// object.
    /// </summary>
    public float cameraSwitchDelay = 1f;
    /// <summary>
    /// Node attribute whose value lists the click collider names that count as right; the numbered
    /// forms (this name plus 1, 2, …) define the ordered steps of a queue question.
    /// </summary>
    public string clickAttributeName = "nolang_click";
    /// <summary>
    /// Only the first character of this string is used as the split separator.
    /// </summary>
    public string clickAttributeNameDelimiter = ";";
    /// <summary>
    /// Attribute prefix for the title lines that GetQuestion can append.
    /// </summary>
    public string clickTitleAttributeName = "nev";
    public Color rightColor = new Color(0.196078435f, 0.7058824f, 0.196078435f, 1f);
    public Color wrongColor = new Color(0.7058824f, 0.196078435f, 0.196078435f, 1f);
    public Texture2D baseImage;
    /// <summary>
    /// Each entry pairs a visible object with its click collider; Awake also stores each entry's
    /// position in the array as its index.
    /// </summary>
    public LogicQuizClickObjectDataGyerekszoba[] clickObjects = new LogicQuizClickObjectDataGyerekszoba[0];
    public LogicQuizClickEditGyerekszoba edit = new LogicQuizClickEditGyerekszoba();
    [NonSerialized()]
    public static string version = "1.0.1";
    private string questionAttributeName = "kerdes";
    /// <summary>
    /// Holds either the correct click objects for the current question, or a single synthetic entry
    /// with queue set whose queueIndexes list the steps in order.
    /// </summary>
    private LogicQuizClickObjectDataGyerekszoba[] rightClickObjects = new LogicQuizClickObjectDataGyerekszoba[0];
    private CommonClickHandler commonClickHandler;
    /// <summary>
    /// Indexes into clickObjects whose renderers Update pulses; FlashObject appends to it and
    /// ResetObjects clears it.
    /// </summary>
    private int[] flashingIndexes = new int[0];
    /// <summary>
    /// Picks which click object's image is shown next to baseImage in the quiz window.
    /// </summary>
    private int currentIndex;
    public override void Awake()
    {
        // The class also runs in edit mode, so setup is limited to play mode to keep the editor
        // from changing scene state.
        if (Application.isPlaying)
        {
            base.Awake();
            int i = 0;
            // Click input is polled through this handler in Update, which reads leftButton.click
            // and calls Reset once per frame.
            commonClickHandler = new CommonClickHandler(10f, 0.025f);
            for (i = 0; i < this.clickObjects.Length; i = i + 1)
            {
                this.clickObjects[i].index = i;
                if (this.clickObjects[i] != null && this.clickObjects[i].@object)
                {
                    this.clickObjects[i].objects = new GameObject[0];
                    this.clickObjects[i].originalObjectColors = new LogicQuizClickObjectColorDataGyerekszoba[0];
                    // Includes renderers on the object itself and on all of its children, so
                    // multi-part objects flash as a whole.
                    Component[] componentsInChildren = this.clickObjects[i].@object.GetComponentsInChildren(typeof(Renderer));
                    int n = 0;
                    Component[] components = componentsInChildren;
                    for (int count = components.Length; (n < count); n++)
                    {
                        // objects and originalObjectColors grow together, so objects[j] always
                        // pairs with originalObjectColors[j]; ResetObjects and the pulse in Update
                        // depend on this pairing.
                        this.clickObjects[i].objects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), this.clickObjects[i].objects, new GameObject[] { ((Renderer)components[n]).gameObject });
                        this.clickObjects[i].originalObjectColors = (LogicQuizClickObjectColorDataGyerekszoba[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectColorDataGyerekszoba), this.clickObjects[i].originalObjectColors, new LogicQuizClickObjectColorDataGyerekszoba[] { new LogicQuizClickObjectColorDataGyerekszoba((Renderer)components[n]) });
                    }
                }
            }
            // Colliders stay off until a question is entered; ResetObjects turns them back on.
            SetCollidersEnabled(false);
            HideClickMeshes();
        }
    }

    /// <summary>
    /// Hides the renderer of each click mesh so that only the visible mesh is seen, while its
    /// collider can still take raycasts.
    /// </summary>
    public override void HideClickMeshes()
    {
        int i = 0;
        for (i = 0; i < this.clickObjects.Length; i = i + 1)
        {
            if ((this.clickObjects[i] != null && this.clickObjects[i].@object) && this.clickObjects[i].click)
            {
                // When the collider sits on the visible object itself, its renderer is left on,
                // because hiding it would hide the object the player must see.
                if (this.clickObjects[i].@object != this.clickObjects[i].click.gameObject)
                {
                    if (this.clickObjects[i].click.GetComponent<Renderer>())
                    {
                        this.clickObjects[i].click.GetComponent<Renderer>().enabled = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds clickObjects from the scene and discards the existing entries, including any images
    /// or cameras set on them.
    /// </summary>
    public override void CreateReferences()
    {
        this.clickObjects = new LogicQuizClickObjectDataGyerekszoba[0];
        int i = 0;
        int j = 0;
        GameObject[] meshObjects = new GameObject[0];
        GameObject[] clickMeshObjects = new GameObject[0];
        if (edit.meshParent)
        {
            // Only direct children of meshParent are kept; the parent itself and deeper
            // descendants are skipped.
            Component[] componentsInChildren = this.edit.meshParent.GetComponentsInChildren(typeof(Transform));
            int n = 0;
            Component[] components = componentsInChildren;
            for (int count = components.Length; (n < count); n++)
            {
                if (this.edit.meshParent.transform != ((Transform)components[n]))
                {
                    if (((Transform)components[n]).parent == this.edit.meshParent.transform)
                    {
                        meshObjects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), meshObjects, new GameObject[] { ((Transform)components[n]).gameObject });
                    }
                }
            }
        }
        if (edit.clickParent)
        {
            Component[] componentsInChildren = this.edit.clickParent.GetComponentsInChildren(typeof(Transform));
            int n = 0;
            Component[] components = componentsInChildren;
            for (int count = components.Length; (n < count); n++)
            {
                if (this.edit.clickParent.transform != ((Transform)components[n]))
                {
                    if (((Transform)components[n]).parent == this.edit.clickParent.transform)
                    {
                        clickMeshObjects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), clickMeshObjects, new GameObject[] { ((Transform)components[n]).gameObject });
                    }
                }
            }
        }
        // Both parents are needed; if either is missing, clickObjects stays empty.
        if (edit.meshParent && edit.clickParent)
        {
            for (i = 0; i < meshObjects.Length; i = i + 1)
            {
                for (j = 0; j < clickMeshObjects.Length; j = j + 1)
                {
                    // A click mesh matches when its name is clickPrefix plus the mesh name and it
                    // has a Collider. With a prefix of "c_", mesh "Ball" pairs with "c_Ball". The
                    // break keeps only the first match, and meshes with no match get no entry.
                    if ((RuntimeServices.op_Addition(edit.clickPrefix, meshObjects[i].name) == clickMeshObjects[j].name) && clickMeshObjects[j].GetComponent < Collider>())
                    {
                        LogicQuizClickObjectDataGyerekszoba clickObject = new LogicQuizClickObjectDataGyerekszoba();
                        clickObject.@object = meshObjects[i];
                        clickObject.click = clickMeshObjects[j].GetComponent < Collider>();
                        this.clickObjects = (LogicQuizClickObjectDataGyerekszoba[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectDataGyerekszoba), this.clickObjects, new LogicQuizClickObjectDataGyerekszoba[] { clickObject });
                        break;
                    }
                }
            }
        }
    }

    public override void DoEnterLogic(bool needReset)
    {
        base.DoEnterLogic(needReset);
        // Colours are restored and colliders re-enabled before the camera is reset, so a new
        // attempt starts from a clean scene.
        ResetObjects();
        ResetCamera();
    }

    public override void DoContinueLogic()
    {
        base.DoContinueLogic();
        ResetObjects();
        ResetCamera();
    }

    public override void DoGetCurrentQuestion()
    {
        base.DoGetCurrentQuestion();
    }

    public override void DoStartCurrentQuestion()
    {
        base.DoStartCurrentQuestion();
    }

    public override void ResetCamera()
    {
        // Switches to the main camera by name; nothing happens when no main camera is set.
        if (mainCamera)
        {
            DoSwitchCamera(mainCamera.name);
        }
    }

    /// <summary>
    /// Turns the click collider of every entry on or off.
    /// </summary>
    public override void SetCollidersEnabled(bool _enabled)
    {
        int i = 0;
        for (i = 0; i < this.clickObjects.Length; i = i + 1)
        {
            if (this.clickObjects[i].click)
            {
                this.clickObjects[i].click.enabled = _enabled;
            }
        }
    }

    public override void Update()
    {
        if (Application.isPlaying)
        {
            base.Update();
            int i = 0;
            int j = 0;
            int k = 0;
            // Clicks and the flash pulse are handled only while the logic is active.
            if (isActive)
            {
                commonClickHandler.Update();
                if (commonClickHandler.leftButton.click)
                {
                    kCameraControl currentCamera = global::k.cameraManager.GetCurrentCamera();
                    RaycastHit[] hits = null;
                    Ray ray = currentCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                    // Casts across the whole distance but only hits layers visible to the current
                    // camera's culling mask.
                    hits = Physics.RaycastAll(ray, float.PositiveInfinity, currentCamera.GetComponent<Camera>().cullingMask);
                    float closestDistance = float.PositiveInfinity;
                    int index = -1;
                    i = 0;
                    for (; (i < hits.Length); i = i + 1)
                    {
                        RaycastHit hit = hits[i];
                        if (hit.collider)
                        {
                            // Keeps the nearest hit. Because the test is strictly less-than, a tie
                            // keeps the hit found earlier.
                            if (!(hit.distance >= closestDistance))
                            {
                                closestDistance = hit.distance;
                                index = i;
                            }
                        }
                    }
                    // An empty rightClickObjects means no question is loaded yet, so clicks are
                    // ignored.
                    if ((index > -1) && (rightClickObjects.Length > 0))
                    {
                        int clickedIndex = GetClickObjectIndexByCollider(hits[index].collider);
                        if (clickedIndex > -1)
                        {
                            Texture2D[] images = new Texture2D[0];
                            LogicQuizClickObjectDataGyerekszoba clickObject = this.clickObjects[clickedIndex];
                            // Queue mode: the steps must be clicked in order, and the first step
                            // whose list is still non-empty is the current one.
                            if (((this.rightClickObjects.Length == 1) && this.rightClickObjects[0].queue))
                            {
                                LogicQuizClickObjectDataGyerekszoba queue = rightClickObjects[0];
                                int queueStep = 0;
                                for (i = 0; (i < queue.queueIndexes.Length); i = i + 1)
                                {
                                    if (queue.queueIndexes[i].list.Length > 0)
                                    {
                                        queueStep = i;
                                        // The image shown for a queue question is the one from the
                                        // first click object of the current step.
                                        this.currentIndex = queue.queueIndexes[queueStep].list[0];
                                        LogicQuizClickObjectDataGyerekszoba[] stepObjects = new LogicQuizClickObjectDataGyerekszoba[0];
                                        for (j = 0; (j < queue.queueIndexes[queueStep].list.Length); j = j + 1)
                                        {
                                            stepObjects = (LogicQuizClickObjectDataGyerekszoba[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectDataGyerekszoba), stepObjects, new LogicQuizClickObjectDataGyerekszoba[] { this.clickObjects[queue.queueIndexes[queueStep].list[j]] });
                                        }
                                        if (IsClickObjectInArray(clickObject, stepObjects))
                                        {
                                            // A right click on the last step finishes the
                                            // question: every object in the step flashes green,
                                            // the answer is scored as right and all colliders are
                                            // disabled.
                                            if (i == (queue.queueIndexes.Length - 1))
                                            {
                                                for (j = 0; (j < stepObjects.Length); j = j + 1)
                                                {
                                                    FlashObject(stepObjects[j], rightColor, GetClickObjectIndexByCollider(stepObjects[j].click));
                                                }
                                                base.DoRight();
                                                SetCollidersEnabled(false);
                                            }
                                            else
                                            {
                                                for (j = 0; (j < stepObjects.Length); j = j + 1)
                                                {
                                                    FlashObject(stepObjects[j], rightColor, GetClickObjectIndexByCollider(stepObjects[j].click));
                                                    // On an intermediate step, the step's colliders are
                                                    // switched off and its list is cleared, so the next
                                                    // click is checked against the following step.
                                                    stepObjects[j].click.enabled = false;
                                                }
                                                queue.queueIndexes[queueStep].list = new int[0];
                                            }
                                        }
                                        else
                                        {
                                            // A wrong click shows the expected step in green and
                                            // the clicked object in red, scores the answer as
                                            // wrong and ends input.
                                            for (j = 0; (j < stepObjects.Length); j = j + 1)
                                            {
                                                FlashObject(stepObjects[j], rightColor, GetClickObjectIndexByCollider(stepObjects[j].click));
                                            }
                                            FlashObject(clickObject, wrongColor, clickedIndex);
                                            base.DoWrong();
                                            SetCollidersEnabled(false);
                                        }
                                        // Only the current step is judged per click.
                                        break;
                                    }
                                }
                                // Builds the 1-based step numbers up to the current step; for
                                // queueStep 2 this gives [1, 2, 3]. With includeClickTitle false,
                                // GetQuestion does not read them, so the question text stays the
                                // plain question.
                                int[] queueIndexes = new int[0];
                                for (i = 0; (i <= queueStep); i = i + 1)
                                {
                                    queueIndexes = (int[])RuntimeServices.AddArrays(typeof(int), queueIndexes, new int[] { i + 1 });
                                }
                                this.windowQuiz.SetQuestion(RuntimeServices.op_Addition(RuntimeServices.op_Addition("\n", GetQuestion(allNodes, currentNode, false, queueIndexes)), "\n"));
                                images = (Texture2D[])RuntimeServices.AddArrays(typeof(Texture2D), images, new Texture2D[] { baseImage });
                                images = (Texture2D[])RuntimeServices.AddArrays(typeof(Texture2D), images, new Texture2D[] { this.clickObjects[currentIndex].image });
                                ((WindowQuizClickImage)(this.windowQuiz.GetComponent(typeof(WindowQuizClickImage)))).SetImage(images);
                            }
                            else
                            {
                                // Flat mode: a click on any listed object counts as right.
                                if (IsClickObjectInArray(clickObject, rightClickObjects))
                                {
                                    DoRight(rightClickObjects);
                                }
                                else
                                {
                                    DoWrong(rightClickObjects, clickObject);
                                    if (rightClickObjects[0] != null && rightClickObjects[0].camera)
                                    {
                                        // After a wrong answer, the view moves to the first right
                                        // object's camera once cameraSwitchDelay has passed.
                                        StartCoroutine_Auto(DoSwitchCamera(rightClickObjects[0].camera.name, cameraSwitchDelay));
                                    }
                                }
                                this.windowQuiz.SetQuestion(RuntimeServices.op_Addition(RuntimeServices.op_Addition("\n", GetQuestion(allNodes, currentNode, false)), "\n"));
                                images = (Texture2D[])RuntimeServices.AddArrays(typeof(Texture2D), images, new Texture2D[] { baseImage });
                                images = (Texture2D[])RuntimeServices.AddArrays(typeof(Texture2D), images, new Texture2D[] { this.clickObjects[currentIndex].image });
                                ((WindowQuizClickImage)(this.windowQuiz.GetComponent(typeof(WindowQuizClickImage)))).SetImage(images);
                                // A single click ends a flat question, so every collider is
                                // disabled here whether the answer was right or wrong.
                                SetCollidersEnabled(false);
                            }
                        }
                    }
                }
                // Clears the click state so the same press is not handled again on the next frame.
                commonClickHandler.Reset();
                i = 0;
                for (; (i < flashingIndexes.Length); i = i + 1)
                {
                    // Mathf.PingPong(t, 0.8) swings between 0 and 0.8, so the factor runs from 0.1
                    // to 0.9 and the colour never fully becomes either end. At t = 1.0, PingPong
                    // gives 0.6 and the factor is 0.7, which is 70% of the way from the flash
                    // colour to the original.
                    float lerpFactor = (Mathf.PingPong(Time.time, 0.8f) + 0.1f);
                    j = 0;
                    for (; (j < clickObjects[flashingIndexes[i]].objects.Length); j = j + 1)
                    {
                        k = 0;
                        for (; (k < clickObjects[flashingIndexes[i]].objects[j].GetComponent < Renderer>().materials.Length); k = k + 1)
                        {
                            // A renderer is pulsed only when its stored colour count still matches
                            // its material count; otherwise materialColor[k] could be out of
                            // range.
                            if (clickObjects[flashingIndexes[i]].originalObjectColors[j].materialColor.Length == clickObjects[flashingIndexes[i]].objects[j].GetComponent < Renderer>().materials.Length)
                            {
                                clickObjects[flashingIndexes[i]].objects[j].GetComponent < Renderer>().materials[k].color = Color.Lerp(clickObjects[flashingIndexes[i]].flashObjectColor, clickObjects[flashingIndexes[i]].originalObjectColors[j].materialColor[k], lerpFactor);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (edit.createReferences)
            {
                CreateReferences();
                edit.createReferences = false;
            }
        }
    }

    /// <summary>
    /// Uses the runtime's equality operator and returns true on the first match; an empty array
    /// gives false.
    /// </summary>
    public override bool IsClickObjectInArray(LogicQuizClickObjectDataGyerekszoba clickObject, LogicQuizClickObjectDataGyerekszoba[] array)
    {
        int i = 0;
        for (; (i < array.Length); i++)
        {
            if (RuntimeServices.EqualityOperator(array[i], clickObject))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first entry whose click collider is this collider, or -1 when there is none.
    /// </summary>
    public override int GetClickObjectIndexByCollider(Collider collider)
    {
        int i = 0;
        for (i = 0; (i < clickObjects.Length); i++)
        {
            if ((clickObjects[i].click == collider))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Exact, case-sensitive string match against each element; used to match collider names
    /// against the split attribute value.
    /// </summary>
    public override bool IsStringInArray(string s, string[] array)
    {
        int i = 0;
        for (; (i < array.Length); i++)
        {
            if ((array[i] == s))
            {
                return true;
            }
        }
        return false;
    }

    public override void DoRight(LogicQuizClickObjectDataGyerekszoba[] rightClickObjects)
    {
        base.DoRight();
        FlashRight(rightClickObjects);
    }

    /// <summary>
    /// Entries without a click collider are skipped, since their index cannot be found by collider.
    /// </summary>
    public override void FlashRight(LogicQuizClickObjectDataGyerekszoba[] rightClickObjects)
    {
        int i = 0;
        for (i = 0; i < rightClickObjects.Length; i = i + 1)
        {
            if (rightClickObjects[i].click)
            {
                FlashObject(rightClickObjects[i], rightColor, GetClickObjectIndexByCollider(rightClickObjects[i].click));
            }
        }
    }

    public override void DoWrong(LogicQuizClickObjectDataGyerekszoba[] rightClickObjects, LogicQuizClickObjectDataGyerekszoba wrongClickObject)
    {
        base.DoWrong();
        FlashRight(rightClickObjects);
        // The wrong object flashes only if it has a click collider; the right objects flash either
        // way.
        if (wrongClickObject.click)
        {
            FlashObject(wrongClickObject, wrongColor, GetClickObjectIndexByCollider(wrongClickObject.click));
        }
    }

    /// <summary>
    /// Index-based form: scores the answer as right and flashes clickObjects at that index.
    /// </summary>
    public override void DoRight(int clickObjectRight)
    {
        base.DoRight();
        this.FlashObject(this.clickObjects[clickObjectRight], this.rightColor, clickObjectRight);
    }

    /// <summary>
    /// Index-based form: flashes the right entry green and the wrong entry red, both found by their
    /// position in clickObjects.
    /// </summary>
    public override void DoWrong(int clickObjectRight, int clickObjectWrong)
    {
        base.DoWrong();
        this.FlashObject(this.clickObjects[clickObjectRight], this.rightColor, clickObjectRight);
        this.FlashObject(this.clickObjects[clickObjectWrong], this.wrongColor, clickObjectWrong);
    }

    /// <summary>
    /// Undoes every flash: the stored colours go back, all click colliders are re-enabled and the
    /// pulse list is emptied.
    /// </summary>
    public override void ResetObjects()
    {
        int i = 0;
        int j = 0;
        for (i = 0; i < this.clickObjects.Length; i = i + 1)
        {
            if ((this.clickObjects[i] != null && this.clickObjects[i].@object))
            {
                for (j = 0; j < this.clickObjects[i].objects.Length; j = j + 1)
                {
                    SetMaterialColor(this.clickObjects[i].objects[j].GetComponent<Renderer>(), this.clickObjects[i].originalObjectColors[j]);
                }
            }
        }
        SetCollidersEnabled(true);
        flashingIndexes = new int[0];
    }

    public override void SetMaterialColor(Renderer renderer, LogicQuizClickObjectColorDataGyerekszoba colorData)
    {
        int i = 0;
        // Stops at the shorter of the two lengths, so a renderer whose materials changed since
        // Awake is only partly restored.
        for (i = 0; i < renderer.materials.Length && i < colorData.materialColor.Length; i++)
        {
            renderer.materials[i].color = colorData.materialColor[i];
        }
    }

    /// <summary>
    /// Sets the colour at once through each renderer's material, then records it so Update can
    /// pulse between it and the stored originals. The index is appended without a duplicate check.
    /// </summary>
    public override void FlashObject(LogicQuizClickObjectDataGyerekszoba clickObject, UnityEngine.Color color, int clickObjectIndex)
    {
        int i = 0;
        for (i = 0; i < clickObject.objects.Length; i = i + 1)
        {
            clickObject.objects[i].GetComponent<Renderer>().material.color = color;
        }
        clickObject.flashObjectColor = color;
        flashingIndexes = (int[])RuntimeServices.AddArrays(typeof(int), flashingIndexes, new int[] { clickObjectIndex });
    }

    /// <summary>
    /// Shorthand for the question without click titles.
    /// </summary>
    public override string GetQuestion(XMLNode allNodes, XMLNode currentNode)
    {
        return GetQuestion(allNodes, currentNode, false);
    }

    public override string GetQuestion(XMLNode allNodes, XMLNode currentNode, bool includeClickTitle)
    {
        return GetQuestion(allNodes, currentNode, includeClickTitle, new int[0]);
    }

    /// <summary>
    /// Joins the question attribute of allNodes and then that of currentNode. When
    /// includeClickTitle is set, it adds a blank line and the title attribute(s). With queueIndexes
    /// [1, 2], it reads the prefix plus 1 and the prefix plus 2 and puts a newline between them,
    /// even when one of them is missing. The titles are added only if at least one was found.
    /// </summary>
    public override string GetQuestion(XMLNode allNodes, XMLNode currentNode, bool includeClickTitle, int[] queueIndexes)
    {
        int i = 0;
        string s = string.Empty;
        if (allNodes.HasAttribute(questionAttributeName))
        {
            s = RuntimeServices.op_Addition(s, allNodes.attributes[questionAttributeName]);
        }
        if (currentNode.HasAttribute(questionAttributeName))
        {
            s = RuntimeServices.op_Addition(s, currentNode.attributes[questionAttributeName]);
        }
        if (includeClickTitle)
        {
            bool foundClickName = false;
            string clicknamestring = "\n\n";
            if (queueIndexes.Length > 0)
            {
                for (i = 0; (i < queueIndexes.Length); i++)
                {
                    if (currentNode.HasAttribute(RuntimeServices.op_Addition(clickTitleAttributeName, ((object)queueIndexes[i]))))
                    {
                        foundClickName = true;
                        clicknamestring = RuntimeServices.op_Addition(clicknamestring, currentNode.attributes[RuntimeServices.op_Addition(clickTitleAttributeName, ((object)queueIndexes[i]))]);
                    }
                    if (i < (queueIndexes.Length - 1))
                    {
                        clicknamestring = RuntimeServices.op_Addition(clicknamestring, "\n");
                    }
                }
            }
            else
            {
                if (currentNode.HasAttribute(clickTitleAttributeName))
                {
                    foundClickName = true;
                    clicknamestring = RuntimeServices.op_Addition(clicknamestring, currentNode.attributes[clickTitleAttributeName]);
                }
            }
            if (foundClickName)
            {
                s = RuntimeServices.op_Addition(s, clicknamestring);
            }
        }
        return s;
    }

    public override IEnumerator DoShowQuestion(int shuffle)
    {
        int i = 0;
        int j = 0;
        // Polls every half second until a node is available; each wait logs a message.
        while (RuntimeServices.EqualityOperator(currentNode, null))
        {
            yield return new WaitForSeconds(0.5f);
            Debug.Log("!currentNode");
        }
        if (this.windowQuiz && this.gotNodes && this.currentNode != null)
        {
            this.rightClickObjects = new LogicQuizClickObjectDataGyerekszoba[0];
            Texture2D kep = null;
            if (this.currentNode.HasAttribute(this.clickAttributeName))
            {
                string clickName = this.currentNode.attributes[this.clickAttributeName];
                // Correct answers are matched by the click collider's name, not the visible
                // object's name.
                string[] clickNameFields = clickName.Split(this.clickAttributeNameDelimiter[0]);
                for (i = 0; (i < this.clickObjects.Length); i = i + 1)
                {
                    if (this.clickObjects[i] != null && this.clickObjects[i].click && IsStringInArray(this.clickObjects[i].click.name, clickNameFields))
                    {
                        this.rightClickObjects = (LogicQuizClickObjectDataGyerekszoba[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectDataGyerekszoba), this.rightClickObjects, new LogicQuizClickObjectDataGyerekszoba[] { this.clickObjects[i] });
                        // When several objects match, the last one decides both the image and
                        // currentIndex.
                        kep = this.clickObjects[i].image;
                        this.currentIndex = i;
                    }
                }
            }
            else
            {
                LogicQuizClickObjectDataGyerekszoba queueClickObject = new LogicQuizClickObjectDataGyerekszoba();
                queueClickObject.queue = true;
                // Reads numbered attributes from 1 upward and stops at the first missing number.
                // For example, attributes 1 and 2 present and 3 absent give two steps. At most 99
                // steps are read.
                for (i = 1; (i < 100); i++)
                {
                    if (currentNode.HasAttribute(RuntimeServices.op_Addition(clickAttributeName, ((object)i))))
                    {
                        string queuedClickName = this.currentNode.attributes[RuntimeServices.op_Addition(clickAttributeName, ((object)i))];
                        string[] queuedClickNameFields = queuedClickName.Split(this.clickAttributeNameDelimiter[0]);
                        queueClickObject.queueIndexes = (LogicQuizClickObjectQueueIndexDataGyerekszoba[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectQueueIndexDataGyerekszoba), queueClickObject.queueIndexes, new LogicQuizClickObjectQueueIndexDataGyerekszoba[] { new LogicQuizClickObjectQueueIndexDataGyerekszoba() });
                        for (j = 0; (j < this.clickObjects.Length); j = j + 1)
                        {
                            if (this.clickObjects[j].click && IsStringInArray(this.clickObjects[j].click.name, queuedClickNameFields))
                            {
                                // A step may hold several objects; clicking any of them completes
                                // the step.
                                queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length - 1].list = (int[])RuntimeServices.AddArrays(typeof(int), queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length - 1].list, new int[] { j });
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                this.rightClickObjects = (LogicQuizClickObjectDataGyerekszoba[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectDataGyerekszoba), this.rightClickObjects, new LogicQuizClickObjectDataGyerekszoba[] { queueClickObject });
            }
            this.windowQuiz.SetQuestion(RuntimeServices.op_Addition(RuntimeServices.op_Addition("\n", GetQuestion(allNodes, currentNode)), "\n"));
            // In queue mode kep stays null here, so the second image slot is empty until the first
            // click sets it.
            Texture2D[] images = new Texture2D[] { this.baseImage, kep };
            ((WindowQuizClickImage)(this.windowQuiz.GetComponent(typeof(WindowQuizClickImage)))).SetImage(images);
            DoShowScore();
            // The window is shown again only if it is disabled or fading out, so a question
            // already on screen is not shown twice.
            if (this.windowQuiz.enabled == false || this.windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
            {
                this.windowQuiz.Show();
            }
        }
        // Feedback is prepared even when the window or node checks above failed.
        if (this.feedback)
        {
            feedback.PrepareFeedback();
        }
    }

    public override void ObjectClick(object[] @params)
    {
        // Takes only the first parameter and converts it to a GameObject when it is some other
        // type.
        object param = @params[0];
        if (!(param is GameObject))
        {
            param = RuntimeServices.Coerce(param, typeof(GameObject));
        }
        GameObject def = (GameObject)param;
        ObjectClick(def);
    }

    /// <summary>
    /// Only logs the click; answers are judged by the raycast in Update, not here.
    /// </summary>
    public override void ObjectClick(GameObject @object)
    {
        if (isActive)
        {
            MonoBehaviour.print(RuntimeServices.op_Addition("click: ", @object.name));
        }
        else
        {
            Debug.LogWarning("ObjectClick() called on inactive logic");
        }
    }

    public override void ResetLogic()
    {
        base.ResetLogic();
        // Resets the base state first, then restores colours and colliders.
        ResetObjects();
    }

    public LogicQuizClickImageGyerekszoba()
    {
    }

    public override void ResetData()
    {
        base.ResetData();
    }

    public override void ResetWindows()
    {
        base.ResetWindows();
    }

    public override void ResetWindowQuiz()
    {
        base.ResetWindowQuiz();
    }

    public override void Main()
    {
    }
}
