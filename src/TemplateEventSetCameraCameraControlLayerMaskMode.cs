/*
 * Serializable layer mask modes Set, Add and Subtract, numbered 0 to 2; Set is the default.
 */
using System;


[Serializable]

public enum TemplateEventSetCameraCameraControlLayerMaskMode {
	Set,
	Add,
	Subtract
}
