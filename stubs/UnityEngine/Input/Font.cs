// Stand-in for the engine's Font (a named font with a size; no glyphs are rendered).
namespace UnityEngine
{
	/// <summary>A font asset: its name and size.</summary>
	public class Font : Object
	{

		public int fontSize { get; set; }
		public Material material { get; set; }
	}
}
