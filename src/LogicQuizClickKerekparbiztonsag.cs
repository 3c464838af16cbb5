/*
 * Runs a click-on-the-scene quiz in Unity on top of LogicQuizClick, in one of two modes chosen by
 * gameType. DoShowQuestion reads the XML nodes. In ClickQuiz it builds rightClickObjects for the
 * current node. In any other mode it walks every child node and fills rightClickObjects, infoTexts
 * and infoImages as parallel arrays. Each frame Update raycasts a left click, maps the nearest hit
 * collider to a click object and sends it to DoRight or DoWrong. In ClickQuiz both outcomes reveal
 * the matching info object through ShowInfoObject. In Info mode a right click opens ShowInfo with
 * that object's text and image.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class LogicQuizClickKerekparbiztonsag : LogicQuizClick

{
    /// <summary>
    /// Only ClickQuiz and Info have their own branches. Any other value, None included, shows the
    /// info objects on enter, takes the info-building branch in DoShowQuestion, and makes DoRight
    /// and DoWrong do nothing.
    /// </summary>
    public LogicQuizClickKerekparbiztonsagGameType gameType = LogicQuizClickKerekparbiztonsagGameType.None;
    /// <summary>
    /// GetInfoObject looks up an info object by this prefix plus rightInfoObjectId, e.g. "obj" +
    /// "3" finds the object named "obj3".
    /// </summary>
    public string infoObjectPrefix = "obj";
    /// <summary>
    /// Put in front of each field of the node's click attribute before it is compared with click
    /// collider names in DoShowQuestion.
    /// </summary>
    public string clickPrefix;
    /// <summary>
    /// Overwritten by DoShowQuestion only when a node has the image attribute, so a node without
    /// one reuses the previous node's image.
    /// </summary>
    public string imageId = "";
    public string imageIdAttributeName = "nolang_image_id";
    /// <summary>
    /// Set in ClickQuiz to the node's whole click attribute, not to a single split field.
    /// </summary>
    public string rightInfoObjectId = "";
    public string infoNameAttribute = "nev";
    public string infoTypeAttribute = "tipus";
    /// <summary>
    /// In Info mode, entry i here and in infoImages belongs to the same node as
    /// rightClickObjects[i]; GetInfoText and GetInfoImage rely on this alignment.
    /// </summary>
    public string[] infoTexts = new string[] {};
    public Texture2D[] infoImages = new Texture2D[] {};
    public GameObject[] infoObjects = new GameObject[] {};
    public Texture2D[] images = new Texture2D[] {};
    /// <summary>
    /// Awake looks this up once; it can stay null.
    /// </summary>
    private ObjectFadeHandler objectFadeHandler;

    public override void DoEnterLogic(bool needReset)
    {
        // Colliders are activated before the base enter logic runs, and the info objects are set
        // after it.
        SetCollidersActive(true);

        base.DoEnterLogic(needReset);

        if (gameType == LogicQuizClickKerekparbiztonsagGameType.ClickQuiz)
        {
            // In ClickQuiz the info objects stay hidden until an answer reveals one through
            // ShowInfoObject.
            SetInfoObjectVisibility(false);
        }
        else
        {
            SetInfoObjectVisibility(true);
        }
        if (objectFadeHandler)
        {
            objectFadeHandler.UpdateFadeObjects();
        }
    }

    /// <summary>
    /// Only renderers are toggled, so the info objects stay active; objects without a Renderer are
    /// skipped.
    /// </summary>
    public override void SetInfoObjectVisibility(bool _enabled)
    {
        int i;
        for (i = 0; i < infoObjects.Length; i++)
        {
            if (infoObjects[i].GetComponent<Renderer>())
            {
                infoObjects[i].GetComponent<Renderer>().enabled = _enabled;
            }
        }
    }



    public override void DoExitLogic(bool needReset)
    {
        base.DoExitLogic(needReset);
    }


    public override void DoContinueLogic()
    {
        base.DoContinueLogic();
    }


    public override void DoGetCurrentQuestion()
    {
        base.DoGetCurrentQuestion();
    }


    public override void DoStartCurrentQuestion()
    {
        base.DoStartCurrentQuestion();
    }


    public override void Awake()
    {
        // Set before base.Awake() so the value is already in place when the base setup runs.
        useLogicQuestionData = false;

        base.Awake();

        // Can be null if the scene has none. ShowInfoObject and DoEnterLogic check for that.
        objectFadeHandler = (ObjectFadeHandler)FindObjectOfType(typeof(ObjectFadeHandler));
    }


    public override void Start()
    {
        base.Start();
    }


    public override void Update()
    {
        int i;
        int j;
        int m;
        if (Application.isPlaying)
        {
            // dataLoaded turns true once, on the first frame the language XML is present.
            if (!dataLoaded)
            {
                if (kData.language.dataXML != null)
                {
                    dataLoaded = true;
                }
            }
            
            // Without a feedback component, a rated answer moves straight on through DoWhatNext.
            if (!feedback && answerRating != QuizRating.Pending)
            {
                DoWhatNext();
            }
            if (isActive)
            {
                commonClickHandler.Update();
                if (commonClickHandler.leftButton.click)
                {
                    kCameraControl cameraControl = k.cameraManager.GetCurrentCamera();
                    RaycastHit[] raycastHits = null;
                    // Only layers the current camera renders can be hit, and there is no distance
                    // limit.
                    raycastHits = Physics.RaycastAll(cameraControl.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, cameraControl.GetComponent<Camera>().cullingMask);
                    float distance = float.PositiveInfinity;
                    int clickedIndex = -1;
                    // Picks the nearest hit that has a collider; clickedIndex stays -1 when
                    // nothing was hit.
                    for (i = 0; i < raycastHits.Length; i++)
                    {
                        RaycastHit rayHit = raycastHits[i];
                        if (rayHit.collider && rayHit.distance < distance)
                        {
                            distance = rayHit.distance;
                            clickedIndex = i;
                        }
                    }
                    // Clicks are ignored while rightClickObjects is empty, in both modes.
                    if (clickedIndex > -1 && rightClickObjects.Length > 0)
                    {
                        // Returns -1 when the hit collider belongs to no click object, and the
                        // click is then dropped.
                        int index = GetClickObjectIndexByCollider(raycastHits[clickedIndex].collider);
                        if (index > -1)
                        {
                            LogicQuizClickObjectData clickedObject = clickObjects[index];
                            if (IsClickObjectInArray(clickedObject, rightClickObjects))
                            {
                                DoRight(rightClickObjects, clickedObject);
                            }
                            else
                            {
                                DoWrong(rightClickObjects, clickedObject);
                                // After a wrong answer, the view switches to the camera of the
                                // first right object after cameraSwitchDelay.
                                if (rightClickObjects[0] != null)
                                {
                                    if (rightClickObjects[0].camera)
                                    {
                                        StartCoroutine(DoSwitchCamera(rightClickObjects[0].camera.name, cameraSwitchDelay));
                                    }
                                }
                            }
                            // In ClickQuiz, after any answer the question text is rebuilt with the
                            // extra flag and all colliders are disabled, so no second answer can
                            // be given until ResetObjects runs.
                            if (gameType == LogicQuizClickKerekparbiztonsagGameType.ClickQuiz)
                            {
                                windowQuiz.SetQuestion((verticalSpace ? "\n" : "") + GetQuestion(allNodes, currentNode, true) + (verticalSpace ? "\n" : ""));
                                SetCollidersEnabled(false);
                            }
                        }
                    }
                }
                // Clears the click state every frame, clicked or not, so one click is handled
                // once.
                commonClickHandler.Reset();
                for (i = 0; i < flashingIndexes.Length; i++)
                {
                    // flash runs from 0.1 to 0.9 and back. At Time.time 1.0, PingPong gives 1.6 −
                    // 1.0 = 0.6, so flash is 0.7, which is mostly the original color.
                    float flash = Mathf.PingPong(Time.time, 0.8f) + 0.1f;
                    for (j = 0; j < clickObjects[flashingIndexes[i]].objects.Length; j++)
                    {
                        for (m = 0; m < clickObjects[flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials.Length; m++)
                        {
                            // Colors are changed only when the stored original colors have one
                            // entry per material; otherwise that object is not flashed.
                            if (clickObjects[flashingIndexes[i]].originalObjectColors[j].materialColor.Length == clickObjects[flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials.Length)
                            {
                                clickObjects[flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials[m].color = Color.Lerp(clickObjects[flashingIndexes[i]].flashObjectColor, clickObjects[flashingIndexes[i]].originalObjectColors[j].materialColor[m], flash);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Outside play mode, setting edit.createReferences runs CreateReferences once, and the
            // flag is then cleared.
            if (edit.createReferences)
            {
                CreateReferences();
                edit.createReferences = false;
            }
        }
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
    /// Restores each object's stored material colors, re-enables colliders and empties
    /// flashingIndexes, which stops the flashing loop in Update.
    /// </summary>
    public override void ResetObjects()
    {
        int i;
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
        flashingIndexes = new int[] {};
    }


    /// <summary>
    /// Used in Info mode. Text and image come from the arrays aligned by DoShowQuestion, and
    /// colliders are re-enabled so further objects can be clicked.
    /// </summary>
    public override void ShowInfo(LogicQuizClickObjectData clickedObject)
    {
        DoShowQuestion();
        windowQuiz.SetQuestion(GetInfoText(clickedObject));
        ((WindowQuizImageKerekparBiztonsag)windowQuiz.GetComponent(typeof(WindowQuizImageKerekparBiztonsag))).SetImage(GetInfoImage(clickedObject));
        // A window that is already shown or fading in is left as it is.
        if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
        {
            windowQuiz.Show();
        }
        SetCollidersEnabled(true);
    }


    public override string GetInfoText(LogicQuizClickObjectData clickedObject)
    {
        int i;
        // Matches by reference and stops at the shorter of the two arrays; returns an empty string
        // when nothing matches.
        for (i = 0; i < rightClickObjects.Length && i < infoTexts.Length; i++)
        {
            if (clickedObject == rightClickObjects[i])
            {
                return infoTexts[i];
            }
        }
        return "";
    }


    public override Texture2D GetInfoImage(LogicQuizClickObjectData clickedObject)
    {
        int i;
        // Same lookup as GetInfoText but for images; returns null when nothing matches.
        for (i = 0; i < rightClickObjects.Length && i < infoImages.Length; i++)
        {
            if (clickedObject == rightClickObjects[i])
            {
                return infoImages[i];
            }
        }
        return null;
    }


    /// <summary>
    /// Toggles only the click component, so the objects stay active and visible.
    /// </summary>
    public override void SetCollidersEnabled(bool _enabled)
    {
        int i;
        for (i = 0; i < clickObjects.Length; i++)
        {
            if (clickObjects[i].click)
            {
                clickObjects[i].click.enabled = _enabled;
            }
        }
    }


    /// <summary>
    /// Unlike SetCollidersEnabled, deactivates the click GameObject and hides the object's
    /// renderer.
    /// </summary>
    public override void SetCollidersActive(bool _enabled)
    {
        int i;
        for (i = 0; i < clickObjects.Length; i++)
        {
            if (clickObjects[i].click)
            {
                clickObjects[i].click.gameObject.SetActive(_enabled);
                clickObjects[i].@object.GetComponent<Renderer>().enabled = _enabled;
            }
        }
    }


    /// <summary>
    /// Does nothing unless both the info object and the fade handler exist. Each right object's
    /// clicker and renderer are hidden and the info object's renderer is shown, with the fade
    /// handler refreshed before and after.
    /// </summary>
    public override void ShowInfoObject(LogicQuizClickObjectData[] rightClickObjects)
    {
        GameObject infoObject = null;
        int i;
        for (i = 0; i < rightClickObjects.Length; i++)
        {
            // The same info object is looked up for every right object, because the id does not
            // depend on i.
            infoObject = GetInfoObject(rightInfoObjectId);
            if (infoObject && objectFadeHandler)
            {
                objectFadeHandler.UpdateFadeObjects();
                rightClickObjects[i].click.enabled = false;
                rightClickObjects[i].click.gameObject.SetActive(false);
                if (rightClickObjects[i].@object.GetComponent<Renderer>())
                {
                    rightClickObjects[i].@object.GetComponent<Renderer>().enabled = false;
                }
                if (infoObject.GetComponent<Renderer>())
                {
                    infoObject.GetComponent<Renderer>().enabled = true;
                }
                objectFadeHandler.UpdateFadeObjects();
            }
        }
    }


    public override GameObject GetInfoObject(string rightInfoObjectId)
    {
        int i;
        for (i = 0; i < infoObjects.Length; i++)
        {
            // Exact name match against prefix plus id; the first match wins, otherwise null.
            if (infoObjects[i].name == infoObjectPrefix + rightInfoObjectId)
            {
                return infoObjects[i];
            }
        }
        return null;
    }


    public override void DoRight(LogicQuizClickObjectData[] rightClickObjects)
    {
        // Passes no clicked object, so Info mode gets ShowInfo(null).
        DoRight(rightClickObjects, null);
    }


    public override void DoRight(LogicQuizClickObjectData[] rightClickObjects, LogicQuizClickObjectData clickedObject)
    {
        if (gameType == LogicQuizClickKerekparbiztonsagGameType.ClickQuiz)
        {
            // ClickQuiz scores through the base logic first, then reveals the info object.
            base.DoRight();
            ShowInfoObject(rightClickObjects);
        }
        else
        {
            if (gameType == LogicQuizClickKerekparbiztonsagGameType.Info)
            {
                ShowInfo(clickedObject);
            }
        }
    }


    public override void DoWrong(LogicQuizClickObjectData[] rightClickObjects, LogicQuizClickObjectData wrongClickObject)
    {
        // Only ClickQuiz reacts, so in Info mode a click on an unlisted object does nothing.
        if (gameType == LogicQuizClickKerekparbiztonsagGameType.ClickQuiz)
        {
            base.DoWrong();
            ShowInfoObject(rightClickObjects);
        }
    }


    public override Texture2D GetImage(string imageId)
    {
        int i;
        for (i = 0; i < images.Length; i++)
        {
            // Matches the texture's asset name exactly; returns null when nothing matches or the
            // id is not set.
            if (images[i].name == imageId)
            {
                return images[i];
            }
        }
        return null;
    }


    public override IEnumerator DoShowQuestion(int shuffle)
    {
        // Polls every half second until a current node exists.
        while (currentNode == null)
        {
            yield return new WaitForSeconds(0.5f);
        }
        string clickName = "";
        int i;
        int j;
        if (windowQuiz && gotNodes && currentNode != null)
        {
            // The title and image are set only when the root node has a "cim" attribute.
            if (allNodes.HasAttribute("cim") && windowQuiz)
            {
                WindowQuizImageKerekparBiztonsag windowQuizImage = (WindowQuizImageKerekparBiztonsag)windowQuiz.GetComponent(typeof(WindowQuizImageKerekparBiztonsag));
                if (currentNode.HasAttribute(imageIdAttributeName))
                {
                    imageId = currentNode.attributes[imageIdAttributeName];
                }
                if (windowQuizImage)
                {
                    windowQuizImage.SetTitle(allNodes.attributes["cim"]);
                    windowQuizImage.SetImage(GetImage(imageId));
                }
            }
            if (gameType == LogicQuizClickKerekparbiztonsagGameType.ClickQuiz)
            {
                windowQuiz.SetQuestion((verticalSpace ? "\n" : "") + GetQuestion(allNodes, currentNode) + (verticalSpace ? "\n" : ""));
                // Rebuilt for each question. E.g. with a "," delimiter and clickPrefix "click",
                // the attribute "3,5" selects the click objects named "click3" and "click5".
                rightClickObjects = new LogicQuizClickObjectData[] {};
                if (currentNode.HasAttribute(clickAttributeName))
                {
                    clickName = currentNode.attributes[clickAttributeName];
                    Debug.Log(clickName);
                    // Only the first character of clickAttributeNameDelimiter is used to split.
                    // clickPrefix is added to each field when the fields are compared.
                    string[] clickNameFields = clickName.Split(clickAttributeNameDelimiter[0]);
                    for (i = 0; i < clickObjects.Length; i++)
                    {
                        if (clickObjects[i] != null && clickObjects[i].click && IsStringInArray(clickObjects[i].click.name, clickNameFields, clickPrefix))
                        {
                            rightClickObjects = rightClickObjects.Concat(new LogicQuizClickObjectData[] {clickObjects[i]}).ToArray();
                        }
                    }
                }
                // Takes the whole attribute, so for "3,5" GetInfoObject searches for
                // infoObjectPrefix + "3,5".
                rightInfoObjectId = currentNode.attributes[clickAttributeName];
                DoShowScore();
                if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
                {
                    windowQuiz.Show();
                }
            }
            else
            {
                // One entry per child node is appended to all three arrays, so they stay aligned.
                // A missing name or type attribute adds as empty text, and a failed lookup adds a
                // null click object or image.
                infoTexts = new string[] {};
                infoImages = new Texture2D[] {};
                rightClickObjects = new LogicQuizClickObjectData[] {};
                for (i = 0; i < allNodes.children.Length; i++)
                {
                    // currentNode is left pointing at the last child after this loop.
                    currentNode = allNodes.children[i];
                    string infoName = null;
                    string infoType = null;
                    if (currentNode.HasAttribute(infoNameAttribute))
                    {
                        infoName = currentNode.attributes[infoNameAttribute];
                    }
                    if (currentNode.HasAttribute(infoTypeAttribute))
                    {
                        infoType = currentNode.attributes[infoTypeAttribute];
                    }
                    if (currentNode.HasAttribute(imageIdAttributeName))
                    {
                        imageId = currentNode.attributes[imageIdAttributeName];
                    }
                    if (currentNode.HasAttribute(clickAttributeName))
                    {
                        // A node without a click attribute reuses the previous node's clickName.
                        clickName = currentNode.attributes[clickAttributeName];
                    }
                    infoImages = infoImages.Concat(new Texture2D[] {GetImage(imageId)}).ToArray();
                    // The text is the name, a blank line, then the type.
                    infoTexts = infoTexts.Concat(new string[] {(infoName + "\n\n") + infoType}).ToArray();
                    rightClickObjects = rightClickObjects.Concat(new LogicQuizClickObjectData[] {GetClickObject(clickName)}).ToArray();
                }
            }
        }
        if (feedback)
        {
            feedback.PrepareFeedback();
        }
    }


    public override bool IsStringInArray(string s, string[] array)
    {
        return IsStringInArray(s, array, "");
    }


    /// <summary>
    /// True when prefix + element equals s, e.g. prefix "click" and element "3" match "click3"; an
    /// empty array gives false.
    /// </summary>
    public override bool IsStringInArray(string s, string[] array, string arrayPrefix)
    {
        int i = 0;
        for (i = 0; i < array.Length; i++)
        {
            if (arrayPrefix + array[i] == s)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Matches by suffix: the last id.Length characters of each object name are compared with id,
    /// so "12" matches both "obj12" and "obj112", and the first in array order wins. An id longer
    /// than a name gives a negative start, and Substring throws.
    /// </summary>
    public override LogicQuizClickObjectData GetClickObject(string id)
    {
        int i;
        string text = null;
        for (i = 0; i < clickObjects.Length; i++)
        {
            string clickObjectName = clickObjects[i].@object.name;
            int clickObjectNameStartPosition = (clickObjectName.Length - id.Length);
            string clickObjectIdInName = clickObjectName.Substring(clickObjectNameStartPosition, id.Length);
            if (id == clickObjectIdInName)
            {
                return clickObjects[i];
            }
        }
        Debug.Log(text);
        return null;
    }
}
