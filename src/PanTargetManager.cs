/*
 * Scales the transform that a kCameraOrbit uses as its pan target so that its size follows the
 * camera's zoom. Awake finds the orbit whose panTarget is this transform. In play mode it also
 * builds a hidden cube, as wide as the orbit's pan diameter, to measure a reference height. Each
 * Update turns the zoom limits into view heights, takes those from maximumPanReach to get a pan
 * height range, and rescales the transform by the needed height over the reference height. The pan
 * height range is only computed at the end of Update, so the scaling step uses the previous
 * frame's values, which are still 0 on the first frame.
 */
using UnityEngine;



[System.Serializable]
[ExecuteInEditMode()]
public class PanTargetManager:MonoBehaviour{
	/// <summary>
	/// Total world height shared by the view and the pan target; each pan height is what is left
	/// after a view height is taken from it.
	/// </summary>
	public float maximumPanReach;
	private float panTargetheight;
	private float minimumPanHeight;
	private float maximumPanHeight;
	private float currentPanHeight;
	private float minimumViewHeight;
	private float maximumViewHeight;
	private float viewHeight;
	private kCameraOrbit cameraOrbit;
	private float zoom;
	private float targetDistance;
	private Renderer tempCube;
	private Transform tempCameraTransform;
	private float tempCubeHeight;
	private float reachDistance;
	private Transform tempTarget;
	private float neededPanHeight;
	private float neededTargetScale;
	private Vector3 originalScale;
	/// <summary>
	/// -1 marks a value not captured yet; Update stores the first zoom and view height it sees.
	/// </summary>
	private float originalZoom=-1;
	private float originalViewHeight=-1;
	public virtual void Awake(){
		int f;
		if(k.cameraManager==null)k.cameraManager=(kCameraManager)FindObjectOfType(typeof(kCameraManager));
		// After the loop, cameraOrbit holds the orbit whose panTarget is this transform, or null
		// when no orbit matches.
		for(f=0;f<k.cameraManager.cameras.Length;f++){
			cameraOrbit=k.cameraManager.cameras[f].gameObject.GetComponent<kCameraOrbit>();
			if(cameraOrbit!=null){
				if(transform==cameraOrbit.panTarget){
					break;
				}else{
					cameraOrbit=null;
				}
			}
		}
		if(Application.isPlaying){
			originalScale=transform.localScale;
			if(cameraOrbit==null)return;
			if(tempCube==null){
				// The cube is created only once; a later Awake reuses it and just resets its pose.
				tempCube=GameObject.CreatePrimitive(PrimitiveType.Cube).GetComponent<Renderer>();
				tempCube.name="tempCube";
			}
			// The cube starts at this transform's pose with edge panRadius*2. It is then carried
			// by a helper that takes the camera's world pose and is reset to zero local rotation
			// under this transform's parent, so the cube's world-axis bounds height becomes the
			// reference height.
			tempCube.transform.SetParent(transform);
			tempCube.transform.localPosition=Vector3.zero;
			tempCube.transform.localEulerAngles=Vector3.zero;
			tempCube.transform.localScale=Vector3.one*cameraOrbit.panRadius*2;
			if(tempCameraTransform==null)tempCameraTransform=new GameObject("tempCameraTransform").transform;
			tempCameraTransform.SetParent(cameraOrbit.transform);
			tempCameraTransform.localPosition=Vector3.zero;
			tempCameraTransform.localEulerAngles=Vector3.zero;
			tempCameraTransform.SetParent(transform.parent);
			tempCameraTransform.position=tempCube.transform.position;
			tempCube.transform.SetParent(tempCameraTransform);
			tempCameraTransform.localEulerAngles=Vector3.zero;
			tempCube.transform.SetParent(transform.parent);
			tempCubeHeight=tempCube.bounds.size.y;
			if(tempTarget==null){
				tempTarget=new GameObject("tempTarget").transform;
				tempTarget.transform.position=cameraOrbit.target.position;
				kService.temporary.Attach(tempTarget,gameObject.name+"_tempTarget");
			}
			// The cube is hidden and does not collide; only its bounds are read.
			tempCube.enabled=false;
			if(tempCube.gameObject.GetComponent<Collider>()!=null)tempCube.gameObject.GetComponent<Collider>().enabled=false;
		}
	}
	/// <summary>
	/// With position zoom the FoV does not change, so the current FoV serves as both FoV limits.
	/// The distance getters do the reverse and use the current camera-to-target distance when zoom
	/// is not by position.
	/// </summary>
	public virtual float GetMaxFoV(kCameraOrbit _cameraOrbit){
		return _cameraOrbit.zoomMethod!=ZoomMethod.Position?_cameraOrbit.zoomFieldOfViewMaximum:_cameraOrbit.GetComponent<Camera>().fieldOfView;
	}
	public virtual float GetMinFoV(kCameraOrbit _cameraOrbit){
		return _cameraOrbit.zoomMethod!=ZoomMethod.Position?_cameraOrbit.zoomFieldOfViewMinimum:_cameraOrbit.GetComponent<Camera>().fieldOfView;
	}
	public virtual float GetMaxDistance(kCameraOrbit _cameraOrbit){
		return _cameraOrbit.zoomMethod==ZoomMethod.Position?_cameraOrbit.zoomPositionMaximum:Vector3.Distance(_cameraOrbit.transform.position,_cameraOrbit.target.position);
	}
	public virtual float GetMinDistance(kCameraOrbit _cameraOrbit){
		return _cameraOrbit.zoomMethod==ZoomMethod.Position?_cameraOrbit.zoomPositionMinimum:Vector3.Distance(_cameraOrbit.transform.position,_cameraOrbit.target.position);
	}
	public virtual void Update(){
		if(Application.isPlaying){
			if(cameraOrbit!=null){
				zoom=cameraOrbit.GetZoom();
				if(originalZoom==-1)originalZoom=zoom;
				if(tempCube!=null)tempCubeHeight=tempCube.bounds.size.y;
				panTargetheight=tempCubeHeight;
				if(originalViewHeight==-1)originalViewHeight=viewHeight;
				// Zoom 0 gives maximumPanHeight and zoom 1 gives minimumPanHeight; pan heights
				// 5..15 at zoom 0.25 give Lerp(5,15,0.75)=12.5.
				neededPanHeight=Mathf.Lerp(minimumPanHeight,maximumPanHeight,1f-zoom);
				neededTargetScale=neededPanHeight/panTargetheight;
				// A reference height of 0 makes the division infinite, and then the scale is left
				// as it was. A needed height of 12.5 over a reference of 2 multiplies the original
				// scale by 6.25.
				if(neededTargetScale!=Mathf.Infinity)transform.localScale=originalScale*neededTargetScale;
			}
		}else{
			// In the editor, the reference height comes from the pan target's world scale times
			// the pan diameter.
			panTargetheight=cameraOrbit.panTarget.lossyScale.y*cameraOrbit.panRadius*2;
		}
		if(cameraOrbit!=null){
			if(cameraOrbit.target!=null)if(cameraOrbit.zoomMethod!=ZoomMethod.Orthographic){
				targetDistance=Vector3.Distance(cameraOrbit.transform.position,cameraOrbit.target.position);
				// Frustum height at distance d is 2·tan(fov/2)·d, so 60° at distance 10 gives
				// about 11.55. The minimum pairs the smallest FoV with the nearest distance, and
				// the maximum pairs the largest with the farthest.
				minimumViewHeight=2*Mathf.Tan(GetMinFoV(cameraOrbit)*.5f*Mathf.PI/180)*GetMinDistance(cameraOrbit);
				maximumViewHeight=2*Mathf.Tan(GetMaxFoV(cameraOrbit)*.5f*Mathf.PI/180)*GetMaxDistance(cameraOrbit);
				viewHeight=2*Mathf.Tan(cameraOrbit.GetComponent<Camera>().fieldOfView*.5f*Mathf.PI/180)*targetDistance;
			}else{
				// orthographicSize is half the view height, hence the doubling.
				minimumViewHeight=cameraOrbit.zoomOrthographicMinimum*2;
				maximumViewHeight=cameraOrbit.zoomOrthographicMaximum*2;
				viewHeight=cameraOrbit.GetComponent<Camera>().orthographicSize*2;
			}
			// With a reach of 20 and view heights 5..15, pan heights run from 5 to 15; only the
			// minimum is clamped at 0.
			minimumPanHeight=Mathf.Max(0,maximumPanReach-maximumViewHeight);
			maximumPanHeight=maximumPanReach-minimumViewHeight;
		}
	}
	public virtual void Main(){
	}
}
