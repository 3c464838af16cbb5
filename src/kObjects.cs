/*
 * Shows, hides and queries scene objects addressed by a path string. Renderer visibility is set on
 * all renderers that kUtils finds and read from the first one only. Text and line visibility
 * instead scan the lists held by kService.textManager, compare each element's object path with the
 * given name and act on the first match. An empty name makes a setter do nothing and a getter
 * return false, and a getter also returns false when nothing matches.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Deprecated/Objects")]
public class kObjects : kAsset
{
    public override void SetVisible(string objectName, bool visible)
    {
	    if (kUtils.StringEmpty(objectName))
            return;

		// Every matching renderer is set, since GetObjectComponents may return several.
		foreach (Renderer renderer in kUtils.GetObjectComponents(
            objectName, typeof(Renderer)))
            renderer.enabled = visible;
	}
	    
    public override bool GetVisible(string objectName)
    {
        bool visible = false;

	    if (kUtils.StringEmpty(objectName))
            return visible;

		// Only the first renderer found is reported, so differing states across several renderers
		// do not show up here.
		Renderer renderer = (Renderer)kUtils.GetObjectComponent(
            objectName, typeof(Renderer));
	    if (renderer)
            visible = renderer.enabled;
        
        return visible;
	}
	
    public override void SetText2DVisible(string objectName, bool visible)
    {
	    if (kUtils.StringEmpty(objectName))
            return;

		// Linear search over the registered 2D texts that stops at the first element whose object
		// path equals the name, so later elements with the same path are left alone.
		foreach (kText2D text2D in kService.textManager.text2Ds)
	        if (kUtils.StringsEqual(
                objectName, kUtils.GetObjectPath(text2D.gameObject), true))
	        {
		        text2D.SetVisible(visible);
		        break;
		    }
	}
	    
    public override bool GetText2DVisible(string objectName)
    {
        bool visible = false;

	    if (kUtils.StringEmpty(objectName))
            return visible;

		// Stays false when no registered 2D text has that path.
		foreach (kText2D text2D in kService.textManager.text2Ds)
	        if (kUtils.StringsEqual(
                objectName, kUtils.GetObjectPath(text2D.gameObject), true))
	        {
		        visible = text2D.visible;
		        break;
		    }

        return visible;
	}
	
    public override void SetText3DVisible(string objectName, bool visible)
    {
	    if (kUtils.StringEmpty(objectName))
            return;

		// Same first-match search as the 2D text case, over the 3D texts.
		foreach (kText3D text3D in kService.textManager.text3Ds)
	        if (kUtils.StringsEqual(
                objectName, kUtils.GetObjectPath(text3D.gameObject), true))
	        {
                text3D.SetVisible(visible);
                break;
		    }
	}
	    
    public override bool GetText3DVisible(string objectName)
    {
        bool visible = false;

	    if (kUtils.StringEmpty(objectName))
            return visible;

		// Stays false when no registered 3D text has that path.
		foreach (kText3D text3D in kService.textManager.text3Ds)
	        if (kUtils.StringsEqual(
                objectName, kUtils.GetObjectPath(text3D.gameObject), true))
	        {
		        visible = text3D.visible;
		        break;
		    }

        return visible;
	}
	
    public override void SetLineVisible(string objectName, bool visible)
    {
	    if (kUtils.StringEmpty(objectName))
            return;

		// Same first-match search, over the registered lines.
		foreach (kLine line in kService.textManager.lines)
	        if (kUtils.StringsEqual(
                objectName, kUtils.GetObjectPath(line.gameObject), true))
	        {
                line.SetVisible(visible);
                break;
		    }
	}
	    
    public override bool GetLineVisible(string objectName)
    {
        bool visible = false;

	    if (kUtils.StringEmpty(objectName))
            return visible;

		// Stays false when no registered line has that path.
		foreach (kLine line in kService.textManager.lines)
	        if (kUtils.StringsEqual(
                objectName, kUtils.GetObjectPath(line.gameObject), true))
	        {
		        visible = line.visible;
		        break;
		    }

        return visible;
	}
	
    public override void Main()
    {}
}
