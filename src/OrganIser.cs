/*
 * Switches groups of organ meshes between their own materials and x-ray materials, and shows or
 * hides their text labels. Prepare stores each renderer's original materials when play starts.
 * Every SwitchOrgans overload ends in the per-organ version, which either restores those stored
 * materials or substitutes the group's x-ray ones. Camera-change events turn on only the groups
 * tied to the target camera, while queued switch messages are applied in one batch once they stop
 * arriving. Inspector test flags trigger single switches in play mode and, in edit mode, print an
 * XML listing of groups and organs.
 */
using System;
using UnityEngine;

[System.Serializable]

public class SwitchOrgansMessageData {
	
	public int g;
	public int o;
	public bool state;
	
	/// <summary>
	/// Expects the array in this order: group index, organ index, then the boolean state.
	/// </summary>
	public SwitchOrgansMessageData (object[] @params){
		g = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(@params[0]);
		o = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(@params[1]);
		state = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(@params[2]);
	}
}
[System.Serializable]
public class OrganGroupRenderers {
	
	[HideInInspector]
	public string name;
	public Renderer[] renderers = new Renderer[0];
	/// <summary>
	/// Indexed as [renderer, material slot]; Prepare fills it, and it is read back when an organ is
	/// switched on.
	/// </summary>
	public Material[,] tempMaterials;
	public kText2D[] texts = new kText2D[0];
	
}
[System.Serializable]
public class OrganGroup {
	
	public string name;
	public Material[] xrayMaterials;
	public OrganGroupRenderers[] organStruct = new OrganGroupRenderers[0];
	[HideInInspector]
	public bool groupState = true;
	/// <summary>
	/// Cameras whose activation turns this group on in SwitchOrgansByCameraChange.
	/// </summary>
	public Camera[] cameras = new Camera[0];
	
}
[System.Serializable]
public class TestMode {
	[HideInInspector]
	public bool printEventGUIXML;
	public int groupIndex;
	public int organIndex;
	public bool switchGroupOn;
	public bool switchGroupOff;
	public bool switchOrganOn;
	public bool switchOrganOff;
	public bool switchAllOn;
	public bool switchAllOff;
}
[System.Serializable]
[ExecuteInEditMode]
public class OrganIser : MonoBehaviour
{
	public OrganGroup[] organGroups;
	public TestMode testMode;
	public GameObject fadeHandler;
	private kCameraControl flyingFrom;
	private kCameraControl flyingTo;
	/// <summary>
	/// Set by OnReady; play-mode test switches and queued messages wait until it is true.
	/// </summary>
	private bool ready;
	
	private SwitchOrgansMessageData[] switchOrgansMessageData = new SwitchOrgansMessageData[0];
	/// <summary>
	/// Queue length seen on the previous Update, used to tell whether new messages arrived during
	/// the last frame.
	/// </summary>
	private int switchOrgansMessageDataCount;
	
	
	//---------------------
	// INIT
	//---------------------
	public virtual void  Start (){
		
		
		if (Application.isPlaying)
			Prepare();
	}
	public virtual void  OnReady (){
		ready = true;
	}
	public virtual void Update (){
		if (Application.isPlaying) {
			
			if (ready) {
				// Each test flag is cleared right after it is used, so ticking it in the inspector
				// fires one switch.
				if (testMode.switchOrganOn) {
					SwitchOrgans (testMode.groupIndex, testMode.organIndex, true);
					testMode.switchOrganOn = false;
				}
				if (testMode.switchOrganOff) {
					SwitchOrgans (testMode.groupIndex, testMode.organIndex, false);
					testMode.switchOrganOff = false;
				}
				
				if (testMode.switchGroupOn) {
					SwitchOrgans (testMode.groupIndex, true);
					testMode.switchGroupOn = false;
				}
				if (testMode.switchGroupOff) {
					SwitchOrgans (testMode.groupIndex, false);
					testMode.switchGroupOff = false;
				}
				
				if (testMode.switchAllOn) {
					SwitchOrgans (true);
					testMode.switchAllOn = false;
				}
				if (testMode.switchAllOff) {
					SwitchOrgans (false);
					testMode.switchAllOff = false;
				}

				UpdateSwitchOrgansMessageData ();
			}
		} else {
			if (testMode.printEventGUIXML) {
				PrintEventGUIXML ();
				testMode.printEventGUIXML = false;
			}
		}
	}
	public virtual void  PrintEventGUIXML (){
		string result = "";
		string nl = "\n";
		string t = "\t";
		
		result += "<switch>" + nl;
		for (var iGroup = 0; iGroup < organGroups.Length; iGroup++) {
			// Example: a group named Heart with organs A and B produces a switch0 element holding
			// two button entries, each with button and nolang_id equal to the organ name.
			result += t + "<switch" + iGroup + " title=\"" + organGroups[iGroup].name + "\" >" + nl;
			for (var iOrgan = 0; iOrgan < organGroups[iGroup].organStruct.Length; iOrgan++) {
				var organName = organGroups[iGroup].organStruct[iOrgan].name;
				result += t + t + "<button button=\"" + organName + "\" nolang_id=\"" + organName + "\" />"+nl;
			}
			result += t + "</switch" + iGroup + ">" + nl;	
		}
		result += "</switch>" + nl;
		Debug.Log (result);
	}
	
	
	//---------------------
	// SwitchOrgansMessage
	//---------------------
	public virtual void SwitchOrgansMessage (object[] @params){
		
		int g = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(@params[0]);
		int o = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(@params[1]);
		bool state = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(@params[2]);
		
		// adds new entries to the list
		// each new entry means a change of a group|organ state
		switchOrgansMessageData = (SwitchOrgansMessageData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(SwitchOrgansMessageData), switchOrgansMessageData, new SwitchOrgansMessageData[] {new SwitchOrgansMessageData(@params)});
	}
	//---------------------
	// Update group|organ state
	//---------------------
	public virtual void UpdateSwitchOrgansMessageData(){
		// Messages are applied only once the queue length matches the previous frame's, meaning a
		// whole frame passed with no new arrivals. Example: three messages arrive in one frame, so
		// the count becomes 3. The next Update sees 3 again, applies all three in arrival order,
		// notifies the fade handler and empties the queue.
		if (switchOrgansMessageData.Length > 0 && switchOrgansMessageData.Length == switchOrgansMessageDataCount) {
			for (int i = 0; i < switchOrgansMessageData.Length; i++) {
				SwitchOrgans (switchOrgansMessageData[i].g, switchOrgansMessageData[i].o, switchOrgansMessageData[i].state);
			}
			// once all changes has been done it uses the FadeHanndler to fadeIn the validated changes
			if (fadeHandler)
				fadeHandler.SendMessage("UpdateFadeObjects", new System.Object[]{});
			switchOrgansMessageData = new SwitchOrgansMessageData[0];
			switchOrgansMessageDataCount = 0;
		} else switchOrgansMessageDataCount = switchOrgansMessageData.Length;
	}
	//---------------------
	// SwitchOrgans
	//---------------------
	public virtual void SwitchOrgans(int g, int o, bool state){
		SwitchOrgans(g, o, state, false);
	}
	public virtual void SwitchOrgans(int g, int o, bool state, bool fadeIn){
		
		//switch text
		for (int i = 0; i < organGroups[g].organStruct[o].texts.Length; i++) {
			organGroups[g].organStruct[o].texts[i].visible = state;
			for (int j = 0; j < organGroups[g].organStruct[o].texts[i].lines.Length; j++) {
				if (organGroups[g].organStruct[o].texts[i].lines[j])
					organGroups[g].organStruct[o].texts[i].lines[j].visible = state;
			}
		}
		
		//switch materials
		for (int r = 0; r < organGroups[g].organStruct[o].renderers.Length; r++) {
			if (!organGroups[g].organStruct[o].renderers[r])
				continue;
			// Unity's materials property returns a new array, so the slots are edited in this copy
			// and the whole array is assigned back afterwards.
			Material[] activeMaterials = organGroups[g].organStruct[o].renderers[r].materials;
			for (int m = 0; m < organGroups[g].organStruct[o].renderers[r].materials.Length; m++) {
				// Switching on restores the materials captured by Prepare, so Prepare must have
				// run first.
				if (state)
					activeMaterials[m] = organGroups[g].organStruct[o].tempMaterials[r, m];
				else if (organGroups[g].xrayMaterials.Length <= r)
					activeMaterials[m] = organGroups[g].xrayMaterials[0];
				else
					activeMaterials[m] = organGroups[g].xrayMaterials[r];
			}
			organGroups[g].organStruct[o].renderers[r].materials = activeMaterials;
		}
		if (fadeIn && fadeHandler)
			fadeHandler.SendMessage("UpdateFadeObjects", new System.Object[]{});
	}
	public virtual void SwitchOrgans(int g, bool state){
		SwitchOrgans(g, state, false);
	}
	public virtual void SwitchOrgans(int g, bool state, bool fadeIn){
		for (var i = 0; i < organGroups[g].organStruct.Length; i++) {
			SwitchOrgans(g, i, state, fadeIn);
		}
	}
	public virtual void SwitchOrgans(bool state){
		SwitchOrgans(state, false);
	}
	public virtual void SwitchOrgans(bool state, bool fadeIn){
		for (var i = 0; i < organGroups.Length; i++) {
			SwitchOrgans(i, state, fadeIn);
		}			
	}
	
	
	//---------------------
	// PREPARE
	// called by Start()
	//---------------------
	public virtual void Prepare (){
		
		foreach (OrganGroup organGroup in organGroups) {
			for (int o = 0; o < organGroup.organStruct.Length; o++) {
				// A fixed 20 by 10 table per organ, with room for 20 renderers of up to 10
				// material slots each.
				organGroup.organStruct[o].tempMaterials = (Material[,])Array.CreateInstance(typeof(Material), new int[] {20, 10});
				for (int r = 0; r < organGroup.organStruct[o].renderers.Length; r++) {
					// A missing renderer is only logged and then skipped.
					if (!organGroup.organStruct[o].renderers[r]) {
						Debug.Log ("missing renderer - " + organGroup.organStruct[o].name);
						continue;
					}
					for (int m = 0; m < organGroup.organStruct[o].renderers[r].materials.Length; m++) {
						organGroup.organStruct[o].tempMaterials[r, m] = organGroup.organStruct[o].renderers[r].materials[m];
					}
				}
			}
		}
	}
	//---------------------
	// ReEnableOrgans
	//---------------------
	public virtual void ReEnableOrgans (){
		for (int x = 0; x < organGroups.Length; x++) {
			for (int i = 0; i < organGroups[x].organStruct.Length; i++) {
				for (int j = 0; j < organGroups[x].organStruct[i].renderers.Length; j++) {
					if (!organGroups[x].organStruct[i].renderers[j])
						continue;
					// Only groups whose groupState is true get their stored materials back; for
					// other groups the array is assigned back unchanged.
					Material[] activeMaterials = organGroups[x].organStruct[i].renderers[j].materials;
					for (int m = 0; m < organGroups[x].organStruct[i].renderers[j].materials.Length; m++) {
						if (organGroups[x].groupState)
							activeMaterials[m] = organGroups[x].organStruct[i].tempMaterials[j, m];
					}
					organGroups[x].organStruct[i].renderers[j].materials = activeMaterials;
				}
			}
		}
	}
	//---------------------
	// DIRECTOR EVENTS
	//---------------------
	public virtual void OnBeforeCameraChange(object[] @params){
		kCameraControl thisCameraFrom = (kCameraControl)Boo.Lang.Runtime.RuntimeServices.Coerce(@params[0], typeof(kCameraControl));
		kCameraControl thisCameraTo = (kCameraControl)Boo.Lang.Runtime.RuntimeServices.Coerce(@params[1], typeof(kCameraControl));
		
		flyingFrom = thisCameraFrom;
		flyingTo = thisCameraTo;
		// Switching happens before the camera change, with fadeIn set, so the fade handler is told
		// once the switch is done.
		SwitchOrgansByCameraChange(flyingFrom, flyingTo, true);
	}
	public virtual void OnCameraChanged(object[] @params){
		kCameraControl thisCameraFrom = (kCameraControl)Boo.Lang.Runtime.RuntimeServices.Coerce(@params[0], typeof(kCameraControl));
		kCameraControl thisCameraTo = (kCameraControl)Boo.Lang.Runtime.RuntimeServices.Coerce(@params[1], typeof(kCameraControl));		
	}
	
	//---------------------
	// ORGANS SWITCHER
	// switchs organs group state depending on the active camera
	//---------------------
	public virtual void SwitchOrgansByCameraChange(kCameraControl thisCameraFrom, kCameraControl thisCameraTo){
		SwitchOrgansByCameraChange(thisCameraFrom, thisCameraTo, false);
	}
	public virtual void SwitchOrgansByCameraChange(kCameraControl thisCameraFrom, kCameraControl thisCameraTo, bool fadeIn){
		
		bool cameraFound = false;
		// This loop only decides whether the target camera belongs to any group. The break leaves
		// just the inner loop, so the scan goes on over the remaining groups.
		for (int iOrganGroup = 0; iOrganGroup < organGroups.Length; iOrganGroup++) {
			for (int iCamera = 0; iCamera < organGroups[iOrganGroup].cameras.Length; iCamera++) {
				if (thisCameraTo.GetComponent<Camera>() == organGroups[iOrganGroup].cameras[iCamera]) {
					cameraFound = true;
					break;
				}
			}
		}
		
		if (cameraFound) {
			// Everything goes to x-ray first, then every group that lists the target camera is
			// restored, so several groups can share one camera. If no group lists it, organ states
			// stay unchanged.
			SwitchOrgans(false);
			for (int iOrganGroup = 0; iOrganGroup < organGroups.Length; iOrganGroup++) {
				for (int iCamera = 0; iCamera < organGroups[iOrganGroup].cameras.Length; iCamera++) {
					if (thisCameraTo.GetComponent<Camera>() == organGroups[iOrganGroup].cameras[iCamera]) {
						SwitchOrgans(iOrganGroup, true);
						break;
					}
				}
			}
		}
		// The fade handler is notified whether or not any switch took place.
		if (fadeHandler)
			fadeHandler.SendMessage("UpdateFadeObjects", new System.Object[]{});
	}
	
}
