/*
 * Extends the camera-control snapshot with a kCameraOrbit component's orbit, pan, rotation and
 * zoom settings. Setup reads a kCameraOrbit together with the kCameraControl found on the same
 * object, and Apply writes both back. The GameObject overloads take the orbit path only when
 * kCameraOrbit is present. Otherwise they defer to the camera-control layer, which in turn falls
 * back to the camera layer. Each component overload processes the inherited layers before its own
 * fields.
 */
using UnityEngine;





[System.Serializable]

public class SerializableCameraOrbitData : SerializableCameraControlData{

	public bool animatedTarget;

	public AnimatedAxesStruct animatedAxes;

	public float orbitDamping;

	public float orbitMinimumX;

	public float orbitMaximumX;

	public float orbitMinimumY;

	public float orbitMaximumY;

	public float orbitSpeedX;

	public float orbitSpeedY;

	public OrbitZoomStruct orbitZoom;

	public bool panning;

	public Transform panTarget;

	public PanAxesStruct panAxes;

	public float panDamping;

	public float panRadius;

	public float panSpeed;

	public bool rotating;

	public float rotationSpeed;

	public RotationDirection rotationDirection;

	public bool rotationGesture;

	public float rotationGestureStartSpeed;

	public float rotationGestureStopSpeed;

	public bool zoom;

	public Transform zoomTarget;

	public ZoomMethod zoomMethod;

	public float zoomDistance;

	public float zoomDamping;

	public float zoomPositionMinimum;

	public float zoomPositionMaximum;

	public float zoomFieldOfViewMinimum;

	public float zoomFieldOfViewMaximum;

	public float zoomOrthographicMinimum;

	public float zoomOrthographicMaximum;

	public float zoomSpeed;



	//New

	public SerializableCameraOrbitData(){

		// These defaults cover only a new snapshot. Unlisted fields start at zero, false or null:
		// all four orbit limits are 0, panSpeed and zoomDistance are 0, and both targets are null.
		// zoomOrthographicMinimum stays 0 beside a maximum of 100, while the field-of-view zoom
		// range runs from 1 to 179.
		animatedAxes = new AnimatedAxesStruct();

		orbitDamping = 5;

		orbitSpeedX = 250;

		orbitSpeedY = 200;

		orbitZoom = new OrbitZoomStruct();

		panAxes = new PanAxesStruct();

		panDamping = 5;

		panRadius = 25;

		rotationSpeed = 5;

		rotationDirection = RotationDirection.AntiClockwise;

		rotationGesture = true;

		rotationGestureStartSpeed = 65;

		rotationGestureStopSpeed = 30;

		zoom = true;

		zoomMethod = ZoomMethod.Position;

		zoomDamping = 5;

		zoomPositionMinimum = 1;

		zoomPositionMaximum = 100;

		zoomFieldOfViewMinimum = 1;

		zoomFieldOfViewMaximum = 179;

		zoomOrthographicMaximum = 100;

		zoomSpeed = 40;

	}



	//Setup

	public override void Setup(GameObject cameraObject){

		// If the object carries kCameraOrbit, this takes the orbit path. Otherwise the
		// camera-control override handles it, and below that the camera layer, so an object with
		// only a Camera still yields a partial snapshot.
		if(cameraObject.GetComponent(typeof(kCameraOrbit))) Setup((kCameraOrbit)cameraObject.GetComponent(typeof(kCameraOrbit)));

		else base.Setup(cameraObject);

	}



	//Apply

	public override void Apply(GameObject cameraObject){

		if(cameraObject.GetComponent(typeof(kCameraOrbit))) Apply((kCameraOrbit)cameraObject.GetComponent(typeof(kCameraOrbit)));

		else base.Apply(cameraObject);

	}



	//Setup
	public virtual void Setup (kCameraOrbit cameraOrbit){

		// The inherited settings come from whichever kCameraControl GetComponent finds on this
		// object, so that component has to be present for its gameObject to be read. The base call
		// is non-virtual and cannot re-enter the orbit override.
		base.Setup((kCameraControl)cameraOrbit.GetComponent(typeof(kCameraControl)));

		

		#region Variables

		animatedTarget = cameraOrbit.animatedTarget;

		animatedAxes = cameraOrbit.animatedAxes;

		orbitDamping = cameraOrbit.orbitDamping;

		orbitMinimumX = cameraOrbit.orbitMinimumX;

		orbitMaximumX = cameraOrbit.orbitMaximumX;

		orbitMinimumY = cameraOrbit.orbitMinimumY;

		orbitMaximumY = cameraOrbit.orbitMaximumY;

		orbitSpeedX = cameraOrbit.orbitSpeedX;

		orbitSpeedY = cameraOrbit.orbitSpeedY;

		orbitZoom = cameraOrbit.orbitZoom;

		panning = cameraOrbit.panning;

		panTarget = cameraOrbit.panTarget;

		panAxes = cameraOrbit.panAxes;

		panDamping = cameraOrbit.panDamping;

		panRadius = cameraOrbit.panRadius;

		panSpeed = cameraOrbit.panSpeed;

		rotating = cameraOrbit.rotating;

		rotationSpeed = cameraOrbit.rotationSpeed;

		rotationDirection = cameraOrbit.rotationDirection;

		rotationGesture = cameraOrbit.rotationGesture;

		rotationGestureStartSpeed = cameraOrbit.rotationGestureStartSpeed;

		rotationGestureStopSpeed = cameraOrbit.rotationGestureStopSpeed;

		zoom = cameraOrbit.zoom;

		zoomTarget = cameraOrbit.zoomTarget;

		zoomMethod = cameraOrbit.zoomMethod;

		zoomDistance = cameraOrbit.zoomDistance;

		zoomDamping = cameraOrbit.zoomDamping;

		zoomPositionMinimum = cameraOrbit.zoomPositionMinimum;

		zoomPositionMaximum = cameraOrbit.zoomPositionMaximum;

		zoomFieldOfViewMinimum = cameraOrbit.zoomFieldOfViewMinimum;

		zoomFieldOfViewMaximum = cameraOrbit.zoomFieldOfViewMaximum;

		zoomOrthographicMinimum = cameraOrbit.zoomOrthographicMinimum;

		zoomOrthographicMaximum = cameraOrbit.zoomOrthographicMaximum;

		zoomSpeed = cameraOrbit.zoomSpeed;

		#endregion

	}



	//Apply

	public virtual void Apply(kCameraOrbit cameraOrbit){

		// Writing mirrors Setup. The kCameraControl fields and everything beneath them land on the
		// kCameraControl that GetComponent finds, before the orbit values below are written to
		// cameraOrbit.
		base.Apply((kCameraControl)cameraOrbit.GetComponent(typeof(kCameraControl)));



		#region Variables

		cameraOrbit.animatedTarget = animatedTarget;

		cameraOrbit.animatedAxes = animatedAxes;

		cameraOrbit.orbitDamping = orbitDamping;

		cameraOrbit.orbitMinimumX = orbitMinimumX;

		cameraOrbit.orbitMaximumX = orbitMaximumX;

		cameraOrbit.orbitMinimumY = orbitMinimumY;

		cameraOrbit.orbitMaximumY = orbitMaximumY;

		cameraOrbit.orbitSpeedX = orbitSpeedX;

		cameraOrbit.orbitSpeedY = orbitSpeedY;

		cameraOrbit.orbitZoom = orbitZoom;

		cameraOrbit.panning = panning;

		// panTarget, and zoomTarget further down, are Transform references. Apply therefore points
		// the component at the same scene objects that Setup captured.
		cameraOrbit.panTarget = panTarget;

		cameraOrbit.panAxes = panAxes;

		cameraOrbit.panDamping = panDamping;

		cameraOrbit.panRadius = panRadius;

		cameraOrbit.panSpeed = panSpeed;

		cameraOrbit.rotating = rotating;

		cameraOrbit.rotationSpeed = rotationSpeed;

		cameraOrbit.rotationDirection = rotationDirection;

		cameraOrbit.rotationGesture = rotationGesture;

		cameraOrbit.rotationGestureStartSpeed = rotationGestureStartSpeed;

		cameraOrbit.rotationGestureStopSpeed = rotationGestureStopSpeed;

		cameraOrbit.zoom = zoom;

		cameraOrbit.zoomTarget = zoomTarget;

		cameraOrbit.zoomMethod = zoomMethod;

		cameraOrbit.zoomDistance = zoomDistance;

		cameraOrbit.zoomDamping = zoomDamping;

		cameraOrbit.zoomPositionMinimum = zoomPositionMinimum;

		cameraOrbit.zoomPositionMaximum = zoomPositionMaximum;

		cameraOrbit.zoomFieldOfViewMinimum = zoomFieldOfViewMinimum;

		cameraOrbit.zoomFieldOfViewMaximum = zoomFieldOfViewMaximum;

		cameraOrbit.zoomOrthographicMinimum = zoomOrthographicMinimum;

		cameraOrbit.zoomOrthographicMaximum = zoomOrthographicMaximum;

		cameraOrbit.zoomSpeed = zoomSpeed;

		#endregion

	}

}
