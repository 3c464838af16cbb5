using System;


	/// <summary>Represents a point pairs type as an enumerator.</summary>
[Serializable]

public enum PathCurveTransformManagerPointPairReference {
	/// <summary>
	/// PathCurveTransformManagerPointPairReference has None as its default.
	/// </summary>
	None,
	From,
	To
}
