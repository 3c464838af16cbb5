/*
 * Applies runtime and editor workarounds as a kAsset component. In edit mode, Start makes sure a
 * CameraZoomSpeedManager sits on the same object, adding and initializing one if none is found. In
 * play mode, Start resets every 3D text the text manager lists, and Update times mouse presses and
 * counts left clicks from the positions sampled while Fire1 is held. OnReady can add an invisible
 * one-character GUIText to the temporary service.
 */
using System;
using UnityEngine;

[AddComponentMenu("Teltatix Assets NG/Service/System/Hacks")]
[ExecuteInEditMode]
[Serializable]
public class kHacks : kAsset
{
	public bool fixDisappearingSpacesBug;
	public float stuckTime;
	
	Vector2 tempMousePos;
	float tempTime;
	/// <summary>
	/// Goes up when a Fire1 hold was sampled in exactly one frame, and down when a longer hold
	/// never moved.
	/// </summary>
	int windowsTouchLeftClickCount;
	/// <summary>
	/// Holds one pointer position per frame while Fire1 is held, and is emptied on the first frame
	/// it is released.
	/// </summary>
	Vector2[] mouseClickPositions;
	CameraZoomSpeedManager cameraZoomSpeedManager;
	
	#region Unity internal
	public kHacks()
	{
		this.fixDisappearingSpacesBug = true;
		this.stuckTime = 1.5f;
		this.mouseClickPositions = new Vector2[0];
	}
	
	void FixDisappearingSpacesBug()
	{
		GameObject spacerObject = new GameObject(kConstants.OBJECT_HACK_DISAPPEARING_SPACES + " (" + this.gameObject.name + ")");
		GUIText guiText = null;
		kCameraControl cameraControl;
		int culLayer;
		
		if(spacerObject){
			// GUIText places itself in 0..1 viewport coordinates, so (-1, -1) keeps the dot off
			// screen.
			spacerObject.transform.localPosition = new Vector3(-1, -1, 0);
			
			kService.temporary.Attach(spacerObject);
			
			guiText = (GUIText)spacerObject.AddComponent(typeof(GUIText));
			if (guiText) {
				guiText.text = ".";
				Color activeFontColor = guiText.material.color;
				// Alpha 0 keeps the dot rendered but invisible.
				activeFontColor.a = 0;
				guiText.material.color = activeFontColor;
			}
		}
		
		cameraControl = kService.cameraManager.GetCurrentCamera();
		
		if(cameraControl && spacerObject && guiText){
			culLayer = cameraControl.GetFirstCullingLayer();
			// A result of -1 means no layer was found, so the object keeps its default layer.
			if(culLayer != -1) spacerObject.layer = culLayer;
		}
	}
	
	public override void Start()
	{
		if(Application.isPlaying){
			this.Initialize3DTexts();
		}else{
			if(this.cameraZoomSpeedManager == null) this.cameraZoomSpeedManager = (CameraZoomSpeedManager)this.gameObject.GetComponent(typeof(CameraZoomSpeedManager));
			if(this.cameraZoomSpeedManager == null){
				this.cameraZoomSpeedManager = (CameraZoomSpeedManager)this.gameObject.AddComponent(typeof(CameraZoomSpeedManager));
				this.cameraZoomSpeedManager.Initialize();
			}
		}
	}
	
	public override void Update()
	{
		if(Application.isPlaying){
			if(Input.GetMouseButtonDown(0)) this.tempTime = Time.time;
			if(Input.GetMouseButtonDown(1)) this.tempTime = Time.time;
			if(Input.GetMouseButton(0)) this.CheckStuck();
			if(Input.GetMouseButton(1)) this.CheckStuck();
			
			this.tempMousePos = Input.mousePosition;
			
			//http://answers.unity3d.com/questions/471966/how-do-you-handle-windows-7-touch-events-as-left-m.html
			if(Input.GetButton("Fire1")){
				// AddArrays builds a new, longer array on each held frame.
				this.mouseClickPositions = (Vector2[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector2), this.mouseClickPositions, new Vector2[]{new Vector2(Input.mousePosition.x, Input.mousePosition.y)});
			}else{
				if(this.mouseClickPositions.Length > 1){
					int i;
					bool duplicatedClick = true;
					
					for(i = 1; i < this.mouseClickPositions.Length; i++){
						if(this.mouseClickPositions[i] != this.mouseClickPositions[i-1]){
							duplicatedClick = false;
							break;
						}
					}
					
					// For example, [(5,5), (5,5), (5,5)] has no change between entries, so the
					// count drops by one.
					if(duplicatedClick) this.windowsTouchLeftClickCount--;
				}
				
				if(this.mouseClickPositions.Length > 0){
					if(this.mouseClickPositions.Length == 1) this.windowsTouchLeftClickCount++;
					this.mouseClickPositions = new Vector2[0];
				}
			}
		}
	}
	#endregion
	
	#region kAsset methods override
	public override void CheckStuck()
	{
	}
	
	public override void Initialize3DTexts()
	{
		//http://forum.unity3d.com/threads/120366-Text-disappears-while-scrolling-on-Google-Chrome
		foreach(kText3D text3D in k.textManager.text3Ds){
			((TextMesh)text3D.GetComponent(typeof(TextMesh))).lineSpacing = 1;
			// Like the line spacing above, this is reset for every listed text.
			text3D.backgroundSettings.offsetXY.y = 0;
		}
	}
	#endregion
	
	#region kObject methods override
	public override void OnReady()
	{
		if(this.fixDisappearingSpacesBug) this.FixDisappearingSpacesBug();
	}
	
	public override void Main()
	{
	}
	#endregion
}
