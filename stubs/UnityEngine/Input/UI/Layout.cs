// Stand-in for the engine's UI layout components: CanvasScaler, AspectRatioFitter (its width or height follows the other), LayoutElement, GridLayoutGroup (values kept).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>The scale of a canvas.</summary>
	public class CanvasScaler : UIBehaviour
	{
		public float scaleFactor { get; set; } = 1f;
	}

	/// <summary>Keeps a rect at an aspect ratio.</summary>
	public class AspectRatioFitter : UIBehaviour
	{
		public enum AspectMode
		{
			None = 0,
			WidthControlsHeight = 1,
			HeightControlsWidth = 2,
			FitInParent = 3,
			EnvelopeParent = 4
		}

		public AspectMode aspectMode { get; set; }
		public float aspectRatio { get; set; } = 1f;

		/// <summary>The layout pass at the end of the frame: the height follows the width, or the width the height, at the ratio.</summary>
		private void LateUpdate()
		{
			RectTransform rect = (RectTransform)transform;
			if (aspectMode == AspectMode.WidthControlsHeight)
			{
				rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rect.rect.width / aspectRatio);
			}
			else if (aspectMode == AspectMode.HeightControlsWidth)
			{
				rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rect.rect.height * aspectRatio);
			}
		}
	}

	/// <summary>The sizes a layout should give an element.</summary>
	public class LayoutElement : UIBehaviour
	{
		public float minWidth { get; set; } = -1f;
		public float preferredWidth { get; set; } = -1f;
		public float preferredHeight { get; set; } = -1f;
	}

	/// <summary>Places children in a grid of cells.</summary>
	public class GridLayoutGroup : UIBehaviour
	{
		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
	}
}
