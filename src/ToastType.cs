/*
 * Serializable toast shapes: rounded at 0 is the default, and elipsis is 1.
 */
using System;


[Serializable]

public enum ToastType {
	rounded,
	elipsis
}
