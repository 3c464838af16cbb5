/*
 * Serializable record holding a single name string for Unity serialization.
 */
using System;
using UnityEngine;

[Serializable]
public class LogicTangramCombinationData
{
	public string name;
}
