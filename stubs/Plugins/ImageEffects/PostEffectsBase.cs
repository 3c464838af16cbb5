// Stand-in for the Standard Assets image effects' base (PostEffectsBase, with this project's GetOrigEnabled): keeps its settings and renders nothing.
using UnityEngine;

/// <summary>
/// Base of the camera image effects. Remembers whether the effect was enabled when it woke, so that a
/// quality setting that turns effects off and on again restores only those that were on.
/// </summary>
public class PostEffectsBase : MonoBehaviour
{
	private bool origEnabled = true;

	protected void Awake()
	{
		origEnabled = enabled;
	}

	/// <summary>
	/// Whether the effect was enabled when it woke.
	/// </summary>
	public bool GetOrigEnabled()
	{
		return origEnabled;
	}
}
