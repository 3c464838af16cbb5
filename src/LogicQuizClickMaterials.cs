/*
 * A serializable container holding one array of Material references.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

#pragma warning disable 109

[System.Serializable]
public class LogicQuizClickMaterials
{	
	public Material[] materials;
}
