using System;


	/// <summary>Window phases degrade steps.</summary>
[Serializable]

public enum WindowPhasesStepMethod {
	/// <summary>
	/// WindowPhasesStepMethod defaults to BothWays.
	/// </summary>
	BothWays,
	ForwardOnly
}
