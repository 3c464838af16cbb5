/*
 * Serializable layout modes: Layout3D at 0 is the default, and Layout2D is 1.
 */
using System;


[Serializable]

public enum VirtualCameraMenuPanelButtonLayoutMode {
	Layout3D,
	Layout2D
}
