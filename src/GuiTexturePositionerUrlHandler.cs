/*
 * Opens a URL when the positioner's message carries the configured event type, and quits
 * afterwards unless quitAfter is off; a per-platform table can replace the default URL.
 */
using UnityEngine;

[System.Serializable]
public class GuiTexturePositionerUrlHandlerStruct {
	
	public RuntimePlatform runTarget = RuntimePlatform.Android;
	
	public string urlToOpen ="???";
}

[System.Serializable]
public class GuiTexturePositionerUrlHandler : GuiTexturePositionerHandler {
	
	public string urlToOpen = "???";
	public GuiTexturePositionerUrlHandlerStruct[] urlToOpenPlatforms = new GuiTexturePositionerUrlHandlerStruct[0];
	
	public GuiTextureEvent onEvent = GuiTextureEvent.OnMouseUpAsButton;
	
	public bool quitAfter = true;
	
	/// <summary>
	/// Only two-item parameter arrays are handled, and item 0 is cast directly to GuiTextureEvent.
	/// </summary>
	public override void OnGuiTextureEvent(object[] _params) {
		if(_params.Length == 2) {
			GuiTextureEvent evfired = (GuiTextureEvent) _params[0];
			GuiTexturePositioner positioner = _params[1] as GuiTexturePositioner;
			if(evfired == onEvent) {
				Application.OpenURL(GetUrlToOpen());
				if(quitAfter) Application.Quit();
			}
		}
	}
	
	/// <summary>
	/// The first entry whose runTarget matches the current platform wins; if none matches, the
	/// default urlToOpen is returned.
	/// </summary>
	public string GetUrlToOpen() {
		for(int i = 0; i < urlToOpenPlatforms.Length; i ++) {
			if(urlToOpenPlatforms[i].runTarget == Application.platform) return urlToOpenPlatforms[i].urlToOpen;
		}
		
		return urlToOpen;
	}
}
