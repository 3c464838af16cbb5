/*
 * Makes kAsset's EndInitialization public through a wrapper that calls the base.
 */
using UnityEngine;

using RenderSharp;

[System.Serializable]
public class RenderPlayerServiceInitializationDelay : kAsset
{
	public new void EndInitialization() {
		base.EndInitialization();
	}
}
