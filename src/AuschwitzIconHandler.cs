/*
 * Spins an icon about its up axis and shows or hides it, either instantly or by fading alpha
 * through transparentMaterial. FadeIn and FadeOut swap in the transparent material, choose the
 * starting alpha and set the target. Each Update then advances UpdateFade until the fade
 * completes, applies the final renderer and collider state and restores the material cached in
 * Awake.
 */
using UnityEngine;

[System.Serializable]
public class AuschwitzIconHandler : MonoBehaviour 
{	
	public bool rotating = true;
	public float fadeSpeed = 1.0f;
	public Material transparentMaterial;
	/// <summary>
	/// Cached in Awake and put back on the renderer when each fade completes.
	/// </summary>
	public Material baseMaterial;
	public IconHandlerFadingState fadingState = IconHandlerFadingState.None;
	public float baseAlpha;
	public float desiredAlpha = 1.0f;
	public float fadeTime = 1.0f;
	public float ALPHA_MAX = 1f;
    
    public virtual void Awake()
    {
        //Store the material it comes with if any
        if (GetComponent<Renderer>() && GetComponent<Renderer>().material)
        	baseMaterial = GetComponent<Renderer>().material;
    }
    
    public virtual void Update()
    {
        if (rotating)
            transform.Rotate(Vector3.up * Time.deltaTime * 100);
        
        if (fadingState != IconHandlerFadingState.None)
        	UpdateFade();
    }
    
	/// <summary>
	/// Message-style overload: the first parameter is converted to bool and passed on.
	/// </summary>
	public virtual void SetVisible(object[] _params)
	{
		bool visible = System.Convert.ToBoolean(_params[0]);
		
		SetVisible(visible);
	}
	
    public virtual void SetVisible(bool visible)
    {
        if(GetComponent<Renderer>())
		{
			// Without a transparent material there is nothing to fade, so the renderer is simply
			// switched.
			if(transparentMaterial)
			{
				//Fade in effect
				if(visible) //Fade in
				{
					FadeIn();
				}
				else //Fade out
				{
					FadeOut();
				}
			}
			else
			{
				GetComponent<Renderer>().enabled = visible;
			}
		}
    }
    
	public virtual void FadeIn()
	{
		//Set the material
		if(GetComponent<Renderer>())
		{
			if(GetComponent<Renderer>().material)
			{
				GetComponent<Renderer>().enabled = true;
			
				// A fade already using the transparent material continues from the current alpha
				// instead of jumping; otherwise it starts from fully transparent.
				if(GetComponent<Renderer>().material == transparentMaterial)
				{
					baseAlpha = GetComponent<Renderer>().material.color.a;
				}
				else
				{
					GetComponent<Renderer>().material = transparentMaterial;
					baseAlpha = 0;
				}
			}
		}
		//Enable colliders
		if(GetComponent<Collider>())
		{
			// Colliders come on at the start of a fade in but go off at the start of a fade out.
			GetComponent<Collider>().enabled = true;
		}
		
		//Init params
		fadeTime = 0;
		
		desiredAlpha = ALPHA_MAX;
		
		fadingState = IconHandlerFadingState.FadingIn;
	}
	
	public virtual void FadeOut()
	{
		if(GetComponent<Renderer>())
		{
			if(GetComponent<Renderer>().material)
			{
				GetComponent<Renderer>().enabled = true;

				//Set the material
				if(GetComponent<Renderer>().material == transparentMaterial)
				{
					baseAlpha = GetComponent<Renderer>().material.color.a;
				}
				else
				{
					GetComponent<Renderer>().material = transparentMaterial;
					baseAlpha = 1.0f;
				}
			}
		}
		//Disable colliders
		if(GetComponent<Collider>())
		{
			GetComponent<Collider>().enabled = false;
		}
		
		//Init params
		fadeTime = 0;
		
		desiredAlpha = 0;
		
		fadingState = IconHandlerFadingState.FadingOut;
	}
	
	public virtual void UpdateFade()
	{
		if(GetComponent<Renderer>())
		{
			if(GetComponent<Renderer>().material)
			{
				// With fadeSpeed 1 a fade takes one second and fadeSpeed 2 halves that; Lerp
				// clamps, so alpha stops at desiredAlpha.
				fadeTime += Time.deltaTime * fadeSpeed;
				
				float tempAlpha = Mathf.Lerp(baseAlpha, desiredAlpha, fadeTime);
				
				Color tempColor = GetComponent<Renderer>().material.color;
				tempColor.a = tempAlpha;
				GetComponent<Renderer>().material.color = tempColor;
				
				if(fadeTime >= 1.0f)
				{
					if(fadingState == IconHandlerFadingState.FadingIn)
					{
						GetComponent<Renderer>().enabled = true;
						
						if(GetComponent<Collider>())
						{
							GetComponent<Collider>().enabled = true;
						}
					}
					else
					{
						GetComponent<Renderer>().enabled = false;
						
						if(GetComponent<Collider>())
						{
							GetComponent<Collider>().enabled = false;
						}
					}
					
					// The final enabled state is set before the base material returns, so a
					// faded-out icon stays hidden.
					GetComponent<Renderer>().material = baseMaterial;
					fadingState = IconHandlerFadingState.None;
				}
			}
		}
	}
}
