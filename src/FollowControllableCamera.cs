/*
 * Keeps this transform behind target along the viewing direction of followedCamera, at its current
 * distance from target, while that camera is enabled or alwaysFollow is set. The position and
 * rotation captured in Awake are restored once the followed camera is disabled again.
 */
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class FollowControllableCamera : MonoBehaviour
{
    public GameObject target;
    public kCameraControl followedCamera;
    private bool following = false;
    private Vector3 originalPosition;
    private Quaternion originalRotation;
	
	private bool alwaysFollow = false;

    public new virtual void Awake()
    {
        originalPosition = transform.position;
        originalRotation = transform.rotation;
    }
    
    public new virtual void Update()
    {
        if (alwaysFollow)
        {
            // The direction runs from followedCamera to its own target; the object then sits at
            // that direction times minus the current distance from target. Example: 5 units away
            // means it stays 5 units behind target.
            transform.rotation = Quaternion.LookRotation(followedCamera.target.transform.position - followedCamera.transform.position);
            transform.position = target.transform.position + (transform.rotation * -Vector3.forward) * Vector3.Distance(target.transform.position, transform.position);
        }
        else
        {
            if (followedCamera && followedCamera.GetComponent<Camera>().enabled)
            {
                if (!following) following = true;
                transform.rotation = Quaternion.LookRotation(followedCamera.target.transform.position - followedCamera.transform.position);
                transform.position = target.transform.position + (transform.rotation * -Vector3.forward) * Vector3.Distance(target.transform.position, transform.position);
            }
            // following makes the restore happen only once, after a follow period.
            if (followedCamera && !followedCamera.GetComponent<Camera>().enabled && following)
            {
                following = false;
                transform.position = originalPosition;
                transform.rotation = originalRotation;
            }
        }
    }
    
    public new virtual void AlwaysFollow(object[] _params)
    {
        // The first element must be a boxed boolean, which switches the unconditional follow on or
        // off.
        bool tempValue = RuntimeServices.UnboxBoolean(_params[0]);
		alwaysFollow = tempValue;
    }

    public new virtual void Main()
#line hidden
    {
    }
}
