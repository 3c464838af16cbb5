/*
 * Serializable record of a button id, a requested visibility and a hasBeenSet flag.
 */
using System;

[Serializable]
public class PendingButtonVisibilityStruct {

	public string id;
	public bool visibility;
	public bool hasBeenSet;

	public PendingButtonVisibilityStruct(string _id, bool _visibility) {
		id = _id;
		visibility = _visibility;
	}
}
