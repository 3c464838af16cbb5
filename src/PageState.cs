/*
 * Serializable page states None, Opening, Opened, Closing and Closed, numbered 0 to 4.
 */
using System;


[Serializable]

public enum PageState {
	None,
	Opening,
	Opened,
	Closing,
	Closed
}
