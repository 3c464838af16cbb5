/*
 * Keeps a non-player character's window aligned to the side of the screen away from its head, and
 * shows or hides the window and sound on request. Update reads the camera from the controller's
 * attention settings, then handles the delayed-show time and the show and hide flags. Show and
 * Hide act only when the shown state actually changes.
 */
using UnityEngine;

[System.Serializable]
public class NonPlayerCharacterControllerInterfaceSettings{

	public HorizontalAlign interfaceAlignment;

	public WindowData windowData;
	public kSoundPlayer soundPlayer;

	public bool show;
	public bool hide;

	NonPlayerCharacterController nonPlayerCharacterController;

	Vector3 headScreenPosition;

	bool shown;

	float showTime;

	public NonPlayerCharacterControllerInterfaceSettings(){
		interfaceAlignment = HorizontalAlign.Left;
	}

	public virtual void SetNonPlayerCharacterController(NonPlayerCharacterController _nonPlayerCharacterController){

		nonPlayerCharacterController = _nonPlayerCharacterController;

	}

	public virtual bool IsShown(){
		return shown;
	}

	public virtual void Update(){

		if(nonPlayerCharacterController!=null && nonPlayerCharacterController.attentionSettings.characterCamera!=null){
			
			headScreenPosition = nonPlayerCharacterController.attentionSettings.characterCamera.WorldToViewportPoint(nonPlayerCharacterController.headBiped.position);
			
			// Head in the left third of the viewport puts the interface on the right, and the
			// right third puts it on the left; the middle band keeps the previous side.
			if(headScreenPosition.x<0.33f)
				interfaceAlignment = HorizontalAlign.Right;
			if(headScreenPosition.x>0.66f)
				interfaceAlignment = HorizontalAlign.Left;

			// Alignment is applied only while the window is not enabled.
			if(windowData!=null && !windowData.enabled)
				windowData.horizontalAlign = interfaceAlignment;
			
		}

		// A pending time armed by Show(delay) becomes the show flag, which is handled in the same
		// call; 0 means nothing is pending.
		if(showTime>0 && Time.time>showTime){
			show = true;
			showTime = 0;
		}

		if(show){
			Show();
			show = false;
		}
		if(hide){
			Hide();
			hide = false;
		}

	}

	public virtual void Hide(){

		if(shown){

			if(windowData!=null)
				windowData.Hide();

			if(soundPlayer!=null)
				soundPlayer.Hide();

			shown = false;

		}

	}

	public virtual void Show(){

		if(!shown){

			if(windowData!=null)
				windowData.Show();

			if(soundPlayer!=null)
				soundPlayer.Show();

			shown = true;

		}
		
	}

	public virtual void Show(float delay){
		showTime = Time.time + delay;
	}

}
