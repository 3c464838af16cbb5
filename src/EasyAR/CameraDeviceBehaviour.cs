/*
 * From Awake on, asks renderCam to scan the next frame, first immediately and then every 0.5
 * seconds, through a repeating invoke of ReadScreenRect.
 */
using UnityEngine;
 
namespace EasyAR
{
	/// <summary>
	/// Component of <c>CameraDevice</c> prefab, wrapping <c>CameraDevice</c> functionalities.
	/// </summary>
    public class CameraDeviceBehaviour : CameraDeviceBaseBehaviour
    {
        public RenderCameraBehaviour renderCam;
        public float cameraSizeMultiplier=1.0f;
 
        void Awake(){
            InvokeRepeating("ReadScreenRect", 0.0f, 0.5f);
        }
 
        void ReadScreenRect(){
            renderCam.ScanNextFrame();
        }
 
    }
}
