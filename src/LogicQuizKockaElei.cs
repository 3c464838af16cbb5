/*
 * A LogicQuiz variant that steps through a list of scene objects, where objectIndex picks both the
 * visible object and the allNodes child used as the question. DoEnterLogic resets the index to 0
 * and DoContinueLogic advances it, each refreshing visibility and the animation before the base
 * logic runs. DoShowQuestion may replace the node with a random child variant. It records that
 * node's nolang_megoldas as tetelValaszIndex. After either kind of answer click, ShowTetel swaps
 * the question text for text built from the language XML at tetelXmlChildIndex and
 * tetelValaszIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class LogicQuizKockaElei : LogicQuiz {

    /// <summary>
    /// Restarted from time 0 whenever visibility is refreshed.
    /// </summary>
    public Animation anim;
    public GameObject[] objects = new GameObject[0];
    /// <summary>
    /// Selects the one active entry of objects and the allNodes child used as the question.
    /// </summary>
    public int objectIndex = 0;

    /// <summary>
    /// Child of the language XML root that ShowTetel reads from.
    /// </summary>
    public int tetelXmlChildIndex = 1;
    /// <summary>
    /// 0-based, taken from the shown node's 1-based nolang_megoldas; unchanged when that attribute
    /// is missing.
    /// </summary>
    public int tetelValaszIndex = 0;
    
    //--------------------------------------------------------

	public LogicQuizKockaElei() { }

    //--------------------------------------------------------
    
    public override void DoEnterLogic(bool needReset) {
        // Set before base.DoEnterLogic so anything it does with objectIndex sees the first object.
        objectIndex = 0;
        SetObjectsVisibility();
        base.DoEnterLogic(needReset);
    }

    public override void DoExitLogic(bool needReset) {
        base.DoExitLogic(needReset);
    }

    //--------------------------------------------------------

    public override void DoContinueLogic() {
        // With three objects, indices 0, 1 and 2 each show one object; at 3 all are hidden.
        objectIndex++;
        SetObjectsVisibility();
        base.DoContinueLogic();
    }

    //--------------------------------------------------------

    public override void SetObjectsVisibility() {

        for (int i = 0; i < objects.Length; i++) {
            // Exactly one object is active when objectIndex is in range, none otherwise.
            if (i == objectIndex) objects[i].SetActive(true);
            else objects[i].SetActive(false);
        }

        if (anim) {
            anim.Play();
            // Rewinding after Play makes the clip start from the beginning even if it was already
            // playing.
            anim[anim.clip.name].time = 0;
        }
    }

    //--------------------------------------------------------

    public override void DoGetCurrentQuestion() {
        // Each new question starts with a pending rating.
        answerRating = QuizRating.Pending;
        if (allNodes != null) {
            // The given object id is the index as text, e.g. "2".
            currentNode = allNodes.children[objectIndex];
            SetObjectIdToGiven(objectIndex + string.Empty);
        }
    }

    //--------------------------------------------------------
    
    public override IEnumerator DoShowQuestion(int shuffle) {
        while (currentNode == null) {
            yield return new WaitForSeconds(0.5f);
            Debug.Log("!currentNode");
        }

        if (windowQuiz && gotNodes && currentNode != null) {

            // A node with children is a group of variants: the integer Random.Range excludes its
            // upper bound, so any child can be picked, and it replaces currentNode for all later
            // lookups.
            if (currentNode.children.Length > 0) currentNode = currentNode.children[Random.Range(0, currentNode.children.Length)];

            // For example, "2" gives tetelValaszIndex 1.
            if (currentNode.HasAttribute("nolang_megoldas")) tetelValaszIndex = int.Parse(currentNode.attributes["nolang_megoldas"]) - 1;
            
            string question = string.Empty;

            if (allNodes.HasAttribute("kerdes")) question += allNodes.attributes["kerdes"];
            if (currentNode.HasAttribute("kerdes")) question += currentNode.attributes["kerdes"];

            windowQuiz.SetQuestion(question);
            windowQuiz.ClearAnswers();

            if (currentNode.HasAttribute("nolang_helyes")) {
                string[] rightAnswers = currentNode.attributes["nolang_helyes"].Split(","[0]);
                int[] rightAnswersInt = new int[rightAnswers.Length];

                for (int i = 0; i < rightAnswers.Length; i++) rightAnswersInt[i] = int.Parse(rightAnswers[i]);

                int answerIndex = 0;
                for (int i = 1; i <= 99; i++) {
                    // Options here come from nolang_valasz1 onward, stopping at the first missing
                    // number and skipping blank ones.
                    string attributeName = "nolang_valasz" + i;
                    if (currentNode.HasAttribute(attributeName)) {
                        string attribute = currentNode.attributes[attributeName];
                        if (!string.IsNullOrEmpty(attribute) && attribute.Trim() != string.Empty) {
                            // i is the 1-based attribute number checked against nolang_helyes,
                            // while answerIndex counts only the added options.
                            bool right = IsIntInArray(i, rightAnswersInt);
                            windowQuiz.AddAnswer(attribute);
                            if (right) windowQuiz.SetCorrectAnswer(answerIndex);
                            answerIndex++;
                        }
                    }
                    else {
                        break;
                    }
                }
            }

            // Runs after all correct marks are set; 0 or less keeps XML order.
            if (shuffle > 0) windowQuiz.ShuffleAnswers(shuffle);


            DoShowScore();

            // Shown only when the window is disabled or fading out.
            if (windowQuiz.enabled == false || windowQuiz.GetFadingState() == GUIFadingState.FadingOut) windowQuiz.Show();
        }

        // Runs even when the window block above was skipped.
        if (feedback) feedback.PrepareFeedback();
    }

    //--------------------------------------------------------

    public override void OnQuizCorrectAnswerClicked() {
        base.OnQuizCorrectAnswerClicked();
        // Either outcome replaces the question text after the base handling.
        ShowTetel();
    }

    public override void OnQuizWrongAnswerClicked() {
        base.OnQuizWrongAnswerClicked();
        ShowTetel();
    }

    //--------------------------------------------------------

    public override void ShowTetel() {
        if (windowQuiz) {
            string question = string.Empty;
            string euler = string.Empty;
            string megoldas = string.Empty;
            int euler0 = 0;
            int euler1 = 0;
            int euler2 = 0;

            // The labels come from the fixed XML child, and the three numbers come from its child
            // at tetelValaszIndex.
            euler = kData.language.dataXML.children[tetelXmlChildIndex].attributes["euler"];
            megoldas = kData.language.dataXML.children[tetelXmlChildIndex].attributes["megoldas"];

            euler0 = int.Parse(kData.language.dataXML.children[tetelXmlChildIndex].children[tetelValaszIndex].attributes["nolang_euler_megoldas_1"]);
            euler1 = int.Parse(kData.language.dataXML.children[tetelXmlChildIndex].children[tetelValaszIndex].attributes["nolang_euler_megoldas_2"]);
            euler2 = int.Parse(kData.language.dataXML.children[tetelXmlChildIndex].children[tetelValaszIndex].attributes["nolang_euler_megoldas_3"]);

            // Values 6, 8 and 12 give "euler\n\nmegoldas: 6+8-12=2", with the labels' text in
            // place; the "=2" is appended as fixed text, not computed.
            question = euler + "\n\n" + megoldas + ": " + euler0 + "+" + euler1 + "-" + euler2 + "=2";

            // Only the question text changes, and the answers stay in the window.
            windowQuiz.SetQuestion(question);
        }
    }

    //--------------------------------------------------------
}
