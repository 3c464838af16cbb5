/*
 * MonoBehaviour base for components that capture and restore scene state as JSON. Almost every
 * member is an empty virtual for subclasses to override, returning null or a default value here.
 * The only working code is SetJson(JsonData), which stores parsed data in jsonData so an
 * overriding ApplyState can read it.
 */
using UnityEngine;
using LitJson;

[System.Serializable]
public class SceneStateBase : MonoBehaviour {
	
	/// <summary>
	/// Null until SetJson(JsonData) is called.
	/// </summary>
	public JsonData jsonData;

	//*********************************************************************************************
	//	Constructor
	//*********************************************************************************************

	//*********************************************************************************************
	//	Update Methods
	//*********************************************************************************************

	public virtual void Start () {

	}
	
	public virtual void Update () {

	}

	//*********************************************************************************************
	//	Public Methods
	//*********************************************************************************************

	public virtual void SetState () {

	}

	public virtual void ApplyState () {

	}

	/// <summary>
	/// Empty here, so text passed in is not parsed and jsonData keeps its previous value unless a
	/// subclass overrides this.
	/// </summary>
	public virtual void SetJson (string json) {

	}

	/// <summary>
	/// Returns null in the base class, so callers must handle null for any subclass that does not
	/// override it.
	/// </summary>
	public virtual string GetJson() {
		return null;
	}

	/// <summary>
	/// Replaces any earlier data; passing null clears the stored state.
	/// </summary>
	public virtual void SetJson (JsonData _jsonData) {
		jsonData = _jsonData;
	}

	//*********************************************************************************************
	//	Local Methods
	//*********************************************************************************************

	//*********************************************************************************************
	//	Getter - Setter Methods
	//*********************************************************************************************

	//*********************************************************************************************
	//	Event Methods
	//*********************************************************************************************

	//*********************************************************************************************
	//	Handler Methods
	//*********************************************************************************************
	
	// Methods that subclasses override (their UnityScript sources made every method virtual), empty here.
	public virtual void ApplyState (kCameraControl cameraControl) { }
	/// <summary>
	/// The string-returning stubs return default, which for string is null.
	/// </summary>
	public virtual string GetJson (int depth) { return default; }
	public virtual string GetJsonCameraTransform (int depth) { return default; }
	public virtual string GetJsonControlButtons (int depth) { return default; }
	public virtual string GetJsonControlIcons (int depth) { return default; }
	public virtual string GetJsonQuaternion (Quaternion quaternion) { return default; }
	public virtual string GetJsonTargetTransform (int depth) { return default; }
	public virtual string GetJsonToolButtons (int depth) { return default; }
	public virtual string GetJsonVector3 (Vector3 vector3) { return default; }
	public virtual void Reset () { }
	/// <summary>
	/// default for Quaternion is all zeros, not the identity rotation.
	/// </summary>
	public virtual Quaternion SetJsonQuaternion (JsonData _jsonData) { return default; }
	/// <summary>
	/// default for Vector3 is the zero vector.
	/// </summary>
	public virtual Vector3 SetJsonVector3 (JsonData _jsonData) { return default; }
	public virtual void SetState (kCameraControl cameraControl) { }
	public virtual void SwitchCameraTo (kCameraControl cameraControl) { }
	public virtual void UpdateZoomTargetPosition (kCameraControl cameraControl) { }
}
