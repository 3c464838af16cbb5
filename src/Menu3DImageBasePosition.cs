/*
 * Places an image along its row's curve and pulls it toward a camera point computed from the
 * camera's rail, which gives a sense of depth. A change of segment index either snaps at once or,
 * with a transition time in play mode, is eased each Update using smoothstep. Every placement goes
 * through the row's position and rotation for that index, then recomputes the view depth. View
 * depth moves the object from `basePosition` toward the camera point and scales it by how its
 * distance to the camera changed. A change in hidden state also slides the image along its forward
 * axis between zero and the row's hidden offset.
 */
using System;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class Menu3DImageBasePosition : MonoBehaviour {
		public Menu3DRow row;
		public Menu3DManager manager;
		
		/// <summary>
		/// -1 means not yet known.
		/// </summary>
		public float curveSegmentIndex = -1;
		public float railSegmentIndex = -1;
		
		protected Transform baseTransform;
		
		protected float viewDepth;
		protected float viewDepthStrength = 1;
		protected float viewSize;
		protected bool hidden;
		
		/// <summary>
		/// Compared with `hidden` in SetCurveSegmentIndex to tell a hide or show change from a
		/// steady state, then updated at the end of that call.
		/// </summary>
		private bool lastHidden=false;
		
		protected Vector3 basePosition;
		protected Vector3 baseScale;
		protected Vector3 currentCameraPosition;
		
		protected Menu3DCamera menu3DCamera;
		
		/// <summary>
		/// Forward offset range, interpolated with the transition progress in
		/// SetTransformBySegmentIndex.
		/// </summary>
		protected float segmentIndexTransitionZOffsetFrom = 0;
		protected float segmentIndexTransitionZOffsetTo = 0;
		
		protected bool segmentIndexTransition = false;
		protected float segmentIndexTransitionTime;
		protected float segmentIndexTransitionStartTime;
		protected float segmentIndexTransitionEndTime;
		protected float segmentIndexTransitionFrom;
		protected float segmentIndexTransitionTo;
		
		public virtual void SetManager (Menu3DManager _manager){
			manager = _manager;
		}
		
		public virtual void SetRow (Menu3DRow _row){
			row = _row;
			if(row && row.wall){
				menu3DCamera = row.wall.menu3DCamera;
			}
		}
		
		public virtual void SetViewDepth (float _viewDepth){
			viewDepth = _viewDepth;
		}
		
		public virtual float GetViewDepth (){
			return viewDepth;
		}
		
		public virtual void SetViewDepthStrength (float _viewDepthStrength){
			viewDepthStrength = _viewDepthStrength;
		}
		
		public virtual float GetViewDepthStrength (){
			return viewDepthStrength;
		}
		
		public virtual void SetViewSize (float _viewSize){
			viewSize = _viewSize;
		}
		
		public virtual float GetViewSize (){
			return viewSize;
		}
		
		public virtual void Awake (){
			// The transform is cached in both modes; only in edit mode is the rail index
			// recomputed from the current position.
			baseTransform = transform;
			
			if(Application.isPlaying) return;
			
			railSegmentIndex = GetRailSegmentIndex(true);
		}
		
		public virtual void Start (){
			if(row && row.wall){
				menu3DCamera = row.wall.menu3DCamera;
			}
		}
		
		public virtual void Update (){
			if(Application.isPlaying){
				UpdateSegmentIndexTransition();
			}
		}
		
		public virtual void UpdateViewDepth (){
			UpdateViewDepth(false);
		}
		
	    public virtual void UpdateViewDepth (bool forceCalculation){
	    	if(baseTransform){
	    		
	    		// `basePosition` and `baseScale` both being zero marks the first run, so the scale
	    		// is captured and the camera point is computed.
	    		if(basePosition == Vector3.zero && baseScale == Vector3.zero){
	    			baseScale = baseTransform.localScale;
	    			forceCalculation = true;
	    		}
	    		    			
				if((forceCalculation || currentCameraPosition == Vector3.zero) && menu3DCamera && manager){
	    			CalculateCameraPosition();
	    		}
				
				// A zero camera position is read as "not computed yet".
				if(currentCameraPosition != Vector3.zero){
	    			Vector3 direction = currentCameraPosition - baseTransform.position;
	    			Debug.DrawLine(baseTransform.position,baseTransform.position + direction, new Color(1,1,1,0.4f));
					
					
					if(basePosition != Vector3.zero){
	    				if(float.IsNaN(viewDepthStrength)){
	    					viewDepthStrength = 1;
	    				}
	    				
	    				// A NaN strength is reset to 1. Example: viewDepth 0.5, baseScale.y 2 and
	    				// strength 1 move the object 1 unit toward the camera point.
	    				baseTransform.position = basePosition + direction.normalized * viewDepth * baseScale.y * viewDepthStrength;
						
						float cameraPlaneDistance = Vector3.Distance(menu3DCamera.transform.position, basePosition);
						float cameraDistance = Vector3.Distance(menu3DCamera.transform.position, baseTransform.position);
						// Distances are measured to the real camera transform, not to the computed
						// point. Example: base 10 units away and moved to 9 gives viewSize -0.1,
						// so each axis becomes baseScale - 0.1 × baseScale.y.
						viewSize = (cameraDistance / cameraPlaneDistance) - 1;
						baseTransform.localScale = baseScale + Vector3.one * viewSize * baseScale.y;
	    			}
				}
	    	}
	    }
	    
	    public virtual void CalculateCameraPosition (){
	    	if(baseTransform){
	    		
	    		// The current position becomes the base from which view depth offsets are
	    		// measured.
	    		basePosition = baseTransform.position;
	    		
	    		railSegmentIndex = manager.GetRailSegmentIndex(baseTransform.position, row.wall.curve);
	    		
	    		// The next index wraps past the end. Example: with 12 points, index 11.3 gives
	    		// 12.3, which wraps to 0.3.
	    		float camIndex = railSegmentIndex + 1;
	    		while(camIndex >= menu3DCamera.railCurve.data.curveSegmentPoints.Length){
	    			camIndex -= menu3DCamera.railCurve.data.curveSegmentPoints.Length;
	    		}
				
				Vector3 direction = menu3DCamera.GetVectorByFloatIndex(menu3DCamera.railCurve.data.curveSegmentPoints, railSegmentIndex) - menu3DCamera.GetVectorByFloatIndex(menu3DCamera.railCurve.data.curveSegmentPoints, camIndex);
				Vector3 normal = menu3DCamera.GetVectorByFloatIndex(menu3DCamera.railCurve.data.curveSegmentNormals, railSegmentIndex);
				
				Vector3 c = Vector3.Cross(direction, normal);
				Quaternion rotation = Quaternion.LookRotation(menu3DCamera.GetVectorByFloatIndex(menu3DCamera.railCurve.data.curveSegmentNormals, railSegmentIndex), c);
				
				Vector3 newPosition = menu3DCamera.GetVectorByFloatIndex(menu3DCamera.railCurve.data.curveSegmentPoints, railSegmentIndex);
				// Since `rotation` looks along the curve normal, this places the camera point
				// `targetDistance` units back along the normalized normal from the rail point.
				currentCameraPosition = newPosition - (rotation * Vector3.forward * menu3DCamera.targetDistance);
	    	}
	    }
	    
	    public virtual float GetRailSegmentIndex (){
			return GetRailSegmentIndex(false);
		}
		
		public virtual float GetRailSegmentIndex (bool update){
			// The index is recomputed only when `update` is true and row, wall, curve, transform
			// and manager all exist; otherwise the stored value is returned.
			if(row && row.wall && row.wall.curve && baseTransform){
				if(update && manager){
					railSegmentIndex = manager.GetRailSegmentIndex(baseTransform.position, row.wall.curve);
				}
			}
			
			return railSegmentIndex;
		}
		
		public virtual void UpdateSegmentIndexTransition (){
			if(
				segmentIndexTransition &&
				menu3DCamera
			){
				if(segmentIndexTransitionStartTime >= 0 && segmentIndexTransitionEndTime >= 0){
					// Progress is elapsed time over duration, eased by smoothstep. Example: a 2 s
					// transition 0.5 s in gives 0.25, which eases to 0.15625.
					segmentIndexTransitionTime = (Time.time - segmentIndexTransitionStartTime) / (segmentIndexTransitionEndTime - segmentIndexTransitionStartTime);
					segmentIndexTransitionTime = Mathf.SmoothStep(0,1,segmentIndexTransitionTime);
				}
				
				if(segmentIndexTransitionTime >= 0 && segmentIndexTransitionTime < 1){
					curveSegmentIndex = Mathf.Lerp(segmentIndexTransitionFrom,segmentIndexTransitionTo,segmentIndexTransitionTime);
					// The target may lie outside 0..length because it is From plus a distance, so
					// the interpolated index is wrapped back onto the curve.
					curveSegmentIndex = manager.GetModuloIndex(curveSegmentIndex, menu3DCamera.railCurve.data.curveSegmentPoints.Length);
				}else{
					curveSegmentIndex = segmentIndexTransitionTo;
					segmentIndexTransition = false;
				}
				
				SetTransformBySegmentIndex(curveSegmentIndex);
			}
		}
		
		public virtual void SetTransformBySegmentIndex (float curveSegmentIndex){
			if(row && baseTransform){
				baseTransform.position = row.GetImageObjectPosition(this, curveSegmentIndex);
				// On an immediate placement, the offset uses whatever progress value the last
				// transition left.
				baseTransform.position = baseTransform.position + baseTransform.forward * Mathf.Lerp(segmentIndexTransitionZOffsetFrom, segmentIndexTransitionZOffsetTo, segmentIndexTransitionTime);
				baseTransform.rotation = row.GetImageObjectRotation(this, curveSegmentIndex);
			}
			// Forces the camera point to be recomputed, because the image has moved along the
			// curve.
			UpdateViewDepth(true);
		}
		
		public virtual float GetCurveSegmentIndex (){
			return curveSegmentIndex;
		}
		
		public virtual void SetCurveSegmentIndex (float _curveSegmentIndex){
			curveSegmentIndex = _curveSegmentIndex;
			SetTransformBySegmentIndex(curveSegmentIndex);
		}
		
		public virtual void SetCurveSegmentIndex (float _curveSegmentIndex, float transitionTime){
			// Needs `row` and `row.wall` to be set.
			menu3DCamera = row.wall.menu3DCamera;
			
			segmentIndexTransitionZOffsetFrom = 0;
			segmentIndexTransitionZOffsetTo = 0;
			
			// Hiding slides from 0 to the hidden offset and showing slides back; an unchanged
			// state holds the offset constant.
			if(lastHidden != hidden){
				if(hidden){
					segmentIndexTransitionZOffsetFrom = 0;
					segmentIndexTransitionZOffsetTo = row.hiddenImageZOffset;
				}else{
					segmentIndexTransitionZOffsetFrom = row.hiddenImageZOffset;
					segmentIndexTransitionZOffsetTo = 0;
				}
			}else{
				if(hidden){
					segmentIndexTransitionZOffsetFrom = row.hiddenImageZOffset;
					segmentIndexTransitionZOffsetTo = row.hiddenImageZOffset;
				}else{
					segmentIndexTransitionZOffsetFrom = 0;
					segmentIndexTransitionZOffsetTo = 0;
				}
			}
			
			// In edit mode the placement is always applied again, even when nothing changed.
			if(curveSegmentIndex != _curveSegmentIndex || lastHidden != hidden || !Application.isPlaying){
				if(transitionTime <= 0 || !Application.isPlaying){
					segmentIndexTransition = false;
					curveSegmentIndex = _curveSegmentIndex;
					SetTransformBySegmentIndex(curveSegmentIndex);
				}else{
					segmentIndexTransition = true;
					segmentIndexTransitionTime = 0;
					segmentIndexTransitionStartTime = Time.time;
					segmentIndexTransitionEndTime = Time.time + transitionTime;
					// A current index of 0 is treated as unset and replaced with the rail index
					// from the transform.
					if(curveSegmentIndex == 0){
						curveSegmentIndex = GetRailSegmentIndex();
					}
					segmentIndexTransitionFrom = curveSegmentIndex;
					segmentIndexTransitionTo = _curveSegmentIndex;
					
					// since for the synthetic menu all rows are moving around we need to calculate the position where the index has to go to 
					// as if the segments changes when it didn't (ex. when items are marked as hidden)
					if(menu3DCamera){
						// The target becomes From plus the manager's index distance, so it may
						// fall outside the curve's range; it is wrapped while the transition runs.
						segmentIndexTransitionTo = segmentIndexTransitionFrom + manager.GetIndexDistance(segmentIndexTransitionFrom, segmentIndexTransitionTo, menu3DCamera.railCurve.data.curveSegmentPoints.Length);
					}
				}
			}
			
			lastHidden = hidden;
		}
}
