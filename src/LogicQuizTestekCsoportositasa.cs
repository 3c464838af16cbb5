/*
 * Runs a grouping quiz in which each question names an image, an object and an effect, and the
 * player answers by clicking a text label tied to a collider. In play mode Awake collects the
 * objects, effects and labels under the three parent objects. In the editor it instead pairs each
 * click collider with the first kText2D found under it, stored in textData. DoShowQuestion reads
 * the current node's attributes, picks the object, effect and image, and fills rightClickObjects
 * either from one click attribute or from numbered ones as an ordered queue. Label clicks and the
 * DoRight/DoWrong overrides score the answer and call ShowAnswer, which reveals the correct labels
 * and the effect and adds the object to visibleObjects. That list persists between questions until
 * DoEnterLogic or OnEvaluateRestartClicked clears it.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class LogicQuizTestekCsoportositasa : LogicQuizClick
{
    /// <summary>
    /// Candidate pictures for a question; SetCurrentImage matches them by asset name.
    /// </summary>
    public Texture2D[] images = new Texture2D[0];
    /// <summary>
    /// Pairs of click collider and label. GetTextData fills it in the editor only while it is
    /// empty, so once filled it is not rebuilt by later editor Awake calls.
    /// </summary>
    public LogicQuizTestekCsoportositasaTextData[] textData = new LogicQuizTestekCsoportositasaTextData[0];
    /// <summary>
    /// Only its direct children become selectable objects; deeper transforms are not collected.
    /// </summary>
    public GameObject objectsParent;
    /// <summary>
    /// Only its direct children become effects, and each of them needs a Renderer on its own root.
    /// </summary>
    public GameObject effectsParent;
    /// <summary>
    /// Every kText2D anywhere under it, the parent itself included, becomes a label that ShowTexts
    /// and HideTexts toggle.
    /// </summary>
    public GameObject textsParent;
    private Texture2D currentImage;
    private GameObject currentObject;
    private GameObject currentEffect;
    /// <summary>
    /// Name of the last collider matched by a single click attribute; it is assigned only in that
    /// branch of DoShowQuestion.
    /// </summary>
    private string rightClickName;
    private GameObject[] objects = new GameObject[0];
    private GameObject[] effects = new GameObject[0];
    private kText2D[] texts = new kText2D[0];
    /// <summary>
    /// Objects revealed so far. ShowAnswer appends to it, and DoEnterLogic and
    /// OnEvaluateRestartClicked reset it, so earlier answers stay visible across questions.
    /// </summary>
    private GameObject[] visibleObjects = new GameObject[0];
    
    /// <summary>
    /// Shows each managed object listed in _objects and hides every other one. Entries that are not
    /// children of objectsParent have no effect, and an empty array hides them all.
    /// </summary>
    public virtual void SetObjectVisibility(GameObject[] _objects)
    {
        for (var i = 0; i < objects.Length; i++)
        {
            if (this.IsGameObjectInArray(objects[i], _objects))
            {
                this.SetRenderer(objects[i], true);
            }
            else
            {
                this.SetRenderer(objects[i], false);
            }
        }
    }
    
    /// <summary>
    /// Shows only the given object if it is one of the managed objects; null or an unknown object
    /// hides all of them.
    /// </summary>
    public virtual void SetObjectVisibility(GameObject @object)
    {
        for (var i = 0; i < objects.Length; i++)
        {
            if (@object && @object == objects[i])
            {
                this.SetRenderer(objects[i], true);
            }
            else
            {
                this.SetRenderer(objects[i], false);
            }
        }
    }
    
    /// <summary>
    /// Toggles every Renderer on the object and on the descendants GetComponentsInChildren returns,
    /// so a model built from several meshes switches as a whole.
    /// </summary>
    public virtual void SetRenderer(GameObject @object, bool _enabled)
    {
        foreach (var t in @object.GetComponentsInChildren(typeof(Transform)))
        {
            if (t.GetComponent<Renderer>())
            {
                t.GetComponent<Renderer>().enabled = _enabled;
            }
        }
    }
    
    /// <summary>
    /// Linear search using Unity object equality; an empty array gives false.
    /// </summary>
    public virtual bool IsGameObjectInArray(GameObject go, GameObject[] array)
    {
        var i = 0;
        while (i < array.Length)
        {
            if (go == array[i])
            {
                return true;
            }
            
            i++;
        }
        
        return false;
    }
    
    /// <summary>
    /// Shows only the matching effect, and null hides every effect. Each effect root must carry a
    /// Renderer, because GetComponent's result is used directly.
    /// </summary>
    public virtual void SetEffectsVisibility(GameObject effect)
    {
        for (var i = 0; i < effects.Length; i++)
        {
            if (@effect && @effect == effects[i])
            {
                effects[i].GetComponent<Renderer>().enabled = true;
            }
            else
            {
                effects[i].GetComponent<Renderer>().enabled = false;
            }
        }
    }
    
    /// <summary>
    /// Makes visible each label whose paired collider is the click target of one of the current
    /// right answers. It only shows labels, so callers run HideTexts first to clear the others.
    /// </summary>
    public virtual void ShowCurrentText()
    {
        for (var i = 0; i < rightClickObjects.Length; i++)
        {
            for (var j = 0; j < textData.Length; j++)
            {
                if (textData[j].collider == rightClickObjects[i].click)
                {
                    textData[j].text.visible = true;
                }
            }
        }
    }
    
    /// <summary>
    /// Hides every label and clears its selected state.
    /// </summary>
    public virtual void HideTexts()
    {
        for (var i = 0; i < texts.Length; i++)
        {
            texts[i].visible = false;
            texts[i].SetSelectedState(TextSelectedState.None);
        }
    }
    
    /// <summary>
    /// Shows every label and clears its selection, ready for a new click.
    /// </summary>
    public virtual void ShowTexts()
    {
        for (var i = 0; i < texts.Length; i++)
        {
            texts[i].visible = true;
            texts[i].SetSelectedState(TextSelectedState.None);
        }
    }
    
    /// <summary>
    /// Handles a label click only while the quiz is active, and params[0] must be the clicked
    /// kText2D. The answer is right when that label's paired collider is the click target of any
    /// entry in rightClickObjects.
    /// </summary>
    public virtual void OnText2DClick(object[] @params)
    {
        if (isActive)
        {
            var _kText2D = (kText2D) @params[0];
            for (var i = 0; i < textData.Length; i++)
            {
                if (textData[i].text == _kText2D)
                {
                    var found = false;
                    for (var j = 0; j < rightClickObjects.Length; j++)
                    {
                        if (rightClickObjects[j].click == textData[i].collider)
                        {
                            found = true;
                            break;
                        }
                    }

                    // Scoring goes through the parameterless base methods. ShowAnswer follows in
                    // both branches, so the correct labels, effect and object appear after right
                    // and wrong answers alike.
                    if (found)
                    {
                        base.DoRight();
                        ShowAnswer();
                    }
                    else
                    {
                        base.DoWrong();
                        ShowAnswer();
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// In play mode, gathers objects, effects and labels from their parents. In the editor, where
    /// ExecuteInEditMode makes Awake run, it builds textData only if it is still empty.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        if (Application.isPlaying)
        {
            this.CreateReferencesCsoportositas();
        }
        else
        {
            if (textData.Length == 0)
            {
                this.GetTextData();
            }
        }
    }
    
    /// <summary>
    /// For each click collider, finds the first transform in its hierarchy that carries a kText2D
    /// (the collider's own object included), records that pair and stops searching that collider. A
    /// collider with no such label gets no entry.
    /// </summary>
    public virtual void GetTextData()
    {
        for (var i = 0; i < clickObjects.Length; i++)
        {
            if (clickObjects[i].click)
            {
                foreach (
                    var component in
                        clickObjects[i].click.gameObject.GetComponentsInChildren(typeof(global::UnityEngine.Transform))
                )
                {
                    if (
                        component.gameObject.GetComponent(typeof(kText2D))
                    )
                    {
                        var textEntry = new LogicQuizTestekCsoportositasaTextData();
                        textEntry.collider = clickObjects[i].click;
                        textEntry.text =
                            (kText2D) component.gameObject.GetComponent(typeof (kText2D));
                        textData = (LogicQuizTestekCsoportositasaTextData[]) RuntimeServices.AddArrays(
                            typeof (LogicQuizTestekCsoportositasaTextData), 
                            textData,
                            new[] {textEntry}
                            );
                        break;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// On entering, forgets previously revealed objects, hides every object by passing the empty
    /// array, and shows all labels.
    /// </summary>
    public override void DoEnterLogic(bool needReset)
    {
        base.DoEnterLogic(needReset);
        visibleObjects = new GameObject[0];
        this.ShowTexts();
        this.SetObjectVisibility(visibleObjects);
    }
    
    /// <summary>
    /// Clears the revealed objects and shows the labels. Object renderers stay as they are until
    /// the next SetObjectVisibility call, such as the one at the start of DoShowQuestion.
    /// </summary>
    public virtual void OnEvaluateRestartClicked()
    {
        visibleObjects = new GameObject[0];
        this.ShowTexts();
    }
    
    /// <summary>
    /// On leaving, hides all effects and shows every managed object and label.
    /// </summary>
    public override void DoExitLogic(bool needReset)
    {
        base.DoExitLogic(needReset);
        this.SetEffectsVisibility(null);
        this.SetObjectVisibility(objects);
        this.ShowTexts();
    }

    /// <summary>
    /// Restores the objects revealed so far, together with all labels.
    /// </summary>
    public override void DoContinueLogic()
    {
        base.DoContinueLogic();
        this.ShowTexts();
        this.SetObjectVisibility(visibleObjects);
    }
    
    /// <summary>
    /// Takes the first image whose asset name equals imageName and hands it to a WindowQuizNezetek
    /// on the quiz window, if one exists. With no match, currentImage and the window keep their
    /// previous image.
    /// </summary>
    public virtual void SetCurrentImage(string imageName)
    {
        for (var i = 0; i < images.Length; i++)
        {
            if (images[i].name == imageName)
            {
                currentImage = images[i];
                if (windowQuiz && windowQuiz.GetComponent(typeof(WindowQuizNezetek)))
                {
                    ((WindowQuizNezetek) windowQuiz.GetComponent(typeof (WindowQuizNezetek))).SetImage(currentImage);
                }
                
                break;
            }
        }
    }
    
    /// <summary>
    /// Rebuilds the three arrays from their parents, and a missing parent leaves its array
    /// unchanged. Objects and effects take direct children only, since the parent's own transform
    /// fails the parent test. Labels take any kText2D in the hierarchy.
    /// </summary>
    public virtual void CreateReferencesCsoportositas()
    {
        if (effectsParent)
        {
            effects = new GameObject[0];
            foreach (var effectTransform in effectsParent.GetComponentsInChildren(typeof(global::UnityEngine.Transform)))
            {
                if (((Transform) effectTransform).parent == effectsParent.transform)
                {
                    effects = (GameObject[]) RuntimeServices.AddArrays(
                        typeof (GameObject), 
                        effects,
                        new[] {((Transform)effectTransform).gameObject}
                        );
                }
            }
        }

        if (objectsParent)
        {
            objects = new GameObject[0];
            foreach (var objectTransform in objectsParent.GetComponentsInChildren(typeof(global::UnityEngine.Transform)))
            {
                if (((Transform) objectTransform).parent == objectsParent.transform)
                {
                    objects = (GameObject[]) RuntimeServices.AddArrays(
                        typeof (GameObject), 
                        objects,
                        new[] {((Transform)objectTransform).gameObject}
                        );
                }
            }
        }

        if (textsParent)
        {
            texts = new kText2D[0];
            foreach (var textTransform in textsParent.GetComponentsInChildren(typeof(global::UnityEngine.Transform)))
            {
                if (
                    textTransform.gameObject.GetComponent(typeof(kText2D))
                )
                {
                    texts = (kText2D[]) RuntimeServices.AddArrays(
                        typeof (kText2D), 
                        texts,
                        new[] {(global::kText2D) textTransform.gameObject.GetComponent(typeof (kText2D))}
                        );
                }
            }
        }
    }
    
    /// <summary>
    /// Keeps the first effect with this name; with no match, currentEffect stays as it was.
    /// </summary>
    public virtual void SetEffect(string name)
    {
        for (var i = 0; i < effects.Length; i++)
        {
            if (effects[i].name == name)
            {
                this.currentEffect = effects[i];
                break;
            }
        }
    }
    
    /// <summary>
    /// Keeps the first object with this name; with no match, currentObject stays as it was.
    /// </summary>
    public virtual void SetObject(string name)
    {
        for (var i = 0; i < objects.Length; i++)
        {
            if (objects[i].name == name)
            {
                currentObject = objects[i];
                break;
            }
        }
    }
    
    /// <summary>
    /// Reveals the result. All labels are hidden, then those tied to correct colliders are shown
    /// and the current effect is shown alone. The current object is appended to visibleObjects, so
    /// it appears together with earlier ones. Answering for the same object twice adds a duplicate,
    /// which SetObjectVisibility handles the same as one entry.
    /// </summary>
    public virtual void ShowAnswer()
    {
        this.HideTexts();
        this.ShowCurrentText();
        this.SetEffectsVisibility(currentEffect);
        visibleObjects = (GameObject[]) RuntimeServices.AddArrays(
            typeof (GameObject), 
            visibleObjects,
            new[] { currentObject }
            );
        this.SetObjectVisibility(visibleObjects);
    }

    /// <summary>
    /// The answer arguments are not used here. Every DoRight and DoWrong override reveals the
    /// answer first and then runs the parameterless base scoring.
    /// </summary>
    public override void DoRight(LogicQuizClickObjectData[] rightClickObjects)
    {
        this.ShowAnswer();
        base.DoRight();
    }
    
    public override void DoRight(int clickObjectRight)
    {
        this.ShowAnswer();
        base.DoRight();
    }
    
    public override void DoWrong(LogicQuizClickObjectData[] rightClickObjects, LogicQuizClickObjectData wrongClickObject)
    {
        this.ShowAnswer();
        base.DoWrong();
    }
    
    public override void DoWrong(int clickObjectRight, int clickObjectWrong)
    {
        this.ShowAnswer();
        base.DoWrong();
    }
    
    /// <summary>
    /// Coroutine that prepares one question. It resets the visuals, waits for a node, then builds
    /// the question text and picks the object, effect, image and right answers.
    /// </summary>
    public override IEnumerator DoShowQuestion(int shuffle)
    {
        // Starts from the objects revealed so far, with no effect and all labels shown.
        SetObjectVisibility(visibleObjects);
        SetEffectsVisibility(null);
        ShowTexts();
        var i = 0;
        var j = 0;
        // Polls every half second until a node is available, logging each wait.
        while (currentNode == null)
        {
            yield return new WaitForSeconds(0.5f);
            Debug.Log("!currentNode");
        }

        if (windowQuiz && gotNodes && currentNode != null)
        {
            // The question text is the shared prompt from allNodes followed by the node's own
            // prompt, each added only when that node has the attribute.
            var question = string.Empty;
            if (allNodes.HasAttribute(questionAttributeName))
            {
                question = RuntimeServices.op_Addition(
                    question, 
                    allNodes.attributes[questionAttributeName]
                    );
            }
            
            if (currentNode.HasAttribute(questionAttributeName))
            {
                question = RuntimeServices.op_Addition(
                    question, 
                    currentNode.attributes[questionAttributeName]
                    );
            }
            
            windowQuiz.SetQuestion(question);
            var imageName = string.Empty;
            if (currentNode.HasAttribute("nolang_kep"))
            {
                imageName = currentNode.attributes["nolang_kep"];
            }
            
            var objectName = string.Empty;
            if (currentNode.HasAttribute("nolang_object"))
            {
                objectName = currentNode.attributes["nolang_object"];
            }
            
            var effectName = string.Empty;
            if (currentNode.HasAttribute("nolang_effect"))
            {
                effectName = currentNode.attributes["nolang_effect"];
            }
            
            // A name with no match leaves the previously selected object, effect or image in
            // place.
            this.SetObject(objectName);
            this.SetEffect(effectName);
            this.SetCurrentImage(imageName);
            // Right answers are rebuilt for every question.
            rightClickObjects = new LogicQuizClickObjectData[0];
            if (currentNode.HasAttribute(clickAttributeName))
            {
                var clickName = currentNode.attributes[clickAttributeName];
                // Splits on the first delimiter character only. For example, "a;b" with delimiter
                // ";" gives a and b, and every click collider named a or b becomes a right answer.
                var clickNameFields = clickName.Split(new[] {clickAttributeNameDelimiter[0]});
                i = 0;
                while (i < clickObjects.Length)
                {
                    if (clickObjects[i] != null && (bool) clickObjects[i].click)
                    {
                        if (this.IsStringInArray(clickObjects[i].click.name, clickNameFields))
                        {
                            rightClickObjects = (LogicQuizClickObjectData[]) RuntimeServices.AddArrays(
                                typeof (LogicQuizClickObjectData), 
                                rightClickObjects,
                                new[] {clickObjects[i]}
                                );
                            // Overwritten on each match, so it ends as the last matching
                            // collider's name.
                            rightClickName = clickObjects[i].click.name;
                        }
                    }

                    i++;
                }
            }
            else
            {
                // Without a single click attribute, numbered attributes (the click attribute name
                // with 1, 2, ... appended) describe an ordered queue held in one answer entry
                // marked as a queue.
                var queueClickObject = new LogicQuizClickObjectData();
                queueClickObject.queue = true;
                i = 1;
                // Reads numbers 1 to 99 and stops at the first missing one. For example,
                // attributes 1 and 2 holding "a;b" and "c" give queueIndexes of [index of a, index
                // of b] and [index of c].
                while (i < 100)
                {
                    if (currentNode.HasAttribute(RuntimeServices.op_Addition(clickAttributeName, i)))
                    {
                        var queuedClickName = currentNode.attributes[RuntimeServices.op_Addition(clickAttributeName, i)];
                        var queuedClickNameFields = queuedClickName.Split(new[] {clickAttributeNameDelimiter[0]});
                        // The step is added before matching, so it exists even when no collider
                        // name matches.
                        queueClickObject.queueIndexes =
                            (LogicQuizClickObjectQueueIndexData[]) RuntimeServices.AddArrays(
                                typeof (LogicQuizClickObjectQueueIndexData), 
                                queueClickObject.queueIndexes,
                                new[] {new LogicQuizClickObjectQueueIndexData()}
                            );

                        j = 0;
                        while (j < clickObjects.Length)
                        {
                            if (clickObjects[j].click != null)
                            {
                                if (this.IsStringInArray(clickObjects[j].click.name, queuedClickNameFields))
                                {
                                    // Stores indexes into clickObjects, not the objects
                                    // themselves, in the newest step.
                                    queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length - 1].list =
                                        (int[]) RuntimeServices.AddArrays(
                                            typeof (int), 
                                            queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length - 1]
                                                .list,
                                            new[] {j}
                                        );
                                }
                            }

                            j++;
                        }
                    }
                    else
                    {
                        break;
                    }

                    i++;
                }

                // The queue is the only right-answer entry in this mode.
                rightClickObjects = (LogicQuizClickObjectData[]) RuntimeServices.AddArrays(
                    typeof (LogicQuizClickObjectData), 
                    rightClickObjects,
                    new[] {queueClickObject}
                    );
            }

            // Shows the window only when it is disabled or fading out, so an already visible
            // window is not shown again.
            this.DoShowScore();
            if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
            {
                windowQuiz.Show();
            }
        }

        // Lets the feedback component get ready for the new question.
        if ((bool) feedback)
        {
            feedback.PrepareFeedback();
        }
    }
    
    public override void Main() {}

}
