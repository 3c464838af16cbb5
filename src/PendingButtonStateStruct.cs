/*
 * Serializable record of a button id, a requested state and a hasBeenSet flag.
 */
using System;

[Serializable]
public class PendingButtonStateStruct {

	public string id;
	public bool state;
	public bool hasBeenSet;

	public PendingButtonStateStruct(string _id, bool _state) {
		id = _id;
		state = _state;
	}
}
