/*
 * Serializable record of three integers, start, end and i, set together.
 */
using UnityEngine;

[System.Serializable]
public class ThreadData
{
	public int start;
	public int end;
	public int i;
	
	public ThreadData(int start, int end, int i)
	{
		this.start = start;
		this.end = end;
		this.i = i;
	}
}
