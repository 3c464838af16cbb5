using System;


/// <remarks><para>TriBool je a Nullable&lt;bool&gt; alternatívája.</para></remarks>
[Serializable]

public enum TriBool {
	/// <summary>
	/// TriBool has None as 0, so its default means unset, as with a null Nullable&lt;bool&gt;. True
	/// is 1, so casting to or from an int 0/1 gives wrong results.
	/// </summary>
	None,
	True,
	False
}
