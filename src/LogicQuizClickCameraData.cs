using UnityEngine;

/// <summary>
/// LogicQuizClickCameraData holds click cameras data
/// </summary>
[System.Serializable]
public class LogicQuizClickCameraData
{
    [HideInInspector]
    public string name;
    public kCameraControl camera;
    public Collider[] visibleClicks;

    public LogicQuizClickCameraData() 
	{
		// Starts with an empty collider array rather than null.
		visibleClicks = new Collider[0]; 
	}
}
