/*
 * Serializable question kinds: Map at 0 is the default, and ThreeDimensional is 1.
 */
using System;


	/// <summary>Question types</summary>
[Serializable]

public enum QuestionType {
	Map,
	ThreeDimensional
}
