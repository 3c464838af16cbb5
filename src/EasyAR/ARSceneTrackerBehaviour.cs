using UnityEngine;
 
namespace EasyAR
{
    /// <summary>
    /// AR scene tracker behaviour.
    /// </summary>
    public class ARSceneTrackerBehaviour : ARSceneTrackerBaseBehaviour
    {
    }
}
