/*
 * Serializable holder for rectangle and triangle GameObjects plus ghost versions.
 */
using System;
using UnityEngine;

[Serializable]

public class TangramPrimitives
{
	public GameObject rectangle;
	public GameObject triangle;
	public GameObject ghostRectangle;
	public GameObject ghostTriangle;
	
	public TangramPrimitives()
	{
	}
}
