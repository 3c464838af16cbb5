using UnityEngine;
 
namespace EasyAR
{
    /// <summary>
    /// QRC ode scanner behaviour.
    /// </summary>
    public class QRCodeScannerBehaviour : QRCodeScannerBaseBehaviour
    {
    }
}
