/*
 * Runs a click-to-answer quiz in which the player answers each question by clicking scene objects,
 * and tints those objects to show right and wrong answers. In the editor, it pairs mesh children
 * with collider children by name and builds labels for the inspector. In play mode, Awake saves
 * each object's renderer colours. DoShowQuestion then reads the current XML node to decide which
 * colliders are right, hidden or ordered into steps. Update grades left clicks with a raycast and
 * keeps flashing objects pulsing until ResetObjects restores the saved colours. The arrays of
 * click entries, right entries and flashing indexes are shared state that these methods rebuild in
 * this order.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
[ExecuteInEditMode()]
public class LogicQuizClick : LogicQuiz
{
    [NonSerialized]
    public static string version = "1.0.1";
    /// <summary>
    /// When true, the question text is wrapped in a leading and a trailing newline each time it is
    /// set.
    /// </summary>
    public bool verticalSpace = true;
    /// <summary>
    /// Delay in seconds before switching to the first right entry's camera after a wrong answer in
    /// the non-queue mode.
    /// </summary>
    public float cameraSwitchDelay = 1.0f;
    /// <summary>
    /// Node attribute listing the right collider names; numbered variants such as this name plus 1,
    /// plus 2 define ordered steps instead.
    /// </summary>
    public string clickAttributeName = "nolang_click";
    /// <summary>
    /// Only the first character of this string is used as the split separator.
    /// </summary>
    public string clickAttributeNameDelimiter = ";";
    /// <summary>
    /// Node attribute whose text is appended under the question once a click is graded; numbered
    /// variants give one title per queue step.
    /// </summary>
    public string clickTitleAttributeName = "nev";
    public string hiddenClickAttributeName = "nolang_hidden_click";
    /// <summary>
    /// Each channel is divided by 255, so this is a mid green; wrongColor mirrors it as a mid red.
    /// </summary>
    public Color rightColor = new Color(50.0f / 255, 180.0f / 255, 50.0f / 255);
    public Color wrongColor = new Color(180.0f / 255, 50.0f / 255, 50.0f / 255);
    public LogicQuizClickObjectData[] clickObjects = new LogicQuizClickObjectData[0];
    public LogicQuizClickCameraData[] cameraData = new LogicQuizClickCameraData[0];
    public LogicQuizClickEdit edit = new LogicQuizClickEdit();
    /// <summary>
    /// Attribute read from both the root node and the current node and concatenated into the
    /// question text.
    /// </summary>
    protected string questionAttributeName = "kerdes";
    /// <summary>
    /// Rebuilt by DoShowQuestion: either every entry named in the click attribute, or a single
    /// synthetic queue entry holding the ordered steps.
    /// </summary>
    protected LogicQuizClickObjectData[] rightClickObjects = new LogicQuizClickObjectData[0];
    protected CommonClickHandler commonClickHandler;
    /// <summary>
    /// Indexes into clickObjects that Update pulses each frame; FlashObject appends without
    /// checking, so an index can appear more than once.
    /// </summary>
    protected int[] flashingIndexes = new int[0];
    private LogicQuizClickObjectData queueClickObject;
    private int queueIndex;
    private LogicQuizClickObjectData[] clickObjectsByQueue;
    /// <summary>
    /// doRight and doWrong are cleared at the start of every playing frame and only describe the
    /// click handled in that frame.
    /// </summary>
    private bool doRight;
    private bool doWrong;
    private int clickedObjectIndex;
    private int[] clickedObjectIndexes = new int[0];
    private LogicQuizClickObjectData clickedObject;
    /// <summary>
    /// In play mode, Awake fills each entry's parallel arrays objects and originalObjectColors, one
    /// slot per Renderer found under the entry's object. ResetObjects and the flash loop rely on
    /// slot j of one array matching slot j of the other. It then disables all colliders until a
    /// question enables them. Outside play mode, it refreshes the inspector labels.
    /// </summary>
    public override void Awake()
    {
        if (Application.isPlaying)
        {
            base.Awake();
            int i = 0;
            int j = 0;
            commonClickHandler = new CommonClickHandler(10, 0.025f);
            for (i = 0; i < clickObjects.Length; i++)
            {
                clickObjects[i].index = i;
                if (clickObjects[i] != null && clickObjects[i].@object)
                {
                    clickObjects[i].objects = new GameObject[0];
                    clickObjects[i].originalObjectColors = new LogicQuizClickObjectColorData[0];
                    // GetComponentsInChildren also returns a Renderer on the object itself, so a
                    // single-mesh entry still gets one slot.
                    Component[] renderers = clickObjects[i].@object.GetComponentsInChildren(typeof(Renderer));
                    for (j = 0; j < renderers.Length; ++j)
                    {
                        clickObjects[i].objects = ((GameObject[])(RuntimeServices.AddArrays(typeof(GameObject), clickObjects[i].objects, (new GameObject[]{((Renderer)renderers[j]).gameObject}))));
                        clickObjects[i].originalObjectColors = ((LogicQuizClickObjectColorData[])(RuntimeServices.AddArrays(typeof(LogicQuizClickObjectColorData), clickObjects[i].originalObjectColors, (new LogicQuizClickObjectColorData[]{new LogicQuizClickObjectColorData(((Renderer)renderers[j]))}))));
                    }
                }
            }
            // Colliders stay off until DoShowQuestion calls UpdateClickObjectsVisibility, so
            // nothing can be clicked before a question is shown.
            SetCollidersEnabled(false);
            HideClickMeshes();
        }
        else
        {
            UpdateReferences();
        }
    }
    /// <summary>
    /// Hides the click collider's own renderer only when the collider sits on a separate object
    /// from the mesh; a mesh that is its own collider stays visible.
    /// </summary>
    public override void HideClickMeshes()
    {
        int i = 0;
        for (i = 0; i < clickObjects.Length; i++)
        {
            if (clickObjects[i] != null && clickObjects[i].@object && clickObjects[i].click && clickObjects[i].@object != clickObjects[i].click.gameObject && clickObjects[i].click.GetComponent<Renderer>())
            {
                clickObjects[i].click.GetComponent<Renderer>().enabled = false;
            }
        }
    }
    /// <summary>
    /// Rebuilds clickObjects from scratch, so any hand-made entries are discarded. Each descendant
    /// of meshParent is paired with the first descendant of clickParent whose name equals
    /// clickPrefix plus the mesh name and which has a Collider. For example, a prefix of "c_" pairs
    /// mesh "Door" with "c_Door". A mesh with no such partner gets no entry.
    /// </summary>
    public override void CreateReferences()
    {
        clickObjects = new LogicQuizClickObjectData[0];
        int i = 0;
        int j = 0;
        GameObject[] meshChildren = new GameObject[0];
        GameObject[] clickChildren = new GameObject[0];
        if (edit.meshParent)
        {
            Component[] meshChildrenTransforms = edit.meshParent.GetComponentsInChildren(typeof(Transform));
            for (int k = 0; k < meshChildrenTransforms.Length; ++k)
            {
                // GetComponentsInChildren includes the parent's own Transform, which is skipped so
                // that only descendants are candidates.
                if (edit.meshParent.transform != ((Transform)meshChildrenTransforms[k]))
                {
                    meshChildren = ((GameObject[])(RuntimeServices.AddArrays(typeof(GameObject), meshChildren, (new GameObject[]{((Transform)meshChildrenTransforms[k]).gameObject}))));
                }
            }
        }
        if (edit.clickParent)
        {
            Component[] clickChildrenTransforms = edit.clickParent.GetComponentsInChildren(typeof(Transform));
            for (int k = 0; k < clickChildrenTransforms.Length; ++k)
            {
                if (edit.clickParent.transform != ((Transform)clickChildrenTransforms[k]))
                {
                    clickChildren = ((GameObject[])(RuntimeServices.AddArrays(typeof(GameObject), clickChildren, (new GameObject[]{((Transform)clickChildrenTransforms[k]).gameObject}))));
                }
            }
        }
        // Both parents must be set; if either is missing, clickObjects stays empty.
        if (edit.meshParent && edit.clickParent)
        {
            for (i = 0; i < meshChildren.Length; i++)
            {
                for (j = 0; j < clickChildren.Length; j++)
                {
                    if (edit.clickPrefix + meshChildren[i].name == clickChildren[j].name && clickChildren[j].GetComponent<Collider>())
                    {
                        LogicQuizClickObjectData clickObject = new LogicQuizClickObjectData();
                        clickObject.@object = meshChildren[i];
                        clickObject.click = clickChildren[j].GetComponent<Collider>();
                        if (clickObject.click)
                        {
                            clickObject.name = clickObject.click.name;
                        }
                        clickObjects = ((LogicQuizClickObjectData[])(RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), clickObjects, (new LogicQuizClickObjectData[]{clickObject}))));
                        // Only the first matching collider is used for each mesh.
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Builds inspector labels only: an entry at index 3 with collider "Lid" becomes "3# Lid", and
    /// a camera "CamA" with visible clicks c1 and c2 becomes "CamA - c1 c2".
    /// </summary>
    public override void UpdateReferences()
    {
        int i = 0;
        int j = 0;
        for (i = 0; i < clickObjects.Length; i++)
        {
            if (clickObjects[i].click)
            {
                clickObjects[i].name = i + "# " + clickObjects[i].click.name;
            }
        }
        for (i = 0; i < cameraData.Length; i++)
        {
            cameraData[i].name = cameraData[i].camera.name + " -";
            for (j = 0; j < cameraData[i].visibleClicks.Length; j++)
            {
                cameraData[i].name = cameraData[i].name + (" " + cameraData[i].visibleClicks[j].name);
            }
        }
    }
    public override void DoEnterLogic(bool needReset)
    {
        base.DoEnterLogic(needReset);
        ResetObjects();
    }
    public override void DoExitLogic(bool needReset)
    {
        base.DoExitLogic(needReset);
        ResetObjects();
    }
    public override void DoContinueLogic()
    {
        base.DoContinueLogic();
        ResetObjects();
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
        ResetMainCamera();
    }
    /// <summary>
    /// Falls back to mainCamera and returns the first cameraData entry that shows the current state
    /// exactly. Every collider in its visibleClicks list must be enabled, and no enabled click
    /// collider may be missing from that list. For example, if camera A lists c1 and c2, and c3 is
    /// hidden and therefore disabled, A is chosen while c1 and c2 are enabled.
    /// </summary>
    public override kCameraControl GetAppropriateClickCamera()
    {
        kCameraControl camera = null;
        if (mainCamera)
        {
            camera = mainCamera;
        }
        int i = 0;
        int j = 0;
        for (i = 0; i < cameraData.Length; i++)
        {
            bool allInCam = true;
            for (j = 0; j < cameraData[i].visibleClicks.Length; j++)
            {
                if (!cameraData[i].visibleClicks[j].enabled)
                {
                    allInCam = false;
                    break;
                }
            }
            bool incorrectsNotInCam = true;
            for (j = 0; j < clickObjects.Length; j++)
            {
                // Any enabled collider outside the camera's list disqualifies it, because that
                // clickable object would not be covered by this view.
                if (!IsColliderInArray(clickObjects[j].click, cameraData[i].visibleClicks) && clickObjects[j].click.enabled)
                {
                    incorrectsNotInCam = false;
                    break;
                }
            }
            if (allInCam && incorrectsNotInCam)
            {
                camera = cameraData[i].camera;
                break;
            }
        }
        return camera;
    }
    public override void ResetMainCamera()
    {
        kCameraControl camera = GetAppropriateClickCamera();
        if (camera)
        {
            DoSwitchCamera(camera.name);
        }
    }
    /// <summary>
    /// Hidden entries stay disabled even when enabling, so a hidden object can never be clicked.
    /// </summary>
    public override void SetCollidersEnabled(bool _enabled)
    {
        int i = 0;
        for (i = 0; i < clickObjects.Length; i++)
        {
            if (clickObjects[i].click)
            {
                clickObjects[i].click.enabled = _enabled && !clickObjects[i].hidden;
            }
        }
    }
    /// <summary>
    /// During play, each frame grades at most one left click while the logic is active, then
    /// advances the colour pulse of every flashing object. Outside play, it only runs
    /// CreateReferences when the inspector switch is set, and clears the switch so it fires once.
    /// </summary>
    public override void Update()
    {
        if (Application.isPlaying)
        {
            base.Update();
            int i = 0;
            int j = 0;
            int k = 0;
            doRight = false;
            doWrong = false;
            clickedObjectIndex = -1;
            clickedObjectIndexes = new int[0];
            if (isActive)
            {
                commonClickHandler.Update();
                if (commonClickHandler.leftButton.click)
                {
                    kCameraControl currentCamera = global::k.cameraManager.GetCurrentCamera();
                    RaycastHit[] hits = null;
                    // Casts against the current camera's culling mask, so only layers that camera
                    // renders can be hit.
                    hits = Physics.RaycastAll(currentCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, currentCamera.GetComponent<Camera>().cullingMask);
                    float minDistance = float.PositiveInfinity;
                    int minDistanceIndex = -1;
                    for (i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].collider)
                        {
                            // Tracks the nearest hit by distance; every hit that is a click entry
                            // is also collected, in hit order, for the non-queue mode.
                            if (!(hits[i].distance >= minDistance))
                            {
                                minDistance = hits[i].distance;
                                minDistanceIndex = i;
                            }
                            // clickedObjectIndex is overwritten on every hit here and is
                            // reassigned before it is used in either grading branch.
                            clickedObjectIndex = GetClickObjectIndexByCollider(hits[i].collider);
                            if (clickedObjectIndex > -1)
                            {
                                clickedObjectIndexes = ((int[])(RuntimeServices.AddArrays(typeof(int), clickedObjectIndexes, (new int[]{clickedObjectIndex}))));
                            }
                        }
                    }
                    // A click that hits nothing, or arrives while no right entries exist, is not
                    // graded at all.
                    if (minDistanceIndex > -1 && rightClickObjects.Length > 0)
                    {
                        // Queue mode applies when the only right entry is the synthetic one built
                        // from numbered click attributes.
                        if (rightClickObjects.Length == 1 && rightClickObjects[0].queue)
                        {
                            // The sequence is graded against the nearest hit only. If that
                            // collider is not a click entry the index is -1, and the click is
                            // ignored.
                            clickedObjectIndex = GetClickObjectIndexByCollider(hits[minDistanceIndex].collider);
                            if (clickedObjectIndex > -1)
                            {
                            clickedObject = clickObjects[clickedObjectIndex];
                            queueClickObject = rightClickObjects[0];
                            queueIndex = 0;
                            // Finds the first step whose index list is still non-empty; cleared
                            // lists mark steps already answered. The loop handles only that step
                            // and then breaks.
                            for (i = 0; i < queueClickObject.queueIndexes.Length; i++)
                            {
                                if (queueClickObject.queueIndexes[i].list.Length > 0)
                                {
                                    queueIndex = i;
                                    clickObjectsByQueue = new LogicQuizClickObjectData[0];
                                    for (j = 0; j < queueClickObject.queueIndexes[queueIndex].list.Length; j++)
                                    {
                                        clickObjectsByQueue = ((LogicQuizClickObjectData[])(RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), clickObjectsByQueue, (new LogicQuizClickObjectData[]{clickObjects[queueClickObject.queueIndexes[queueIndex].list[j]]}))));
                                    }
                                    if (IsClickObjectInArray(clickedObject, clickObjectsByQueue))
                                    {
                                        // A right click on the last step completes the answer. On
                                        // an earlier step, its objects are flashed, their
                                        // colliders are disabled and its list is emptied, so the
                                        // next click is checked against the following step.
                                        if (i == queueClickObject.queueIndexes.Length - 1)
                                        {
                                            for (j = 0; j < clickObjectsByQueue.Length; j++)
                                            {
                                                FlashObject(clickObjectsByQueue[j], rightColor, GetClickObjectIndexByCollider(clickObjectsByQueue[j].click));
                                            }
                                            base.DoRight();
                                            SetCollidersEnabled(false);
                                        }
                                        else
                                        {
                                            for (j = 0; j < clickObjectsByQueue.Length; j++)
                                            {
                                                FlashObject(clickObjectsByQueue[j], rightColor, GetClickObjectIndexByCollider(clickObjectsByQueue[j].click));
                                                clickObjectsByQueue[j].click.enabled = false;
                                            }
                                            // Emptying the list is what advances the sequence; the
                                            // synthetic entry is rebuilt by the next
                                            // DoShowQuestion, so the cleared steps do not carry
                                            // over.
                                            queueClickObject.queueIndexes[queueIndex].list = new int[0];
                                        }
                                    }
                                    else
                                    {
                                        // On a wrong click, the objects of the expected step flash
                                        // in the right colour, the clicked one flashes in the
                                        // wrong colour, and all colliders are disabled, which ends
                                        // the question.
                                        for (j = 0; j < clickObjectsByQueue.Length; j++)
                                        {
                                            FlashObject(clickObjectsByQueue[j], rightColor, GetClickObjectIndexByCollider(clickObjectsByQueue[j].click));
                                        }
                                        FlashObject(clickedObject, wrongColor, clickedObjectIndex);
                                        base.DoWrong();
                                        SetCollidersEnabled(false);
                                    }
                                    break;
                                }
                            }
                            // Titles are requested for steps 1 through queueIndex+1. For example,
                            // a click graded on the third step gives [1, 2, 3], so three numbered
                            // titles are shown.
                            int[] questionIndexes = new int[0];
                            for (i = 0; i <= queueIndex; i++)
                            {
                                questionIndexes = ((int[])(RuntimeServices.AddArrays(typeof(int), questionIndexes, (new int[]{i + 1}))));
                            }
                            windowQuiz.SetQuestion(((verticalSpace) ? "\n" : string.Empty) + GetQuestion(allNodes, currentNode, true, questionIndexes) + ((verticalSpace) ? "\n" : string.Empty));
                            }
                        }
                        else
                        {
                            doRight = false;
                            doWrong = false;
                            // Any collected hit that is a right entry wins, even if a wrong entry
                            // is nearer. Otherwise doWrong stays set, and clickedObject is the
                            // last wrong entry in hit order. Hits that are not click entries leave
                            // both flags false.
                            for (k = 0; k < clickedObjectIndexes.Length; k++)
                            {
                                clickedObjectIndex = clickedObjectIndexes[k];
                                clickedObject = clickObjects[clickedObjectIndex];
                                if (IsClickObjectInArray(clickedObject, rightClickObjects))
                                {
                                    doRight = true;
                                    doWrong = false;
                                    break;
                                }
                                else
                                {
                                    doWrong = true;
                                    doRight = false;
                                }
                            }
                            if (doRight)
                            {
                                DoRight(rightClickObjects);
                            }
                            if (doWrong)
                            {
                                DoWrong(rightClickObjects, clickedObject);
                                if (rightClickObjects[0] != null && rightClickObjects[0].camera)
                                {
                                    // The camera switch runs as a coroutine so it waits
                                    // cameraSwitchDelay seconds while the flashes play.
                                    StartCoroutine_Auto(DoSwitchCamera(rightClickObjects[0].camera.name, cameraSwitchDelay));
                                }
                            }
                            if (doRight || doWrong)
                            {
                                windowQuiz.SetQuestion(((verticalSpace) ? "\n" : string.Empty) + GetQuestion(allNodes, currentNode, true) + ((verticalSpace) ? "\n" : string.Empty));
                                SetCollidersEnabled(false);
                            }
                        }
                    }
                }
                // The pulse runs every active frame, not only on clicks.
                commonClickHandler.Reset();
                for (i = 0; i < flashingIndexes.Length; i++)
                {
                    // PingPong(Time.time, 0.8) climbs from 0 to 0.8 and back, so percent stays
                    // between 0.1 and 0.9; at Time.time 1.0 it is 0.6 + 0.1 = 0.7, which places
                    // the colour 70% of the way from the flash colour to the original.
                    float percent = Mathf.PingPong(Time.time, 0.8f) + 0.1f;
                    for (j = 0; j < clickObjects[flashingIndexes[i]].objects.Length; j++)
                    {
                        for (k = 0; k < clickObjects[flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials.Length; k++)
                        {
                            // Only renderers whose saved colour count still matches their material
                            // count are animated, so materialColor[k] stays in range.
                            if (clickObjects[flashingIndexes[i]].originalObjectColors[j].materialColor.Length == clickObjects[flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials.Length)
                            {
                                clickObjects[flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials[k].color = Color.Lerp(clickObjects[flashingIndexes[i]].flashObjectColor, clickObjects[flashingIndexes[i]].originalObjectColors[j].materialColor[k], percent);
                            }
                        }
                    }
                }
            }
        }
        else if (edit.createReferences)
        {
            CreateReferences();
            edit.createReferences = false;
        }
    }
    /// <summary>
    /// Entries are matched by their mesh object, not by reference, so the synthetic queue entry or
    /// any copy with the same object counts as present.
    /// </summary>
    public override bool IsClickObjectInArray(LogicQuizClickObjectData clickObject, LogicQuizClickObjectData[] array)
    {
        int i = 0;
        for (i = 0; i < array.Length; i++)
        {
            if (array[i].@object == clickObject.@object)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the first entry whose collider is this one, or -1 when the collider belongs to no
    /// entry.
    /// </summary>
    public override int GetClickObjectIndexByCollider(Collider collider)
    {
        int i = 0;
        for (i = 0; i < clickObjects.Length; i++)
        {
            if (clickObjects[i].click == collider)
            {
                return i;
            }
        }
        return -1;
    }
    public override bool IsStringInArray(string s, string[] array)
    {
        int i = 0;
        for (i = 0; i < array.Length; i++)
        {
            if (array[i] == s)
            {
                return true;
            }
        }
        return false;
    }
    public override bool IsColliderInArray(Collider collider, Collider[] array)
    {
        int i = 0;
        for (i = 0; i < array.Length; i++)
        {
            if (array[i] == collider)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Flashes every right entry that has a collider; this is the path taken by non-queue answers.
    /// </summary>
    public override void DoRight(LogicQuizClickObjectData[] rightClickObjects)
    {
        base.DoRight();
        FlashRight(rightClickObjects);
    }
    public override void FlashRight(LogicQuizClickObjectData[] rightClickObjects)
    {
        int i = 0;
        for (i = 0; i < rightClickObjects.Length; i++)
        {
            if (rightClickObjects[i].click)
            {
                FlashObject(rightClickObjects[i], rightColor, GetClickObjectIndexByCollider(rightClickObjects[i].click));
            }
        }
    }
    /// <summary>
    /// Shows the expected answers in the right colour as well as the clicked one in the wrong
    /// colour; an entry without a collider is not flashed.
    /// </summary>
    public override void DoWrong(LogicQuizClickObjectData[] rightClickObjects, LogicQuizClickObjectData wrongClickObject)
    {
        base.DoWrong();
        FlashRight(rightClickObjects);
        if (wrongClickObject.click)
        {
            FlashObject(wrongClickObject, wrongColor, GetClickObjectIndexByCollider(wrongClickObject.click));
        }
    }
    /// <summary>
    /// These index-based variants flash clickObjects entries directly, without looking them up by
    /// collider.
    /// </summary>
    public override void DoRight(int clickObjectRight)
    {
        base.DoRight();
        FlashObject(clickObjects[clickObjectRight], rightColor, clickObjectRight);
    }
    public override void DoWrong(int clickObjectRight, int clickObjectWrong)
    {
        base.DoWrong();
        FlashObject(clickObjects[clickObjectRight], rightColor, clickObjectRight);
        FlashObject(clickObjects[clickObjectWrong], wrongColor, clickObjectWrong);
    }
    /// <summary>
    /// Restores every saved material colour, re-enables the colliders of entries that are not
    /// hidden, and stops all flashing. The enter, exit, continue and reset paths use it to return
    /// objects to their resting state.
    /// </summary>
    public override void ResetObjects()
    {
        int i = 0;
        int j = 0;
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
    /// <summary>
    /// Stops at the shorter of the two arrays, so a renderer whose material count has changed is
    /// only partly restored.
    /// </summary>
    public override void SetMaterialColor(Renderer renderer, LogicQuizClickObjectColorData colorData)
    {
        int i = 0;
        for (i = 0; i < renderer.materials.Length && i < colorData.materialColor.Length; i++)
        {
            renderer.materials[i].color = colorData.materialColor[i];
        }
    }
    /// <summary>
    /// Sets the first material of each renderer to the colour at once and records the index. Update
    /// then pulses all materials from this colour back toward the saved colours. A null entry is
    /// ignored.
    /// </summary>
    public override void FlashObject(LogicQuizClickObjectData clickObject, Color color, int clickObjectIndex)
    {
        if (!RuntimeServices.EqualityOperator(clickObject, null))
        {
            int i = 0;
            for (i = 0; i < clickObject.objects.Length; i++)
            {
                clickObject.objects[i].GetComponent<Renderer>().material.color = color;
            }
            clickObject.flashObjectColor = color;
            flashingIndexes = ((int[])(RuntimeServices.AddArrays(typeof(int), flashingIndexes, (new int[]{clickObjectIndex}))));
        }
    }
    public override string GetQuestion(XMLNode allNodes, XMLNode currentNode)
    {
        return GetQuestion(allNodes, currentNode, false);
    }
    public override string GetQuestion(XMLNode allNodes, XMLNode currentNode, bool includeClickTitle)
    {
        return GetQuestion(allNodes, currentNode, includeClickTitle, new int[0]);
    }
    /// <summary>
    /// Joins the question attribute of the root node and then of the current node. When titles are
    /// requested, it appends a blank line plus the titles. For example, queueIndexes [1, 2] reads
    /// the title attribute name suffixed with 1, then a newline, then with 2. The block is added
    /// only if at least one of those attributes exists, and with an empty index array the
    /// unnumbered title is used.
    /// </summary>
    public override string GetQuestion(XMLNode allNodes, XMLNode currentNode, bool includeClickTitle, int[] queueIndexes)
    {
        int i = 0;
        string question = string.Empty;
        if (allNodes.HasAttribute(questionAttributeName))
        {
            question = question + allNodes.attributes[questionAttributeName];
        }
        if (currentNode.HasAttribute(questionAttributeName))
        {
            question = question + currentNode.attributes[questionAttributeName];
        }
        if (includeClickTitle)
        {
            bool add = false;
            string addString = "\n\n";
            if (queueIndexes.Length > 0)
            {
                for (i = 0; i < queueIndexes.Length; i++)
                {
                    if (currentNode.HasAttribute(clickTitleAttributeName + queueIndexes[i]))
                    {
                        add = true;
                        addString = addString + currentNode.attributes[clickTitleAttributeName + queueIndexes[i]];
                    }
                    // The separator is added between positions even if a numbered title is
                    // missing, so a gap leaves an empty line.
                    if (i < queueIndexes.Length - 1)
                    {
                        addString = addString + "\n";
                    }
                }
            }
            else if (currentNode.HasAttribute(clickTitleAttributeName))
            {
                add = true;
                addString = addString + currentNode.attributes[clickTitleAttributeName];
            }
            if (add)
            {
                question = question + addString;
            }
        }
        return question;
    }
    /// <summary>
    /// Coroutine that polls every half second until currentNode is set, then prepares the question.
    /// It shows the text without titles and clears the right list and all hidden flags. It then
    /// rebuilds them from the node's attributes and updates collider and renderer visibility, which
    /// is the step that makes clicking possible again.
    /// </summary>
    public override IEnumerator DoShowQuestion(int shuffle)
    {
        while (RuntimeServices.EqualityOperator(currentNode, null))
        {
            yield return new WaitForSeconds(0.5f);
            UnityEngine.Debug.Log("!currentNode");
        }
        if (windowQuiz && gotNodes && currentNode != null)
        {
            windowQuiz.SetQuestion(((verticalSpace) ? "\n" : string.Empty) + GetQuestion(allNodes, currentNode) + ((verticalSpace) ? "\n" : string.Empty));
            rightClickObjects = new LogicQuizClickObjectData[0];
            for (int i = 0; i < clickObjects.Length; ++i)
            {
                clickObjects[i].hidden = false;
            }
            if (currentNode.HasAttribute(clickAttributeName))
            {
                string clickName = currentNode.attributes[clickAttributeName];
                // A name matches only when it equals a whole field, so "a;b" marks colliders named
                // exactly "a" and "b".
                string[] clickNameFields = clickName.Split(new char[]{clickAttributeNameDelimiter[0]});
                for (int i = 0; i < clickObjects.Length; ++i)
                {
                    if (clickObjects[i] != null && clickObjects[i].click && IsStringInArray(clickObjects[i].click.name, clickNameFields))
                    {
                        rightClickObjects = ((LogicQuizClickObjectData[])(RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), rightClickObjects, (new LogicQuizClickObjectData[]{clickObjects[i]}))));
                    }
                }
                if (currentNode.HasAttribute(hiddenClickAttributeName))
                {
                    string hiddenClickName = currentNode.attributes[hiddenClickAttributeName];
                    string[] hiddenClickNameFields = hiddenClickName.Split(new char[]{clickAttributeNameDelimiter[0]});
                    for (int i = 0; i < clickObjects.Length; ++i)
                    {
                        // This check has no null test on the collider, unlike the right-answer
                        // loop above it.
                        if (IsStringInArray(clickObjects[i].click.name, hiddenClickNameFields))
                        {
                            clickObjects[i].hidden = true;
                        }
                    }
                }
            }
            else
            {
                // This local shadows the field of the same name; Update reaches the entry through
                // rightClickObjects[0]. Steps are read from the click attribute name plus 1, plus
                // 2, and so on, stopping at the first missing number or after 99.
                LogicQuizClickObjectData queueClickObject = new LogicQuizClickObjectData();
                queueClickObject.queue = true;
                for (int i = 1; i < 100; ++i)
                {
                    if (currentNode.HasAttribute(clickAttributeName + i))
                    {
                        string queuedClickName = currentNode.attributes[clickAttributeName + i];
                        string[] queuedClickNameFields = queuedClickName.Split(new char[]{clickAttributeNameDelimiter[0]});
                        // A step is appended even when none of its names match a collider; an
                        // empty step is then skipped by Update as if already answered.
                        queueClickObject.queueIndexes = ((LogicQuizClickObjectQueueIndexData[])(RuntimeServices.AddArrays(typeof(LogicQuizClickObjectQueueIndexData), queueClickObject.queueIndexes, (new LogicQuizClickObjectQueueIndexData[]{new LogicQuizClickObjectQueueIndexData()}))));
                        for (int j = 0; j < clickObjects.Length; j++)
                        {
                            if (clickObjects[j].click && IsStringInArray(clickObjects[j].click.name, queuedClickNameFields))
                            {
                                queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length - 1].list = ((int[])(RuntimeServices.AddArrays(typeof(int), queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length - 1].list, (new int[]{j}))));
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                // The synthetic entry has no object or collider of its own and only carries the
                // step lists.
                rightClickObjects = ((LogicQuizClickObjectData[])(RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), rightClickObjects, (new LogicQuizClickObjectData[]{queueClickObject}))));
            }
            DoShowScore();
            // The window is shown again only if it is disabled or fading out, so a window that is
            // already visible is not restarted.
            if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
            {
                windowQuiz.Show();
            }
        }
        UpdateClickObjectsVisibility();
        if (feedback)
        {
            feedback.PrepareFeedback();
        }
    }
    /// <summary>
    /// Applies the hidden flags to both the collider and every renderer, so a hidden object is
    /// invisible and unclickable, and all others become clickable.
    /// </summary>
    public override void UpdateClickObjectsVisibility()
    {
        int i = 0;
        int j = 0;
        for (i = 0; i < clickObjects.Length; i++)
        {
            clickObjects[i].click.enabled = !clickObjects[i].hidden;
            for (j = 0; j < clickObjects[i].objects.Length; j++)
            {
                if (clickObjects[i].objects[j].GetComponent<Renderer>())
                {
                    clickObjects[i].objects[j].GetComponent<Renderer>().enabled = !clickObjects[i].hidden;
                }
            }
        }
    }
    /// <summary>
    /// Coerces the first parameter to a GameObject; the overload below only logs the click and does
    /// no grading.
    /// </summary>
    public override void ObjectClick(object[] @params)
    {
        GameObject @object = (GameObject)RuntimeServices.Coerce(@params[0], typeof(GameObject));
        ObjectClick(@object);
    }
    public override void ObjectClick(GameObject @object)
    {
        if (isActive)
        {
            print("click: " + @object.name);
        }
        else
        {
            UnityEngine.Debug.LogWarning("ObjectClick() called on inactive logic");
        }
    }
    /// <summary>
    /// Empty override, so this logic sends no quiz items.
    /// </summary>
    protected override void SendQuizItems(bool updateButton)
    {
    }
    /// <summary>
    /// Resets the base logic first, then restores object colours and colliders.
    /// </summary>
    public override void ResetLogic()
    {
        base.ResetLogic();
        ResetObjects();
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
