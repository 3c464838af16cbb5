using System;


    /// <summary>Alignment Values</summary>
[Serializable]

public enum HorzAlign {
	/// <summary>
	/// HorzAlign keeps None last, so Left is 0; this differs from horzAlign, where None is 0.
	/// </summary>
	Left,
	Center,
	Right,
	None
}
