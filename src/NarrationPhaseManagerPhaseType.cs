using System;


	/// <summary>
	/// Represents the phase segment types.
	/// </summary>
[Serializable]

public enum NarrationPhaseManagerPhaseType {
	/// <summary>
	/// NarrationPhaseManagerPhaseType has the same members, in the same order, as
	/// NarrationPhaseSegmentType, so casting between them keeps the meaning.
	/// </summary>
	Stretch,
	Begin,
	End
}
