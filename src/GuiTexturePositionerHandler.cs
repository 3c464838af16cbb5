/*
 * Base receiver for the positioner's event message, with an empty overridable hook.
 */
using UnityEngine;

[System.Serializable]
public class GuiTexturePositionerHandler : MonoBehaviour {
	
	public virtual void OnGuiTextureEvent(object[] _params) {
	}
}
