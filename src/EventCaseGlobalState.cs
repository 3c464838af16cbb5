/*
 * Serializable data holders for global-state cases, with no behaviour of their own. A manager
 * entry pairs an index with value cases, each mapping an integer to events. Separate holders map a
 * project id, or a language id list with a negate flag, to events.
 */
using UnityEngine;

[System.Serializable]
public class TemplateEventCaseGlobalStateManager {
	public int index;
	public TemplateEventCaseGlobalStateCase[] caseEvent = new TemplateEventCaseGlobalStateCase[0];
	
	[HideInInspector]
	public int value;
	[HideInInspector]
	public int lastValue;
}

[System.Serializable]
public class ButtonCaseGlobalState {
	public string id;
}
[System.Serializable]
public class TemplateEventCaseGlobalStateProjectId {
	public string id;
	public TemplateEvent[] events = new TemplateEvent[0];
}

[System.Serializable]
public class TemplateEventCaseGlobalStateLanguage {
	public bool negateId;
	public string[] id = new string[0];
	public TemplateEvent[] events = new TemplateEvent[0];
}

[System.Serializable]
public class TemplateEventCaseGlobalStateCase {
	public int value;
	public TemplateEvent[] events = new TemplateEvent[0];
}
