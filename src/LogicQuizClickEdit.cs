using UnityEngine;

/// <summary>
/// LogicQuizClickEdit holds objects required for referencing clicks and objects.
/// </summary>
[System.Serializable]
public class LogicQuizClickEdit
{
    public GameObject meshParent;
    public GameObject clickParent;
    public string clickPrefix;
    public bool createReferences;

    public LogicQuizClickEdit() 
	{
		// Defaults to "click_"; a value set in the inspector replaces it.
		clickPrefix = "click_";
	}
}
