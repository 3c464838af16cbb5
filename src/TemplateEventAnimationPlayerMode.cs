using System;


	/// <summary>Default <see cref="TemplateEvent"/> handle mode for <see cref="TemplateEventPlayAnimationPlayer"/>.</summary>
[Serializable]

public enum TemplateEventAnimationPlayerMode {
	/// <summary>
	/// TemplateEventAnimationPlayerMode defaults to OnPlay.
	/// </summary>
	OnPlay,
	OnPause,
	OnEnd
}
