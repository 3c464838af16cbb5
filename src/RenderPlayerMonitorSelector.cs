using UnityEngine;

[System.Serializable]
public class RenderPlayerMonitorSelector : MonoBehaviour {
	private bool isMonitorFound = false;
	private string projectorCheckText = "";
	private string diplayInfo = "";
	private bool bigScreen = false;
	
	public virtual void OnApplicationFocus(bool hasFocus) {
		// While no monitor has been found, a focus gain outside the TelriLia launch does nothing.
		// Losing focus always resets the screen settings.
		if(!isMonitorFound && hasFocus == true && (RenderPlayer.renderPlayer.externalCommunication.OpenedFromTelrilia() == false)) {
			return;
		}
		if(!hasFocus) {
			ResetScreenManager();
		}
	}
	
	public virtual void OnApplicationQuit() {
		ResetScreenManager();	
	}
	
	// Calls from web user space
	
	public virtual void SendDisplayInfoToAnalytics(string _text) {
		diplayInfo = _text;
	}
	
	public virtual void SetProjectorCheckText(string _text) {
		projectorCheckText = _text;
	}
	
	public virtual string GetProjectorCheckText() {
		return projectorCheckText;
	}
	
	public virtual void FoundBigScreen() {
		bigScreen = true;
	}
	
	public virtual bool HasBigScreen() {
		return bigScreen;
	}
	
	public virtual void OnReady() {
		
	}

	public virtual void ResetScreenManager() {
		// Writing 0 under this PlayerPrefs key makes the player start windowed next time.
		PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", 0);
	}
}
