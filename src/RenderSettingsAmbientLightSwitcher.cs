/*
 * Switches the scene's global ambient light colour among a configured list. The index can be set
 * directly or through the object[] overload, whose first element must be a boxed int. Update
 * applies a change once, and only on frames where the index differs from the last one applied.
 */
using UnityEngine;

[System.Serializable]
public class RenderSettingsAmbientLightSettings
{
	public Color color;
}

[System.Serializable]
public class RenderSettingsAmbientLightSwitcher : MonoBehaviour
{
	public RenderSettingsAmbientLightSettings[] ambientLights = new RenderSettingsAmbientLightSettings[0];
	public int ambientLightIndex;
	private int lastAmbientLightIndex;

	//==============================================================
	public virtual int GetAmbientLightIndex ()
	{
		return ambientLightIndex;
	}

	//==============================================================
	public virtual void SetAmbientLightIndex (int _index)
	{
		ambientLightIndex = _index;
	}

	//==============================================================
	public virtual void SetAmbientLightIndex (object[] @params)
	{
		int index = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(@params[0]);
		ambientLightIndex = index;
	}

	//==============================================================
	public virtual void Update ()
	{
		if (lastAmbientLightIndex != ambientLightIndex) {
			lastAmbientLightIndex = ambientLightIndex;
			// The index must lie within ambientLights, or this array access throws.
			RenderSettings.ambientLight = ambientLights[ambientLightIndex].color;
		}
	}
}
