/*
 * A component whose only method, Main, has an empty body.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GalvoDexAppLeftPanels : MonoBehaviour {
	public void Main() {
	}
}
