using System;
using UnityEngine;
 
namespace EasyAR
{
    /// <summary>
    /// Object target behaviour.
    /// </summary>
    public class ObjectTargetBehaviour : ObjectTargetBaseBehaviour
    {
    }
}
