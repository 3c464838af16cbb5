/*
 * Keeps a WindowImages image scale proportional to the global skin size. Awake records the
 * starting scale and turns on skin-based scaling, and each skin change sets the scale to that
 * starting value times kGlobals.skinSize.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(WindowImages))]
public class WindowImagesScaler : MonoBehaviour
{
	private WindowImages windowImages;
	private float currentScale = 1f;
	private float originalScale = 1f;
	
	public virtual void Awake () {
		if(windowImages == null) windowImages = (WindowImages) gameObject.GetComponent(typeof(WindowImages));
		originalScale = windowImages.imageScale;
		windowImages.SetSkinBasedScale(true);
	}
	
	public virtual void Reset () {
		if(windowImages == null) windowImages = (WindowImages) gameObject.GetComponent(typeof(WindowImages));
	}
	
	public virtual void OnSkinChanged(object[] @params) {
		currentScale = originalScale * kGlobals.skinSize;
		
		windowImages.imageScale = currentScale;
	}
	
}
