/*
 * Shows a startup help overlay once the tool bar appears, placing five GUI textures around the
 * screen edges and centre. While the overlay is shown, texts and windows are hidden. Input or the
 * end of maxTime seconds sets fadeOut, which only plays the animation. Setting destroy, or VR
 * mode, restores the saved text visibility and destroys the object. OnReady and OnToolBarShow just
 * set flags that Update acts on, and all five GameObject fields must be assigned because Awake
 * reads a positioner from each.
 */
using System;
using LitJson;
using Boo.Lang;
using UnityEngine;


[Serializable]
public class StartupHelp : MonoBehaviour
{	
	public GameObject centerHelp;
	public GameObject centerHelpVertical;
	public GameObject changeView;
	public GameObject quickMenu;
	public GameObject quit;
	
	
	
	public float maxTime = 2.5f;
	
	
	public bool fadeOut = false;
	public bool destroy = false;
	
	public float timeAtShow = 0;
	
	[NonSerialized]
	public static string version = "1.1.12";
	
	private StartupHelpGuiTexturePositioner centerHelpScript;
	private StartupHelpGuiTexturePositioner centerHelpVerticalScript;
	private StartupHelpGuiTexturePositioner changeViewScript;
	private StartupHelpGuiTexturePositioner quickMenuScript;
	private StartupHelpGuiTexturePositioner quitScript;
	
	
	
	private bool toolBarShown = false;
	private bool loadingComplete = false;
	
	private bool textsVisible = true;
	private bool textStateSaved = false;
	
	
	public virtual void Awake () 
	{
		if (Application.isPlaying && k.events != null)
		{
			k.events.AddToReceivers(gameObject, MessageSendingMethod.Broadcast, false);	
		}
		
		centerHelpScript = centerHelp.GetComponent<StartupHelpGuiTexturePositioner>();
		centerHelpVerticalScript = centerHelpVertical.GetComponent<StartupHelpGuiTexturePositioner>();
		changeViewScript = changeView.GetComponent<StartupHelpGuiTexturePositioner>();
		quickMenuScript = quickMenu.GetComponent<StartupHelpGuiTexturePositioner>();
		quitScript = quit.GetComponent<StartupHelpGuiTexturePositioner>();
	}
	
	public virtual void Update ()
	{
		
		if (loadingComplete)
		{
			var cc = k.service.GetOriginalCamera();
			if (cc)
			{
				var cullingMask = cc.camera.cullingMask;
				// Uses the lowest set bit of the original camera's culling mask as this object's
				// layer. For example, mask 12 (bits 2 and 3) gives layer 2, and mask 0 leaves the
				// layer unchanged.
				for (int i=0; i<32; i++)
				{
					if (((cullingMask >> (i&31)) % 2) != 0)
					{
						gameObject.layer = i;
						break;	
					}
				}
				
				var sss = gameObject.GetComponentsInChildren(typeof(Transform));
				
				// Starts at 1 to skip the object's own transform, whose layer is already set, and
				// copies the layer to all descendants.
				for (int i=1; i<sss.Length; i++)
					sss[i].gameObject.layer = gameObject.layer;
			}
			
			loadingComplete = false;
		}
		
		if (fadeOut)
		{
			fadeOut = false;
			if (animation)
				animation.Play();
		}
		
	
		if (destroy || kGlobals.vr)
		{
			// textsVisible starts true, so texts are switched on even if the overlay is destroyed
			// before it was ever shown.
			if (textsVisible)
				k.control.SetTexts(true, SenderType.Anything);
			kGlobals.windowsVisible = true;
			destroy = false;
			Destroy(gameObject);
			return;
		}
		
		if (toolBarShown)
		{
			if (timeAtShow > 0)
				timeAtShow -= Time.deltaTime;	
				
			// Checked every frame: any touch, any of the three fire buttons, or the timer reaching
			// zero starts the fade.
			if (Input.touchCount > 0 || Input.GetButton("Fire1") || Input.GetButton("Fire2") || Input.GetButton("Fire3") || !(timeAtShow>0))
				fadeOut = true;
			
			// Runs once, remembering whether texts were on so the destroy branch can restore them.
			if (!textStateSaved)
			{
				textStateSaved = true;
				textsVisible = kGlobals.texts;		
				if (textsVisible)
					k.control.SetTexts(false, SenderType.Anything);
				kGlobals.windowsVisible = false;
			}
			
			
			// Converts the pixel gap below the screen rect's bottom, plus 5 px, to a normalized y.
			// For example, height 1000 and bottom 900 give 0.105.
			float topY = (Screen.height - kScreen.rect.bottom + 5) / (1f*Screen.height);
			changeViewScript.positionN.y = topY;
			changeViewScript.UpdateGuiTexture();
			
			
			
			quickMenuScript.positionN.x = k.menuButtonBar.GetRightTextureRect().x / (1f*Screen.width);
			quickMenuScript.positionN.y = (Screen.height - k.menuButtonBar.GetRightTextureRect().y) / (1f*Screen.height);	
			quickMenuScript.UpdateGuiTexture();
			
			
			changeView.guiTexture.enabled = true;
			quickMenu.guiTexture.enabled = true;
			
			
			quitScript.positionN.x =  k.toolBar.GetRect().height / (1f*Screen.width);
			quitScript.positionN.y = 1f - kScreen.rect.top / (1f*Screen.height); 
			quitScript.positionN.y -= quitScript.guiTexture.pixelInset.height / (1f*Screen.height);
			
			quit.guiTexture.enabled = true;
			
			
			if (Screen.width >= Screen.height)
			{
				centerHelpScript.guiTexture.enabled = true;
				centerHelpVerticalScript.guiTexture.enabled = false;
			}
			else
			{
				centerHelpScript.guiTexture.enabled = false;
				centerHelpVerticalScript.guiTexture.enabled = true;	
			}
			
			
			// The normalized height left between the quit and change-view textures, minus a 0.05
			// margin, caps both centre images.
			float maxH = (kScreen.rect.height - quitScript.guiTexture.pixelInset.height - changeViewScript.guiTexture.pixelInset.height) / (1f*Screen.height) - 0.05f;
			
			// Starts from the quit y and moves down by half the space left after removing the
			// image's own height, which centres the image in the gap.
			centerHelpScript.positionN.y = quitScript.positionN.y - ((kScreen.rect.height - quitScript.guiTexture.pixelInset.height - changeViewScript.guiTexture.pixelInset.height - centerHelpScript.guiTexture.pixelInset.height) / (1f*Screen.height)) / 2f;
			centerHelpVerticalScript.positionN.y = quitScript.positionN.y - ((kScreen.rect.height - quitScript.guiTexture.pixelInset.height - changeViewScript.guiTexture.pixelInset.height - centerHelpVerticalScript.guiTexture.pixelInset.height) / (1f*Screen.height)) / 2f;
			
			
			centerHelpScript.maxLandscapeN.y = maxH;
			centerHelpVerticalScript.maxPortainN.y = maxH;
			
			centerHelpScript.UpdateGuiTexture();
			centerHelpVerticalScript.UpdateGuiTexture();
		}
		
	}
	
	public virtual void OnToolBarShow ()
	{
		timeAtShow = maxTime;
		toolBarShown = true;
	}
	
	public virtual void OnReady ()
	{
		loadingComplete = true;
	}



}
