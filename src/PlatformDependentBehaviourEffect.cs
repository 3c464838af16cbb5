using System;


	/// <summary>Egy komponens számára előírt inicializálásokat definiálja.</summary>
	/// <remarks>
	/// <para>Az effektek egyszer hajtódnak csak végre, és figyelembe veszik a <see cref="PlatformDependentBehaviourQuality"/> minőségi szinttől való esetleges függését.</para>
	/// </remarks>
[Serializable]

public enum PlatformDependentBehaviourEffect {
	/// <summary>
	/// Each PlatformDependentBehaviourEffect runs only once and takes into account any dependence
	/// on a PlatformDependentBehaviourQuality level. The names are lower case.
	/// </summary>
	enable,
	disable,
	destroy
}
