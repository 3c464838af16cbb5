using System;
using UnityEngine;

/// <summary>
/// A scene saved for offline use: its card image, its texts and its bundle files.
/// </summary>
[Serializable]
public class OfflineContainer
{
	public Texture2D image;
	public TextsStruct texts;
	public OfflineBundle bundle;

	/// <summary>
	/// The form used to look a saved scene up; its bundle is empty.
	/// </summary>
	public OfflineContainer(Texture2D _image, TextsStruct _texts)
		: this(_image, _texts, new OfflineBundle())
	{
	}

	public OfflineContainer(Texture2D _image, TextsStruct _texts, OfflineBundle _bundle)
	{
		image = _image;
		texts = _texts;
		bundle = _bundle ?? new OfflineBundle();
	}
}
