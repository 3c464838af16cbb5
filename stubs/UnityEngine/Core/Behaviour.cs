// Stand-in for the engine's Behaviour: a component that can be enabled and disabled (nothing is rendered).
namespace UnityEngine
{
	/// <summary>
	/// A component with an enabled state; enabling and disabling sends OnEnable and OnDisable.
	/// </summary>
	public class Behaviour : Component
	{
		internal bool enabledState = true;
		internal bool awoken;
		internal bool started;
		internal bool onEnableCalled;

		public bool enabled
		{
			get { return enabledState; }
			set
			{
				if (enabledState == value)
				{
					return;
				}
				enabledState = value;
				if (owner != null)
				{
					EngineLoop.Refresh(this);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledState && owner != null && owner.activeInHierarchy; }
		}
	}
}
