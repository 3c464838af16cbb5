/*
 * Turns this object smoothly toward targetCam each LateUpdate. It follows the live position when
 * targetCam has an enabled Camera or lookAtObject is set, and otherwise aims at where targetCam
 * stood in Awake.
 */
using System;
using RenderSharp;
using UnityEngine;

[Serializable]
[AddComponentMenu("Accessories/Misc/LookAtTheCamera")]
public class LookAtTheCamera : MonoBehaviour
{
    public GameObject targetCam;

    public float damping;

    public bool lookAtObject;

    private Vector3 reset;

    public LookAtTheCamera()
    {
        this.damping = 6f;
        this.reset = Vector3.zero;
    }

    public virtual void Awake()
    {
        if (this.targetCam)
        {
            this.reset = this.targetCam.transform.position;
        }
    }

    public virtual void Start()
    {
        if (GetComponent<Rigidbody>())
        {
            // Stops physics from rotating the body, so only the slerp below changes its rotation.
            GetComponent<Rigidbody>().freezeRotation = true;
        }
    }

    public virtual void LateUpdate()
    {
        if (this.targetCam)
        {
            var position = Vector3.zero;
            if ((this.targetCam.GetComponent<Camera>() && this.targetCam.GetComponent<Camera>().enabled) ||
                this.lookAtObject)
            {
                position = this.targetCam.transform.position;
            }
            else
            {
                position = this.reset;
            }
            var quaternion = Quaternion.LookRotation(position - transform.position);
            // Closes a fraction deltaTime*damping of the remaining angle each frame. At 60 fps
            // with damping 6, that is about 10% per frame.
            transform.rotation = Quaternion.Slerp(transform.rotation, quaternion, Time.deltaTime*this.damping);
        }
    }

    public virtual void Main()
    {
    }
}
