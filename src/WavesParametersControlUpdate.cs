/*
 * Each frame forwards Update to the assigned WindowWavesParameters' control, and does nothing
 * while none is assigned.
 */
using System;
using UnityEngine;

[Serializable]
public class WavesParametersControlUpdate : MonoBehaviour
{
	public WindowWavesParameters WindowWavesParameters;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (this.WindowWavesParameters != null) this.WindowWavesParameters.control.Update();
	}

}
