using System;


	/// <summary>Defines the fadingstate for autostarting logic in TemplateEventManager.</summary>
[Serializable]

public enum TemplateEventManagerAutoStartTiming {
	/// <summary>
	/// TemplateEventManagerAutoStartTiming defaults to OnReady.
	/// </summary>
	OnReady,
	OnFadingIn,
	OnStart
}
