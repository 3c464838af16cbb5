/*
 * Serializable link targets: Scene3D is 0 and the default, WebPage is 1.
 */
using System;


	[Serializable]

public enum LinkType {
	Scene3D,
	WebPage,
}
