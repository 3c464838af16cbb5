/*
 * Runs a question-and-answer activity over one child node of the shared language XML, and offers a
 * long set of virtual members for derived activities to override. Update waits until the language
 * data exists, then filters the question nodes (DoGetQuestions) and builds QuizItem records
 * (SendQuizItems). DoEnterLogic loads questions on first entry, prepares the asking order either
 * as LogicQuestionData entries or as a shuffled index array, picks the current node and starts
 * feedback. DoRight and DoWrong set the answer rating, update scores and age questions, and
 * DoWhatNext passes the rating to the LogicControl, either when feedback reports done or, with no
 * feedback object, on the next Update. Camera switches go through a coroutine and a queue drained
 * one entry per frame while the logic is active; SetLogicControl must come before DoWrong,
 * DoWhatNext or DoGetCurrentQuestion, since these read logicControl directly.
 */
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
    /// <summary>
    /// Camera that ResetMainCamera returns to on every enter and continue; it is passed on by its
    /// GameObject name, so the switch depends on that name.
    /// </summary>
    public kCameraControl mainCamera;
    /// <summary>
    /// Optional. When set, the next step after an answer waits for OnFeedbackDone; when null,
    /// Update calls DoWhatNext on the frame after the answer, and the enter, exit and start hooks
    /// are skipped.
    /// </summary>
    public Feedback feedback;
    /// <summary>
    /// Position of this logic's question block among the children of the language XML; when it is
    /// not below the child count, DoGetQuestions and SendQuizItems log a warning and return without
    /// touching allNodes.
    /// </summary>
    public int xmlChildIndex = 0;

    /// <summary>
    /// Set through SetLogicControl, never found automatically. DoWrong, DoWhatNext and the
    /// test-mode branch of DoGetCurrentQuestion read it directly, while DoRight skips scoring when
    /// it is missing.
    /// </summary>
    [HideInInspector]
    public LogicControl logicControl;

    /// <summary>
    /// Gates DoRight, DoWrong, OnFeedbackDone and the camera queue; DoEnterLogic and
    /// DoContinueLogic set it, DoBreakLogic and DoExitLogic clear it, and ResetLogic leaves it as
    /// it is.
    /// </summary>
    protected bool isActive = false;

    /// <summary>
    /// Node whose children are the questions. DoGetQuestions and SendQuizItems point it at the
    /// shared language node and replace that node's children with a filtered list, so every node
    /// index held by this class refers to the filtered order at the time it was taken.
    /// </summary>
    protected XMLNode allNodes;
    /// <summary>
    /// Node being asked; cleared by ResetData and at the start of every DoGetCurrentQuestion, and
    /// left null when no question could be picked.
    /// </summary>
    protected XMLNode currentNode;

    /// <summary>
    /// Set when DoGetQuestions keeps at least one question; only ResetData clears it, so a later
    /// call that keeps none leaves it true.
    /// </summary>
    protected bool gotNodes = false;
    /// <summary>
    /// Node positions already given, stored as decimal text in the order given. Test mode uses its
    /// length as the next position, and OnLanguageChanged parses its last entry back into an index.
    /// </summary>
    protected System.String[] hasGivenIds = new System.String[0];

    /// <summary>
    /// Decides whether DoEnterLogic reloads and reorders questions; DoEnterLogic sets it and only
    /// ResetLogic clears it.
    /// </summary>
    protected bool started = false;

    /// <summary>
    /// Set by Update in the first frame the language XML exists; nothing in this class clears it.
    /// </summary>
    protected bool dataLoaded;
    /// <summary>
    /// Makes Update call SendQuizItems only once; ResetLogic does not clear it, so quiz items are
    /// built once per component.
    /// </summary>
    protected bool quizItemsSent;

    protected bool feedbackRunning = false;

    /// <summary>
    /// Pending means no answer is waiting for its next step. DoRight and DoWrong set Right or
    /// Wrong, and both DoWhatNext and DoGetCurrentQuestion put it back to Pending.
    /// </summary>
    protected QuizRating answerRating = QuizRating.Pending;

    /// <summary>
    /// Filled in Awake; when null, switches call the camera manager directly.
    /// </summary>
    protected CameraLinkManager cameraLinkManager;

    /// <summary>
    /// One item per question node kept by SendQuizItems, in the order of allNodes.children at that
    /// moment; GetQuizItemTranslationIds reads it.
    /// </summary>
    protected QuizItem[] quizItems = new QuizItem[0];

    /// <summary>
    /// Requests made while a camera transition runs; UpdatePendingCameraSwitch removes duplicates
    /// and drains them, and Update drops them all when the logic is inactive.
    /// </summary>
    protected PendingLogicCameraSwitchStruct[] pendingSwitchs = new PendingLogicCameraSwitchStruct[0];

    /// <summary>
    /// One entry per question node. The array position is the asking order, and each entry's index
    /// field names the node it asks; shuffles swap index and failed between entries rather than
    /// moving entries.
    /// </summary>
    protected LogicQuestionData[] randomQuestions = new LogicQuestionData[0];

    /// <summary>
    /// Entry picked by UpdateCurrentQuestionData, which DoRight and DoWrong then mark; it is not
    /// updated in test mode or on the index path.
    /// </summary>
    protected LogicQuestionData currentQuestionData;

    /// <summary>
    /// Counted only when currentQuestionData exists, and read by WalkBackOnFailedQuestions before
    /// InitRandomQuestions zeroes it.
    /// </summary>
    protected int failedQuestionCount = 0; /// Number of failed questions

    /// <summary>
    /// Raised once per right or wrong answer through OnQuestionAnswered; InitRandomQuestions
    /// compares it with the unpassed count to decide how many renewals to make.
    /// </summary>
    protected int askedQuestionCount = 0; /// Number of asked questions

    /// <summary>
    /// Next entry for UpdateCurrentQuestionData to examine, one past the current one after a pick;
    /// it may equal the array length and is wrapped at the next search.
    /// </summary>
    protected int randomQuestionIndex = 0;

    /// <summary>
    /// Set once the entries exist. ResetLogic does not clear it, so after a reset DoEnterLogic
    /// reloads nodes but InitRandomQuestions keeps the old entries and only renews and walks back.
    /// </summary>
    protected bool randomQuestionsInitialized = false;

    /// <summary>
    /// Paired by position: walkBackIndexes[i] is a failed entry found behind the current position
    /// and walkForwardIndexes[i] the entry ahead it is swapped with; both are rebuilt on each walk.
    /// </summary>
    protected int[] walkBackIndexes = new int[0];
    protected int[] walkForwardIndexes = new int[0];

    /// <summary>
    /// True picks questions through the LogicQuestionData entries, false through the shuffled
    /// allNodeIndexes; nothing in this class changes it.
    /// </summary>
    protected bool useLogicQuestionData = true;

    /// <summary>
    /// Position in allNodeIndexes; RandomizeNodeIndexes sets it to 0 and DoGetCurrentQuestion moves
    /// it one step, wrapping, before reading.
    /// </summary>
    protected int currentQuestionIndex; // quiz only

    /// <summary>
    /// Rebuilt by each RandomizeNodeIndexes call, which DoGetQuestions, SendQuizItems, DoEnterLogic
    /// and InitRandomQuestions can all trigger, each time restarting the walk.
    /// </summary>
    protected int[] allNodeIndexes = new int[0]; /// All the randomized question indexes

    /// <summary>
    /// Selects the stricter filtering and the quiz availability switch in DoGetQuestions; set only
    /// in Awake.
    /// </summary>
    protected bool isDefaultQuiz = false;

    /// <summary>
    /// One-time gate so Update runs DoGetQuestions once, after both the data and the control
    /// buttons are ready.
    /// </summary>
    protected bool questionsChecked;

    /// <summary>
    /// A derived Awake must call this one to keep the camera link and the default-quiz flag.
    /// </summary>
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
        // The link is set again at the end of each DoEnterLogic.
        if (feedback) feedback.SetLogic(this);
    }

    public virtual void SetLogicControl(LogicControl _logicControl)
    {
        // The same LogicControl goes to the feedback, so both report to one controller.
        logicControl = _logicControl;
        if (feedback) feedback.SetLogicControl(logicControl);
    }

    /// <summary>
    /// Resets the logic at start.
    /// </summary>
    public virtual void ResetLogicAtStart()
    {
        // Same as ResetLogic here; a derived class can override this alone to treat the first
        // reset differently.
        ResetLogic();
    }

    public virtual void ResetLogic()
    {
        // Steps run data, windows, then feedback; clearing started last makes the next
        // DoEnterLogic reload and reorder questions. isActive, the LogicQuestionData entries and
        // the answer counters are kept.
        ResetData();
        ResetWindows();
        ResetFeedback();
        started = false;
    }

    public virtual void ResetFeedback()
    {
        if (feedback)
        {
            // Stop comes before reset, so a running feedback is ended before its state is cleared.
            feedback.StopFeedback();
            feedback.ResetFeedback();
        }
    }

    public virtual void ResetData()
    {
        // Only the given ids, the node flag and the current node are cleared; allNodes and the
        // question order stay until the next load replaces them.
        hasGivenIds = new System.String[0];

        gotNodes = false;
        currentNode = null;
    }

    /// <summary>
    /// Called by ResetLogic; empty here, for derived classes to clear their windows.
    /// </summary>
    public virtual void ResetWindows()
    {
    }

    public virtual bool HasObjectIdGiven(string id)
    {
        // Linear scan with ordinal string equality; an empty list gives false, and ids are
        // compared as text, so "07" does not match "7".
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
        // Compares through the Boo runtime equality operator because the array holds untyped
        // objects; an empty array gives false. The int[] overload lower down uses Array.IndexOf
        // instead.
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

    /// <summary>
    /// True from the first DoEnterLogic until the next ResetLogic, including while the logic is
    /// paused or exited without a reset.
    /// </summary>
    public virtual bool IsStarted() { return started; }

    public virtual bool IsActive() { return isActive; }

    public virtual void RandomizeNodeIndexes()
    {
        int i;

        // allNodes must be set here, since its child count sizes the list. For 4 children the list
        // is [0,1,2,3] before the shuffle and, for example, [2,0,3,1] after.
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
        // Resetting first clears started, so the load below runs again on this entry.
        if (needReset) ResetLogic();

        if (feedback != null) feedback.OnEnterLogic();

        // Questions are loaded only on the first entry or after a reset, so continuing keeps the
        // order and progress.
        if (!started)
        {
            DoGetQuestions();
            // On the index path the order is shuffled again here; when DoGetQuestions left
            // allNodes null, no order is built.
            if (!useLogicQuestionData && !RuntimeServices.EqualityOperator(allNodes, null))
                RandomizeNodeIndexes();
        }

        // This runs on every entry; after the first setup it renews old questions and brings
        // failed ones forward instead of rebuilding.
        if (useLogicQuestionData) InitRandomQuestions();

        started = true;
        isActive = true;

        // A new question is picked on every entry: the LogicQuestionData search resumes one entry
        // past the last pick, and the index path steps forward one slot.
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
        // started and all question state are kept, so DoContinueLogic can resume without
        // reloading.
        isActive = false;
    }

    public virtual void DoContinueLogic()
    {
        // Unlike DoEnterLogic this neither reloads nodes nor runs InitRandomQuestions or the
        // feedback enter hook; it only picks and starts the next question.
        isActive = true;
        DoGetCurrentQuestion();
        DoStartCurrentQuestion();
        ResetMainCamera();
    }

    public virtual void DoExitLogic(bool needReset)
    {
        // Cleared before the optional reset; the feedback exit hook runs after both.
        isActive = false;
        if (needReset) ResetLogic();

        if (feedback != null) feedback.OnExitLogic();
    }

    /// <summary>
    /// Process requested questions.
    /// </summary>
    public virtual void DoGetQuestions()
    {
        // Can run several times, from Update, DoEnterLogic and OnLanguageChanged; each run filters
        // the node's current children, which after the first run are already filtered.
        int i;
        int j;
        int validCount = 0;
        // Collects the nodes that pass the filter; validCount always equals how many were added.
        XMLNode allNodesTmp = new XMLNode();

        /// count response numbers and remove questions without sufficient responses
        if (kData.language.dataXML != null && kData.language.dataXML.children.Length > xmlChildIndex)
        {
            allNodes = kData.language.dataXML.children [xmlChildIndex];

            // Each child is tested on its own, and kept nodes stay in their original order.
            for (i = 0; i < allNodes.children.Length; i++)
            {
                bool valid = false;
                // Example: with valasz1="A", valasz2="" and valasz3="C", the count reaches 1 at
                // j=1, skips j=2 and reaches 2 at j=3, so valid becomes true; with only valasz1
                // set it stays false.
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

                // Every control button styled QuizGame is hidden; the availability branch below
                // does not show them again.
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

        // With nothing kept, gotNodes and the index order stay as they were and only a warning is
        // logged.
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

        // Cleared first, so every early return below leaves no quiz items.
        quizItems = new QuizItem[0];

        if (kData.language.dataXML != null)
        {
            XMLNode allNodesTmp = new XMLNode();

            if (kData.language.dataXML.children.Length > xmlChildIndex)
            {
                allNodes = kData.language.dataXML.children[xmlChildIndex];

                for (i = 0; i < allNodes.children.Length; i++)
                {
                    // Only the kerdes test applies here; the answer count and the default-quiz
                    // rule of DoGetQuestions do not.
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

                // An item is made for every kept node; one without kerdes, nolang_helyes or
                // translation_id keeps the QuizItem's own defaults for those fields.
                if (allNodes.children[i].HasAttribute("kerdes"))
                    quiz.question = allNodes.children[i].attributes["kerdes"];

                if (allNodes.children[i].HasAttribute("nolang_helyes"))
                {
                    // The first comma-separated value of "nolang_helyes" is 1-based and is stored
                    // 0-based as text, e.g. "3,5" gives "2".
                    quiz.correctAnswer = string.Empty + (UnityBuiltins.parseInt(allNodes.children[i].attributes["nolang_helyes"].Split(","[0])[0]) - 1);

                    // Answers are read only for nodes that carry nolang_helyes, from valasz1 to
                    // valasz99 in number order; empty ones leave no slot, so valasz1 and valasz3
                    // become answers[0] and answers[1].
                    for (j = 1; j <= 99; j++)
                    {
                        string s = "valasz" + j;

                        if (allNodes.children[i].HasAttribute(s))
                        {
                            string txt = allNodes.children[i].attributes[s];
                            // Whitespace-only text such as "  " is skipped, but kept text is
                            // stored untrimmed.
                            if (!string.IsNullOrEmpty(txt) && txt.Trim() != string.Empty)
                                quiz.answers = (string[])RuntimeServices.AddArrays(typeof(string), quiz.answers, new string[] { txt });
                        }
                    }
                }

                if (allNodes.children[i].HasAttribute("translation_id"))
                    quiz.translationId = allNodes.children[i].attributes["translation_id"];

                quizItems = (QuizItem[])RuntimeServices.AddArrays(typeof(QuizItem), quizItems, new QuizItem[] { quiz });
            }

            // Rebuilds the index order and sets currentQuestionIndex back to 0.
            RandomizeNodeIndexes();

        }
        else UnityEngine.Debug.LogWarning("(" + GetType() + ") XML children count is 0 in #" + xmlChildIndex);
    }

    /// <summary>
    /// A derived Update that does not call this one loses question loading, answer stepping without
    /// feedback and the camera queue.
    /// </summary>
    public virtual void Update()
    {
        // Questions are checked only once the data and the control buttons both exist, because a
        // failed check hides the quiz buttons.
        if (!questionsChecked && kData.language.dataXML != null && k.controlButtons.IsInitialized ()) {
            DoGetQuestions ();
            questionsChecked = true;
        }
        // Runs in the first frame the language data exists, whether or not the buttons are ready,
        // so it can come before the question check above.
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

        // Example: a queue of A, B, A becomes A, B; this frame switches to A if needed and leaves
        // B for a later frame.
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

            // Removes the head by copying the rest down one place.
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
            // Unlike DoRight, the score update has no LogicControl check, so one must be set
            // before a wrong answer arrives.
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
                // The failed flag stays until RandomizeQuestions clears it; shuffles and walk-back
                // swaps carry it along with the node index.
                currentQuestionData.failed = true;
                currentQuestionData.UpdateName();
            }

        }
        else UnityEngine.Debug.LogWarning("DoRight() called on inactive logic");
    }

    public virtual void ResetMainCamera()
    {
        // Does nothing when no main camera is assigned.
        if (mainCamera) DoSwitchCamera(mainCamera.name);
    }

    public virtual void DoSwitchCamera(string cameraName)
    {
         // With a delay of 0 the coroutine reaches the switch or the queueing before its first
         // yield, so this happens inside StartCoroutine before this method returns.
         StartCoroutine(DoSwitchCamera( cameraName,  0));
    }

    public virtual IEnumerator DoSwitchCamera (string cameraName, float delay) {
        // During a transition the request is queued with no delay and run later by
        // UpdatePendingCameraSwitch.
        if (k.cameraManager.GetCurrentTransition () != null) {
            pendingSwitchs = (PendingLogicCameraSwitchStruct[])RuntimeServices.AddArrays (typeof(PendingLogicCameraSwitchStruct), pendingSwitchs, new PendingLogicCameraSwitchStruct[] { new PendingLogicCameraSwitchStruct (cameraName, 0) });
        } else {
            kCameraControl activeCamera = k.cameraManager.GetCurrentCamera ();
        // A switch to the camera already shown, or away from the loader camera, is skipped, and
        // then no wait happens either.
        if (activeCamera.name != cameraName && activeCamera.name != kConstants.LOADER_CAMERA_OBJECT)
            {
            // A positive delay waits before switching; the transition and camera checks above are
            // not repeated after the wait.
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
        // Called from Update when there is no feedback and from OnFeedbackDone otherwise;
        // logicControl must be set.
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

        // Example: entries A (passed, age 2), B (passed, age 0) and C (not passed) become ages 3,
        // 1 and unchanged. An entry answered wrong is not passed, so it does not age until a later
        // right answer.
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

            // Reached only while allNodes is still null; the node is then taken as it stands,
            // without the filtering of DoGetQuestions.
            if (RuntimeServices.EqualityOperator(allNodes, null) && !RuntimeServices.EqualityOperator(kData.language.dataXML, null) && xmlChildIndex < kData.language.dataXML.children.Length)
                allNodes = kData.language.dataXML.children[xmlChildIndex];

            // When no node is available nothing is built and the flag stays false, so the next
            // entry tries again.
            if (!RuntimeServices.EqualityOperator(allNodes, null))
            {
                // Entry i starts out pointing at node i; the shuffle below mixes them.
                randomQuestions = new LogicQuestionData[0];

                for (i = 0; i < allNodes.children.Length; i++)
                {
                    randomQuestions = (LogicQuestionData[])RuntimeServices.AddArrays(typeof(LogicQuestionData), randomQuestions, new LogicQuestionData[] { new LogicQuestionData(i) });
                }

                RandomizeNodeIndexes();
                // RandomizeQuestions also sets randomQuestionIndex to 0 and clears every passed
                // and failed flag.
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
                // Example: 10 entries with 7 not passed and 9 answers asked give 2 renewals; with
                // 9 asked and 9 not passed there are none.
                int renewalCount = askedQuestionCount - passedQuestionCount;
                // The l counter runs beside j and caps the loop at 99 turns.
                for (int j = 0, l = 0; j < renewalCount && l < 99; j++, l++) RenewOldestQuestion();
            }
            // Runs after the renewals and before the counters are zeroed, since it reads
            // failedQuestionCount.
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

        // Example: ages 0, 3, 5, 5 pick entry 2; ages all 0 pick none.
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
        // Asking restarts at the first entry after every shuffle.
        randomQuestionIndex = 0;

        int i;

        int q = 0;
        for (i = 0; i < randomQuestions.Length; i++)
        {
            // Each slot is swapped with a slot drawn from the whole list; index and failed flag
            // move together while passed is cleared for all afterwards.
            q = UnityEngine.Random.Range(0, randomQuestions.Length);
            // i and q may be equal, which leaves that entry as it is.
            SwitchQuestion(i, q);
        }

        // failed is cleared too, while age is left unchanged, so renewal history survives a
        // reshuffle.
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

        // Example: entry 2 {index 7, failed} and entry 5 {index 1, not failed} become {1, not
        // failed} and {7, failed}; equal positions change nothing.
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
        // Example: 6 entries, randomQuestionIndex 2 and one failure at entry 0: step 0 checks j=1
        // with k=2, step 1 finds entry 0 with k=3, so entries 0 and 3 swap and the failed question
        // lands one after the next entry to be examined.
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

        // Swaps run after the whole walk, pair by pair in the order found.
        for (i = 0; i < walkBackIndexes.Length && i < walkForwardIndexes.Length; i++)
            SwitchQuestion(walkBackIndexes[i], walkForwardIndexes[i]);
    }

    public virtual void UpdateCurrentQuestionData()
    {
        int i;
        // With no entries the loop does not run and currentQuestionData keeps its previous value.
        bool found = false;

        // The search starts at the stored position, wraps round the end, and leaves the index one
        // past the chosen question.
        for (i = 0; i < randomQuestions.Length; i++)
        {
            // Example: 4 entries, randomQuestionIndex 3 and passed flags F,T,T,T: entry 3 is
            // passed and the index becomes 4; the next turn wraps it to 0, picks entry 0 and
            // leaves the index at 1.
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
        // One id per quiz item in quizItems order, so positions match the item list; an item whose
        // node had no translation_id gives whatever QuizItem holds by default.
        string[] got = new string[0];
        int i;
        for (i = 0; i < quizItems.Length; i++)
            got = (string[])RuntimeServices.AddArrays(typeof(string), got, new string[] { quizItems[i].translationId });
        return got;
    }

    public virtual LogicQuestionData[] GetRandomQuestions()
    {
        // Returns the field itself, so callers see later in-place changes; InitRandomQuestions
        // replaces the array during setup.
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

        // Example for [0,1,2]: j=3 draws i=1 and the step swaps slots 2 and 1, giving [0,2,1]; j=2
        // draws i=0 and swaps slots 1 and 0, giving [2,0,1]; j=1 draws i=0 and swaps slot 0 with
        // itself. An empty array is returned unchanged.
        return array;
    }

    public virtual void DoGetCurrentQuestion()
    {
        // A new question starts with no answer pending, so a rating cannot carry over from the
        // last one.
        answerRating = QuizRating.Pending;

        // While allNodes is null nothing is picked and no warning is logged.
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
                    // Example: with given ids "0" and "1", the next call gives child 2 and records
                    // "2"; once every child is given, the node stays null.
                    currentNode = allNodes.children[hasGivenIds.Length];
                    SetObjectIdToGiven(hasGivenIds.Length + string.Empty);
                }
            }

            else if (useLogicQuestionData)
            {
                // currentQuestionData is replaced only here, so test mode and the index path leave
                // it as it was.
                UpdateCurrentQuestionData();

                // An entry whose index is beyond the filtered children gives no node, only the
                // warning below.
                if (!RuntimeServices.EqualityOperator(currentQuestionData, null) && currentQuestionData.index < allNodes.children.Length)
                {
                    currentNode = allNodes.children[currentQuestionData.index];

                    string s = currentQuestionData.index + string.Empty;
                    // Recording the node index lets OnLanguageChanged find the same node again.
                    SetObjectIdToGiven(s);
                }
            }

            else
            {
                // The index is moved before use, so the first question shown is the second
                // shuffled slot.
                currentQuestionIndex = (currentQuestionIndex + 1) % allNodeIndexes.Length;
                // Example: order [2,0,3,1] with currentQuestionIndex 0 moves to position 1 and
                // gives node 0; after the last position it wraps to 0.
                currentNode = allNodes.children[allNodeIndexes[currentQuestionIndex]];
            }

            if (currentNode == null)
                UnityEngine.Debug.LogWarning("(" + GetType() + ") No question node");
        }
    }

    public virtual void DoStartCurrentQuestion()
    {
        // Only the feedback is told here; derived classes override this to show the question.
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
        // The isActive test here means a click on an inactive logic is ignored without the warning
        // DoRight would log.
        if (isActive) DoRight();
    }

    public virtual void OnQuizWrongAnswerClicked()
    {
        if (isActive) DoWrong();
    }

    /// <summary>
    /// Example: given ids "4" and "9" with 12 children after the reload pick child 9; with 8
    /// children the old currentNode is kept. On the index path no ids are recorded, so the node is
    /// not changed here.
    /// </summary>
    public virtual void OnLanguageChanged()
    {
        // Questions are filtered again for the new language data before the old position is looked
        // up.
        DoGetQuestions();

        // After a language change the last given id is reused as a node index to keep the same
        // question, when that index still exists.
        if (hasGivenIds.Length > 0 && allNodes.children.Length > UnityBuiltins.parseInt(hasGivenIds[hasGivenIds.Length - 1]))
            currentNode = allNodes.children[UnityBuiltins.parseInt(hasGivenIds[hasGivenIds.Length - 1])];
    }
	
	// Methods that subclasses override (their UnityScript sources made every method virtual), empty here.
	public virtual void ActivateAllCubes () { }
	public virtual void ActivateBetuKeresoCubes () { }
	public virtual void AddCombinationData (string id) { }
	public virtual void AddTo (GameObject cube, GameObject whereTo) { }
	public virtual void AllDone () { }
	/// <summary>
	/// Stubs that return a value give the type's default: false for bool, 0 for int, null for
	/// strings, arrays and object types, and a zeroed value for structs such as Color.
	/// </summary>
	public virtual bool ArrayEquals (object array1, object array2) { return default; }
	public virtual bool ArrayEqualsWithRotate (object array1, object array2) { return default; }
	public virtual void AtAnswerClick () { }
	public virtual void AutoMove (WalkQuizIconHandler icon) { }
	public virtual void AwakeEditor () { }
	public virtual void BetuKeresoStartGame (int selectedIndex) { }
	/// <summary>
	/// Coroutine stubs end on their first step, so StartCoroutine on one finishes within the call.
	/// </summary>
	public virtual IEnumerator BetuKeresoStartNextCharacterGame () { yield break; }
	public virtual void BlendArray (Array array, int count) { }
	public virtual void BuildFromArray (object source) { }
	public virtual void BuildFromArray (object source, bool whiteOnly) { }
	public virtual void ButtonClickNext () { }
	public virtual void ButtonClickPrevious () { }
	public virtual void ButtonColorClick (object[] _params) { }
	public virtual void CastlingPiece (LogicChessPosition position, LogicChessPiece selectedPiece, int i) { }
	/// <summary>
	/// Camera changes in this class go through DoSwitchCamera; these three overloads do nothing
	/// unless overridden.
	/// </summary>
	public virtual void ChangeCamera (kCameraControl usedCamera) { }
	public virtual void ChangeCamera (string to) { }
	public virtual void ChangeCamera () { }
	public virtual void ChangeQuestionType (QuestionType _questionType) { }
	public virtual void CheckAnswer (ScaleWeightHandler weight) { }
	public virtual bool CheckColor (LogicNegyszinTetelClickStruct clickStruct, int colorId) { return default; }
	public virtual void CheckCompletion () { }
	public virtual bool CheckCubeCollisions () { return default; }
	public virtual void CheckInPlace () { }
	public virtual bool CheckKingDangerPosition () { return default; }
	public virtual void CheckMate () { }
	public virtual void CheckMeasure () { }
	/// <summary>
	/// Reports false unless overridden, whatever state the quiz is in.
	/// </summary>
	public virtual bool CheckQuizCompleted () { return default; }
	public virtual void CheckRigidBody () { }
	public virtual void Click (GameObject clickedObject) { }
	public virtual void ClickHandler () { }
	public virtual bool CombinationIsValid (string currentCombination) { return default; }
	public virtual void CopyArray (object source, object destination) { }
	public virtual void CreateClickNeighbourhood (XMLNode allNodes) { }
	public virtual void CreateGamePool () { }
	public virtual IEnumerator CreateGamePool (bool newLayout) { yield break; }
	public virtual void CreateNode (int infoContentIndex) { }
	public virtual void CreateRandomCubesToGamePool () { }
	public virtual void CreateReferences () { }
	public virtual void CreateReferencesCsoportositas () { }
	public virtual void CreateTray () { }
	public virtual void CubeClick (GameObject @object) { }
	public virtual void DeactivateChildren (Renderer g) { }
	public virtual void DebugDrawCross (Vector3 point, Vector3 normal, float size, Color color) { }
	public virtual void DebugLogicWindow () { }
	public virtual void DebugLogicWindow (bool debug) { }
	public virtual void Deselect (GameObject cube) { }
	public virtual void DeselectItem (DragAndDropClick item, bool checkSelectionTime) { }
	public virtual void DestroyElements () { }
	public virtual void DestroyGamePoolElements () { }
	public virtual void DestroyMeshObjectColliders () { }
	public virtual void DestroyTrayContainerElements () { }
	public virtual void DisableDebugLogicWindow () { }
	public virtual IEnumerator DoAnimate (Animation anim, AnimationClip clip) { yield break; }
	public virtual void DoAnimateobjectRight () { }
	public virtual void DoAnimateobjectWrong () { }
	public virtual void DoAnimateSymbol () { }
	public virtual void DoBeforeStart () { }
	public virtual void DoBeforeStartGame () { }
	public virtual void DoClick (params object[] ps) { }
	public virtual void DoClick (Collider collider) { }
	public virtual void DoContinueDragAndDrop () { }
	public virtual void DoCurrentQuestionDone () { }
	public virtual void DoEnd () { }
	public virtual void DoEndGame () { }
	/// <summary>
	/// Does not route to DoEnterLogic; a logic entered only through these overloads is not made
	/// active here.
	/// </summary>
	public virtual void DoEnterLogicByDifficulty () { }
	public virtual void DoEnterLogicByDifficulty (bool needReset) { }
	public virtual void DoExitDragAndDrop () { }
	/// <summary>
	/// The parameterless form is separate from DoExitLogic(bool) and changes nothing; isActive
	/// stays set after calling it.
	/// </summary>
	public virtual void DoExitLogic () { }
	public virtual void DoFadeSymbol () { }
	public virtual void DoFly () { }
	public virtual void DoGame () { }
	public virtual void DoGameCompleted () { }
	public virtual void DoHaltGame () { }
	public virtual void DoHideAllObjects () { }
	public virtual IEnumerator DoMeasure () { yield break; }
	public virtual void DoNext () { }
	/// <summary>
	/// Empty; the next question in this class is picked by DoGetCurrentQuestion.
	/// </summary>
	public virtual void DoNextQuestion () { }
	public virtual void DoRaycast (Ray ray) { }
	public virtual void DoRaycast (Ray ray, bool redirected) { }
	public virtual void DoResetCurrentQuestion () { }
	public virtual void DoResetPalette () { }
	public virtual void DoResetSheets () { }
	public virtual void DoRestartGame () { }
	/// <summary>
	/// Only the parameterless DoRight scores, sets the rating and ages questions; these overloads
	/// do nothing unless overridden.
	/// </summary>
	public virtual void DoRight (LogicQuizClickObjectData[] rightClickObjects, LogicQuizClickObjectData clickedObject) { }
	public virtual void DoRight (LogicQuizClickObjectData[] rightClickObjects) { }
	public virtual void DoRight (int clickObjectRight) { }
	public virtual void DoRight (LogicQuizClickObjectDataGyerekszoba[] rightClickObjects) { }
	public virtual void DoShowCurrentQuestion () { }
	public virtual void DoShowCurrentSolution () { }
	public virtual void DoShowQuestion () { }
	public virtual void DoShowQuestion (int shuffle) { }
	public virtual void DoShowQuestionWithoutShuffle () { }
	public virtual void DoShowScore () { }
	public virtual void DoStart () { }
	public virtual void DoStartDragAndDrop () { }
	public virtual void DoStartGame () { }
	public virtual void DoStartQueue () { }
	public virtual void DoStartWithType (LogicKifestoGameType type) { }
	public virtual void DoStartWithType (LogicKifestoGameType type, int index) { }
	public virtual void DoStartWithType (GameTypeShape type) { }
	public virtual void DoStep (LogicChessPiece piece, LogicChessPosition position) { }
	public virtual void DoStopSymbolAnimation () { }
	public virtual void DoTimeIsUp () { }
	public virtual void DoTitle () { }
	/// <summary>
	/// An int argument binds here, not to the parameterless DoWhatNext, so no rating is passed to
	/// the LogicControl.
	/// </summary>
	public virtual void DoWhatNext (int index) { }
	/// <summary>
	/// Like the DoRight overloads, these leave scores, rating and question flags untouched.
	/// </summary>
	public virtual void DoWrong (LogicQuizClickObjectData[] rightClickObjects, LogicQuizClickObjectData wrongClickObject) { }
	public virtual void DoWrong (int clickObjectRight, int clickObjectWrong) { }
	public virtual void DoWrong (LogicQuizClickObjectDataGyerekszoba[] rightClickObjects, LogicQuizClickObjectDataGyerekszoba wrongClickObject) { }
	public virtual void DropSelectedObject () { }
	public virtual void DropSelectedObject (ScalePositionHandler positionUnder) { }
	public virtual void DropSelectedObject (ScalePositionHandler positionUnder, Vector3 dropPoint) { }
	public virtual void EnableDebugLogicWindow () { }
	public virtual void EndFly () { }
	public virtual void EndLineEnter (Collider collider) { }
	public virtual void EndQuizSteps () { }
	public virtual void EndStepQuiz () { }
	public virtual void EnterZone (WalkQuizZoneHandler zone) { }
	public virtual bool ExamineAbilityToContinue (LogicChessPosition myEnemyPosition, LogicChessPiece steppingPiece, LogicChessPiece myKing) { return default; }
	public virtual bool ExamineKing (LogicChessPiece examinedKing) { return default; }
	public virtual bool ExaminePosition (LogicChessPosition position, LogicChessPiece piece) { return default; }
	public virtual LogicChessPiece FindMyEnemy (LogicChessPiece myKing) { return default; }
	public virtual LogicChessPiece FindMyKing () { return default; }
	public virtual string FindReferences (XMLNode _currentNode, string attributeName) { return default; }
	public virtual bool FirstOnPosition (GameObject cube) { return default; }
	public virtual void FlashObject (LogicQuizClickObjectData clickObject, Color color, int clickObjectIndex) { }
	public virtual void FlashObject (LogicQuizClickObjectDataGyerekszoba clickObject, Color color, int clickObjectIndex) { }
	public virtual void FlashRight (LogicQuizClickObjectData[] rightClickObjects) { }
	public virtual void FlashRight (LogicQuizClickObjectDataGyerekszoba[] rightClickObjects) { }
	public virtual void FloorClick (GameObject @object) { }
	public virtual void ForceButtonState (bool state) { }
	public virtual string FormatTime (float time) { return default; }
	public virtual void FreezeCamera () { }
	/// <summary>
	/// Returns null unless overridden; the current camera in this class comes from the camera
	/// manager.
	/// </summary>
	public virtual Camera GetActiveCamera () { return default; }
	public virtual kCameraControl GetAppropriateClickCamera () { return default; }
	public virtual int GetClickedId (Collider c) { return default; }
	public virtual LogicQuizClickObjectData GetClickObject (string id) { return default; }
	public virtual int GetClickObjectIndexByCollider (Collider collider) { return default; }
	public virtual int GetClickObjectIndexByCollider (Collider collider, GameObject @object) { return default; }
	public virtual void GetClickObjects () { }
	public virtual void GetClicksList (LogicNegyszinTetelClickStruct clickStruct) { }
	public virtual LogicNegyszinTetelClickStruct GetClickStruct (Collider collider) { return default; }
	public virtual Collider GetCollider (string objName) { return default; }
	public virtual int GetColorBySolutionId (string solutionId) { return default; }
	public virtual int GetColorDataIndex (string chosenName) { return default; }
	public virtual void GetCurrentQuestionCubes () { }
	public virtual int GetDoubleMirrorIndex (int index) { return default; }
	public virtual string GetDoubleMirrorValue (string combination, int i) { return default; }
	public virtual DragAndDropInventoryCameraManager GetDragAndDropInventoryCameraManager () { return default; }
	public virtual WalkQuizGameItem GetGameItemByIcon (WalkQuizIconHandler icon) { return default; }
	public virtual WalkQuizGameItem GetGameItemByZone (WalkQuizZoneHandler zone) { return default; }
	public virtual Texture2D GetImage (string imageId) { return default; }
	public virtual int GetIndexByClick (Collider click) { return default; }
	public virtual void GetInfo () { }
	public virtual int GetInfoId (XMLNode _node) { return default; }
	public virtual int GetInfoId (Collider c) { return default; }
	public virtual Texture2D GetInfoImage (LogicQuizClickObjectData clickedObject) { return default; }
	public virtual GameObject GetInfoObject (string rightInfoObjectId) { return default; }
	public virtual int GetInfoObjectIndex (string _name) { return default; }
	public virtual string GetInfoText (LogicQuizClickObjectData clickedObject) { return default; }
	public virtual LogicChessPosition GetLastStepPosition () { return default; }
	public virtual void GetMesh () { }
	public virtual void GetMinMaxWordLength () { }
	public virtual void GetNewBackgroundColor () { }
	public virtual void GetNewlayout () { }
	public virtual void GetNextLocation () { }
	public virtual string GetNodeAttribute (XMLNode node, string attributeName) { return default; }
	public virtual string GetNodeAttribute (XMLNode node, string attributeName, bool RTLize) { return default; }
	public virtual object GetParentComponent (Transform _object, System.Type type) { return default; }
	public virtual GameObject GetPositionByIndex (IndexLogicAlakzatokKirakasa index) { return default; }
	public virtual GameObject GetPositionByIndex (int x, int y, int z) { return default; }
	public virtual GameObject GetPositionByIndex (Index index) { return default; }
	public virtual LogicChessPosition GetPositionByVector3 (Vector3 homePosition) { return default; }
	public virtual ScalePositionHandler GetPositionInfo (ScaleWeightHandler weight) { return default; }
	public virtual ScalePositionHandler GetPositionInfo (ScaleWeightHandler weight, Vector3 point) { return default; }
	public virtual GameObject GetPositionOfCube (GameObject cube) { return default; }
	public virtual int GetQuadMirrorIndex (int index) { return default; }
	public virtual string GetQuadMirrorValue (string combination, int i) { return default; }
	/// <summary>
	/// These return null; question text in this class is read from the kerdes attribute in
	/// SendQuizItems.
	/// </summary>
	public virtual string GetQuestion (XMLNode allNodes, XMLNode currentNode) { return default; }
	public virtual string GetQuestion (XMLNode allNodes, XMLNode currentNode, bool includeClickTitle) { return default; }
	public virtual string GetQuestion (XMLNode allNodes, XMLNode currentNode, bool includeClickTitle, int[] queueIndexes) { return default; }
	public virtual void GetQuestion () { }
	/// <summary>
	/// Separate from DoGetQuestions and empty; Update, DoEnterLogic and OnLanguageChanged call
	/// DoGetQuestions.
	/// </summary>
	public virtual void GetQuestions () { }
	public virtual void GetQuizStepsPositions () { }
	public virtual void GetRandomLocation () { }
	public virtual void GetRandomQuestionsWithEnoughImages () { }
	public virtual void GetReferences () { }
	public virtual Renderer GetRenderer (string objName) { return default; }
	public virtual Color GetSeenColor () { return default; }
	public virtual GameObject[] GetShapeObjects (GameObject objParent) { return default; }
	protected virtual void GetTemporaryTarget () { }
	public virtual void GetTestIndexes () { }
	public virtual void GetTextData () { }
	public virtual void GetTexts () { }
	public virtual int GetUnregisteredColorId () { return default; }
	public virtual void HandlePlayNext (object[] @params) { }
	public virtual bool HasCubeOnTop (GameObject cube) { return default; }
	/// <summary>
	/// Both report false unless overridden.
	/// </summary>
	public virtual bool HasNextQuestion () { return default; }
	public virtual bool HasPreviousQuestion () { return default; }
	public virtual bool HasUsedUpperSurface (GameObject go) { return default; }
	public virtual void HideCities () { }
	public virtual void HideClickMeshes () { }
	public virtual void HideHiddenObjects () { }
	public virtual void HideNextButton () { }
	public virtual void HideTexts () { }
	public virtual void HighlightStepPositions (LogicChessTableLayout currentLayout) { }
	public virtual void HitPiece (LogicChessPosition position, LogicChessPiece selectedPiece, bool mateExamination) { }
	public virtual void InitArray (object array) { }
	public virtual void InitCubeArrays () { }
	public virtual void InitGameItems () { }
	public virtual void InitRandomItems () { }
	public virtual void InstantiateGamePoolElementsToGameReferences () { }
	public virtual string IntArrayToString (int[] array) { return default; }
	public virtual bool IsCameraFreezed () { return default; }
	public virtual bool IsClickInArray (DragAndDropClick click, DragAndDropClick[] array) { return default; }
	public virtual bool IsClickObjectInArray (LogicQuizClickObjectData clickObject, LogicQuizClickObjectData[] array) { return default; }
	public virtual bool IsClickObjectInArray (LogicQuizClickObjectDataGyerekszoba clickObject, LogicQuizClickObjectDataGyerekszoba[] array) { return default; }
	public virtual bool IsClickStructInArray (LogicNegyszinTetelClickStruct cs, LogicNegyszinTetelClickStruct[] array) { return default; }
	public virtual bool IsColliderInArray (Collider collider, Collider[] array) { return default; }
	public virtual bool IsCube (GameObject _object) { return default; }
	public virtual bool IsDebugLogicWindow () { return default; }
	public virtual bool IsEvadeCollider (Collider coll) { return default; }
	public virtual bool IsGameObjectInArray (GameObject go, GameObject[] array) { return default; }
	public virtual bool IsInArray (Transform _object, SomaPieceStruct[] _array) { return default; }
	/// <summary>
	/// This overload has a real body: Array.IndexOf gives -1 when the value is absent, so an empty
	/// array gives false, and a null array throws ArgumentNullException.
	/// </summary>
	public virtual bool IsIntInArray (int i, int[] array) { return System.Array.IndexOf(array, i) > -1; }
	/// <summary>
	/// With the array first, this overload always returns false.
	/// </summary>
	public virtual bool IsIntInArray (int[] array, int index) { return default; }
	protected virtual bool IsMouseOnScreen () { return default; }
	public virtual bool IsPieceExcluded (Transform _object) { return default; }
	public virtual bool IsPosition (GameObject _object) { return default; }
	public virtual bool IsPositionInArray (LogicChessPosition position, LogicChessPosition[] array) { return default; }
	public virtual bool IsPositionOnScreen (Vector2 position) { return default; }
	public virtual bool IsStepQuiz () { return default; }
	public virtual bool IsStringInArray (string s, string[] array, string arrayPrefix) { return default; }
	public virtual bool IsStringInArray (string s, string[] array) { return default; }
	public virtual bool IsVector3InArray (Vector3 v, Vector3[] array) { return default; }
	public virtual IEnumerator ItemsPopupOnStart (float delay, Color color) { yield break; }
	public virtual void ItemsPopupOnStart (float delay) { }
	protected virtual void LoadButtonTextures () { }
	/// <summary>
	/// Question data in this class comes from the language XML already in memory; LoadDatas and
	/// LoadXML load nothing unless overridden.
	/// </summary>
	public virtual void LoadDatas () { }
	public virtual IEnumerator LoadImageTexture (string imageFile) { yield break; }
	public virtual IEnumerator LoadImageTexture (string imageFile, int imageIndex) { yield break; }
	public virtual Texture2D LoadResourceImage (string resourceName) { return default; }
	public virtual void LoadSceneTextures () { }
	public virtual IEnumerator LoadXML () { yield break; }
	public virtual void Main () { }
	public virtual void MenuClick (int index) { }
	protected virtual bool MouseMovingTowardEdges () { return default; }
	protected virtual void MoveDraggedItem () { }
	public virtual void MoveSelectedObject () { }
	public virtual string NumberToString (int number, int digits) { return default; }
	public virtual void ObjectClick (object[] @params) { }
	public virtual void ObjectClick (GameObject @object) { }
	public virtual void OnBeforeCameraChange (object @params) { }
	public virtual void OnCameraChange (object @params) { }
	public virtual void OnCameraChange (object[] @params) { }
	public virtual void OnCameraChanged (params object[] _params) { }
	public virtual void OnCameraFadingIn (object[] @params) { }
	public virtual void OnClick () { }
	public virtual void OnColliderClick (object[] @params) { }
	public virtual void OnColliderEnter (object[] @params) { }
	public virtual void OnColliderExit (object[] @params) { }
	public virtual void OnControlButtonClick (object[] @params) { }
	/// <summary>
	/// Update sets dataLoaded without calling this hook.
	/// </summary>
	public virtual void OnDataLoaded () { }
	/// <summary>
	/// The Unity editor calls OnDrawGizmos on scene view repaints; empty here.
	/// </summary>
	public virtual void OnDrawGizmos () { }
	public virtual void OnEvaluateRestartClicked () { }
	/// <summary>
	/// Unity calls OnGUI on enabled components for every GUI event, so this empty body still runs
	/// each time.
	/// </summary>
	public virtual void OnGUI () { }
	/// <summary>
	/// A call with any arguments binds here and does nothing; only the parameterless
	/// OnLanguageChanged reloads questions.
	/// </summary>
	public virtual void OnLanguageChanged (params object[] @params) { }
	/// <summary>
	/// Unity calls OnMouseDown when this object's collider is clicked; empty here.
	/// </summary>
	public virtual void OnMouseDown () { }
	public virtual void OnReady () { }
	public virtual void OnScaleQuizNextClicked () { }
	public virtual void OnSkinChanged () { }
	public virtual void OnSkinLoaded () { }
	public virtual void OnText2DClick (object[] @params) { }
	public virtual void OnTextClicked (object[] @params) { }
	public virtual void OnWindowHide (object[] @params) { }
	public virtual void Play () { }
	public virtual void PlayAudio (GameObject characterSound) { }
	public virtual void PlayerSelect () { }
	public virtual void PlayNext () { }
	public virtual void PlayRightSound (LogicQuizClickObjectData rightClickObject) { }
	public virtual IEnumerator PlaySound (AudioSource sound, float wait) { yield break; }
	public virtual LogicChessPosition PopLastStepPosition () { return default; }
	public virtual void PositionClick (GameObject @object) { }
	public virtual void PrepareBoard () { }
	public virtual void PrepareBoard (bool setup) { }
	public virtual void PrepareNextRound () { }
	public virtual void PutInPlaceInRange () { }
	public virtual string QuadMirror (string combination) { return default; }
	/// <summary>
	/// Returns null, unlike the int[] overload, which shuffles its argument in place and returns
	/// it.
	/// </summary>
	public virtual PuzzleElement[] Randomize (PuzzleElement[] array) { return default; }
	public virtual void ReallyDoShowQuestion () { }
	public virtual void ReallyDoStart () { }
	public virtual void Remove (GameObject cube) { }
	public virtual string RemoveNumFromName (string objectName) { return default; }
	public virtual LogicChessPosition[] RemovePosition (LogicChessPosition position, LogicChessPosition[] positions) { return default; }
	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset; it is separate from
	/// ResetLogic.
	/// </summary>
	public virtual void Reset () { }
	public virtual void ResetAnim () { }
	public virtual void ResetAnim (Animation anim) { }
	public virtual void ResetAnim (Animation anim, float time) { }
	public virtual void ResetAutoMove () { }
	public virtual void ResetButton () { }
	public virtual void ResetButtons () { }
	public virtual void ResetCamera () { }
	public virtual void ResetClickPoints () { }
	public virtual void ResetClicks () { }
	public virtual void ResetColliders () { }
	public virtual void ResetColors () { }
	public virtual void ResetCounters () { }
	public virtual void ResetCritterGame () { }
	public virtual void ResetCubeColor () { }
	public virtual void ResetCubes () { }
	/// <summary>
	/// ResetLogic calls none of these Reset stubs; only ResetData, ResetWindows and ResetFeedback
	/// run there.
	/// </summary>
	public virtual void ResetGame () { }
	public virtual void ResetGameItems () { }
	public virtual void ResetHighlights () { }
	public virtual void ResetMainMenu () { }
	public virtual void ResetMove () { }
	public virtual void ResetNextButton () { }
	public virtual void ResetobjectRight () { }
	public virtual void ResetObjects () { }
	public virtual void ResetobjectWrong () { }
	public virtual void ResetPalette () { }
	public virtual void ResetParticles () { }
	public virtual void ResetPieces () { }
	public virtual void ResetPlayer () { }
	public virtual void ResetPositions () { }
	public virtual void ResetRace () { }
	public virtual void ResetRightAndWrong () { }
	public virtual void ResetRotationManagers () { }
	public virtual void resetSelectedId () { }
	public virtual void ResetShapes () { }
	public virtual void ResetSheets () { }
	public virtual void ResetSigns () { }
	public virtual void ResetSounds () { }
	public virtual void ResetSymbol () { }
	public virtual void ResetTable () { }
	public virtual void ResetTimer () { }
	public virtual void ResetWeights () { }
	public virtual void ResetWindow () { }
	public virtual void ResetWindowErtekeles () { }
	public virtual void ResetWindowEvaulate () { }
	public virtual void ResetWindowFeladat () { }
	public virtual void ResetWindowQuiz () { }
	public virtual void RestartAnimations () { }
	public virtual void RestartGame () { }
	public virtual void RevealHiddenObjects () { }
	public virtual void RotateArray90 (object source, object destination) { }
	public virtual void ScatterGamePool () { }
	public virtual IEnumerator ScatterGamePool (bool newGamePool) { yield break; }
	public virtual void ScenePanelClick (object[] @params) { }
	public virtual void Select (GameObject cube) { }
	public virtual bool SelectionCorrect (LogicChessPiece piece, LogicChessPieceColor currentPlayerColor) { return default; }
	public virtual void SelectItem (DragAndDropClick item, bool checkSelectionTime) { }
	public virtual void SendCombinationExample (object[] @params) { }
	public virtual IEnumerator SetActiveDays () { yield break; }
	public virtual void SetAllColor () { }
	public virtual void SetAnswer (string _answer) { }
	public virtual void SetArrowsColliders (bool _enable) { }
	public virtual void SetArrowsVisible (bool _visible) { }
	public virtual void SetBoundAnimation (float zoomScale) { }
	public virtual void SetCameraFreeze (bool freeze) { }
	public virtual IEnumerator SetCameraFreeze (bool freeze, float delay) { yield break; }
	public virtual void SetCameraLightParent (Transform parent) { }
	public virtual void SetCameraPosition () { }
	public virtual void SetCharacterPath () { }
	public virtual void SetCharacterPosition () { }
	public virtual void SetClicksOcclusion (bool _enabled) { }
	public virtual void SetCollidersActive (bool _enabled) { }
	public virtual void SetCollidersEnable (bool _enabled) { }
	public virtual void SetCollidersEnabled (bool _enabled) { }
	public virtual void SetColor (object[] @params) { }
	public virtual void SetColor (GameObject go, Color color) { }
	public virtual void SetColor (LogicNegyszinTetelClickStruct clickStruct, int colorId) { }
	public virtual void SetCubesOcclusion (bool occlusion) { }
	public virtual void SetCubesOnTray () { }
	public virtual void SetCubesOriginalPositionToBounds () { }
	public virtual void SetCubesVisible (bool visible, bool unbuiltOnly) { }
	public virtual void SetCurrentCamera (int valaszIndex) { }
	/// <summary>
	/// Separate from DoSwitchCamera and the pending queue; calling this changes no camera unless
	/// overridden.
	/// </summary>
	public virtual void SetCurrentCamera (string cameraName) { }
	public virtual IEnumerator SetCurrentCombination (object[] @params) { yield break; }
	public virtual void SetCurrentImage (string imageName) { }
	public virtual void SetCurrentImageLabel (string label) { }
	public virtual void SetCurrentImageSilouette (string imageName) { }
	public virtual void SetCurrentObject (string objectName) { }
	public virtual void SetCurrentRobot (string robotName) { }
	public virtual void SetDayTexts () { }
	public virtual void SetDebugMode (bool _active) { }
	public virtual void SetDifficulty (object[] _params) { }
	public virtual void SetDifficulty (int[] _params) { }
	public virtual void SetDragAndDropHierarchy (DragAndDropHierarchy _dragAndDropHierarchy) { }
	public virtual void SetEffect (string name) { }
	public virtual void SetEffectsVisibility (GameObject effect) { }
	public virtual void SetExamineChechMate (bool newValue) { }
	public virtual void SetExcludedCollidersEnabled (bool state) { }
	public virtual void SetFloorOcclusion (bool occlusion) { }
	public virtual void SetGameArray (int num) { }
	public virtual void SetGameIndex (params object[] _params) { }
	public virtual void SetGameIndex (int _index) { }
	public virtual void SetGameItemsActive (bool _active) { }
	public virtual void SetGameItemsEnabled (bool _enabled) { }
	public virtual void SetGameItemsRotating (bool _rotating) { }
	public virtual void SetGameItemsVisible (bool _visible) { }
	public virtual void SetGameMode (object[] @params) { }
	public virtual void SetImageName () { }
	public virtual void SetInfoObjectVisibility (bool _enabled) { }
	public virtual void SetLabels (string labelElol, string labelOldal, string labelFelul) { }
	public virtual void SetMaterialColor (Renderer renderer, LogicQuizClickObjectColorData colorData) { }
	public virtual void SetMaterialColor (Renderer renderer, LogicQuizClickObjectColorDataGyerekszoba colorData) { }
	public virtual void SetMeshRenderer (GameObject go, bool visibility) { }
	public virtual void SetMeshTexture (GameObject go, Texture2D _texture) { }
	public virtual void SetMissingColor (object[] _params) { }
	public virtual void SetObject (string name) { }
	public virtual void SetobjectRightParent (Transform parent) { }
	public virtual void SetObjectsVisibility () { }
	public virtual void SetObjectVisibility (GameObject[] _objects) { }
	public virtual void SetObjectVisibility (GameObject @object) { }
	public virtual void SetObjectVisibility () { }
	public virtual void SetobjectWrongParent (Transform parent) { }
	public virtual void SetPieceSelection (LogicChessPiece piece, bool selected) { }
	public virtual void SetPlayerColor (LogicChessPieceColor color) { }
	public virtual void SetPositionsOcclusion (bool occlusion) { }
	public virtual void SetQuestion (string _question) { }
	public virtual void SetRaceVolume (float to) { }
	public virtual void SetRenderer (GameObject @object, bool _enabled) { }
	public virtual void SetRendererColor (Renderer[] renderers, Material material) { }
	public virtual void SetRightAndWrongParent (Transform parent) { }
	public virtual void SetSelection (ScaleWeightHandler weight, bool _selection) { }
	protected virtual void SetSelectionState (LogicDragAndDropSelectionState state) { }
	public virtual void SetShadowElementsColor (Color color) { }
	public virtual void SetSheetEnabled (GameObject parent) { }
	public virtual void SetSolutionCamera () { }
	public virtual void SetSolutionCamera (GameObject @object) { }
	public virtual void SetSolutionVisibility (int _index) { }
	public virtual void SetStartDragAndDropCallbackObject (GameObject _startDragAndDropCallbackObject) { }
	public virtual void SetTargetLayout () { }
	public virtual void SetTargetRootNode () { }
	public virtual void SetTempArray (int num) { }
	public virtual void SetTextVisibility (bool visible) { }
	public virtual void SetTimerText (string text, bool visible) { }
	public virtual void SetTimerTextColor (Color color) { }
	public virtual void SettingUp () { }
	public virtual IEnumerator Setup () { yield break; }
	public virtual void SetupAnimations () { }
	public virtual void SetupPositions () { }
	public virtual void SetupRigidbody (Rigidbody compRigidbody, Rigidbody reference) { }
	public virtual void SetupWeights () { }
	public virtual void ShareUpperSurfacesWithinClasses (int index) { }
	public virtual void ShowAnswer () { }
	public virtual void ShowCurrentText () { }
	public virtual void ShowInfo (LogicQuizClickObjectData clickedObject) { }
	public virtual void ShowInfoObject (LogicQuizClickObjectData[] rightClickObjects) { }
	public virtual void ShowNextButton () { }
	public virtual void ShowQuestion () { }
	public virtual void ShowRightAnswers () { }
	public virtual void ShowSolution () { }
	public virtual void ShowSolution (bool isDone) { }
	public virtual void ShowSolution (bool isDone, float objectMoveSpeed) { }
	public virtual void ShowTetel () { }
	public virtual void ShowText (int textIndex) { }
	public virtual void ShowTexts () { }
	/// <summary>
	/// Shuffling in this class goes through Randomize and RandomizeQuestions, not these stubs.
	/// </summary>
	public virtual void ShuffleIndexes (int count) { }
	public virtual void ShuffleNames (string[] names, int times) { }
	public virtual void ShuffleObjects (int times) { }
	public virtual void ShufflePositions (int times) { }
	public virtual void SolutionOff () { }
	public virtual void SolutionOn () { }
	public virtual void StartAnim () { }
	public virtual void StartAnim (Animation anim) { }
	public virtual void StartAnim (Animation anim, float time) { }
	public virtual void StartAnimations () { }
	public virtual void StartCart (CartRaceData cart) { }
	public virtual IEnumerator StartCart (CartRaceData cart, float wait) { yield break; }
	public virtual void StartDemo () { }
	public virtual void StartFlying () { }
	/// <summary>
	/// A call with no arguments binds to StartGame() and a LogicDiceGameType argument to its own
	/// overload, while other arguments go to the params form; all three are empty.
	/// </summary>
	public virtual void StartGame (params object[] _params) { }
	public virtual void StartGame () { }
	public virtual void StartGame (LogicDiceGameType _type) { }
	public virtual IEnumerator StartNextWordGame () { yield break; }
	public virtual void StartRace () { }
	public virtual void StepBack () { }
	public virtual bool StepOntoMyEnemyCurrentPositions (LogicChessPiece myKing, LogicChessPiece myEnemy) { return default; }
	public virtual bool StepOntoPossibleStepPositions (LogicChessPiece myKing, LogicChessPiece myEnemy) { return default; }
	public virtual void StepToHitPlace (LogicChessPosition position, LogicChessPiece selectedPiece) { }
	public virtual void Stop () { }
	public virtual void StopCart (CartRaceData cart) { }
	public virtual void StopGame () { }
	public virtual void StopRace () { }
	public virtual void StopSound (string name) { }
	public virtual void Switch (int testIndex) { }
	public virtual void SwitchCamera () { }
	public virtual void SwitchClick () { }
	public virtual void SwitchContent (object[] _params) { }
	public virtual void SwitchContent () { }
	public virtual void SwitchContent (bool showInfoWindow) { }
	public virtual void SwitchPlayerColor () { }
	public virtual void SwitchPlayerColor (bool doSwitch) { }
	public virtual void TrimSurfaces (int index) { }
	public virtual void UpdateAlpha () { }
	public virtual void UpdateBackground () { }
	public virtual void UpdateBoard () { }
	public virtual void UpdateButtonState () { }
	protected virtual void UpdateCameraTarget () { }
	public virtual void UpdateCharacterPathManager () { }
	public virtual void UpdateClick () { }
	public virtual void UpdateClickHandler () { }
	public virtual void UpdateClickObjectsVisibility () { }
	public virtual void UpdateClickPlaneRotation () { }
	public virtual void UpdateColor () { }
	public virtual void UpdateCornerButton () { }
	public virtual void UpdateFlashing () { }
	public virtual void UpdateGame () { }
	public virtual void UpdateHistory () { }
	protected virtual void UpdateHitplane () { }
	protected virtual void UpdateHitplane (DragAndDropClick referenceItem) { }
	public virtual void UpdateHitPlaneRotation () { }
	public virtual void UpdateInput () { }
	public virtual void UpdateItemCorrectDistance () { }
	public virtual void UpdatePerceptionTexture () { }
	public virtual void UpdatePiecePositions (LogicChessPiece selectedPiece) { }
	public virtual void UpdateQuizStepsClick (LogicChessPiece piece, LogicChessPosition position) { }
	public virtual void UpdateReferences () { }
	public virtual void UpdateSceneTextures () { }
	protected virtual void UpdateSelectedItem () { }
	public virtual void UpdateShapeCubeDatas () { }
	public virtual void UpdateSolutionCubeDatas () { }
	public virtual void UpdateSolutionProgress () { }
	public virtual void UpdateSounds () { }
	public virtual void UpdateSwitchState () { }
	public virtual void UpdateTexts () { }
	public virtual void UpdateUfo () { }
	/// <summary>
	/// The waitTime argument is not used here; the enumerator ends on its first step.
	/// </summary>
	public virtual IEnumerator WaitForAnimG (float waitTime) { yield break; }
}
