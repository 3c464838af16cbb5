/*
 * Fires inspector-set TemplateEvent lists, each started with a null argument, after the base quiz
 * step runs. Entering fires resetEvents, and question start and each answer fire the current
 * question's entry. Answers also fire the shared commonEvents and a score-indexed event, and
 * exiting fires one evaluation level picked from the right-answer score.
 */
using UnityEngine;

[System.Serializable]
public class LogicQuizTemplateEvent : LogicQuiz
{
    [System.NonSerialized]
    public static new string version = "1.0.1";

    public TemplateEvent[] resetEvents = new TemplateEvent[0];
    public LogicQuizTemplateEventQuestionEvent[] questionEvents = new LogicQuizTemplateEventQuestionEvent[0];
    public LogicQuizTemplateEventQuestionEvent commonEvents;
    public TemplateEvent[] rightEvents = new TemplateEvent[0];
    public TemplateEvent[] wrongEvents = new TemplateEvent[0];
    public LogicQuizTemplateEventEvaluateLevelEvent[] evaluateLevelEvents = new LogicQuizTemplateEventEvaluateLevelEvent[0];

    public override void DoStartCurrentQuestion()
    {
        base.DoStartCurrentQuestion();
        // The current entry is hasGivenIds.Length - 1; with 4 ids given and 3 entries, no
        // per-question events fire.
        if (questionEvents.Length >= hasGivenIds.Length)
        {
            for (var i = 0; i < questionEvents[hasGivenIds.Length - 1].startEvents.Length; i++)
                questionEvents[hasGivenIds.Length - 1].startEvents[i].StartEvent(null);
        }
    }

    public override void DoRight()
    {
        base.DoRight();
        if (questionEvents.Length >= hasGivenIds.Length)
        {
            for (var i = 0; i < questionEvents[hasGivenIds.Length - 1].rightEvents.Length; i++)
                questionEvents[hasGivenIds.Length - 1].rightEvents[i].StartEvent(null);
        }
        for (var i = 0; i < commonEvents.rightEvents.Length; i++)
            commonEvents.rightEvents[i].StartEvent(null);
        // The nth right answer fires rightEvents[n - 1]; a score of 0 or one past the array end
        // fires nothing.
        if (logicControl.scores.scoreRight > 0 && logicControl.scores.scoreRight <= rightEvents.Length)
            rightEvents[(int)logicControl.scores.scoreRight - 1].StartEvent(null);
    }

    public override void DoWrong()
    {
        base.DoWrong();
        if (questionEvents.Length >= hasGivenIds.Length)
        {
            for (var i = 0; i < questionEvents[hasGivenIds.Length - 1].wrongEvents.Length; i++)
                questionEvents[hasGivenIds.Length - 1].wrongEvents[i].StartEvent(null);
        }
        for (var i = 0; i < commonEvents.wrongEvents.Length; i++)
            commonEvents.wrongEvents[i].StartEvent(null);
        if (logicControl.scores.scoreWrong > 0 && logicControl.scores.scoreWrong <= wrongEvents.Length)
            wrongEvents[(int)logicControl.scores.scoreWrong - 1].StartEvent(null);
    }

    public override void DoEnterLogic(bool needReset)
    {
        base.DoEnterLogic(needReset);
        for (var i = 0; i < resetEvents.Length; i++)
            resetEvents[i].StartEvent(null);
    }

    public override void DoExitLogic(bool needReset)
    {
        base.DoExitLogic(needReset);
        // Picks the smallest maximumEvaluateLevel that is still at least scoreRight: maxima 3, 6
        // and 10 with score 5 pick 6. Ties keep the earlier entry, and maxima of 9999 or more
        // never win.
        var evaluateLevelEventIndex = -1;
        var minimumEvaluateLevel = 9999;
        for (var i = 0; i < evaluateLevelEvents.Length; i++)
        {
            if (logicControl.scores.scoreRight <= evaluateLevelEvents[i].maximumEvaluateLevel &&
                evaluateLevelEvents[i].maximumEvaluateLevel < minimumEvaluateLevel)
            {
                minimumEvaluateLevel = evaluateLevelEvents[i].maximumEvaluateLevel;
                evaluateLevelEventIndex = i;
            }
        }
        // A score above every maximum, e.g. 12 against 3, 6 and 10, fires no evaluation events.
        if (evaluateLevelEventIndex < 0)
            return;
        for (var i = 0; i < evaluateLevelEvents[evaluateLevelEventIndex].events.Length; i++)
            evaluateLevelEvents[evaluateLevelEventIndex].events[i].StartEvent(null);
    }
}
