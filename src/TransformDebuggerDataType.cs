/*
 * Serializable debug data kinds: Line at 0 is the default, and Arrow is 1.
 */
using System;


[Serializable]

public enum TransformDebuggerDataType {
	Line,
	Arrow
}
