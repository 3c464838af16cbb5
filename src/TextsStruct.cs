using System;

/// <summary>
/// The texts and keys of a scene saved for offline use. dateUntilValid is the premium expiry at
/// the time of saving (DateTime.MinValue for users without premium); AppOffline.HasAccess
/// allows the saved scene only until then.
/// </summary>
[Serializable]
public class TextsStruct
{
	public string title;
	public string description;
	public string lexikonID;
	public string sceneID;
	public string languageID;
	public DateTime dateUntilValid;

	/// <summary>
	/// The form used to look a saved scene up; the language is not part of the key.
	/// </summary>
	public TextsStruct(string _title, string _description, string _lexikonID, string _sceneID, DateTime _dateUntilValid)
		: this(_title, _description, _lexikonID, _sceneID, String.Empty, _dateUntilValid)
	{
	}

	public TextsStruct(string _title, string _description, string _lexikonID, string _sceneID, string _languageID, DateTime _dateUntilValid)
	{
		title = _title;
		description = _description;
		lexikonID = _lexikonID;
		sceneID = _sceneID;
		languageID = _languageID;
		dateUntilValid = _dateUntilValid;
	}
}
