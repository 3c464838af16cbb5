// Stand-in for the engine's Input (no device is read; the start sets the state). Placeholder: the input part fills it.
namespace UnityEngine
{
	public static class Input
	{
		/// <summary>Called by the frame loop at the start of each frame, before Update.</summary>
		internal static void BeginFrame()
		{
		}
	}
}
