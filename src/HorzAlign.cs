/*
 * Two alignment enums: HorzAlign starts with Left at 0, while horzAlign sets None to 0.
 */
using System;


    /// <summary>Alignment Values</summary>
[Serializable]

public enum HorzAlign {
	Left,
	Center,
	Right,
	None
}


[Serializable]

public enum horzAlign
{
	None		=	0x00,
	Left		=	0x01,
	Center		=	0x02,
	Right		=	0x03
}
