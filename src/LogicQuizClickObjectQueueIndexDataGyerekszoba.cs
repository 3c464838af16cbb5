/*
 * Wraps an int array, starting empty, so an array of these forms a list of lists.
 */
using UnityEngine;

[System.Serializable]
public class LogicQuizClickObjectQueueIndexDataGyerekszoba
{
	public int[] list = new int[0];
}
