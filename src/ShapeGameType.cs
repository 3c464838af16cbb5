using UnityEngine;
using System;

/// <summary>
/// One game of ShapeGameLogic: the shapes under objectsParent, the images offered for each
/// (named from the prefixes, see ShapeGameLogic's item builder), how many questions are asked,
/// and the cameras and on-screen sizes it uses. start (or a click on menuClickObject) starts it;
/// createItems rebuilds items in the editor.
/// </summary>
[Serializable]
public class ShapeGameType
{
	public GameTypeShape gameType = GameTypeShape.None;
	public bool start = false;
	public bool createItems = false;
	[HideInInspector]
	public bool initialized = false;
	public Collider menuClickObject;
	public GameObject objectsParent;
	[HideInInspector]
	public GameObject[] shapeObjects = new GameObject[0];
	public ShapeGameItem[] items = new ShapeGameItem[0];
	public Texture2D[] textures = new Texture2D[0];
	public Camera[] gameCameras = new Camera[0];
	public int maxQuestion = 0;
	/// <summary>
	/// Each shape's number of image variants; 0 uses wrongCount, textures or the shape's name
	/// instead.
	/// </summary>
	public int variantCount = 0;
	public int wrongCount = 0;
	/// <summary>
	/// Every question uses a different shape.
	/// </summary>
	public bool uniqueItems = false;
	public string imageDirectoryName = string.Empty;
	public string imageNamePrefix = string.Empty;
	public string variantNamePrefix = string.Empty;
	public string rightPrefix = string.Empty;
	public string wrongPrefix = string.Empty;
	public string mustMatchPrefix = string.Empty;
	public string mustNotMatchPrefix = string.Empty;
	public string objectNamePostfix = string.Empty;
	public Vector2 imageOffset = new Vector2(10f, 10f);
	public float normalScale = 0.5f;
	public float hooverScale = 0.6f;
}
