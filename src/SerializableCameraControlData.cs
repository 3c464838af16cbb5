/*
 * Captures a kCameraControl component's settings into a serializable snapshot and writes them
 * back, stacked on the camera layer it inherits. Setup copies from a component into these fields,
 * and Apply copies these fields into a component. Each GameObject overload looks for
 * kCameraControl first. If it is missing, the object goes to the camera layer, so only inherited
 * state is handled. The component overloads run the inherited layers before copying their own
 * fields.
 */
using UnityEngine;





[System.Serializable]

public class SerializableCameraControlData : SerializableCameraData{

	public AnaglyphStruct anaglyphSettings;

	public Texture2D backgroundTexture;

	public bool customChange;

	public bool freezed;

	public Color fadingColor;

	public FadingMethod fadingMethod;

	public float fadingSpeed;

	public Texture2D fadingTexture;

	public FlyingInterpolation flyingInterpolation;

	public FlyingMethod flyingMethod;

	public bool flyingReversed;

	public float flyingSpeed;

	public FlyingThresholdStruct flyingThreshold;

	public FogStruct fogSettings;

	public bool resetOnChange;

	public float shadowDistance;

	public Transform target;

	public bool looksAtTargetInEditorMode;



	//New

	public SerializableCameraControlData(){

		// These defaults matter only for a freshly built snapshot, because Setup overwrites every
		// field. Fields not set here start at null or false; for example, target is null and
		// freezed is false until Setup copies real values.
		anaglyphSettings = new AnaglyphStruct();

		fadingColor = Color.black;

		fadingMethod = FadingMethod.None;

		fadingSpeed = 1;

		flyingInterpolation = FlyingInterpolation.Linear;

		flyingMethod = FlyingMethod.LookAtTarget;

		flyingSpeed = 10;

		flyingThreshold = new FlyingThresholdStruct();

		fogSettings = new FogStruct();

		resetOnChange = true;

		shadowDistance = 300;

		looksAtTargetInEditorMode = true;

	}



	//Setup

	public override void Setup(GameObject cameraObject){

		if(cameraObject.GetComponent(typeof(kCameraControl))) Setup((kCameraControl)cameraObject.GetComponent(typeof(kCameraControl)));

		else base.Setup(cameraObject);

	}



	//Apply

	public override void Apply(GameObject cameraObject){

		// With no kCameraControl on the object, only the Camera and inherited state are written,
		// and every field declared in this class is ignored.
		if(cameraObject.GetComponent(typeof(kCameraControl))) Apply((kCameraControl)cameraObject.GetComponent(typeof(kCameraControl)));

		else base.Apply(cameraObject);

	}



	//Setup

	public virtual void Setup(kCameraControl cameraControl){

		// This base call is non-virtual, so it reaches the camera layer's GameObject overload
		// without re-entering a subclass override of Setup(GameObject). The chain therefore cannot
		// loop back here.
		base.Setup(cameraControl.gameObject);

		

		#region Variables

		anaglyphSettings = cameraControl.anaglyphSettings;

		backgroundTexture = cameraControl.backgroundTexture;

		customChange = cameraControl.customChange;

		freezed = cameraControl.freezed;

		fadingColor = cameraControl.fadingColor;

		fadingMethod = cameraControl.fadingMethod;

		fadingSpeed = cameraControl.fadingSpeed;

		fadingTexture = cameraControl.fadingTexture;

		flyingInterpolation = cameraControl.flyingInterpolation;

		flyingMethod = cameraControl.flyingMethod;

		flyingReversed = cameraControl.flyingReversed;

		flyingSpeed = cameraControl.flyingSpeed;

		flyingThreshold = cameraControl.flyingThreshold;

		fogSettings = cameraControl.fogSettings;

		resetOnChange = cameraControl.resetOnChange;

		shadowDistance = cameraControl.shadowDistance;

		// The textures and target are Unity object references, so the snapshot points at the same
		// assets and Transform rather than holding copies of them.
		target = cameraControl.target;

		looksAtTargetInEditorMode = cameraControl.looksAtTargetInEditorMode;

		#endregion

	}



	//Apply

	public virtual void Apply(kCameraControl cameraControl){

		base.Apply(cameraControl.gameObject);



		#region Variables

		cameraControl.anaglyphSettings = anaglyphSettings;

		cameraControl.backgroundTexture = backgroundTexture;

		cameraControl.customChange = customChange;

		cameraControl.freezed = freezed;

		cameraControl.fadingColor = fadingColor;

		cameraControl.fadingMethod = fadingMethod;

		cameraControl.fadingSpeed = fadingSpeed;

		cameraControl.fadingTexture = fadingTexture;

		cameraControl.flyingInterpolation = flyingInterpolation;

		cameraControl.flyingMethod = flyingMethod;

		cameraControl.flyingReversed = flyingReversed;

		cameraControl.flyingSpeed = flyingSpeed;

		cameraControl.flyingThreshold = flyingThreshold;

		cameraControl.fogSettings = fogSettings;

		cameraControl.resetOnChange = resetOnChange;

		cameraControl.shadowDistance = shadowDistance;

		cameraControl.target = target;

		cameraControl.looksAtTargetInEditorMode = looksAtTargetInEditorMode;

		#endregion

	}

}
