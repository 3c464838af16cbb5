/*
 * Click-based quiz component that builds on its base class and adds a list of colliders that are
 * switched off on entering the logic and back on at exit. In play mode, Awake records, for each
 * click object, the object and its child renderer objects with their original colors, then hides
 * click meshes and disables colliders. Each frame, Update casts a ray from the mouse, picks the
 * nearest hit, updates the highlight alpha of the click colliders and, on a left click, either
 * opens info for the hit or judges it against rightClickObjects. Flashing entries blend between a
 * flash color and the stored colors. In the editor, Update handles one-shot reference and color
 * requests and rebuilds color group names.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LogicQuizClickTortTopoCsatakNemetorszagKozigazgatas : LogicQuizClickTortTopoCsatak
{
    public Collider[] excludedColliders;
    public LogicQuizClickTortTopoCsatakNemetorszagKozigazgatas()
    {
        // Defaults to an empty array, so the enable loop does nothing when no colliders are
        // assigned.
        this.excludedColliders = new Collider[0];
    }

    public override void Awake()
    {
        this.cameraLinkManager = (CameraLinkManager)UnityEngine.Object.FindObjectOfType(typeof(CameraLinkManager));
        if (UnityEngine.Application.isPlaying)
        {
            int clickIndex = 0;
            this.commonClickHandler = new CommonClickHandler(10f, 0.025f);
            for (clickIndex = 0; clickIndex < this.clickObjects.Length; clickIndex++)
            {
                // Each entry stores its own position in clickObjects.
                this.clickObjects[clickIndex].index = clickIndex;
                if (this.clickObjects[clickIndex] != null && this.clickObjects[clickIndex].@object)
                {
                    // The object itself goes first in both arrays, so objects[0] and
                    // originalObjectColors[0] describe the same renderer.
                    this.clickObjects[clickIndex].objects = new GameObject[0];
                    this.clickObjects[clickIndex].objects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), this.clickObjects[clickIndex].objects, new GameObject[] { this.clickObjects[clickIndex].@object });
                    this.clickObjects[clickIndex].originalObjectColors = new LogicQuizClickObjectColorData[0];
                    this.clickObjects[clickIndex].originalObjectColors = (LogicQuizClickObjectColorData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectColorData), this.clickObjects[clickIndex].originalObjectColors, new LogicQuizClickObjectColorData[] { new LogicQuizClickObjectColorData(this.clickObjects[clickIndex].@object.GetComponent<Renderer>()) });
                    UnityEngine.Component[] componentsInChildren = this.clickObjects[clickIndex].@object.GetComponentsInChildren(typeof(Renderer));
                    int rendererIndex = 0;
                    UnityEngine.Component[] childRenderers = componentsInChildren;
                    // Each child renderer's object and color data are appended in the same step,
                    // which keeps objects[j] aligned with originalObjectColors[j]; the flashing
                    // loop in Update depends on this.
                    for (int count = childRenderers.Length; rendererIndex < count; rendererIndex++)
                    {
                        this.clickObjects[clickIndex].objects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), this.clickObjects[clickIndex].objects, new GameObject[] { ((Renderer)childRenderers[rendererIndex]).gameObject });
                        this.clickObjects[clickIndex].originalObjectColors = (LogicQuizClickObjectColorData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectColorData), this.clickObjects[clickIndex].originalObjectColors, new LogicQuizClickObjectColorData[] { new LogicQuizClickObjectColorData((Renderer)childRenderers[rendererIndex]) });
                    }
                }
            }
            this.SetCollidersEnabled(false);
            this.HideClickMeshes();
            return;
        }
        // Outside play mode, only the references are refreshed.
        this.UpdateReferences();
    }
#pragma warning disable 108,114
    public override void DoEnterLogic(bool needReset)
    {
        base.DoEnterLogic(needReset);
        // Excluded colliders are turned off after the base entry logic has run; DoExitLogic turns
        // them back on after the base exit logic.
        this.SetExcludedCollidersEnabled(false);
    }

    public override void SetExcludedCollidersEnabled(bool state)
    {
        int colliderIndex = 0;
        for (colliderIndex = 0; colliderIndex < this.excludedColliders.Length; colliderIndex++)
        {
            this.excludedColliders[colliderIndex].enabled = state;
        }
    }

    public override void DoExitLogic(bool needReset)
    {
        base.DoExitLogic(needReset);
        this.SetExcludedCollidersEnabled(true);
    }

    /// <summary>
    /// Opens the content for the click object whose object matches the first parameter. If the
    /// parameter is not a GameObject, it is coerced to one first. With an empty array the target
    /// stays null. When clickObjects[2].@object matches, infoId becomes 2. When nothing matches,
    /// nothing changes.
    /// </summary>
    public override void SwitchContent(object[] _params)
    {
        int clickIndex = 0;
        GameObject targetObject = null;
        if (_params.Length > 0)
        {
            object firstParam = _params[0];
            if (!(firstParam is GameObject))
            {
                firstParam = RuntimeServices.Coerce(firstParam, typeof(GameObject));
            }
            targetObject = (GameObject)firstParam;
        }
        for (clickIndex = 0; clickIndex < this.clickObjects.Length; clickIndex++)
        {
            if (this.clickObjects[clickIndex].@object == targetObject)
            {
                this.infoId = clickIndex;
                this.SwitchContent(true);
                break;
            }
        }
    }

    public override void Update()
    {
        // Marks the data as loaded once the language XML exists.
        if (!this.dataLoaded && kData.language.dataXML != null)
        {
            this.dataLoaded = true;
        }
        // Outside feedback, any rating other than Pending moves the quiz on.
        if (!this.feedback && this.answerRating != QuizRating.Pending)
        {
            this.DoWhatNext();
        }
        if (UnityEngine.Application.isPlaying && this.commonClickHandler != null)
        {
            int i = 0;
            int j = 0;
            int m = 0;
            if (this.isActive)
            {
                // RaycastAll returns hits in no set order, so the loop keeps the smallest
                // distance. A strict less-than test keeps the first of equal hits. For distances
                // 5, 2 and 2, nearestIndex is 1; with no hits it stays -1.
                float nearestDistance = float.PositiveInfinity;
                int nearestIndex = -1;
                kCameraControl camera = k.cameraManager.GetCurrentCamera();
                RaycastHit[] allHits = null;
                // The ray runs from the mouse position through the current camera with no length
                // limit. The camera's culling mask is used as the layer mask.
                allHits = Physics.RaycastAll(camera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, camera.GetComponent<Camera>().cullingMask);
                for (i = 0; i < allHits.Length; i++)
                {
                    RaycastHit rch = allHits[i];
                    if (rch.collider && !(rch.distance >= nearestDistance))
                    {
                        nearestDistance = rch.distance;
                        nearestIndex = i;
                    }
                }
                // Highlighting runs only for a positive highlight alpha. The click collider that
                // was hit nearest gets that alpha and every other click collider gets the default
                // alpha.
                if (this.highlightColliderAlpha > 0f)
                {
                    int clickIndex = 0;
                    LogicQuizClickObjectData[] clickList = this.clickObjects;
                    for (int count = clickList.Length; clickIndex < count; clickIndex++)
                    {
                        if (nearestIndex > -1 && allHits[nearestIndex].collider && allHits[nearestIndex].collider && allHits[nearestIndex].collider == clickList[clickIndex].click)
                        {
                            float highlightAlpha = this.highlightColliderAlpha;
                            // Color is a struct, so it is read, its alpha changed, and the whole
                            // value written back to the material.
                            Color materialColor = clickList[clickIndex].click.gameObject.GetComponent<Renderer>().material.color;
                            materialColor.a = highlightAlpha;
                            clickList[clickIndex].click.gameObject.GetComponent<Renderer>().material.color = materialColor;
                        }
                        else
                        {
                            float defaultAlpha = this.defaultColliderAlpha;
                            Color materialColor = clickList[clickIndex].click.gameObject.GetComponent<Renderer>().material.color;
                            materialColor.a = defaultAlpha;
                            clickList[clickIndex].click.gameObject.GetComponent<Renderer>().material.color = materialColor;
                        }
                    }
                }
                this.commonClickHandler.Update();
                // A click counts only when a camera exists, is not flying, and the quiz is
                // clickable.
                if (this.commonClickHandler.leftButton.click && camera && !camera.IsFlying() && this.clickable)
                {
                    if (this.type == LogicQuizClickTortTopoCsatakGameType.Info)
                    {
                        if (nearestIndex > -1)
                        {
                            // When nothing was hit, infoId becomes -1 before the content switch.
                            this.infoId = this.GetInfoId(allHits[nearestIndex].collider);
                        }
                        else
                        {
                            this.infoId = -1;
                        }
                        this.SwitchContent(true);
                    }
                    else if (this.type == LogicQuizClickTortTopoCsatakGameType.Game && nearestIndex > -1 && this.rightClickObjects.Length > 0)
                    {
                        // A result of -1 means the hit collider belongs to no click object, so the
                        // click is ignored.
                        int clickObjectIndexByCollider = this.GetClickObjectIndexByCollider(allHits[nearestIndex].collider);
                        if (clickObjectIndexByCollider > -1)
                        {
                            LogicQuizClickObjectData clickObject = this.clickObjects[clickObjectIndexByCollider];
                            if (this.IsClickObjectInArray(clickObject, this.rightClickObjects))
                            {
                                this.DoRight(this.rightClickObjects);
                            }
                            else
                            {
                                this.DoWrong(this.rightClickObjects, clickObject);
                                // After a wrong answer, if the first right object has a camera,
                                // the view switches to it after cameraSwitchDelay.
                                if (this.rightClickObjects[0] != null && this.rightClickObjects[0].camera)
                                {
                                    this.StartCoroutine_Auto(this.DoSwitchCamera(this.rightClickObjects[0].camera.name, this.cameraSwitchDelay));
                                }
                            }
                            // The question is redrawn, padded with newlines when verticalSpace is
                            // set. Colliders are then disabled after every judged click.
                            this.windowQuiz.SetQuestion((this.verticalSpace ? "\n" : string.Empty) + this.GetQuestion(this.allNodes, this.currentNode, true) + (this.verticalSpace ? "\n" : string.Empty));
                            this.SetCollidersEnabled(false);
                        }
                    }
                }
                this.commonClickHandler.Reset();
                // Reopens the content once when the info window has been hidden while hideAndShow
                // is set. It passes true only for the Info type, then clears the flag.
                if ((bool)this.windowInfo && this.hideAndShow && this.infoId > -1 && !this.windowInfo.enabled)
                {
                    this.SwitchContent(this.type == LogicQuizClickTortTopoCsatakGameType.Info);
                    this.hideAndShow = false;
                }
                this.SetSolutionCamera();
            }
            for (i = 0; i < this.flashingIndexes.Length; i++)
            {
                // PingPong over 0.8 plus 0.1 keeps the blend between 0.1 and 0.9. At Time.time
                // 1.0, PingPong gives 0.6, so the blend is 0.7 and the color sits 70% of the way
                // toward the original.
                float flashBlend = Mathf.PingPong(Time.time, 0.8f) + 0.1f;
                for (j = 0; j < this.clickObjects[this.flashingIndexes[i]].objects.Length; j++)
                {
                    m = 0;
                    for (; m < this.clickObjects[this.flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials.Length; m++)
                    {
                        // Colors are written only when the stored color count equals the
                        // renderer's current material count, so materialColor[m] stays in range.
                        if (this.clickObjects[this.flashingIndexes[i]].originalObjectColors[j].materialColor.Length == this.clickObjects[this.flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials.Length)
                        {
                            this.clickObjects[this.flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials[m].color = Color.Lerp(this.clickObjects[this.flashingIndexes[i]].flashObjectColor, this.clickObjects[this.flashingIndexes[i]].originalObjectColors[j].materialColor[m], flashBlend);
                        }
                    }
                }
            }
        }
        else
        {
            // Both editor requests are one-shot flags, cleared right after they are handled.
            if (this.edit.createReferences)
            {
                this.CreateReferences();
                this.edit.createReferences = false;
            }
            if (this.setAllColor)
            {
                this.SetAllColor();
                this.setAllColor = false;
            }
            int colorIndex = 0;
            LogicQuizClickTortTopoCsatakColorData[] colorGroups = this.colorData;
            for (int count2 = colorGroups.Length; colorIndex < count2; colorIndex++)
            {
                if ((bool)colorGroups[colorIndex].material)
                {
                    // The group name is rebuilt from the material name followed by each renderer
                    // name. For material "Red" with renderers "A" and "B", the name is "Red A B".
                    colorGroups[colorIndex].name = colorGroups[colorIndex].material.name;
                }
                int rendererIndex = 0;
                int rendererCount = 0;
                Renderer[] renderers = colorGroups[colorIndex].renderers;
                for (rendererCount = renderers.Length; rendererIndex < rendererCount; rendererIndex++)
                {
                    colorGroups[colorIndex].name = RuntimeServices.op_Addition(colorGroups[colorIndex].name, RuntimeServices.op_Addition(" ", renderers[rendererIndex].name));
                }
            }
        }
        // Click objects are loaded from the XML child at xmlChildIndex. This runs only while
        // clickObjects is empty and the language data exists.
        if (UnityEngine.Application.isPlaying && kData.language.dataXML != null && kData.language.dataXML.children[this.xmlChildIndex] != null && this.clickObjects.Length == 0)
        {
            this.allNodes = kData.language.dataXML.children[this.xmlChildIndex];
            this.GetClickObjects();
        }
    }
#pragma warning restore 108,114
}
