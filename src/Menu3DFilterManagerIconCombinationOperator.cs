using System;


	/// <summary>
	/// Filter icon combination operator.
	/// </summary>
[Serializable]

public enum Menu3DFilterManagerIconCombinationOperator {
	/// <summary>
	/// Menu3DFilterManagerIconCombinationOperator defaults to Or.
	/// </summary>
	Or,
	And,
	Xor
}
