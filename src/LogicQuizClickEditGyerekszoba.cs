/*
 * Serializable settings: two object references, a string prefix defaulting to "click_", and a flag
 * that starts false.
 */
using UnityEngine;

[System.Serializable]
public class LogicQuizClickEditGyerekszoba
{
	public GameObject meshParent;
	public GameObject clickParent;
	public string clickPrefix = "click_";
	public bool createReferences = false;
}
