/*
 * Static helper that reports whether the player runs in Telrilia mode by asking the global
 * RenderPlayer instance.
 */
using UnityEngine;

public class RenderPlayerUtils : MonoBehaviour {

	public static bool IsRunningInTelrilia() {
		return RenderPlayer.renderPlayer.GetTelriliaMode();
	}

	//*********************************************************************************************
	//	Handler Methods
	//*********************************************************************************************

	public virtual void Main() {}
}
