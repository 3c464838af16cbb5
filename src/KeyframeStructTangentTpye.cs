using System;


	/// <summary>Read <see cref="KeyframeStruct[]"/> <see cref="KeyframeStruct.tangentType">tangent types</see>.</summary>
[Serializable]

public enum KeyframeStructTangentTpye {
	/// <summary>
	/// The KeyframeStructTangentTpye values are read from keyframe data by position, so appending
	/// is the only change that keeps existing data intact.
	/// </summary>
	Free,
	Flat,
	Linear,
	Constant,
	BrokenLinear
}
