/*
 * Holds six serializable icon textures for use as button images.
 */
using UnityEngine;


[System.Serializable]
public class TextStructureManagerResourceData
{
	public Texture2D saveIcon, loadIcon, uploadIcon, textIcon, lineIcon, removeIcon;
}
