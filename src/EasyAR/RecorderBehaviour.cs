using UnityEngine;
 
namespace EasyAR
{
    /// <summary>
    /// Recorder behaviour.
    /// </summary>
    public class RecorderBehaviour : RecorderBaseBehaviour
    {
    }
}
