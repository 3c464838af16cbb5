/*
 * Serializable pairing of one material with renderers, plus an Inspector-hidden name.
 */
using System;
using UnityEngine;

[Serializable]
public class LogicQuizClickTortTopoCsatakColorData
{
	[HideInInspector]
	public string name;

	public Renderer[] renderers;

	public Material material;

	public LogicQuizClickTortTopoCsatakColorData()
	{
		renderers = new Renderer[0];
	}
}
