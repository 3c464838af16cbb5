/*
 * Switches fog and ambient sounds depending on whether the active camera is below waterLevel. Each
 * frame it looks up the camera from k.cameraManager among includedCameras. For the matching entry
 * it swaps between the under-water and above-water sounds once per crossing and writes water or
 * natural fog into that entry's camera control. Sounds of the other entries are stopped unless the
 * current entry shares them at the same index. When no entry matches, global fog is restored to
 * its Awake values and the global sounds stop.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class UnderwaterManager : MonoBehaviour {
	
	public Transform waterLevel;
	public bool waterFogEnabled;
	public Color waterFogColor;
	public float waterFogDensity;

	public listenerCam[] includedCameras;

	public GameObject[] globalSoundAbove;
	public GameObject[] globalSoundUnder;
	
	/// <summary>
	/// Global fog as it was in Awake. Above-water cameras get these values, and they are restored
	/// when the active camera is not listed.
	/// </summary>
	private Color naturalFogColor;
	private float naturalFogDensity;
	private bool naturalFogEnabled;
	
	private Camera oldCam;
	private int currentCam=0;
	
	/// <summary>
	/// isAbovePlaying and isUnderPlaying make the sound swap run once per crossing instead of every
	/// frame.
	/// </summary>
	private bool isAbove=false;
	private bool isAbovePlaying=false;
	private bool isUnderPlaying=false;

	void Awake(){
		print("RallaNo version: 0.9.4titanic");
		this.naturalFogColor = RenderSettings.fogColor;
		this.naturalFogDensity = RenderSettings.fogDensity;
		this.naturalFogEnabled = RenderSettings.fog;
	}

	void Update () {

		Camera currentCameraObject = k.cameraManager.GetCurrentCamera().camera;

		bool isRegistered=false;
		// If the camera is not found, currentCam keeps its previous index, so the loop below still
		// treats that older entry as current.
		for(int i=0;i<includedCameras.Length;i++){
			if (currentCameraObject==includedCameras[i].camera){
				currentCam=i;
				isRegistered=true;
			}
		}

		for(var i = 0;i<includedCameras.Length;i++){
			if(i==currentCam){
				if (currentCameraObject.transform.position.y<waterLevel.position.y){
					isAbove=false;
					
					// A camera switch clears the flag, so the new camera's sounds start even when
					// it stays on the same side of the water.
					if (currentCameraObject!=oldCam){
						isUnderPlaying=false;
					}
					
					if (globalSoundAbove!=null && globalSoundUnder!=null){
						// isAbove is always false here, so only isUnderPlaying decides whether the
						// swap runs.
						if(!isUnderPlaying && !isAbove){
							isUnderPlaying=true;
							isAbovePlaying=false;
							for(var j=0;j<globalSoundAbove.Length;j++){
								globalSoundAbove[j].audio.Stop();
							}
							for(var j=0;j<globalSoundUnder.Length;j++){
								globalSoundUnder[j].audio.Play();
							}
							for(var j=0;j<includedCameras[i].soundAbove.Length;j++){
								includedCameras[i].soundAbove[j].audio.Stop();
							}
							for(var j=0;j<includedCameras[i].soundUnder.Length;j++){
								includedCameras[i].soundUnder[j].audio.Play();
							}
						}
					}

					// Fog goes into the entry's camera control; RenderSettings is written only
					// when no entry matches.
					includedCameras[i].GetCameraControl().fogSettings.fogColor = waterFogColor;
					includedCameras[i].GetCameraControl().fogSettings.fogDensity = waterFogDensity;
					includedCameras[i].GetCameraControl().fogSettings.fog = waterFogEnabled;
					
				}else{
					isAbove=true;
					
					if (currentCameraObject!=oldCam){
						isAbovePlaying=false;
					}
					
					if (globalSoundAbove!=null && globalSoundUnder!=null){
						if(isAbove && !isAbovePlaying){
							isAbovePlaying=true;
							isUnderPlaying=false;
							for(var j=0;j<globalSoundAbove.Length;j++){
								globalSoundAbove[j].audio.Play();
							}
							for(var j=0;j<globalSoundUnder.Length;j++){
								globalSoundUnder[j].audio.Stop();
							}
							for(var j=0;j<includedCameras[i].soundAbove.Length;j++){
								includedCameras[i].soundAbove[j].audio.Play();
							}
							for(var j=0;j<includedCameras[i].soundUnder.Length;j++){
								includedCameras[i].soundUnder[j].audio.Stop();
							}
						}
					}
					
					includedCameras[i].GetCameraControl().fogSettings.fogColor = naturalFogColor;
					includedCameras[i].GetCameraControl().fogSettings.fogDensity = naturalFogDensity;
					includedCameras[i].GetCameraControl().fogSettings.fog = naturalFogEnabled;
					
				}
			}else{
				GameObject currentCameraobject = null;
				for(var j=0;j<includedCameras[i].soundAbove.Length;j++){
					currentCameraobject=includedCameras[i].soundAbove[j];
					// A sound is stopped unless the current entry holds the same object at the
					// same index. If both entries list object A first, A keeps playing.
					if(includedCameras[currentCam].soundAbove.Length<=j || currentCameraobject!=includedCameras[currentCam].soundAbove[j]){
						includedCameras[i].soundAbove[j].audio.Stop();
					}
					// With an unregistered camera, every sound of the non-current entries is
					// stopped.
					if(!isRegistered){
						includedCameras[i].soundAbove[j].audio.Stop();
					}
				}
				
				for(var j=0;j<includedCameras[i].soundUnder.Length;j++){
					currentCameraobject=includedCameras[i].soundUnder[j];
					if(includedCameras[currentCam].soundUnder.Length<=j || currentCameraobject!=includedCameras[currentCam].soundUnder[j]){
						includedCameras[i].soundUnder[j].audio.Stop();
					}
					if(!isRegistered){
						includedCameras[i].soundUnder[j].audio.Stop();
					}
				}
			}
		}
		
		if(!isRegistered){
			RenderSettings.fogColor = this.naturalFogColor;
			RenderSettings.fogDensity = this.naturalFogDensity;
			RenderSettings.fog = this.naturalFogEnabled;
			
			for(var j=0;j<globalSoundAbove.Length;j++){
				globalSoundAbove[j].audio.Stop();
			}
			for(var j=0;j<globalSoundUnder.Length;j++){
				globalSoundUnder[j].audio.Stop();
			}
		}
		
		// Remembered for the next frame's camera-switch check.
		oldCam=currentCameraObject;
		
	}
}
