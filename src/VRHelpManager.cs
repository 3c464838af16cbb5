/*
 * Forwards warning-show and help-hide requests unchanged to the VR service.
 */
using UnityEngine.UI;

[System.Serializable]
public class VRHelpManager : kAsset
{
	public Button vrHelpShowWarningButton;

	public override void ShowWarning ()
	{
		k.vr.ShowWarning();
	}

	public override void HideHelp ()
	{
		k.vr.HideHelp();
	}
}
