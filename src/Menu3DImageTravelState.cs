using System;


	/// <summary>
	/// Rpresents the Image3D travelling sates.
	/// </summary>
[Serializable]

public enum Menu3DImageTravelState {
	/// <summary>
	/// Menu3DImageTravelState runs None, Incoming, Staying, Leaving in travel order.
	/// </summary>
	None,
	Incoming,
	Staying,
	Leaving
}
