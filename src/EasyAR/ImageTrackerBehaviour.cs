using UnityEngine;
 
namespace EasyAR
{
    /// <summary>
    /// Image tracker behaviour.
    /// </summary>
    public class ImageTrackerBehaviour : ImageTrackerBaseBehaviour
    {
    }
}
