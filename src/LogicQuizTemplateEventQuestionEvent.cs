/*
 * Holds the events one question fires when it starts, on a right answer and on a wrong answer.
 */
using UnityEngine;
using System;
using UnityScript.Lang;


[Serializable]
public class LogicQuizTemplateEventQuestionEvent {
	public TemplateEvent[] startEvents = new TemplateEvent[0];
	public TemplateEvent[] rightEvents = new TemplateEvent[0];
	public TemplateEvent[] wrongEvents = new TemplateEvent[0];
}
