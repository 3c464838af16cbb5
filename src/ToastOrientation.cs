/*
 * Serializable toast orientations: portrait is 0 and the default, and landscape is 1.
 */
using System;


[Serializable]

public enum ToastOrientation {
	portrait,
	landscape,
}
