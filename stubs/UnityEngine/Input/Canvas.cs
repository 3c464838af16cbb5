// Stand-in for the engine's Canvas and CanvasGroup (values kept; nothing is rendered).
namespace UnityEngine
{
	/// <summary>The root of a UI: its sorting, scale and camera.</summary>
	public class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
		public float scaleFactor { get; set; } = 1f;
		public Camera worldCamera { get; set; }
	}

	/// <summary>Alpha and input settings for a UI subtree.</summary>
	public class CanvasGroup : Behaviour
	{
		private float groupAlpha = 1f;

		public float alpha
		{
			get { return groupAlpha; }
			set { groupAlpha = Mathf.Clamp01(value); }
		}

		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}
}
