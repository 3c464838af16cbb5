/*
 * Serializable camera control settings: dampening, panning with per-axis switches, orbit speeds,
 * and X and Y limits that all default to zero.
 */
using System;

[Serializable]
public class ControlsClass
{
	public bool animatedTarget;
	public float dampening = 5f;
	public float flyingTime = 10f;
	public bool panLeftButton;
	public float panDampening = 5f;
	public float panRadius = 25f;
	public float panSpeed;
	public PanAxesClass panAxes = new PanAxesClass();
	public float xSpeed = 250f;
	public float ySpeed = 150f;
	public float xMinLimit;
	public float xMaxLimit;
	public float yMinLimit;
	public float yMaxLimit;
}
