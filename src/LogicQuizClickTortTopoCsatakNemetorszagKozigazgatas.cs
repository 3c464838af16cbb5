using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = System.Array;

/// <summary>
/// Quiz variant that switches off extra scene colliders while it runs and builds per-region
/// renderer and colour lists at runtime.
/// </summary>
[Serializable]
public class LogicQuizClickTortTopoCsatakNemetorszagKozigazgatas : LogicQuizClickTortTopoCsatak
{
    /// <summary>
    /// These colliders are disabled for as long as the quiz logic is active and enabled again on
    /// exit.
    /// </summary>
    public Collider[] excludedColliders;
    public LogicQuizClickTortTopoCsatakNemetorszagKozigazgatas()
    {
        this.excludedColliders = new Collider[0];
    }

    /// <summary>
    /// In play mode this prepares the click objects. In the editor it only rebuilds references.
    /// </summary>
    public override void Awake()
    {
        this.cameraLinkManager = (CameraLinkManager)UnityEngine.Object.FindObjectOfType(typeof(CameraLinkManager));
        if (UnityEngine.Application.isPlaying)
        {
            int num = 0;
            int num2 = 0;
            this.commonClickHandler = new CommonClickHandler(10f, 0.025f);
            for (num = 0; num < ((Array)this.clickObjects).Length; num++)
            {
                this.clickObjects[num].index = num;
                if (this.clickObjects[num] != null && this.clickObjects[num].@object)
                {
                    // objects and originalObjectColors are filled in step, so index i in one
                    // matches index i in the other. The flashing loop in Update relies on this
                    // pairing.
                    this.clickObjects[num].objects = new GameObject[0];
                    this.clickObjects[num].objects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), (Array)this.clickObjects[num].objects, (Array)new GameObject[] { this.clickObjects[num].@object });
                    this.clickObjects[num].originalObjectColors = new LogicQuizClickObjectColorData[0];
                    this.clickObjects[num].originalObjectColors = (LogicQuizClickObjectColorData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectColorData), (Array)this.clickObjects[num].originalObjectColors, (Array)new LogicQuizClickObjectColorData[] { new LogicQuizClickObjectColorData(this.clickObjects[num].@object.GetComponent<Renderer>()) });
                    // GetComponentsInChildren also returns the root's own Renderer, so the root
                    // object can appear twice in the lists.
                    UnityEngine.Component[] componentsInChildren = this.clickObjects[num].@object.GetComponentsInChildren(typeof(Renderer));
                    int num3 = 0;
                    UnityEngine.Component[] array = componentsInChildren;
                    for (int count = ((Array)array).Length; num3 < count; num3++)
                    {
                        this.clickObjects[num].objects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), (Array)this.clickObjects[num].objects, (Array)new GameObject[] { ((Renderer)array[num3]).gameObject });
                        this.clickObjects[num].originalObjectColors = (LogicQuizClickObjectColorData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectColorData), (Array)this.clickObjects[num].originalObjectColors, (Array)new LogicQuizClickObjectColorData[] { new LogicQuizClickObjectColorData((Renderer)array[num3]) });
                    }
                }
            }
            // Regions start unclickable and hidden until the quiz enables them.
            this.SetCollidersEnabled(false);
            this.HideClickMeshes();
            return;
        }
        this.UpdateReferences();
    }
#pragma warning disable 108,114
    public override void DoEnterLogic(bool needReset)
    {
        base.DoEnterLogic(needReset);
        // This runs after the base enter logic, so base setup cannot turn the excluded colliders
        // back on.
        this.SetExcludedCollidersEnabled(false);
    }

    public override void SetExcludedCollidersEnabled(bool state)
    {
        int num = 0;
        for (num = 0; num < ((Array)this.excludedColliders).Length; num++)
        {
            this.excludedColliders[num].enabled = state;
        }
    }

    public override void DoExitLogic(bool needReset)
    {
        base.DoExitLogic(needReset);
        this.SetExcludedCollidersEnabled(true);
    }

    /// <summary>
    /// The first parameter is coerced to a GameObject. With no parameters, the search looks for a
    /// null object. If nothing matches, infoId stays unchanged and no content switch happens.
    /// </summary>
    public override void SwitchContent(object[] _params)
    {
        int num = 0;
        GameObject gameObject = null;
        if (Extensions.get_length((Array)_params) > 0)
        {
            object obj = _params[0];
            if (!(obj is GameObject))
            {
                obj = RuntimeServices.Coerce(obj, typeof(GameObject));
            }
            gameObject = (GameObject)obj;
        }
        for (num = 0; num < ((Array)this.clickObjects).Length; num++)
        {
            if (this.clickObjects[num].@object == gameObject)
            {
                this.infoId = num;
                this.SwitchContent(true);
                break;
            }
        }
    }

    public override void Update()
    {
        if (!this.dataLoaded && kData.language.dataXML != null)
        {
            this.dataLoaded = true;
        }
        if (!this.feedback && this.answerRating != QuizRating.Pending)
        {
            this.DoWhatNext();
        }
        if (UnityEngine.Application.isPlaying && this.commonClickHandler != null)
        {
            int num = 0;
            int num2 = 0;
            int num3 = 0;
            if (this.isActive)
            {
                // The nearest collider hit wins. The strict comparison keeps the earlier hit when
                // two distances are equal.
                float num4 = float.PositiveInfinity;
                int num5 = -1;
                kCameraControl camera = k.cameraManager.GetCurrentCamera();
                RaycastHit[] array = null;
                array = Physics.RaycastAll(((Component)camera).GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, ((Component)camera).GetComponent<Camera>().cullingMask);
                for (num = 0; num < ((Array)array).Length; num++)
                {
                    RaycastHit rch = array[num];
                    if (rch.collider && !(rch.distance >= num4))
                    {
                        num4 = rch.distance;
                        num5 = num;
                    }
                }
                // Hover alpha is applied only when highlightColliderAlpha is positive. Otherwise
                // the materials are left alone.
                if (this.highlightColliderAlpha > 0f)
                {
                    int num6 = 0;
                    LogicQuizClickObjectData[] array2 = this.clickObjects;
                    for (int count = ((Array)array2).Length; num6 < count; num6++)
                    {
                        if (num5 > -1 && array[num5].collider && array[num5].collider && (UnityEngine.Object)array[num5].collider == (UnityEngine.Object)array2[num6].click)
                        {
                            float y = this.highlightColliderAlpha;
                            Color color = ((Component)array2[num6].click).gameObject.GetComponent<Renderer>().material.color;
                            color.a = y;
                            ((Component)array2[num6].click).gameObject.GetComponent<Renderer>().material.color = color;
                        }
                        else
                        {
                            float y2 = this.defaultColliderAlpha;
                            Color color2 = ((Component)array2[num6].click).gameObject.GetComponent<Renderer>().material.color;
                            color2.a = y2;
                            ((Component)array2[num6].click).gameObject.GetComponent<Renderer>().material.color = color2;
                        }
                    }
                }
                this.commonClickHandler.Update();
                // Clicks are ignored while the camera is flying, so a click during a transition
                // cannot answer the question.
                if (this.commonClickHandler.leftButton.click && camera && !camera.IsFlying() && this.clickable)
                {
                    if (this.type == LogicQuizClickTortTopoCsatakGameType.Info)
                    {
                        if (num5 > -1)
                        {
                            this.infoId = this.GetInfoId(array[num5].collider);
                        }
                        else
                        {
                            this.infoId = -1;
                        }
                        this.SwitchContent(true);
                    }
                    else if (this.type == LogicQuizClickTortTopoCsatakGameType.Game && num5 > -1 && ((Array)this.rightClickObjects).Length > 0)
                    {
                        int clickObjectIndexByCollider = this.GetClickObjectIndexByCollider(array[num5].collider);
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
                                // After a wrong answer, the camera moves to the first correct
                                // region. This happens only if that region has a camera assigned.
                                if (this.rightClickObjects[0] != null && this.rightClickObjects[0].camera)
                                {
                                    this.StartCoroutine_Auto(this.DoSwitchCamera(((UnityEngine.Object)this.rightClickObjects[0].camera).name, this.cameraSwitchDelay));
                                }
                            }
                            this.windowQuiz.SetQuestion((this.verticalSpace ? "\n" : string.Empty) + this.GetQuestion(this.allNodes, this.currentNode, true) + (this.verticalSpace ? "\n" : string.Empty));
                            // The colliders are disabled after any answer, so one question cannot
                            // receive a second click.
                            this.SetCollidersEnabled(false);
                        }
                    }
                }
                // The handler is reset every frame, so one click is handled only once.
                this.commonClickHandler.Reset();
                // If the info window was hidden while a region was selected, it is reopened once
                // it is closed.
                if ((bool)this.windowInfo && this.hideAndShow && this.infoId > -1 && !this.windowInfo.enabled)
                {
                    this.SwitchContent(this.type == LogicQuizClickTortTopoCsatakGameType.Info);
                    this.hideAndShow = false;
                }
                this.SetSolutionCamera();
            }
            for (num = 0; num < ((Array)this.flashingIndexes).Length; num++)
            {
                // PingPong over 0.8 plus 0.1 gives a value from 0.1 to 0.9. For example, the lerp
                // never reaches pure flash colour or the pure original colour.
                float num7 = Mathf.PingPong(Time.time, 0.8f) + 0.1f;
                for (num2 = 0; num2 < ((Array)this.clickObjects[this.flashingIndexes[num]].objects).Length; num2++)
                {
                    num3 = 0;
                    for (; num3 < ((Array)this.clickObjects[this.flashingIndexes[num]].objects[num2].GetComponent<Renderer>().materials).Length; num3++)
                    {
                        // Colours are written only when the stored colour count matches the
                        // current material count. This avoids reading past the saved colours.
                        if (((Array)this.clickObjects[this.flashingIndexes[num]].originalObjectColors[num2].materialColor).Length == ((Array)this.clickObjects[this.flashingIndexes[num]].objects[num2].GetComponent<Renderer>().materials).Length)
                        {
                            this.clickObjects[this.flashingIndexes[num]].objects[num2].GetComponent<Renderer>().materials[num3].color = Color.Lerp(this.clickObjects[this.flashingIndexes[num]].flashObjectColor, this.clickObjects[this.flashingIndexes[num]].originalObjectColors[num2].materialColor[num3], num7);
                        }
                    }
                }
            }
        }
        else
        {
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
            // In editor mode, each colour group's label is rebuilt as the material name followed
            // by its renderer names. For example, material "A" with renderers "x" and "y" gives "A
            // x y".
            int num8 = 0;
            LogicQuizClickTortTopoCsatakColorData[] array3 = this.colorData;
            for (int count2 = ((Array)array3).Length; num8 < count2; num8++)
            {
                if ((bool)array3[num8].material)
                {
                    array3[num8].name = ((UnityEngine.Object)array3[num8].material).name;
                }
                int num9 = 0;
                int num10 = 0;
                Renderer[] renderers = array3[num8].renderers;
                for (num10 = ((Array)renderers).Length; num9 < num10; num9++)
                {
                    array3[num8].name = RuntimeServices.op_Addition(array3[num8].name, RuntimeServices.op_Addition(" ", ((UnityEngine.Object)renderers[num9]).name));
                }
            }
        }
        // Click objects are built from the language XML only once the data exists and the list is
        // still empty.
        if (UnityEngine.Application.isPlaying && kData.language.dataXML != null && kData.language.dataXML.children[this.xmlChildIndex] != null && ((Array)this.clickObjects).Length == 0)
        {
            this.allNodes = kData.language.dataXML.children[this.xmlChildIndex];
            this.GetClickObjects();
        }
    }
#pragma warning restore 108,114
}
