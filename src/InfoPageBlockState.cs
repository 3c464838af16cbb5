/*
 * Holds the pointer press and release positions plus the clicked and selected flags for one
 * HTMLBlock.
 */
using UnityEngine;

/// <summary>
/// State of a InfoPage block
/// </summary>
[System.Serializable]
public class InfoPageBlockState {
    public Vector2 mouseDownPosition;
    public Vector2 mouseUpPosition;

    public bool clicked;
    public bool selected;

    public HTMLBlock htmlBlock;

    public InfoPageBlockState(HTMLBlock _htmlBlock) {
        this.htmlBlock = _htmlBlock;
    }
}
