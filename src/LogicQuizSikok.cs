/*
 * Runs a quiz round in which each question names one object to show and four answers. Awake finds
 * a single Animation on the parent of the first listed object that has one. StartAnim and
 * ResetAnim then play or freeze that shared clip from its start. DoShowQuestion waits for the
 * current node, narrows the main camera to the chosen object's layer through SetCurrentObject, and
 * fills the quiz window with the question, the answers and the correct index.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class LogicQuizSikok : LogicQuiz
{
    public GameObject[] objects;
    private GameObject currentObject;
    /// <summary>
    /// The one Animation found in Awake, shared by all objects; while it is unset, StartAnim and
    /// ResetAnim do nothing.
    /// </summary>
    private Animation anim;
    public LogicQuizSikok()
    {
        objects = new GameObject[0];
    }
    /// <summary>
    /// Plays the shared clip from time 0 at normal speed. ResetAnim below does the same with speed
    /// 0, so the clip holds its first frame.
    /// </summary>
    public override void StartAnim()
    {
        if (anim)
        {
            anim.Play();
            anim[anim.clip.name].time = 0;
            anim[anim.clip.name].speed = 1;
        }
    }
    public override void ResetAnim()
    {
        if (anim)
        {
            anim.Play();
            anim[anim.clip.name].time = 0;
            anim[anim.clip.name].speed = 0;
        }
    }
    public override void DoEnterLogic(bool needReset)
    {
        base.DoEnterLogic(needReset);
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
        base.Awake();
        int i = default(int);
        // Stops at the first object whose parent carries an Animation; objects that are null or
        // have no parent are skipped.
        for (i = 0; i < objects.Length; i++)
        {
            if (!anim)
            {
                if (objects[i] && objects[i].transform.parent && (Animation)objects[i].transform.parent.gameObject.GetComponent(typeof(Animation)))
                {
                    anim = (Animation)objects[i].transform.parent.gameObject.GetComponent(typeof(Animation));
                    break;
                }
            }
            else
            {
                break;
            }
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
    /// Restricts the main camera to the matched object's layer only: layer 9, for example, gives a
    /// culling mask of 1 &lt;&lt; 9 = 512. The first matching name wins; an unknown name changes
    /// nothing.
    /// </summary>
    public override void SetCurrentObject(string objectName)
    {
        int i = default(int);
        for (i = 0; i < objects.Length; i++)
        {
            if (objects[i].name == objectName)
            {
                currentObject = objects[i];
                if (mainCamera)
                    mainCamera.GetComponent<Camera>().cullingMask = 1 << currentObject.layer;
                break;
            }
        }
    }
    public override System.Collections.IEnumerator DoShowQuestion(int shuffle)
    {
        int i = default(int);
        while (RuntimeServices.EqualityOperator(currentNode, null))
        {
            yield return new WaitForSeconds(0.5f);
            Debug.Log("!currentNode");
        }
        if (windowQuiz && gotNodes && currentNode != null)
        {
            string question2 = string.Empty;
            if (allNodes.HasAttribute("kerdes"))
                question2 = RuntimeServices.op_Addition(question2, allNodes.attributes["kerdes"]);
            if (currentNode.HasAttribute("kerdes"))
                question2 = RuntimeServices.op_Addition(question2, currentNode.attributes["kerdes"]);
            windowQuiz.SetQuestion(question2);
            windowQuiz.ClearAnswers();
            string objectName = string.Empty;
            string[] answers = new string[0];
            int rightAnswerIndex = 0;
            string rightAnswer = string.Empty;
            if (currentNode.HasAttribute("nolang_obj"))
                objectName = currentNode.attributes["nolang_obj"];
            if (currentNode.HasAttribute("nolang_helyes"))
                rightAnswer = currentNode.attributes["nolang_helyes"];
            SetCurrentObject(objectName);
            // Always adds exactly four answers, from nolang_valasz1 to nolang_valasz4, and a
            // missing one becomes an empty string. rightAnswerIndex, the last slot whose text
            // equals nolang_helyes, is only written to the log.
            for (i = 0; i < 4; i++)
            {
                string thisAnswer = string.Empty;
                string thisAttribute = RuntimeServices.op_Addition("nolang_valasz", i + 1);
                if (currentNode.HasAttribute(thisAttribute))
                    thisAnswer = currentNode.attributes[thisAttribute];
                if (thisAnswer == rightAnswer)
                    rightAnswerIndex = i;
                answers = (string[])RuntimeServices.AddArrays(typeof(string), answers, new string[] { thisAnswer });
            }
            for (i = 0; i < answers.Length; i++)
            {
                windowQuiz.AddAnswer(answers[i]);
            }
            // The correct answer comes from nolang_helyes read as a one-based number, so "2" marks
            // index 1. It is set before ShuffleAnswers is called.
            windowQuiz.SetCorrectAnswer(UnityBuiltins.parseInt(rightAnswer) - 1);
            windowQuiz.ShuffleAnswers(shuffle);
            Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(objectName, " "), rightAnswerIndex), " "), rightAnswer));
            DoShowScore();
            if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
                windowQuiz.Show();
        }
        // Runs whether or not the window and node checks above passed.
        if (feedback)
            feedback.PrepareFeedback();
    }
}
