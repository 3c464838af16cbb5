/*
 * Fills the VR warning text and accept-button label from language data, converting both to
 * right-to-left form when the data calls for it. Initialization waits until the text manager is
 * ready, and the texts reload on each language change.
 */
using UnityEngine.UI;

[System.Serializable]
public class VRWarningManager : kAsset
{
	public Text vrWarningText;
	public Text vrWarningAcceptLabel;
	public Button vrWarningAcceptButton;

	public override void Initialize ()
	{
		base.Initialize();
		
		LoadTexts();
		
		EndInitialization();
	}

	public override void Update ()
	{
		// Polled each frame so initialization runs once, only after texts are available and no
		// earlier attempt is still in progress.
		if(!IsInitialized() && !InitializingInProgress() && k.textManager.IsInitialized())
			Initialize();
	}

	public override void AcceptWarning ()
	{
		k.vr.AcceptWarning();
	}

	private void LoadTexts ()
	{
		if(kJson.JsonContainsKey(kData.language.service, "vr/warningText"))
			vrWarningText.text = kJson.JsonToString(kJson.JsonGetData(kData.language.service, "vr/warningText"));
		
		if(kJson.JsonContainsKey(kData.language.service, "vr/warningButtonAccept"))
			vrWarningAcceptLabel.text = kJson.JsonToString(kJson.JsonGetData(kData.language.service, "vr/warningButtonAccept"));
		
		if(k.data.IsRightToLeft())
		{
			vrWarningText.text = kConverter.TextToRTL(vrWarningText.text);
			vrWarningAcceptLabel.text = kConverter.TextToRTL(vrWarningAcceptLabel.text);
		}
	}

	public override void OnLanguageChanged ()
	{
		LoadTexts();
	}
}
