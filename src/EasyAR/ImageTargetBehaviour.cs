using UnityEngine;
 
namespace EasyAR
{
    /// <summary>
    /// Image target behaviour.
    /// </summary>
    public class ImageTargetBehaviour : ImageTargetBaseBehaviour
    {
    }
}
