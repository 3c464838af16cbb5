// Stand-in for the engine's GUISettings (text field settings of a skin; nothing is drawn).
namespace UnityEngine
{
	/// <summary>General settings of a GUISkin.</summary>
	public class GUISettings
	{
		public Color selectionColor { get; set; } = new Color(0.5f, 0.5f, 1f, 1f);
	}
}
