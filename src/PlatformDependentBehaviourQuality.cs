using System;


	/// <summary>Ezekkel a minőségi beállítási lehetőségekkel alkalmazunk
	/// <see cref="PlatformDependentBehaviour">PlatformDependentBehaviour</see> kibocsátott
	/// jelimpulzus értékeket a `PlatformDependentBehaviour` feliratkozó rendszerére.</summary>
	/// <remarks>
	/// <para>`anyQuality` mindenre érvényesítve van vissza, kivéve ha explicit tiltjuk.</para>
	/// <para>Az egyéni logikákat csak engedélyeztük!</para>
	/// </remarks>
[Serializable]

public enum PlatformDependentBehaviourQuality {
	/// <summary>
	/// anyQuality is 0, the default, and applies everywhere unless explicitly disabled. The
	/// combined values come before the single levels, so the values do not rank quality.
	/// </summary>
	anyQuality,
	mediumAndHigh,
	mediumAndLow,
	medium,
	high,
	low
}
