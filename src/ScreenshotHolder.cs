using UnityEngine;

/// <summary>
/// Marker component with empty lifecycle hooks that subclasses can override.
/// </summary>
public class ScreenshotHolder : MonoBehaviour
{

	// Use this for initialization
	public virtual void Start ()
    {
	
	}
	
	// Update is called once per frame
	public virtual void Update ()
    {
	
	}
}
