// Stand-in for the Standard Assets Water: keeps its mode and renders nothing.
using UnityEngine;

/// <summary>
/// A water surface; its mode says how much it reflects and refracts.
/// </summary>
public class Water : MonoBehaviour
{
	/// <summary>The water's rendering mode, cheapest first.</summary>
	public enum WaterMode
	{
		Simple = 0,
		Reflective = 1,
		Refractive = 2
	}

	public WaterMode m_WaterMode = WaterMode.Refractive;
}
