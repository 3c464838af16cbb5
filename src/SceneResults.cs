/*
 * Carries a success flag and a scene count, defaulting to success with one scene.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class SceneResults{
	public bool success = true;
	public int sceneCount = 1;

	public SceneResults()
	{
		success = true;
		sceneCount = 1;
	}

	public SceneResults(bool s, int sc)
	{
		success = s;
		sceneCount = sc;
	}
}
