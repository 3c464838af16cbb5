using UnityEngine;
using System.Collections;

using System.Collections.Generic;

using UnityEngine.UI;

using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class Logic : MonoBehaviour
{
    public kCameraControl mainCamera;
    public Feedback feedback;
    public int xmlChildIndex = 0;

    [HideInInspector]
    public LogicControl logicControl;

    protected bool isActive = false;

    protected XMLNode allNodes;
    protected XMLNode currentNode;

    protected bool gotNodes = false;
    protected System.String[] hasGivenIds = new System.String[0];

    protected bool started = false;

    protected bool dataLoaded;
    protected bool quizItemsSent;

    protected bool feedbackRunning = false;

    protected QuizRating answerRating = QuizRating.Pending;

    protected CameraLinkManager cameraLinkManager;

    protected QuizItem[] quizItems = new QuizItem[0];

    protected PendingLogicCameraSwitchStruct[] pendingSwitchs = new PendingLogicCameraSwitchStruct[0];

    protected LogicQuestionData[] randomQuestions = new LogicQuestionData[0];

    protected LogicQuestionData currentQuestionData;

    protected int failedQuestionCount = 0; /// Number of failed questions

    protected int askedQuestionCount = 0; /// Number of asked questions

    protected int randomQuestionIndex = 0;

    protected bool randomQuestionsInitialized = false;

    protected int[] walkBackIndexes = new int[0];
    protected int[] walkForwardIndexes = new int[0];

    protected bool useLogicQuestionData = true;

    protected int currentQuestionIndex; // quiz only

    protected int[] allNodeIndexes = new int[0]; /// All the randomized question indexes

    protected bool isDefaultQuiz = false;

    protected bool questionsChecked;

    public virtual void Awake()
    {
        // A CameraLinkManager is optional; without one camera switches go through the camera
        // manager directly.
        cameraLinkManager = (CameraLinkManager)Object.FindObjectOfType(typeof(CameraLinkManager));
        // Only the class named exactly "LogicQuiz" counts as the default quiz, so derived classes
        // do not.
        if (kUtils.StringsEqual(GetType().Name, "LogicQuiz")) isDefaultQuiz = true;
    }

    public virtual void Start()
    {
        if (feedback) feedback.SetLogic(this);
    }

    public virtual void SetLogicControl(LogicControl _logicControl)
    {
        logicControl = _logicControl;
        if (feedback) feedback.SetLogicControl(logicControl);
    }

    /// <summary>
    /// Resets the logic at start.
    /// </summary>
    public virtual void ResetLogicAtStart()
    {
        ResetLogic();
    }

    public virtual void ResetLogic()
    {
        ResetData();
        ResetWindows();
        ResetFeedback();
        started = false;
    }

    public virtual void ResetFeedback()
    {
        if (feedback)
        {
            feedback.StopFeedback();
            feedback.ResetFeedback();
        }
    }

    public virtual void ResetData()
    {
        hasGivenIds = new System.String[0];

        gotNodes = false;
        currentNode = null;
    }

    public virtual void ResetWindows()
    {
    }

    public virtual bool HasObjectIdGiven(string id)
    {
        bool b = false;
        for (int i = 0; i < hasGivenIds.Length; i++)
        {
            if (id == hasGivenIds[i])
            {
                b = true;
                break;
            }
        }
        return b;
    }

    public virtual void SetObjectIdToGiven(string id)
    {
        // Ids are kept unique, so repeated calls with the same id add nothing.
        if (!RuntimeServices.op_Member(id, hasGivenIds))
            hasGivenIds = (string[])RuntimeServices.AddArrays(typeof(string), hasGivenIds, new string[] { id });
    }

    public virtual int TryParseInt(string s)
    {
        // Any text that fails to parse yields 0, so 0 cannot tell a parse failure from a real
        // zero.
        int t = 0;
        try
        {
            t = UnityBuiltins.parseInt(s);
        }
        catch (System.Exception e)
        {
            t = 0;
        }
        return t;
    }

    public virtual bool IsIntInArray(int _int, UnityScript.Lang.Array _array)
    {
        bool b = false;
        for (int i = 0; i < _array.length; i++)
        {
            if (RuntimeServices.EqualityOperator(_array[i], _int))
            {
                b = true;
                break;
            }
        }
        return b;
    }

    public virtual bool IsDataLoaded() { return dataLoaded; }

    public virtual bool IsStarted() { return started; }

    public virtual bool IsActive() { return isActive; }

    public virtual void RandomizeNodeIndexes()
    {
        int i;

        currentQuestionIndex = 0;
        allNodeIndexes = new int[0];

        // Builds 0..n-1 over the current children and shuffles it; the walk position restarts at
        // 0.
        for (i = 0; i < allNodes.children.Length; i++)
        {
            allNodeIndexes = (int[])RuntimeServices.AddArrays(typeof(int), allNodeIndexes, new int[] { i });
        }

        allNodeIndexes = Randomize(allNodeIndexes);
    }

    public virtual void DoEnterLogic(bool needReset)
    {
        if (needReset) ResetLogic();

        if (feedback != null) feedback.OnEnterLogic();

        // Questions are loaded only on the first entry or after a reset, so continuing keeps the
        // order and progress.
        if (!started)
        {
            DoGetQuestions();
            if (!useLogicQuestionData && !RuntimeServices.EqualityOperator(allNodes, null))
                RandomizeNodeIndexes();
        }

        // This runs on every entry; after the first setup it renews old questions and brings
        // failed ones forward instead of rebuilding.
        if (useLogicQuestionData) InitRandomQuestions();

        started = true;
        isActive = true;

        DoGetCurrentQuestion();
        DoStartCurrentQuestion();
        ResetMainCamera();

        if (feedback) feedback.SetLogic(this);
    }

    public virtual void DoBreakLogic()
    {
        // reset the feedback
        if (feedback && feedback.IsActive())
            feedback.StopFeedback();
        isActive = false;
    }

    public virtual void DoContinueLogic()
    {
        isActive = true;
        DoGetCurrentQuestion();
        DoStartCurrentQuestion();
        ResetMainCamera();
    }

    public virtual void DoExitLogic(bool needReset)
    {
        isActive = false;
        if (needReset) ResetLogic();

        if (feedback != null) feedback.OnExitLogic();
    }

    /// <summary>
    /// Process requested questions.
    /// </summary>
    public virtual void DoGetQuestions()
    {
        int i;
        int j;
        int validCount = 0;
        XMLNode allNodesTmp = new XMLNode();

        /// count response numbers and remove questions without sufficient responses
        if (kData.language.dataXML != null && kData.language.dataXML.children.Length > xmlChildIndex)
        {
            allNodes = kData.language.dataXML.children [xmlChildIndex];

            for (i = 0; i < allNodes.children.Length; i++)
            {
                bool valid = false;
                int responseCount = 0;

                // Only "valasz1" to "valasz10" are counted here, while the item builder below
                // reads up to "valasz99"; the loop stops as soon as a second answer is found,
                // since two are enough.
                for (j = 1; j <= 10; j++)
                {
                    string s = "valasz" + j;
                    if (allNodes.children[i].HasAttribute(s)) /// attribute for potential response found
                    {
                        if (!kUtils.StringEmpty(allNodes.children[i].attributes[s])) /// attribute is not empty
                        {
                            responseCount++;
                            if (responseCount > 1) /// We need *at least* two valid responses to qualify for a quiz node
                            {
                                valid = true;
                                break;
                            }
                        }
                    }
                }

                // A node stays if it has no "kerdes" attribute or a non-empty one; the default
                // quiz also needs at least two non-empty "valasz" answers, so a node with one
                // answer is dropped.
                if (!allNodes.children[i].HasAttribute("kerdes") || (allNodes.children[i].HasAttribute("kerdes") && !kUtils.StringEmpty(allNodes.children[i].attributes["kerdes"])))
                if (!isDefaultQuiz || (isDefaultQuiz && valid != false))
                {
                    allNodesTmp.children = (XMLNode[])RuntimeServices.AddArrays(typeof(XMLNode), allNodesTmp.children, new XMLNode[] { allNodes.children[i] });
                    validCount++;
                }
            }

            // Only the default quiz can be switched off; a derived quiz with too few questions
            // still reports the quiz as available.
            if (validCount < kConstants.QUIZ_REQUIRED_QUESTIONS && isDefaultQuiz)
            {
                k.control.SetQuizAvailability(false);

                var buttons = kControlButtons.buttons;
                for (int n = 0, btnlen = buttons.Length; n < btnlen; ++n)
                {
                    if (buttons[n].style == ControlButtonStyle.QuizGame)
                        buttons[n].SetVisible(false);
                }
            }

            else k.control.SetQuizAvailability(true);

            // The filtered list replaces the children of the shared language node itself, so later
            // reads of the language data see only the kept questions.
            allNodes.children = allNodesTmp.children;

        }
        else
        {
            UnityEngine.Debug.LogWarning("(" + GetType() + ") No k.data.language.dataXML ");
            return;
        }

        if (allNodes.children.Length > 0)
        {
            gotNodes = true;
            RandomizeNodeIndexes();
        }
        else UnityEngine.Debug.LogWarning("(" + GetType() + ") XML children count is 0 in #" + xmlChildIndex);
    }

    protected virtual void SendQuizItems(bool updateButton)
    {
        int i, j;

        quizItems = new QuizItem[0];

        if (kData.language.dataXML != null)
        {
            XMLNode allNodesTmp = new XMLNode();

            if (kData.language.dataXML.children.Length > xmlChildIndex)
            {
                allNodes = kData.language.dataXML.children[xmlChildIndex];

                for (i = 0; i < allNodes.children.Length; i++)
                {
                    if (!allNodes.children[i].HasAttribute("kerdes") || (allNodes.children[i].HasAttribute("kerdes") && !kUtils.StringEmpty(allNodes.children[i].attributes["kerdes"])))
                        allNodesTmp.children = (XMLNode[])RuntimeServices.AddArrays(typeof(XMLNode), allNodesTmp.children, new XMLNode[] { allNodes.children[i] });
                }

                // This also replaces the children of the shared node; running this after the
                // answer check leaves the stricter filter's result in place.
                allNodes.children = allNodesTmp.children;

            }

            else
            {
                UnityEngine.Debug.LogWarning("(" + GetType() + ") xmlChildIndex is larger than the number of children.");
                return;
            }

        }
        else
        {
            UnityEngine.Debug.LogWarning("(" + GetType() + ") No k.data.language.dataXML ");
            return;
        }

        if (allNodes.children.Length > 0)
        {
            for (i = 0; i < allNodes.children.Length; i++)
            {
                QuizItem quiz = new QuizItem();

                if (allNodes.children[i].HasAttribute("kerdes"))
                    quiz.question = allNodes.children[i].attributes["kerdes"];

                if (allNodes.children[i].HasAttribute("nolang_helyes"))
                {
                    // The first comma-separated value of "nolang_helyes" is 1-based and is stored
                    // 0-based as text, e.g. "3,5" gives "2".
                    quiz.correctAnswer = string.Empty + (UnityBuiltins.parseInt(allNodes.children[i].attributes["nolang_helyes"].Split(","[0])[0]) - 1);

                    for (j = 1; j <= 99; j++)
                    {
                        string s = "valasz" + j;

                        if (allNodes.children[i].HasAttribute(s))
                        {
                            string txt = allNodes.children[i].attributes[s];
                            if (!string.IsNullOrEmpty(txt) && txt.Trim() != string.Empty)
                                quiz.answers = (string[])RuntimeServices.AddArrays(typeof(string), quiz.answers, new string[] { txt });
                        }
                    }
                }

                if (allNodes.children[i].HasAttribute("translation_id"))
                    quiz.translationId = allNodes.children[i].attributes["translation_id"];

                quizItems = (QuizItem[])RuntimeServices.AddArrays(typeof(QuizItem), quizItems, new QuizItem[] { quiz });
            }

            RandomizeNodeIndexes();

        }
        else UnityEngine.Debug.LogWarning("(" + GetType() + ") XML children count is 0 in #" + xmlChildIndex);
    }

    public virtual void Update()
    {
        // Questions are checked only once the data and the control buttons both exist, because a
        // failed check hides the quiz buttons.
        if (!questionsChecked && kData.language.dataXML != null && k.controlButtons.IsInitialized ()) {
            DoGetQuestions ();
            questionsChecked = true;
        }
        if (!quizItemsSent && kData.language.dataXML != null)
        {
            SendQuizItems(false);
            quizItemsSent = true;
        }

        if (!dataLoaded && kData.language.dataXML != null)
            dataLoaded = true;

        // With no feedback object the next step follows on the next frame after an answer; with
        // feedback it waits for OnFeedbackDone.
        if (!feedback)
            if (answerRating != QuizRating.Pending) DoWhatNext();

        // Queued camera switches are run only while the logic is active and are dropped once it is
        // not.
        if (isActive) UpdatePendingCameraSwitch();
        else if (pendingSwitchs.Length > 0) pendingSwitchs = new PendingLogicCameraSwitchStruct[0];

    }

    public virtual void UpdatePendingCameraSwitch()
    {
        // Queued names are deduplicated first, keeping the first request for each camera in queue
        // order.
        PendingLogicCameraSwitchStruct[] tmp = new PendingLogicCameraSwitchStruct[0];
        bool dup = false;

        for (int i = 0; i < pendingSwitchs.Length; i++)
        {
            dup = false;

            for (int j = 0; j < tmp.Length; j++)
            {
                if (tmp[j].cameraName == pendingSwitchs[i].cameraName)
                {
                    dup = true; break;
                }
            }

            if (!dup)
                tmp = (PendingLogicCameraSwitchStruct[])RuntimeServices.AddArrays(typeof(PendingLogicCameraSwitchStruct), tmp, new PendingLogicCameraSwitchStruct[] { pendingSwitchs[i] });
        }

        pendingSwitchs = tmp;

        // At most one queued switch is taken per frame, and only while no camera transition is
        // running; the entry is removed even when no switch was needed.
        if (pendingSwitchs.Length > 0 && k.cameraManager.GetCurrentTransition() == null)
        {
            kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();

            // The loader camera is never switched away from, and a switch to the camera already
            // shown is skipped.
            if (currentCamera.name != pendingSwitchs[0].cameraName && currentCamera.name != kConstants.LOADER_CAMERA_OBJECT)
                if (cameraLinkManager) cameraLinkManager.SwitchCamera(pendingSwitchs[0].cameraName);
                else k.cameraManager.Match(pendingSwitchs[0].cameraName);

            tmp = new PendingLogicCameraSwitchStruct[pendingSwitchs.Length - 1];
            for (int i = 1; i < pendingSwitchs.Length; i++)
                tmp[i - 1] = pendingSwitchs[i];
            pendingSwitchs = tmp;
        }
    }

    public virtual void DoRight()
    {
        if (isActive)
        {
            // Scores are counted only when a LogicControl is set.
            if (logicControl)
                logicControl.scores.scoreRight = logicControl.scores.scoreRight + 1;

            answerRating = QuizRating.Right;

            if (feedback)
                feedback.StartFeedback(answerRating);

            // Questions are aged before this one is marked passed, so it starts at age 0 on this
            // answer.
            if (!RuntimeServices.EqualityOperator(currentQuestionData, null))
            {
                OnQuestionAnswered();
                currentQuestionData.passed = true;
                currentQuestionData.UpdateName();
            }
        }
        else UnityEngine.Debug.LogWarning("DoRight() called on inactive logic");
    }

    public virtual void DoWrong()
    {
        if (isActive)
        {
            logicControl.scores.scoreWrong = logicControl.scores.scoreWrong + 1;

            answerRating = QuizRating.Wrong;

            if (feedback)
                feedback.StartFeedback(answerRating);

            if (!RuntimeServices.EqualityOperator(currentQuestionData, null))
            {
                // Failed answers set how many questions WalkBackOnFailedQuestions brings back on
                // the next entry.
                failedQuestionCount++;
                OnQuestionAnswered();
                currentQuestionData.failed = true;
                currentQuestionData.UpdateName();
            }

        }
        else UnityEngine.Debug.LogWarning("DoRight() called on inactive logic");
    }

    public virtual void ResetMainCamera()
    {
        if (mainCamera) DoSwitchCamera(mainCamera.name);
    }

    public virtual void DoSwitchCamera(string cameraName)
    {
         StartCoroutine(DoSwitchCamera( cameraName,  0));
    }

    public virtual IEnumerator DoSwitchCamera (string cameraName, float delay) {
        // During a transition the request is queued with no delay and run later by
        // UpdatePendingCameraSwitch.
        if (k.cameraManager.GetCurrentTransition () != null) {
            pendingSwitchs = (PendingLogicCameraSwitchStruct[])RuntimeServices.AddArrays (typeof(PendingLogicCameraSwitchStruct), pendingSwitchs, new PendingLogicCameraSwitchStruct[] { new PendingLogicCameraSwitchStruct (cameraName, 0) });
        } else {
            kCameraControl activeCamera = k.cameraManager.GetCurrentCamera ();
        if (activeCamera.name != cameraName && activeCamera.name != kConstants.LOADER_CAMERA_OBJECT)
            {
            if (delay > 0)
            {
                yield return new WaitForSeconds (delay);
                }

            if (cameraLinkManager) cameraLinkManager.SwitchCamera (cameraName); 
             else k.cameraManager.Match (cameraName);
        }
        }
        yield break;
    }

    public virtual void DoWhatNext()
    {
        logicControl.DoWhatNext(answerRating);
        // The rating goes back to Pending so the next step runs only once per answer.
        answerRating = QuizRating.Pending;
    }

    /// <summary>
    /// Update elapsed question "age" on random questions
    /// </summary>
    public virtual void OnQuestionAnswered()
    {
        int i;

        for (i = 0; i < randomQuestions.Length; i++)
        {
            if (randomQuestions[i].passed)
            {
                randomQuestions[i].age = randomQuestions[i].age + 1;
                randomQuestions[i].UpdateName();
            }
        }

        askedQuestionCount++;
    }

    /// <summary>
    /// Initialize random question solver
    /// </summary>
    public virtual void InitRandomQuestions()
    {
        int i;

        if (!randomQuestionsInitialized)
        {

            if (RuntimeServices.EqualityOperator(allNodes, null) && !RuntimeServices.EqualityOperator(kData.language.dataXML, null) && xmlChildIndex < kData.language.dataXML.children.Length)
                allNodes = kData.language.dataXML.children[xmlChildIndex];

            if (!RuntimeServices.EqualityOperator(allNodes, null))
            {
                randomQuestions = new LogicQuestionData[0];

                for (i = 0; i < allNodes.children.Length; i++)
                {
                    randomQuestions = (LogicQuestionData[])RuntimeServices.AddArrays(typeof(LogicQuestionData), randomQuestions, new LogicQuestionData[] { new LogicQuestionData(i) });
                }

                RandomizeNodeIndexes();
                RandomizeQuestions();

                randomQuestionsInitialized = true;
            }

        }

        else
        {
            // This counts questions not yet passed, despite the name; every answer beyond that
            // count renews the oldest passed question, with at most 99 renewals.
            int passedQuestionCount = 0;
            for (i = 0; i < randomQuestions.Length; i++) if (!randomQuestions[i].passed) passedQuestionCount++;
            if (askedQuestionCount > passedQuestionCount)
            {
                int renewalCount = askedQuestionCount - passedQuestionCount;
                // The l counter runs beside j and caps the loop at 99 turns.
                for (int j = 0, l = 0; j < renewalCount && l < 99; j++, l++) RenewOldestQuestion();
            }
            WalkBackOnFailedQuestions();
        }

        // Both counters cover one session only and restart after each setup.
        failedQuestionCount = 0;
        askedQuestionCount = 0;
    }

    public virtual void RenewOldestQuestion()
    {
        int i;

        // Only ages above zero count, so a question never aged is never renewed; on ties the first
        // one in the list wins.
        int maxAge = 0;
        int maxIndex = -1;

        for (i = 0; i < randomQuestions.Length; i++)
        {
            if (randomQuestions[i].age > maxAge)
            {
                maxAge = randomQuestions[i].age;
                maxIndex = i;
            }
        }

        if (maxIndex > -1)
            randomQuestions[maxIndex].Renew();
    }

    public virtual void RandomizeQuestions()
    {
        randomQuestionIndex = 0;

        int i;

        int q = 0;
        for (i = 0; i < randomQuestions.Length; i++)
        {
            // Each slot is swapped with a slot drawn from the whole list; index and failed flag
            // move together while passed is cleared for all afterwards.
            q = UnityEngine.Random.Range(0, randomQuestions.Length);
            SwitchQuestion(i, q);
        }

        for (i = 0; i < randomQuestions.Length; i++)
        {
            randomQuestions[i].passed = false;
            randomQuestions[i].failed = false;
            randomQuestions[i].UpdateName();
        }
    }

    public virtual void SwitchQuestion(int i, int randomIndex)
    {
        int tmpIndex;
        bool tmp;

        // Only index and failed are swapped; passed and age stay with the slot.
        tmpIndex = randomQuestions[i].index;
        tmp = randomQuestions[i].failed;

        randomQuestions[i].index = randomQuestions[randomIndex].index;
        randomQuestions[i].failed = randomQuestions[randomIndex].failed;

        randomQuestions[randomIndex].index = tmpIndex;
        randomQuestions[randomIndex].failed = tmp;

        randomQuestions[i].UpdateName();
        randomQuestions[randomIndex].UpdateName();
    }

    /// <summary>
    /// Walk back to previous wrong answers
    /// </summary>
    public virtual void WalkBackOnFailedQuestions()
    {
        int i;

        // One failed answer brings back one question, three or more bring back two.
        int numToWalk = 0;
        if (failedQuestionCount > 2) numToWalk = 2;
        else if (failedQuestionCount > 0) numToWalk = 1;

        walkBackIndexes = new int[0];
        walkForwardIndexes = new int[0];

        // j walks backward and k forward from the current position, both wrapping round the list;
        // each failed question found at j is swapped into slot k so it is asked again soon. The
        // walk gives up after 99 steps.
        int j = randomQuestionIndex - 1;
        int k = randomQuestionIndex;
        for (int m = 0; walkBackIndexes.Length < numToWalk && m < 99; m++)
        {
            if (j < 0) j = randomQuestions.Length - 1;
            if (k >= randomQuestions.Length) k = 0;

            if (randomQuestions[j].failed)
            {
                walkBackIndexes = (int[])RuntimeServices.AddArrays(typeof(int), walkBackIndexes, new int[] { j });
                walkForwardIndexes = (int[])RuntimeServices.AddArrays(typeof(int), walkForwardIndexes, new int[] { k });
            }

            j--;
            k++;
        }

        for (i = 0; i < walkBackIndexes.Length && i < walkForwardIndexes.Length; i++)
            SwitchQuestion(walkBackIndexes[i], walkForwardIndexes[i]);
    }

    public virtual void UpdateCurrentQuestionData()
    {
        int i;
        bool found = false;

        // The search starts at the stored position, wraps round the end, and leaves the index one
        // past the chosen question.
        for (i = 0; i < randomQuestions.Length; i++)
        {
            if (randomQuestionIndex >= randomQuestions.Length)
                randomQuestionIndex -= randomQuestions.Length;

            currentQuestionData = randomQuestions[randomQuestionIndex];
            if (!currentQuestionData.passed) found = true;

            randomQuestionIndex++;
            if (found) { break; }
        }

        // When every question is passed the list is reshuffled and all passed flags are cleared.
        if (!found)
        {
            RandomizeQuestions();
            if (randomQuestions.Length < randomQuestionIndex)
                currentQuestionData = randomQuestions[randomQuestionIndex];
        }

        // The marker shows the current question in its name.
        if (!RuntimeServices.EqualityOperator(currentQuestionData, null))
            currentQuestionData.name += " <<";
    }

    public virtual System.String[] GetQuizItemTranslationIds()
    {
        string[] got = new string[0];
        int i;
        for (i = 0; i < quizItems.Length; i++)
            got = (string[])RuntimeServices.AddArrays(typeof(string), got, new string[] { quizItems[i].translationId });
        return got;
    }

    public virtual LogicQuestionData[] GetRandomQuestions()
    {
        return randomQuestions;
    }

    public virtual int[] Randomize(int[] array)
    {
        int i;
        int tmp;

        // For j from the length down to 1, i is drawn from [0, j) and then the loop step swaps
        // array[j-1] and array[i], so each slot from the end is paired with an earlier or equal
        // slot; the array is shuffled in place and also returned.
        for (int j = array.Length; j > 0; j--, tmp = array[j], array[j] = array[i], array[i] = tmp)
            i = UnityBuiltins.parseInt(UnityEngine.Random.Range(0, j));

        return array;
    }

    public virtual void DoGetCurrentQuestion()
    {
        answerRating = QuizRating.Pending;

        if (allNodes != null)
        {
            currentNode = null;

            // In test mode nodes are given strictly in order, one per call, until each has been
            // given once.
            if (logicControl.testMode)
            {
                /// return first found node that correpsonds with number of responses to 'have' data for.
                /// note: this is mainly for debugging, to get all questions showing up till all nodes were trialed in order.
                if (allNodes.children.Length > hasGivenIds.Length) 
                {
                    currentNode = allNodes.children[hasGivenIds.Length];
                    SetObjectIdToGiven(((System.Array)hasGivenIds).Length + string.Empty);
                }
            }

            else if (useLogicQuestionData)
            {
                UpdateCurrentQuestionData();

                if (!RuntimeServices.EqualityOperator(currentQuestionData, null) && currentQuestionData.index < allNodes.children.Length)
                {
                    currentNode = allNodes.children[currentQuestionData.index];

                    string s = currentQuestionData.index + string.Empty;
                    SetObjectIdToGiven(s);
                }
            }

            else
            {
                // The index is moved before use, so the first question shown is the second
                // shuffled slot.
                currentQuestionIndex = (currentQuestionIndex + 1) % ((System.Array)allNodeIndexes).Length;
                currentNode = allNodes.children[allNodeIndexes[currentQuestionIndex]];
            }

            if (currentNode == null)
                UnityEngine.Debug.LogWarning("(" + GetType() + ") No question node");
        }
    }

    public virtual void DoStartCurrentQuestion()
    {
        if (this.feedback != null) this.feedback.OnStartCurrentQuestion();
    }

    public virtual void OnFeedbackDone()
    {
        if (isActive)
        {
            // The next step runs only if the feedback is still active, so a stopped feedback does
            // not move the quiz on.
            if (feedback && feedback.IsActive()) DoWhatNext();
        }
        else UnityEngine.Debug.LogWarning("OnFeedbackDone() called on inactive logic");
    }

    public virtual void OnQuizCorrectAnswerClicked()
    {
        if (isActive) DoRight();
    }

    public virtual void OnQuizWrongAnswerClicked()
    {
        if (isActive) DoWrong();
    }

    public virtual void OnLanguageChanged()
    {
        DoGetQuestions();

        // After a language change the last given id is reused as a node index to keep the same
        // question, when that index still exists.
        if (hasGivenIds.Length > 0 && allNodes.children.Length > UnityBuiltins.parseInt(hasGivenIds[((System.Array)hasGivenIds).Length - 1]))
            currentNode = allNodes.children[UnityBuiltins.parseInt(hasGivenIds[((System.Array)hasGivenIds).Length - 1])];
    }
}
