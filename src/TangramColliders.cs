/*
 * Serializable holder for five colliders: four triangles and one rectangle.
 */
using System;
using UnityEngine;

[Serializable]

public class TangramColliders
{
	public Collider triangle0;
	public Collider triangle90;
	public Collider triangle180;
	public Collider triangle270;
	public Collider rectangle;
	
	public TangramColliders()
	{
	}
}
