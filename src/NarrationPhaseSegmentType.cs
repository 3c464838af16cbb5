/*
 * Serializable segment types Stretch, Begin and End, numbered 0 to 2; Stretch is the default.
 */
using System;


[Serializable]

public enum NarrationPhaseSegmentType {
	Stretch,
	Begin,
	End
}
