using UnityEngine;
using System;

/// <summary>
/// One question of ShapeGameLogic: the shape shown, the right image, the wrong images offered
/// beside it, and the texture put on the shape when the game has textures.
/// </summary>
[Serializable]
public class ShapeGameQuestionClass
{
	public GameObject @object;
	public string rightImage = string.Empty;
	public string[] wrongImages = new string[0];
	public int textureIndex = 0;
}
