/*
 * Serializable stereo settings: an eye distance, a focal distance and a focal enable flag.
 */
using System;

[Serializable]
public class anaglyphClass
{
	public float eyeDistance = 0.035f;
	public float focalDistance = 6.5f;
	public bool focalDistanceEnabled = true;
}
