/*
 * Component holding shared placement, fade, button texture and display settings together with an
 * array of AnimationList entries and an animationIndex integer. Its Awake, Update and Main bodies
 * are empty, so the values are only serialized.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Accessories/Dummy/AnimationPlayerList")]
public class AnimationPlayerList : MonoBehaviour
{
	public int ID;
	public int left = 10;
	public int top = 10;
	public int width = 400;
	public HorzAlign horzAlign = HorzAlign.Center;
	public VertAlign vertAlign = VertAlign.Bottom;
	public int horzOffset = 10;
	public int vertOffset = 10;
	public float fadeTime = 2f;
	public float fadeSpeed = 3f;
	public Texture2D downloadingButton;
	public Texture2D playButton;
	public Texture2D pauseButton;
	public bool hideOnPause;
	public bool showTime = true;
	public int animationIndex;
	public AnimationList[] animationList = new AnimationList[0];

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
