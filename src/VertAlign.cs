using System;


	/// <summary>A függőleges igazítási lehetőségeket adja meg.</summary>
[Serializable]

public enum VertAlign {
	/// <summary>
	/// VertAlign keeps None last, so Top is 0.
	/// </summary>
	Top,
	Center,
	Bottom,
	None
}


[Serializable]

public enum vertAlign
{
	/// <summary>
	/// vertAlign has None as 0, unlike VertAlign, where None is 3.
	/// </summary>
	None		=	0x00,
	Top			=	0x01,
	Center		=	0x02,
	Bottom		=	0x03
}
