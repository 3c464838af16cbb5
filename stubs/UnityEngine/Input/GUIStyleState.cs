// Stand-in for the engine's GUIStyleState (background and text colour of one state of a style; nothing is drawn).
namespace UnityEngine
{
	/// <summary>The look of a GUIStyle in one state (normal, hover, active...).</summary>
	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; }

		public GUIStyleState()
		{
			textColor = Color.black;
		}

		internal GUIStyleState Copy()
		{
			GUIStyleState s = new GUIStyleState();
			s.background = background;
			s.textColor = textColor;
			return s;
		}
	}
}
