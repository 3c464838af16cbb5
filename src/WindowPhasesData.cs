/*
 * Lists the events started when the window enters this phase.
 */
using UnityEngine;

[System.Serializable]
public class WindowPhasesData {
	public TemplateEvent[] events;

	public WindowPhasesData() {
		events = new TemplateEvent[0];
	}
}
