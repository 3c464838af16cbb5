/*
 * One row of attribute values read from an XML child.
 */
using UnityEngine;
using System;
using Boo.Lang;

[System.Serializable]
public class NoLangWordClassAlphabet {
	
	public String[] names;
	
}
