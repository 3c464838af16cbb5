/*
 * Serializable set of four play, stop, reset and end flags, all starting false.
 */
using UnityEngine;

[System.Serializable]
public class ChemGameControlClass {
	public bool play = false;
	public bool stop = false;
	public bool reset = false;
	public bool end = false;
}
