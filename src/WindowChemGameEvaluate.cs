/*
 * Holds inspector settings for the chemistry evaluation window: position and size, alignment with
 * offsets, close button, dragging, skin, a percentage, and the ChemGame logic with its XML child
 * index. The constructor only sets defaults, 200 by 200 at 10, 10.
 */
using System;
using UnityEngine;

[Serializable]
public class WindowChemGameEvaluate : MonoBehaviour
{
	public int ID;

	public int left;

	public int top;

	public int width;

	public int height;

	public HorzAlign horzAlign;

	public VertAlign vertAlign;

	public int horzOffset;

	public int vertOffset;

	public bool closeButtonVisible;

	public Texture2D closeButtonTexture;

	public bool draggable;

	public GUISkin skin;

	public float percent;

	public ChemGame logic;

	public int XMLChildNum;

	public WindowChemGameEvaluate()
	{
		left = 10;
		top = 10;
		width = 200;
		height = 200;
		horzAlign = HorzAlign.Left;
		vertAlign = VertAlign.Top;
		horzOffset = 10;
		vertOffset = 10;
		closeButtonVisible = true;
		draggable = true;
	}

	public virtual void Main()
	{
	}
}
