/*
 * Events fired at logic exit when this is the lowest maximumEvaluateLevel not below the
 * right-answer score.
 */
using UnityEngine;
using System;
using UnityScript.Lang;


[Serializable]
public class LogicQuizTemplateEventEvaluateLevelEvent {
	public int maximumEvaluateLevel;
	public TemplateEvent[] events = new TemplateEvent[0];
}
