using UnityEngine;
 
namespace EasyAR
{
    /// <summary>
    ///  Component of <c>ARCamera</c> prefab, wrapping <c>ARCamera</c> functionalities.
    /// </summary>
    public class ARCameraBehaviour : ARCameraBaseBehaviour
    {
    }
}
