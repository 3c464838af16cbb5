using UnityEngine;
 
namespace EasyAR
{
    /// <summary>
    /// Reality plane behaviour.
    /// </summary>
    public class RealityPlaneBehaviour : RealityPlaneBaseBehaviour
    {
    }
}
