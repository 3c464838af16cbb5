/*
 * Describes one narration phase; the constructor sets only from, so every other field keeps its
 * default, such as segmentType Stretch.
 */
using System;
using UnityEngine;

//-Serializable-//
[System.Serializable]
public class NarrationPhaseData
{
	[HideInInspector] public string name;
	public bool skip;
	public float from = 0.0f;
	public bool play;
	public NarrationPhaseSegmentType segmentType = NarrationPhaseSegmentType.Stretch;
	public float length;
	public float speed;
	[HideInInspector] public bool lastPlay;

	public NarrationPhaseData(float _from)
	{
		from = _from;
	}
}
