// Stand-in for the engine's GUIUtility (nothing is drawn). Placeholder: the input part fills it.
namespace UnityEngine
{
	public class GUIUtility
	{
		/// <summary>Called by the frame loop once a frame, in the OnGUI phase: drawAll calls OnGUI on every enabled behaviour that has one.</summary>
		internal static void RunOnGUI(System.Action drawAll)
		{
			drawAll();
		}
	}
}
