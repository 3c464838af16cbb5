/*
 * Wraps a clock model made of a parent object, an optional alternate mesh and the renderer-bearing
 * objects below the parent. CreateChildrenReferences fills the children array, which the
 * visibility, lookup and colouring methods then read. Colour is written either to the parent or to
 * the alternate mesh, depending on useAltMesh, and always to every listed child. SwitchClockMesh
 * flips that flag and swaps which of the two renderers is shown. The click methods are empty
 * virtual hooks, so ResetClick does nothing here unless a subclass overrides them.
 */
using UnityEngine;

using System;
using System.Linq;

[Serializable]
public class Clock {
  public GameObject parent;
  public GameObject altMesh;
  public bool useAltMesh = false;
  
  public GameObject[] children = new GameObject[0];
  
  /// <summary>
  /// Neutral grey that resets return to and that intensity blends start from.
  /// </summary>
  private Color ORIG_COLOR = new Color(150.0f / 255.0f, 150.0f / 255.0f, 150.0f / 255.0f, 1.0f);
  
  
  /// <summary>
  /// Each call appends to the existing children array rather than replacing it, so a second call
  /// lists every child again.
  /// </summary>
  public virtual void CreateChildrenReferences () {
    Component[] renderers;
    
    if (parent) {
	    renderers = parent.GetComponentsInChildren(typeof(Renderer));
	    
	    for (var a = 0; a < renderers.Length; a++) {
	    	var renderer = (Renderer)renderers[a];
	    	
	    	// GetComponentsInChildren includes the parent's own renderer, so it is skipped here.
	    	if (renderer.gameObject != parent) {
	    		children = children.Concat(new GameObject[] { renderer.gameObject }).ToArray();
	    	}
	    }
		}
  }
  
  public virtual void SetChildrenVisible (bool visible) {
    for (var a = 0; a < children.Length; a++) {
      if (children[a] && children[a].GetComponent<Renderer>()) {
	      children[a].GetComponent<Renderer>().enabled = visible;
	    }
    }
  }
  
  public virtual GameObject[] GetChildren () {
    return children;
  }
  
  public virtual GameObject GetChild (int index) {
    GameObject child = null;
    
    // Out-of-range indexes and destroyed entries both yield null instead of throwing.
    if (index >= 0 && index < children.Length && children[index]) {
      child = children[index];
    }
    
    return child;
  }
  
  public virtual GameObject GetChild (String name) {
    GameObject child = null;
    
    for (var a = 0; a < children.Length; a++) {
      // Case-insensitive match, and the first match wins.
      if (children[a] && children[a].name.ToLower() == name.ToLower()) {
        child = children[a];
        
        break;
      }
    }
    
    return child;
  }
  
  public virtual void SetChildVisible (int index, bool visible) {
    GameObject child = GetChild(index);
    
    if (child && child.GetComponent<Renderer>()) {
      child.GetComponent<Renderer>().enabled = visible;
    }
  }
  
  public virtual void SetClickOcclusion (bool occlusion) {
  }
  
  public virtual void SetClickVisible (bool visible) {
  }
  
  public virtual void SetClickColor (Color color) {
  }
  
  /// <summary>
  /// Color.Lerp clamps intensity to 0..1, so 0 gives the grey and 1 gives the colour. For example,
  /// intensity 0.5 with red (1,0,0) gives about (0.794, 0.294, 0.294).
  /// </summary>
  public virtual void SetClockColorIntensity (float intensity, Color color) {
	  if (useAltMesh) {
	  	if (altMesh && altMesh.GetComponent<Renderer>() && altMesh.GetComponent<Renderer>().material) {
	  		altMesh.GetComponent<Renderer>().material.color = Color.Lerp(ORIG_COLOR, color, intensity);
	  	}
	  }
	  else if (parent && parent.GetComponent<Renderer>() && parent.GetComponent<Renderer>().material) {
	  	parent.GetComponent<Renderer>().material.color = Color.Lerp(ORIG_COLOR, color, intensity);
	  }
  	
  	for (var a = 0; a < children.Length; a++) {
  		children[a].GetComponent<Renderer>().material.color = Color.Lerp(ORIG_COLOR, color, intensity);
  	}
  }
  
  public virtual void SetClockColor (Color color) {
	  if (useAltMesh) {
	  	if (altMesh && altMesh.GetComponent<Renderer>() && altMesh.GetComponent<Renderer>().material) {
	  		altMesh.gameObject.GetComponent<Renderer>().material.color = color;
	  	}
	  }
	  else if (parent && parent.GetComponent<Renderer>() && parent.GetComponent<Renderer>().material) {
	  	parent.gameObject.GetComponent<Renderer>().material.color = color;
	  }
  	
  	for (var a = 0; a < children.Length; a++) {
  		children[a].GetComponent<Renderer>().material.color = color;
  	}
  }
  
  /// <summary>
  /// Expects both altMesh and parent to be assigned and to carry renderers, since neither is
  /// checked here.
  /// </summary>
  public virtual void SwitchClockMesh () {
		if (useAltMesh) {
  		altMesh.gameObject.GetComponent<Renderer>().enabled = false;
  		parent.gameObject.GetComponent<Renderer>().enabled = true;
  		
  		useAltMesh = false;
		}
  	else {
  		altMesh.gameObject.GetComponent<Renderer>().enabled = true;
  		parent.gameObject.GetComponent<Renderer>().enabled = false;
  		
  		useAltMesh = true;
  	}
  }
  
  public virtual void SetClickColorAlpha (float alpha) {
  }
  
  public virtual void ResetClick () {
    SetClickVisible(false);
    SetClickColor(ORIG_COLOR);
  }
  
  public virtual void ResetClock () {
    SetClickVisible(false);
    SetClockColor(ORIG_COLOR);
  }
}
