using UnityEngine;
 
namespace EasyAR
{
	/// <summary>
	///  Component of <c>ObjectTracker</c> prefab, wrapping <c>ObjectTracker</c> functionalities.
	/// </summary>
    public class ObjectTrackerBehaviour : ObjectTrackerBaseBehaviour
    {
    }
}
