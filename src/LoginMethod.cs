/*
 * Serializable login methods Normal, SemiSilent and Silent, numbered 0 to 2; Normal is the
 * default.
 */
using System;


[Serializable]

public enum LoginMethod {
	Normal,
	SemiSilent,
	Silent
}
