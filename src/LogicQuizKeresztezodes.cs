/*
 * A LogicQuiz variant whose overrides mostly forward to the base class. Its DoShowQuestion
 * coroutine waits for a current XML node, then builds the question text and answer options from
 * that node's attributes. It also resolves cameraName from the node before calling SwitchCamera.
 * The cameraName field is what links DoShowQuestion and SwitchCamera, so the camera switch
 * reflects the last question shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class LogicQuizKeresztezodes : LogicQuiz {

    /// <summary>
    /// Searched by name each time a question is shown.
    /// </summary>
    public Camera[] cameras = new Camera[0];
    /// <summary>
    /// Holds the node's nolang_camera value, then the full name of the first camera whose name
    /// contains it.
    /// </summary>
    public string cameraName = string.Empty;
    
	public LogicQuizKeresztezodes() { }
    /// <summary>
    /// These overrides only forward to LogicQuiz.
    /// </summary>
    public override void DoEnterLogic(bool needReset) { base.DoEnterLogic(needReset); }
    public override void DoExitLogic(bool needReset) { base.DoExitLogic(needReset); }
    public override void DoContinueLogic() { base.DoContinueLogic(); }
    public override void DoGetCurrentQuestion() { base.DoGetCurrentQuestion(); }
    public override void DoStartCurrentQuestion() { base.DoStartCurrentQuestion(); }
    public override void Awake() { base.Awake(); }

    public override void SwitchCamera() {
		// Uses whatever cameraName the last DoShowQuestion resolved.
		DoSwitchCamera(cameraName);
    }

    //--------------------------------------------------------
    //-----Inits----------------------------------------------

    public override void Start() {
        base.Start();
    }

    //--------------------------------------------------------

    public override void Update() {
        base.Update();
    }
    
    //--------------------------------------------------------
    //-----Setings--------------------------------------------
    
    public override IEnumerator DoShowQuestion(int shuffle) {
        // Polls every half second, logging each wait, until currentNode is set.
        while (currentNode == null) {
            yield return new WaitForSeconds(0.5f);
            Debug.Log("!currentNode");
        }
        if (windowQuiz && gotNodes && currentNode != null) {

            string question = string.Empty;

            // Without the attribute, cameraName keeps its previous value.
            if (currentNode.HasAttribute("nolang_camera")) cameraName = currentNode.attributes["nolang_camera"];

            for (int i = 0; i < cameras.Length; i++) {
                // Substring match in array order: a value of "2" selects the first camera whose
                // name contains "2" and stores that camera's full name.
                if (cameras[i].name.IndexOf(cameraName) > -1) {
                    cameraName = cameras[i].name;
                    break;
                }
            }

            // Root kerdes text comes first, then the node's own, joined with no separator.
            if (allNodes.HasAttribute("kerdes")) question += allNodes.attributes["kerdes"];
            if (currentNode.HasAttribute("kerdes")) question += currentNode.attributes["kerdes"];

            windowQuiz.SetQuestion(question);
            windowQuiz.ClearAnswers();

            if (currentNode.HasAttribute("nolang_helyes")) {
                // A comma-separated list of 1-based option numbers, e.g. "1,3"; a non-integer
                // entry makes int.Parse throw.
                string[] rightAnswers = currentNode.attributes["nolang_helyes"].Split(","[0]);
                int[] rightAnswersInt = new int[rightAnswers.Length];

                for (int i = 0; i < rightAnswers.Length; i++) rightAnswersInt[i] = int.Parse(rightAnswers[i]);

                int answerIndex = 0;
                // Reads valasz1, valasz2 and onward up to valasz99, stopping at the first missing
                // number; blank options are skipped without stopping.
                for (int i=1;i<=99;i++) {
                    string attributeName = "valasz" + i;
                    if (currentNode.HasAttribute(attributeName)) {
                        string attribute = currentNode.attributes[attributeName];
                        if (!string.IsNullOrEmpty(attribute) && attribute.Trim() != string.Empty) {
                            // Correctness uses the attribute number i; e.g. with valasz2 blank and
                            // helyes "3", valasz3 is added and marked at window index 1.
                            bool right = IsIntInArray(i, rightAnswersInt);
                            windowQuiz.AddAnswer(attribute);
                            // The window's index counts only the options actually added.
                            if (right) windowQuiz.SetCorrectAnswer(answerIndex);
                            answerIndex++;
                        }
                    }
                    else {
                        break;
                    }
                }
            }

            // Runs only after all answers and correct marks are set; a value of 0 or less keeps
            // XML order.
            if (shuffle > 0) windowQuiz.ShuffleAnswers(shuffle);


            DoShowScore();
            
            // Show is called only when the window is disabled or fading out.
            if (windowQuiz.enabled == false || windowQuiz.GetFadingState() == GUIFadingState.FadingOut) windowQuiz.Show();            
        }

        // Runs even when the window block above was skipped.
        if (feedback) feedback.PrepareFeedback();

        // Comes last, after cameraName was resolved above.
        SwitchCamera();
    }

    //--------------------------------------------------------

    public override void ResetLogic() { base.ResetLogic(); }
    /// <summary>
    /// Reset overrides also only forward to the base.
    /// </summary>
    public override void ResetData() { base.ResetData(); }
    public override void ResetWindows() { base.ResetWindows(); }
    public override void ResetWindowQuiz() { base.ResetWindowQuiz(); }
}
