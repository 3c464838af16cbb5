/*
 * One entry per offset transform; the line manager refreshes its rotationSum and name every frame
 * from the offset and frequency transforms.
 */
using System;
using UnityEngine;

[Serializable]
public class WavesParametersLineManagerData
{
	[HideInInspector()]
	public string name;

	public float rotationSum = 0;

	public Transform offsetObject = null;

	public Transform frequencyObject = null;

	public WavesParametersLineManagerData(Transform _object)
	{
		this.offsetObject = _object;
		this.name = _object.name;
	}

}
