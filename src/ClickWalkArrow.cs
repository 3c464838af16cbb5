/*
 * Component holding fade, rotation and vertical motion values for an arrow. Awake, Update and Main
 * have empty bodies.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Accessories/Dummy/ClickWalkArrow")]
public class ClickWalkArrow : MonoBehaviour
{
	public float fadingSpeed = 1f;
	public bool isAnimating = true;
	public float rotationSpeed = 4f;
	public float verticalDistance = 1f;
	public float verticalSpeed = 5f;

	public void Awake()
	{
	}

	public void Update()
	{
	}

	public void Main()
	{
	}
}
