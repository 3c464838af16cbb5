using System;


	/// <summary>
	/// Read input data language load states.
	/// </summary>
[Serializable]

public enum PendingLanguageDataLoadStage {
	/// <summary>
	/// PendingLanguageDataLoadStage members are the load stages in order; Error comes after Done.
	/// </summary>
	None,
	DbinitLang,
	XMLDataLang,
	ServiceLang,
	Flag,
	Done,
	Error
}
