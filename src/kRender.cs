/*
 * Changes global RenderSettings: fog colour, density and on/off state, and whether the skybox
 * shows. Each fog call does nothing while kGlobals.useLocalFogSettings is set. Awake copies the
 * scene's starting skybox into a private material, and SetSkyboxVisible uses that copy to bring
 * the skybox back after hiding it.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Deprecated/Render")]
public class kRender : kAsset
{
    /// <summary>
    /// Copy of the starting skybox; it stays null when the scene has none, and SetSkyboxVisible
    /// then does nothing.
    /// </summary>
    private Material originalSkybox;

    public kRender()
    {}
    
    public override void Awake()
    {
	    if (RenderSettings.skybox)
	    {
			// A new material on the same shader with the properties copied over, rather than a
			// reference to the assigned skybox.
			originalSkybox = new Material(RenderSettings.skybox.shader);
			originalSkybox.CopyPropertiesFromMaterial(RenderSettings.skybox);
	    }
	}
	
    public override void SetFog(string hexColor, float density)
    {
	    if (!kGlobals.useLocalFogSettings)
	    {
	        RenderSettings.fogColor = kConverter.HexToColor(hexColor);
	        RenderSettings.fogDensity = density;
	        RenderSettings.fog = true;
	    }
	}
	
    public override void SetFog(int r, int g, int b, float density)
    {
	    if (!kGlobals.useLocalFogSettings)
	    {
	        // Color takes values from 0 to 1, so the 0-255 ints are scaled down by 255.
	        RenderSettings.fogColor = new Color(r / 255f, g / 255f, b / 255f);
	        RenderSettings.fogDensity = density;
	        RenderSettings.fog = true;
	    }
	}
	
    public override void RemoveFog()
    {
	    if (!kGlobals.useLocalFogSettings)
		    RenderSettings.fog = false;
	}
	    
    /// <summary>
    /// Turns fog back on with whatever colour and density RenderSettings still hold.
    /// </summary>
    public override void RestoreFog()
    {
	    if (!kGlobals.useLocalFogSettings)
		    RenderSettings.fog = true;
	}
	
    public override void SetSkyboxVisible(bool visible)
    {
		// Hiding sets the skybox to null, and showing assigns the copy made in Awake.
		if (originalSkybox)
	        RenderSettings.skybox = 
                (visible ? originalSkybox : null);
	}
	
    public override void Main()
    {}
}
