using System;


	/// <summary>
	/// `SceneDemoManager` state enumerator.
	/// </summary>
[Serializable]

public enum SceneDemoManagerState {
	/// <summary>
	/// SceneDemoManagerState has None as its default.
	/// </summary>
	None,
	Wait,
	Demo
}
