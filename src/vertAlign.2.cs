using System;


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
