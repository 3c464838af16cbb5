using System;


	/// <summary>
	/// Ebből adjuk hozzá a <see cref="Image3DHandler.Image3DDrop"/> events listához.
	/// </summary>
[Serializable]

public enum ImageDropType {
	/// <summary>
	/// Each ImageDropType value names one kind of entry added to the Image3DDrop list.
	/// </summary>
	Screenshot,
	Text,
	Hint,
	Quiz,
	Info
}
