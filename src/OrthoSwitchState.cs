using System;


	/// <summary>
	/// Az `VirtualCameraPositioningByOrtho` indíttja el ezeket az állapotokat.
	/// Az `VirtualCamera` intézi a pozíció frissítést, és a helyes
	/// ortografikus beállításokat a kamera számára.
	/// </summary>
[Serializable]

public enum OrthoSwitchState {
	/// <summary>
	/// VirtualCameraPositioningByOrtho starts these states, and VirtualCamera applies the position
	/// and projection. The two transition members sit between the steady Perspective and Ortho
	/// states.
	/// </summary>
	Perspective,
	Ortho,
	PerspectiveToOrtho,
	OrthoToPerspective
}
