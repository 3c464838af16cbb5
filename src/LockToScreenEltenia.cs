/*
 * Each frame, places this object at the world point under a fixed screen position, offset by the
 * left and top of the kScreen rect.
 */
using UnityEngine;
using System;


/// <summary>
/// This class is used to lock transform position to screen position
/// </summary>
[Serializable]
public class LockToScreenEltenia : MonoBehaviour
{
	public Vector3 screenPosition;
    public Camera cameraToLock;
	
	public virtual void Update () 
	{
		VirtualScreenRect rect = kScreen.rect;
		Vector3 currentScreenPosition = new Vector3(
			screenPosition.x + kScreen.rect.left, 
			screenPosition.y + kScreen.rect.top, 
			screenPosition.z);
        // Screen y is flipped against pixelHeight, so screenPosition.y counts down from the top,
        // and z adds nearClipPlane so depth is measured from the near plane.
        Vector3 position = cameraToLock.ScreenToWorldPoint(new Vector3(
            currentScreenPosition.x,
            cameraToLock.pixelHeight - currentScreenPosition.y,
            currentScreenPosition.z + cameraToLock.nearClipPlane));
		transform.position = position;
	}


}
