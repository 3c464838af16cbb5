using System;


	/// <summary>Autostart type.</summary>
	/// <remarks>
	/// <para>**Single**: Start the assigned event list only once.</para>
	/// <para>**Progress**: Start the assigned event list and start again, when the event list call another event.</para>
	/// </remarks>
[Serializable]

public enum TemplateEventManagerAutoStartType {
	/// <summary>
	/// With Progress, the event list starts again whenever it calls another event; Single runs it
	/// only once.
	/// </summary>
	Single,
	Progress
}
