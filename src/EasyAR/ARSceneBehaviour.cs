using UnityEngine;
 
namespace EasyAR
{
    /// <summary>
    /// ARScene behaviour.
    /// </summary>
    public class ARSceneBehaviour : ARSceneBaseBehaviour
    {
    }
}
