/*
 * Keeps a copy of a distortion plane in front of each camera that can see it, and moves those
 * copies between layers during camera transitions. Start picks the cameras of k.cameraManager
 * whose culling mask includes the template's layer and saves each mask. It then clones the
 * template once per camera, parenting the clone just past the near clip plane and sizing it to the
 * view; four arrays share one index per camera. OnBeforeCameraChange drops transitionLayer from
 * the leaving camera and returns its plane to the template's layer. The arriving camera gets
 * transitionLayer, and its plane is moved onto that layer and activated. OnCameraChanged restores
 * the masks and layers, and Update refits the planes.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public class DistortPlaneManager : MonoBehaviour {

		public int  transitionLayer = 3;
		
		public GameObject distortPlane;
		
		/// <summary>
		/// Masks saved per camera; RestoreCullingMasks writes them back, and the transition masks
		/// are built from them.
		/// </summary>
		protected int [] distortedCameraCullingMasks = new int [0];
		
		protected kCameraControl [] distortedCameras = new kCameraControl[0];
		
		protected kCameraAnimated[] distortedCamerasAnimated = new kCameraAnimated[0];
		
		protected GameObject [] distortPlanes = new GameObject [0];
		
		protected float screenWidth = -1;
		
		protected float screenHeight = -1;
		
		protected float fov = -1;
		
		protected float nearClipPlane = -1;
		
		protected Vector3 [] nearClippingPlane = new Vector3[4];
		
		protected int lastCullingMask = -1;
		
		protected kCameraControl cameraFlyingFrom = null;
		
		protected kCameraControl cameraFlyingTo = null;
		
		protected float nearClippingPlaneHeight;
		
		protected float nearClippingPlaneWidth;
		
		public virtual void  OnBeforeCameraChange ( object [] @params  ){
			
			cameraFlyingFrom = @params[0] as kCameraControl;
			
			cameraFlyingTo = @params[1] as kCameraControl;
			// Restoring first means each transition starts from the saved masks, not from masks
			// altered by the previous one.
			RestoreCullingMasks();
			int indexFrom = GetCameraControlIndex ( cameraFlyingFrom , distortedCameras  );
			
			int indexTo = GetCameraControlIndex ( cameraFlyingTo , distortedCameras  );
			
			if (indexFrom > -1) {
				
				// & 31 keeps the shift in 0 to 31; with transitionLayer 3 the bit is 8, and a
				// saved mask of 15 becomes 7.
				cameraFlyingFrom.GetComponent<Camera>().cullingMask = distortedCameraCullingMasks [indexFrom] & (~ (1 << (transitionLayer & 31)));
				
				distortPlanes[indexFrom].layer = distortPlane.layer;
				
			}
			
			if (indexTo > -1) {
				
				cameraFlyingTo.GetComponent<Camera>().cullingMask = distortedCameraCullingMasks [indexTo] | (1 << (transitionLayer & 31));
				
				distortPlanes[indexTo].layer = transitionLayer;
				// Activated here because a plane cloned for a disabled camera starts inactive.
				distortPlanes[indexTo].SetActive(true);
				
			}
			
		}

		public virtual void  OnCameraChanged ( object [] @params  ){
			
			cameraFlyingFrom = null;
			
			cameraFlyingTo = null;
			
			lastCullingMask = -1;
			
			RestoreCullingMasks();
			
			// Puts every plane back on the template's layer and sets it active only if its camera
			// is enabled.
			SetupDistortPlanes();
			
		}
		
		public virtual int  GetCameraControlIndex ( kCameraControl cameraControl ,  kCameraControl [] array   ){
			
			int i = 0;
			
			for (; i < array.Length; i++ )
				
				if (cameraControl == array [i])
				
				return i;
			
			return -1;
			
		}
		
		public virtual void  RestoreCullingMasks (){
			
			int i = 0;
			
			for (; i < distortedCameras.Length; i ++ )
			
				distortedCameras [i].GetComponent<Camera>().cullingMask = distortedCameraCullingMasks [i];
			
		}
		
		public virtual void  InitializeDistortPlanes (){
			
			GetDistortedCameras();
			
			GetDistortedPlanes();
			
		}

		public virtual void  Start (){
			
			if (distortPlane) {
				
				InitializeDistortPlanes();
				
				if (distortPlane.transform.parent && distortPlane.transform.parent.gameObject.GetComponent< Camera >()) {
			
					MeshFilter mf = (MeshFilter) distortPlane.GetComponent(typeof(MeshFilter));
				
					// A mesh whose name contains Plane is turned -90 degrees on X and flattened to
					// y scale 1; UpdateDistortPlane copies the template's local rotation onto the
					// clones.
					if (mf && mf.mesh.name.IndexOf("Plane") > -1) {
				
						distortPlane.transform.localRotation = Quaternion.Euler (-90 , 0 , 0);
				
						Vector3 planeScale = distortPlane.transform.localScale;
						
						planeScale.y = 1;
						
						distortPlane.transform.localScale = planeScale;
				
					}
					else if(mf && mf.mesh)
						print(mf.mesh.name);
				}
			}
			
		}

		public virtual void  GetDistortedCameras (){
			
			int i;
			
			distortedCameras = new kCameraControl [0];
			
			distortedCamerasAnimated = new kCameraAnimated[0];
			
			distortedCameraCullingMasks = new int [0];
			
			if (k.cameraManager && distortPlane) {
				
				for (i = 0; i < k.cameraManager.cameras.Length; i++) {
				
					if (IsLayerSeenByCamera(distortPlane.layer , k.cameraManager.cameras [i].GetComponent<Camera>())) {
						
						distortedCameras = distortedCameras.Concat(new kCameraControl[]{k.cameraManager.cameras [i]}).ToArray();
						
						distortedCamerasAnimated = distortedCamerasAnimated.Concat(new kCameraAnimated[]{ (kCameraAnimated) k.cameraManager.cameras [i].GetComponent(typeof(kCameraAnimated))}).ToArray();
						
						distortedCameraCullingMasks = distortedCameraCullingMasks.Concat(new int[]{ k.cameraManager.cameras [i].GetComponent<Camera>().cullingMask }).ToArray();
						
					}
					
				}
				
			}
			
		}
		
		public virtual void  GetDistortedPlanes (){
			
			int i = 0;
			
			distortPlanes = new GameObject[0];
			
			if (distortPlane) {
				
				for (; i < distortedCameras.Length;	i++) {
					
					GameObject plane = (GameObject) Instantiate (distortPlane);
					
					SetupDistortPlane (distortedCameras [i].GetComponent<Camera>(), plane);
					
					if( ! distortedCameras [i].GetComponent<Camera>().enabled) plane.SetActive(false);
					
					distortPlanes = distortPlanes.Concat(new GameObject[]{plane}).ToArray();
					
				}
				
			}
			
			distortPlane.SetActive(false);
			
		}
		
		public virtual void  UpdateDistortPlane ( Camera cam , GameObject plane  ){
			
			screenWidth = Screen.width;
			
			screenHeight = Screen.height;
			
			Quaternion camHorzRotation = cam.transform.rotation;
			
			// Placed at 1.1 times the near clip distance, so the plane sits just inside the
			// rendered range.
			float distance = cam.nearClipPlane * 1.1f ;
			
			Vector3 nearClipPlanePoint = cam.transform.position + (camHorzRotation  * Vector3.forward * distance) ;
			
			// Frustum height at that distance: near 0.3 and fov 60 give distance 0.33 and height 2
			// * tan(30°) * 0.33 ≈ 0.381; at 1920x1080 the width is ≈ 0.677.
			nearClippingPlaneHeight = 2 * Mathf.Tan (cam.fieldOfView * 0.5f * Mathf.PI / 180) * distance;
			
			nearClippingPlaneWidth = nearClippingPlaneHeight * screenWidth / screenHeight;

			Quaternion planeRotation = distortPlane.transform.localRotation;
			
			    plane.transform.parent = cam.transform;

				plane.transform.localRotation =	planeRotation;			

			Vector3 planePosition = plane.transform.localPosition;
			
			planePosition.x = 0f;
			
			planePosition.y = 0f; 
			
			planePosition.z = distance;
			
			plane.transform.localPosition = planePosition;
					
			Vector3 planeScale = plane.transform.localScale;
			
			// Plane scale x and z follow the width and height times 0.11; y keeps its value.
			planeScale.x = nearClippingPlaneWidth * 0.11f;

				planeScale.z = nearClippingPlaneHeight * 0.11f;
			
			plane.transform.localScale = planeScale;
 			
		}
		
		public virtual void  SetupDistortPlane ( Camera cam , GameObject plane  ){
			
			UpdateDistortPlane(cam, plane);
			
			plane.layer = distortPlane.layer;
			
			plane.SetActive(cam.enabled);
			
		}
		
		public virtual void  UpdateDistortPlanes (){
			
			int i = 0;
			
			for (; i < distortedCameras.Length; i++) UpdateDistortPlane(distortedCameras[i].GetComponent<Camera>(), distortPlanes[i]);
				
		}
		
		public virtual void  SetupDistortPlanes (){
			
			int i = 0;
			
			for (; i < distortedCameras.Length; i++) SetupDistortPlane(distortedCameras[i].GetComponent<Camera>(), distortPlanes[i]);
				
		}

		public virtual void  Update (){
			
			int i;
			
			Camera cam = k.cameraManager.GetCurrentCamera().GetComponent< Camera >();
			
			// Refits every plane when the screen size, or the current camera's mask, field of view
			// or near plane, differs from the stored fields.
			if (Screen.width != screenWidth || Screen.height != screenHeight || cam.cullingMask != lastCullingMask || fov != cam.fieldOfView || nearClipPlane != cam.nearClipPlane) UpdateDistortPlanes();
			
			// Keeps the saved mask of each animated camera in step with its current mask every
			// frame.
			for (i = 0; i < distortedCamerasAnimated.Length; i ++ )
			
				if (distortedCamerasAnimated [i]) distortedCameraCullingMasks [i] = distortedCamerasAnimated [i].GetComponent< Camera >().cullingMask;
			
		}
		
		public virtual bool  IsLayerSeenByCamera ( int layer , Camera camera  ){
			
			// Tests one bit: layer 4 with a mask of 16 gives true, and with a mask of 15 gives
			// false.
			return (((camera.cullingMask & (1 << layer)) == 0) ? false : true);
			
		}
	}
