/*
 * Holds one camera's perspective and orthographic settings and converts between them, so a switch
 * between the two modes keeps the same framed size. The orbit component's distance to its target
 * links the field of view to the orthographic half-height. CreateProjectionMatrix refreshes those
 * values and rebuilds both projection matrices from them. SetOrthographic records the direction of
 * a mode change and its start time in state and switchStartTime.
 */
using System;
using UnityEngine;

[System.Serializable]
public class OrthoSwitchData {
	public string name;
	public Camera camera;
	public float fieldOfView;
	public float nearClipPlane;
	public float farClipPlane;
	public Matrix4x4 projectionMatrixPerspective;
	public Matrix4x4 projectionMatrixOrtho;
	public float orthographicSize;
	public ZoomMethod zoomMethod;
	public Vector3 cameraPosition;
	public OrthoSwitchState state;
	public float switchStartTime;
	
	public OrthoSwitchData (Camera _camera) {
		name = _camera.name;
		camera = _camera;
		fieldOfView = _camera.fieldOfView;
		nearClipPlane = _camera.nearClipPlane;
		farClipPlane = _camera.farClipPlane;
		orthographicSize = _camera.orthographicSize;
		var cameraOrbit = (kCameraOrbit)camera.GetComponent(typeof(kCameraOrbit));
		if (cameraOrbit)
			zoomMethod = cameraOrbit.zoomMethod;
		// This runs with setCamera true, so building the data may already move the orbit camera or
		// change its field of view.
		CreateProjectionMatrix();
	}

	public virtual void  UpdateCameraData (bool setCamera){
		nearClipPlane = camera.nearClipPlane;
		farClipPlane = camera.farClipPlane;
		if (camera.orthographic) {
			orthographicSize = camera.orthographicSize;
			state = OrthoSwitchState.Ortho;
			CalculateCameraZoom(setCamera);
		} else {
			fieldOfView = camera.fieldOfView;
			state = OrthoSwitchState.Perspective;
			CalculateOrthographicSize(setCamera);
		}
	}
	public virtual void  CalculateCameraZoom (bool setCamera){
		var cameraOrbit = (kCameraOrbit)camera.GetComponent(typeof(kCameraOrbit));
		if (cameraOrbit) {
			if (zoomMethod == ZoomMethod.Position) {
				// This is the distance at which the perspective view frames the same half-height:
				// the size divided by the tangent of half the field of view. Example: size 5.77 at
				// 60 degrees gives about 10.
				var position = camera.orthographicSize / Mathf.Tan(fieldOfView * 0.5f * Mathf.PI / 180.0f);
				cameraPosition = cameraOrbit.target.position - cameraOrbit.transform.rotation * Vector3.forward * position;
				if (setCamera)
					cameraOrbit.transform.position = cameraPosition;
			}
			else if (zoomMethod == ZoomMethod.FieldOfView) {
				// The inverse of the same relation, converted from half-angle to full angle in
				// degrees. Example: size 5.77 at distance 10 gives about 60.
				fieldOfView = Mathf.Atan(camera.orthographicSize / Vector3.Distance(cameraOrbit.transform.position, cameraOrbit.target.transform.position)) * 180f / Mathf.PI / 0.5f;
				if (setCamera)
					camera.fieldOfView = fieldOfView;
			}
			if (setCamera)
				cameraOrbit.UpdateDesiredVariables();
		}
	}
	public virtual void  CalculateOrthographicSize (bool setCamera){
		var cameraOrbit = (kCameraOrbit)camera.GetComponent(typeof(kCameraOrbit));
		if (cameraOrbit) {
			orthographicSize = CalculateOrthographicSize(fieldOfView, Vector3.Distance(cameraOrbit.transform.position, cameraOrbit.target.transform.position));
			if (setCamera) {
				camera.orthographicSize = orthographicSize;
				if (!Application.isPlaying) {
					// Outside play mode, the orbit's distance limits are also converted into
					// orthographic zoom limits.
					cameraOrbit.zoomOrthographicMinimum = CalculateOrthographicSize(fieldOfView, cameraOrbit.zoomPositionMinimum);
					cameraOrbit.zoomOrthographicMaximum = CalculateOrthographicSize(fieldOfView, cameraOrbit.zoomPositionMaximum);
				}
			}
			if (setCamera && Application.isPlaying)
				cameraOrbit.UpdateDesiredVariables();
		}
	}
	public virtual float CalculateOrthographicSize (float fieldOfView, float distance){
		// Example: 60 degrees at distance 10 gives a height of about 11.55, returned as the
		// half-height 5.77 that orthographicSize expects.
		var height = 2.0f * Mathf.Tan(fieldOfView * 0.5f * Mathf.PI / 180.0f) * distance;		
		return height * 0.5f;
	}
	
	public virtual void  CreateProjectionMatrix (){
		CreateProjectionMatrix(true);
	}
	public virtual void  CreateProjectionMatrix (bool setCamera){
		UpdateCameraData(setCamera);
		// Adding 0f forces floating-point division of the integer screen size.
		var aspect = (Screen.width + 0f) / (Screen.height + 0f);
		// The near and far planes sit symmetrically at half the far distance in front of and
		// behind the camera.
		projectionMatrixOrtho = Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, farClipPlane * -0.5f, farClipPlane * 0.5f);
		projectionMatrixPerspective = Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
	}
	
	public virtual void  SetCameraMatrix (Matrix4x4 _projectionMatrix){
		camera.projectionMatrix = _projectionMatrix;
	}
	
	public virtual void  ResetCamera (){
		camera.ResetProjectionMatrix();
	}
	
	public virtual void  SetOrthographic (){
		CreateProjectionMatrix(false);
		// The transition direction comes from the camera's current mode.
		if (camera.orthographic)
			state = OrthoSwitchState.OrthoToPerspective;
		else
			state = OrthoSwitchState.PerspectiveToOrtho;
		switchStartTime = Time.time;
		var cameraOrbit = (kCameraOrbit)camera.GetComponent(typeof(kCameraOrbit));
		if (cameraOrbit)
			cameraOrbit.zoom = false;
	}
}
