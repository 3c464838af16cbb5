/*
 * Serializable view kinds none, big, list and tablet, numbered 0 to 3; none is the default.
 */
using System;


[Serializable]

public enum ViewType {
	none,
	big,
	list,
	tablet
}
