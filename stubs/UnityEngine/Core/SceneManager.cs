// Stand-in for the engine's SceneManager: loads levels as Application.LoadLevel does (nothing is rendered).
namespace UnityEngine.SceneManagement
{
	/// <summary>Loads scenes by name or index.</summary>
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Application.LoadLevel(sceneName);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			Application.LoadLevel(sceneBuildIndex);
		}
	}
}
