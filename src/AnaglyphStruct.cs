/*
 * Holds serializable anaglyph settings, defaulting to 0.035 eye distance and 6.5 focal distance.
 */
using System;
using UnityEngine;

[Serializable]
public class AnaglyphStruct
{
	public float eyeDistance = 0.035f;
	public float focalPointDistance = 6.5f;
	public Transform focalPointTransform;
	public float minimumInteraxialScale;
}
