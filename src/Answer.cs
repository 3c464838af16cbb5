using System;

/// <summary>
/// Class answer holding text and right/wrong bool
/// </summary>
[Serializable]
public class Answer
{
    public string text;
    public bool right;

    /// <summary>
    /// A new answer starts with empty text, not null, and counts as wrong.
    /// </summary>
    public Answer() 
	{
		text = string.Empty;
	}
}
