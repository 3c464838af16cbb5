/*
 * Keeps a kCameraOrbit's pan speed in step with how many screen pixels one world unit covers at
 * its target. In play mode it measures the first usable orbit camera each frame. In edit mode it
 * fills the cameras list from the scene's kCameraManager whenever the list is empty.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class PanSpeedManager : MonoBehaviour
{
    public kCameraOrbit[] cameras = new kCameraOrbit[0];

    private float pixelCountOnUnit;
    private float baseSpeed = 0.02f;
    #pragma warning disable 0414
	[System.NonSerialized]
	public static string version = "1.0.1";
    #pragma warning restore 0414

    void Update()
    {
        int i;
        
        if (Application.isPlaying)
        {
            foreach (kCameraControl oneControl in cameras)
            {
                if (oneControl && oneControl.enabled && !oneControl.IsFlying() && !oneControl.IsFading())
                {
                    kCameraOrbit cameraOrbit = (kCameraOrbit)oneControl;

                    // Uses pixelCountOnUnit from an earlier frame, because the measurement below
                    // runs after this assignment. With baseSpeed 0.02 and 25 pixels per unit,
                    // panSpeed = 1 / 0.02 / 25 = 2.
                    cameraOrbit.panSpeed = 1 / baseSpeed / pixelCountOnUnit;

                    // Note that a world-unit value of 1 may be too small to stay within the bounds
                    // of an off-screen billboard, so the value
                    // is made arbitrarily big with no discernable accuracy loss!
                    
                    float worldUnits = 1000000000;

                    i = 0;
                    bool foundDistance = false;

                    Vector3 startPoint = cameraOrbit.GetComponent<Camera>().WorldToScreenPoint(cameraOrbit.target.transform.position);
                    
                    // Tries offsets of 1e9, 1e8 and so on world units along the camera's right
                    // axis from the target, up to 20 tries. It stops at the first offset whose
                    // screen point lies inside the screen. Example: if 10 units lands 300 pixels
                    // from the target's screen point, pixelCountOnUnit becomes 30.
                    while (i < 20 && !foundDistance)
                    {
                        Vector3 worldUnitPoint = cameraOrbit.target.transform.position + (cameraOrbit.transform.rotation * Vector3.right * worldUnits);
                        Vector3 worldUnitScreenPoint = cameraOrbit.GetComponent<Camera>().WorldToScreenPoint(worldUnitPoint);

                        if (worldUnitScreenPoint.x > 0 && worldUnitScreenPoint.x < Screen.width && worldUnitScreenPoint.y > 0 && worldUnitScreenPoint.y < Screen.height)
                        {
                            int pixelCount = (int)Vector2.Distance(new Vector2(worldUnitScreenPoint.x, worldUnitScreenPoint.y), new Vector2(startPoint.x, startPoint.y));

                            foundDistance = true;
                            pixelCountOnUnit = pixelCount / worldUnits;
                        }

                        worldUnits *= 0.1f;

                        i++;
                    }

                    // Only the first camera that passes the checks is handled each frame.
                    break;
                }
            }
        }
        else
        {
            // Refilled only while empty. It keeps orbit cameras that have a positive panSpeed and
            // at least one pan axis enabled.
            if (cameras.Length == 0)
            {
                // Set up cameras array

                kCameraManager cameraManager = (kCameraManager)FindObjectOfType(typeof(kCameraManager));
    
                cameras = new kCameraOrbit[0];
    
                if (cameraManager)
                {
                    for (i = 0; i < cameraManager.cameras.Length; i++)
                    {
                        if (cameraManager.cameras[i])
                        {
                            kCameraOrbit cameraOrbit = (kCameraOrbit)cameraManager.cameras[i].gameObject.GetComponent(typeof(kCameraOrbit));

                            if (cameraOrbit && cameraOrbit.panSpeed > 0 && (cameraOrbit.panAxes.x || cameraOrbit.panAxes.y || cameraOrbit.panAxes.z))
                            {
                                cameras = (kCameraOrbit[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kCameraOrbit), cameras, new kCameraOrbit[1] {cameraOrbit});
                            }
                        }
                    }
                }
            }
        }
    }
}
