/*
 * Runs a click-on-object quiz or info browser over 3D colliders. In play mode, Update raycasts
 * from the mouse each frame and picks the hit whose collider parent lies nearest the hit point. It
 * then highlights that collider by alpha, and on a left click either opens an info window for it
 * or scores it against the current question's right objects. Entry can go through a difficulty
 * window that calls SetDifficulty, and DoGetQuestions then filters question nodes by that level.
 * The fields clickable, infoId, hideAndShow and solutionCameraHasBeenSet carry state between
 * clicks, Update and the question-showing coroutine; outside play mode Update handles inspector
 * flags and color entries instead.
 */
using UnityEngine;

[System.Serializable]
public class LogicQuizClickTortTopoCsatak : LogicQuizClick
{
    /// <summary>
    /// Selects Info mode (a click shows content) or Game mode (a click is scored as an answer) in
    /// Update and SwitchContent.
    /// </summary>
    public LogicQuizClickTortTopoCsatakGameType type;

    /// <summary>
    /// Alpha given to each click collider's material while it is not under the cursor; only applied
    /// while highlightColliderAlpha is above zero.
    /// </summary>
    public float defaultColliderAlpha;

    /// <summary>
    /// Alpha for the collider under the cursor; zero or less turns off every hover alpha update in
    /// Update.
    /// </summary>
    public float highlightColliderAlpha;

    public WindowDifficulty windowDifficulty;

    public WindowInfo windowInfo;

    /// <summary>
    /// One flag per info item, applied to the items of window 0 each time content is built and
    /// reapplied by AtAnswerClick.
    /// </summary>
    public bool[] windowInfoClosed = new bool[0];

    /// <summary>
    /// Item order handed to the info window; when empty, SetItemOrder is not called.
    /// </summary>
    public int[] windowInfoItemOrder = new int[0];

    public XMLDataConverter xmlDataConverter;

    /// <summary>
    /// Attribute on the question set whose value is added as an extra text item; SwitchContent
    /// stores a fixed name here when it is empty and the window is to stay hidden.
    /// </summary>
    public string extraInfoAttribute = string.Empty;

    /// <summary>
    /// Attribute on each question node holding its level; nodes lacking it pass the filter at every
    /// difficulty.
    /// </summary>
    public string difficultyLevelAttribute = string.Empty;

    /// <summary>
    /// When set, the solution target moves to the answer object; otherwise only the object's
    /// rotation is copied to it.
    /// </summary>
    public bool setSolutionCameraPosition;

    /// <summary>
    /// With position setting on, the target is placed at a renderer's bounds center and turned to
    /// face center instead of using the object's transform.
    /// </summary>
    public bool setSolutionCameraRotationByPosition;

    public Transform center;

    public Transform solutionTarget;

    public kCameraControl solutionCamera;

    /// <summary>
    /// -1 disables question filtering; it is set by SetDifficulty, or forced to -1 when there is no
    /// difficulty window.
    /// </summary>
    public int difficulty;

    /// <summary>
    /// Entries pairing a material with renderers; GetColorDataIndex finds one by comparing a menu
    /// item id with the material name.
    /// </summary>
    public LogicQuizClickTortTopoCsatakColorData[] colorData = new LogicQuizClickTortTopoCsatakColorData[0];

    public Material defaultMaterial;

    public bool resetObjects = true;

    public bool setAllColor;

    /// <summary>
    /// Gates click handling in Update: true after entering or continuing, false after an answer or
    /// exit.
    /// </summary>
    protected bool clickable;

    protected Vector3 originalSolutionCameraPosition;

    protected Quaternion originalSolutionCameraRotation;

    /// <summary>
    /// Starts true so no camera placement happens until DoShowQuestion clears it; SetSolutionCamera
    /// sets it back after placing once.
    /// </summary>
    protected bool solutionCameraHasBeenSet = true;

    /// <summary>
    /// Camera local z becomes the smaller of the minimum and the negated bounds diagonal times this
    /// scale: a diagonal of 2 gives min(-4, -6) = -6, a diagonal of 1 gives -4.
    /// </summary>
    protected float solutionCameraDistanceScale = 3;

    protected float solutionCameraDistanceMinimum = -4;

    /// <summary>
    /// Set when the info window was hidden to swap content; Update reopens it once the window
    /// reports disabled.
    /// </summary>
    protected bool hideAndShow;

    /// <summary>
    /// Index into clickObjects whose info is shown, or -1 for none.
    /// </summary>
    public int infoId = -1;

    private int clickObjectIndex;

    private Rect leftRect = new Rect(10, 60, 40, 20);

    private Rect rightRect = new Rect(100, 60, 40, 20);

    /// <summary>
    /// With a difficulty window, entry is deferred: the window is shown with this logic attached,
    /// and the chosen level returns through SetDifficulty. Without a window, the quiz starts at
    /// once with no filter.
    /// </summary>
    public override void DoEnterLogic(bool needReset)
    {
        if (windowDifficulty)
        {
            windowDifficulty.logic = this;
            windowDifficulty.Show();
        }
        else
        {
            difficulty = -1;
            DoEnterLogicByDifficulty();
        }
    }

    /// <summary>
    /// Restores each click object's renderers to the colors captured in GetClickObjects, re-enables
    /// colliders and empties the flashing list; does nothing while resetObjects is off.
    /// </summary>
    public override void ResetObjects()
    {
        if (resetObjects)
        {
            int i = 0;
            int j;
            for (i = 0; i < clickObjects.Length; i++)
            {
                if (clickObjects[i] != null && clickObjects[i].@object)
                {
                    for (j = 0; j < clickObjects[i].objects.Length; j++)
                    {
                        SetMaterialColor(clickObjects[i].objects[j].GetComponent<Renderer>(), clickObjects[i].originalObjectColors[j]);
                    }
                }
            }

            SetCollidersEnabled(true);
            flashingIndexes = new int[0];
        }
    }

    public override void DoEnterLogicByDifficulty()
    {
        DoEnterLogicByDifficulty(true);
    }

    /// <summary>
    /// Clicks are allowed only after the base entry logic has run.
    /// </summary>
    public override void DoEnterLogicByDifficulty(bool needReset)
    {
        base.DoEnterLogic(needReset);
        clickable = true;
    }

    /// <summary>
    /// isActive is cleared first so Update stops raycasting and clicking; the quiz buttons are
    /// cleared before ResetLogic runs.
    /// </summary>
    public override void DoExitLogic(bool needReset)
    {
        isActive = false;
        if (needReset)
        {
            if (windowQuiz) windowQuiz.SetButtonState(QuizButtonState.None);
            ResetLogic();
        }

        clickable = false;
        if (resetObjects) ResetObjects();
    }

    public override void DoContinueLogic()
    {
        base.DoContinueLogic();
        clickable = true;
    }

    /// <summary>
    /// After the base call loads allNodes, a level of 0 or more rebuilds the node list. It keeps
    /// the children whose level attribute equals the difficulty, plus every child without that
    /// attribute. For example, difficulty 2 keeps a node with level "2" and a node with no level,
    /// but drops one with level "1".
    /// </summary>
    public override void DoGetQuestions()
    {
        base.DoGetQuestions();
        if (difficulty > -1)
        {
            var questions = new XMLNode();
            questions.attributes = allNodes.attributes;
            questions.attributeNames = allNodes.attributeNames;
            for (int i = 0; i < allNodes.children.Length; i++)
            {
                if (allNodes.children[i].HasAttribute(difficultyLevelAttribute))
                {
                    // The comparison is on text, so a level written as "02" does not match 2.
                    if (difficulty + string.Empty == allNodes.children[i].attributes[difficultyLevelAttribute])
                        questions.children = (XMLNode[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof (XMLNode), questions.children, new XMLNode[] {allNodes.children[i]});
                }
                else
                    questions.children = (XMLNode[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof (XMLNode), questions.children, new XMLNode[] {allNodes.children[i]});
            }

            allNodes = questions;
        }
    }

    public override void DoGetCurrentQuestion()
    {
        base.DoGetCurrentQuestion();
    }

    public override void DoStartCurrentQuestion()
    {
        base.DoStartCurrentQuestion();
    }

    /// <summary>
    /// Saves the solution camera's local pose so every placement starts from it. In play mode it
    /// sets up the click handler, excludes 3D text from free clicks, disables colliders and hides
    /// click meshes; in the editor it refreshes references instead.
    /// </summary>
    public override void Awake()
    {
        if (solutionCamera)
        {
            originalSolutionCameraPosition = solutionCamera.transform.localPosition;
            originalSolutionCameraRotation = solutionCamera.transform.localRotation;
        }

        cameraLinkManager = (CameraLinkManager) FindObjectOfType(typeof(CameraLinkManager));
        if (Application.isPlaying)
        {
            commonClickHandler = new CommonClickHandler(10, 0.025f);
            commonClickHandler.SetFreeExclude(new FreeExclude[] {FreeExclude.Text3D});
            SetCollidersEnabled(false);
            HideClickMeshes();
        }
        else
            UpdateReferences();
    }

    /// <summary>
    /// The base routine is started as a separate coroutine, so this one runs alongside it. When
    /// there is a right answer, infoId picks a click object that shares the first right collider's
    /// name. Its content is built without showing the window, and after 0.2 s the camera flag is
    /// cleared so Update's SetSolutionCamera places the camera once.
    /// </summary>
    public override System.Collections.IEnumerator DoShowQuestion(int shuffle)
    {
        StartCoroutine_Auto(BaseDoShowQuestion(shuffle));
        if (rightClickObjects.Length > 0)
        {
            infoId = GetInfoId(rightClickObjects[0].click);
            SwitchContent(false);
            yield return new WaitForSeconds(0.2f);
            solutionCameraHasBeenSet = false;
            yield return new WaitForSeconds(0.8f);
        }
    }

    /// <summary>
    /// Wraps the base coroutine so the override above can start it.
    /// </summary>
    internal System.Collections.IEnumerator BaseDoShowQuestion(int shuffle)
    {
        return base.DoShowQuestion(shuffle);
    }

    /// <summary>
    /// Only the first right object is used as the camera target.
    /// </summary>
    public override void SetSolutionCamera()
    {
        if (rightClickObjects.Length > 0 && !(rightClickObjects[0] == null) && rightClickObjects[0].@object != null)
            SetSolutionCamera(rightClickObjects[0].@object);
    }

    /// <summary>
    /// Places the camera at most once per question, and only when the current camera is not flying
    /// and a solution target exists. Only the rotation-by-position mode sets a renderer, and that
    /// renderer also sets the distance. In the other modes the camera keeps its original local z.
    /// </summary>
    public override void SetSolutionCamera(GameObject @object)
    {
        Renderer renderer = default(Renderer);
        if (!solutionCameraHasBeenSet && !k.cameraManager.GetCurrentCamera().IsFlying() && (bool) solutionTarget)
        {
            Component[] rends;
            int i;
            if (setSolutionCameraPosition)
            {
                if (setSolutionCameraRotationByPosition)
                {
                    // Starts from the object's own renderer, which a renderer named "target" among
                    // its children, inactive ones included, replaces.
                    renderer = @object.GetComponent<Renderer>();
                    rends = @object.GetComponentsInChildren(typeof(Renderer), true);
                    i = 0;
                    for (i = 0; i < rends.Length; i++)
                    {
                        if (rends[i].name == "target")
                        {
                            renderer = rends[i] as Renderer;
                            break;
                        }
                    }

                    solutionTarget.position = renderer.bounds.center;
                    // The target is turned so its forward points from the object toward center.
                    solutionTarget.rotation = Quaternion.LookRotation(center.position - solutionTarget.position);
                }
                else
                    solutionTarget.position = @object.transform.position;
            }
            else
                solutionTarget.rotation = @object.transform.rotation;

            // The pose is reset to the saved one first, so repeated placements do not pile up
            // offsets.
            solutionCamera.transform.localPosition = originalSolutionCameraPosition;
            float minimumPos;
            Vector3 camPos;
            if (renderer != null)
            {
                minimumPos = Mathf.Min(solutionCameraDistanceMinimum,
                    renderer.bounds.size.magnitude * solutionCameraDistanceScale * -1);
                camPos = solutionCamera.transform.localPosition;
                camPos.z = minimumPos;
                solutionCamera.transform.localPosition = camPos;
            }

            solutionCamera.transform.localRotation = originalSolutionCameraRotation;
            solutionCamera.UpdateCameraOriginals();
            solutionCamera.UpdateTargetOriginals();
            solutionCameraHasBeenSet = true;
        }
    }

    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// In play mode this marks data as loaded, moves on after a rated answer when there is no
    /// feedback phase, handles hover and clicks while active, and runs flashing. In the editor it
    /// handles one-shot inspector flags and renames color entries. In play mode it also builds the
    /// click objects once the data exists.
    /// </summary>
    public override void Update()
    {
        if (!dataLoaded && kData.language.dataXML != null) dataLoaded = true;
        if (!feedback && answerRating != QuizRating.Pending) DoWhatNext();
        int i, j, m;
        if (Application.isPlaying && commonClickHandler != null)
        {
            i = 0;
            j = 0;
            m = 0;
            if (isActive)
            {
                kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
                RaycastHit[] hits = null;
                // Casts through every collider on the current camera's culling mask, not only the
                // first hit.
                hits = Physics.RaycastAll(currentCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition),
                    Mathf.Infinity, currentCamera.GetComponent<Camera>().cullingMask);
                float min = Mathf.Infinity;
                int minIndex = -1;
                for (i = 0; i < hits.Length; i++)
                {
                    RaycastHit hit = hits[i];
                    if ((bool) hit.collider)
                    {
                        // Hits are ranked by the distance from the hit point to the collider's
                        // parent position, not by ray length. 3D text hits are skipped, and
                        // minIndex stays -1 when nothing qualifies.
                        Vector3 point = hit.collider.transform.parent.position;
                        float distance = Vector3.Distance(point, hit.point);
                        if (distance < min &&
                            (kText3D) hit.collider.gameObject.GetComponent(typeof(kText3D)) == null)
                        {
                            min = distance;
                            minIndex = i;
                        }
                    }
                }

                // Every click collider is set to either the highlight or the default alpha, so
                // only the hovered one stands out.
                if (!(highlightColliderAlpha <= 0))
                {
                    foreach (LogicQuizClickObjectData item in clickObjects)
                    {
                        Color col;
                        if (minIndex > -1 && (bool) hits[minIndex].collider &&
                            (bool) hits[minIndex].collider &&
                            hits[minIndex].collider == item.click)
                        {
                            col = item.click.gameObject.GetComponent<Renderer>().material.color;
                            col.a = highlightColliderAlpha;
                            item.click.gameObject.GetComponent<Renderer>().material.color = col;
                        }
                        else
                        {
                            col = item.click.gameObject.GetComponent<Renderer>().material.color;
                            col.a = defaultColliderAlpha;
                            item.click.gameObject.GetComponent<Renderer>().material.color = col;
                        }
                    }
                }

                commonClickHandler.Update();
                // A click counts only if the camera exists, is not flying and clicks are allowed.
                if (commonClickHandler.leftButton.click && (bool) currentCamera &&
                    !currentCamera.IsFlying() && clickable)
                {
                    // In Info mode, clicking empty space sets infoId to -1, which SwitchContent
                    // ignores.
                    if (type == LogicQuizClickTortTopoCsatakGameType.Info)
                    {
                        if (minIndex > -1)
                            infoId = GetInfoId(hits[minIndex].collider);
                        else
                            infoId = -1;

                        SwitchContent();
                    }
                    else if (type == LogicQuizClickTortTopoCsatakGameType.Game && minIndex > -1 &&
                             rightClickObjects.Length > 0)
                    {
                        // In Game mode, the hit collider is mapped to a click object. If that
                        // object is among the right objects the answer is right; otherwise it is
                        // wrong, and the view switches to the first right object's camera after
                        // the delay.
                        clickObjectIndex = GetClickObjectIndexByCollider(hits[minIndex].collider);
                        if (clickObjectIndex > -1)
                        {
                            LogicQuizClickObjectData clickObject = clickObjects[clickObjectIndex];
                            if (IsClickObjectInArray(clickObject, rightClickObjects))
                                DoRight(rightClickObjects);
                            else
                            {
                                DoWrong(rightClickObjects, clickObject);
                                if (rightClickObjects[0] != null && (bool) rightClickObjects[0].camera)
                                    StartCoroutine_Auto(DoSwitchCamera(rightClickObjects[0].camera.name,
                                        cameraSwitchDelay));
                            }

                            // The question text is refreshed, padded with newlines when
                            // verticalSpace is set, and colliders are disabled so no second answer
                            // is taken.
                            windowQuiz.SetQuestion((!verticalSpace ? string.Empty : "\n") +
                                                   GetQuestion(allNodes, currentNode, true) +
                                                   (!verticalSpace ? string.Empty : "\n"));
                            SetCollidersEnabled(false);
                        }
                    }
                }

                // Click state is cleared every frame, whether or not the click was used.
                commonClickHandler.Reset();
                // Completes the hide-then-show begun in SwitchContent: once the window is
                // disabled, the new content is built, and it is shown only in Info mode.
                if ((bool) windowInfo && hideAndShow && infoId > -1 && !windowInfo.enabled)
                {
                    SwitchContent(type == LogicQuizClickTortTopoCsatakGameType.Info);
                    hideAndShow = false;
                }

                SetSolutionCamera();
            }

            // Flashing runs even while inactive. value swings between 0.1 and 0.9 over 1.6 s,
            // blending each material from the flash color toward its saved color. Materials are
            // written only when the saved color count equals the current material count.
            for (i = 0; i < flashingIndexes.Length; i++)
            {
                float value = Mathf.PingPong(Time.time, 0.8f) + 0.1f;
                for (j = 0; j < clickObjects[flashingIndexes[i]].objects.Length; j++)
                {
                    for (m = 0;
                        m < clickObjects[flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials.Length;
                        m++)
                    {
                        if (clickObjects[flashingIndexes[i]].originalObjectColors[j].materialColor.Length ==
                            clickObjects[flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials.Length)
                            clickObjects[flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials[m]
                                    .color = Color.Lerp(
                                        clickObjects[flashingIndexes[i]].flashObjectColor,
                                        clickObjects[flashingIndexes[i]].originalObjectColors[j].materialColor[m],
                                        value);
                    }
                }
            }
        }
        else
        {
            // Inspector flags act as one-shot buttons: each runs once and clears itself.
            if (edit.createReferences)
            {
                CreateReferences();
                edit.createReferences = false;
            }

            if (setAllColor)
            {
                SetAllColor();
                setAllColor = false;
            }

            // Each entry's display name is rebuilt from the material name plus every renderer
            // name, so material Red with renderers A and B gives "Red A B".
            foreach (LogicQuizClickTortTopoCsatakColorData colorDataItem in colorData)
            {
                if ((bool) colorDataItem.material) colorDataItem.name = colorDataItem.material.name;
                Renderer[] renderers = colorDataItem.renderers;
                for (j = 0; j < renderers.Length; j++)
                    colorDataItem.name = colorDataItem.name + " " + renderers[j].name;
            }
        }

        // Builds the click objects once the language data holds this quiz's node and none exist
        // yet.
        if (kData.language.dataXML != null && kData.language.dataXML.children[xmlChildIndex] != null &&
            clickObjects.Length == 0 && Application.isPlaying)
        {
            allNodes = kData.language.dataXML.children[xmlChildIndex];
            GetClickObjects();
        }
    }

    /// <summary>
    /// Adds one entry per collider under the click parent whose name equals a question node's click
    /// attribute, in node order. A name matched by two colliders yields two entries and one matched
    /// by none yields none, and both cases are logged. Each entry then records its index and every
    /// renderer under its object with its current colors, which ResetObjects and flashing rely on.
    /// </summary>
    public override void GetClickObjects()
    {
        Component[] colliders = edit.clickParent.GetComponentsInChildren(typeof(Collider));
        clickObjects = new LogicQuizClickObjectData[0];
        int i;
        int j;
        for (i = 0; i < allNodes.children.Length; i++)
        {
            string name = allNodes.children[i].attributes[clickAttributeName];
            int count = 0;
            for (j = 0; j < colliders.Length; j++)
            {
                if (((Collider) colliders[j]).name == name)
                {
                    LogicQuizClickObjectData clickObjectData = new LogicQuizClickObjectData();
                    clickObjectData.@object = ((Collider) colliders[j]).gameObject;
                    clickObjectData.click = (Collider) colliders[j];
                    clickObjects = (LogicQuizClickObjectData[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(
                        typeof(LogicQuizClickObjectData), clickObjects,
                        new LogicQuizClickObjectData[] {clickObjectData});
                    count++;
                }
            }

            if (count != 1) Debug.Log("baj: " + name);
        }

        Component[] rends;
        for (i = 0; i < clickObjects.Length; i++)
        {
            clickObjects[i].index = i;
            if (clickObjects[i] != null && (bool) clickObjects[i].@object)
            {
                clickObjects[i].objects = new GameObject[0];
                clickObjects[i].originalObjectColors = new LogicQuizClickObjectColorData[0];
                rends = clickObjects[i].@object.GetComponentsInChildren(typeof(Renderer));
                for (j = 0; j < rends.Length; j++)
                {
                    clickObjects[i].objects =
                        (GameObject[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject),
                            clickObjects[i].objects, new GameObject[] {((Renderer) rends[j]).gameObject});
                    clickObjects[i].originalObjectColors =
                        (LogicQuizClickObjectColorData[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(
                            typeof(LogicQuizClickObjectColorData), clickObjects[i].originalObjectColors,
                            new LogicQuizClickObjectColorData[] {new LogicQuizClickObjectColorData(((Renderer) rends[j]))});
                }
            }
        }
    }

    public override void SwitchContent()
    {
        SwitchContent(true);
    }

    /// <summary>
    /// Does nothing without a converter, a window and a valid infoId. Content is rebuilt when the
    /// window is closed, or every time in Game mode: the converter runs at once for this node and
    /// infoId, item settings are applied, and an optional extra text item is appended. If the
    /// window is open in Info mode with other content, it is hidden and Update reopens it later; if
    /// it already shows the same content, only the images are refreshed.
    /// </summary>
    public override void SwitchContent(bool showInfoWindow)
    {
        int i;
        if ((bool) xmlDataConverter && (bool) windowInfo && infoId > -1)
        {
            if (!windowInfo.enabled || type == LogicQuizClickTortTopoCsatakGameType.Game)
            {
                xmlDataConverter.xmlChildIndex = xmlChildIndex;
                xmlDataConverter.contentIndex = infoId;
                xmlDataConverter.create = true;
                xmlDataConverter.Update();
                for (i = 0; i < windowInfoClosed.Length; i++)
                    windowInfo.SetItemClosable(0, i, windowInfoClosed[i], windowInfoClosed[i]);
                if (windowInfoItemOrder.Length > 0) windowInfo.SetItemOrder(0, windowInfoItemOrder);
                XMLNode extraInfo = null;
                string content = null;
                // The fixed name is stored in the field, so later calls add the extra item too,
                // even when showing the window.
                if (!showInfoWindow && extraInfoAttribute == string.Empty) extraInfoAttribute = "feladat";
                if (extraInfoAttribute != string.Empty)
                {
                    extraInfo = new XMLNode();
                    content = string.Empty;
                    // A missing attribute still adds an item, with empty text.
                    if (allNodes.HasAttribute(extraInfoAttribute))
                        content = content + allNodes.attributes[extraInfoAttribute];
                    extraInfo.attributes.Add("text", content);
                    extraInfo.attributeNames = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string),
                        extraInfo.attributeNames, new string[] {"text"});
                    windowInfo.AddItem(extraInfo, 0);
                }

                if (showInfoWindow) windowInfo.Show();
            }
            else if (xmlDataConverter.contentIndex != infoId)
            {
                if (showInfoWindow)
                {
                    windowInfo.Hide();
                    hideAndShow = true;
                }
            }

            windowInfo.UpdateImages();
        }
    }

    /// <summary>
    /// Collects the indexes of click objects whose collider name matches c, excluding the current
    /// infoId, and returns one at random, or -1 when there are none. If entries 3 and 7 share a
    /// name and infoId is 3, this returns 7, so repeated clicks alternate between them.
    /// </summary>
    public override int GetInfoId(Collider c)
    {
        int i;
        int[] possibleIds = new int[0];
        for (i = 0; i < clickObjects.Length; i++)
        {
            if (clickObjects[i].click.name == c.name && i != infoId)
                possibleIds = (int[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), possibleIds,
                    new int[] {i});
        }

        return possibleIds.Length <= 0 ? -1 : possibleIds[Random.Range(0, possibleIds.Length)];
    }

    /// <summary>
    /// Shared by all four answer overloads: clicks are blocked and the closed flags are reapplied
    /// with the last argument false.
    /// </summary>
    public override void AtAnswerClick()
    {
        if ((bool) solutionCamera) DoSwitchCamera(solutionCamera.name);
        clickable = false;
        int i;
        for (i = 0; i < windowInfoClosed.Length; i++)
            windowInfo.SetItemClosable(0, i, windowInfoClosed[i], false);
    }

    public override void DoRight(LogicQuizClickObjectData[] rightClickObjects)
    {
        base.DoRight(rightClickObjects);
        AtAnswerClick();
    }

    public override void DoWrong(LogicQuizClickObjectData[] rightClickObjects, LogicQuizClickObjectData wrongClickObject)
    {
        base.DoWrong(rightClickObjects, wrongClickObject);
        AtAnswerClick();
    }

    public override void DoRight(int clickObjectRight)
    {
        base.DoRight(clickObjectRight);
        AtAnswerClick();
    }

    public override void DoWrong(int clickObjectRight, int clickObjectWrong)
    {
        base.DoWrong(clickObjectRight, clickObjectWrong);
        AtAnswerClick();
    }

    /// <summary>
    /// Callback from the difficulty window. The level is taken from the first element and stored
    /// before entry, so question filtering can read it.
    /// </summary>
    public override void SetDifficulty(object[] @params)
    {
        difficulty = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(@params[0]);
        DoEnterLogicByDifficulty();
    }

    public override void SetDifficulty(int[] @params)
    {
        difficulty = @params[0];
        DoEnterLogicByDifficulty();
    }

    public override void ResetLogic()
    {
        base.ResetLogic();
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

    /// <summary>
    /// Calls SetColor for every item of every menu in the scene's EventGUI.
    /// </summary>
    public override void SetAllColor()
    {
        EventGUI guiEvent = (EventGUI) FindObjectOfType(typeof(EventGUI));
        int i;
        int j;
        for (i = 0; i < guiEvent.menu.Length; i++)
        {
            for (j = 0; j < guiEvent.menu[i].menuItems.Length; j++)
            {
                SetColor(new object[] {i, j, true, null});
            }
        }
    }

    /// <summary>
    /// params hold the menu index, the item index and a flag. The menu item's id selects a color
    /// entry by material name, and ids with no entry change nothing. The item's live active state
    /// in play mode, or its default in the editor, chooses between the entry's material and
    /// defaultMaterial.
    /// </summary>
    public override void SetColor(object[] @params)
    {
        int majorIndex = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(@params[0]);
        int minorIndex = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(@params[1]);
        bool objectActive = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(@params[2]);
        EventGUI guiEvent = (EventGUI) FindObjectOfType(typeof(EventGUI));
        string objectId = guiEvent.menu[majorIndex].menuItems[minorIndex].id;
        int colorDataIndex = GetColorDataIndex(objectId);
        if (colorDataIndex > -1)
        {
            bool active = false;
            if (Application.isPlaying)
                active = guiEvent.menu[majorIndex].menuItems[minorIndex].active;
            else
                active = guiEvent.menu[majorIndex].menuItems[minorIndex].settings.activeByDefault;

            if (active)
                SetRendererColor(colorData[colorDataIndex].renderers, colorData[colorDataIndex].material);
            else
                SetRendererColor(colorData[colorDataIndex].renderers, defaultMaterial);
        }
    }

    public override int GetColorDataIndex(string chosenName)
    {
        int i;
        for (i = 0; i < colorData.Length; i++)
        {
            if (chosenName == colorData[i].material.name)
                return i;
        }

        return -1;
    }

    /// <summary>
    /// In play mode, only the red, green and blue of each renderer's own material instance are
    /// copied, so its alpha is kept. In the editor, the shared material is replaced outright.
    /// </summary>
    public override void SetRendererColor(Renderer[] renderers, Material material)
    {
        Color c;
        int i = 0;
        for (int count = renderers.Length; i < count; i++)
        {
            if (Application.isPlaying)
            {
                c = renderers[i].material.color;
                c.r = material.color.r;
                renderers[i].material.color = c;
                c = renderers[i].material.color;
                c.g = material.color.g;
                renderers[i].material.color = c;
                c = renderers[i].material.color;
                c.b = material.color.b;
                renderers[i].material.color = c;
            }
            else
                renderers[i].sharedMaterial = material;
        }
    }
}
