using UnityEngine;
 
namespace EasyAR
{
    /// <summary>
    /// Cloud recognizer behaviour.
    /// </summary>
    public class CloudRecognizerBehaviour : CloudRecognizerBaseBehaviour
    {
    }
}
