/*
 * An empty serializable component with only a parameterless constructor and no behaviour.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using System;

[System.Serializable]
public class ClickWalkArrowSetup : MonoBehaviour {
	public ClickWalkArrowSetup () {
	}
}
