/*
 * Serializable holder of a RotaionAxesClass and two flags that both default to true.
 */
using System;

[Serializable]
public class AnimatedClass
{
	public RotaionAxesClass fixAnimatedTargetAxis = new RotaionAxesClass();
	public bool lookAtTarget = true;
	public bool resetPosition = true;
}
