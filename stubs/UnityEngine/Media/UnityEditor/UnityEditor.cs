// Stand-in for the editor's namespace: runtime files import UnityEditor but call none of its members.
namespace UnityEditor
{
	/// <summary>
	/// Marks the UnityEditor namespace so that runtime files importing it compile; the editor is not part of a player.
	/// </summary>
	internal static class EditorNamespace
	{
	}
}
