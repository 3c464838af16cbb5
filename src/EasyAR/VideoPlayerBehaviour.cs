using UnityEngine;
 
namespace EasyAR
{
    /// <summary>
    /// Video player behaviour.
    /// </summary>
    public class VideoPlayerBehaviour : VideoPlayerBaseBehaviour
    {
    }
}
