/*
 * Serializable drag stages from None to Drop, numbered 0 to 4; None is the default.
 */
using System;


[Serializable]

public enum LogicScaleDragStage {
	None,
	Select,
	Deselect,
	Drag,
	Drop,
}
