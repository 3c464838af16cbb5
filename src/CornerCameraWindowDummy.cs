/*
 * Stands in as a custom window that draws nothing. Its rectangle follows the corner camera view
 * and is refreshed from cornerCameraHandler.GetRect on each Update, after the base Update runs.
 */
using System;
using UnityEngine;

[Serializable]
public class CornerCameraWindowDummy : kCustomWindow
{
	public CornerCameraHandler cornerCameraHandler;
	private Rect dummyRect;
	
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void OnReady()
	{
	}
	
	public override void OnGUI()
	{
	}
	
	public override Rect GetWindowRect()
	{
		return dummyRect;
	}
	
	public override void Update()
	{
		base.Update();
		dummyRect = cornerCameraHandler.GetRect();
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
	}
	
	public override void OnEnable()
	{
	}
}
