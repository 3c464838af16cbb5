/*
 * Captures and restores a camera's originals (camera and target transforms, field of view, clip
 * planes and related values) as part of a scene state, and writes them to and reads them from
 * JSON. SetState reads the current camera's originals and remembers that camera. ApplyState passes
 * them back through SwitchCameraTo, which installs them as both the originals and the permanent
 * originals and has the camera manager match that camera. The camera's earlier permanent originals
 * are restored in Update once the manager reports no current transition. The inspector fields
 * setState, applyState and switchCameraTo are one-shot triggers that Update runs and clears.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Runtime.Remoting;
using Boo.Lang;
using LitJson;
using Object = System.Object;

[System.Serializable]
public class SceneStateCameraControl : SceneStateBase
{

		/// <summary>
		/// Assigning a camera to one of these three fields runs the matching action on the next
		/// Update, which then sets the field back to null.
		/// </summary>
		public kCameraControl switchCameraTo;
		public kCameraControl setState;
		public kCameraControl applyState;
		/// <summary>
		/// Camera whose values are held in originals; ApplyState switches back to it and GetJson
		/// writes its name.
		/// </summary>
		public kCameraControl savedCamera;
		public CameraOriginalsStruct originals;
		/// <summary>
		/// Set by SwitchCameraTo and cleared by Update once the camera manager has no current
		/// transition; while it is set, switchedCameraControl holds the camera being switched to.
		/// </summary>
		bool cameraSwitchInProgress;
		kCameraControl switchedCameraControl;
		CameraOriginalsStruct cameraToOriginals;
		/// <summary>
		/// The target camera's permanent originals from before the switch, put back on that camera
		/// when the transition ends.
		/// </summary>
		CameraOriginalsStruct cameraToPermanentOriginals;
		kCameraOrbit cameraOrbit;
		
		public SceneStateCameraControl()
		{
				originals = new CameraOriginalsStruct();
		}
		
		public override void  Reset ()
		{
				switchCameraTo = null;
				savedCamera = null;
				originals = new CameraOriginalsStruct();
		}
		
		public override void  Start ()
		{
				base.Start();
		}

		public override void  Update ()
		{
				base.Update();
				// Triggers are handled in a fixed order, so a camera given to both setState and
				// switchCameraTo in one frame is captured first and then switched to.
				if(setState)
				{
						SetState(setState);
						savedCamera = setState;
						setState = null;
				}
				if(applyState)
				{
						ApplyState(applyState);
						applyState = null;
				}
				if(switchCameraTo)
				{
						SwitchCameraTo(switchCameraTo);	
						switchCameraTo = null;
				}
				// A null transition means the match started by SwitchCameraTo has finished. The
				// zoom target is set again and the camera gets back its own permanent originals,
				// so the saved values replace them only for the length of the transition.
				if(cameraSwitchInProgress && k.cameraManager.GetCurrentTransition() == null)
				{
						UpdateZoomTargetPosition(switchedCameraControl);
						switchedCameraControl.SetPermanentOriginals(cameraToPermanentOriginals);
						cameraSwitchInProgress = false;
						switchedCameraControl = null;

				}
		}
		
		public override void  SwitchCameraTo (kCameraControl cameraControl)
		{
				switchedCameraControl = cameraControl;
				cameraSwitchInProgress = true;
				// Store some originals
				cameraToOriginals = cameraControl.GetOriginals();
				cameraToPermanentOriginals = cameraControl.GetPermanentOriginals();

				// Both sets of originals are overwritten with the saved values; only the permanent
				// ones are restored afterwards, so the regular originals keep the saved values.
				cameraControl.SetOriginals(originals);
				cameraControl.SetPermanentOriginals(originals);
				UpdateZoomTargetPosition(cameraControl);
				// The camera manager is asked by name to match this camera, and Update polls for
				// the end of that transition.
				k.cameraManager.Match(cameraControl.name);
				
		}
		
		public override void  SetState ()
		{
				base.SetState();
				// The current camera's originals are read at once, as the other states read theirs,
				// so a caller that writes the state right after (JsonDataConverter) writes this one.
				kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
				if(currentCamera)
				{
						SetState(currentCamera);
						savedCamera = currentCamera;
				}
		}
		
		/// <summary>
		/// Replaces originals with what the given camera reports now; savedCamera is left
		/// unchanged, and the callers set it themselves.
		/// </summary>
		public override void  SetState (kCameraControl cameraControl)
		{
				originals = cameraControl.ReadCameraOriginals();		
		}
		
		public override void  ApplyState ()
		{
				base.ApplyState ();
				// With no captured or loaded camera, nothing beyond the base behaviour happens.
				if(savedCamera != null)
						SwitchCameraTo(savedCamera);
		}

		/// <summary>
		/// Only cameras with a kCameraOrbit component that has a zoom target are affected; their
		/// original zoom target position is set to the saved target position. The component found
		/// is kept in cameraOrbit and is overwritten on each call.
		/// </summary>
		public override void  UpdateZoomTargetPosition (kCameraControl cameraControl)
		{
				cameraOrbit = (kCameraOrbit)cameraControl.gameObject.GetComponent(typeof(kCameraOrbit));
				if(cameraOrbit != null)
				{
						if(cameraOrbit.zoomTarget != null)
						{
								cameraOrbit.SetOriginalZoomTargetPosition(originals.targetTransform.position);
						}
				}
		}
				
		/// <summary>
		/// Sets only the regular originals on the given camera, without switching to it or touching
		/// its permanent originals as SwitchCameraTo does.
		/// </summary>
		public override void  ApplyState (kCameraControl cameraControl)
		{
				cameraControl.SetOriginals (originals);		
		}
		
		public override void  SetJson (String json)
		{
				base.SetJson(json);	
		}

		public override String GetJson ()
		{
				// A depth of 2 indents the "cameraControlState" key by two tabs.
				return GetJson(2);					
		}		
		/// <summary>
		/// Floats are written with the invariant culture, so the output does not depend on the
		/// current culture and the JSON arrays stay valid.
		/// </summary>
		public override String GetJsonVector3 (Vector3 vector3)
		{
				return "[" + vector3.x.ToString(CultureInfo.InvariantCulture) + ", " + vector3.y.ToString(CultureInfo.InvariantCulture) + ", " + vector3.z.ToString(CultureInfo.InvariantCulture) + "]";
		}		
		public override String GetJsonQuaternion (Quaternion quaternion)
		{
				// Components are written in x, y, z, w order, which SetJsonQuaternion reads back
				// as indices 0 to 3.
				return "[" + quaternion.x.ToString(CultureInfo.InvariantCulture) + ", " + quaternion.y.ToString(CultureInfo.InvariantCulture) + ", " + quaternion.z.ToString(CultureInfo.InvariantCulture) + ", " + quaternion.w.ToString(CultureInfo.InvariantCulture) + "]";
		}
		
		/// <summary>
		/// Writes only the property lines of the saved camera transform, each indented by depth
		/// tabs and with no comma after the last; the caller writes the enclosing braces. GetJson
		/// passes depth + 2, so with depth 2 these lines get four tabs.
		/// </summary>
		public override String GetJsonCameraTransform (int depth)
		{
				String _json = String.Empty;
				String tabs = String.Empty;
				for (var i = 0; i < depth; i++)
						tabs += "\t";
				
				_json += tabs + "\"position\": " + GetJsonVector3(originals.cameraTransform.position) + ",\n";
				_json += tabs + "\"localPosition\": " + GetJsonVector3(originals.cameraTransform.localPosition) + ",\n";
				_json += tabs + "\"rotation\": " + GetJsonQuaternion(originals.cameraTransform.rotation) + ",\n";
				_json += tabs + "\"localRotation\": " + GetJsonQuaternion(originals.cameraTransform.localRotation) + ",\n";
				_json += tabs + "\"eulerAngles\": " + GetJsonVector3(originals.cameraTransform.eulerAngles) + ",\n";
				_json += tabs + "\"localEulerAngles\": " + GetJsonVector3(originals.cameraTransform.localEulerAngles) + ",\n";
				_json += tabs + "\"localScale\": " + GetJsonVector3(originals.cameraTransform.localScale) + "\n";
				
				return _json;
		}		
		
		/// <summary>
		/// Same layout as GetJsonCameraTransform, filled from the saved target transform.
		/// </summary>
		public override String GetJsonTargetTransform (int depth)
		{
				String _json = String.Empty;
				String tabs = String.Empty;
				for (var i = 0; i < depth; i++)
						tabs += "\t";
				
				_json += tabs + "\"position\": " + GetJsonVector3(originals.targetTransform.position) + ",\n";
				_json += tabs + "\"localPosition\": " + GetJsonVector3(originals.targetTransform.localPosition) + ",\n";
				_json += tabs + "\"rotation\": " + GetJsonQuaternion(originals.targetTransform.rotation) + ",\n";
				_json += tabs + "\"localRotation\": " + GetJsonQuaternion(originals.targetTransform.localRotation) + ",\n";
				_json += tabs + "\"eulerAngles\": " + GetJsonVector3(originals.targetTransform.eulerAngles) + ",\n";
				_json += tabs + "\"localEulerAngles\": " + GetJsonVector3(originals.targetTransform.localEulerAngles) + ",\n";
				_json += tabs + "\"localScale\": " + GetJsonVector3(originals.targetTransform.localScale) + "\n";
								
				return _json;
		}
				
		/// <summary>
		/// Calling this when no camera was saved captures the current camera first, so it changes
		/// savedCamera and originals. It writes a "cameraControlState" member without outer braces.
		/// If there is still no camera, the object is left empty.
		/// </summary>
		public override String GetJson (int depth)
		{
				String _json = String.Empty;
				String tabs = String.Empty;
				for (var i = 0; i < depth; i++)
						tabs += "\t";
				
				if(savedCamera == null)
				{
						savedCamera = k.cameraManager.GetCurrentCamera();
						SetState(savedCamera);
				}
				
				_json += tabs + "\"cameraControlState\": {\n";
				if(savedCamera != null)
				{				
						_json += tabs + "\t" + "\"savedCamera\": \"" + savedCamera.name + "\"" + ",\n";
						
						_json += tabs + "\t" + "\"cameraTransform\": {\n";				
						_json += GetJsonCameraTransform(depth + 2);
						_json += tabs + "\t" + "}" + ",\n";
						
						_json += tabs + "\t" + "\"targetTransform\": {\n";
						_json += GetJsonTargetTransform(depth + 2);
						_json += tabs + "\t" + "}" + ",\n";
						
						// Floats use the invariant culture, so a value such as 60.5 is written
						// with a dot in any locale.
						_json += tabs + "\t" + "\"fieldOfView\": " + originals.fieldOfView.ToString(CultureInfo.InvariantCulture) + ",\n";
						_json += tabs + "\t" + "\"orthographicSize\": " + originals.orthographicSize.ToString(CultureInfo.InvariantCulture) + ",\n";
						_json += tabs + "\t" + "\"cullingMask\": " + originals.cullingMask.ToString(CultureInfo.InvariantCulture) + ",\n";
						_json += tabs + "\t" + "\"shadowDistance\": " + originals.shadowDistance.ToString(CultureInfo.InvariantCulture) + ",\n";
						_json += tabs + "\t" + "\"eyeDistance\": " + originals.eyeDistance.ToString(CultureInfo.InvariantCulture) + ",\n";
						_json += tabs + "\t" + "\"focalPointDistance\": " + originals.focalPointDistance.ToString(CultureInfo.InvariantCulture) + ",\n";
						_json += tabs + "\t" + "\"nearClipPlane\": " + originals.nearClipPlane.ToString(CultureInfo.InvariantCulture) + ",\n";
						_json += tabs + "\t" + "\"farClipPlane\": " + originals.farClipPlane.ToString(CultureInfo.InvariantCulture) + "\n";
				}				
				_json += tabs + "}" + "\n";
				return _json;
		}
		
		/// <summary>
		/// Reads elements 0, 1 and 2 of a JSON array in the order GetJsonVector3 writes them.
		/// </summary>
		public override Vector3 SetJsonVector3 (JsonData _jsonData)
		{
				Vector3 vector3 = new Vector3();
				vector3.x = kJson.JsonToFloat(_jsonData [0]);
				vector3.y = kJson.JsonToFloat(_jsonData [1]);
				vector3.z = kJson.JsonToFloat(_jsonData [2]);
				return vector3;
			
		}
		
		public override Quaternion SetJsonQuaternion (JsonData _jsonData)
		{

				Quaternion quaternion = new Quaternion();
				quaternion.x = kJson.JsonToFloat(_jsonData [0]);
				quaternion.y = kJson.JsonToFloat(_jsonData [1]);
				quaternion.z = kJson.JsonToFloat(_jsonData [2]);
				quaternion.w = kJson.JsonToFloat(_jsonData [3]);
				return quaternion;
		
		}

		/// <summary>
		/// Clears the saved camera and originals, then rebuilds both from the keys that GetJson
		/// writes; the camera is looked up by its saved name through the camera manager.
		/// </summary>
		public override void  SetJson (JsonData _jsonData)
		{	
				
				base.SetJson(_jsonData);
				savedCamera = null;
				originals = new CameraOriginalsStruct();
				
				savedCamera = k.cameraManager.GetCamera(kJson.JsonToString(_jsonData["savedCamera"]));
								
				originals.cameraTransform.position = SetJsonVector3(_jsonData ["cameraTransform"] ["position"]);
				originals.cameraTransform.localPosition = SetJsonVector3(_jsonData ["cameraTransform"] ["localPosition"]);
				originals.cameraTransform.rotation = SetJsonQuaternion(_jsonData ["cameraTransform"] ["rotation"]);
				originals.cameraTransform.localRotation = SetJsonQuaternion(_jsonData ["cameraTransform"] ["localRotation"]);
				originals.cameraTransform.eulerAngles = SetJsonVector3(_jsonData ["cameraTransform"] ["eulerAngles"]);
				originals.cameraTransform.localEulerAngles = SetJsonVector3(_jsonData ["cameraTransform"] ["localEulerAngles"]);
				originals.cameraTransform.localScale = SetJsonVector3(_jsonData ["cameraTransform"] ["localScale"]);
				
				originals.targetTransform.position = SetJsonVector3(_jsonData ["targetTransform"] ["position"]);
				originals.targetTransform.localPosition = SetJsonVector3(_jsonData ["targetTransform"] ["localPosition"]);
				originals.targetTransform.rotation = SetJsonQuaternion(_jsonData ["targetTransform"] ["rotation"]);
				originals.targetTransform.localRotation = SetJsonQuaternion(_jsonData ["targetTransform"] ["localRotation"]);
				originals.targetTransform.eulerAngles = SetJsonVector3(_jsonData ["targetTransform"] ["eulerAngles"]);
				originals.targetTransform.localEulerAngles = SetJsonVector3(_jsonData ["targetTransform"] ["localEulerAngles"]);
				originals.targetTransform.localScale = SetJsonVector3(_jsonData ["targetTransform"] ["localScale"]);
								
				originals.fieldOfView = kJson.JsonToFloat(_jsonData ["fieldOfView"]);
				originals.orthographicSize = kJson.JsonToFloat(_jsonData ["orthographicSize"]);
				// cullingMask is read through the float converter and cast to int, which drops any
				// fractional part, e.g. 5.0 becomes 5.
				originals.cullingMask = (int)kJson.JsonToFloat(_jsonData ["cullingMask"]);
				originals.shadowDistance = kJson.JsonToFloat(_jsonData ["shadowDistance"]);
				originals.eyeDistance = kJson.JsonToFloat(_jsonData ["eyeDistance"]);
				originals.focalPointDistance = kJson.JsonToFloat(_jsonData ["focalPointDistance"]);
				originals.nearClipPlane = kJson.JsonToFloat(_jsonData ["nearClipPlane"]);
				originals.farClipPlane = kJson.JsonToFloat(_jsonData ["farClipPlane"]);

		}
		
}
