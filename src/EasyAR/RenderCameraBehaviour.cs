/*
 * Copies a square from the centre of the rendered frame into tex2d, which scanRecImg shows. Awake
 * sizes the square from camDevice.CameraSize. OnPostRender reads the pixels once doScanNextFrame
 * has been set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EasyAR
{
	/// <summary>
	/// Component of <c>RenderCamera</c> prefab.
	/// </summary>
	[RequireComponent(typeof(Camera))]
    public class RenderCameraBehaviour : RenderCameraBaseBehaviour
    {
       public CameraDeviceBehaviour camDevice;
       public RawImage scanRecImg;
       public Texture2D tex2d;
       public bool doScanNextFrame;

       public void ScanNextFrame(){
           doScanNextFrame=true;
       }
 
       void Awake()
       {
           tex2d=new Texture2D((int)camDevice.CameraSize.x/2, (int)camDevice.CameraSize.x/2, TextureFormat.RGB24, false);
           scanRecImg.texture=tex2d;
           ScanNextFrame();  
       }
 
       void OnPostRender()
       {
           if(doScanNextFrame){
               // For a CameraSize of 640x480, this reads a 320x320 rectangle starting at (160,
               // 80), which is centred in the frame and matches tex2d's size.
               tex2d.ReadPixels(new Rect(camDevice.CameraSize.x/4.0f, camDevice.CameraSize.y/2.0f-camDevice.CameraSize.x/4.0f, camDevice.CameraSize.x/2.0f, camDevice.CameraSize.x/2.0f), 0, 0);
               tex2d.Apply();
           }
       }
    }

}
