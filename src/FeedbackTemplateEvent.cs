/*
 * Extends the quiz window feedback by firing configured TemplateEvents at set points of a quiz.
 * Entering the logic fires resetEvents. A question start fires per-question and common start
 * events. Each answer fires per-question, common and score-indexed events. Exiting the logic fires
 * one level group. Per-question arrays are indexed by logicControl.scores.current minus one, so
 * question 1 uses entry 0. The base window behaviour, button states and the end timer, runs before
 * these events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityScript.Lang;

[Serializable]
public class FeedbackTemplateEvent : FeedbackWindowQuiz
{
	public TemplateEvent[] resetEvents = new TemplateEvent[0];
	public LogicQuizTemplateEventQuestionEvent[] questionEvents= new LogicQuizTemplateEventQuestionEvent[0];
	public LogicQuizTemplateEventQuestionEvent commonEvents;
	public TemplateEvent[] rightEvents = new TemplateEvent[0];
	public TemplateEvent[] wrongEvents = new TemplateEvent[0];
	public LogicQuizTemplateEventEvaluateLevelEvent[] evaluateLevelEvents = new LogicQuizTemplateEventEvaluateLevelEvent[0];
	[NonSerialized]
	public static string version = "1.0.1";
	public override void Initialize ()
	{
		base.Initialize();
	}
	
	public override void PrepareFeedback ()
	{
		base.PrepareFeedback();
	}
	
	public override void Awake ()
	{
		base.Awake();
	}
	
	public override void Start ()
	{
		base.Awake();
	}
	
	public override void Update ()
	{
		base.Update();
		if (Application.isPlaying && initialized && isActive)
		{
		}
	}
	
	public override void ResetFeedback ()
	{
		base.ResetFeedback();
	}
	
	public override void OnEnterLogic ()
	{
		base.OnEnterLogic();
		for (int i=0; i<resetEvents.Length; i++) {
			resetEvents[i].StartEvent();
		}
	}
	
	public override void OnExitLogic ()
	{
		base.OnExitLogic();
		// Picks the group with the smallest maximumEvaluateLevel not below scoreRight: with levels
		// 3, 6 and 10 and scoreRight 5, the group at 6 runs. Ties keep the first entry. No group
		// runs when every level is below the score or all are at least 9999.
		int levelIndex = -1;
		int minimumLevel = 9999;
		for (int i=0; i<evaluateLevelEvents.Length; i++) {
			if (!(logicControl.scores.scoreRight > evaluateLevelEvents[i].maximumEvaluateLevel) && evaluateLevelEvents[i].maximumEvaluateLevel < minimumLevel) {
				minimumLevel = evaluateLevelEvents[i].maximumEvaluateLevel;
				levelIndex = i;
			}
		}
		if (levelIndex < evaluateLevelEvents.Length && levelIndex > -1) {
			for (int i=0; i<evaluateLevelEvents[levelIndex].events.Length; i++) {
				evaluateLevelEvents[levelIndex].events[i].StartEvent();
			}
		}
	}
	
	public override void OnStartCurrentQuestion ()
	{
		base.OnStartCurrentQuestion();
		// Runs only when the current question has an entry: with 4 entries, question 5 gets only
		// the common events.
		if (questionEvents.Length > 0 && questionEvents.Length >= logicControl.scores.current) {
			for (int i=0; i<questionEvents[logicControl.scores.current - 1].startEvents.Length; i++) {
				questionEvents[logicControl.scores.current - 1].startEvents[i].StartEvent();
			}
		}
		// Common start events run for every question, after the question-specific ones.
		for (int g=0; g<commonEvents.startEvents.Length; g++) {
			commonEvents.startEvents[g].StartEvent();
		}
	}
	
	public override IEnumerator DoFeedbackRight ()
	{
		// The base call sets the Correct button and arms the end timer at once; the enumerator it
		// returns is empty.
		StartCoroutine( base.DoFeedbackRight());
		if (questionEvents.Length > 0 && questionEvents.Length >= logicControl.scores.current) {
			for (int j=0; j<questionEvents[logicControl.scores.current - 1].rightEvents.Length; j++) {
				questionEvents[logicControl.scores.current - 1].rightEvents[j].StartEvent();
			}
		}
		for (int k=0; k<commonEvents.rightEvents.Length; k++) {
			commonEvents.rightEvents[k].StartEvent();
		}
		// The nth right answer fires rightEvents[n-1]: with three entries, the first, second and
		// third right answers fire entries 0, 1 and 2, and later ones fire none.
		if (!(logicControl.scores.scoreRight <= 0) && !(logicControl.scores.scoreRight > rightEvents.Length)) {
			rightEvents[(int)(logicControl.scores.scoreRight - 1)].StartEvent();
		}
		// Nothing is deferred; every event above has already been started.
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	public override IEnumerator DoFeedbackWrong ()
	{
		StartCoroutine( base.DoFeedbackWrong());
		if (questionEvents.Length > 0 && questionEvents.Length >= logicControl.scores.current) {
			for (int l=0; l<questionEvents[logicControl.scores.current - 1].wrongEvents.Length; l++) {
				questionEvents[logicControl.scores.current - 1].wrongEvents[l].StartEvent();
			}
		}
		for (int m=0; m<commonEvents.wrongEvents.Length; m++) {
			commonEvents.wrongEvents[m].StartEvent();
		}
		// Same score mapping as the right case, using scoreWrong and wrongEvents.
		if (!(logicControl.scores.scoreWrong <= 0) && !(logicControl.scores.scoreWrong > wrongEvents.Length)) {
			wrongEvents[(int)(logicControl.scores.scoreWrong - 1)].StartEvent();
		}
		return UnityRuntimeServices.EmptyEnumerator;
	}
}
