using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class FacingAlt : MonoBehaviour
{
    public bool isFacing = true;                                        // Should the camera be facing us?
    public UpdateIn updateIn = UpdateIn.Update;                        // Should this class go in update or lateUpdate?
	
	public bool YAxisOnly = false;
	public Vector3 axisModifier = new Vector3(0,0,0);

    Component[] renderers;                                          // References to the renderers which are to face the camera
    Camera activeCamera;
    TransitionStruct currentTransition;
	public FacingAlt() {
		this.isFacing = true;
		this.updateIn = UpdateIn.Update;
		this.axisModifier = new Vector3(0, 0, 0);
	}

    public new virtual void Awake()
    {
        renderers = GetComponentsInChildren(typeof(Renderer));           // Get the renderers
    }

    //Update the facing of the objects
    public new virtual void Update()
    {
        if (isFacing && updateIn == UpdateIn.Update)
        {
            DoFacing();
        }
    }

    public new virtual void LateUpdate()
    {
        if (isFacing && updateIn == UpdateIn.LateUpdate)
        {
            DoFacing();
        }
    }

    public new virtual void DoFacing()
    {
        // The camera is re-read every frame so that a camera switch takes effect right away
        // without any event.
        activeCamera = k.cameraManager.GetCurrentCamera().GetComponent<Camera>();

        currentTransition = k.cameraManager.GetCurrentTransition();
        // During a transition the first enabled camera whose culling mask includes this object's
        // layer is used, so the object faces the camera that actually draws it.
        if (currentTransition != null)
        {
            kCameraControl active = null;
            for (int i = 0; i < k.cameraManager.cameras.Length; i++)
            {
                if (k.cameraManager.cameras[i].GetComponent<Camera>().enabled && k.cameraManager.IsLayerOnLayerMask(
                    gameObject.layer,
                    k.cameraManager.cameras[i].GetComponent<Camera>().cullingMask
                ))
                {
                    active = k.cameraManager.cameras[i];
                    break;
                }
            }
            if (active)
            {
                activeCamera = active.GetComponent<Camera>();
            }

            kCameraControl tempCamera = null;
            if (currentTransition.fader)
            {
                tempCamera = currentTransition.fader.GetTemporaryCamera();
            }
            // A fader's temporary camera takes priority over the camera found above, but only if
            // it renders this object's layer.
            if (tempCamera && k.cameraManager.IsLayerOnLayerMask(
                    gameObject.layer,
                    tempCamera.GetComponent<Camera>().cullingMask
                ))
            {
                activeCamera = tempCamera.GetComponent<Camera>();
            }
        }
        
        Debug.DrawLine(transform.position, activeCamera.transform.position, Color.white);

        foreach (Renderer r in renderers)
        {
            
            //Ha true akkor csak az Y tengely koruli forgas, ha false akkor minden altengely korul is igazodik.
			if (YAxisOnly == true) {
				
				// Keeping the renderer's own Y makes the target level with it, so the object only
				// turns about the vertical axis.
				r.transform.LookAt(new Vector3(activeCamera.transform.position.x, r.transform.position.y, activeCamera.transform.position.z));
			
			} else{
				
				// LookAt overwrites the rotation every frame, so axisModifier is added again each
				// time rather than building up.
				r.transform.LookAt(new Vector3(activeCamera.transform.position.x, activeCamera.transform.position.y, activeCamera.transform.position.z));

                //This line is very important, It's an extra euler angle axis modifier
                r.transform.localEulerAngles = r.transform.localEulerAngles + axisModifier;
			} 
        }
    }

    public new virtual void Main()
#line hidden
    {
    }
}
