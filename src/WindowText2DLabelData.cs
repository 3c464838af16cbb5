/*
 * Holds a label's relative position and its text. UpdateRect turns these into pixel rects for a
 * given area: the text rect is centered on the scaled position, and a padded background rect is
 * kept inside the area. The text rect is then re-centered on the background.
 */
using UnityEngine;

[System.Serializable]
public class WindowText2DLabelData
{
	//PROPERTIES: ----------------------------------------------------------------

  public Vector2 position;
  public kText2D text;
  public bool selected;

  [HideInInspector] public Rect rect;
  [HideInInspector] public Rect backgroundRect;

  //HELP: ----------------------------------------------------------------------

  public virtual void UpdateRect(GUIStyle labelStyle, int maxWidth, int maxHeight, float backgroundSize)
  {
      Vector2 size = labelStyle.CalcSize(new GUIContent(text.GetText()));
      // The position is a fraction of the area; for example, (0.5, 0.25) in an 800x600 area gives
      // (400, 150).
      Vector2 position = new Vector2(maxWidth * this.position.x, maxHeight * this.position.y);
      rect = new Rect(position.x - size.x * 0.5f, position.y - size.y * 0.5f, size.x, size.y);

      // The padding grows with the font size; for example, fontSize 20 with backgroundSize 0.5
      // adds 10 to each dimension.
      float gridSize = labelStyle.fontSize * backgroundSize;
      backgroundRect = new Rect(rect.center.x - (size.x + gridSize) * 0.5f, rect.center.y - (size.y + gridSize) * 0.5f, size.x + gridSize, size.y + gridSize);
      backgroundRect.x = Mathf.Clamp(backgroundRect.x, 0, maxWidth - backgroundRect.width);
      backgroundRect.y = Mathf.Clamp(backgroundRect.y, 0, maxHeight - backgroundRect.height);

      // Moves the text to follow the background after the clamping, so the two stay concentric.
      rect.center = backgroundRect.center;
  }
}
