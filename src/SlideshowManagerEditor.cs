/*
 * Only in edit mode, hands any texture assigned to addImage to the SlideshowManager on the same
 * GameObject, then clears the field so each assigned image is added once.
 */
using System;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class SlideshowManagerEditor : MonoBehaviour
{
	private SlideshowManager 	slideshowManager;

	public Texture2D 			addImage;

	public virtual void Awake()
	{
		if(Application.isPlaying)
		{
			
		}
	}

	public virtual void Start()
	{
		if(Application.isPlaying)
		{

		}
	}

    public virtual void Update()
    {
        if(Application.isPlaying) return;

        if(slideshowManager != null)
        {

        	if(addImage != null)
        	{

        		slideshowManager.AddImage(addImage);
				// Clearing the field stops the same texture from being added again on every later
				// editor Update.
				addImage = null;
			}

		}
		else
		{
			// The lookup only fills the cached reference, so a pending addImage waits for a later
			// Update.
			slideshowManager = (SlideshowManager)gameObject.GetComponent(typeof(SlideshowManager));
		}
	}	
}
